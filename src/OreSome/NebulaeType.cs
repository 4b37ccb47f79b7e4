/*
 * Six nebula colours, numbered 0 (Red) to 5 (Purple) in order.
 */
namespace OreSome
{
    public enum NebulaeType
    {
        Red,
        Yellow,
        Green,
        Cyan,
        Blue,
        Purple
    }
}
