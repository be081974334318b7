/*
 * Wraps an object and calls its public methods by name through reflection, for types known only at
 * run time. The constructor indexes the methods once; subclasses check a name with
 * AssertMethodExists, then invoke it with Call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Tizen.Tv.App.CoBA.Edenview.NUI {
    class DllProxy {
        private object wrappedObject;
        private Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public DllProxy(object wrappedObject) {
            if (wrappedObject == null) {
                throw new Exception("Can't make proxy to null object");
            }
            this.wrappedObject = wrappedObject;

            // Methods are keyed by name alone; an overloaded name keeps only the first overload
            // found.
            foreach (MethodInfo method in wrappedObject.GetType().GetMethods()) {
                if (!methods.ContainsKey(method.Name)) {
                    methods.Add(method.Name, method);
                }
            }
        }

        protected void AssertMethodExists(string name) {
            if (!methods.ContainsKey(name)) {
                throw new Exception("Method " + name + " does not exist in object of type " + wrappedObject.GetType().FullName);
            }
        }

        /// <summary>
        /// An unknown name throws KeyNotFoundException from the indexer, while AssertMethodExists
        /// gives a descriptive error beforehand; the arguments must fit the overload kept for that
        /// name.
        /// </summary>
        protected object Call(string name, params object[] args) {
            return methods[name].Invoke(wrappedObject, args);
        }
    }
}
