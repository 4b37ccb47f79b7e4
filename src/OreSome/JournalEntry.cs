namespace OreSome
{
    /// <summary>
    /// One journal message. missionNumber is -1 for a general entry, 0 once its mission is done,
    /// else the mission it belongs to; missionOrder sorts entries within a mission.
    /// </summary>
    public class JournalEntry
    {
        public string title;
        public string entryText;
        public int missionNumber;
        public int missionOrder;
        public bool lastInMission;
    }
}
