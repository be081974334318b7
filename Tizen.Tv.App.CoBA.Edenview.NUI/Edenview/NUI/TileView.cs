/*
 * Abstract base for tile views that records focus state, plays speech on focus and shows or hides
 * an indicator through overridable hooks. It also publishes voice texts only while the bound Tile
 * is on screen. BindData subscribes to the tile's Show and Hide events and UnbindData removes
 * them, so binding a new tile should follow an unbind. Subclasses override the empty hooks and use
 * the static helpers, which pass each reference on to EraseUtil, to dispose their children.
 */
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    abstract class TileView : Control
    {
        public object TileType { get; set; }
        protected bool Focused { get; private set; }

        /// <summary>
        /// Set by the tile's Show and cleared by its Hide; VoiceTexts is published only while it is
        /// true.
        /// </summary>
        private bool tileOnScreen = false;
        private string[] voiceData = null;
        private Tile voiceTile = null;

        protected TileView()
        {
        }

        public virtual void BindData(TileViewModel data)
        {
            string title = data?.CurrentElement?.Title;
            string subtitle = data?.CurrentElement?.Subtitle;
            // Keeps title and subtitle, dropping null or blank ones, and only for a visible tile;
            // a title "News" with a blank subtitle gives ["News"], while a hidden tile or no tile
            // gives null.
            voiceData = data?.Tile?.IsVisible() == true ? new[] { title, subtitle }.Where(s => !string.IsNullOrWhiteSpace(s)).ToArray() : null;

            voiceTile = data?.Tile;

            if (voiceTile != null)
            {
                voiceTile.Show += OnTileShow;
                voiceTile.Hide += OnTileHide;
            }

            UpdateVoiceData();
        }

        void OnTileShow()
        {
            tileOnScreen = true;
            UpdateVoiceData();
        }

        void OnTileHide()
        {
            tileOnScreen = false;
            UpdateVoiceData();
        }

        /// <summary>
        /// Called after every change to tileOnScreen or voiceData so VoiceTexts always follows
        /// both.
        /// </summary>
        void UpdateVoiceData()
        {
            VoiceTexts = tileOnScreen ? voiceData : null;
        }

        // in overided classes, call base method first
        public virtual void PauseAndResume(bool Resume)
        {
        }

        /// <summary>
        /// Runs OnUnfocused with a null tile, so the indicator is hidden without animation, then
        /// clears voice state and removes the tile event handlers.
        /// </summary>
        public virtual void UnbindData()
        {
            Scale = new Vector3(1, 1, 1); // Workaround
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

        public virtual void ShowInfoIconAnimation()
        {
        }

        protected virtual void ShowIndicator(bool withAni)
        {
        }

        protected virtual void HideIndicator(bool withAni)
        {
        }

        public virtual void AttachToBridge(LinearBridge bridge)
        {
        }

        /// <summary>
        /// Overrides release their own children first and call this last.
        /// </summary>
        public virtual void DisposeItem()
        {
            Dispose();
        }

        public virtual bool OnSelected(TileViewModel tile)
        {
            return true;
        }

        /// <summary>
        /// With buttonText the speech uses a group count of 1 and the button text; the indicator
        /// animates only when a tile is given.
        /// </summary>
        public virtual void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            Focused = true;
            if (buttonText == null)
            {
                TtsPlayer.Play(tile, ttsMode, groupCount, groupTile);
            }
            else
            {
                TtsPlayer.Play(tile, ttsMode, 1, groupTile, buttonText);
            }

            ShowIndicator(tile != null);
        }

        /// <summary>
        /// The indicator is hidden with animation only when a tile is given; UnbindData passes null
        /// to skip it.
        /// </summary>
        public virtual void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            Focused = false;
            HideIndicator(tile != null);
        }

        internal virtual View GetRemindView()
        {
            return null;
        }

        protected static void DisposeAndErase(ref TextLabel label)
        {
            EraseUtil.DisposeAndErase(ref label);
        }

        protected static void DisposeAndErase<T>(ref T view) where T: View
        {
            EraseUtil.DisposeAndErase(ref view);
        }

        protected static void DisposeAndErase<T>(ref ReversableView<T> view) where T : View
        {
            EraseUtil.DisposeAndErase(ref view);
        }

        protected static void DisposeAndEraseAni<T>(ref T animation) where T: Animation
        {
            EraseUtil.DisposeAndEraseAni(ref animation);
        }

        protected static void DisposeAndEraseAni(ref FrameAnimation animation)
        {
            EraseUtil.DisposeAndEraseAni(ref animation);
        }
    }
}
