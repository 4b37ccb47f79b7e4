namespace OreSome
{
    /// <summary>
    /// What a bot is doing: nothing in particular, searching, or holding an emplacement.
    /// </summary>
    public enum BotTask
    {
        None,
        Search,
        Emplacement
    }
}
