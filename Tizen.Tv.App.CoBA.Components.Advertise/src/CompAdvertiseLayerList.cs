using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    /// <summary>
    /// Always exposes exactly one preview child, keyed by this layer's instanceId.
    /// </summary>
    public sealed class CompAdvertiseLayerList : ComponentCache
    {
        string instanceId;
        public CompAdvertiseLayerList(string instanceId)
        {
            // In case of Advertise, an ID is not returned to the size of the data (in array ad.data).
            // Use the InstanceID of ad.data[?] of the array.
            this.instanceId = instanceId;
        }

        public override bool GetItems(out string[] items)
        {
            items = new string[1] { Component.ComponentID(CompAdvertisePreview.CLASS_ID, instanceId) };
            return true;
        }
    }
}
