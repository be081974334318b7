/*
 * Chooses the three icon paths for an HDMI source tile by trying resource sources in a fixed
 * order. Edit-menu resources for edited or soundbar-like sources come first, then brand logo
 * icons, then MBR activity mode icons, and finally no result. Each step that succeeds assigns the
 * out tuple and returns; a step that throws is logged and control falls through to the next one.
 * Paths taken from ResourceSource tables get SharedBasePath on Item1 and BasePath on Items 2 and
 * 3, while brand-logo paths from SourceInfo are passed unchanged.
 */
using System;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public class HdmiResourceCoordinator : IResourceCoordinator
    {

        public void CoordinateIconPath(SourceInfo sourceInfo, out Tuple<string, string, string> info)
        {
            //prepare
            string editName = sourceInfo.EditName;
            SourceMbrActivityMode SourceActivityMode = SourceManager.GetInstance().MbrActivityMode(sourceInfo);
            SourceCategory SourceCategory = SourceManager.GetInstance().SourceCategory(sourceInfo);
            // Soundbar needs a non-null edit name plus either the HOME_THEATER category or an edit
            // name equal, case-sensitively, to "Soundbar" or "Receiver".
            bool IsSoundBar = (editName != null) && ((SourceCategory == SourceCategory.HOME_THEATER) || (editName == "Soundbar") || (editName == "Receiver"));
            bool IsBrandLogoType = sourceInfo.Conditions.HasFlag(SourceCondition.BrandLogo);
            // Both launcher icon paths must be non-empty for the source's own icons to count as
            // present.
            bool isOriginalExist = (!string.IsNullOrEmpty(sourceInfo.LauncherFocusedIconPath) && !string.IsNullOrEmpty(sourceInfo.LauncherUnfocusedIconPath));

            //step1. Edit resources
            if (sourceInfo.Conditions.HasFlag(SourceCondition.Edited) || IsSoundBar)
            {
                FSLogger.Debug("try to get Edit resources");
                try
                {
                    string device = SourceCategory.ToString();
                    if (IsSoundBar == true)
                    {
                        device = ResourceSource.EditMenuItem.HOME_THEATER.ToString();
                    }
                    ResourceSource.EditMenuItem menuItem = CompSourceCommon.ConvertSourceDeviceTypeToMenuItem(device);

                    // Taking this branch assigns nothing, so control drops to step 2, which with
                    // original icons present returns the source's own paths.
                    if (string.IsNullOrEmpty(sourceInfo.EditDeviceType) && IsBrandLogoType && isOriginalExist)
                    {
                        //예외처리 : Edit나 Soundbar의 경우도 DeviceType이 비어 있는 경우가 존재. 이 경우에는 원래 구조(장치 이름은 존재할 때)대로 출력해주는 것이 맞음.
                        FSLogger.Error("Edited, but need to keep Original Source Icon Info");
                    }
                    else
                    {
                        ResourceSource.GetEditMenuResource(menuItem, out Tuple<string, string, string> editMenuInfo);
                        // Item1 is null for soundbar sources and for the None menu item; otherwise
                        // all three paths come from the edit menu table.
                        info = new Tuple<string, string, string>(IsSoundBar ? null : (menuItem == ResourceSource.EditMenuItem.None) ? null : ResourceSource.SharedBasePath() + editMenuInfo.Item1, ResourceSource.BasePath() + editMenuInfo.Item2, ResourceSource.BasePath() + editMenuInfo.Item3);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    FSLogger.Debug("Exception: " + ex);
                }
            }

            //step2. Detected Brand Logo resources
            if (IsBrandLogoType)
            {
                FSLogger.Debug("try to get Brand Logo resources");
                try
                {
                    if (isOriginalExist)
                    {
                        info = new Tuple<string, string, string>(sourceInfo.IconPath, sourceInfo.LauncherFocusedIconPath, sourceInfo.LauncherUnfocusedIconPath);
                    }
                    else
                    {
                        // Without original launcher icons, the source's IconPath is kept, and the
                        // focused and unfocused icons come from the edit menu entry for the
                        // category held in SourceInfo.
                        ResourceSource.EditMenuItem menuItem = CompSourceCommon.ConvertSourceDeviceTypeToMenuItem(sourceInfo.SourceCategory.ToString());
                        ResourceSource.GetEditMenuResource(menuItem, out Tuple<string, string, string> editMenuInfo);
                        info = new Tuple<string, string, string>(sourceInfo.IconPath, ResourceSource.BasePath() + editMenuInfo.Item2, ResourceSource.BasePath() + editMenuInfo.Item3);
                    }
                    return;
                }
                catch (Exception ex)
                {
                    FSLogger.Debug("Exception: " + ex);
                }
            }

            //step3. Detected MBR Info
            if (sourceInfo.Conditions.HasFlag(SourceCondition.Mbr) && SourceActivityMode != SourceMbrActivityMode.None)
            {
                FSLogger.Debug("try to get MBR resources");
                try
                {
                    // The manager's mode name is matched case-insensitively against
                    // ResourceSource.MbrActivityMode; a name with no match makes Enum.Parse throw,
                    // which is caught and leads to step 4.
                    ResourceSource.MbrActivityMode MbrActivityMode = (ResourceSource.MbrActivityMode)Enum.Parse(typeof(ResourceSource.MbrActivityMode), SourceActivityMode.ToString(), true);
                    ResourceSource.GetActivityModeResource(MbrActivityMode, out Tuple<string, string, string> mbrInfo);
                    // A null table entry also falls through to step 4; a null Item2 or Item3 stays
                    // null instead of being prefixed.
                    if (mbrInfo != null)
                    {
                        info = new Tuple<string, string, string>(ResourceSource.SharedBasePath() + mbrInfo.Item1, (mbrInfo.Item2 == null) ? null : (ResourceSource.BasePath() + mbrInfo.Item2), (mbrInfo.Item3 == null) ? null : (ResourceSource.BasePath() + mbrInfo.Item3));
                        return;
                    }
                }
                catch (Exception ex)
                {
                    FSLogger.Debug("Exception: " + ex);
                }
            }

            //step4. nothing
            FSLogger.Debug("NOTHING to get ... ");
            info = null;
        }
    }
}
