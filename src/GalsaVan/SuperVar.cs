namespace GalsaVan
{
    /// <summary>
    /// A plain holder of one value.
    /// </summary>
    public class SuperVar<T>
    {
        public SuperVar(T data) => Data = data;

        public T Data { get; set; }
    }

    /// <summary>
    /// A value that others may read and follow; eventChange is raised only when the value changes.
    /// </summary>
    public class SuperVar2Readonly<T>
    {
        public class PropertyChangedEventArgs2 : EventArgs
        {
            public PropertyChangedEventArgs2(T oldValue, T newValue)
            {
                OldValue = oldValue;
                NewValue = newValue;
            }
            public T OldValue { get; }
            public T NewValue { get; }
        }

        private T _value = default!;

        public event EventHandler<PropertyChangedEventArgs2>? eventChange;

        public T Value => _value;

        public T get() => _value;

        /// <summary>
        /// The new value is always kept; the event follows only an unequal one.
        /// </summary>
        protected void setValue(T value)
        {
            var old = _value;
            _value = value;
            if (!EqualityComparer<T>.Default.Equals(old, value))
                eventChange?.Invoke(this, new PropertyChangedEventArgs2(old, value));
        }
    }

    /// <summary>
    /// A value with get, set and clear; eventChange is raised only when the value changes.
    /// </summary>
    public class SuperVar2<T> : SuperVar2Readonly<T>
    {
        public new T Value
        {
            get => get();
            set => setValue(value);
        }

        public void set(T value) => setValue(value);

        public void clear() => setValue(default!);
    }
}
