/*
 * Static helpers that source components share for the edit menu, component IDs and source
 * switching. GetPayloadForEditMenu reads a source's info from SourceManager and builds the string
 * payload handed to the edit-menu app. After that app returns, SetEditInfo reads the app-control
 * data from Vdb and, if it came from the edit-mode caller, passes it with the earlier payload back
 * to SourceManager. The menu-item converters and IsUserEditedSource turn a source's category or
 * stored device type into an edit menu item and compare its default title with the current name.
 * The remaining methods build, split and check component IDs and guard a source change on
 * SourceManager's readiness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Button = Tizen.Tv.App.FirstScreen.Presentation.MessageBox.Button;


namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public static class CompSourceCommon
    {
        public static void GetPayloadForEditMenu(string instanceID, out Dictionary<string, string> payload)
        {
            Logger.Debug("GetPayloadForEditMenu() called!!!");
            // SourceManager supplies all data for the payload; an unknown instance ID leaves
            // sourceInfo null and the method throws rather than returning a partial payload.
            SourceManager.GetInstance().GetSourceInfo(instanceID, out var sourceInfo);
            if (sourceInfo == null)
            {
                throw new Exception(Globals.EXCEPTION_NON_EXIST_SOURCE_ID);
            }

            // Set non-english resource id on payload to call org.volt.launcher.edit-menu app
            string nonMbrFlag = (sourceInfo.SourceType.ToString().StartsWith("HDMI") && !SourceManager.GetInstance().IsMbrSupported()) ? ResourceSource.NON_MBR_FLAG : "";
            // Only HDMI types on a set without MBR support look up the preview resource under the
            // type name plus the non-MBR flag; other types use the plain type name, e.g. HDMI2
            // with MBR support uses the key HDMI2. Item1 of the result is the fallback name and
            // Item2 the fallback icon below.
            ResourceSource.GetResourceInfoWithFullPath(ResourceSource.EComponentType.SourcePreview, sourceInfo.SourceType.ToString() + nonMbrFlag,
                                                       out var resourceInfo);
            string multiLang = ResourceSource.EditMenu();

            #region OriginalEditInfo
            // The source's category is mapped to an edit menu item, and that item's default title
            // decides whether the current name counts as user-edited.
            var orgEditInfo_sourceCategory = SourceManager.GetInstance().SourceCategory(sourceInfo);
            var orgEditInfo_menuItem = ConvertSourceDeviceTypeToMenuItem(orgEditInfo_sourceCategory.ToString());
            var orgEditInfo_isUserEditedSource = IsUserEditedSource(sourceInfo, orgEditInfo_menuItem);
            #endregion

            // A null stored device type becomes empty, so the check below and the empty-value
            // filter treat null and empty alike.
            var editDeviceType = string.IsNullOrEmpty(sourceInfo.EditDeviceType) ? "" : sourceInfo.EditDeviceType;
            // A device type is filled in from the category only when the user has set none and the
            // input reported no detected name. A None match sends no device type at all.
            if (editDeviceType == "" && string.IsNullOrEmpty(sourceInfo.DetectedName) && orgEditInfo_menuItem != ResourceSource.EEditMenuItem.None)
            {
                editDeviceType = orgEditInfo_menuItem.ToString();
            }

            // Detected name, original icon and edited name fall back to the preview resource when
            // null; sourceNumber and mbrIndex carry the enum values as integers rather than names.
            var payloadForMenu = new Dictionary<string, string> {
                { "__LEGACY_LAUNCH__", "true" },
                { "sourceId", instanceID },
                { "sourceNumber", Convert.ToInt32(sourceInfo.SourceType).ToString() },
                { "sourceType", sourceInfo.SourceType.ToString() },
                { "sourceTypeName", sourceInfo.DetectedName ?? resourceInfo.Item1 },
                { "sourceIcon", sourceInfo.OrgIconPath ?? resourceInfo.Item2 },
                { "sourceKey", "" },
                { "mbrIndex", Convert.ToInt32(sourceInfo.MbrActivityIndex).ToString() },
                { "deviceType", editDeviceType },
                { "sourceName", sourceInfo.EditName ?? resourceInfo.Item1 },
                { "calledApp", DB.PACKAGE_NAME },
                { "multiLang", multiLang },
            };

            // Logging happens before filtering, so the log shows every key, including those about
            // to be dropped.
            foreach (var kv in payloadForMenu)
            {
                Logger.Info($"  {kv.Key} - {kv.Value}");
            }

            // Keys are collected into a list first because removing entries while enumerating the
            // dictionary would throw. sourceKey is always empty and so always dropped; deviceType
            // is dropped whenever it stayed empty above.
            var removedKeys = payloadForMenu.Keys.Where(k => payloadForMenu[k].Length == 0).ToList();
            foreach (var removedKey in removedKeys)
            {
                payloadForMenu.Remove(removedKey);
            }

            payload = payloadForMenu;
        }

        /// <summary>
        /// Called after the edit menu returns, with the payload that was sent. On success it is set
        /// to null through ref, so the same edit is not applied twice; every early return or caught
        /// exception leaves it unchanged.
        /// </summary>
        public static void SetEditInfo(string sourceID, ref Dictionary<string, string> previousEditPayload)
        {
            if (previousEditPayload == null)
            {
                Logger.Debug("Previous Edit Payload is null... SKIP");
                return;
            }

            var data = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            Logger.Debug($"Bundle Data : {data}");
            if (data == null || data.Length == 0) return;

            try
            {
                // Parse failures and any error from SourceManager end in the catch below, which
                // only logs.
                var jsonParser = JObject.Parse(data);
                var calledApp = jsonParser["calledApp"]?.ToString();
                // Only data whose calledApp field equals the edit-mode package is applied; a
                // missing field gives null and is rejected as well.
                if (calledApp != "org.volt.edit-mode")
                {
                    Logger.Debug("Not from Edit Menu --- from " + calledApp);
                    return;
                }

                SourceManager.GetInstance().SetEditInfoToSourceList(sourceID, previousEditPayload, jsonParser);
                previousEditPayload = null;
            }
            catch (Exception e)
            {
                Logger.Debug($"Exception: {e}");
            }
        }

        /// <summary>
        /// Returns the instance part of a component ID and discards the class part.
        /// </summary>
        public static string InstanceID(string id)
        {
            Component.SeperateComponentID(id, out _, out string instanceID);

            return instanceID;
        }

        /// <summary>
        /// Uses the enum name as the instance, e.g. HDMI1 yields the ID built from HDMI1's class ID
        /// and "HDMI1".
        /// </summary>
        public static string GenerateComponentID(ESourceType sourceType)
        {
            return GenerateComponentID(sourceType, sourceType.ToString());
        }

        /// <summary>
        /// Any failure while mapping the type to a class ID or building the ID is logged and turned
        /// into null, so callers must check the result.
        /// </summary>
        public static string GenerateComponentID(ESourceType sourceType, string sourceID)
        {
            try
            {
                return Component.ComponentID(SourceIDConverter.SourceClassID(sourceType), sourceID);
            }
            catch (Exception e)
            {
                Logger.Error($"Exception: {e}");
                return null;
            }
        }

        /// <summary>
        /// Substrings that let IsValidComponentID accept an ID without the class and instance
        /// checks. Matching is case-sensitive and may hit anywhere in the ID.
        /// </summary>
        private static readonly string[] exceptionalSourceType = { "tv", "connectionguide", "universalremote" };

        #region Edit Info related....
        /// <summary>
        /// Check source-type collection and return Matched Edit Menu Item
        /// </summary>
        /// <param name="sourceInfo"></param>
        /// <returns></returns>
        public static ResourceSource.EEditMenuItem ConvertSourceDeviceTypeToMenuItem(SourceInfo sourceInfo)
        {
            try
            {
                // Only HDMI inputs derive their menu item from the category SourceManager reports.
                // AV and Component inputs use the device type the user stored. Every other type
                // maps to None.
                switch (sourceInfo.SourceType)
                {
                    case ESourceType.HDMI1:
                    case ESourceType.HDMI2:
                    case ESourceType.HDMI3:
                    case ESourceType.HDMI4:
                    {
                        var sourceCategory = SourceManager.GetInstance().SourceCategory(sourceInfo);
                        return ConvertSourceDeviceTypeToMenuItem(sourceCategory.ToString());
                    }
                    case ESourceType.AV1:
                    case ESourceType.AV2:
                    case ESourceType.AV3:
                    case ESourceType.COMP1:
                    case ESourceType.COMP2:
                    case ESourceType.COMP3:
                        return ConvertSourceDeviceTypeToMenuItem(sourceInfo.EditDeviceType);
                    default:
                        Logger.Error($"Invalid SourceType: [{sourceInfo.SourceType}]");
                        return ResourceSource.EEditMenuItem.None;
                }
            }
            catch (Exception e)
            {
                Logger.Debug($"Exception: {e.Message}");
                return ResourceSource.EEditMenuItem.None;
            }
        }

        /// <summary>
        /// Reached from the SourceInfo overload and from GetPayloadForEditMenu with a category
        /// name. A numeric string such as "1" also parses, even to a value no member defines.
        /// </summary>
        public static ResourceSource.EEditMenuItem ConvertSourceDeviceTypeToMenuItem(string sourceDeviceType)
        {
            try
            {
                // The parse ignores case, so "bluray" and "BLURAY" map to the same item. Null,
                // empty or unknown text throws, which yields None.
                var result = (ResourceSource.EEditMenuItem)Enum.Parse(typeof(ResourceSource.EEditMenuItem), sourceDeviceType, true);
                Logger.Info($"  [{result}]");
                return result;
            }
            catch (Exception e)
            {
                Logger.Debug($"Exception: {e.Message}");
                return ResourceSource.EEditMenuItem.None;
            }
        }

        /// <summary>
        /// Validate User edited source or FirstScreen auto generated
        /// </summary>
        public static bool IsUserEditedSource(SourceInfo sourceInfo, ResourceSource.EEditMenuItem menuItem)
        {
            try
            {
                var menuItemTitle = ResourceSource.EditMenuItemTitle(menuItem);
                Logger.Debug($"EditName: [{sourceInfo.EditName}]");
                Logger.Debug($"EditMenu: [{menuItemTitle}]");
                // A name equal to the menu item's default title counts as generated, and any other
                // name counts as user-edited. An exception gives false.
                return sourceInfo.EditName != menuItemTitle;
            }
            catch (Exception e)
            {
                Logger.Debug($"Exception: {e.Message}");
                return false;
            }
        }
        #endregion

        public static bool IsMovableState(bool originalComponent, Component comp)
        {
            // Only a non-original component that is waiting for the user's answer is movable. An
            // original component returns false whatever its status.
            if (originalComponent == false && comp.Status() == Component.EStatus.WaitingForUserResponse)
            {
                Logger.Info($"MovableState : {comp.ID} is waiting for user response on {comp.Parent.ID}.");
                return true;
            }

            return false;
        }

        /// <summary>
        /// true if the componet exists in the AppList.
        /// Component is valid when seated in AppList
        /// </summary>
        /// <param name="componentID"></param>
        /// <param name="component"></param>
        /// <returns></returns>
        public static bool IsValidComponent(string componentID, Component component)
        {
            // A new AppListManager is built on each call. GetComponents fills the list with the
            // components registered under the ID, and the given instance must be among them by ==,
            // not merely share the ID.
            var componentList = new List<Component>();
            var appListManager = new AppListManager(null);

            if (appListManager.GetComponents(componentID, ref componentList)
                && componentList.Any(comp => comp == component))
            {
                Logger.Error($"Valid [{componentID}]");
                return true;
            }

            Logger.Error($"Invalid [{componentID}]");
            return false;
        }

        /// <summary>
        /// true if component id is well formed.
        /// Such as Idmap record...
        /// </summary>
        /// <param name="componentID"></param>
        /// <returns></returns>
        public static bool IsValidComponentID(string componentID)
        {
            try
            {
                // The exception check runs after the split, so it applies only when the split
                // succeeds. Any throw here or below, including on a null ID, yields false.
                Component.SeperateComponentID(componentID, out string classID, out string instanceID);

                // exceptional case: tv, connectionguide, universalremote
                if (exceptionalSourceType.Any(id => componentID.Contains(id)))
                    return true;

                // The class part must start with the source prefix, and the instance part must
                // start with the rest of the class part in upper case, e.g. a class ID of the
                // prefix plus "hdmi" needs an instance ID such as "HDMI1/0".
                if (!classID.StartsWith(SourceIDConverter.SOURCE_CLASSID_PREFIX))
                    throw new Exception($"[{componentID}] wrong ClassID");

                if (!instanceID.StartsWith(classID.Substring(SourceIDConverter.SOURCE_CLASSID_PREFIX.Length).ToUpperInvariant()))
                    throw new Exception($"[{componentID}] wrong InstanceID");

                return true;
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                return false;
            }
        }

        public static void ChangeSource(string sourceID, Tuple<string, string> resourceInfo = null)
        {
            // When the service is not ready, the request is not kept: the user sees the try-again
            // box and must repeat the action.
            if (SourceManager.GetInstance().IsSourceServiceReady() == false)
            {
                Logger.Error("SourceService is not ready yet. Show Info MsgBox.");
                ShowUpdatingTryAgainMessage();
            }
            else
                SourceManager.GetInstance().ChangeSource(sourceID, resourceInfo);
        }

        public static void ShowUpdatingTryAgainMessage()
        {
            Logger.Error("ShowUpdatingTryAgainMessage");
            List<Button> btnList = new List<Button>();
            btnList.Add(new Button(ResourceCommon.Text(ResourceCommon.ETextType.Ok)));
            string title = ResourceCommon.Text(ResourceCommon.ETextType.UID_UPDATE);
            string Msg = ResourceCommon.Text(ResourceCommon.ETextType.UpdateingTryAgain);
            // The box has one OK button and dims the screen behind it.
            var msgBox = new MessageBox(title, Msg, btnList, 0, MessageBox.DimType.Dim);
            msgBox.Show();
        }

    }
}
