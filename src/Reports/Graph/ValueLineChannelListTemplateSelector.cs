/*
 * Picks the list template for a value line by its kind (single-channel, multi-channel or fixed),
 * looking up the keyed DataTemplate from the element's resources.
 */
namespace LORRIRIA.Reports.Graph
{
    using System.Windows;
    using System.Windows.Controls;

    public sealed class ValueLineChannelListTemplateSelector : ValueLineDataTemplateSelector
    {
        protected override DataTemplate GetTemplate(FrameworkElement element, ValueLine line)
        {
            if (line is SingleChannelCalculatedValueLine)
            {
                return element.FindResource("SingleChannelVL") as DataTemplate;
            }
            else if (line is MultiChannelCalculatedValueLine)
            {
                return element.FindResource("MultiChannelVL") as DataTemplate;
            }
            else if (line is FixedValueLine)
            {
                return element.FindResource("FixedVL") as DataTemplate;
            }

            // Any other kind gets an empty template, so it shows nothing.
            return new DataTemplate();
        }
    }
}
