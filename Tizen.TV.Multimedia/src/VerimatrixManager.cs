/*
 * Keeps DRM session properties in a dictionary. On Open it sends their JSON form under the
 * json_string key before base.Open, and GetUID reads a UID string back from the native session.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using static Interop;

namespace Tizen.TV.Multimedia
{
    internal sealed class VerimatrixManager : DRMManager
    {
        private Dictionary<string, object> _properties;

        internal VerimatrixManager()
        {
            _properties = new Dictionary<string, object>();
        }

        public override void Init(string appId = null)
        {
            base.Init(appId);
        }

        public override void Open()
        {
            // The JSON is sent even when no properties were added, unlike the empty-string check
            // in the other managers' Open.
            DRMManagerAPI.SetData(DRMSession, "json_string", Marshal.StringToHGlobalAnsi((GetJsonFromProperties(_properties))));

            base.Open();
        }

        public override void AddProperty(string propertyName, object propertyValue)
        {
            _properties.Add(propertyName, propertyValue);
        }

        public override bool RemoveProperty(string propertyName)
        {
            return _properties.Remove(propertyName);
        }

        internal override string GetUID()
        {
            IntPtr uid = IntPtr.Zero;
            // GetData fills uid with a native string pointer, and a failing status throws before
            // that pointer is read.
            DRMManagerAPI.GetData(DRMSession, "GetUID", out uid).ThrowIfFailed(this, $"Get UID for {Type} is failed.");

            return Marshal.PtrToStringAuto(uid);
        }
    }
}
