/*
 * Holds one broadcast reminder record in public fields and converts it to and from a flat JSON
 * object whose keys match the field names. The notification members (appID, cue, description and
 * the rest) sit at that same top level rather than in a nested object. An instance starts either
 * from Initialise, which fills sentinel values, or from FromJson, which needs nearly every key;
 * ToJson writes the same key set, so FromJson can read its output back. Set copies only the
 * service-location fields from a ReminderAPIConnection reply, and VectorFromJson builds a list
 * from an "Items" array. Parse failures are caught and logged, not thrown.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tizen.TV.Broadcast.Reminder
{
    /// <summary>
    /// The CRemindInfo class provides information for one reminder item.
    /// </summary>
    public class CRemindInfo
    {
        /// <summary>
        /// Service ID
        /// </summary>
        public ulong m_nServiceId;
        /// <summary>
        /// Service profile
        /// </summary>
        public Tizen.TV.Broadcast.TVService.Types.ServiceProfile m_nServiceProfile;
        /// <summary>
        /// Service channel type
        /// </summary>
        public ushort m_nChannelType;
        /// <summary>
        /// Service major number
        /// </summary>
        public ushort m_nMajor;
        /// <summary>
        /// Service minor number
        /// </summary>
        public ushort m_nMinor;
        /// <summary>
        /// Service PTC number
        /// </summary>
        public ushort m_nPTC;
        /// <summary>
        /// Service program number
        /// </summary>
        public ushort m_nProgramNumber;
        /// <summary>
        /// Service TS ID
        /// </summary>
        public ushort m_nTransportStreamId;
        /// <summary>
        /// Time margin
        /// </summary>
        public ushort m_nTimeMargin;
        /// <summary>
        /// SAT Antenna information number
        /// </summary>
        public ushort m_nDevice;
        /// <summary>
        /// Event ID
        /// </summary>
        public ushort m_nEventId;
        /// <summary>
        /// Error number
        /// </summary>
        public ushort m_nErrno;
        /// <summary>
        /// Series ID
        /// </summary>
        public ushort m_nSeriesId;
        /// <summary>
        /// TrialExpriedDate of DSMCC
        /// </summary>
        public ushort m_nExpiredDate;
        /// <summary>
        /// Activation UID
        /// </summary>
        public uint m_nUid;
        /// <summary>
        /// Booking order
        /// </summary>
        public uint m_nBookingOrder;
        /// <summary>
        /// Event start UTC time
        /// </summary>
        public uint m_nUTCStartTime;
        /// <summary>
        /// Event time 
        /// </summary>
        public uint m_nEventTime;
        /// <summary>
        /// Start margin time
        /// </summary>
        public uint m_nStartMarginTime;
        /// <summary>
        /// End margin time
        /// </summary>
        public uint m_nEndMarginTime;
        /// <summary>
        /// RCT expired time
        /// </summary>
        public uint m_nRCTExpiryTime;
        /// <summary>
        /// Added time
        /// </summary>
        public uint m_nAddedTime;
        /// <summary>
        /// Activation time
        /// </summary>
        public uint m_nActivationTime;
        /// <summary>
        /// Expired time
        /// </summary>
        public uint m_nExpiryTime;
        /// <summary>
        /// Published duration
        /// </summary>
        public uint m_nPublishedDuration;
        /// <summary>
        /// Manual repeat
        /// </summary>
        public EReminderManualRepeat m_cManualRepeat;
        /// <summary>
        /// Content version
        /// </summary>
        public byte m_cContentVersion;
        /// <summary>
        /// Genre type
        /// </summary>
        public byte m_cGenre;
        /// <summary>
        /// Event UTC duration
        /// </summary>
        public uint m_nUTCDuration;
        /// <summary>
        /// Event duration
        /// </summary>
        public uint m_nDuration;
        /// <summary>
        /// Service frequency
        /// </summary>
        public float m_frequency;
        /// <summary>
        /// Event episode number
        /// </summary>
        public short m_nEpisodeNumber;
        /// <summary>
        /// Event last episode number
        /// </summary>
        public short m_nLastEpisodeNumber;
        /// <summary>
        /// Is HD event
        /// </summary>
        public bool m_bIsHD;
        /// <summary>
        /// Is MBR channel
        /// </summary>
        public bool m_bMBRChannel;
        /// <summary>
        /// Is booking alarm
        /// </summary>
        public bool m_bAlarmed;
        /// <summary>
        /// Is recording space alarm
        /// </summary>
        public bool m_bRecordingSpaceAlarmed;
        /// <summary>
        /// Is under recording
        /// </summary>
        public bool m_bRecording;
        /// <summary>
        /// Is unresolved conflict
        /// </summary>
        public bool m_bUnresolvedConflict;
        /// <summary>
        /// recommended
        /// </summary>
        public bool m_bRecommended;
        /// <summary>
        /// List recording or book the event
        /// </summary>
        public bool m_bRecordListBooking;
        /// <summary>
        /// Repeat label (weekly day of the week)
        /// </summary>
        public sbyte m_cRepeatLabel;
        /// <summary>
        /// Reminder source
        /// </summary>
        public int m_nSource;
        /// <summary>
        /// Manual
        /// </summary>
        public ECreationType m_nManual;
        /// <summary>
        /// Reserve type
        /// </summary>
        public EReserveType m_nReserveType;
        /// <summary>
        /// Repeat type
        /// </summary>
        public EReminderRepeatType m_nRepeatType;
        /// <summary>
        /// Event title
        /// </summary>
        public string m_sTitle;
        /// <summary>
        /// Event service name
        /// </summary>
        public string m_sChannelName;
        /// <summary>
        /// CRID (the Content Reference IDentifier) of the event
        /// </summary>
        public string m_sProgramCrid;
        /// <summary>
        /// CRID (the Content Reference IDentifier) of the series
        /// </summary>
        public string m_sSeriesCrid;
        /// <summary>
        /// CRID (the Content Reference IDentifier) of the group
        /// </summary>
        public string m_sGroupCrid;
        /// <summary>
        /// Event synopsis
        /// </summary>
        public string m_sSynopsis;
        /// <summary>
        /// Event guidance
        /// </summary>
        public string m_sGuidance;
        /// <summary>
        /// For private use by other application
        /// </summary>
        public string m_sPrivateData;
        /// <summary>
        /// ESG ID
        /// </summary>
        public string m_sProgramSourceID;
        /// <summary>
        /// SExtProgId structure
        /// </summary>
        public SExtProgId m_extProgramId;
        /// <summary>
        /// Reminder manager table version
        /// </summary>
        public static uint s_nVersion = (uint)0;
        /// <summary>
        /// Stream type
        /// </summary>
        public EReminderStreamType m_nStreamType;
        /// <summary>
        /// NotificationData structure
        /// </summary>
        public NotificationData m_NotificationData;
        /// <summary>
        /// Each instance has its own Privilege object, and both constructors call Check on it
        /// before any field is assigned.
        /// </summary>
        private Privilege privilege = new Privilege();
        /// <summary>
        /// Initialise writes the literal -1 (not this constant) into m_nSource, m_nEpisodeNumber,
        /// m_nLastEpisodeNumber and m_cRepeatLabel.
        /// </summary>
        public const int REMINDER_UNKNOWN = -1;

        /// <summary>
        /// Written by ToJson, and read by FromJson, as the first and only object of the
        /// "m_extProgramId" array; Initialise marks start time and duration unknown with MaxValue
        /// and EIT number with 255.
        /// </summary>
        public struct SExtProgId
        {
            public uint nUTCStartTime;
            public uint nUTCDuration;
            public byte cEITNumber;
            public int nEITTableId;
        }

        /// <summary>
        /// A value type held directly in m_NotificationData, so statements such as
        /// m_NotificationData.cue = 0 change the field itself; copying the struct elsewhere copies
        /// the description list reference, not the list.
        /// </summary>
        public struct NotificationData
        {
            public string appID;
            public string serviceType;
            public string notificationId;
            public ENotificationStyleType styleType;
            /// <summary>
            /// Initialise and FromJson both replace this with a new list, so entries never carry
            /// over from a previous fill.
            /// </summary>
            public List<NotificationDescription> description;
            public uint cue;
            public uint decue;
            public uint stayon;
            public uint start;
            public uint end;
            public uint time;
            public string tuneType;
            public string provider;
            public string sourceId;
            public string programId;
        }

        /// <summary>
        /// One entry of the "description" array; FromJson needs all four keys in every entry.
        /// </summary>
        public struct NotificationDescription
        {
            public string language;
            public string title;
            public string imgs;
            public string logo;
        }

        public CRemindInfo()
        {
            // The check comes first, so Initialise only runs after it.
            privilege.Check();
            // After this a new instance has m_nServiceId = UInt64.MaxValue and a non-null, empty
            // description list.
            Initialise();
        }

        public CRemindInfo(string json)
        {
            // Initialise is not called on this path, so fields FromJson never reaches keep CLR
            // defaults (0, false, null) rather than the sentinels; if the text does not parse at
            // all, m_nServiceId is 0, not UInt64.MaxValue.
            privilege.Check();
            if (FromJson(json) == false)
            {
                // The failure is only logged; the object is still constructed and no exception
                // reaches the caller.
                Interop.Logger.Error("Failed to initialize CRemindInfo from json");
            }
        }

        /// <summary>
        /// Initialise the class instance.
        /// </summary>
        public void Initialise()
        {
            // Sentinel scheme: unknown identifiers and times take their type's MaxValue (65535 for
            // the ushort fields, 4294967295 for the uint ones), margins, counters and durations
            // take 0, and signed fields take -1. Set's empty-reply branch and the
            // InvalidCastException handlers reuse these MaxValue values.
            m_nServiceId = UInt64.MaxValue;
            // C# allows any underlying integer in an enum, so -1 is stored even if ServiceProfile
            // declares no member with that value.
            m_nServiceProfile = (Tizen.TV.Broadcast.TVService.Types.ServiceProfile)(-1);
            m_nChannelType = UInt16.MaxValue;
            m_nMajor = UInt16.MaxValue;
            m_nMinor = UInt16.MaxValue;
            m_nPTC = UInt16.MaxValue;
            m_nProgramNumber = UInt16.MaxValue;
            m_nTransportStreamId = UInt16.MaxValue;
            // Unlike the identifiers around it, the time margin defaults to 0, not 65535.
            m_nTimeMargin = 0;
            m_nDevice = UInt16.MaxValue;
            m_nEventId = UInt16.MaxValue;
            m_nErrno = 0;
            m_nSeriesId = UInt16.MaxValue;
            m_nExpiredDate = UInt16.MaxValue;
            m_nUid = UInt32.MaxValue;
            m_nBookingOrder = UInt32.MaxValue;
            m_nUTCStartTime = UInt32.MaxValue;
            m_nEventTime = UInt32.MaxValue;
            // The start, end and RCT expiry margins and the added time default to 0, while
            // activation, expiry and published duration default to MaxValue.
            m_nStartMarginTime = 0;
            m_nEndMarginTime = 0;
            m_nRCTExpiryTime = 0;
            m_nAddedTime = 0;
            m_nActivationTime = UInt32.MaxValue;
            m_nExpiryTime = UInt32.MaxValue;
            m_nPublishedDuration = UInt32.MaxValue;
            m_cManualRepeat = EReminderManualRepeat.REMINDER_MANUAL_NONE;
            m_cContentVersion = 0;
            m_cGenre = byte.MaxValue;
            m_nUTCDuration = 0;
            m_nDuration = 0;
            m_frequency = 0.0f;
            // Both episode fields are signed short, so -1 is their unset value.
            m_nEpisodeNumber = (-1);
            m_nLastEpisodeNumber = (-1);
            m_bIsHD = false;
            m_bMBRChannel = false;
            m_bAlarmed = false;
            m_bRecordingSpaceAlarmed = false;
            m_bRecording = false;
            m_bUnresolvedConflict = false;
            m_bRecommended = false;
            m_bRecordListBooking = false;
            // Signed byte, so -1 rather than 255 marks no repeat label.
            m_cRepeatLabel = (-1);
            m_nSource = (-1);
            m_nManual = ECreationType.RESERVE_EPG;
            m_nReserveType = EReserveType.RESERVE_NOTHING;
            m_nRepeatType = EReminderRepeatType.REMINDER_REPEAT_ONCE;
            m_sTitle = "";
            m_sChannelName = "";
            m_sProgramCrid = "";
            m_sSeriesCrid = "";
            m_sGroupCrid = "";
            m_sSynopsis = "";
            m_sGuidance = "";
            m_sPrivateData = "";
            m_sProgramSourceID = "";
            // The struct lives inside this object, so its members are written in place.
            m_extProgramId.nUTCStartTime = UInt32.MaxValue;
            m_extProgramId.nUTCDuration = UInt32.MaxValue;
            m_extProgramId.cEITNumber = byte.MaxValue;
            m_extProgramId.nEITTableId = 0;
            m_nStreamType = EReminderStreamType.REMINDER_STREAM_NORMAL;
            // If an assignment here throws, the exception is logged and swallowed, and the
            // notification members after it keep their previous values.
            try {
            m_NotificationData.appID = "";
            m_NotificationData.serviceType = "";
            m_NotificationData.notificationId = "";
            m_NotificationData.styleType = ENotificationStyleType.DEFAULT;
            // A fresh list on each call, so calling Initialise again drops any descriptions
            // already added.
            m_NotificationData.description = new List<NotificationDescription>();
            m_NotificationData.cue = 0;
            m_NotificationData.decue = 0;
            m_NotificationData.stayon = 0;
            m_NotificationData.start = 0;
            m_NotificationData.end = 0;
            m_NotificationData.time = 0;
            m_NotificationData.tuneType = "";
            m_NotificationData.provider = "";
            m_NotificationData.sourceId = "";
            m_NotificationData.programId = "";
            } catch (Exception e) {
                string desc = $"Exception: {e}";
                Interop.Logger.Error(desc);
            }
        }

        /// <summary>
        /// Maps any negative int to 65535, the ushort sentinel Initialise uses, and casts other
        /// values directly, e.g. -1 gives 65535 and 300 gives 300.
        /// </summary>
        private ushort ushortFromInt(int input)
        {
            if (input < 0)
                return 65535;
            else
                return (ushort)input;
        }

        /// <summary>
        /// If nServiceId is 0, retrieve the current service information and the current event.
        /// otherwise, retrieve the matched service and the current event.
        /// </summary>
        /// <param name="nServiceId">service ID or 0</param>
        public void Set(ulong nServiceId)
        {
             // A new connection object is created on every call; its reply is JSON text for the
             // service chosen by nServiceId, and it is logged in full before use.
             ReminderAPIConnection p = new ReminderAPIConnection();
	    string jsonString = p.Set( nServiceId );
            Interop.Logger.Error(jsonString);

	    // An empty reply resets only the service-location fields to Initialise's values; event,
	    // title, margin and notification fields keep whatever they held.
	    if( jsonString == "" )
	    {
		    m_nServiceId = UInt64.MaxValue;
	        m_nServiceProfile = (Tizen.TV.Broadcast.TVService.Types.ServiceProfile)(-1);
	        m_nChannelType = UInt16.MaxValue;
	        m_nMajor = UInt16.MaxValue;
	        m_nMinor = UInt16.MaxValue;
	        m_nPTC = UInt16.MaxValue;
	        m_nProgramNumber = UInt16.MaxValue;
	        m_nTransportStreamId = UInt16.MaxValue;
	        m_frequency = 0.0f;
	    } else {
            try
            {
                // Only the nine service keys below are read from the reply; any other keys in it
                // are ignored.
                JObject jsonParse = JObject.Parse(jsonString);
                try
                {
                    // Only an InvalidCastException is turned into the UInt64.MaxValue sentinel
                    // here; any other failure on this key, such as the key being absent, goes to
                    // the outer handler.
                    m_nServiceId = jsonParse.SelectToken("m_nServiceId").ToObject<ulong>();
                }
                catch (System.InvalidCastException)
                {
                    Interop.Logger.Error("Exception InvalidCastException. Using default m_nServiceId:");
                    m_nServiceId = UInt64.MaxValue;
                }
                // From here, an absent key or unconvertible value throws into the outer handler,
                // so fields assigned before it hold new values and later ones keep old values; for
                // example, a reply without m_nPTC updates m_nServiceId through m_nMinor only.
                m_nServiceProfile = (Tizen.TV.Broadcast.TVService.Types.ServiceProfile) jsonParse.SelectToken("m_nServiceProfile").Value<int>();
                m_nChannelType = jsonParse.SelectToken("m_nChannelType").Value<ushort>();
                m_nMajor = jsonParse.SelectToken("m_nMajor").Value<ushort>();
                m_nMinor = jsonParse.SelectToken("m_nMinor").Value<ushort>();
                m_nPTC = jsonParse.SelectToken("m_nPTC").Value<ushort>();
                m_nProgramNumber = jsonParse.SelectToken("m_nProgramNumber").Value<ushort>();
                m_nTransportStreamId = jsonParse.SelectToken("m_nTransportStreamId").Value<ushort>();
                m_frequency = jsonParse.SelectToken("m_frequency").Value<float>();
            } catch (Exception e) {
                string desc = $"Exception: {e}";
                Interop.Logger.Error(desc);
            }
        }
        }

        /// <summary>
        /// Returns true only when every required key was read; on any exception it logs and returns
        /// false without restoring earlier values, so a failure partway leaves a mix of new and
        /// previous field values.
        /// </summary>
        public bool FromJson(string json)
        {
            Interop.Logger.Error(json);
            try {
            JObject jsonParse = JObject.Parse(json);

	        JToken token;
	        JArray arrToken;
	
		    // The inner try handles just the service ID; every later failure ends the whole
		    // method.
		    try
		    {
		        m_nServiceId = jsonParse.SelectToken("m_nServiceId").ToObject<ulong>();
		    }
		    catch (System.InvalidCastException)
		    {
			    Interop.Logger.Error("Exception InvalidCastException. Using default m_nServiceId:");
			    m_nServiceId = UInt64.MaxValue;
		    }
	            // SelectToken and the indexer give null for an absent key, and Value or ToString
	            // on that null throws, so every key from here on is required except m_extProgramId
	            // and description, which are null-checked.
	            m_nServiceProfile = (Tizen.TV.Broadcast.TVService.Types.ServiceProfile) jsonParse.SelectToken("m_nServiceProfile").Value<int>();
	            m_nChannelType = jsonParse.SelectToken("m_nChannelType").Value<ushort>();
	            m_nMajor = jsonParse.SelectToken("m_nMajor").Value<ushort>();
	            m_nMinor = jsonParse.SelectToken("m_nMinor").Value<ushort>();
	            m_nPTC = jsonParse.SelectToken("m_nPTC").Value<ushort>();
	            m_nProgramNumber = jsonParse.SelectToken("m_nProgramNumber").Value<ushort>();
	            m_nTransportStreamId = jsonParse.SelectToken("m_nTransportStreamId").Value<ushort>();
	            m_nTimeMargin = jsonParse.SelectToken("m_nTimeMargin").Value<ushort>();
	            m_nDevice = jsonParse.SelectToken("m_nDevice").Value<ushort>();
	            m_nEventId = jsonParse.SelectToken("m_nEventId").Value<ushort>();
	            m_nErrno = jsonParse.SelectToken("m_nErrno").Value<ushort>();
	            m_nSeriesId = jsonParse.SelectToken("m_nSeriesId").Value<ushort>();
	            m_nExpiredDate = jsonParse.SelectToken("m_nExpiredDate").Value<ushort>();
	            m_nUid = jsonParse.SelectToken("m_nUid").Value<uint>();
	            m_nBookingOrder = jsonParse.SelectToken("m_nBookingOrder").Value<uint>();
	            m_nUTCStartTime = jsonParse.SelectToken("m_nUTCStartTime").Value<uint>();
	            m_nEventTime = jsonParse.SelectToken("m_nEventTime").Value<uint>();
	            m_nStartMarginTime = jsonParse.SelectToken("m_nStartMarginTime").Value<uint>();
	            m_nEndMarginTime = jsonParse.SelectToken("m_nEndMarginTime").Value<uint>();
	            m_nRCTExpiryTime = jsonParse.SelectToken("m_nRCTExpiryTime").Value<uint>();
	            m_nAddedTime = jsonParse.SelectToken("m_nAddedTime").Value<uint>();
	            m_nActivationTime = jsonParse.SelectToken("m_nActivationTime").Value<uint>();
	            m_nExpiryTime = jsonParse.SelectToken("m_nExpiryTime").Value<uint>();
	            m_nPublishedDuration = jsonParse.SelectToken("m_nPublishedDuration").Value<uint>();
	            // Enum fields are read as plain ints and cast without a range check, so any
	            // integer is accepted.
	            m_cManualRepeat = (EReminderManualRepeat) jsonParse.SelectToken("m_cManualRepeat").Value<int>();
	            m_cContentVersion = jsonParse.SelectToken("m_cContentVersion").Value<byte>();
	            m_cGenre = jsonParse.SelectToken("m_cGenre").Value<byte>();
	            m_nUTCDuration = jsonParse.SelectToken("m_nUTCDuration").Value<uint>();
	            m_nDuration = jsonParse.SelectToken("m_nDuration").Value<uint>();
	            m_frequency = jsonParse.SelectToken("m_frequency").Value<float>();
	            m_nEpisodeNumber = jsonParse.SelectToken("m_nEpisodeNumber").Value<short>();
	            m_nLastEpisodeNumber = jsonParse.SelectToken("m_nLastEpisodeNumber").Value<short>();
	            m_bIsHD = jsonParse.SelectToken("m_bIsHD").Value<bool>();
	            m_bMBRChannel = jsonParse.SelectToken("m_bMBRChannel").Value<bool>();
	            m_bAlarmed = jsonParse.SelectToken("m_bAlarmed").Value<bool>();
	            m_bRecordingSpaceAlarmed = jsonParse.SelectToken("m_bRecordingSpaceAlarmed").Value<bool>();
	            m_bRecording = jsonParse.SelectToken("m_bRecording").Value<bool>();
	            m_bUnresolvedConflict = jsonParse.SelectToken("m_bUnresolvedConflict").Value<bool>();
	            m_bRecommended = jsonParse.SelectToken("m_bRecommended").Value<bool>();
	            m_bRecordListBooking = jsonParse.SelectToken("m_bRecordListBooking").Value<bool>();
	            // Read as int and narrowed to sbyte; Initialise's -1, written out by ToJson, comes
	            // back as -1.
	            m_cRepeatLabel = (sbyte) jsonParse.SelectToken("m_cRepeatLabel").Value<int>();
	            m_nSource = jsonParse.SelectToken("m_nSource").Value<int>();
	            m_nManual = (ECreationType) jsonParse.SelectToken("m_nManual").Value<int>();
	            m_nReserveType = (EReserveType) jsonParse.SelectToken("m_nReserveType").Value<int>();
	            m_nRepeatType = (EReminderRepeatType) jsonParse.SelectToken("m_nRepeatType").Value<int>();
		    // For a JSON string, ToString yields the bare text without quotes; an object or array
		    // here would be stored as its JSON text.
		    m_sTitle = jsonParse["m_sTitle"].ToString();
		    m_sChannelName = jsonParse["m_sChannelName"].ToString();
		    m_sProgramCrid = jsonParse["m_sProgramCrid"].ToString();
		    m_sSeriesCrid = jsonParse["m_sSeriesCrid"].ToString();
		    m_sGroupCrid = jsonParse["m_sGroupCrid"].ToString();
		    m_sSynopsis = jsonParse["m_sSynopsis"].ToString();
		    m_sGuidance = jsonParse["m_sGuidance"].ToString();
		    m_sPrivateData = jsonParse["m_sPrivateData"].ToString();
		    m_sProgramSourceID = jsonParse["m_sProgramSourceID"].ToString();

		    // Optional key: if it is absent or its array is empty, m_extProgramId keeps its prior
		    // content (all zeros via the JSON constructor, Initialise's values via
		    // VectorFromJson).
		    token = jsonParse.SelectToken("m_extProgramId");
		    if (token != null)
		    {
		        arrToken = token.Value<JArray>();
			// Only the first array element is read; ToJson never writes more than one.
			if(arrToken.Count > 0)
			{
		            JToken item = arrToken[0];
		            m_extProgramId.nUTCStartTime = item["nUTCStartTime"].Value<uint>();
		            m_extProgramId.nUTCDuration = item["nUTCDuration"].Value<uint>();
		            m_extProgramId.cEITNumber = item["cEITNumber"].Value<byte>();
		            m_extProgramId.nEITTableId = item["nEITTableId"].Value<int>();
			}
		    }

	        // Required like the others; this is read with the indexer, unlike the SelectToken
	        // calls above.
	        m_nStreamType = (EReminderStreamType) jsonParse["m_nStreamType"].Value<int>();

		    // The notification members are read from the same top-level object as the reminder
		    // fields, not from a nested one.
		    m_NotificationData.appID = jsonParse["appID"].ToString();
		    m_NotificationData.serviceType = jsonParse["serviceType"].ToString();
		    m_NotificationData.notificationId = jsonParse["notificationId"].ToString();
            // Read as uint and cast through int to the enum, matching ToJson, which writes
            // styleType as uint.
            m_NotificationData.styleType = (ENotificationStyleType) (int) jsonParse.SelectToken("styleType").Value<uint>();
            // Replaced before the array is read, so a missing "description" key leaves an empty
            // list, not null.
            m_NotificationData.description = new List<NotificationDescription>();
		    token = jsonParse.SelectToken("description");
		    if (token != null)
		    {
			arrToken = token.Value<JArray>();
			// Each entry must carry language, title, imgs and logo, or the whole call fails.
			foreach (var item in arrToken)
			{
			    // C# needs all four members assigned before the local struct can be used; Add
			    // stores a copy of it.
			    NotificationDescription description;
			    description.language = item["language"].ToString();
			    description.title = item["title"].ToString();
			    description.imgs = item["imgs"].ToString();
			    description.logo = item["logo"].ToString();

			    m_NotificationData.description.Add(description);
			}
		    }
		    // These six timing values are required and must fit in uint.
		    m_NotificationData.cue = jsonParse.SelectToken("cue").Value<uint>();
		    m_NotificationData.decue = jsonParse.SelectToken("decue").Value<uint>();
		    m_NotificationData.stayon = jsonParse.SelectToken("stayon").Value<uint>();
		    m_NotificationData.start = jsonParse.SelectToken("start").Value<uint>();
		    m_NotificationData.end = jsonParse.SelectToken("end").Value<uint>();
		    m_NotificationData.time = jsonParse.SelectToken("time").Value<uint>();
		    m_NotificationData.tuneType = jsonParse["tuneType"].ToString();
		    m_NotificationData.provider = jsonParse["provider"].ToString();
		    m_NotificationData.sourceId = jsonParse["sourceId"].ToString();
		    m_NotificationData.programId = jsonParse["programId"].ToString();
	        	// Reached only after every required key has been read and assigned.
	        	return true;
	    } catch (Exception e) {
		string desc = $"Exception: {e}";
		Interop.Logger.Error(desc);
		return false;
	    }
        }

        /// <summary>
        /// Converts the reminder information to an object based on the JSON format.
        /// </summary>
        /// <returns>JSON string</returns>
        public string ToJson()
        {
            // Logs a fixed marker, not the produced JSON.
            Interop.Logger.Error("ToJson");

            JObject jsonRoot = new JObject();

	    // Always written, even when the struct still holds Initialise's sentinels, as a
	    // one-element array to match what FromJson reads.
	    JObject jobProd = new JObject();
		jobProd["nUTCStartTime"] = m_extProgramId.nUTCStartTime;
		jobProd["nUTCDuration"] = m_extProgramId.nUTCDuration;
		jobProd["cEITNumber"] = m_extProgramId.cEITNumber;
		jobProd["nEITTableId"] = m_extProgramId.nEITTableId;

	    JArray jobArr = new JArray();	// prepare an array
		jobArr.Add(jobProd);	// add the earlier created object

	    jsonRoot["m_extProgramId"] = jobArr;
            // Each key equals the field name, the same name FromJson looks up, which keeps the
            // round trip consistent.
            jsonRoot["m_nServiceId"] = m_nServiceId;
            jsonRoot["m_nServiceProfile"] = (int)m_nServiceProfile;
            jsonRoot["m_nChannelType"] = m_nChannelType;
            jsonRoot["m_nMajor"] = m_nMajor;
            jsonRoot["m_nMinor"] = m_nMinor;
            jsonRoot["m_nPTC"] = m_nPTC;
            jsonRoot["m_nProgramNumber"] = m_nProgramNumber;
            jsonRoot["m_nTransportStreamId"] = m_nTransportStreamId;
            jsonRoot["m_nTimeMargin"] = m_nTimeMargin;
            jsonRoot["m_nDevice"] = m_nDevice;
            jsonRoot["m_nEventId"] = m_nEventId;
            jsonRoot["m_nErrno"] = m_nErrno;
            jsonRoot["m_nSeriesId"] = m_nSeriesId;
            jsonRoot["m_nExpiredDate"] = m_nExpiredDate;
            jsonRoot["m_nUid"] = m_nUid;
            jsonRoot["m_nBookingOrder"] = m_nBookingOrder;
            // This ulong cast, and the one for m_nUTCDuration, yields the same JSON number as
            // writing the uint directly.
            jsonRoot["m_nUTCStartTime"] = (ulong)m_nUTCStartTime;
            jsonRoot["m_nEventTime"] = m_nEventTime;
            jsonRoot["m_nStartMarginTime"] = m_nStartMarginTime;
            jsonRoot["m_nEndMarginTime"] = m_nEndMarginTime;
            jsonRoot["m_nRCTExpiryTime"] = m_nRCTExpiryTime;
            jsonRoot["m_nAddedTime"] = m_nAddedTime;
            jsonRoot["m_nActivationTime"] = m_nActivationTime;
            jsonRoot["m_nExpiryTime"] = m_nExpiryTime;
            jsonRoot["m_nPublishedDuration"] = m_nPublishedDuration;
            // Enums are written as their underlying int; FromJson casts them back the same way.
            jsonRoot["m_cManualRepeat"] = (int)m_cManualRepeat;
            jsonRoot["m_cContentVersion"] = m_cContentVersion;
            jsonRoot["m_cGenre"] = m_cGenre;
            jsonRoot["m_nUTCDuration"] = (ulong)m_nUTCDuration;
            jsonRoot["m_nDuration"] = m_nDuration;
            jsonRoot["m_frequency"] = m_frequency;
            jsonRoot["m_nEpisodeNumber"] = m_nEpisodeNumber;
            jsonRoot["m_nLastEpisodeNumber"] = m_nLastEpisodeNumber;
            jsonRoot["m_bIsHD"] = m_bIsHD;
            jsonRoot["m_bMBRChannel"] = m_bMBRChannel;
            jsonRoot["m_bAlarmed"] = m_bAlarmed;
            jsonRoot["m_bRecordingSpaceAlarmed"] = m_bRecordingSpaceAlarmed;
            jsonRoot["m_bRecording"] = m_bRecording;
            jsonRoot["m_bUnresolvedConflict"] = m_bUnresolvedConflict;
            jsonRoot["m_bRecommended"] = m_bRecommended;
            jsonRoot["m_bRecordListBooking"] = m_bRecordListBooking;
            jsonRoot["m_cRepeatLabel"] = m_cRepeatLabel;
            jsonRoot["m_nSource"] = m_nSource;
            jsonRoot["m_nManual"] = (int)m_nManual;
            jsonRoot["m_nReserveType"] = (int)m_nReserveType;
            jsonRoot["m_nRepeatType"] = (int)m_nRepeatType;
            jsonRoot["m_sTitle"] = m_sTitle;
            jsonRoot["m_sChannelName"] = m_sChannelName;
            jsonRoot["m_sProgramCrid"] = m_sProgramCrid;
            jsonRoot["m_sSeriesCrid"] = m_sSeriesCrid;
            jsonRoot["m_sGroupCrid"] = m_sGroupCrid;
            jsonRoot["m_sSynopsis"] = m_sSynopsis;
            jsonRoot["m_sGuidance"] = m_sGuidance;
            jsonRoot["m_sPrivateData"] = m_sPrivateData;
            jsonRoot["m_sProgramSourceID"] = m_sProgramSourceID;
            jsonRoot["m_nStreamType"] = (int)m_nStreamType;
	    // If any step below throws, the exception is logged and the JSON is still returned, but
	    // without the remaining notification keys, which FromJson then finds missing.
	    try {
            jsonRoot["appID"] = m_NotificationData.appID;
            jsonRoot["serviceType"] = m_NotificationData.serviceType;
            jsonRoot["notificationId"] = m_NotificationData.notificationId;
            jsonRoot["styleType"] = (uint)m_NotificationData.styleType;
            // Always emitted as an array, empty when the list is null or has no entries, so
            // FromJson reads it back as an empty list.
            JArray arrToken = new JArray();
	        if ((m_NotificationData.description != null) && (m_NotificationData.description.Count > 0))
            {
                foreach(var element in m_NotificationData.description) {
		            JObject jobDescription = new JObject();
			        jobDescription["language"] = element.language;
			        jobDescription["title"] = element.title;
			        jobDescription["imgs"] = element.imgs;
			        jobDescription["logo"] = element.logo;
                    arrToken.Add(jobDescription);
                }
            }
            jsonRoot["description"] = arrToken;
            jsonRoot["cue"] = m_NotificationData.cue;
            jsonRoot["decue"] = m_NotificationData.decue;
            jsonRoot["stayon"] = m_NotificationData.stayon;
            jsonRoot["start"] = m_NotificationData.start;
            jsonRoot["end"] = m_NotificationData.end;
            jsonRoot["time"] = m_NotificationData.time;
            jsonRoot["tuneType"] = m_NotificationData.tuneType;
            jsonRoot["provider"] = m_NotificationData.provider;
            jsonRoot["sourceId"] = m_NotificationData.sourceId;
            jsonRoot["programId"] = m_NotificationData.programId;
	    } catch (Exception e) {
		string desc = $"Exception: {e}";
		Interop.Logger.Error(desc);
	    }

            // JObject.ToString produces indented JSON text.
            return jsonRoot.ToString();
        }

        /// <summary>
        /// Converts a JSON string to a list of CRemindInfo objects.
        /// </summary>
        /// <param name="json">The JSON input string</param>
        /// <returns>CRemindInfo list</returns>
        public static List<CRemindInfo> VectorFromJson(string json)
        {
            // A static method has no instance Privilege, so it makes its own and checks before
            // reading the input.
            Privilege privilege = new Privilege();
            privilege.Check();

            // Null input gives null, not an empty list; an empty "Items" array gives an empty
            // list.
            if (json == null)
            {
                Interop.Logger.Error("VectorFromJson: input string is null");
                return null;
            }
            // The full input is logged before parsing.
            Interop.Logger.Error("VectorFromJson: "+json);
            List<CRemindInfo> reminder_list = new List<CRemindInfo>();
            try {
            // The root must be an object holding an "Items" array; any other shape throws, and the
            // whole call returns null.
            JObject jsonParse = JObject.Parse(json);

			// get Items
            foreach (var elem in jsonParse.SelectToken("Items").Value<JArray>()) {
            // Each element gets the privilege check and Initialise, then FromJson on the element's
            // re-serialized text.
            CRemindInfo reminderData = new CRemindInfo();
            // The bool result is not checked, so an element that fails partway is still added,
            // with Initialise values in the fields not reached.
            reminderData.FromJson( elem.ToString() );
            reminder_list.Add( reminderData ); 
            }
            } catch (Exception e) {
                string desc = $"Exception: {e}";
                Interop.Logger.Error(desc);
                // Any exception discards the entries built so far, and the caller gets null.
                return null;
            }
            // Entries are in the same order as the "Items" array.
            return reminder_list;
        }
    }
}
