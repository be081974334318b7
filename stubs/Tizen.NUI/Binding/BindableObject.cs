// Stands in for the TV platform: the UI toolkit's bindable objects (values kept per property in memory).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Tizen.NUI.Binding
{
    public enum BindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneWayToSource,
        OneTime,
    }

    public sealed class BindableProperty
    {
        public delegate bool ValidateValueDelegate(BindableObject bindable, object value);
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate object CoerceValueDelegate(BindableObject bindable, object value);
        public delegate object CreateDefaultValueDelegate(BindableObject bindable);

        BindableProperty(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode,
            ValidateValueDelegate validateValue, BindingPropertyChangedDelegate propertyChanged, BindingPropertyChangingDelegate propertyChanging,
            CoerceValueDelegate coerceValue, CreateDefaultValueDelegate defaultValueCreator)
        {
            PropertyName = propertyName;
            ReturnType = returnType;
            DeclaringType = declaringType;
            DefaultValue = defaultValue;
            DefaultBindingMode = defaultBindingMode;
            ValidateValue = validateValue;
            PropertyChanged = propertyChanged;
            PropertyChanging = propertyChanging;
            CoerceValue = coerceValue;
            DefaultValueCreator = defaultValueCreator;
        }

        public string PropertyName { get; }
        public Type ReturnType { get; }
        public Type DeclaringType { get; }
        public object DefaultValue { get; }
        public BindingMode DefaultBindingMode { get; }
        internal ValidateValueDelegate ValidateValue { get; }
        internal BindingPropertyChangedDelegate PropertyChanged { get; }
        internal BindingPropertyChangingDelegate PropertyChanging { get; }
        internal CoerceValueDelegate CoerceValue { get; }
        internal CreateDefaultValueDelegate DefaultValueCreator { get; }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            return new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue,
                propertyChanged, propertyChanging, coerceValue, defaultValueCreator);
        }

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            return Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged,
                propertyChanging, coerceValue, defaultValueCreator);
        }
    }

    /// <summary>Keeps a value per bindable property and raises the property's change callbacks.</summary>
    public abstract class BindableObject : INotifyPropertyChanged
    {
        readonly Dictionary<BindableProperty, object> values = new Dictionary<BindableProperty, object>();
        object bindingContext;

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => bindingContext;
            set
            {
                bindingContext = value;
                OnBindingContextChanged();
            }
        }

        public object GetValue(BindableProperty property)
        {
            if (values.TryGetValue(property, out var value))
                return value;
            if (property.DefaultValueCreator != null)
            {
                value = property.DefaultValueCreator(this);
                return value;
            }
            return property.DefaultValue;
        }

        public void SetValue(BindableProperty property, object value)
        {
            if (property.ValidateValue != null && !property.ValidateValue(this, value))
                throw new ArgumentException("Value is an invalid value for " + property.PropertyName, nameof(value));
            if (property.CoerceValue != null)
                value = property.CoerceValue(this, value);
            object old = GetValue(property);
            property.PropertyChanging?.Invoke(this, old, value);
            OnPropertyChanging(property.PropertyName);
            values[property] = value;
            property.PropertyChanged?.Invoke(this, old, value);
            OnPropertyChanged(property.PropertyName);
        }

        public void ClearValue(BindableProperty property) => values.Remove(property);

        public bool IsSet(BindableProperty property) => values.ContainsKey(property);

        protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null) =>
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
    }

    public abstract class Element : BindableObject
    {
    }
}

namespace Tizen.NUI.Binding.Internals
{
    /// <summary>Names registered for a XAML scope.</summary>
    public class NameScope
    {
        readonly System.Collections.Generic.Dictionary<string, object> names = new System.Collections.Generic.Dictionary<string, object>();

        public object FindByName(string name) => names.TryGetValue(name, out var value) ? value : null;

        public void RegisterName(string name, object scopedElement) => names[name] = scopedElement;

        public void UnregisterName(string name) => names.Remove(name);
    }
}
