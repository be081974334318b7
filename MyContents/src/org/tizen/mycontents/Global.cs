/*
 * Holds app-wide state for the content browser in one shared instance. This state includes the
 * filter and sort label lists, the folder-path and media-id navigation stacks, the current path
 * and filter, and flags that other classes set and read. The private constructor opens and listens
 * on a message port, builds the localized label arrays, and reads the menu language to decide
 * right-to-left layout. getFilterByText and getSortText pick a label list from the record-support
 * flag and LaunchParamters.DeviceType. getFilterIndex and getSortIndex then map a chosen label
 * back to its position in that same list. The remaining helpers turn device types, filters and
 * media types into fixed English names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TextResources;
using org.tizen.mycontents.controller;
using Tizen.TV.NUI.GUIComponents;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.Applications.Messages;

namespace org.tizen.mycontents
{
    public class Global
    {
        /// <summary>
        /// Base 1920x1080 size is divided by this ratio. With 1.0f, WINDOW_WIDTH is 1920 and
        /// WINDOW_HEIGHT is 1080. A ratio of 1.5f would give 1280x720, and the int cast drops any
        /// fraction.
        /// </summary>
        public static readonly float SCALE_RATIO = 1.0f;

        public static int WINDOW_WIDTH
        {
            get
            {
                return (int)(1920 / SCALE_RATIO);
            }
        }

        public static int WINDOW_HEIGHT
        {
            get
            {
                return (int)(1080 / SCALE_RATIO);
            }
        }

        /// <summary>
        /// Created and set listening in the constructor. It stays null if creating the port throws.
        /// </summary>
        public MessagePort MessagePortInstance;

        /// <summary>
        /// Built once in the constructor from TextResources. The position of each label is the
        /// index that getFilterIndex and getSortIndex return, so a reorder here must be matched in
        /// those methods.
        /// </summary>
        public string[] SortText;
        public string[] FilterByText;

        public string[] PvrFilterByText;
        public string[] PtpFilterByText;
        public string[] PvrSortText;

        /// <summary>
        /// Written by IsOSDReversed as a side effect of computing IsReversed.
        /// </summary>
        private UIDirection OSDDirection;

        /// <summary>
        /// Created on first use of the class, so every caller shares the same state. GetInstance
        /// logs on each call.
        /// </summary>
        private static Global instance = new Global();
        public static Global GetInstance()
        {
            Logger.I("Global GetInstance");
            return instance;
        }

        public MainView MainViewInstance { get; set; }

        public string CurrentPath { get; set; }
        public string PrevoiusFilter { get; set; }
        public string CurrentFilter { get; set; }
        public bool IsReversed { get; set; }
        /// <summary>
        /// The top of each stack is the most recent push. ToArray returns entries top first, the
        /// same order Pop would give.
        /// </summary>
        private Stack<string> pathStack = new Stack<string>();
        private Stack<string> mediaIdStack = new Stack<string>();

        private bool preloading = false;

        public bool PowerOff
        {
            get
            {
                return isPowerOff;
            }
            set
            {
                isPowerOff = value;
            }
        }

        public bool Preloading
        {
            get
            {
                return preloading;
            }
            set
            {
                preloading = value;
            }
        }

        private bool isPowerOff = false;

        public bool KeyBlock
        {
            get
            {
                return keyBlock;
            }
            set
            {
                keyBlock = value;
            }
        }

        private bool keyBlock = false;

        public bool FirstEnterFlag
        {
            get
            {
                return firstEnterFlag;
            }
            set
            {
                firstEnterFlag = value;
            }
        }
        /// <summary>
        /// Starts true, unlike the other flags, which start false.
        /// </summary>
        private bool firstEnterFlag = true;

        public bool SealInitDone { get; set; }


        public string CalledApp { get; set; }
        public string EntryPoint { get; set; }

        public int PauseType { get; set; }

        public bool SmartViewFirstEnterFlag { get; set; }


        public bool UHDFlag { get; set; }
        public bool BlockFlag { get; set; }
        public bool NlgPlayStop { get; set; }


        public string language { get; set; }

        /// <summary>
        /// Each assignment in the try runs in order. If one throws, the rest stay unset. For
        /// example, a message port failure leaves every label array null and IsReversed false, and
        /// the exception is only logged.
        /// </summary>
        private Global()
        {
            SealInitDone = false;
            try
            {
                MessagePortInstance = new MessagePort("VIDEO_PLAYER_MESSAGE_PORT", true);
                MessagePortInstance.Listen();

                PvrFilterByText = new string[] { TextResources.TextResources.Resources.COM_SID_ALL, TextResources.TextResources.Resources.COM_SID_VIDEOS, 
                TextResources.TextResources.Resources.COM_SID_PHOTOS, TextResources.TextResources.Resources.COM_TV_SID_MUSIC, TextResources.TextResources.Resources.COM_RECORDED_KR_CONTENT };
               

               
                PvrSortText = new string[] { TextResources.TextResources.Resources.COM_SID_TITLE, TextResources.TextResources.Resources.COM_SID_DATE, TextResources.TextResources.Resources.UID_M_M_CHANNEL };

                FilterByText = new string[] { TextResources.TextResources.Resources.COM_SID_ALL, TextResources.TextResources.Resources.COM_SID_VIDEOS, TextResources.TextResources.Resources.COM_SID_PHOTOS, TextResources.TextResources.Resources.COM_TV_SID_MUSIC };
                
                SortText = new string[] { TextResources.TextResources.Resources.COM_SID_TITLE, TextResources.TextResources.Resources.COM_SID_DATE };

                PtpFilterByText = new string[] { TextResources.TextResources.Resources.COM_SID_ALL, TextResources.TextResources.Resources.COM_SID_VIDEOS, TextResources.TextResources.Resources.COM_SID_PHOTOS };
                

                // Must be read before IsOSDReversed, which derives the direction from this value.
                language = Tizen.TV.System.Vconf.GetString("db/menu_widget/language");

                // If language is null, StartsWith throws inside GetUIDirection. The catch below
                // then leaves IsReversed false.
                IsReversed = IsOSDReversed();
            }
            catch (Exception e)
            {
                Logger.E("Global constract error e:" + e.Message);
            }
        }

        /// <summary>
        /// The record-support branch is tested first and applies only to USB and USB keyboard
        /// devices, so a PTP device always gets the three-entry list. Any other device type,
        /// including an unset -1, gets the four-entry list.
        /// </summary>
        public string[] getFilterByText()
        {
            Logger.E("Global.cs getFilterByText--------------------------");

            if (Utility.GetInstance().GetRecordSupportFlag() && (LaunchParamters.GetInstance().DeviceType == BaseAccessor.DevConstType.USB || LaunchParamters.GetInstance().DeviceType == BaseAccessor.DevConstType.USBKEYBOARD))
            {
                return PvrFilterByText;
            }
            else if ((LaunchParamters.GetInstance().DeviceType == BaseAccessor.DevConstType.PTP))
            {
                return PtpFilterByText;
            }
            else
            {
                return FilterByText;
            }
        }
        /// <summary>
        /// Only recording-capable USB or USB keyboard launches offer the channel sort. Every other
        /// device, PTP included, gets title and date.
        /// </summary>
        public string[] getSortText()
        {
            Logger.E("Global.cs getSortText--------------------------");

            if (Utility.GetInstance().GetRecordSupportFlag() && (LaunchParamters.GetInstance().DeviceType == BaseAccessor.DevConstType.USB || LaunchParamters.GetInstance().DeviceType == BaseAccessor.DevConstType.USBKEYBOARD))
            {
                return PvrSortText;
            }
            else
            {
                return SortText;
            }
        }
        /// <summary>
        /// Finds the position of a label in whichever filter list getFilterByText returns now.
        /// Array Equals compares references, which works because getFilterByText hands back these
        /// same field arrays. A label missing from the active list gives -1; for example, Music on
        /// a PTP device returns -1. A null filterItem throws.
        /// </summary>
        public int getFilterIndex(string filterItem)
        {
            Logger.E("Global.cs getFilterIndex filterItem: " + filterItem);
            int index = -1;

            string[] filterText = Global.GetInstance().getFilterByText();

            Logger.E("Global.cs getFilterIndex filterText : " + filterText);

            if (filterText.Equals(PvrFilterByText))
            {
                Logger.E("Global.cs getFilterIndex filterText = PvrFilterByText");
                if (filterItem.Equals(TextResources.TextResources.Resources.COM_SID_ALL))
                {
                    index = 0;
                }
                else if (filterItem.Equals(TextResources.TextResources.Resources.COM_SID_VIDEOS))
                {
                    index = 1;
                }
                else if (filterItem.Equals(TextResources.TextResources.Resources.COM_SID_PHOTOS))
                {
                    index = 2;
                }
                else if (filterItem.Equals(TextResources.TextResources.Resources.COM_TV_SID_MUSIC))
                {
                    index = 3;
                }
                else if (filterItem.Equals(TextResources.TextResources.Resources.COM_RECORDED_KR_CONTENT))
                {
                    index = 4;
                }
            }
            else if (filterText.Equals(PtpFilterByText))
            {
                Logger.E("Global.cs getFilterIndex filterText is Ptp state");
                if (filterItem.Equals(TextResources.TextResources.Resources.COM_SID_ALL))
                {
                    index = 0;
                }
                else if (filterItem.Equals(TextResources.TextResources.Resources.COM_SID_VIDEOS))
                {
                    index = 1;
                }
                else if (filterItem.Equals(TextResources.TextResources.Resources.COM_SID_PHOTOS))
                {
                    index = 2;
                }
            }
            else if (filterText.Equals(FilterByText))
            {
                Logger.E("Global.cs getFilterIndex filterText is non Pvr state");
                if (filterItem.Equals(TextResources.TextResources.Resources.COM_SID_ALL))
                {
                    index = 0;
                }
                else if (filterItem.Equals(TextResources.TextResources.Resources.COM_SID_VIDEOS))
                {
                    index = 1;
                }
                else if (filterItem.Equals(TextResources.TextResources.Resources.COM_SID_PHOTOS))
                {
                    index = 2;
                }
                else if (filterItem.Equals(TextResources.TextResources.Resources.COM_TV_SID_MUSIC))
                {
                    index = 3;
                }


            }

            Logger.E("[Global] getFilterIndex index: " + index);
            return index;

        }
        /// <summary>
        /// Same lookup as getFilterIndex for sort labels. A channel label outside the PVR case, or
        /// any unknown label, returns -1.
        /// </summary>
        public int getSortIndex(string sortItemText)
        {
            Logger.E("Global.cs getSortIndex sortItemText : " + sortItemText);
            int index = -1;

            string[] sortText = Global.GetInstance().getSortText();

            Logger.E("Global.cs getSortIndex sortText : " + sortText);

            if (sortText.Equals(PvrSortText))
            {
                Logger.E("Global.cs getSortIndex sortText = PvrSortText");
                if (sortItemText.Equals(TextResources.TextResources.Resources.COM_SID_TITLE))
                {
                    index = 0;

                }
                else if (sortItemText.Equals(TextResources.TextResources.Resources.COM_SID_DATE))
                {
                    index = 1;
                }
                else if (sortItemText.Equals(TextResources.TextResources.Resources.UID_M_M_CHANNEL))
                {
                    index = 2;
                }
            }
            else if (sortText.Equals(SortText))
            {
                Logger.E("Global.cs sortText  non Pvr state");
                if (sortItemText.Equals(TextResources.TextResources.Resources.COM_SID_TITLE))
                {
                    index = 0;

                }
                else if (sortItemText.Equals(TextResources.TextResources.Resources.COM_SID_DATE))
                {
                    index = 1;
                }
            }
            Logger.E("[Global] getSortIndex index: " + index);
            return index;

        }

        /// <summary>
        /// Locale prefixes for Urdu, Persian, Arabic, Hebrew and Sorani Kurdish select
        /// right-to-left. Anything else, such as en_US, gives Left.
        /// </summary>
        private UIDirection GetUIDirection(string language)
        {
            Logger.E("[Global]GetUIDirection language:" + language);

            if (language.StartsWith("ur_") || language.StartsWith("fa_") || language.StartsWith("ar_") || language.StartsWith("he_") || language.StartsWith("ckb_"))
            {
                return UIDirection.Right;
            }
            else
                return UIDirection.Left;
        }

        /// <summary>
        /// Returns true only for a right-to-left language, and stores the direction in
        /// OSDDirection.
        /// </summary>
        private bool IsOSDReversed()
        {
            
            Logger.E("IsOSDReversed");
            OSDDirection = GetUIDirection(language);
            Logger.E("IsOSDReversed language = " + language + ", OSDDirection: " + OSDDirection);

            if (OSDDirection == UIDirection.Right)
            {
                return true;
            }
            else
                return false;
        }

        public void PushMediaId(string id)
        {
            mediaIdStack.Push(id);
        }

        /// <summary>
        /// Returns an empty string on an empty stack instead of throwing, unlike PopPath and
        /// PeekMediaIdPath.
        /// </summary>
        public string PopMediaId()
        {
            if (mediaIdStack.Count > 0)
            {
                return mediaIdStack.Pop();
            }
            else
            {
                return "";
            }
        }

        public string[] GetMediaIdArray()
        {
            return mediaIdStack.ToArray();
        }

        public int GetMediaIdStackDepth()
        {
            int depth = mediaIdStack.Count;
            Logger.E("GetMediaIdStackDepth dep:" + depth);
            return depth;
        }

        /// <summary>
        /// Stack.Peek throws InvalidOperationException when no media id has been pushed.
        /// </summary>
        public string PeekMediaIdPath()
        {
            return mediaIdStack.Peek();
        }

        public void ClearMediaIdStack()
        {
            while (mediaIdStack.Count > 0)
            {
                mediaIdStack.Pop();
            }
        }

        public string[] GetFolderPathArray()
        {
            return pathStack.ToArray();
        }

        public void PushPath(string path)
        {
            pathStack.Push(path);
        }

        public string PopPath()
        {
            // Throws InvalidOperationException on an empty stack. Callers can check
            // GetPathStackDepth first.
            return pathStack.Pop();
        }

        /// <summary>
        /// Returns the live stack, not a copy. Pushes or pops through it change what every other
        /// path method sees.
        /// </summary>
        public Stack<string> GetPathStack()
        {
            return pathStack;
        }

        public int GetPathStackDepth()
        {
            int depth = pathStack.Count;
            Logger.E("GetPathStackDepth dep:" + depth);
            return depth;
        }

        public string PeekPath()
        {
            return pathStack.Peek();
        }

        public void ClearPathStack()
        {
            while (pathStack.Count > 0)
            {
                pathStack.Pop();
            }
        }

        /// <summary>
        /// Cuts CurrentPath just before the last occurrence of path and drops one more character
        /// before it. For example, "/a/b/c" with "c" gives index 5 and keeps Substring(0, 4), which
        /// is "/a/b". If path is absent (index -1) or sits at index 0, the length goes negative and
        /// Substring throws ArgumentOutOfRangeException.
        /// </summary>
        public void RemovePath(string path)
        {
            int nIndex = 0;
            nIndex = CurrentPath.LastIndexOf(path);
            Logger.E("RemovePath index: " + nIndex);
            CurrentPath = CurrentPath.Substring(0, nIndex - 1);
            Logger.E("RemovePath CurrentPath: " + CurrentPath);
        }

        /// <summary>
        /// True while the status machine is still at INITIAL or has reached MYCONTENT_END.
        /// </summary>
        public bool GetTerminateStatus()
        {
            bool status = false;
            if (MyContentsStatusMachine.GetCurrentStatus() == StatusMachine_Status.MYCONTENT_END ||
                    MyContentsStatusMachine.GetCurrentStatus() == StatusMachine_Status.INITIAL)
            {
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Returns "USB" for any type not listed, including an unset -1.
        /// </summary>
        public string getDeviceTypeString(int devType)
        {
            Logger.I("getDeviceTypeString devType: " + devType);
            string typeStr = "USB";
            if (devType == BaseAccessor.DevConstType.USB || devType == BaseAccessor.DevConstType.USBKEYBOARD)
            {
                typeStr = "USB";
            }
            else if (devType == BaseAccessor.DevConstType.DLNA)
            {
                typeStr = "DLNA";
            }
            else if (devType == BaseAccessor.DevConstType.SMARTVIEW || devType == BaseAccessor.DevConstType.QUICKSMARTVIEW)
            {
                typeStr = "Smart View";
            }
            else if (devType == BaseAccessor.DevConstType.PTP)
            {
                typeStr = "PTP";
            }
            else if (devType == BaseAccessor.DevConstType.BD_DISC)
            {
                typeStr = "BD Disc";
            }
            return typeStr;
        }

        /// <summary>
        /// Maps a localized filter label to a fixed English name. An unknown label gives "All", and
        /// a null filter throws.
        /// </summary>
        public string getFilterString(string filter)
        {
            Logger.I("getFilterString filter: " + filter);
            string filterStr = "All";

            if (filter.Equals(TextResources.TextResources.Resources.COM_SID_ALL))
            {
                filterStr = "All";
            }
            else if (filter.Equals(TextResources.TextResources.Resources.COM_SID_VIDEOS))
            {
                filterStr = "Video";
            }
            else if (filter.Equals(TextResources.TextResources.Resources.COM_SID_PHOTOS))
            {
                filterStr = "Photo";
            }
            else if (filter.Equals(TextResources.TextResources.Resources.COM_TV_SID_MUSIC))
            {
                filterStr = "Music";
            }
            
            else if (filter.Equals(TextResources.TextResources.Resources.COM_RECORDED_KR_CONTENT))
            {
                filterStr = "Recorded";
            }
            return filterStr;
        }

        /// <summary>
        /// Several media-type values share a name, such as 1 and 7 for "Photo". Any value not
        /// listed, such as 5 or 9, returns an empty string.
        /// </summary>
        public string getItemTypeString(int mediaType)
        {
            Logger.I("getDeviceTypeString devType: " + mediaType);
            string typeStr = "";
            switch (mediaType)
            {

                case 1:
                case 7:
                    {
                        typeStr = "Photo";
                        break;
                    }
                case 0:
                case 6:
                    {
                        typeStr = "Video";
                        break;
                    }
                case 2:
                    {
                        typeStr = "Music";
                        break;
                    }
                case 4:
                    {
                        typeStr = "UHD";
                        break;
                    }
                case 3:
                    {
                        typeStr = "Recorder TV";
                        break;
                    }
                case 10:
                    {
                        typeStr = "UpFolder";
                        break;
                    }
                case 8:
                    {
                        typeStr = "Folder";
                        break;
                    }


            }
            return typeStr;
        }



    }
}
