/*
 * Wraps a factory object loaded from a library so that it can be used as IViewFactory<View>,
 * passing each interface call to a method of the same name through the DllProxy base's Call.
 * MakeViewFactory wraps the object only when it does not already implement the interface.
 */
using System;
using System.Drawing;

using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI {

    internal class ViewFactoryDllProxy : DllProxy, IViewFactory<View> {
        /// <summary>
        /// Each of the eight forwarded method names is given to AssertMethodExists when the proxy
        /// is constructed.
        /// </summary>
        public ViewFactoryDllProxy(object wrappedObject) : base(wrappedObject) {
            AssertMethodExists("GetSupportedUiTypes");
            AssertMethodExists("CanCreateView");
            AssertMethodExists("CreateOrUpdateView");
            AssertMethodExists("GetUnfocusedSize");
            AssertMethodExists("GetFocusedSize");
            AssertMethodExists("OnFocused");
            AssertMethodExists("OnUnfocused");
            AssertMethodExists("OnClicked");
            FSLogger.Debug("ViewFactoryDllProxy for " + wrappedObject + " done");
        }

        public string[] GetSupportedUiTypes() {
            // These direct casts throw if the wrapped method returns some other type; for the bool
            // cast, a null return also throws.
            return (string[])Call("GetSupportedUiTypes");
        }

        public bool CanCreateView(string json) {
            return (bool)Call("CanCreateView", json);
        }

        public View CreateOrUpdateView(string json, View oldView) {
            // A null result is returned as null; a result that is not a View becomes
            // null.
            var object1 = Call("CreateOrUpdateView", json, oldView);
            FSLogger.Error("Type of returned object is " + object1?.GetType().FullName);
            return object1 as View;
        }

        public System.Nullable<Size> GetUnfocusedSize(string json) {
            // The as cast yields null for a null result or for a result of any type other than
            // Size.
            return Call("GetUnfocusedSize", json) as System.Nullable<Size>;
        }

        public System.Nullable<Size> GetFocusedSize(string json) {
            return Call("GetFocusedSize", json) as System.Nullable<Size>;
        }

        public void OnFocused(View view) {
            Call("OnFocused", view);
        }

        public void OnUnfocused(View view) {
            Call("OnUnfocused", view);
        }

        public void OnClicked(View view) {
            Call("OnClicked", view);
        }

        /// <summary>
        /// An object that already implements the interface is returned as it is, with no proxy in
        /// between.
        /// </summary>
        public static IViewFactory<View> MakeViewFactory(object factoryObj) {
            if (factoryObj is IViewFactory<View> view)
                return view;
            return new ViewFactoryDllProxy(factoryObj);
        }
    }
}
