// Stand-in for the Ruminate GUI library: a plain replacement written from the game's calls.
// The game only declares (never assigns or calls) fields of these renderer types.
namespace Ruminate.GUI.Content
{
    public class SlidingDoorRenderer
    {
    }

    public class TextRenderer
    {
    }
}
