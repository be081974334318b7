using System;

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// Component provides the API to manipulate the Component dvb.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public class Component
    {
        public enum Tag
        {
            ComponentTag = 0,
            ComponentType = 1,
            MultiSound = 2,
            Quality = 3,
            ComponentText = 4,
            ComponentTextLength = 5,
        }

        /// <summary>
        /// Component tag of the component.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.ComponentTag)]
        private byte _componentTag;

        /// <summary>
        /// Component Type of the component.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.ComponentType)]
        private byte _componentType;

        /// <summary>
        /// Multi sound information of the component.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.MultiSound)]
        private int _multiSound;

        /// <summary>
        /// Quality of the component.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.Quality)]
        private int _quality;

        /// <summary>
        /// Component text of the component.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.ComponentText)]
        private string _componentText;

        /// <summary>
        /// Component text length of component.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.ComponentTextLength)]
        private uint _componentTextLen;

        /// <summary>
        /// Gets or sets the Component tag.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public byte componentTag
        {
            get
            {
                return _componentTag;
            }
            set
            {
                _componentTag = value;
            }
        }

        /// <summary>
        /// Gets or sets the Component Type of the component.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public byte componentType
        {
            get
            {
                return _componentType;
            }
            set
            {
                _componentType = value;
            }
        }

        /// <summary>
        /// Gets or sets the Multi sound information.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public int multiSound
        {
            get
            {
                return _multiSound;
            }
            set
            {
                _multiSound = value;
            }
        }

        /// <summary>
        /// Gets or sets the Quality of the component.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public int quality
        {
            get
            {
                return _quality;
            }
            set
            {
                _quality = value;
            }
        }

        /// <summary>
        /// Gets or sets the Component text.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public string componentText
        {
            get
            {
                return _componentText;
            }
            set
            {
                _componentText = value;
            }
        }

        /// <summary>
        /// Gets or sets the Component text length of component.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public uint componentTextLen
        {
            get
            {
                return _componentTextLen;
            }
            set
            {
                _componentTextLen = value;
            }
        }

        /// <summary>
        /// Constructor of Component
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public Component()
        {
            // Starts the text as an empty string rather than null, with a length of 0.
            this.componentTag = 0;
            this.componentType = 0;
            this.multiSound = 0;
            this.quality = 0;
            this.componentText = string.Empty;
            // componentTextLen is stored separately and is never derived from componentText, so
            // anyone setting the text also has to set this length.
            this.componentTextLen = 0;
        }

        /// <summary>
        /// Copies every field. Strings are immutable, so sharing componentText between the two
        /// objects is harmless.
        /// </summary>
        public object Clone()
        {
            var res = new Component();
            res.componentTag = this.componentTag;
            res.componentType = this.componentType;
            res.multiSound = this.multiSound;
            res.quality = this.quality;
            res.componentText = this.componentText;
            res.componentTextLen = this.componentTextLen;
            return res;
        }
    }
}
