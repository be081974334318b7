/*
 * Shared helpers for the MusicID component. They tear down NUI views and frame animations while
 * clearing the caller's reference, swap two references, and read the device ambient mode. They
 * also decide from the MusicInfo config string whether music identification is available. The
 * class also holds public layout constants for icon and text geometry.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Newtonsoft.Json.Linq;
using Tizen.TV.System.Manager;
using Tizen.Tv.App.FirstScreen.Components.MusicID;

namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
    public class MusicIDUtil
    {
        public static readonly string VConfHighContrast = "db/menu/system/accessibility/highcontrast";
        public static readonly string VConfEnlarge = "db/menu/system/accessibility/focuszoom";
        public static int IconNormalTextSideGap = 16;
        public static int IconSelectedTextSideGap = 16;

        public static int IconWidth = 240;
        public static int IconHeight = 250;
        /// <summary>
        /// Worked out once when the type is initialised: 240 - 16 × 2 = 208.
        /// </summary>
        public static int IconNormalTextW = IconWidth - IconNormalTextSideGap * 2;
        public static int IconSelectedTextY = 203;
        public static int IconNormalTextY = 203;
        public static float FocusScaleRate = 1.35f;

        /// <summary>
        /// Hides the view, removes it from any parent, disposes it, then sets the caller's variable
        /// to null through ref. The view must not be null, because it is used straight away.
        /// </summary>
        public static void DisposeAndErase<T>(ref T view) where T : View
        {
            view.Hide();
            view.Parent?.Remove(view);
            view.Dispose();
            view = null;
        }

        /// <summary>
        /// Exchanges the two variables the caller passes by ref.
        /// </summary>
        public static void Swap<T>(ref T item, ref T itemToHide)
        {
            T temp = itemToHide;
            itemToHide = item;
            item = temp;
        }
        /// <summary>
        /// Stops the animation and detaches it, then sets the caller's reference to null.
        /// </summary>
        public static void DisposeAndEraseAni<T>(ref T animation) where T : Tizen.TV.NUI.FrameAnimation
        {
            animation.Stop(Tizen.NUI.Animation.EndActions.Cancel);
            animation.Detach();
            animation = null;
        }
        public static AmbientMode GetCurrentAmbientMode()
        {
            return Deviced.GetAmbientMode();
        }

        /// <summary>
        /// Returns true only when the config string is non-empty JSON whose status field is exactly
        /// "true", matched case-sensitively. For example, {"status":"true"} gives true, while
        /// {"status":"True"} or a missing status gives false. Text that cannot be parsed is caught
        /// and also gives false.
        /// </summary>
        public static bool IsSupportMusicID()
        {
            // get music ID state and history support state
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.MusicInfo, out string musicSupport);
            if(musicSupport == null || musicSupport == "")
            {
                Logger.Error($"musicSupport is null or is empty");
                return false;
            }
            else
            {
                Logger.Error("db/music_service/info = " + musicSupport);
            }

            try
            {
                JObject jsonObject = JObject.Parse(musicSupport);
                if (jsonObject == null)
                {
                    return false;
                }

                var musicSupportInfo = jsonObject.ToObject<MusicIDSupport>();
                // parse json and judge
                if (musicSupportInfo.status == "true")
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                Logger.Error($"jsonobject error :" + e);
                return false;
            }
        }

        /// <summary>
        /// The shape that the MusicInfo JSON is converted into; Newtonsoft fills the public fields
        /// by matching their names.
        /// </summary>
        class MusicIDSupport
        {
            public string status;
            public string keepHistory;
        }
    }
}
