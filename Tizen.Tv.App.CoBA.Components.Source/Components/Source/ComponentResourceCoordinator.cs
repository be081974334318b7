/*
 * Resolves a tuple of three resource paths for a component source through three stages in a fixed
 * order, and the first stage that succeeds wins. The stages are edit-menu icons for edited or
 * renamed cable-box sources, then the source's own brand-logo paths, then icons tied to its MBR
 * activity mode. A stage that declines, or whose exception is caught and logged, passes control to
 * the next one. If all three stages pass, the out value is null. The factory returns a new
 * stateless coordinator per request.
 */
using static Tizen.Tv.App.CoBA.Components.Source.ResourceSource;
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public class ComponentResourceCoordinator : IResourceCoordinator
    {
        public void CoordinateIconPath(SourceInfo sourceInfo, out Tuple<string, string, string> info)
        {
            string editName = sourceInfo.EditName;
            SourceCategory category = SourceManager.GetInstance().SourceCategory(sourceInfo);
            // Not selectable means an edit name is present and the SourceManager category is
            // CABLE_BOX. Such a source takes the edit stage even without the Edited flag, and its
            // first path there is forced to null.
            bool isNotSelectable = (editName != null && category == SourceCategory.CABLE_BOX);
            bool isBrandSource = sourceInfo.Conditions.HasFlag(SourceCondition.BrandLogo);
            // Host highlight needs both launcher icon paths non-empty. If either is missing, the
            // brand stage falls back to edit-menu paths.
            bool isHostHighlight = (!string.IsNullOrEmpty(sourceInfo.LauncherFocusedIconPath) && !string.IsNullOrEmpty(sourceInfo.LauncherUnfocusedIconPath));

            if (sourceInfo.Conditions.HasFlag(SourceCondition.Edited) || isNotSelectable)
            {
                FSLogger.Debug("try to get Edit resources");

                try
                {
                    string cat = category.ToString();
                    // For a non-selectable source, the category name is replaced by the CABLE_BOX
                    // edit-menu name before conversion.
                    if (isNotSelectable)
                        cat = ResourceSource.EditMenuItem.CABLE_BOX.ToString();
                    var editDevieType = CompSourceCommon.ConvertSourceDeviceTypeToMenuItem(cat);

                    // An empty edit device type or a brand logo makes this stage log and skip
                    // assignment. Later stages then choose the result.
                    if (string.IsNullOrEmpty(sourceInfo.EditDeviceType) || isBrandSource)
                    {
                        FSLogger.Error("Edited, but need to keep Original Source Icon Info");
                    }
                    else
                    {
                        Tuple<string, string, string> editResource;

                        ResourceSource.GetEditMenuResource(editDevieType, out editResource);
                        // The first path is null when the source is not selectable or the
                        // converted menu item's integer value is -1; otherwise it is the shared
                        // base path plus the first item. The second and third items are always
                        // appended to BasePath, so a null item turns into the bare base path.
                        info = new Tuple<string, string, string>(
                            isNotSelectable ? null : ((int)editDevieType == -1 ? null :
                            ResourceSource.SharedBasePath() + editResource.Item1),
                            ResourceSource.BasePath() + editResource.Item2,
                            ResourceSource.BasePath() + editResource.Item3);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // Errors are only logged here. Execution moves on to the brand stage, and info
                    // is still assigned on every later return path.
                    FSLogger.Debug(string.Format("Exception: {0}", ex));
                }
            }

            if (isBrandSource)
            {
                FSLogger.Debug("try to get Brand Logo resources");

                try
                {
                    if (isHostHighlight)
                    {
                        info = new Tuple<string, string, string>(sourceInfo.IconPath,
                            sourceInfo.LauncherFocusedIconPath, sourceInfo.LauncherUnfocusedIconPath);
                        return;
                    }
                    else
                    {
                        // The lookup uses the SourceCategory property of sourceInfo rather than
                        // the SourceManager category computed above. The original icon path stays
                        // first.
                        var editDevieType = CompSourceCommon.ConvertSourceDeviceTypeToMenuItem(sourceInfo.SourceCategory.ToString());
                        Tuple<string, string, string> editResource;
                        ResourceSource.GetEditMenuResource(editDevieType, out editResource);
                        info = new Tuple<string, string, string>(
                            sourceInfo.IconPath,
                            ResourceSource.BasePath() + editResource.Item2,
                            ResourceSource.BasePath() + editResource.Item3);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    FSLogger.Debug(string.Format("Exception: {0}", ex));
                }
            }

            if (sourceInfo.Conditions.HasFlag(SourceCondition.Mbr))
            {
                FSLogger.Debug("try to get MBR resources");

                try
                {
                    var mbrActivityMode = SourceManager.GetInstance().MbrActivityMode(sourceInfo);
                    // The mode's name is parsed case-insensitively into MbrActivityMode. An
                    // unknown name throws from Enum.Parse, is logged below, and the method ends
                    // with null.
                    var mbrActivityModeString = (MbrActivityMode)Enum.Parse(typeof(MbrActivityMode), mbrActivityMode.ToString(), true);
                    Tuple<string, string, string> mbrResource;

                    ResourceSource.GetActivityModeResource(mbrActivityModeString, out mbrResource);
                    // With no resource for this mode, execution falls to the null result. Null
                    // second or third items are kept as null instead of being prefixed.
                    if (mbrResource != null)
                    {

                        info = new Tuple<string, string, string>(ResourceSource.SharedBasePath() + mbrResource.Item1,
                            mbrResource.Item2 == null ? null : ResourceSource.BasePath() + mbrResource.Item2,
                            mbrResource.Item3 == null ? null : ResourceSource.BasePath() + mbrResource.Item3);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    FSLogger.Debug(string.Format("Exception: {0}", ex));
                }
            }

            FSLogger.Debug("NOTHING to get ... ");
            // A null tuple is the defined result when no stage succeeded, so callers must check
            // for it.
            info = null;
            return;
        }
    }

    public class ComponentResourceCoordinatorFactory : IResourceCoordinatorFactory
    {
        public IResourceCoordinator CreateResourceCoordinator()
        {
            // No fields exist on the coordinator, so a fresh instance per call shares nothing with
            // earlier ones.
            return new ComponentResourceCoordinator();
        }
    }
}
