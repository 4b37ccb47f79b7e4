namespace OreSome
{
    /// <summary>
    /// Names for indices of ResearchList.resList (colour * 10 + (row - 1) * 2, plus 1 for an
    /// upgrade).
    /// </summary>
    public enum Res
    {
        // The frame health bar comes with "Frame Management", the purple row 1 upgrade.
        FrameHealth = 71
    }
}
