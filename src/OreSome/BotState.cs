namespace OreSome
{
    /// <summary>
    /// A bot's AI mood.
    /// </summary>
    public enum BotState
    {
        Passive,
        Docile,
        Suspicious,
        Aggressive,
        Fleeing
    }
}
