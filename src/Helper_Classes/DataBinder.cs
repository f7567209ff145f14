/*
 * Evaluates a binding path against an object in code, by attaching the binding to a private
 * attached property and reading back the value it produces.
 */
using System.Windows;
using System.Windows.Data;

namespace LORRIRIA.Helper_Classes
{
    public static class DataBinder
    {
        private static readonly DependencyProperty DummyProperty = DependencyProperty.RegisterAttached("Dummy", typeof(object), typeof(DependencyObject), new UIPropertyMetadata());

        public static object Eval(object container, string expression, IValueConverter converter = null, object converterParameter = null)
        {
            var binding = new Binding(expression) { Source = container };

            binding.Converter = converter;
            binding.ConverterParameter = converterParameter;

            return Eval(binding);
        }

        public static object Eval(this Binding binding, DependencyObject dependencyObject = null)
        {
            // Without a target a throwaway DependencyObject is made; a caller-supplied object
            // keeps this binding on the Dummy property, replacing any earlier one.
            dependencyObject = dependencyObject ?? new DependencyObject();
            BindingOperations.SetBinding(dependencyObject, DummyProperty, binding);
            return dependencyObject.GetValue(DummyProperty);
        }
    }
}
