/*
 * Resolves three icon paths for an HDMI source and returns them through the out tuple. It tries,
 * in order, edit-menu resources, brand logo resources and MBR activity-mode resources, and returns
 * at the first stage that assigns a tuple. An exception inside a stage is logged and control drops
 * to the next stage. When no stage succeeds, info is null. Each path joins a ResourceSource or
 * BrandLogo base path with a relative name taken from the looked-up tuple.
 */
using System;
using Tizen.Tv.App.FirstScreen.Components.Source;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using static Tizen.Tv.App.FirstScreen.Components.Source.ResourceSource;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    /// <summary>
    /// Hdmi IconPath Controller
    /// </summary>
    public class HdmiResourceCoordinator : IResourceCoordinator
    {
        /// <summary>
        /// Method for SourceDeviceIcon
        /// </summary>
        public void CoordinateIconPath(SourceInfo sourceInfo, out Tuple<string, string, string> info)
        {
            // Both stay null unless a resource lookup fills them.
            Tuple<string, string, string> editMenuTup = null, activityModeTup = null;

            var editDeviceType = sourceInfo.EditDeviceType;
            var activityModeData = SourceManager.GetInstance().MbrActivityMode(sourceInfo);
            var sourceCategory = SourceManager.GetInstance().SourceCategory(sourceInfo);

            // Soundbar category, or an edited type of "Receiver" or "STB", takes the edit branch
            // even without Edited, but only when an edited type is set at all.
            bool isMultiviewDevice = editDeviceType != null && (sourceCategory == ESourceCategory.HOME_THEATER || editDeviceType == "Receiver" || editDeviceType == "STB");

            // Only consulted for sources flagged BrandLogo; it lets an edited source without an
            // edited device type keep its original brand icon.
            bool hasBrandLogo = sourceInfo.Conditions.HasFlag(ESourceCondition.BrandLogo)
                ? BrandLogo.GetInstance().HasBrandLogo(BrandLogo.EBrandLogoType.Launcher, sourceInfo.DetectedName) : false;

            if ((sourceInfo.Conditions & ESourceCondition.Edited) == ESourceCondition.Edited ||
                isMultiviewDevice)
            {
                Logger.Debug($"try to get Edit resources");
                try
                {
                    var editResKey = sourceCategory.ToString();
                    if (isMultiviewDevice) {
                        Logger.Debug($"HSM Device is {editDeviceType}");
                        // Every multiview device uses the HOME_THEATER edit resource, whatever its
                        // actual category.
                        editResKey = EEditMenuItem.HOME_THEATER.ToString();
                    }
                    EEditMenuItem itemType = CompSourceCommon.ConvertSourceDeviceTypeToMenuItem($"{editResKey}");
                    // Edited with no device type but with a launcher brand logo: info is not set
                    // here, so control moves on to the brand logo stage.
                    if (string.IsNullOrEmpty(sourceInfo.EditDeviceType) && hasBrandLogo) {
                        Logger.Error($"Edited, but need to keep Original Source Icon Info");
                    } else {
                        ResourceSource.GetEditMenuResource(itemType, out editMenuTup);
                        // Item1 is null for multiview devices or a None item, otherwise it is the
                        // shared base path plus Item1. Items 2 and 3 go under BasePath. A null
                        // editMenuTup throws and is caught below.
                        info = new Tuple<string, string, string>(isMultiviewDevice ? null : itemType == EEditMenuItem.None ? null : ResourceSource.SharedBasePath() + editMenuTup.Item1,
                            ResourceSource.BasePath() + editMenuTup.Item2,
                            ResourceSource.BasePath() + editMenuTup.Item3);
                        return;
                    }
                }
                catch (Exception e)
                {
                    // After logging, the brand logo stage is tried next.
                    Logger.Debug($"Exception: {e}");
                }

            }

            if ((sourceInfo.Conditions & ESourceCondition.BrandLogo) == ESourceCondition.BrandLogo)
            {
                Logger.Debug($"try to get Brand Logo resources");
                try
                {
                    // Item1 always comes from the Source-type logo; Items 2 and 3 come from the
                    // Launcher-type logo when one exists.
                    var originBasePath = BrandLogo.GetInstance().BasePath(BrandLogo.EBrandLogoType.Source);
                    BrandLogo.GetInstance().GetBrandLogo(BrandLogo.EBrandLogoType.Source, sourceInfo.DetectedName, out Tuple<string, string> originBrandLogoTup);

                    var editBasePath = BrandLogo.GetInstance().BasePath(BrandLogo.EBrandLogoType.Launcher);
                    BrandLogo.GetInstance().GetBrandLogo(BrandLogo.EBrandLogoType.Launcher, sourceInfo.DetectedName, out Tuple<string, string> editBrandLogoTup);

                    if (editBrandLogoTup == null)
                    {
                        // With no launcher logo, Items 2 and 3 come from the edit-menu resource
                        // for the source's own SourceCategory.
                        EEditMenuItem itemType = CompSourceCommon.ConvertSourceDeviceTypeToMenuItem($"{sourceInfo.SourceCategory.ToString()}");
                        ResourceSource.GetEditMenuResource(itemType, out editMenuTup);
                        info = new Tuple<string, string, string>(originBasePath + originBrandLogoTup.Item1,
                        ResourceSource.BasePath() + editMenuTup.Item2,
                        ResourceSource.BasePath() + editMenuTup.Item3);
                    }
                    else
                    {
                        info = new Tuple<string, string, string>(originBasePath + originBrandLogoTup.Item1, editBasePath + editBrandLogoTup.Item1, editBasePath + editBrandLogoTup.Item2);
                    }

                    return;
                }
                catch (Exception e)
                {
                    // A failed brand logo lookup falls through to the MBR stage.
                    Logger.Debug($"Exception: {e}");
                }
            }

            if ((sourceInfo.Conditions & ESourceCondition.Mbr) == ESourceCondition.Mbr
                && activityModeData != ESourceMbrActivityMode.None)
            {
                Logger.Debug($"try to get MBR resources");
                try
                {
                    // Matches by enum name, ignoring case; a name EMbrActivityMode lacks throws
                    // and is logged below.
                    EMbrActivityMode activityModeType = (EMbrActivityMode)Enum.Parse(typeof(EMbrActivityMode), activityModeData.ToString(), true);
                    ResourceSource.GetActivityModeResource(activityModeType, out activityModeTup);
                    if (activityModeTup != null)
                    {
                        // Items 2 and 3 stay null when missing, rather than becoming a bare
                        // BasePath; Item1 is always prefixed with the shared base path.
                        info = new Tuple<string, string, string>(ResourceSource.SharedBasePath() + activityModeTup.Item1,
                            activityModeTup.Item2 == null ? null : ResourceSource.BasePath() + activityModeTup.Item2,
                            activityModeTup.Item3 == null ? null : ResourceSource.BasePath() + activityModeTup.Item3);
                        return;
                    }
                }
                catch (Exception e)
                {
                    Logger.Debug($"Exception: {e}");
                }
            }

            Logger.Debug($"NOTHING to get ... ");
            // The out parameter must be assigned on every path; null tells the caller no icon set
            // applies.
            info = null;
        }
    }
}
