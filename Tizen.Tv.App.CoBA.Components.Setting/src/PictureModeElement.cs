/*
 * Builds the picture mode accelerator element and the UI data it shows. The constructor creates
 * one PictureModeMenuItem and records the UI type and dim flag. Update then queries HDR support
 * and state, the AI illumination setting and, for the game UI type, the current output resolution.
 * It passes these, with the dim flag, into ResourcePictureMode.Data to produce UIJson.
 * UpdateEnable pushes the enable state into the menu items and sets the dim flag that the next
 * Update uses. Each hardware query runs inside a CheckDeadlock scope, logs failures and falls back
 * to None or false instead of throwing.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.System.Avoc;
using LibavocEnum = Tizen.TV.System.Avoc.LibavocEnum;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    //##ElementType.Setting
    //##ElementID.PictureMode
    internal sealed class PictureModeElement : SettingAcceleratorElementBase
    {
        /// <summary>
        /// Chooses the layout passed to ResourcePictureMode.Data and decides whether
        /// FreeSyncResolution queries the resolution at all.
        /// </summary>
        private ResourcePictureMode.UIType uiType;
        /// <summary>
        /// True when the element is disabled; it is read only in Update, so a change shows only
        /// after Update runs again.
        /// </summary>
        private bool flagDim;

        //##Element.Constructor
        public PictureModeElement(Component parent, ResourcePictureMode.UIType type, bool enable) : base(parent)
        {
            flagDim = false;
            Menu = new List<MenuItem>()
            {
                new PictureModeMenuItem(this, enable),
            };
            // At this call uiType still holds its default value and flagDim is false; both are
            // assigned on the following lines.
            ChangeMenuVisibility();
            uiType = type;
            flagDim = !enable;
        }

        //##Element.UpdateResource.Begin
        public override void Update()
        {
            // All four inputs are read fresh from the services on each call; any failed query
            // yields None or false rather than an exception.
            var hdrType = HdrType();
            var aiPictureStatus = AiPictureStatus();
            var freeSyncResolution = FreeSyncResolution();
            UIJson = ResourcePictureMode.Data(uiType, hdrType, flagDim, aiPictureStatus, freeSyncResolution);
        }
        //##Element.UpdateResource.End

        //##TestEnableDisable.Begin
        public override void UpdateEnable(bool enable)
        {
            // Each item gets the same enable value and refreshes its own resources; the element's
            // dim flag is set to the inverse, but UIJson is not rebuilt here.
            if (Menu != null)
            {
                foreach (var item in Menu)
                {
                    item.Enable = enable;
                    item.Update();
                }
            }
            flagDim = !enable;        
        }


        private bool HdrStatus()
        {
            using (CheckDeadlock __deadlock = new CheckDeadlock("HdrStatus", "HdrStatus"))
            {
                // Starts as ON, but the value is used only when the call reports no error.
                var eStatus = LibavocEnum.AvocSettingOnOffe.AVOC_SETTING_ON;
                try
                {
                    LibavocEnum.AvocErrore avReturn = Avocd.AvocGetHdrStatus(out eStatus);
                    if (avReturn != LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                    {
                        FSLogger.Error("AvocGetHdrStatus failed");
                        return false;
                    }
                    FSLogger.Debug("AvocGetHdrStatus: " + eStatus);
                    return (eStatus == LibavocEnum.AvocSettingOnOffe.AVOC_SETTING_ON);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                    return false;
                }
            }
        }

        private ResourcePictureMode.HdrType HdrType()
        {
            // Support comes from configuration and status from the picture service; if either is
            // false the result is None, and the HDR type is never queried.
            if (!HdrSupport())
            {
                return ResourcePictureMode.HdrType.None;
            }
            if (!HdrStatus())
            {
                return ResourcePictureMode.HdrType.None;
            }
            using (CheckDeadlock __deadlock = new CheckDeadlock("AvocGetHdrType", "HdrType"))
            {
                try
                {
                    LibavocEnum.AvocErrore avReturn = Avocd.AvocGetHdrType(out LibavocEnum.AvocHDRTypee eHdrType);
                    if (avReturn != LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                    {
                        FSLogger.Error("AvocGetHdrType failed");
                        return ResourcePictureMode.HdrType.None;
                    }
                    FSLogger.Debug($"AvocGetHdrType: {eHdrType}");

                    // HDR10, HDR10+ and HLG all map to the same HDR type; any other reported type
                    // yields None, even while HDR status is on.
                    switch (eHdrType)
                    {
                        case LibavocEnum.AvocHDRTypee.AVOC_HDR_TYPE_HDR10:
                        case LibavocEnum.AvocHDRTypee.AVOC_HDR_TYPE_HDR10PLUS:
                            return ResourcePictureMode.HdrType.HDR;
                        case LibavocEnum.AvocHDRTypee.AVOC_HDR_TYPE_HLG:
                            return ResourcePictureMode.HdrType.HDR;
                    }

                    return ResourcePictureMode.HdrType.None;
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                    return ResourcePictureMode.HdrType.None;
                }
            }
        }

        private bool FreeSyncResolution()
        {
            FSLogger.Debug($"uiType: {uiType}");
            // Only the Game UI type queries the resolution; every other type returns false at
            // once.
            if (uiType != ResourcePictureMode.UIType.Game
                && uiType != ResourcePictureMode.UIType.Game)
            {
                return false;
            }

            try
            {
                using (CheckDeadlock __deadlock = new CheckDeadlock("TVServiceAPI GetResolution", "FreeSyncResolution"))
                {
                    IAVControl pAVControl = TVServiceAPI.Instance().CreateAVControl(Profile.TV, 0);
                    // This is the starting value passed by reference; GetResolution may overwrite
                    // it, and a return of -1 counts as failure.
                    Resolution resolution = Resolution.RESOLUTION_1080P_60;
                    ResolutionInformation pResolutionInformation = new ResolutionInformation();
                    if (pAVControl.GetResolution(ref resolution, pResolutionInformation) == -1)
                    {
                        FSLogger.Error("pAVControl.GetResolution failed");
                        return false;
                    }
                    FSLogger.Debug($"resolution: {resolution}");
                    // The comparison uses the declared order of the Resolution members; a value
                    // below either constant gives false.
                    if (resolution >= Resolution.RESOLUTION_1440P_120HZ
                        && resolution >= Resolution.RESOLUTION_1080P_60IP)
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return false;
        }

        private bool AiPictureStatus()
        {
            using (CheckDeadlock __deadlock = new CheckDeadlock("AvocGetAiIllumination", "AiPictureStatus"))
            {
                try
                {
                    // The illumination setting counts as on only for status 1; any other value, or
                    // a failed call, counts as off.
                    var avReturn = Avocd.AvocGetAiIllumination(out int status);
                    if (avReturn != LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                    {
                        FSLogger.Error("AvocGetAiIllumination failed");
                        return false;
                    }
                    FSLogger.Debug($"AvocGetAiIllumination: {status}");

                    return status == 1;
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                    return false;
                }
            }
        }

        private bool HdrSupport()
        {
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.HdrSupport, out bool hdrSupport);
            FSLogger.Debug("HdrSupport: " + hdrSupport);
            return hdrSupport;
        }
        //##TestEnableDisable.End
    }
}
