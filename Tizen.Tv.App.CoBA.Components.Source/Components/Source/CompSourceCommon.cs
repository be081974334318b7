/*
 * Static helpers shared by source components. They build the payload for the source edit menu, map
 * device type strings to EditMenuItem values, build and check component IDs, test whether a
 * component is movable or registered, and switch the active source. Lookups go through the
 * SourceManager singleton. Several helpers catch exceptions and return a fallback (null, false or
 * the -1 sentinel) instead of rethrowing, while GetPayloadForEditMenu throws when the source ID is
 * unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;
using static Tizen.Tv.App.CoBA.Components.Source.ResourceSource;
namespace Tizen.Tv.App.CoBA.Components.Source
{
    public static class CompSourceCommon
    {
        /// <summary>
        /// Sentinel returned whenever a conversion fails; callers compare against it.
        /// </summary>
        private const ResourceSource.EditMenuItem INVALID_EDIT_MENU_ITEM = (ResourceSource.EditMenuItem)(-1);

        public static void GetPayloadForEditMenu(string instanceID, out Dictionary<string, string> payload)
        {
            FSLogger.Debug("GetPayloadForEditMenu() called!!!");

            SourceManager.GetInstance().GetSourceInfo(instanceID, out SourceInfo sourceInfo);
            if (sourceInfo == null)
            {
                // An unknown instance ID aborts with the shared NON_EXIST_SOURCE_ID message, and
                // no payload is produced.
                throw new Exception(Globals.EXCEPTION_NON_EXIST_SOURCE_ID);
            }

            // HDMI sources on a set without MBR support look up resources under the type name plus
            // NON_MBR_FLAG, so HDMI2 reads a different preview entry than it would with MBR.
            var nonMbrFlag =
                (sourceInfo.SourceType.ToString().StartsWith("HDMI") &&
                !SourceManager.GetInstance().IsMbrSupported()) ? NON_MBR_FLAG : "";

            // resInfo's first item is the fallback display name and its second the fallback icon
            // path, used below when the source has no detected name or original icon.
            ResourceSource.GetResourceInfoWithFullPath(
                    ComponentType.SourcePreview,
                    sourceInfo.SourceType.ToString() + nonMbrFlag,
                    out var resInfo);

            var sourceCategory = SourceManager.GetInstance().SourceCategory(sourceInfo);
            ResourceSource.EditMenuItem editMenuType =
                ConvertSourceDeviceTypeToMenuItem(sourceCategory.ToString());
            var flag = IsUserEditedSource(sourceInfo, editMenuType);

            // A missing edited device type becomes "none". It is replaced by the category's menu
            // item name only when the source also has no detected name and the category maps to a
            // valid item.
            var editDeviceType = (string.IsNullOrEmpty(sourceInfo.EditDeviceType)) ?
                "none" : sourceInfo.EditDeviceType;
            if (editDeviceType == "none" && string.IsNullOrEmpty(sourceInfo.DetectedName)
                && editMenuType != INVALID_EDIT_MENU_ITEM)
            {
                editDeviceType = editMenuType.ToString();
            }

            var payloadForMenu = new Dictionary<string, string>
            {
                {"sourceId", instanceID},
                {"sourceNumber", Convert.ToInt32(sourceInfo.SourceType).ToString()},
                {"sourceTypeName", sourceInfo.DetectedName ?? resInfo.Item1},
                {"sourceIcon", sourceInfo.OrgIconPath?? resInfo.Item2},
                {"mbrIndex", Convert.ToInt32(sourceInfo.MbrActivityIndex).ToString()},
                {"deviceType", editDeviceType},
                {"sourceName", sourceInfo.EditName ?? resInfo.Item1}
            };

            foreach (var kvp in payloadForMenu)
            {
                FSLogger.Info("  " + kvp.Key + " - " + kvp.Value);
            }

            // Keys are collected into a list first, because removing from a Dictionary while
            // enumerating it throws; entries whose value is an empty string are dropped from the
            // payload.
            var keysToRemove = payloadForMenu.Keys.Where(k => payloadForMenu[k].Length == 0).ToList();
            foreach (var key in keysToRemove)
            {
                payloadForMenu.Remove(key);
            }
            payload = payloadForMenu;
        }

        public static void SetEditInfo(Dictionary<string, string> previousEditPayload, string result)
        {
            if (previousEditPayload == null)
            {
                FSLogger.Debug("Previous Edit Payload is null... SKIP");
                return;
            }

            // Failures while writing edit info are logged and swallowed, so the caller gets no
            // error.
            try
            {
                SourceManager.GetInstance().SetEditInfoToSourceList(previousEditPayload, result);
            }
            catch (Exception e)
            {
                FSLogger.Debug($"Exception: {e}");
            }
        }

        public static string InstanceID(string id)
        {
            // Only the instance part of the split ID is returned; the class part is discarded.
            Component.SeperateComponentID(id, out string classID, out string instanceID);
            return instanceID;
        }

        /// <summary>
        /// Uses the enum name as the instance ID, so HDMI1 gives an ID built from the HDMI class ID
        /// and "HDMI1".
        /// </summary>
        public static string GenerateComponentID(SourceType sourceType)
        {
            return GenerateComponentID(sourceType, sourceType.ToString());
        }

        public static string GenerateComponentID(SourceType sourceType, string sourceID)
        {
            try
            {
                var classId = SourceIDConverter.SourceClassID(sourceType);
                return Component.ComponentID(classId, sourceID);
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
            }
            // Null means building the ID threw; the exception is only logged.
            return null;
        }

        public static ResourceSource.EditMenuItem ConvertSourceDeviceTypeToMenuItem(SourceInfo sourceInfo)
        {
            try
            {
                switch (sourceInfo.SourceType)
                {
                    // HDMI inputs map through the category that SourceManager reports, while AV
                    // and component inputs map from the user-edited device type string; every
                    // other type yields the sentinel.
                    case SourceType.HDMI1:
                    case SourceType.HDMI2:
                    case SourceType.HDMI3:
                    case SourceType.HDMI4:
                        var sourceCategory = SourceManager.GetInstance().SourceCategory(sourceInfo);
                        return ConvertSourceDeviceTypeToMenuItem(sourceCategory.ToString());
                    case SourceType.AV1:
                    case SourceType.AV2:
                    case SourceType.AV3:
                    case SourceType.COMP1:
                    case SourceType.COMP2:
                    case SourceType.COMP3:
                        return ConvertSourceDeviceTypeToMenuItem(sourceInfo.EditDeviceType);
                    default:
                        FSLogger.Error($"Invalid SourceType: [{sourceInfo.SourceType}]");
                        return INVALID_EDIT_MENU_ITEM;
                }
            }
            catch (Exception e)
            {
                FSLogger.Debug("Exception: " + e.Message);
                return INVALID_EDIT_MENU_ITEM;
            }
        }

        public static ResourceSource.EditMenuItem ConvertSourceDeviceTypeToMenuItem(string sourceDeviceType)
        {
            try
            {
                // Parsing ignores case. A null, empty or unmatched string throws here and returns
                // the sentinel.
                ResourceSource.EditMenuItem editMenuItem =
                    (ResourceSource.EditMenuItem)Enum.Parse(typeof(ResourceSource.EditMenuItem), sourceDeviceType, true);
                FSLogger.Info($"  [{editMenuItem}]");
                return editMenuItem;
            }
            catch (Exception e)
            {
                FSLogger.Debug("Exception: " + e.Message);
                return INVALID_EDIT_MENU_ITEM;
            }
        }

        public static bool IsUserEditedSource(SourceInfo sourceInfo, ResourceSource.EditMenuItem menuItem)
        {
            try
            {
                var menuItemTitle = EditMenuItemTitle(menuItem);

                FSLogger.Debug("EditName: [" + sourceInfo.EditName + "]");
                FSLogger.Debug("EditMenu: [" + menuItemTitle + "]");

                // Edited means the stored edit name differs from the menu item's default title. A
                // null EditName against a non-null title counts as edited, and a failed title
                // lookup counts as not edited.
                return sourceInfo.EditName != menuItemTitle;
            }
            catch (Exception e)
            {
                FSLogger.Debug("Exception: " + e.Message);
            }
            return false;
        }

        public static bool IsMovableState(bool originalComponent, Component comp)
        {
            // An original component is never movable, whatever its status.
            if ((!originalComponent) && (comp.GetStatus() == Component.Status.WaitingForUserResponse)) {
                FSLogger.Info("MovableState : " + comp.ID + " is waiting for user response on " + comp.Parent.ID + ".");
                return true;
            }
            return false;
        }

        public static bool IsValidComponent(string componentID, Component component)
        {
            var components = new List<Component>();
            // Valid means this very instance, matched with ==, is among the components
            // AppListManager returns for the ID, not merely a component with the same ID.
            if (new AppListManager(null).GetComponents(componentID, ref components))
            {
                if (components.Any(comp => comp == component))
                {
                    FSLogger.Error("Valid [" + componentID + "]");
                    return true;
                }
            }
            FSLogger.Error("Invalid [" + componentID + "]");
            return false;
        }

        /// <summary>
        /// Prefix every source class ID must carry, unless the whole ID contains one of the
        /// exceptional names.
        /// </summary>
        private static readonly string SOURCE_CLASSID_PREFIX = "s/source.layer.";

        public static bool IsValidComponentID(string componentID)
        {
            try
            {
                Component.SeperateComponentID(componentID, out string classID, out string instanceID);
                // Exceptional names are matched as substrings of the whole component ID and bypass
                // the class and instance checks.
                if (exceptionalSourceType.Any(id => componentID.Contains(id)))
                {
                    return true;
                }

                if (!classID.StartsWith(SOURCE_CLASSID_PREFIX))
                {
                    // Failed checks throw so that they share the logging path below and return
                    // false.
                    throw new Exception("[" + componentID + "] wrong ClassID");
                }

                // The instance ID must start with the upper-cased class suffix; e.g. a class
                // "s/source.layer.hdmi" requires an instance such as "HDMI1/0".
                if (!instanceID.StartsWith(
                                  classID.Substring(SOURCE_CLASSID_PREFIX.Length).ToUpperInvariant()))
                {
                    throw new Exception("[" + componentID + "] wrong InstanceID");
                }

                return true;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return false;
        }

        private static string[] exceptionalSourceType = { "tv", "connectionguide", "universalremote", "remoteworkspace" };

        public static void ChangeSource(string sourceID, Tuple<string, string> resourceInfo = null)
        {
            // When the service is not ready, the user sees an information box and the request is
            // dropped, not queued.
            if (!SourceManager.GetInstance().IsSourceServiceReady())
            {
                FSLogger.Error("SourceService is not ready yet. Show Info MsgBox.");
                ShowUpdatingTryAgainMessage();
            }
            else
            {
                SourceManager.GetInstance().ChangeSource(sourceID, resourceInfo);
            }
        }

        public static void ShowUpdatingTryAgainMessage()
        {
            FSLogger.Error();
            // A single OK button; closing the box does not retry the source change.
            var buttons = new List<MessageBox.Button>
            {
                new MessageBox.Button(
                                    CommonText(
                                             CommonTextType.Ok))
            };
            var title = CommonText(CommonTextType.Information);
            var text = CommonText(CommonTextType.UpdateingTryAgain);

            var messageBox = new MessageBox(title, text, buttons);
            messageBox.Show();
        }
    }
}
