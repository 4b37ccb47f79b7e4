/*
 * Names the kinds of planetoid that Planetoid is built and saved as.
 */
namespace OreSome
{
    public enum PlanetoidType
    {
        Planet,
        Asteroid,
        Meteor,
        Comet,
        Debris
    }
}
