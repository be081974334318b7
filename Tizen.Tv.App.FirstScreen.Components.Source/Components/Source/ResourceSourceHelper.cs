using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using FS = Tizen.Tv.App.FirstScreen.Text.Resources;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    // Inside the namespace, so that Log is this alias and not the platform's Tizen.Log.
    using Log = Tizen.Tv.App.FirstScreen.Common.Logger;
    /// <summary>
    /// The ResourceSource.
    /// Resource resource handling in this
    /// </summary>
    public static partial class ResourceSource
    {
        /* Internal Resource Helper */
        private static class ResourceHelper
        {
            //Get value from property name. If the  key is not existed, return null
            public static string Text(string propertyName)
            {
                // Resolves a resource name to its localised string by reflecting over the static
                // properties of FS. Returns null for a null name, an unknown name or any
                // reflection error.
                string value = null;

                if (propertyName == null) {
                    Log.Debug("No Property Name ==> return...");
                    return null;
                }

                try {
                    // The property list is fetched again and scanned linearly on every call, with
                    // no caching.
                    IEnumerable<PropertyInfo> propertyInfos = typeof(FS).GetRuntimeProperties();

                    var propInfo = propertyInfos.Where(prop => prop.Name == propertyName).FirstOrDefault();
                    // GetValue(null) reads a static property; a non-string property would make
                    // this cast throw, which is logged and null returned.
                    value = (string)(propInfo?.GetValue(null));

                    Log.Debug(string.Format("  {0} : {1}", propertyName, value));
                }
                catch (Exception e) {
                    Log.Exception(e);
                }

                return value;
            }
        }
    }
}
