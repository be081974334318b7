using System;
using System.IO;
using Tizen.TV.Security.Privilege;
using Tizen.TV.System.Avoc.LibavocEnum;

namespace Tizen.TV.System.Avoc
{
    /// <summary>
    /// The AvocBd class provides a set of functions for accessing and modifying BD-specific video,
    /// audio, HDMI, and external device functionality.
    /// </summary>
    /// <since_tizen> 4</since_tizen>
    public class AvocBd
    {
        /// <summary>
        /// The one privilege every public call in this class checks before it reaches the native
        /// library.
        /// </summary>
        private static string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";

        /// <summary>
        /// Gets the picture mode.
        /// </summary>
        /// <param name="type">The current picture mode.</param>
        /// <returns>AVOC_ERROR_NONE or Other errors</returns>
        /// <since_tizen> 4</since_tizen>
        public static AvocErrore AvocAvVideoGetPictureMode(out Tizen.TV.System.Avoc.LibavocBdEnum.AvocAvVideoPictureModee type)
        {
            // A denied check throws instead of returning an error code, so callers must handle
            // MethodAccessException as well as AvocErrore results.
            if (PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }

            // The out enum is filled directly by the native call. If the call fails, its value is
            // whatever the native side left there.
            var ret = (AvocErrore)
                Interop.AvocBd.avoc_av_video_get_picture_mode(out type);
            return ret;
        }

        /// <summary>
        /// Sets the picture mode.
        /// </summary>
        /// <param name="type">The picture mode to set.</param>
        /// <returns>AVOC_ERROR_NONE or Other errors</returns>
        /// <since_tizen> 4</since_tizen>
        public static AvocErrore AvocAvVideoSetPictureMode(Tizen.TV.System.Avoc.LibavocBdEnum.AvocAvVideoPictureModee type)
        {
            if (PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }

            // The public value is cast by number to the native enum, so it depends on the two
            // declarations keeping the same order. Values outside the enum, such as Max or a cast
            // int, are passed on as they are.
            Avoc.LibavocBdEnum.AvocAvVideoPictureModee inparam1 = type;

            var ret = (AvocErrore)
                Interop.AvocBd.avoc_av_video_set_picture_mode(
                (Tizen.TV.System.Avoc.LibavocBdOriginEnum.avoc_av_video_picture_mode_e)inparam1);
            return ret;
        }

        /// <summary>
        /// Gets the audio digital output format.
        /// </summary>
        /// <param name="type">The digital output mode.</param>
        /// <returns>AVOC_ERROR_NONE or Other errors</returns>
        /// <since_tizen> 4</since_tizen>
        public static AvocErrore AvocAvAudioGetDigitalOutput(out Tizen.TV.System.Avoc.LibavocBdEnum.AvocAvAudioDigitalOutpute type)
        {
            if (PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }

            var ret = (AvocErrore)
                Interop.AvocBd.avoc_av_audio_get_digital_output(out type);
            return ret;
        }

        /// <summary>
        /// Sets the audio digital output format.
        /// </summary>
        /// <param name="type">The digital output mode.</param>
        /// <returns>AVOC_ERROR_NONE or Other errors</returns>
        /// <since_tizen> 4</since_tizen>
        public static AvocErrore AvocAvAudioSetDigitalOutput(Tizen.TV.System.Avoc.LibavocBdEnum.AvocAvAudioDigitalOutpute type)
        {
            if (PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }

            Avoc.LibavocBdEnum.AvocAvAudioDigitalOutpute inparam1 = type;

            var ret = (AvocErrore)
                Interop.AvocBd.avoc_av_audio_set_digital_output(
                (Tizen.TV.System.Avoc.LibavocBdOriginEnum.avoc_av_audio_digital_output_e)inparam1);
            return ret;
        }

        /// <summary>
        /// Gets the A/V Sync delay.
        /// </summary>
        /// <param name="delay">The a/v sync delay.</param>
        /// <returns>AVOC_ERROR_NONE or Other errors</returns>
        /// <since_tizen> 4</since_tizen>
        public static AvocErrore AvocAvAudioGetAvSyncDelay(out int delay)
        {
            if (PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }

            // The delay is passed through as a raw int. This wrapper gives it no range check and
            // no unit.
            var ret = (AvocErrore)
                Interop.AvocBd.avoc_av_audio_get_av_sync_delay(out delay);
            return ret;
        }

        /// <summary>
        /// Sets the A/V Sync delay.
        /// </summary>
        /// <param name="delay">The a/v sync delay.</param>
        /// <returns>AVOC_ERROR_NONE or Other errors</returns>
        /// <since_tizen> 4</since_tizen>
        public static AvocErrore AvocAvAudioSetAvSyncDelay(int delay)
        {
            if (PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }

            // Negative or large delays reach the native call unchanged, and any rejection comes
            // back only as the returned code.
            var ret = (AvocErrore)
                Interop.AvocBd.avoc_av_audio_set_av_sync_delay(delay);
            return ret;
        }

