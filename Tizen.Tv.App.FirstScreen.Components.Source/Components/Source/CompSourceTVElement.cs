/*
 * Builds the display JSON and raw title for a TV source tile, and holds the TV key operator name
 * and icon used to override that JSON. The constructor takes its parent component, builds the
 * submenu for original components, and loads the operator info. Update picks a UI template
 * depending on whether the parent is original or movable, then replaces the title and focused icon
 * when TV key is enabled. UpdateTVKeyStatus should run before Update so the override uses current
 * operator data.
 */
using System;

using static Tizen.Tv.App.FirstScreen.Components.Source.ResourceSource;
using Newtonsoft.Json.Linq;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    class CompSourceTVElement : Element
    {
        private CompSourceTV parent;
        private ECurrentSourceState currentSourceState = ECurrentSourceState.Unknown;
        public string rawTitle;

        public bool tvKeyEnabled = false;
        public string tvKeyOperatorName = null;
        public string tvKeyIconPath = null;

        public CompSourceTVElement(Entity entity)
            : base(entity)
        {
            // The as cast gives null for any other entity type; in that case no submenu is built
            // here.
            parent = entity as CompSourceTV;

            if (parent != null && parent.IsOriginalComponent())
            {
                Menu = SourceMenuCreator.CreateSubMenuList((CompSourceTV)parent, Menu);
            }

            // Loads operator fields now so the first Update can already apply the override.
            UpdateTVKeyStatus();
        }

        /// <summary>
        /// Unknown asks the source manager for the state; any other value is taken as given.
        /// Returns false only when a given state matches the cached one, so callers can skip a
        /// redraw.
        /// </summary>
        public bool Update(ECurrentSourceState currentSourceState)
        {
            bool isCurrentSource = false;

            // update without parameter
            if (currentSourceState == ECurrentSourceState.Unknown)
            {
                // The Unknown path always recomputes and always returns true, even when the state
                // did not change.
                isCurrentSource = SourceManager.GetInstance().IsCurrentSource(parent.InstanceID);
                this.currentSourceState = isCurrentSource ? ECurrentSourceState.Selected : ECurrentSourceState.Unselected;
            }
            else
            {
                // return, if no change on current source state.
                if (this.currentSourceState == currentSourceState)
                {
                    Logger.Debug("No change on currentSourceState : " + currentSourceState.ToString());
                    return false;
                }

                // Example: cached Unselected, called with Selected gives isCurrentSource true,
                // caches Selected and returns true; a second call with Selected returns false.
                isCurrentSource = (currentSourceState == ECurrentSourceState.Selected);
                this.currentSourceState = currentSourceState;
            }

            bool isMovableState = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);

            SourceCommonData extra = new SourceCommonData() { };
            // Original or movable tiles use the preview or movable template with the
            // current-source flag; all other tiles fall through to the plain launcher template.
            if (parent.IsOriginalComponent() || isMovableState)
            {
                extra.source = parent.Type().ToString();
                extra.current_source = isCurrentSource;
                extra.icon_downscale = tvKeyEnabled;
                UIJson = isMovableState ? ResourceSource.SourceLauncherMovable(extra) : ResourceSource.SourcePreview(extra);

                if (tvKeyEnabled) {
                    try
                    {
                        // The title and focused icon are overwritten after the template is
                        // rendered; on a parse failure UIJson keeps the unmodified template.
                        JObject parsed = JObject.Parse(UIJson);
                        parsed["title"] = tvKeyOperatorName;
                        parsed["focused_icon"] = tvKeyIconPath;
                        UIJson = parsed.ToString();
                    }
                    catch (Exception e)
                    {
                        Logger.Error ("parse error - " + e.Message);
                    }
                }
            }
            else
            {
                extra.source = parent.Type().ToString();
                UIJson = ResourceSource.SourceLauncher(extra, EComponentType.SourceLauncher);
            }
            Logger.Debug(UIJson);

            // The raw title is always taken with the SourceLauncher type, whichever template
            // branch ran above.
            rawTitle = ResourceSource.SourceRawTitle(extra, EComponentType.SourceLauncher);
            Logger.Debug("ID: [" + parent.ID + "]   rawTitle: [" + rawTitle + "]");
            return true;
        }

        public void UpdateMenu()
        {
            // Only rebuilds the menu; UIJson is left as it was until the next Update.
            if (parent.IsOriginalComponent())
            {
                Menu = SourceMenuCreator.CreateSubMenuList((CompSourceTV)parent, Menu);
            }
        }

        public override void Update()
        {
            Update(ECurrentSourceState.Unknown);
        }

        public void UpdateTVKeyStatus() {
            string tmpOperatorName;
            string tmpLocaleCode;
            string tmpIconPath;
            // The out values are copied only when the manager reports enabled; otherwise both
            // fields are cleared so a previous operator is not applied. UIJson is not rebuilt
            // here.
            tvKeyEnabled = Common.Util.Singleton<TVKeyManager>.GetInstance().GetTVKeyOperatorInfo(out tmpOperatorName, out tmpLocaleCode, out tmpIconPath);
            if (tvKeyEnabled) {
                tvKeyOperatorName = tmpOperatorName;
                tvKeyIconPath = tmpIconPath;
            } else {
                tvKeyOperatorName = null;
                tvKeyIconPath = null;
            }
            Logger.Debug ("OnTVKeyStatusChanged - Enable[" + tvKeyEnabled + "] Operator:[" + tvKeyOperatorName + "] Logo:[" + tvKeyIconPath + "]");
        }
    }
}
