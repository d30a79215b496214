namespace Torrimex.Navsuite.Common.Enumerations
{
    /// <summary>The layout of a page's panes</summary>
    public enum DisplayType
    {
        /// <summary>
        /// The tests expect these names in page settings, for example DisplayType=Split.
        /// </summary>
        Single,
        Split,
        Quad
    }

    /// <summary>The application shown in a pane</summary>
    public enum ApplicationType
    {
        Chart,
        Radar,
        Sonar,
        Instruments,
        Autopilot
    }
}
