/*
 * Wraps native queries about recorded files and PVR support in a lazily created instance guarded
 * by the platform privilege check. The file queries forward the path unchanged. Each method
 * returns the native int status. The yes-or-no ones turn the native uint into a bool, where only 1
 * means true.
 */
using System;
using Tizen.TV.Broadcast.Pvr.Types;
using Tizen.TV.Broadcast.Pvr;

namespace Tizen.TV.Broadcast.Pvr
{
    public class UtilAPI
    {
        private static UtilAPI instance = null;
        private static object looker = new object();

        private UtilAPI()
        {
            if (!PrivilegeChecker.IsAllowed("http://tizen.org/privilege/internal/default/platform"))
            {
                throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
            }
        }
        /// <summary>
        /// Uses the same double-checked creation as the other API classes; a failed privilege check
        /// throws and leaves instance null.
        /// </summary>
        public static UtilAPI GetInstance()
        {
            if (instance == null)
            {
                lock (looker)
                {
                    if (instance == null)
                    {
                        instance = new UtilAPI();
                        return instance;
                    }
                }
            }
            return instance;
        }

        public int GetPvrFileInfo(string filePath, ref PvrFileInfo pvrInfo)
        {
            return PvrServiceCTypeAPI.svc_pvr_get_pvr_file_info(filePath, ref pvrInfo);
        }

        /// <summary>
        /// result carries the native answer separately from ret, so a call can succeed with result
        /// false; temp starts at 0, which gives false if it stays unwritten.
        /// </summary>
        public int DeleteRecordFile(string filePath, ref bool result)
        {
            uint temp = 0;
            int ret = PvrServiceCTypeAPI.svc_pvr_delete_record_file(filePath, ref temp);
            result = (temp == 1) ? true : false;
            return ret;
        }

        public int IsFileRecordedLocal(string filePath, ref bool result)
        {
            uint temp = 0;
            int ret = PvrServiceCTypeAPI.svc_pvr_is_file_recorded_local(filePath, ref temp);
            result = (temp == 1) ? true : false;
            return ret;
        }

        public int IsRecordingFile(string filePath, ref bool result)
        {
            uint temp = 0;
            int ret = PvrServiceCTypeAPI.svc_pvr_is_recording_file(filePath, ref temp);
            result = (temp == 1) ? true : false;
            return ret;
        }

        /// <summary>
        /// Only a native 1 means PVR is supported; 0 or any other value, including a value left
        /// unwritten, gives false.
        /// </summary>
        public int IsSupportPvr(ref bool result)
        {
            uint temp = 0;
            int ret = PvrServiceCTypeAPI.svc_pvr_is_support_pvr(ref temp);
            result = temp == 1 ? true : false;
            return ret;
        }

        public int GetSystemRecordNum(ref int count)
        {
            return PvrServiceCTypeAPI.svc_pvr_get_system_record_num(ref count);
        }

        /// <summary>
        /// Uses the same conversion but writes it to limitFile: 1 gives true and anything else
        /// gives false.
        /// </summary>
        public int IsThisWholeFileExceededRetentionLimit(string fileName, ref bool limitFile)
        {
            uint temp = 0;
            int ret = PvrServiceCTypeAPI.svc_pvr_is_this_whole_file_exceeded_retention_limit(fileName, ref temp);
            limitFile = (temp == 1) ? true : false;
            return ret;
        }


        /// <summary>
        /// The answer concerns the thumbnail at position within fileName; as in the other queries,
        /// only a native 1 sets result to true.
        /// </summary>
        public int IsThumbnailValid(string fileName, int position, ref bool result)
        {
            uint temp = 0;
            int ret = PvrServiceCTypeAPI.svc_pvr_is_thumbnail_valid(fileName, position, ref temp);
            result = (temp == 1) ? true : false;
            return ret;
        }

    }
}
