/*
 * Chooses the three icon paths for a component source. It tries edited-device resources, then
 * brand-logo resources, then MBR activity-mode resources, and stops at the first stage that builds
 * a tuple. Flags in SourceInfo.Conditions gate each stage. A stage that throws or declines passes
 * control to the next, and the result is null when none succeeds. The factory creates a new,
 * field-less coordinator on each call, so calls share only the SourceManager and BrandLogo
 * singletons.
 */
using System;
using static Tizen.Tv.App.FirstScreen.Components.Source.ResourceSource;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Manager.Source;


namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public class ComponentResourceCoordinator : IResourceCoordinator
    {
        /// <summary>
        /// info is assigned on every exit. Because the Edit stage comes first, an edited source
        /// with an EditDeviceType and no BrandLogo flag never reaches the brand-logo or MBR
        /// lookups.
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
                        // Forces the CABLE_BOX menu item for edited Cables-and-Tuners
                        // sources.
                        type = EEditMenuItem.CABLE_BOX.ToString();
                    }
                    // This conversion and the edit-menu lookup run inside the try, so a failure in
                    // either falls through to the brand-logo stage.
                    EEditMenuItem deviceType = CompSourceCommon.ConvertSourceDeviceTypeToMenuItem(type);

                    // Meeting the Edit condition does not finish the job. An empty EditDeviceType,
                    // or a BrandLogo flag, makes this stage return nothing and defers to the
                    // brand-logo data.
                    if (string.IsNullOrEmpty(sourceInfo.EditDeviceType) || (sourceInfo.Conditions & ESourceCondition.BrandLogo) == ESourceCondition.BrandLogo)
                    {
                        Logger.Error("Edited, but need to keep Original Source Icon Info");
                        // go to check BRAND LOGO data
                    }
                    else
                    {
                        Tuple<string, string, string> dispatchInfo = null;
                        ResourceSource.GetEditMenuResource(deviceType, out dispatchInfo);
                        // Item1 is null for edited Cables-and-Tuners or an None type; the other
                        // two are BasePath-prefixed.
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
                    // Logged and swallowed, so later stages still get a chance and the final null
                    // assignment still runs.
                    Logger.Debug(String.Format("Exception: {0}", e));
                }
            }

            //Brand Logo
            if ((sourceInfo.Conditions & ESourceCondition.BrandLogo) == ESourceCondition.BrandLogo)
            {
                Logger.Debug("try to get Brand Logo resources");
                try
                {
                    // Item1 always comes from the Source-type logo under its own base path. Items
                    // 2 and 3 come from the Launcher-type logo's first two items under the
                    // launcher base path when that logo exists.
                    var nullCandidatePath = BrandLogo.GetInstance().BasePath(BrandLogo.EBrandLogoType.Source);

                    BrandLogo.GetInstance().GetBrandLogo(BrandLogo.EBrandLogoType.Source, sourceInfo.DetectedName, out var res);
                    var path = BrandLogo.GetInstance().BasePath(BrandLogo.EBrandLogoType.Launcher);
                    BrandLogo.GetInstance().GetBrandLogo(BrandLogo.EBrandLogoType.Launcher, sourceInfo.DetectedName, out var editRes);
                    // Without a launcher logo, Items 2 and 3 are taken from the edit-menu
                    // resources for the source's category, while Item1 keeps the brand logo.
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
                    // A failed brand-logo lookup still lets the MBR stage run when its flag is
                    // set.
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
                    // Converts by name, ignoring case. An activity mode with no matching
                    // EMbrActivityMode name throws here, and the exception ends in the catch with
                    // info null.
                    var mode = (EMbrActivityMode)Enum.Parse(typeof(EMbrActivityMode), activityMode.ToString(), true);
                    Tuple<string, string, string> sourceDispatchInfo = null;
                    ResourceSource.GetActivityModeResource(mode, out sourceDispatchInfo);
                    // A null resource for the mode skips this block, so info ends as null.
                    if (sourceDispatchInfo != null)
                    {
                        // Items 2 and 3 stay null rather than becoming BasePath() + null, which in
                        // C# is just the base path. Item1 is always prefixed with SharedBasePath.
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
    /// Gives callers component coordinators through IResourceCoordinatorFactory, returning a new
    /// instance on each call.
    /// </summary>
    public class ComponentResourceCoordinatorFactory : IResourceCoordinatorFactory
    {
        public IResourceCoordinator CreateResourceCoordinator()
        {
            return new ComponentResourceCoordinator();
        }
    }
}