        /// <summary>
        /// Gets the dual HDMI audio out mode.
        /// </summary>
        /// <param name="type">The dual HDMI audio out mode.</param>
        /// <returns>AVOC_ERROR_NONE or Other errors</returns>
        /// <since_tizen> 4</since_tizen>
        public static AvocErrore AvocAvAudioGetDualHdmiAudioOutMode(out Tizen.TV.System.Avoc.LibavocBdEnum.AvocAvAudioDualHdmiAudioOute type)
        {
            if (PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }

            var ret = (AvocErrore)
                Interop.AvocBd.avoc_av_audio_get_dual_hdmi_audio_out_mode(out type);
            return ret;
        }

        /// <summary>
        /// Sets the dual HDMI audio out mode.
        /// </summary>
        /// <param name="type">The dual HDMI audio out mode.</param>
        /// <returns>AVOC_ERROR_NONE or Other errors</returns>
        /// <since_tizen> 4</since_tizen>
        public static AvocErrore AvocAvAudioSetDualHdmiAudioOutMode(Tizen.TV.System.Avoc.LibavocBdEnum.AvocAvAudioDualHdmiAudioOute type)
        {
            if (PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }

            Avoc.LibavocBdEnum.AvocAvAudioDualHdmiAudioOute inparam1 = type;
 
            var ret = (AvocErrore)
                Interop.AvocBd.avoc_av_audio_set_dual_hdmi_audio_out_mode(
                (Tizen.TV.System.Avoc.LibavocBdOriginEnum.avoc_av_audio_dual_hdmi_audio_out_e)inparam1);
            return ret;
        }

        /// <summary>
        /// Converts the graphic to HDR in a specific DRM format.
        /// </summary>
        /// <param name="on">If <c>true</c>, conversion is turned on. If <c>false</c>, conversion is turned off.</param>
        /// <returns>AVOC_ERROR_NONE or Other errors</returns>
        /// <since_tizen> 4</since_tizen>
        public static AvocErrore AvocAvHdmiConvertGraphicToHdr(bool on)
        {
            if (PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }

            // Turning the conversion off is the same call with false. There is no separate disable
            // method.
            bool inparam1 = on;

            var ret = (AvocErrore)
                Interop.AvocBd.avoc_av_hdmi_convert_graphic_to_hdr(inparam1);
            return ret;
        }

        /// <summary>
        /// Gets the Eden UI support information from the extended EDID.
        /// </summary>
        /// <param name="port">The HDMI OUTPUT TYPE.</param>
        /// <param name="info">Info. bit operation. Currently, only the MSB is used, which indicates Eden UI support.</param>
        /// <returns>AVOC_ERROR_NONE or Other errors</returns>
        /// <since_tizen> 4</since_tizen>
        public static AvocErrore AvocAvHdmiGetSinkEdenUiSupported(Tizen.TV.System.Avoc.LibavocBdEnum.AvocAvHdmiOutPorte port, out int info)
        {
            if (PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }

            Avoc.LibavocBdEnum.AvocAvHdmiOutPorte inparam1 = port;

            // Only the MSB of info is meaningful, so callers should test that bit rather than
            // compare the whole value.
            var ret = (AvocErrore)
                Interop.AvocBd.avoc_av_hdmi_get_sink_eden_ui_supported(
                (Tizen.TV.System.Avoc.LibavocBdOriginEnum.avoc_av_hdmi_out_port_e)inparam1, out info);
            return ret;
        }

        /// <summary>
        /// Gets the current HDR mode.
        /// </summary>
        /// <param name="mode">The current HDR mode.</param>
        /// <returns>AVOC_ERROR_NONE or Other errors</returns>
        /// <since_tizen> 4</since_tizen>
        public static AvocErrore AvocAvVideoGetHdrMode(out int mode)
        {
            if (PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }

            // The port is fixed to Baseout, so this reports the HDR mode of the base output only.
            // The result comes back as a raw int, which callers can compare with the
            // AvocAvVideoHdrModee values.
            int inparam1 = (int)Avoc.LibavocBdEnum.AvocAvHdmiOutPorte.AvocAvHdmiBaseout;

            var ret = (AvocErrore)
                Interop.AvocBd.avoc_av_hdmi_current_hdr_mode(
                (Tizen.TV.System.Avoc.LibavocBdOriginEnum.avoc_av_hdmi_out_port_e)inparam1, out mode);
            return ret;
        }

        /// <summary>
        /// Sets the HDR mode.
        /// </summary>
        /// <param name="mode">The HDR mode.</param>
        /// <returns>AVOC_ERROR_NONE or Other errors</returns>
        /// <since_tizen> 4</since_tizen>
        public static AvocErrore AvocAvVideoSetHdrMode(Tizen.TV.System.Avoc.LibavocBdEnum.AvocAvVideoHdrModee mode)
        {
            if (PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }

            Avoc.LibavocBdEnum.AvocAvVideoHdrModee inparam1 = mode;

            // Because BdmvHdr and HdrOn share a value, the native side receives the same mode for
            // either of them.
            var ret = (AvocErrore)
                Interop.AvocBd.avoc_av_video_set_hdr_mode(
                (Tizen.TV.System.Avoc.LibavocBdOriginEnum.avoc_av_video_hdr_mode_e)inparam1);
            return ret;
        }

