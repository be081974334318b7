/*
 * Groups UI state and formatting helpers for the player in one static instance. It stores the high
 * contrast and enlarge flags, the name of the app that called the player, and whether a popup is
 * showing. Two popup helpers build a ViewInfo and send it to the Router. The rest are pure
 * conversions: byte counts to size text, hex colour strings to normalised RGBA floats, epoch
 * seconds to local date text, and milliseconds to clock text.
 */
using System;
using System.Globalization;
using Tizen;
using LitJson;
using Tizen.TV.Service.SAF;
using Tizen.NUI.BaseComponents;
using org.tizen.mycontents;


namespace org.tizen.musicplayer
{
    class FunctionUtil
    {
        private static readonly FunctionUtil instance = new FunctionUtil();
        /// <summary>
        /// A fixed culture makes "F2" always print a dot as the decimal separator, whatever the
        /// device locale.
        /// </summary>
        CultureInfo cultureInfo = new CultureInfo("en-US");
        private string calledAppName = "";
        private bool popupShow = false;
        public bool Ishightcontrast = false;
        public bool IsEnlarge = false;
        public float EnlargeRate = 1.2f;

        public FunctionUtil()
        {
        }

        public static FunctionUtil Instance
        {
            get
            {
                return instance;
            }
        }
        public bool Gethightcontrast()
        {
            return Ishightcontrast;
        }

        public bool GetEnlarge()
        {
            return IsEnlarge;
        }
        public View BgViewInstance { get; set; }
        /// <summary>
        /// Nothing is shown when parameter is null. Otherwise the named popup view opens as a POPUP
        /// over parentview, focused on widgetName and destroyed when closed. ShowInfoPopup works
        /// the same way but opens a different view.
        /// </summary>
        public void ShowMsgPopup(View parentview, string widgetName, JsonData parameter)
        {
            Logger.E("ShowMsgPopup!");
            if (parameter != null)
            {
                ViewInfo viewInfo = new ViewInfo();
                viewInfo.navigateViewInfo.ParentView = parentview;
                viewInfo.currentViewInfo.focusWidgetID = widgetName;
                viewInfo.navigateViewInfo.Parameter = parameter;
                viewInfo.navigateViewInfo.ViewType = ViewType.POPUP;
                viewInfo.navigateViewInfo.IsDestroyView = true;
                Router.GetInstance().Navigate("MusicPlayerPopupView", viewInfo);
            }
        }
        public void ShowInfoPopup(View parentview, string widgetName, JsonData parameter)
        {
            Logger.E("ShowInfoPopup!");
            if (parameter != null)
            {
                ViewInfo viewInfo = new ViewInfo();
                viewInfo.navigateViewInfo.ParentView = parentview;
                viewInfo.currentViewInfo.focusWidgetID = widgetName;
                viewInfo.navigateViewInfo.Parameter = parameter;
                viewInfo.navigateViewInfo.ViewType = ViewType.POPUP;
                viewInfo.navigateViewInfo.IsDestroyView = true;
                Router.GetInstance().Navigate("MusicPlayerInfoView", viewInfo);
            }
        }

        public void SetCalledAppName(string appname)
        {
            this.calledAppName = appname;
        }
        public string GetCalledAppName()
        {
            return this.calledAppName;
        }
        public void SetPopupShow(bool show)
        {
            Logger.E("SetPopupShow: " + show);
            this.popupShow = show;
        }
        public bool GetPopupShow()
        {
            return this.popupShow;
        }

