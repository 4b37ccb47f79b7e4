/*
 * Names 39 kinds of frame; with no explicit values, each member's number is its position from 0,
 * so inserting a member renumbers all that follow it.
 */
namespace OreSome
{
    /// <summary>
    /// Kind of frame (ship part). Invulnerablity keeps the spelling the code uses.
    /// </summary>
    public enum FrameType
    {
        /// <summary>
        /// Default comes first, so it is 0, the value an unassigned FrameType field holds.
        /// </summary>
        Default,
        TwoCommand,
        TwoConnect,
        FourConnect,
        LConnect,
        TConnect,
        YConnect,
        Solar,
        Anchor,
        Nuke,
        Hopper,
        Freighter,
        Battle,
        Power,
        Block,
        JumpDrive,
        Bombard,
        Ram,
        Claw,
        Engine,
        Mining,
        Tractor,
        Speed,
        Catapult,
        Recycler,
        Beacon,
        ConZone,
        Detector,
        AntiSpawn,
        Splitter,
        AIZone,
        Launcher,
        Overloader,
        Carrier,
        DataBrain,
        Wall,
        Invulnerablity,
        BlackHole,
        Turret
    }
}
