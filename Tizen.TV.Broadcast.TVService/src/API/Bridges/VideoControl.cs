/*
 * Forwards picture-size requests for one TV service profile to a remote video interface over a
 * shared connection. InitTVSConnection stores one connection for all instances, and Instance then
 * returns one cached object per TVSHandle, created under a lock. Each request builds a
 * MarshalHelperProxy in a fixed order: a return-code slot, the profile id and sub id, its own
 * in-values and its out slots. It then calls Run with a method name and a function code. Out
 * values land in locals through their addresses and reach the caller's ref parameters only when
 * Run succeeds; a failed Run always yields -1.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.API.Interface;
using ArgumentException = System.ArgumentException;
using IntPtr = System.IntPtr;
using static Tizen.TV.Broadcast.TVService.API.Bridges.VideoControl;
using NullReferenceException = System.NullReferenceException;
using ArgumentNullException = System.ArgumentNullException;
using InvalidOperationException = System.InvalidOperationException;
using DeliveryCallback = System.EventHandler;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    internal class VideoControl : IVideoControl
    {
        /// <summary>
        /// Members take values from 0 in declaration order and are cast to short as the function
        /// code sent, so inserting or reordering a member shifts every later code; SetPictureSize2
        /// is 25, GetPictureSize2 is 27 and CheckPictureSize is 35.
        /// </summary>
        internal enum FunctionCode : int
        {
            SetSize = 0,
            GetSize,
            SetCropVideo,
            GetCropVideoInfo,
            SetZOrder,
            ExecuteCrossTalkNR,
            ExecuteCrossTalkNRDemo,
            GetCrossTalkNRDemo,
            SetStill,
            GetStill,
            CheckStill,
            SetAspectRatio,
            GetAspectRatio,
            SetZoomOffSet,
            GetZoomOffSet,
            SetDefaultSize,
            GetDefaultSize,
            CheckAspectRatio,
            GetAFD,
            SetAFD,
            GetXWindow,
            GetScreenMode,
            SetScreenMode,
            GetDefaultAspectRatio,
            SetPictureSize,
            SetPictureSize2,
            GetPictureSize,
            GetPictureSize2,
            ResetPictureSize,
            SetZoomSize,
            GetZoomSize,
            SetZoomPosition,
            GetZoomPosition,
            SetScreenFitOption,
            GetScreenFitOption,
            CheckPictureSize,
            CheckScreenFitOption,
            SetScreenFitPosition,
            GetScreenFitPosition,
            CheckScreenFitPosition,
            CheckPictureSizeSubmenu,
            GetAutoWideOption,
            SetAutoWideOption,
            CheckAutoWideSupported,
            GetPanoramaOption,
            SetPanoramaOption,
            SetXWindow,
            GetAFDGeometryRectSize,
            SetCoarse,
            GetCoarse,
            SetFine,
            GetFine,
            SetAutoAdjustment,
            GetAutoAdjustment,
            SetPCPosition,
            GetPCPosition,
            ResetPCPicture,
            SetTimeShiftPauseStill
        }

        /// <summary>
        /// Static and overwritten by every Instance call; it is only read inside the lock.
        /// </summary>
        private static VideoControl _instance;
        /// <summary>
        /// Shared by every instance; InitTVSConnection must set it before the first Instance call,
        /// because the constructor already uses it.
        /// </summary>
        private static TVServiceAPIConnection _pTVSConnection;
        private string _interfaceName = "com.quavilor.IVideoControl"; 
        private TVSHandle _tvsHandle = new TVSHandle();
        private static object looker = new object();
        /// <summary>
        /// Keyed by TVSHandle, so lookups follow that type's own equality; entries are never
        /// removed.
        /// </summary>
        private static Dictionary<TVSHandle, VideoControl> m_instances = new Dictionary<TVSHandle, VideoControl>();

        /// <summary>
        /// Copies profileId and subId into this object's own handle, so later changes to the
        /// caller's handle don't change what is sent. It then calls WaitForCreateInterface on the
        /// shared connection before any request is made.
        /// </summary>
        protected VideoControl( TVSHandle tvsHandle)
        {
            _tvsHandle.profileId = tvsHandle.profileId;
            _tvsHandle.subId = tvsHandle.subId;
            _pTVSConnection.WaitForCreateInterface(_interfaceName);
        }

        public static void InitTVSConnection( TVServiceAPIConnection pTVSConnection)
        {
            _pTVSConnection = pTVSConnection;
        }

        public static IVideoControl Instance( TVSHandle tvsHandle)
        {
            // Lookup and insert happen under one lock, so two threads asking for the same handle
            // get the same object and Add never meets a duplicate key.
            lock (looker)
            {
                if (m_instances.TryGetValue(tvsHandle, out _instance))
                {
                    Logger.Debug("Old Instance");
                }
                else
                {
                    _instance = new VideoControl(tvsHandle);
                    m_instances.Add(tvsHandle, _instance);
                }
                return _instance;
            }
        }


        /// <summary>
        /// Every request pushes these two in-values in this order, after its return slot and before
        /// its own arguments; subId is sent as an int.
        /// </summary>
        private void _AddInterfaceProfiling( MarshalHelperProxy helper)
        {
            helper.PushIn(_tvsHandle.profileId);
            helper.PushIn((int)_tvsHandle.subId);
        }

/////////////////////////////////////////////////////// Picture size //////////////////////////////////////////////
        public unsafe int SetPictureSize(PictureSizeType pictureSize, bool save = true)
        { 
            int _nres = -1;
            MarshalHelperProxy pHelper = new MarshalHelperProxy();

            // The return slot holds the address of the local, so Run writes the remote result
            // straight into _nres; the address is only valid while this method runs.
            pHelper.PushOut(new ValueWrapper(&_nres, _nres.GetType()));
            _AddInterfaceProfiling(pHelper);
            pHelper.PushIn(pictureSize);
            pHelper.PushIn(save);
            
            // Sends function code SetPictureSize2 (25) under the method name "SetPictureSize"; on
            // failure -1 is returned whatever _nres holds.
            if (!pHelper.Run(_pTVSConnection, _interfaceName, "SetPictureSize", (short)FunctionCode.SetPictureSize2, false))
            {
                Logger.Error($"Fail: Run(pictureSize={pictureSize}, save={save}) rtn={_nres}");
                return -1;
            }

            Logger.Debug($"Run(pictureSize={pictureSize}, save={save}) returned: rtn={_nres}");
            return _nres;
        }

        public unsafe int GetPictureSize(ref PictureSizeType pictureSize)
        {
            int _nres = -1;
            MarshalHelperProxy pHelper = new MarshalHelperProxy();

            pHelper.PushOut(new ValueWrapper(&_nres, _nres.GetType()));
            _AddInterfaceProfiling(pHelper);
            // Stays P16x9 if the reply carries a zero-length slot for it, because the deserializer
            // leaves the target unwritten when the length is zero.
            PictureSizeType _pictureSize = PictureSizeType.P16x9;
            pHelper.PushOut(new ValueWrapper(&_pictureSize, _pictureSize.GetType()));

            if (!pHelper.Run(_pTVSConnection, _interfaceName, "GetPictureSize", (short)FunctionCode.GetPictureSize2, false))
            {
                Logger.Error($"Fail: Run() rtn={_nres}");
                return -1;
            }

            // The caller's value is only replaced after a successful Run.
            pictureSize = _pictureSize;
            Logger.Debug($"Run() returned: pictureSize={pictureSize}, rtn={_nres}");
            return _nres;
        }

        public unsafe int CheckPictureSize(PictureSizeType pictureSize, ref bool result)
        { 
            int _nres = -1;
            MarshalHelperProxy pHelper = new MarshalHelperProxy();

            pHelper.PushOut(new ValueWrapper(&_nres, _nres.GetType()));
            _AddInterfaceProfiling(pHelper);
            pHelper.PushIn(pictureSize);
            // Pushed after pictureSize, so the reply fills the return code first and then this
            // flag.
            bool _result = false;
            pHelper.PushOut(new ValueWrapper(&_result, _result.GetType()));
            
            if (!pHelper.Run(_pTVSConnection, _interfaceName, "CheckPictureSize", (short)FunctionCode.CheckPictureSize, false))
            {
                Logger.Error($"Fail: Run(pictureSize={pictureSize}) rtn={_nres}");
                return -1;
            }

            result = _result;
            Logger.Debug($"Run(pictureSize={pictureSize}) returned: result={result}, rtn={_nres}");
            return _nres;
        }
    }
}
