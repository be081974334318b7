/*
 * A plain record of public fields, mostly strings, that the item views in this namespace read to
 * fill their tiles; it has no behavior of its own beyond default values.
 */
using LitJson;

namespace Tizen.TV.Chooser.Common
{
    public class BaseModel
    {
        //Title
        public string title;

        //Details
        public string channelUrl;
        public string action;
        public string channelNo;
        public string duration;  
        public string epg;
        public string eventId;
        public string epgSubTxt;
        
        public string progress;
        public string progressText;
        public string vppUri;
        public string vppIcon;
        public string vppName;
        public string progType;

        //Common
        public string text1;
        public string text2;
        public string text3;
        public string text4;
        public string text5;

        public string icon;
        public string hash;

        public string screenshot;

        public bool focusable = true;
        public string privateData;

        public string startTime;
        public string endTime;
        public bool __nsrScheduled = false;

        /// <summary>
        /// The views show a progress bar and pick the duration layout only for non-empty progress
        /// and text4, so starting both as empty strings means a new record shows neither until a
        /// value is assigned.
        /// </summary>
        public BaseModel()
        {
            progress = "";
            text4 = "";
        }
    }
}
