/*
 * Wraps a value of type T so that reads come from a provider function, and writes that change the
 * value fire a callback. Until the first effective set, Value reads through the supplied provider;
 * after that, reads come from an internal field. The internal constructor leaves the callback and
 * provider unset, so SetOnChanged and SetValueProvider must be called before Value is read or
 * written.
 */
using System;
using System.Collections.Generic;

namespace Evritro.Printing.Ipp.Attribute
{
    public class IppAttributeProperty<T>
    {
        private Action<T> _onChanged;

        private readonly IEqualityComparer<T> _comparer;

        private T _value;

        private Func<T> _valueProvider;

        internal IppAttributeProperty()
        {
            _comparer = EqualityComparer<T>.Default;
        }

        public IppAttributeProperty(Action<T> onChanged) : this(onChanged, EqualityComparer<T>.Default)
        {
        }

        public IppAttributeProperty(T value, Action<T> onChanged) : this(value, onChanged, EqualityComparer<T>.Default)
        {
        }

        public IppAttributeProperty(Action<T> onChanged, IEqualityComparer<T> comparer) : this(default(T), onChanged,
            comparer)
        {
        }

        /// <summary>
        /// The lambda captures value, so reads return this fixed value until a different one is
        /// set.
        /// </summary>
        public IppAttributeProperty(T value, Action<T> onChanged, IEqualityComparer<T> comparer) : this(() => value,
            onChanged, comparer)
        {
        }

        public IppAttributeProperty(Func<T> get, Action<T> set) : this(get, set,
            EqualityComparer<T>.Default)
        {
        }

        public IppAttributeProperty(Func<T> valueProvider, Action<T> onChanged, IEqualityComparer<T> comparer)
        {
            _onChanged = onChanged ?? throw new ArgumentNullException(nameof(onChanged));
            _comparer = comparer ?? throw new ArgumentNullException(nameof(comparer));
            // Reads go through the given provider until a value is set.
            _valueProvider = valueProvider;
        }

        internal void SetOnChanged(Action<T> onChanged)
        {
            _onChanged = onChanged;
        }

        internal void SetValueProvider(Func<T> valueProvider)
        {
            _valueProvider = valueProvider;
        }

        public T Value
        {
            get { return _valueProvider(); }
            set
            {
                // A value equal to the current one, by the given comparer, is neither stored nor
                // reported to the callback.
                if (_comparer.Equals(value, _valueProvider()))
                    return;

                // A later SetValueProvider call can still redirect reads away from the stored
                // value.
                _valueProvider = ValueProvider;
                _value = value;
                _onChanged(_value);
            }
        }

        private T ValueProvider()
        {
            return _value;
        }
    }
}
