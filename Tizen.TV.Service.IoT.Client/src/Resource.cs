using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tizen.TV.Service.IoT.Client
{
    /// <summary>
    /// A resource of a device. Its URI is its Id, so a blank Resource (no URI) is the placeholder
    /// that FindResource returns when nothing matches.
    /// </summary>
    internal class Resource : Base, IResource
    {
        private ThreadSafeList<Property> _Properties;
        private string _Notification = "NONE";
        private bool _IsSubscribed = false;

        internal Resource()
        {
            _Properties = new ThreadSafeList<Property>();
        }

        public string URI
        {
            get { return Id; }
            set { Id = value; }
        }

        /// <summary>
        /// The notification type name the resource raises, "NONE" when it raises none.
        /// </summary>
        public string Notification
        {
            get
            {
                lock (Sync)
                {
                    return _Notification;
                }
            }

            set
            {
                lock (Sync)
                {
                    _Notification = value;
                }
            }
        }

        public bool IsSubscribed
        {
            get
            {
                lock (Sync)
                {
                    return _IsSubscribed;
                }
            }

            set
            {
                lock (Sync)
                {
                    _IsSubscribed = value;
                }
            }
        }

        public IEnumerable<IProperty> Properties
        {
            get
            {
                return _Properties;
            }
        }

        /// <summary>
        /// Returns a fresh empty Property instead of null when the name is unknown.
        /// </summary>
        public Property FindProperty(string propertyName)
        {
            Property property = _Properties.Find(x => x.Name == propertyName);
            return property == null ? new Property() : property;
        }

        /// <summary>
        /// Reads "URI", "Notification" and "Properties" where present; properties already held are
        /// updated in place, new ones are added.
        /// </summary>
        public void BuildDetailInfo(JObject jsonObject)
        {
            try
            {
                if (jsonObject["URI"] != null)
                {
                    URI = jsonObject["URI"].ToString();
                }
                if (jsonObject["Notification"] != null)
                {
                    Notification = jsonObject["Notification"].ToString();
                }
                if (jsonObject["Properties"] != null && jsonObject["Properties"].Type == JTokenType.Array)
                {
                    foreach (JObject propertyObject in (JArray)jsonObject["Properties"])
                    {
                        Property newProperty = new Property();
                        newProperty.BuildDetailInfo(propertyObject);

                        Property property = FindProperty(newProperty.Name);
                        if (property.IsValidObject())
                        {
                            property.Value = newProperty.Value;
                        }
                        else
                        {
                            _Properties.Add(newProperty);
                        }
                    }
                }
            }
            catch (JsonException je)
            {
                Log.Info("IOT_CLIENT", je.Message);
            }
        }

        /// <summary>
        /// Takes the notification and property values of a resource with the same URI.
        /// </summary>
        public void ApplyChanges(Resource other)
        {
            if (URI != other.URI)
            {
                return;
            }
            base.ApplyChanges(other);
            Notification = other.Notification;
            foreach (Property otherProperty in other._Properties)
            {
                Property property = FindProperty(otherProperty.Name);
                if (property.IsValidObject())
                {
                    property.Value = otherProperty.Value;
                }
                else
                {
                    _Properties.Add(otherProperty);
                }
            }
        }

        /// <summary>
        /// {"URI":uri} when uriOnly, else {"URI":uri,"Properties":[{"Name":..,"Value":..},...]}.
        /// </summary>
        public JObject GetJsonObject(bool uriOnly)
        {
            JObject jsonObject = new JObject();
            jsonObject.Add("URI", URI);
            if (!uriOnly)
            {
                JArray array = new JArray();
                foreach (Property property in _Properties)
                {
                    array.Add(property.GetJsonObject(property.Value));
                }
                jsonObject.Add("Properties", array);
            }
            return jsonObject;
        }

        /// <summary>
        /// {"URI":uri,"Properties":[{"Name":propertyName,"Value":value}]}: one property to set.
        /// </summary>
        public JObject GetJsonObject(string propertyName, string value)
        {
            Property property = new Property();
            property.Name = propertyName;

            JArray array = new JArray();
            array.Add(property.GetJsonObject(value));

            JObject jsonObject = new JObject();
            jsonObject.Add("URI", URI);
            jsonObject.Add("Properties", array);
            return jsonObject;
        }
    }

    /// <summary>
    /// A named value of a resource; a Property without a name is the placeholder FindProperty
    /// returns.
    /// </summary>
    internal class Property : IProperty
    {
        private readonly object Sync = new object();
        private string _Name = "";
        private string _Value = "";

        public string Name
        {
            get
            {
                lock (Sync)
                {
                    return _Name;
                }
            }

            set
            {
                lock (Sync)
                {
                    _Name = value;
                }
            }
        }

        public string Value
        {
            get
            {
                lock (Sync)
                {
                    return _Value;
                }
            }

            set
            {
                lock (Sync)
                {
                    _Value = value;
                }
            }
        }

        public bool IsValidObject()
        {
            return Name != "";
        }

        public void BuildDetailInfo(JObject jsonObject)
        {
            if (jsonObject["Name"] != null)
            {
                Name = jsonObject["Name"].ToString();
            }
            if (jsonObject["Value"] != null)
            {
                Value = jsonObject["Value"].ToString();
            }
        }

        public JObject GetJsonObject(string value)
        {
            JObject jsonObject = new JObject();
            jsonObject.Add("Name", Name);
            jsonObject.Add("Value", value);
            return jsonObject;
        }
    }
}
