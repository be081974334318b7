/*
 * Defines a callback for reporting a keyed boolean value change.
 */
using System;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public interface IEnableListener
    {
        /// <summary>
        /// Receives the key and its new value.
        /// </summary>
        void OnChange(String key, bool changedValue);
    }
}
