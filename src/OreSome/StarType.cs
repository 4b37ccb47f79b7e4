/*
 * Three kinds of star; Star, listed first, is the default value.
 */
namespace OreSome
{
    public enum StarType
    {
        Star,
        Pulsar,
        BlackHole
    }
}
