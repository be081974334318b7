/*
 * Keeps one object per type in a static map. Register stores an instance under its type argument
 * T, and Resolve returns it when asked with the same T.
 */
using System;
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI {
    internal static class Singleton {
        private static Dictionary<Type, Object> singletonMap = new Dictionary<Type, Object>();

        // Designed to make only once
        internal static bool Register<T>(T obj) where T : class {
            Type tType = typeof(T);
            if (singletonMap.ContainsKey(tType)) {
                Tizen.Tv.App.FirstScreen.Common.Logger.Debug("Type is Already Registered. Type = " + tType.Name);
                return false;
            }
            else {
                singletonMap[tType] = obj;
                return true;
            }
        }

        // Accessor
        internal static T Resolve<T>() where T : class {
            Object obj = null;
            if(singletonMap.TryGetValue(typeof(T), out obj) == false) {
                Tizen.Tv.App.FirstScreen.Common.Logger.Debug("No Instance Found. Type = " + typeof(T).Name);
            }
            return obj as T;
        }
    }
}
