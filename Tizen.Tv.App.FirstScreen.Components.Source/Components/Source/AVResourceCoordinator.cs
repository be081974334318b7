/*
 * Works out the three icon paths for an AV source. It tries edited-device resources first, then
 * brand-logo resources, then MBR activity-mode resources, and keeps the first stage that builds a
 * tuple. Flags in SourceInfo.Conditions decide which stages run. A stage that declines or throws
 * hands control to the next one, and info ends as null when none succeeds. The coordinator has no
 * fields, so the factory's fresh instances share nothing beyond the SourceManager and BrandLogo
 * singletons.
 */
using System;
using static Tizen.Tv.App.FirstScreen.Components.Source.ResourceSource;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Manager.Source;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public class AVResourceCoordinator : IResourceCoordinator
    {
        /// <summary>
        /// Every exit assigns info, as the out parameter requires. Stage order sets priority, so an
        /// Edited source that has an EditDeviceType and no BrandLogo flag gets edit-menu resources
        /// even if it also carries the Mbr flag.
        /// </summary>
        public void CoordinateIconPath(SourceInfo sourceInfo, out Tuple<string, string, string> info)
        {
            //Edit
            if ((sourceInfo.Conditions & ESourceCondition.Edited) == ESourceCondition.Edited ||
                (sourceInfo.EditName != null && SourceManager.GetInstance().SourceCategory(sourceInfo) == ESourceCategory.CABLE_BOX))
            {
                Logger.Debug("try to get Edit resources");
                try
                {
                    var type = SourceManager.GetInstance().SourceCategory(sourceInfo).ToString();
                    if (sourceInfo.EditName != null && SourceManager.GetInstance().SourceCategory(sourceInfo) == ESourceCategory.CABLE_BOX)
                    {
                        // For that case the type is forced to CABLE_BOX before conversion,
                        // overriding the category.
                        type = EEditMenuItem.CABLE_BOX.ToString();
                    }
                    // The conversion and the lookup below both sit inside the try, so a failure in
                    // either is only logged and the brand-logo stage is tried next.
                    EEditMenuItem deviceType = CompSourceCommon.ConvertSourceDeviceTypeToMenuItem(type);

                    // Passing the Edit gate is not enough. An empty EditDeviceType, or a BrandLogo
                    // flag, makes this stage yield nothing so that the brand-logo stage can use
                    // the detected name.
                    if (string.IsNullOrEmpty(sourceInfo.EditDeviceType) || (sourceInfo.Conditions & ESourceCondition.BrandLogo) == ESourceCondition.BrandLogo)
                    {
                        Logger.Error("Edited, but need to keep Original Source Icon Info");
                        // go to check BRAND LOGO data
                    }
                    else
                    {
                        Tuple<string, string, string> dispatchInfo = null;
                        ResourceSource.GetEditMenuResource(deviceType, out dispatchInfo);
                        // Item1 is null for the Cables-and-Tuners edit case and for an None
                        // device type; Items 2 and 3 are always prefixed with BasePath.
                        info = new Tuple<string, string, string>(
                                (sourceInfo.EditName != null && SourceManager.GetInstance().SourceCategory(sourceInfo) == ESourceCategory.CABLE_BOX) 
                                    ? null : ((deviceType == EEditMenuItem.None) ? null : ResourceSource.SharedBasePath() + dispatchInfo.Item1), 
                                ResourceSource.BasePath() + dispatchInfo.Item2, 
                                ResourceSource.BasePath() + dispatchInfo.Item3);
                        return;
                    }
                }
                catch (Exception e)
                {
                    Logger.Debug(String.Format("Exception: {0}", e));
                }
            }

            //Brand Logo
            if ((sourceInfo.Conditions & ESourceCondition.BrandLogo) == ESourceCondition.BrandLogo)
            {
                Logger.Debug("try to get Brand Logo resources");
                try
                {
                    // Item1 always comes from the Source-type logo under the Source base path. For
                    // example, a launcher logo (a, b) gives (sourceBase + res.Item1, launcherBase
                    // + a, launcherBase + b).
                    var nullCandidatePath = BrandLogo.GetInstance().BasePath(BrandLogo.EBrandLogoType.Source);

                    BrandLogo.GetInstance().GetBrandLogo(BrandLogo.EBrandLogoType.Source, sourceInfo.DetectedName, out var res);
                    var path = BrandLogo.GetInstance().BasePath(BrandLogo.EBrandLogoType.Launcher);
                    BrandLogo.GetInstance().GetBrandLogo(BrandLogo.EBrandLogoType.Launcher, sourceInfo.DetectedName, out var editRes);
                    // When there is no launcher logo, Items 2 and 3 fall back to the edit-menu
                    // resources for the source's category, while Item1 stays the brand logo.
                    if (editRes == null)
                    {
                        var type = CompSourceCommon.ConvertSourceDeviceTypeToMenuItem(sourceInfo.SourceCategory.ToString());
                        Tuple<string, string, string> dispatchInfo = null;
                        ResourceSource.GetEditMenuResource(type, out dispatchInfo);

                        info = new Tuple<string, string, string>(nullCandidatePath + res.Item1, ResourceSource.BasePath() + dispatchInfo.Item2, ResourceSource.BasePath() + dispatchInfo.Item3);
                    }
                    else
                    {
                        info = new Tuple<string, string, string>(nullCandidatePath + res.Item1, path + editRes.Item1, path + editRes.Item2);
                    }
                    return;

                }
                catch (Exception e)
                {
                    // After a failure, the MBR stage is still tried if that flag is set.
                    Logger.Debug(String.Format("Exception: {0}", e));

                }

            }

            //MBR
            if ((sourceInfo.Conditions & ESourceCondition.Mbr) == ESourceCondition.Mbr)
            {
                Logger.Debug("try to get MBR resources");
                try
                {
                    var activityMode = SourceManager.GetInstance().MbrActivityMode(sourceInfo);
                    // Maps one enum to the other by name, ignoring case. A name with no
                    // EMbrActivityMode match makes Enum.Parse throw, which is caught below and
                    // leaves info null.
                    var mode = (EMbrActivityMode)Enum.Parse(typeof(EMbrActivityMode), activityMode.ToString(), true);
                    Tuple<string, string, string> sourceDispatchInfo = null;
                    ResourceSource.GetActivityModeResource(mode, out sourceDispatchInfo);
                    // A null lookup skips the return, so control drops to the final null
                    // assignment.
                    if (sourceDispatchInfo != null)
                    {
                        // Null Items 2 and 3 stay null because in C# BasePath() + null would give
                        // the bare base path. Item1 is prefixed without a check.
                        info = new Tuple<string, string, string>(
                            SharedBasePath() + sourceDispatchInfo.Item1,
                            sourceDispatchInfo.Item2 == null ? null : BasePath() + sourceDispatchInfo.Item2,
                            sourceDispatchInfo.Item3 == null ? null : BasePath() + sourceDispatchInfo.Item3);
                        return;
                    }
                }
                catch (Exception e)
                {
                    Logger.Debug(String.Format("Exception: {0}", e));
                }
            }

            //Not installed system lab
            info = null;
        }
    }
    /// <summary>
    /// Hands out AV coordinators through IResourceCoordinatorFactory, a new instance on each call.
    /// </summary>
    public class AVResourceCoordinatorFactory : IResourceCoordinatorFactory
    {
        public IResourceCoordinator CreateResourceCoordinator()
        {
            return new AVResourceCoordinator();
        }
    }
}
