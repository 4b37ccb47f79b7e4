namespace OreSome
{
    /// <summary>
    /// One entry of the research screen: its button, label and description, whether it can be
    /// bought yet (unlocked) and whether it has been bought (isResearched).
    /// </summary>
    public class Research
    {
        public bool isResearched = false;
        public bool unlocked = false;
        public ImageButton resButton;
        public ColouredLabel resLabel;
        public ColouredLabel resDesc;
    }
}
