/*
 * Keeps one handler per property name and subscribes to the source's PropertyChanged only while at
 * least one handler is registered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Calls a handler, given the source, whenever a named property of the source changes.
    /// Handlers are registered and removed by a property expression such as n => n.StartDate.
    /// </summary>
    public class PropertyObserver<T> where T : class, INotifyPropertyChanged
    {
        private readonly T _source;
        private readonly Dictionary<string, Action<T>> _handlers = new Dictionary<string, Action<T>>();

        public PropertyObserver(T source)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            _source = source;
        }

        public PropertyObserver<T> RegisterHandler(Expression<Func<T, object>> property, Action<T> handler)
        {
            // Subscribes only when the first handler arrives, so the source is hooked once however
            // many handlers follow.
            if (_handlers.Count == 0)
                _source.PropertyChanged += Source_PropertyChanged;
            // A second handler for the same property replaces the first one.
            _handlers[GetPropertyName(property)] = handler;
            return this;
        }

        public PropertyObserver<T> UnregisterHandler(Expression<Func<T, object>> property)
        {
            // Unhooks from the source when the last handler is removed; removing a name that has
            // no handler changes nothing.
            if (_handlers.Remove(GetPropertyName(property)) && _handlers.Count == 0)
                _source.PropertyChanged -= Source_PropertyChanged;
            return this;
        }

        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Action<T> handler;
            // An event with a null property name calls no handler.
            if (e.PropertyName != null && _handlers.TryGetValue(e.PropertyName, out handler))
                handler(_source);
        }

        private static string GetPropertyName(Expression<Func<T, object>> property)
        {
            // Value-type properties come wrapped in a conversion to object.
            var body = property.Body;
            var unary = body as UnaryExpression;
            if (unary != null)
                body = unary.Operand;
            var member = body as MemberExpression;
            if (member == null)
                throw new ArgumentException("Not a property expression.", nameof(property));
            // Only the outermost member counts: n => n.Start.Date yields "Date".
            return member.Member.Name;
        }
    }
}
