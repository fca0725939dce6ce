/*
 * Wraps a value and raises Updated with the new value on every assignment, even an unchanged one;
 * the constructor's initial value raises nothing.
 */
using System;

namespace Briletec
{
    public class ObservableProperty<T>
    {
        public event Action<T> Updated;

        public ObservableProperty(T value = default(T))
        {
            _value = value;
        }
        
        private T _value;
        
        public T Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                ActionExtensions.NullSafeInvoke(Updated, _value);
            }
        }
    }
}
