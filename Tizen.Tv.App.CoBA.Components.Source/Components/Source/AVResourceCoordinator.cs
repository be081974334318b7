/*
 * Picks a tuple of three resource paths for an AV source by trying three stages in order: the
 * first is edit-menu resources when the source is edited or is a renamed cable box, the second is
 * the source's own brand logo paths, and the third is the icons for its MBR activity mode. The
 * first stage that completes returns the tuple through the out parameter. A stage that declines,
 * or throws and logs, falls through to the next one. When no stage applies, the result is null.
 * The factory creates a new coordinator on each call.
 */
using static Tizen.Tv.App.CoBA.Components.Source.ResourceSource;
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public class AVResourceCoordinator : IResourceCoordinator
    {
        public void CoordinateIconPath(SourceInfo sourceInfo, out Tuple<string, string, string> info)
        {
            string editName = sourceInfo.EditName;
            SourceCategory category = SourceManager.GetInstance().SourceCategory(sourceInfo);
            // A source with an edit name whose category resolves to CABLE_BOX counts as not
            // selectable. It enters the edit stage even without the Edited flag, and its first
            // path there is null.
            bool isNotSelectable = (editName != null && category == SourceCategory.CABLE_BOX);
            bool isBrandSource = sourceInfo.Conditions.HasFlag(SourceCondition.BrandLogo);
            // Both the launcher focused path and the unfocused path must be non-empty. If either
            // is empty, the brand stage uses the edit-menu lookup instead of the source's own
            // paths.
            bool isHostHighlight = (!string.IsNullOrEmpty(sourceInfo.LauncherFocusedIconPath) && !string.IsNullOrEmpty(sourceInfo.LauncherUnfocusedIconPath));

            if (sourceInfo.Conditions.HasFlag(SourceCondition.Edited) || isNotSelectable)
            {
                FSLogger.Debug("try to get Edit resources");

                try
                {
                    string cat = category.ToString();
                    // For a non-selectable source, the lookup key is forced to the CABLE_BOX
                    // edit-menu name rather than taken from the category string.
                    if (isNotSelectable)
                        cat = ResourceSource.EditMenuItem.CABLE_BOX.ToString();
                    var editDevieType = CompSourceCommon.ConvertSourceDeviceTypeToMenuItem(cat);

                    // With no edit device type, or with a brand logo, this stage only logs and
                    // leaves info unassigned. Control then falls through, so the brand or MBR
                    // stage decides.
                    if (string.IsNullOrEmpty(sourceInfo.EditDeviceType) || isBrandSource)
                    {
                        FSLogger.Error("Edited, but need to keep Original Source Icon Info");
                    }
                    else
                    {
                        Tuple<string, string, string> editResource;

                        ResourceSource.GetEditMenuResource(editDevieType, out editResource);
                        // The first path is null for a non-selectable source or when the menu
                        // item's integer value is -1; otherwise it is prefixed with the shared
                        // base path. The other two are always prefixed with BasePath, so a null
                        // item there becomes the bare base path.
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
                    // The exception is only logged, and control continues to the brand stage,
                    // which must still assign info before any return.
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
                        // The menu entry comes from the source's own SourceCategory property, not
                        // from the category SourceManager returned above. The brand icon path is
                        // kept unchanged as the first item.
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
                    // The mode is converted through its name into MbrActivityMode, ignoring case.
                    // A name with no matching member makes Enum.Parse throw, and the catch below
                    // then lets control reach the null result.
                    var mbrActivityModeString = (MbrActivityMode)Enum.Parse(typeof(MbrActivityMode), mbrActivityMode.ToString(), true);
                    Tuple<string, string, string> mbrResource;

                    ResourceSource.GetActivityModeResource(mbrActivityModeString, out mbrResource);
                    // A null resource means this mode has no icons. Unlike in the edit stage, a
                    // null second or third item stays null instead of becoming a bare base path.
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
            // Callers must handle a null tuple, which is what they get whenever no stage produced
            // one.
            info = null;
            return;
        }
    }

    public class AVResourceCoordinatorFactory : IResourceCoordinatorFactory
    {
        public IResourceCoordinator CreateResourceCoordinator()
        {
            // The coordinator has no fields, so every instance behaves the same.
            return new AVResourceCoordinator();
        }
    }
}
