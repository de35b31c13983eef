namespace dorvira
{
    /// <summary>
    /// Size of the device's screen, set by the platform at start; the branch map is sized from it.
    /// </summary>
    public static class ScreenSize
    {
        public static double Height { get; set; }
        public static double Width { get; set; }
    }
}
