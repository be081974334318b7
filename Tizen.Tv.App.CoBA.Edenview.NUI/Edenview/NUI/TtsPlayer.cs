/*
 * Builds the spoken text for a focused tile and passes it to the TtsWrapper singleton after a 200
 * ms delay. Play returns early when speech is off, the power state is not On or the view
 * controller is in moving mode. Otherwise it assembles a composite-format string: an optional
 * wall-mode and app-title prefix, the group title, the tile word, placeholders for group count and
 * title, then description, subtitle, badge and index. Static state (Description, Title, ID, isAds)
 * is shared with other callers and read again when the timer fires. Each call replaces the pending
 * timer, so only the latest request is spoken.
 */
using System;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using System.Runtime.CompilerServices;
using Tizen.NUI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class TtsPlayer
    {
        /// <summary>
        /// Pending delay timer. Play stops and disposes it before creating a new one, so an earlier
        /// request that has not fired yet is never spoken.
        /// </summary>
        internal static Tizen.NUI.Timer ttsPlayerTimer = null;
        private static PowerManager pm = new PowerManager();
        /// <summary>
        /// Set by callers before Play. It is appended once and then reset to null, so it is not
        /// repeated for the next tile.
        /// </summary>
        internal static string Description { get; set; } = null;

        /// <summary>
        /// Filled from the tile in Play and read again inside the timer callback, where it is
        /// formatted into the text and then cleared.
        /// </summary>
        internal static string Title { get; set; } = null;

        internal static string ID { get; set; } = null;

        /// <summary>
        /// Read when the timer fires and compared with its value at Play time. A change in between
        /// shifts the spoken group count by one.
        /// </summary>
        internal static bool isAds = false;

        private static bool IsPowerStateOn
        {
            get { return pm.PowerState() == PowerManager.State.On; }
        }

        internal enum Mode
        {
            None,
            Short,
            FirstPlay,
            PlayIndex,
            SetupPreview,
        };

        internal static void Play(TileViewModel tile, Mode mode, int groupCount, TileViewModel groupTile, string buttonText = null)
        {
            if (TtsWrapper.GetInstance().FlagEnable() == false || mode == Mode.None || !IsPowerStateOn)
            {
                return;
            }

            if(Singleton.Resolve<ViewController>()?.IsMovingMode() == true)
            {
                return;
            }

            String tts = "";
            // Dim tiles leave ID empty; in the normal case it is set to the tile's ID.
            ID = ""; // clear ID

            bool useGroupCount = false;
            bool preIsAds = isAds;
            bool existTitle = false;

            // play app title at FirstPlay
            if (mode == Mode.FirstPlay)
            {
                if (GUIDef.THE_WALL_FLAG && GUIDef.WALL_MODE != null)
                {
                    tts = tts + GUIDef.WALL_MODE + ", ";
                }

                tts = tts + GUIDef.APP_TITLE + ", ";
            }

            if (mode == Mode.FirstPlay || //at startup move first tile
                mode == Mode.PlayIndex || //press number key at own controller or voice(play number)
                mode == Mode.SetupPreview) // same as PlayIndex except button text
            {
                if (groupTile != null)
                {
                    if (!String.IsNullOrWhiteSpace(groupTile?.CurrentElement?.Title))
                    {
                        // Appended after the FirstPlay prefix built just above.
                        tts = tts + EscapeFormat(groupTile?.CurrentElement?.Title) + " ";
                    }
                }
                // number of selected tile
                if (mode != Mode.SetupPreview)
                {
                    tts = tts + ResourceTts.Text(ResourceTts.TextType.Tile) + " ";
                    // The group count is passed as format argument 0 when the timer fires, so the
                    // title placeholder becomes {1} instead of {0}.
                    useGroupCount = true;
                }
            }

            bool dim = false;
            if (tile?.CurrentElement?.UiExtension != null)
            {
                // A tile whose setting extension has dim set is spoken only as the Dim text, with
                // no title or other details.
                SettingIconView.SettingExtension? ext = tile?.CurrentElement?.UiExtension.ToObject<SettingIconView.SettingExtension>();
                dim = ext?.dim ?? false;
            }

            // dim case : Not available to connect
            if (dim == true)
                tts += ResourceTts.Text(ResourceTts.TextType.Dim);
            else
            { // normal case

                ID = tile?.Tile?.ID;
                Title = tile?.CurrentElement?.Title;
                if (!string.IsNullOrEmpty(Title))
                {
                    // For example, a title "News" with the group count in use adds " {1}", and the
                    // callback later calls Format(tts, groupCount, "News").
                    tts += useGroupCount == true ? " {1}" : " {0}";
                    existTitle = true;
                }

                if (!string.IsNullOrEmpty(Description))
                {
                    // Braces are doubled so the text cannot act as a placeholder when
                    // String.Format runs.
                    tts = tts + " " + EscapeFormat(Description);
                    Description = null;
                }

                // sub-title
                if (!string.IsNullOrEmpty(tile?.CurrentElement?.Subtitle))
                {
                    tts = tts + " " + EscapeFormat(tile?.CurrentElement?.Subtitle);
                }

                // badge (if notification number > 1)
                if (tile?.CurrentElement?.UiExtension != null)
                {
                    SystemItemView.Extension? ext = tile?.CurrentElement?.UiExtension.ToObject<SystemItemView.Extension>();
                    // A badge is spoken only when badge_number is above zero; a missing extension
                    // gives 0.
                    int badge = ext?.badge_number ?? 0;
                    if (badge > 0)
                    {
                        tts = tts + " " + badge;
                    }
                }
                if (tile?.CurrentElement?.IndexInAllElements != null)
                {
                    int count = tile.CurrentElement.IndexInAllElements.Item2;
                    if (count > 1)
                    {
                        tts = tts + " " + ResourceTts.Text(ResourceTts.TextType.Circus);
                        // Item1 is zero-based and Item2 is the total. For example, Item1 = 1 and
                        // Item2 = 3 give the IndexOfCircus format with 2 and 3; a total of 1 adds
                        // nothing.
                        int index = tile.CurrentElement.IndexInAllElements.Item1 + 1;
                        tts = tts + " " + String.Format(ResourceTts.Text(ResourceTts.TextType.IndexOfCircus), index, count);
                    }
                }
            }

            if (mode == Mode.SetupPreview && buttonText != null)
            {
                tts = tts + ", " + buttonText + " button";
            }

            // if already exist timer, stop & dispose and recreate.
            if (ttsPlayerTimer != null)
            {
                ttsPlayerTimer.Stop();
                ttsPlayerTimer.Dispose();
                ttsPlayerTimer = null;
            }
            // The 200 ms delay gives the move animation time to finish before speech starts.
            ttsPlayerTimer = new Tizen.NUI.Timer(200);
            ttsPlayerTimer.Tick += ((source, args) =>
            {
                // Because of move animation. Need to wait until the end of the animation to play tts

                // check ads status change
                if (useGroupCount)
                {
                    if (preIsAds != isAds)
                    {
                        // For example, if isAds changed from false to true since Play, a count of
                        // 4 is spoken as 5.
                        groupCount = isAds ? groupCount + 1 : groupCount - 1;
                    }
                }
                // The format call has to match the placeholders added above, or String.Format
                // throws; braces in group title, subtitle or description text are doubled when added.
                if (useGroupCount&&existTitle&&!string.IsNullOrEmpty(Title))
                {
                    tts = String.Format(tts, groupCount, Title);
                }else if(useGroupCount)
                {
                    tts = String.Format(tts, groupCount);
                }else if (existTitle&&!string.IsNullOrEmpty(Title))
                {
                    tts = String.Format(tts, Title);
                }
                else
                {
                    // Without a format call, the doubled braces from EscapeFormat are turned back
                    // into single braces.
                    tts = tts.Replace("{{", "{").Replace("}}", "}");
                }
                Title = null;

                FSLogger.Debug("ttsPlayer.cs time is up, start to play content! tts: " + tts + String.Format(", whether need toast popup = {0}", MessageBoxView.Instance.IsWaitToastPopup));
                // While a toast popup is awaited, the text is sent as the Back part so the wrapper
                // can join it with the popup's Front text. Otherwise it is spoken on its own.
                if (MessageBoxView.Instance.IsWaitToastPopup == true)
                {
                    TtsWrapper.GetInstance().Play(tts, TtsWrapper.ContentPosition.Back);
                }
                else
                {
                    TtsWrapper.GetInstance().Play(tts, TtsWrapper.ContentPosition.Total);
                }

                // Returning false makes the timer fire only once.
                return false;
            });
            ttsPlayerTimer.Start();
        }

        /// <summary>
        /// Doubles every brace so that String.Format prints it literally. Null input returns null.
        /// </summary>
        private static string EscapeFormat(string text)
        {
            return text?.Replace("{", "{{").Replace("}", "}}");
        }
    }
}