        /// <summary>
        /// Picks the largest unit that keeps the value at one or more, using powers of 1024. For
        /// example, 512 gives "512B", 1536 gives "1.50KB", and 5242880 gives "5.00MB".
        /// </summary>
        public string convertSizeToText(long pSize)
        {
            String textSize = " ";
            float size = 0;
            Logger.E(" [FuctionUtil] convertSizeToText!");
            String empty = null;

            if (pSize == 0)
            {
                // Zero returns null, not an empty string or "0B".
                textSize = empty;
            }
            else if (pSize < (1 << 10))
            {
                textSize = pSize + "B";
            }
            else if (pSize / (1 << 20) < 1)
            {
                size = pSize / (float)(1 << 10);
                textSize = size.ToString("F2",cultureInfo) + "KB";
            }
            else if (pSize / (1 << 30) < 1)
            {
                size = pSize / (float)(1 << 20);
                textSize = size.ToString("F2",cultureInfo) + "MB";
            }
            else
            {
                size = pSize / (float)(1 << 30);
                textSize = size.ToString("F2",cultureInfo) + "GB";
            }
            Logger.E("[FuctionUtil] convertSizeToText textSize = " + textSize);
            return textSize;
        }
        /// <summary>
        /// Reads the two-digit hex pairs at positions 1, 3 and 5, skipping the first character, so
        /// value must hold at least seven characters. For example, "#FF8000" gives 1.0, about 0.502
        /// and 0 for red, green and blue. alpha is on a 0 to 255 scale.
        /// </summary>
        public float[] GetColor(string value, int alpha)
        {
            float r;
            float g;
            float b;
            float[] rgbaColors = new float[4];
            r = Convert.ToInt32(("0x" + value.Substring(1, 2)), 16);;//R色
            g = Convert.ToInt32(("0x" + value.Substring(3, 2)), 16); ;//G色
            b = Convert.ToInt32(("0x" + value.Substring(5, 2)), 16); ;//B色
            rgbaColors[0] = r / 255;
            rgbaColors[1] = g / 255;
            rgbaColors[2] = b / 255;
            rgbaColors[3] = alpha / 255.0F;
            return rgbaColors;
        }
        /// <summary>
        /// Unlike GetColor, alpha here is a percentage. The integer step 255*alpha/100 comes first:
        /// 50 gives 127, so the alpha channel is about 0.498. An alpha of 0 gives 0.
        /// </summary>
        public float[] GetHighContrast(string value, int alpha)
        {
            float r;
            float g;
            float b;
            float a = 0;
            float[] rgbaColors = new float[4];
            r = Convert.ToInt32(("0x" + value.Substring(1, 2)), 16);;//R色
            g = Convert.ToInt32(("0x" + value.Substring(3, 2)), 16); ;//G色
            b = Convert.ToInt32(("0x" + value.Substring(5, 2)), 16); ;//B色
            if(alpha!=0)
            {
                a= int.Parse((255 * alpha / 100).ToString());
            }
            rgbaColors[0] = r / 255;
            rgbaColors[1] = g / 255;
            rgbaColors[2] = b / 255;
            rgbaColors[3] = a / 255;
            return rgbaColors;
        }
        public string GetDateString(double second)
        {
            string time = "";
            Logger.E("GetDateString second:" + second);

            // A value of exactly 0 returns an empty string, not a date.
            if (second != 0)
            {
                DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // The seconds are added before the move to local time, so the text shows local
                // wall-clock time with the zone offset in force on that date.
                date = date.AddSeconds(second);
                date = date.ToLocalTime();
                time = mycontents.Utility.GetInstance().GetDateText(date);
            }
            return time;
        }
        /// <summary>
        /// Milliseconds are truncated to whole seconds and split into two-digit parts. For example,
        /// 3725000 gives "01:02:05" and 65000 gives "01:05".
        /// </summary>
        public string GetTimeString(long ms)
        {
            long secondTime = ms / 1000;
            string timeString = "";
            try
            {
                long hourTime = secondTime / 3600;
                long minuteTime = secondTime % 3600 / 60;
                long secondTimes = secondTime % 60;
                // The hour part and its colon are added only when at least one hour is present;
                // hours of 100 or more are printed in full.
                if (hourTime > 0)
                {
                    if (hourTime < 10)
                    {
                        timeString += "0" + hourTime.ToString();
                    }
                    else
                    {
                        timeString += hourTime.ToString();
                    }
                    timeString += ":";
                }
                if (minuteTime < 10)
                {
                    timeString += "0" + minuteTime.ToString();
                }
                else
                {
                    timeString += minuteTime.ToString();
                }
                timeString += ":";
                if (secondTimes < 10)
                {
                    timeString += "0" + secondTimes.ToString();
                }
                else
                {
                    timeString += secondTimes.ToString();
                }
            }
            catch (Exception e)
            {
                Logger.E("Catch error: " + e.Message);
            }
            return timeString;
        }
    }
} /*org.tizen.musicplayer*/
