/*
 * A freezable object holding one arbitrary object in a bindable dependency property, so the value
 * can be placed in a resource dictionary and bound. Cloning creates a new instance of the runtime
 * type and leaves copying to the base class.
 */
using System.Windows;

namespace LORRIRIA
{
    public class DataResource : Freezable
    {
        public static readonly DependencyProperty BindingTargetProperty = DependencyProperty.Register(StringResolver.A(-1284917784), typeof(object), typeof(DataResource), new UIPropertyMetadata((PropertyChangedCallback)null));

        public object BindingTarget
        {
            get { return this.GetValue(BindingTargetProperty); }
            set { this.SetValue(BindingTargetProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            // Uses the runtime type, so a derived class gets clones of its own type; that class
            // needs a public parameterless constructor or this call throws.
            return (Freezable)System.Activator.CreateInstance(this.GetType());
        }

        /// <summary>
        /// Sealed, so derived types cannot change how property values are copied.
        /// </summary>
        protected sealed override void CloneCore(Freezable sourceFreezable)
        {
            base.CloneCore(sourceFreezable);
        }
    }
}
