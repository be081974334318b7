/*
 * Base class for launcher tile views that manages focus state, text-to-speech on focus and the
 * voice texts exposed for a bound tile. BindData builds the voice texts from the title and
 * subtitle and subscribes to the tile's Show and Hide events. These events switch VoiceTexts
 * between that data and null. UnbindData undoes the binding and the subscriptions. Protected
 * helpers forward disposal of child views and animations to EraseUtil.
 */
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.Uix.Tts;
using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal abstract class TileView : Control
    {
        /// <summary>
        /// True only between the bound tile's Show and Hide events; VoiceTexts is published only
        /// while this is set.
        /// </summary>
        private bool tileOnScreen = false;

        private string[] voiceData = null;

        private Tile voiceTile = null;

        public object TileType { get; set; }

        protected bool Focused { get; private set; }

        protected TileView() : base()
        {
        }

        public virtual void BindData(TileViewModel data)
        {
            var title = data?.CurrentElement?.Title;
            var subtitle = data?.CurrentElement?.Subtitle;
            // Keeps the non-blank title and subtitle, so a blank subtitle leaves a one-item array;
            // the value is null unless the tile reports itself visible.
            voiceData = (data?.Tile?.IsVisible() == true) ?
                new string[] { title, subtitle }.Where(s => !string.IsNullOrWhiteSpace(s)).ToArray() : null;

            voiceTile = data?.Tile;
            // Each call subscribes again, so UnbindData must run before rebinding; otherwise the
            // earlier tile keeps driving this view.
            if (voiceTile != null)
            {
                voiceTile.Show += OnTileShow;
                voiceTile.Hide += OnTileHide;
            }
            UpdateVoiceData();
        }

        private void OnTileShow()
        {
            tileOnScreen = true;
            UpdateVoiceData();
        }

        private void OnTileHide()
        {
            tileOnScreen = false;
            UpdateVoiceData();
        }

        private void UpdateVoiceData()
        {
            if (tileOnScreen)
            {
                // Voice texts stay null while the tile is off screen, even after data has been
                // bound.
                VoiceTexts = voiceData;
            } else
            {
                VoiceTexts = null;
            }
        }

        public virtual void UnbindData()
        {
            // Restores unit scale and focus state, then clears the voice texts and detaches from
            // the tile.
            Scale = new Vector3(1, 1, 1);
            OnUnfocused(null);
            VoiceTexts = null;
            voiceData = null;
            tileOnScreen = false;
            if (voiceTile != null)
            {
                voiceTile.Show -= OnTileShow;
                voiceTile.Hide -= OnTileHide;
            }
        }

        public virtual void AttachToBridge(LinearBridge bridge)
        {
        }

        public virtual void DisposeItem()
        {
            Dispose();
        }

        /// <summary>
        /// A callback to perform when the item is selected.
        /// </summary>
        /// <returns> If it returns true, the view will be reset when selected. </returns>
        public virtual bool OnSelected(TileViewModel tile)
        {
            // The default result asks for the view to be reset after selection.
            return true;
        }

        /// <summary>
        /// A callback to perform when the item is focused.
        /// </summary>
        public virtual void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null)
        {
            Focused = true;
            TtsPlayer.Play(tile, ttsMode, groupCount, groupTile, null);
        }

        public virtual void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, string buttonText, TileViewModel groupTile = null)
        {
            Focused = true;
            // The button-text overload always reports a group count of 1 to the speech player.
            TtsPlayer.Play(tile, ttsMode, 1, groupTile, buttonText);
        }

        /// <summary>
        /// A callback to perform when the item is unfocused.
        /// </summary>
        public virtual void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            Focused = false;
        }

        /// <summary>
        /// To Display reserved view
        /// </summary>
        internal virtual View GetRemindView()
        {
            return null;
        }

        /// <summary>
        /// These wrappers let subclasses dispose a field and clear its reference in one call.
        /// </summary>
        protected static void DisposeAndErase(ref FSTextLabel label)
        {
            EraseUtil.DisposeAndErase(ref label);
        }

        protected static void DisposeAndErase<T>(ref T view) where T : View
        {
            EraseUtil.DisposeAndErase(ref view);
        }

        protected static void DisposeAndErase<T>(ref ReversableView<T> view) where T : View
        {
            EraseUtil.DisposeAndErase(ref view);
        }
        protected static void DisposeAndEraseAni<T>(ref T animation)
            where T : Animation
        {
            EraseUtil.DisposeAndEraseAni(ref animation);
        }
        protected static void DisposeAndEraseAni(ref FrameAnimation animation)
        {
            EraseUtil.DisposeAndEraseAni(ref animation);

        }
    }
}
