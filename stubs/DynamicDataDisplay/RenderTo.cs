// Stand-in for the charting library: the program names RenderTo only to find the library's
// assembly version when it reads back saved data.
namespace Microsoft.Research.DynamicDataDisplay
{
    public enum RenderTo
    {
        Screen,
        Image
    }
}
