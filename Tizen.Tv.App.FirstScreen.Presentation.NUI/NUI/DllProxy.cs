using System;
using System.Collections.Generic;
using System.Reflection;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// Makes object available in dll to be used with reflection.
    /// It makes sure that non-public methods are not accesible non-manually from core
    /// Can be used to proxy factories from external applications/plugins
    /// Proxied objects can be also provided to external modules (method of such object can return DllProxy type)
    internal class DllProxy
    {
        private object wrappedObject;
        private Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public DllProxy(object wrappedObject)
        {
            if (wrappedObject == null)
            {
                throw new Exception("Can't make proxy to null object");
            }

            this.wrappedObject = wrappedObject;
            // Method lookup is by name only, so an overloaded public method makes Add throw.
            foreach (var methodInfo in wrappedObject.GetType().GetMethods())
            {
                methods.Add(methodInfo.Name, methodInfo);
            }
        }

        protected void AssertMethodExists(string name)
        {
            if (!methods.ContainsKey(name))
            {
                throw new Exception($"Method {name} does not exist in object of type {wrappedObject.GetType().FullName}");
            }
        }

        protected object Call(string name, params object[] args)
        {
            // A name that is not in the table throws KeyNotFoundException; AssertMethodExists
            // gives a clearer message for that case.
            return methods[name].Invoke(wrappedObject, args);
        }
    }
}