        /// <summary>
        /// Gets the HDR OSD overlay.
        /// </summary>
        /// <param name="mode">HDR OSD. If <c>true</c>, HDR OSD overlay is on. If <c>false</c>, HDR OSD overlay is off.</param>
        /// <returns>AVOC_ERROR_NONE or Other errors</returns>
        /// <since_tizen> 4</since_tizen>
        public static AvocErrore AvocAvHdmiGetHdrOsdOverlay(out Tizen.TV.System.Avoc.LibavocBdEnum.AvocAvHdmiHdrOsdOverlaye mode)
        {
            if (PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }

            var ret = (AvocErrore)
                Interop.AvocBd.avoc_av_hdmi_get_hdr_osd_overlay(out mode);
            return ret;
        }

        /// <summary>
        /// Sets the HDR OSD overlay.
        /// </summary>
        /// <param name="mode">HDR OSD. If <c>true</c>, HDR OSD overlay is on. If <c>false</c>, HDR OSD overlay is off.</param>
        /// <returns>AVOC_ERROR_NONE or Other errors</returns>
        /// <since_tizen> 4</since_tizen>
        public static AvocErrore AvocAvHdmiSetHdrOsdOverlay(Tizen.TV.System.Avoc.LibavocBdEnum.AvocAvHdmiHdrOsdOverlaye mode)
        {
            if (PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }

            Avoc.LibavocBdEnum.AvocAvHdmiHdrOsdOverlaye inparam1 = mode;

            var ret = (AvocErrore)
                Interop.AvocBd.avoc_av_hdmi_set_hdr_osd_overlay(
                (Tizen.TV.System.Avoc.LibavocBdOriginEnum.avoc_av_hdmi_hdr_osd_overlay_e)inparam1);
            return ret;
        }

        /// <summary>
        /// Recovers the HDMI resolution to the saved resolution.
        /// </summary>
        /// <returns>AVOC_ERROR_NONE or Other errors</returns>
        /// <since_tizen> 4</since_tizen>
        public static AvocErrore AvocAvVideoNoticeRecoveringResolution()
        {
            if (PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }

            // This takes no arguments. The native side restores the resolution it saved earlier.
            var ret = (AvocErrore)
                Interop.AvocBd.avoc_av_video_notice_recovering_resolution();
            return ret;
        }

        /// <summary>
        /// Sets the type of graphic HDR conversion.
        /// </summary>
        /// <param name="mode">The graphic conversion mode</param>
        /// <returns>AVOC_ERROR_NONE or Other errors</returns>
        /// <since_tizen> 4</since_tizen>
        public static AvocErrore AvocAvVideoSetGraphicHdrConversionType(Tizen.TV.System.Avoc.LibavocBdEnum.AvocAvGraphicHdrConversionTypee mode)
        {
            if (PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }

            Avoc.LibavocBdEnum.AvocAvGraphicHdrConversionTypee inparam1 = mode;

            var ret = (AvocErrore)
                Interop.AvocBd.avoc_av_video_set_graphic_hdr_conversion_type(
                (Tizen.TV.System.Avoc.LibavocBdOriginEnum.avoc_av_graphic_hdr_conversion_type_e)inparam1);
            return ret;
        }

        /// <summary>
        /// A single static instance holds the process's SMACK label and uid, which are read once
        /// and reused for every check.
        /// </summary>
        internal class PrivilegeUtil
        {
            string smackLabel;
            string uid;
            string clientSession;
            internal PrivilegeUtil()
            {
                // If initialization fails, the constructor throws IOException. Because this runs
                // from the static field initializer, the first IsAllowedStatic call then fails
                // with TypeInitializationException, and so does every later call in the process.
                int ret = Cynara.CynaraInitialize(false);
                if ( ret == (int)eCynaraReturnType.CYNARA_API_SUCCESS)
                {
                    // This reads the process's own security label, which is used as the client
                    // identity in each Cynara check.
                    smackLabel = global::System.IO.File.ReadAllText("/proc/self/attr/current");
                    uid = Cynara.GetUid();
                    // An empty session is passed on every check. The same label, uid and session
                    // are used for the life of the process.
                    clientSession = "";
                }
                else
                {
                    throw new global::System.IO.IOException("Cynara initialization failed");
                }
            }

            ~PrivilegeUtil()
            {
                // Cynara is released only when the garbage collector finalizes the object. Since a
                // static field holds it, in practice that happens at process shutdown.
                Cynara.CynaraFinish();
            }

            /// <summary>
            /// Static initialization runs once, before the first IsAllowedStatic call. It is lazy
            /// and thread-safe under the runtime's type-initialization rules.
            /// </summary>
            static PrivilegeUtil privUtil= new PrivilegeUtil();
            public bool IsAllowed(string privilegeName)
            {
                // Only an explicit Allow result counts as granted. Deny, errors and any other
                // result all return false.
                if ((int)eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED ==
                    Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName))
                    return true;
                else
                    return false;
            }

            public static bool IsAllowedStatic(string privilegeName)
            {
                return privUtil.IsAllowed(privilegeName);
            }
        }
    }
}
