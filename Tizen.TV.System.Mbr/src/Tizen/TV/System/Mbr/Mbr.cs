using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Tizen.TV.Security.Privilege;
using Newtonsoft.Json.Linq;

namespace Tizen.TV.System.Mbr
{
    /// <summary>
    /// Cdecl must match the native library's calling convention, or the stack is left unbalanced
    /// when native code calls back. eventData is marshalled as a string, so the callback receives
    /// text.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void MBREventCallBack(IntPtr userData, string eventData);

    /// <summary>
    /// MBR cs-api(ActivityInfo Struct)
    /// (Values of ActivityInfo Struct)
    /// </summary>
    public class ActivityInfo
    {
       /// <summary>
       /// Count of valid entries in activityInfoUnit. GetActivityInfo fills slots 0 to
       /// activityNumber-1, and the remaining slots stay null.
       /// </summary>
       public int activityNumber { get; set; }
       /// <summary>
       /// Fixed at MaxActivityNumber (5) slots. If the service reports more than 5 activities,
       /// GetActivityInfo writes past the end and throws IndexOutOfRangeException.
       /// </summary>
       public ActivityInfoUnit[] activityInfoUnit = new ActivityInfoUnit[(int)MbrActivityIndex.MaxActivityNumber];
    }

    /// <summary>
    /// MBR cs-api(ActivityInfoUnit Struct)
    /// (Values of ActivityInfoUnit Struct)
    /// </summary>
    public class ActivityInfoUnit
    {
        /// <summary>
        /// Set from the "activityindex" key of one "ActivityNum Index" JSON element. Every property
        /// below is filled the same way in JsonStringParse.
        /// </summary>
        public MbrActivityIndex activityIndex { get; set; }
        public MbrActivityMode activityMode { get; set; }
        /// <summary>
        /// Raw integer from the service. It is not mapped to an enum here.
        /// </summary>
        public int videoSource { get; set; }
        public string activityName { get; set; }
        public MbrDeviceType firstDeviceType { get; set; }
        public string firstBrand { get; set; }
        public MbrDeviceType secondDeviceType { get; set; }
        public string secondBrand { get; set; }
        /// <summary>
        /// Kept as a string because the service sends the codeset as JSON text. MaxCodesetNameLen
        /// gives its size on the native side.
        /// </summary>
        public string codesetForFirst { get; set; }
        public string codesetForSecond { get; set; }
        /// <summary>
        /// Raw integer from the service, passed through without interpretation.
        /// </summary>
        public int firstMBRSettingMethod { get; set; }
        public int secondMBRSettingMethod { get; set; }
        /// <summary>
        /// Length 80 (MaxSupportedKeyMapLen). JsonStringParse always writes exactly 80 entries, so
        /// the JSON must hold at least 80 items per map.
        /// </summary>
        public bool[] supportedKeyMapForFirst = new bool[(int)MbrActivityValue.MaxSupportedKeyMapLen];
        public bool[] supportedKeyMapForSecond = new bool[(int)MbrActivityValue.MaxSupportedKeyMapLen];

    }

    /// <summary>
    /// Wraps one Cynara session for the whole process. Every public Mbr entry point asks this class
    /// before it touches the native library.
    /// </summary>
    internal class MbrPrivilegeCheckUtil
    {
        /// <summary>
        /// Created when the type is first used, so a Cynara failure surfaces as a
        /// TypeInitializationException on the first call to any Mbr API. That type then stays
        /// unusable for the rest of the process.
        /// </summary>
        private static MbrPrivilegeCheckUtil privUtil = new MbrPrivilegeCheckUtil();
        private string smackLabel;
        private string uid;
        private string clientSession;
        private string privilege;

