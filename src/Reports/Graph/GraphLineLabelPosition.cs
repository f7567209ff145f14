namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Where a graph line shows its label.
    /// </summary>
    public enum GraphLineLabelPosition
    {
        TopLeft,
        TopRight,
        BottomRight
    }
}
