namespace WindowFit
{
    public enum Theme
    {
        Default,
        DarkMode,
    }
}
