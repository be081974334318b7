/*
 * Builds the UI JSON for one RVU source tile from the parent CompSourceRvu's SourceInfo, choosing
 * a preview, movable launcher or plain launcher layout. Update(state) with Unknown asks
 * SourceManager whether the source is current and always rebuilds. An explicit state is cached, so
 * repeating the same state returns false without rebuilding. Each rebuild also refreshes the
 * rawTitle and title debug fields. The constructor and UpdateMenu rebuild the submenu only for
 * original components.
 */
using Tizen.Tv.App.FirstScreen.Components.Source;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Components.Source.ResourceSource;
using EModeType = Tizen.Tv.App.FirstScreen.Manager.Source.ECurrentSourceState;


namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    /// <summary>
    /// Compsource rvu are controlled by rvu management.
    /// </summary>
    class CompSourceRvuElement : Element
    {
        /// <summary>
        /// Last applied state, compared with later explicit states so a repeat is skipped; starts
        /// Unknown so the first explicit Selected or Unselected always goes through.
        /// </summary>
        private EModeType currentSourceState = EModeType.Unknown;
        private CompSourceRvu parent;

        #region For debugging or test usage
        public string title;
        public string rawTitle;
        #endregion

        /// <summary>
        /// Consructor
        /// </summary>
        public CompSourceRvuElement(Entity entity) : base(entity, null)
        {
            // Becomes null when the entity is not a CompSourceRvu; the constructor checks for
            // this, but Update and UpdateMenu dereference parent directly, so they need a
            // CompSourceRvu entity.
            parent = entity as CompSourceRvu;
            if (parent != null && parent.IsOriginalComponent())
            {
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        /// <summary>
        /// Updater.
        /// </summary>
        /// <param name="currentSourceState">If it is reset or focused, should consider remainded tv remote key(ok key) parse.</param>
        public bool Update(EModeType currentSourceState)
        {
            var sourceInfo = parent.SourceInfo;

            bool isCurrent = false;

            // Unknown means re-derive the state: the parameterless Update passes Unknown, so a
            // plain refresh always queries SourceManager, rebuilds and returns true.
            if (currentSourceState == EModeType.Unknown)
            {
                isCurrent = SourceManager.GetInstance().IsCurrentSource(sourceInfo);
                this.currentSourceState = isCurrent ? EModeType.Selected : EModeType.Unselected;
            }
            else
            {
                // When ok key parsing on the RVU is same with above one, just return
                if (this.currentSourceState == currentSourceState)
                {
                    Logger.Debug("No change on currentSourceState : " + currentSourceState.ToString());
                    // False tells the caller nothing changed; UIJson and the titles keep their
                    // previous values.
                    return false;
                }
                // Any explicit state other than Selected, such as Unselected, marks the tile as
                // not current.
                isCurrent = currentSourceState == EModeType.Selected;
                this.currentSourceState = currentSourceState;
            }

            bool isMovableState = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);
            var commonData = new SourceCommonData();

            // Original or movable components get the full data set (icon, current flag, power
            // state). Movable picks SourceLauncherMovable, and an original that is not movable
            // gets SourcePreview. All other components fall to the plain launcher with only source
            // and title.
            if (parent.IsOriginalComponent() | isMovableState)
            {
                commonData.source = sourceInfo.SourceType.ToString();
                // Title prefers the user's edited name, then the detected name, else null.
                commonData.title = (sourceInfo.EditName != null) ? sourceInfo.EditName : (sourceInfo.DetectedName != null) ? sourceInfo.DetectedName : null;
                commonData.focused_icon = (sourceInfo.IconPath != null) ? sourceInfo.IconPath : null;
                commonData.current_source = isCurrent;
                commonData.power_state = System.Convert.ToInt32(sourceInfo.PowerState);
                UIJson = isMovableState ? ResourceSource.SourceLauncherMovable(commonData) : ResourceSource.SourcePreview(commonData);
            }
            else
            {
                commonData.source = sourceInfo.SourceType.ToString();
                commonData.title = (sourceInfo.EditName != null) ? sourceInfo.EditName : (sourceInfo.DetectedName != null) ? sourceInfo.DetectedName : null;
                UIJson = ResourceSource.SourceLauncher(commonData, EComponentType.SourceLauncher);
            }

            Logger.Debug(UIJson);
            // rawTitle is always built with the SourceLauncher type from the same commonData,
            // whichever layout branch ran.
            rawTitle = ResourceSource.SourceRawTitle(commonData, EComponentType.SourceLauncher);
            Logger.Debug($"ID: [{parent.ID}]   rawTitle: [{rawTitle}]");

            // For debugging
            ExtractTitle();
            return true;
        }

        public void UpdateMenu()
        {
            if (parent.IsOriginalComponent())
            {
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        private void ExtractTitle()
        {
            try
            {
                var jsonObj = JObject.Parse(UIJson);
                title = jsonObj["title"].ToString();
                Logger.Debug($"Extracted Tile : {title}");
            }
            catch (System.Exception e)
            {
                // Reached when UIJson does not parse or has no "title" key; the missing key yields
                // null and ToString throws. The title then falls back to the source type name.
                Logger.Debug($"No Title : {e}");
                title = parent.SourceInfo.SourceType.ToString();
            }
        }

        /// <summary>
        /// Updater.
        /// </summary>
        public override void Update()
        {
            Update(EModeType.Unknown);
        }
    }
}
