namespace LORRIRIA.Reports.Statistics.StatTypes
{
    /// <summary>
    /// How a change over time is found: from the first and last readings, or from the slope of the
    /// least-squares line through all of them.
    /// </summary>
    public enum LineFitMethod
    {
        Absolute,
        LeastSquares
    }
}
