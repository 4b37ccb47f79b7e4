// Stand-in for the Farseer Physics engine: a plain replacement written from the game's calls.
// Namespaces that the game names only in using lines.

namespace FarseerPhysics.Controllers { }
namespace FarseerPhysics.Common.PolygonManipulation { }
namespace FarseerPhysics.Common.PhysicsLogic { }
namespace FarseerPhysics.Common.ConvexHull { }
namespace FarseerPhysics.Common.Decomposition.CDT { }
namespace FarseerPhysics.ForceGenerators { }
namespace FarseerPhysics.SamplesFramework { }
namespace FarseerPhysics.DebugView { }
