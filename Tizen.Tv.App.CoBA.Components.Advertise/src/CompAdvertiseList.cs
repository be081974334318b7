/*
 * Supplies the child component IDs for an advertisement list. The "ug" instance yields the single
 * UG layer class ID; any other instance yields one layer ID per preview advertisement held by
 * AdvertiseManager.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    public sealed class CompAdvertiseList : ComponentCache
    {
        private string instanceId;
        public CompAdvertiseList(Component component, string instanceId) : base(component)
        {
            FSLogger.Debug("instanceId: " + instanceId);
            this.instanceId = instanceId;
        }

        /// <summary>
        /// Returning false leaves items null, so the caller gets no list while the component is
        /// hidden or no preview ads are loaded.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            FSLogger.Debug("GetItems: " + instanceId);

            items = null;

            if (instanceId == "ug")
            {
                items = new string[1] { CompUgAdvertiseLayer.CLASS_ID };
            }
            else
            {
                FSLogger.Debug("m_component.Visible: " + m_component?.Visible);
                if (m_component == null)
                {
                    throw new System.Exception("m_component should not be null");
                }
                if (!m_component.Visible)
                {
                    return false;
                }

                var data = Singleton<AdvertiseManager>.GetInstance().AdsDataListByType(AdvertiseType.AdsPreview);
                if (data.Count == 0)
                {
                    // not yet load ADS data or no ADS data from server
                    FSLogger.Debug("AdsPreview data null or empty");
                    return false;
                }

                // One ID per advertisement, built from the layer class ID and that ad's instance
                // ID; for example, three preview ads give a three-element array.
                items = new string[data.Count];
                for (int index = 0; index < data.Count; ++index)
                {
                    items[index] = Component.ComponentID(CompAdvertiseLayer.CLASS_ID, data[index].instanceId);
                }
            }

            return true;
        }
    }
}
