/*
 * Adapts any factory object to IViewFactory<View>. MakeViewFactory returns objects that already
 * implement the interface unchanged and wraps all others in this proxy. The proxy forwards each
 * interface method by name through the DllProxy base's Call and converts each returned object to
 * the interface's types. The constructor passes the name of each forwarded method to
 * AssertMethodExists before the proxy is used.
 */
using System;
using System.Drawing;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Tizen.Tv.App.FirstScreen.Presentation.Library;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class ViewFactoryDllProxy : DllProxy, IViewFactory<View>
    {
        public ViewFactoryDllProxy(object wrappedObject) : base(wrappedObject)
        {
            AssertMethodExists(nameof(GetSupportedUiTypes));
            AssertMethodExists(nameof(CanCreateView));
            AssertMethodExists(nameof(CreateOrUpdateView));
            AssertMethodExists(nameof(GetUnfocusedSize));
            AssertMethodExists(nameof(GetFocusedSize));
            AssertMethodExists(nameof(OnFocused));
            AssertMethodExists(nameof(OnUnfocused));
            AssertMethodExists(nameof(OnClicked));

            Logger.Debug($"ViewFactoryDllProxy for {wrappedObject} done");
        }

        public string[] GetSupportedUiTypes()
        {
            // A null result passes through this cast, but a result of any type other than string[]
            // makes it throw.
            return (string[])Call(nameof(GetSupportedUiTypes));
        }

        public bool CanCreateView(string json)
        {
            // Unboxing throws if the wrapped method returns null or a value that is not a bool.
            return (bool)Call(nameof(CanCreateView), json);
        }

        public View CreateOrUpdateView(string json, View oldView)
        {
            var result = Call(nameof(CreateOrUpdateView), json, oldView);
            // A null result is passed through. A result that is not a View becomes null.
            Logger.Error($"Type of returned object is {result?.GetType().FullName}");
            return result as View;
        }

        public System.Drawing.Size? GetUnfocusedSize(string json)
        {
            // The as-cast turns a boxed System.Drawing.Size into a value, and anything else,
            // including null, into null.
            return Call(nameof(GetUnfocusedSize), json) as System.Drawing.Size?;
        }

        public System.Drawing.Size? GetFocusedSize(string json)
        {
            return Call(nameof(GetFocusedSize), json) as System.Drawing.Size?;
        }

        public void OnFocused(View view)
        {
            Call(nameof(OnFocused), view);
        }

        public void OnUnfocused(View view)
        {
            Call(nameof(OnUnfocused), view);
        }

        public void OnClicked(View view)
        {
            Call(nameof(OnClicked), view);
        }

        public static IViewFactory<View> MakeViewFactory(object factoryObj)
        {
            switch (factoryObj)
            {
                // An object that already implements the interface needs no reflection-based
                // forwarding.
                case IViewFactory<View> viewFactory:
                    return viewFactory;

                default:
                    return new ViewFactoryDllProxy(factoryObj);
            }
        }
    }
}
