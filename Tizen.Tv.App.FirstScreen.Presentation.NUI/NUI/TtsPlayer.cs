/*
 * Builds one spoken description for a focused tile and passes it to TtsWrapper after a 100 ms
 * delay. The text is built in a fixed order: an optional "Smart Hub" prefix, the group title and
 * item count, then either the disabled text or the tile's title, subtitle and position, and
 * finally a button name. Only one delay timer exists at a time, so a newer call replaces any
 * pending one and only the latest text is spoken. When the tick fires, the message box's
 * IsWaitToastPopup flag decides whether the text goes out as a Back part, to be joined with a
 * Front part, or as Total.
 */
using Tizen.NUI;
using Tizen.Uix.Tts;
using Tizen.TV.System.Framework.Lwipc;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Manager;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class TtsPlayer
    {
        internal enum Mode
        {
            None,
            Short,
            FirstPlay,
            PlayIndex,
            SetupPreview
        }
        private static bool IsPowerStateOn => pm.PowerState() == PowerManager.State.On;
        internal static Timer ttsPlayerTimer = null;
        private static PowerManager pm = new PowerManager();

        internal static void Play(TileViewModel tile, Mode mode, int groupCount, TileViewModel groupTile, string buttonText = null)
        {
            // Returns before any text is built when the configuration flag is off; TtsWrapper.Play
            // checks the same flag again when the timer fires.
            if(!TtsWrapper.GetInstance().FlagEnable())
                return;

            if(mode == Mode.None || !IsPowerStateOn)
                return;

            string tts = "";
            if(mode == Mode.FirstPlay)
            {
                tts += "Smart Hub, ";
            }
            // The group title is added for PlayIndex, FirstPlay and SetupPreview, but the item
            // count is left out for SetupPreview.
            if(mode == Mode.PlayIndex || mode == Mode.FirstPlay || mode == Mode.SetupPreview)
            {
                if(groupTile != null)
                {
                    if(!string.IsNullOrWhiteSpace(groupTile?.CurrentElement?.Title))
                    {
                        tts += groupTile?.CurrentElement?.Title + " ";
                    }
                }
                if(mode != Mode.SetupPreview)
                {
                    tts += $"{string.Format(ResourceTts.Text(ResourceTts.ETextType.MixItems), groupCount.ToString())} ";
                }
            }

            // The tile's UiExtension is converted to a SettingExtension, and its dim flag makes
            // the disabled text replace the title, subtitle and position.
            bool isItemDimmed = false;
            if(tile?.CurrentElement?.UiExtension != null)
            {
                var extData = tile.CurrentElement.UiExtension.ToObject<SettingIconView.SettingExtension>();
                isItemDimmed = extData?.dim ?? false;
            }
            if(isItemDimmed)
            {   //WhenDimmed
                tts += ResourceTts.Text(ResourceTts.ETextType.Disable);
            }
            else
            {
                tts += tile?.CurrentElement?.Title;
                //Subtitle
                if(!string.IsNullOrEmpty(tile?.CurrentElement?.Subtitle))
                {
                    tts += " " + tile?.CurrentElement?.Subtitle;
                }
                //index
                if(tile?.CurrentElement?.IndexInAllElements != null)
                {
                    int all = tile.CurrentElement.IndexInAllElements.Item2;
                    // Single-item lists get no position. For example, IndexInAllElements (2, 5)
                    // turns the zero-based 2 into 3, and "3" and "5" are passed to the MixOf
                    // format.
                    if(all > 1)
                    {
                        tts += " " + ResourceTts.Text(ResourceTts.ETextType.IndexInfo); // "current" text
                        int index = tile.CurrentElement.IndexInAllElements.Item1 + 1;
                        tts += " " + string.Format(ResourceTts.Text(ResourceTts.ETextType.MixOf), index.ToString(), all.ToString());
                    }
                }
            }
            if(mode == Mode.SetupPreview && buttonText != null)
            {
                tts += $", {buttonText} button";
            }
            // The previous timer is stopped and disposed so a superseded description never reaches
            // the speaker.
            if (ttsPlayerTimer != null)
            {
                ttsPlayerTimer.Stop();
                ttsPlayerTimer.Dispose();
                ttsPlayerTimer = null;
            }
            //NUI: NUI thread crash  when TTS_Play() time out
            ttsPlayerTimer = new Timer(100); //ms
            // The lambda captures this call's tts string, so each timer speaks exactly the text
            // built for it.
            ttsPlayerTimer.Tick += (object source, Timer.TickEventArgs args) =>
            {
                Logger.Debug($"ttsPlayer.cs time is up, start to play content! tts: {tts}" + $", whether need toast popup = {MessageBoxView.Instance.IsWaitToastPopup}");
                if (MessageBoxView.Instance.IsWaitToastPopup)
                {
                    TtsWrapper.GetInstance().Play(tts, TtsWrapper.ContentPosition.Back);
                }
                else
                {
                    TtsWrapper.GetInstance().Play(tts, TtsWrapper.ContentPosition.Total);
                }
                // Returning false stops the timer after one tick.
                return false;
            };
            ttsPlayerTimer.Start();
        }
    }
}
