/*
 * Holds one event item and its description as two fixed 512-byte buffers, each with its own length
 * counter. The array setters copy into the existing buffers rather than replacing them, so the
 * buffers keep their size and the lengths must be set separately. Clone copies both buffers and
 * both lengths into a new instance.
 */
using System;
using System.Collections.Generic;

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// EventItem provides the API to manipulate the EventInfomation dvb.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public class EventItem
    {
        public enum Tag
        {
            Item = 0,
            ItemLength = 1,
            ItemDesc = 2,
            ItemDescLength = 3,
        }

        /// <summary>
        /// Size of both buffers; an array longer than this given to item or itemDesc makes CopyTo
        /// throw an ArgumentException.
        /// </summary>
        const int MAX_EVENT_ITEM_LENGTH = 512;

        /// <summary>
        /// Constructor of EventItem
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public EventItem()
        {
            _item = new byte[MAX_EVENT_ITEM_LENGTH];
            _itemLength = 0;
            _itemDesc = new byte[MAX_EVENT_ITEM_LENGTH];
            _itemDescLength = 0;
            for (int i = 0; i < MAX_EVENT_ITEM_LENGTH; i++)
            {
                this._item[i] = 0;
                this._itemDesc[i] = 0;
            }
        }

        /// <summary>
        /// Event item
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public byte[] item
        {
            get { return _item; }
            // Overwrites only the start of the buffer: bytes past value's length keep their old
            // contents and itemLength is unchanged, so setting 10 bytes calls for setting
            // itemLength to 10 as well.
            set
            {
                if (_item == null) _item = new byte[MAX_EVENT_ITEM_LENGTH];
                value.CopyTo(_item, 0);
            }

        }

        /// <summary>
        /// Event item length
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public UInt16 itemLength
        {
            get { return _itemLength; }
            set { _itemLength = value; }
        }

        /// <summary>
        /// Event item description
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public byte[] itemDesc
        {
            get { return _itemDesc; }
            // Same rule as item: a shorter array leaves the trailing bytes as they were, and
            // itemDescLength is set separately.
            set
            {
                if (_itemDesc == null) _itemDesc = new byte[MAX_EVENT_ITEM_LENGTH];
                value.CopyTo(_itemDesc, 0);
            }

        }

        /// <summary>
        /// Event item description length
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public UInt16 itemDescLength
        {
            get { return _itemDescLength; }
            set { _itemDescLength = value; }
        }

        /// <summary>
        /// Copies through the getters into the new instance's own buffers, so the clone shares no
        /// array with this one.
        /// </summary>
        public object Clone()
        {
            EventItem res = new EventItem();
            this.item.CopyTo(res.item, 0);
            res.itemLength = this.itemLength;
            this.itemDesc.CopyTo(res.itemDesc, 0);
            res.itemDescLength = this.itemDescLength;
            return res;
        }

        [Tag(Tag.Item)]
        byte[] _item = new byte[MAX_EVENT_ITEM_LENGTH];
        [Tag(Tag.ItemDesc)]
        byte[] _itemDesc = new byte[MAX_EVENT_ITEM_LENGTH];
        [Tag(Tag.ItemLength)]
        UInt16 _itemLength;
        [Tag(Tag.ItemDescLength)]
        UInt16 _itemDescLength;
    }
}
