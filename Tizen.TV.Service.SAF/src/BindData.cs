using System.Collections.Generic;
using System.Reflection;
using System;

namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// Maps each widget property type to a view-model property name and reports value changes
    /// through the callback. It follows only one view model at a time.
    /// </summary>
    internal class BindData : IDisposable
    {
        /// <summary>
        /// The key is the widget property type, so each type has one name. Several types may share
        /// one name; GetBindSrcProperty then returns the last one enumerated.
        /// </summary>
        Dictionary<int, string> bindListMap;
        ViewModelBase viewModel = null;

        public delegate void PropertyChangeHdl(int propertyType, PropertyInfo propertyInfo, ViewModelBase _vm);

        PropertyChangeHdl onPropertyChangeCB = null;


        /// <summary>
        /// the default construct for BindData class to create a new instance of BindData
        /// </summary>
        public BindData()
        {
            bindListMap = new Dictionary<int, string>();
        }

        /// <summary>
        /// the construct for BindData class to create a new instance of BindData with the PropertyChangeHdl
        /// </summary>
        /// <param name="propertyChangeCB">the delegate for callback of binding property value from viewmodel</param>
        public BindData(PropertyChangeHdl propertyChangeCB)
        {
            bindListMap = new Dictionary<int, string>();
            onPropertyChangeCB = propertyChangeCB;
        }

        /// <summary>
        /// dispose function of BindData class, clear data and unregister viewmodel register
        /// </summary> 
        public void Dispose()
        {
            // The map is cleared before unsubscribing. The viewModel reference itself is kept.
            clearBindData();
            if (viewModel != null)
            {
                viewModel.PropertyChanged -= onVMPropertyChanged;
            }
        }

        /// <summary>
        /// add bind date to bindList and updatePropertyField method
        /// </summary> 
        /// <param name="propertyType">the widget's property type</param>
        /// <param name="vm">the viewmodel</param>
        /// <param name="_VMPropertyName">the viewmodel's property name</param>
        public void AddBindData(int propertyType, ViewModelBase vm, string _VMPropertyName)
        {
            // Binding to a view model that is not Equals to the current one moves the
            // subscription. Names bound earlier are then looked up on the new view model.
            if (viewModel == null)
            {
                viewModel = vm;
                viewModel.PropertyChanged += onVMPropertyChanged;
            }
            else
            {
                if (!viewModel.Equals(vm))
                {
                    viewModel.PropertyChanged -= onVMPropertyChanged;
                    viewModel = vm;
                    viewModel.PropertyChanged += onVMPropertyChanged;
                }
            }

            SAFLogger.Log("propertyType = " + propertyType + ", _VMPropertyName = " + _VMPropertyName);

            // Rebinding a type replaces its name. Dictionary.Add alone would throw on a duplicate
            // key.
            if (bindListMap.ContainsKey(propertyType))
            {
                bindListMap.Remove(propertyType);
            }
            bindListMap.Add(propertyType, _VMPropertyName);

            // Pushes the current value at once, so the widget matches the view model without
            // waiting for a change event.
            updatePropertyField(_VMPropertyName, viewModel);
        }

        /// <summary>
        /// update the attribute property of the widget by UpdataPropertyField event
        /// </summary> 
        /// <param name="VMPropertyName">the viewmodel's property name</param>
        /// <param name="_viewModel">the viewmodel</param>
        private void updatePropertyField(string VMPropertyName, ViewModelBase _viewModel)
        {
            int propertyType = -1;
            // This is -1 when the name is not bound. The callback still runs, and receivers treat
            // -1 as their Min value and ignore it.
            propertyType = GetBindSrcProperty(VMPropertyName);

            SAFLogger.Log("binding, propertyType =" + propertyType + ", VMPropertyName =" + VMPropertyName);
            Type typename = _viewModel.GetType();
            PropertyInfo propertyInfo = null;
            // This is null when the view model has no public property of that name. Receivers
            // return early on null.
            propertyInfo = typename.GetRuntimeProperty(VMPropertyName);

            //callback bind property in _vm class into page UpdataProperty method
            SAFLogger.Log("Invoke Callback that the widget set");
            // Both callers pass the viewModel field as _viewModel, so both arguments are the same
            // object.
            onPropertyChangeCB?.Invoke(propertyType, propertyInfo, viewModel);

        }

        /// <summary>
        /// add bind date to bindList method
        /// </summary> 
        /// <param name="propertyType">the widget's property type</param>
        /// <param name="_VMPropertyName">the viewmodel's property name</param>
        public void AddBindData(int propertyType, string _VMPropertyName)
        {
            SAFLogger.Log("[BindData.cs@addBindData] propertyType=" + propertyType + " and _VMPropertyName=" + _VMPropertyName);
            if (bindListMap.ContainsKey(propertyType))
            {
                bindListMap.Remove(propertyType);
            }
            bindListMap.Add(propertyType, _VMPropertyName);
        }

        /// <summary>
        /// rigister this function to viewmodel propertychanged event
        /// </summary> 
        /// <param name="sender">the viewmodel</param>
        /// <param name="e">viewmodel property changed event args</param> 
        private void onVMPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SAFLogger.Log("e.PropertyName = " + e.PropertyName);
            updatePropertyField(e.PropertyName, viewModel);
        }

        /// <summary>
        /// Whether the widget property is bind
        /// </summary> 
        /// <param name="propertyType">the widget's property type</param>
        /// <returns>true:the widget's property is bind false:the widget's property is not bind</returns>
        public bool IsBindType(int propertyType)
        {
            bool ret = false;
            if (bindListMap.ContainsKey(propertyType))
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Whether the viewmodel property is bind
        /// </summary> 
        /// <param name="propertyName">the viewmodel's property name</param>
        /// <returns>true:the property is bind false:the property is not bind</returns>
        public bool IsBindProperty(string propertyName)
        {
            bool ret = false;
            if (bindListMap.ContainsValue(propertyName))
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// to get the widget property type from bindlistmap
        /// </summary> 
        /// <param name="target">the viewmodel's property name</param>
        /// <returns>the widget property type, -1 if not bind</returns>
        public int GetBindSrcProperty(String target)
        {
            int retProperty = -1;
            // Scans every entry without breaking, so with duplicate names the last match wins.
            foreach (KeyValuePair<int, string> kvp in bindListMap)
            {
                SAFLogger.Log("[BindData.cs@getBindSrcProperty] key = " + kvp.Key + ", value =" + kvp.Value);
                if (kvp.Value.Equals(target))
                {
                    SAFLogger.Log("[BindData.cs@getBindSrcProperty] target = " + target + "'s key =" + kvp.Key);
                    retProperty = kvp.Key;
                }
            }
            if (retProperty == -1)
            {
                SAFLogger.Log("[BindData.cs@getBindSrcProperty] This value is not bind into this widget");
            }
            return retProperty;
        }

        /// <summary>
        /// to delete the bind data from bindlistmap
        /// </summary> 
        /// <param name="propertyType">the widget property type</param>
        public void DelBindData(int propertyType)
        {
            SAFLogger.Log("[BindData.cs@DelBindData] propertyType=" + propertyType);
            if (bindListMap.ContainsKey(propertyType))
            {
                bindListMap.Remove(propertyType);
            }

        }

        /// <summary>
        /// clear all the data from bindlistmap
        /// </summary> 
        private void clearBindData()
        {
            bindListMap.Clear();
        }

    }
}
