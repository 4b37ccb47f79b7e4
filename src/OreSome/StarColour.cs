/*
 * Four star colours; Yellow, listed first, is the default value.
 */
namespace OreSome
{
    public enum StarColour
    {
        Yellow,
        Red,
        Blue,
        Green
    }
}
