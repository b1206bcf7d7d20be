namespace WindowFit.Models
{
    public enum SplitLineType
    {
        NONE,
        VERTICAL,
        HORIZONTAL
    }

    public enum SplitMode
    {
        SingleZone
    }
}
