// Stand-in for the Ruminate GUI library: a plain replacement written from the game's calls.
// Namespaces the game names only in using lines; they hold no types the game uses.
namespace Ruminate { }
namespace Ruminate.GUI { }
namespace Ruminate.GUI.Datums { }
namespace Ruminate.GUI.Content.Framework { }
namespace Ruminate.TileMaps { }
namespace Ruminate.Utils { }