        /// <summary>
        /// Cynara must be initialised before GetUid and CynaraCheck can be used.
        /// </summary>
        internal MbrPrivilegeCheckUtil()
        {
            int retCynara = Cynara.CynaraInitialize(false);

            // If initialisation fails, the constructor throws instead of leaving an object whose
            // checks would run against an uninitialised Cynara.
            if (retCynara != 0)
            {
                Tizen.Log.Info("cs_mbr", "Cynara Initialiaze Fail");
                throw new Exception("Cynara Initialization Fail");
            }
            Tizen.Log.Info("cs_mbr", "Initialiaze Success");

            // Reads the process's own security label, which Cynara uses as the client identity. A
            // trailing newline or NUL in the file is kept as part of the string.
            smackLabel = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();
            // Empty session string, so the check is not tied to a particular session.
            clientSession = "";
            privilege = "http://tizen.org/privilege/internal/default/platform";
        }

        /// <summary>
        /// Runs only when the static instance is finalised, which is normally at process shutdown.
        /// That ends the Cynara session.
        /// </summary>
        ~MbrPrivilegeCheckUtil()
        {
            Cynara.CynaraFinish();
        }

        /// <summary>
        /// Only a Cynara result of 2 counts as allowed. Any other code, error codes included, is
        /// treated as denied.
        /// </summary>
        public bool IsAllowed()
        {
            int retCynara = Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege);

