using System;
using System.Collections.Generic;

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// One service (channel) as the service table holds it: its column values keyed by
    /// EServiceProperty id, as text, the way CriteriaHelper keeps its conditions. A query fills
    /// only the columns its criteria fetch; a column that is not there reads as 0 or empty.
    /// </summary>
    public class ServiceData : IDisposable
    {
        public enum Tag
        {
            Properties = 0
        }

        [Tag(Tag.Properties)]
        private SortedDictionary<int, string> _properties = new SortedDictionary<int, string>();

        private string Get(int column)
        {
            string value;
            return _properties.TryGetValue(column, out value) ? value : null;
        }

        private void Set(int column, object value)
        {
            _properties[column] = value.ToString();
        }

        public ulong GetServiceId()
        {
            ulong value;
            return ulong.TryParse(Get(EServiceProperty.EINCOMING_SERVICE_PROPERTY_SERVICE_ID_LONGINT), out value) ? value : 0;
        }

        public void SetServiceId(ulong serviceId)
        {
            Set(EServiceProperty.EINCOMING_SERVICE_PROPERTY_SERVICE_ID_LONGINT, serviceId);
        }

        public ChannelType GetChannelType()
        {
            int value;
            return int.TryParse(Get(EServiceProperty.EINCOMING_SERVICE_PROPERTY_CHANNEL_MODE_ENUM), out value) ? (ChannelType)value : ChannelType.Unknown;
        }

        public void SetChannelType(ChannelType channelType)
        {
            Set(EServiceProperty.EINCOMING_SERVICE_PROPERTY_CHANNEL_MODE_ENUM, (int)channelType);
        }

        public int GetChannelNumber()
        {
            int value;
            return int.TryParse(Get(EServiceProperty.EINCOMING_SERVICE_PROPERTY_CHANNEL_NUM_INTEGER), out value) ? value : 0;
        }

        public ushort GetMajor()
        {
            ushort value;
            return ushort.TryParse(Get(EServiceProperty.EINCOMING_SERVICE_PROPERTY_MAJOR_CHANNEL_NUM_INTEGER), out value) ? value : (ushort)0;
        }

        public void SetMajor(ushort major)
        {
            Set(EServiceProperty.EINCOMING_SERVICE_PROPERTY_MAJOR_CHANNEL_NUM_INTEGER, major);
        }

        public int GetMinor()
        {
            int value;
            return int.TryParse(Get(EServiceProperty.EINCOMING_SERVICE_PROPERTY_MINOR_CHANNEL_NUM_INTEGER), out value) ? value : 0;
        }

        public void SetMinor(int minor)
        {
            Set(EServiceProperty.EINCOMING_SERVICE_PROPERTY_MINOR_CHANNEL_NUM_INTEGER, minor);
        }

        public string GetServiceName()
        {
            return Get(EServiceProperty.EINCOMING_SERVICE_PROPERTY_SERVICE_NAME) ?? string.Empty;
        }

        public void SetServiceName(string serviceName)
        {
            Set(EServiceProperty.EINCOMING_SERVICE_PROPERTY_SERVICE_NAME, serviceName);
        }

        /// <summary>
        /// Drops every column value.
        /// </summary>
        public void Dispose()
        {
            _properties.Clear();
        }
    }
}
