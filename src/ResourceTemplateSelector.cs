/*
 * Gives DataTemplateSelector subclasses a settable ResourceDictionary that derived selectors can
 * read; the class adds no selection logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    public abstract class ResourceTemplateSelector : DataTemplateSelector
    {                
        private ResourceDictionary _resources;

        public ResourceDictionary Resources
        {
            get
            {
                return _resources;
            }
            set
            {
                _resources = value;
            }
        }
    }
}