            if (retCynara == 2)
            {
                Tizen.Log.Info("cs_mbr", "Cynara Check Success");
                return true;
            }
            else
            {
                Tizen.Log.Info("cs_mbr", "Cynara Check Fail");
                return false;
            }
        }
        /// <summary>
        /// Every call goes through the single shared instance, so all checks use the label and uid
        /// captured once at startup.
        /// </summary>
        public static bool IsAllowedStatic()
        {
            return privUtil.IsAllowed();
        }
    }

    /// <summary>
    /// MBR cs-api for MBR Handling
    /// </summary>
    public class Mbr
    {
        /// <summary>
        /// Keeps a reference to the last registered delegate so the garbage collector does not
        /// collect it while native code still holds the function pointer. Every registered
        /// delegate is also kept in registeredCallbacks until it is unregistered, so earlier ones
        /// stay rooted.
        /// </summary>
        private static MBREventCallBack myCallback;
        private static readonly List<MBREventCallBack> registeredCallbacks = new List<MBREventCallBack>();

        /// <summary>
        /// Constructor for Mbr
        /// </summary>
        public Mbr()
        {
            // An instance offers no methods beyond the static API. Constructing one only fails
            // fast when the privilege is missing.
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
        }

        /// <summary>
        /// This is to get current Activity Index
        /// </summary>
        /// <returns>
        /// The current Activity Index
        /// </returns>
        public static MbrActivityIndex GetActivityIndex()
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Tizen.Log.Info("cs_mbr", "Enter MbrGetActivityIndex!!");
            // The native enum value is returned unchecked. It may be InvalidActivityIndex (-2) or
            // a number outside the enum.
            MbrActivityIndex ret = Interop.Mbr.mbr_get_activity_index();
            Tizen.Log.Info("cs_mbr", "GetActivityIndex Called!! retValue: " + ret);
            return ret;
        }

        /// <summary>
        /// This is to get current information about multi activity
        /// </summary>
        public static void GetActivityInfo(out ActivityInfo activityInfoRet)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Tizen.Log.Info("cs_mbr", "Enter GetActivityInfo!!");
            // The native call returns an ANSI JSON string that this method must free.
            IntPtr ret = Interop.Mbr.CS_mbr_get_activity_info();

            // A null pointer means the service returned nothing. This is raised as
            // NullReferenceException instead of returning an empty ActivityInfo.
            if (ret == IntPtr.Zero)
            {
                Tizen.Log.Info("cs_mbr", "GetActivityInfo Return Null!!");
                throw new NullReferenceException("Return Null");
            }

            ActivityInfo ActivityInfoRetTemp = new ActivityInfo();
            // The same buffer is parsed again once per activity by JsonStringParse, so it must
            // stay allocated until the loop finishes.
            String tempString = Marshal.PtrToStringAnsi(ret);
            JObject AnwserJson = JObject.Parse(tempString);

            // The top-level "Activity Number" sets how many array elements are read. With 0, every
            // unit stays null.
            int activityNum = (int)AnwserJson["Activity Number"];
            Tizen.Log.Info("cs_mbr", "activityNum:: " + activityNum);
            ActivityInfoRetTemp.activityNumber = activityNum;

            // If the loop throws (bad JSON, index above 4), FreeHGlobal is skipped and the native
            // buffer leaks.
            for (int i = 0; i < activityNum; i++)
            {
                JsonStringParse(ret, i, out ActivityInfoRetTemp.activityInfoUnit[i]);
            }

            // Freed with FreeHGlobal, so the native side must allocate this buffer with a
            // compatible allocator.
            Marshal.FreeHGlobal(ret);

            activityInfoRet = ActivityInfoRetTemp;
        }

        /// <summary>
        /// This is to get information about current Activity Index
        /// </summary>
        public static void GetCurrentActivityInfo(out ActivityInfoUnit activityInfoRet)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

          Tizen.Log.Info("cs_mbr", "Call GetCurrentActivityInfo!!");
          // Same ownership contract as GetActivityInfo: the returned buffer is freed here after
          // parsing.
          IntPtr ret = Interop.Mbr.CS_mbr_get_current_activity_info();
         
          if ( ret == IntPtr.Zero )
          {
                Tizen.Log.Info("cs_mbr", "GetCurrentActivityInfo Return Null!!");
                throw new NullReferenceException("Return Null");
          }

            Tizen.Log.Info("cs_mbr", "Return Something!!");
            // The JSON holds a single activity, so element 0 of "ActivityNum Index" is read.
            JsonStringParse(ret, 0, out activityInfoRet);

            Marshal.FreeHGlobal(ret);
        }

        /// <summary>
        /// This is to get information about Activity according to Source Index
        /// </summary>
        /// <param name="sourceType">
        /// SourceType
        /// </param>
        public static void GetActivityInfoBySource(int sourceType, out ActivityInfoUnit activityInfoRet)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Tizen.Log.Info("cs_mbr", "Call GetActivityInfoBySource!!");
            IntPtr ret = Interop.Mbr.CS_mbr_get_activity_info_by_source(sourceType);

            if (ret == IntPtr.Zero)
            {
                Tizen.Log.Info("cs_mbr", "GetActivityInfoBySource Return Null!!");
                throw new NullReferenceException("Return Null");
            }

            JsonStringParse(ret, 0, out activityInfoRet);

            Marshal.FreeHGlobal(ret);

            // Logged after the free, which is fine because activityInfoRet already holds managed
            // copies of the strings.
            Tizen.Log.Info("cs_mbr", "Activity FirstBrand is " + activityInfoRet.firstBrand);
        }

        /// <summary>
        /// This is to get information about Activitiy according to current activity for STB
        /// </summary>
        /// <param name="sourceType">
        /// SourceType
        /// </param>
        public static void GetActivityInfoBySourceForStb(int sourceType, out ActivityInfoUnit activityInfoRet)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Tizen.Log.Info("cs_mbr", "Call GetActivityInfoBySourceForStb!!");
            // The returned buffer is freed by this method.
            IntPtr ret = Interop.Mbr.CS_mbr_get_activity_info_by_source_for_stb(sourceType);

            if (ret == IntPtr.Zero)
            {
                Tizen.Log.Info("cs_mbr", "GetActivityInfoBySourceForStb Return Null!!");
                throw new NullReferenceException("Return Null");
            }

            JsonStringParse(ret, 0, out activityInfoRet);

            Marshal.FreeHGlobal(ret);
        }

        /// <summary>
        /// This is to get information about last available Activity
        /// </summary>
        public static void GetActivityInfoForLastStb( out ActivityInfoUnit activityInfoRet)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Tizen.Log.Info("cs_mbr", "Call GetActivityInfoForLastStb!!");
            // Takes no source type; the service decides which activity it returns.
            IntPtr ret = Interop.Mbr.CS_mbr_get_activity_info_for_last_stb();

            if (ret == IntPtr.Zero)
            {
                Tizen.Log.Info("cs_mbr", "GetActivityInfoForLastStb Return Null!!");
                throw new NullReferenceException("Return Null");
            }

            JsonStringParse(ret, 0, out activityInfoRet);

            Marshal.FreeHGlobal(ret);
        }

        /// <summary>
        /// Parses the whole buffer on every call and reads element activityInfoIndex. Callers keep
        /// ownership of ret and free it afterwards. A missing key makes the int and bool casts
        /// throw, while missing string keys become null.
        /// </summary>
        private static void JsonStringParse(IntPtr ret, int activityInfoIndex, out ActivityInfoUnit activityInfoRet)
        {
            // Repeats the privilege check even though every caller has already passed it.
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Tizen.Log.Info("cs_mbr", "JsonStringParse String Start");

            String tempString = Marshal.PtrToStringAnsi(ret);
            JObject AnwserJson = JObject.Parse(tempString);
            ActivityInfoUnit ActivityInfoRetTemp = new ActivityInfoUnit();

            // Set Activity Index
            ActivityInfoRetTemp.activityIndex = (MbrActivityIndex)((int)AnwserJson["ActivityNum Index"][activityInfoIndex]["activityindex"]);
            // Set Activity Mode
            ActivityInfoRetTemp.activityMode = (MbrActivityMode)((int)AnwserJson["ActivityNum Index"][activityInfoIndex]["ActivityMode"]);
            // Set VideoSource
            ActivityInfoRetTemp.videoSource = (int)AnwserJson["ActivityNum Index"][activityInfoIndex]["VideoSource"];
            // Set First Device Type
            ActivityInfoRetTemp.firstDeviceType = (MbrDeviceType)((int)AnwserJson["ActivityNum Index"][activityInfoIndex]["First Device Type"]);
            // Set Second Device Type
            ActivityInfoRetTemp.secondDeviceType = (MbrDeviceType)((int)AnwserJson["ActivityNum Index"][activityInfoIndex]["Second Device Type"]);
            // Set First MBR Setting Method
            ActivityInfoRetTemp.firstMBRSettingMethod = (int)AnwserJson["ActivityNum Index"][activityInfoIndex]["First MBR Setting Method"];
            // Set Second MBR Setting Method
            ActivityInfoRetTemp.secondMBRSettingMethod = (int)AnwserJson["ActivityNum Index"][activityInfoIndex]["Second MBR Setting Method"];
            // Set Activity Name
            ActivityInfoRetTemp.activityName = (string)AnwserJson["ActivityNum Index"][activityInfoIndex]["Activity Name"];
            // First Set Brand
            ActivityInfoRetTemp.firstBrand = (string)AnwserJson["ActivityNum Index"][activityInfoIndex]["First Brand"];
            // Second Set Brand
            ActivityInfoRetTemp.secondBrand = (string)AnwserJson["ActivityNum Index"][activityInfoIndex]["Second Brand"];
            // First Set Codeset
            ActivityInfoRetTemp.codesetForFirst = (string)AnwserJson["ActivityNum Index"][activityInfoIndex]["Codeset For First"];
            // Second Set Codeset
            ActivityInfoRetTemp.codesetForSecond = (string)AnwserJson["ActivityNum Index"][activityInfoIndex]["Codeset For Second"];

            // Supported Key Map Set
            for (int i = 0; i < 80; i++)
            {
                ActivityInfoRetTemp.supportedKeyMapForFirst[i] = (bool)AnwserJson["ActivityNum Index"][activityInfoIndex]["Supported Key Map For First Index"][i]["Supported Key Map For First"];
                ActivityInfoRetTemp.supportedKeyMapForSecond[i] = (bool)AnwserJson["ActivityNum Index"][activityInfoIndex]["Supported Key Map For Second Index"][i]["Supported Key Map For Second"];
            }

            // Assigned only after every field parsed successfully, so the caller never receives a
            // partly filled unit.
            activityInfoRet = ActivityInfoRetTemp;
        }

        /// <summary>
        /// Check for MBR support
        /// </summary>
        /// <returns>
        /// Success : TRUE
        /// Invalid : FALSE
        /// </returns>
        public static bool IsSupported()
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            // Works only after the privilege check. Without the privilege this throws instead of
            // returning false.
            bool ret = Interop.Mbr.mbr_is_supported();
            Tizen.Log.Info("cs_mbr", "IsSupported Called!! retValue: " + ret);
            return ret;
        }

        /// <summary>
        /// This is to send Channel number to MBR Service
        /// </summary>
        /// <param name="major">
        /// The major channel number
        /// </param>
        /// <param name="minor">
        /// The minor channel number
        /// </param>
        public static void SendChannelNumber(int major, int minor)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            // A false result from the service becomes an InvalidOperationException. No error code
            // is passed through.
            bool ret = Interop.Mbr.mbr_send_channel_number(major, minor);
            Tizen.Log.Info("cs_mbr", "SendChannelNumber Called!! retValue: " + ret);

            if (!ret)
            {
                Tizen.Log.Info("cs_mbr", "SendChannelNumber Fail!!");
                throw new InvalidOperationException("SendChannelNumber Fail!!");
            }
        }

        /// <summary>
        /// This is to send Channel number and originate Source Type to MBR Service
        /// </summary>
        /// <param name="major">
        /// The major channel number
        /// </param>
        /// <param name="minor">
        /// The minor channel number
        /// </param>
        /// <param name="sourceType">
        /// Source Type
        /// </param>
        public static void SendChannelNumberWithSourceType(int major, int minor, int sourceType)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            bool ret = Interop.Mbr.mbr_send_channel_number_with_source_type(major, minor, sourceType);
            Tizen.Log.Info("cs_mbr", "SendChannelNumberWithSourceType Called!! retValue: " + ret);

            if (!ret)
            {
                Tizen.Log.Info("cs_mbr", "SendChannelNumberWithSourceType Fail!!");
                throw new InvalidOperationException("SendChannelNumberWithSourceType Fail!!");
            }
        }

        /// <summary>
        /// This is to send Key value to MBR Service
        /// </summary>
        /// <param name="keyIndex">
        /// The key index
        /// </param>
        /// <param name="deviceType">
        /// The device Type of Key event
        /// </param>
        /// <param name="fromIR">
        /// Signal type, application or remotecon
        /// </param>
        public static void SendKeyIndex(MbrKeyIndex keyIndex, MbrDeviceType deviceType, bool fromIR)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            // fromIR tells the service whether the key came from the IR remote or from an
            // application.
            bool ret = Interop.Mbr.mbr_send_key_index(keyIndex, deviceType, fromIR);
            Tizen.Log.Info("cs_mbr", "SendKeyIndex Called!! retValue: " + ret);

            if (!ret)
            {
                Tizen.Log.Info("cs_mbr", "SendKeyIndex Fail!!");
                throw new InvalidOperationException("SendKeyIndex Fail!!");
            }
        }

        /// <summary>
        /// This is to change Activity Mode to MBR Service
        /// </summary>
        /// <param name="index">
        /// The Activity Index what user wants change
        /// </param>
        public static void SetActivityIndex(MbrActivityIndex index)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            // The native bool result is ignored here, so a rejected index fails silently.
            Interop.Mbr.mbr_set_activity_index(index);
            Tizen.Log.Info("cs_mbr", "SetActivityIndex Called!!!!");
        }

        /// <summary>
        /// This is to check whether Platform(MBR) supports the Key or not
        /// </summary>
        /// <param name="keyCode">
        /// KeyCode that want to check
        /// </param>
        /// <returns>
        /// Success : Return true
        /// Failure : Return false
        /// </returns>
        public static bool IsSupportedKeycode(int keyCode)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            bool ret = Interop.Mbr.mbr_is_supported_keycode(keyCode);
            Tizen.Log.Info("cs_mbr", "SetActivityIndex Called!!!! retValue:: " + ret);
            return ret;
        }

        /// <summary>
        /// This is to register MBR Event Callback
        /// </summary>
        /// <param name="callback">
        /// MBR Event EventCallBack
        /// </param>
        /// <param name="userData">
        /// userData
        /// </param>
        /// <param name="receiveType">
        /// Type of Data that want to receive
        /// </param>
        public static void RegisterEventCallback(MBREventCallBack callback, IntPtr userData, ReceiveType receiveType)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            Tizen.Log.Info("cs_mbr", "RegisterEventCallback Called!!!!");

            // Checked before myCallback is overwritten, so a null argument keeps the previously
            // rooted delegate.
            if ( callback == null )
            {
                Tizen.Log.Info("cs_mbr", "callBack is null!!");
                throw new ArgumentNullException("Input value is Null");
            }

            lock (registeredCallbacks)
            {
                registeredCallbacks.Add(callback);
            }
            myCallback = callback;

            // myCallback is passed, not callback, so the delegate the native side holds is the one
            // rooted in the static field.
            bool ret = Interop.Mbr.CS_mbr_register_event_callback(myCallback, userData, receiveType);
            if (!ret)
            {
                Tizen.Log.Info("cs_mbr", "RegisterEventCallback Fail!!");
                throw new InvalidOperationException("RegisterEventCallback Fail!!");
            }
        }

        /// <summary>
        /// This is to unregister MBR Event Callback
        /// </summary>
        /// <param name="callback">
        /// MBR Event CallBack
        /// </param>
        /// <param name="userData">
        /// userData
        /// </param>
        public static void UnregisterEventCallback(MBREventCallBack callback, IntPtr userData)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Tizen.Log.Info("cs_mbr", "UnregisterEventCallback Called!!!!");

            if (callback == null)
            {
                Tizen.Log.Info("cs_mbr", "callBack is null!!");
                throw new ArgumentNullException("Input value is Null");
            }

            // myCallback is not cleared after unregistering, so the delegate stays referenced.
            bool ret = Interop.Mbr.CS_mbr_unregister_event_callback(callback, userData);
            if (!ret)
            {
                Tizen.Log.Info("cs_mbr", "UnregisterEventCallback Fail!!");
                throw new InvalidOperationException("UnregisterEventCallback Fail!!");
            }

            lock (registeredCallbacks)
            {
                registeredCallbacks.Remove(callback);
            }
        }

        /// <summary>
        /// This is to syncronize MBR Data with Current source type
        /// </summary>
        /// <param name="nSourceType">
        /// Source Type
        /// </param>
        public static void Powersync(int nSourceType)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            // Returns no status, so there is nothing to check after the call.
            Interop.Mbr.mbr_powersync(nSourceType);
            Tizen.Log.Info("cs_mbr", "mbr_powersync Called!! nSourceType: " + nSourceType);
        }

        /// <summary>
        /// This is to be Setting for UnitTest
        /// </summary>
        /// <param name="deviceType">
        /// Mbr Device Type
        /// </param>
        /// <param name="sourceType">
        /// Source Type
        /// </param>
        public static void SettingForUT(MbrDeviceType deviceType, int sourceType)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Tizen.Log.Info("cs_mbr", "SettingForUT Called!!!! start");
            // Sets the service's unit-test state for the given device and source type.
            Interop.Mbr.CS_mbr_unit_test_init(deviceType, sourceType);
        }
    }
}
