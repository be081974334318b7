/*
 * Builds the localized labels for the browser's filter and sort menus once, through a single
 * shared instance, and maps a chosen label back to its position. getFilterByText and getSortText
 * pick one label array from the record support flag and the launch device type. getFilterIndex and
 * getSortIndex call those getters again and compare the result by reference with the stored arrays
 * to learn which list is active, then match the label text. The index lookups therefore depend on
 * the getters returning the stored arrays themselves.
 */
using System;
using MyContents.Common;
using TextResources;

namespace MyContents.Browser
{
    public class OptionText
    {
        public  string[] SortText;
        public  string[] FilterByText;
        public  string[] PvrFilterByText;
        public  string[] PtpFilterByText;
        public  string[] PvrSortText;

        /// <summary>
        /// Created once by the static initializer, so labels are read from TextResources at that
        /// point. Later changes to those resources do not reach this instance's arrays.
        /// </summary>
        private static OptionText instance = new OptionText();

        private OptionText()
        {
            try
            {
                // Array order fixes each label's index: all is 0, videos 1, photos 2, music 3 and
                // recorded 4. getFilterIndex returns these same numbers.
                PvrFilterByText = new string[5]{
                    TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION,
                    TextResources.TextResources.Resources.COM_SID_VIDEOS,
                    TextResources.TextResources.Resources.COM_SID_PHOTOS,
                    TextResources.TextResources.Resources.COM_TV_SID_MUSIC,
                    TextResources.TextResources.Resources.COM_RECORDED_KR_CONTENT,
                };
                PvrSortText = new string[3]{
                                            TextResources.TextResources.Resources.COM_SID_TITLE,
                                            TextResources.TextResources.Resources.COM_SID_DATE,
                                            TextResources.TextResources.Resources.COM_SID_CHANNEL,
                };
                FilterByText = new string[4]{
                                            TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION,
                                            TextResources.TextResources.Resources.COM_SID_VIDEOS,
                                            TextResources.TextResources.Resources.COM_SID_PHOTOS,
                                            TextResources.TextResources.Resources.COM_TV_SID_MUSIC,
                                            };
                // The plain and PVR sort lists share their first two entries, so title is 0 and
                // date is 1 in both lists.
                SortText = new string[2]{
                                            TextResources.TextResources.Resources.COM_SID_TITLE,
                                            TextResources.TextResources.Resources.COM_SID_DATE,
                };
                PtpFilterByText = new string[3]{
                                                TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION,
                                                TextResources.TextResources.Resources.COM_SID_VIDEOS,
                                                TextResources.TextResources.Resources.COM_SID_PHOTOS,
                };
            }
            catch (Exception e)
            {
                // A failure here is only logged. Any array not yet assigned stays null, and the
                // instance is still stored.
                Logger.E("OptionText constract error e:" + e.Message);
            }
        }
        /// <summary>
        /// Returns the same instance on every call, with no lazy creation or locking, because the
        /// static initializer has already run.
        /// </summary>
        public static OptionText GetInstance()
        {
            Logger.I("OptionText GetInstance");
            return instance;
        }


   
        

        public string[] getFilterByText()
        {
            Logger.E("OptionText.cs getFilterByText--------------------------");
            string[] filterText;
            // USB or USB PVR devices get the five-entry list with the recorded filter only when
            // recording is supported. A PTP device gets three entries. Any other case, including
            // USB without recording support, gets the four-entry list.
            if (( MyContentsUtility.GetInstance().GetRecordSupportFlag()) 
				&& ((LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB) || (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB_PVR)))
            {

              filterText = PvrFilterByText;
                
            }
            else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PTP)
            {
                filterText = PtpFilterByText;
            }
            else
            {
              filterText = FilterByText;
            }
            
                       return filterText;
        }


        public string[] getSortText()
        {
            Logger.E("OptionText.cs getSortText--------------------------");
            string[] sortText;
			// Uses the same recording and USB test as getFilterByText, so the channel sort appears
			// exactly when the recorded filter does. PTP devices fall into the two-entry list.
			if (( MyContentsUtility.GetInstance().GetRecordSupportFlag()) 
				&& ((LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB) || (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB_PVR)))
            {
              
                sortText = PvrSortText;
            }
            else
            {
              
                sortText = SortText;

            }

            return sortText;
        }
        /// <summary>
        /// Returns the position of filterItem in the list that is now active, or -1 when the text
        /// matches no entry of that list. For example, with a PTP device the music label returns -1
        /// even though it is 3 in the other lists.
        /// </summary>
        public int getFilterIndex(string filterItem)
        {
            Logger.E("Global.cs getFilterIndex filterItem: " + filterItem);
            int index = -1;
            var filterText = getFilterByText();
            Logger.E("Global.cs getFilterIndex filterText : " + filterText);
            // Equals on arrays compares references, so this tests which stored array the getter
            // returned rather than comparing contents.
            if (filterText.Equals(PvrFilterByText))
            {
                Logger.E("Global.cs getFilterIndex filterText = PvrFilterByText");
                // filterItem must not be null, because calling Equals on a null argument throws
                // here.
                if (filterItem.Equals(TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION))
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
                // The PTP list stops at photos, so the music and recorded labels fall through to
                // -1.
                Logger.E("Global.cs getFilterIndex filterText is Ptp state");
                if (filterItem.Equals(TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION))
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
                // The recorded label is not in this list, so it yields -1.
                Logger.E("Global.cs getFilterIndex filterText is non Pvr state");
                if (filterItem.Equals(TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION))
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
            Logger.E("[" + "Global" + "]" + " getFilterIndex index: " + index);
            return index;
        }

        /// <summary>
        /// Works like getFilterIndex but for sort labels: title is 0 and date is 1, and channel is
        /// 2 only on the PVR list. Channel on the plain list, or any unknown text, gives -1, and
        /// sortItemText must not be null.
        /// </summary>
        public int getSortIndex(string sortItemText)
        {

            Logger.E("Global.cs getSortIndex sortItemText : " + sortItemText);
            int index = -1;
            var sortText = getSortText();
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
                else if (sortItemText.Equals(TextResources.TextResources.Resources.COM_SID_CHANNEL))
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
            Logger.E("[" + "Global" + "]" + " getSortIndex index: " + index);
            return index;
        }
    }
}
