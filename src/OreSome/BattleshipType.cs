namespace OreSome
{
    /// <summary>
    /// Ready-made ship or base; Battleship.Load picks the plan file from it.
    /// </summary>
    public enum BattleshipType
    {
        Freighter,
        Beam,
        Flamer,
        BindRam,
        Beast,
        Miner,
        BeamTank,
        BaseSilo,
        BaseNuke,
        BaseSolar,
        BaseSuperSolar,
        BaseResearch,
        BaseRing,
        BaseFence,
        BaseAsteroid,
        BaseMine
    }
}
