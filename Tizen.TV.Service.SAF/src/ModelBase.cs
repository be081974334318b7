/*
 * Provides a base for observable models, where a property setter stores a new value and raises
 * this class's own PropertyChanged event with a PropertyChangedEventArgs carrying the property
 * name and an optional extra parameter. SetProperty decides whether a change happened, and
 * RaisePropertyChanged builds and fires the event.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace Tizen.TV.Service.SAF
{
    public class PropertyChangedEventArgs : EventArgs
    {
        public PropertyChangedEventArgs(string propertyName,object obj = null)
        {
            PropertyName = propertyName;
            Parameter = obj;
        }

        public virtual string PropertyName
        {
            get;
        }

        public virtual object Parameter
        {
            get;
        }
    }
    public class ModelBase : INotifyPropertyChanged
    {
        public int Type{  get ; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns true when the field was assigned. If value and field are both null, nothing
        /// happens and it returns false. If only value is null, the field is cleared and the event
        /// fires. For a non-null value, only primitive types are compared: int 5 over 5 returns
        /// false, but a string "a" over "a" is still assigned and raised. With propertyName
        /// explicitly null, the field is assigned but no event fires.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            SAFLogger.Log("SetProperty, field = " + field + ", value = " + value + ",propertyName = " + propertyName);
            //null check
            if (value == null)
            {
                if (field == null)
                {
                    SAFLogger.Log("field and value both null");
                    return false;
                }
                else
                {
                    //set null to field
                    SAFLogger.Log("value is null but field is not null");
                    field = value;
                    if (propertyName != null)
                    {
                        RaisePropertyChanged(propertyName, value);
                    }
                }
            }
            else
            {
                // The runtime type of value, not T, decides the primitive check, so a boxed int
                // passed as object is still compared by value.
                Type type = value.GetType();

                // check primitive type value is equal, then return
                if (type.GetTypeInfo().IsPrimitive && Object.Equals(field, value))
                {
                    SAFLogger.Log("isPrim= true, and field = value");
                    return false;
                }
                field = value;

                if (propertyName != null)
                {
                    RaisePropertyChanged(propertyName);
                }
            }
            
            return true;
        }

        public void RaisePropertyChanged(string propertyName, object parameter = null)
        {
            SAFLogger.Log("RaisePropertyChanged, propertyName = " + propertyName);
            // With no subscribers, the call only logs.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName, parameter));
            }
        }
    }
}
