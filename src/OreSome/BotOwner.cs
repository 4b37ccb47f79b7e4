namespace OreSome
{
    /// <summary>
    /// Who a bot, frame, mob or projectile belongs to: the player, the world, the mobs, and the
    /// three Ore factions.
    /// </summary>
    public enum BotOwner
    {
        Player1,
        World,
        Mob,
        Pulsar,
        OreQward,
        OreStruck,
        OreFull
    }
}
