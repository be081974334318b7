namespace Tizen.TV.Broadcast.TVService.Types
{
	/// <summary>
	/// This enumeration type defines the language code. Each value holds the three letter bytes of
	/// the ISO 639 code, most significant first, as MultipleString.ISO639LanguageCode does, so
	/// MultipleString.MultipleSound can cast its table value to this type.
	/// </summary>
	public enum LanguageCode
	{
		Unknown = 0,	/**<Code in no group of the table*/
		Eng = 0x656e67,
		Spa = 0x737061,
		Fre = 0x667265,
		Fra = 0x667261,
		Kor = 0x6b6f72,
		Jpn = 0x6a706e,
		Chi = 0x636869,
		Zho = 0x7a686f,
		Chs = 0x636873,
		Ger = 0x676572,
		Deu = 0x646575,
		Ita = 0x697461,
		Por = 0x706f72,
		Rus = 0x727573,
		Dut = 0x647574,
		Swe = 0x737765,
		Bul = 0x62756c,
		Scr = 0x736372,
		Hrv = 0x687276,
		Cze = 0x637a65,
		Gre = 0x677265,
		Hun = 0x68756e,
		Pol = 0x706f6c,
		Rum = 0x72756d,
		Tur = 0x747572,
		Dan = 0x64616e,
		Fin = 0x66696e,
		Nor = 0x6e6f72,
		Srp = 0x737270,
		Cym = 0x63796d,
		Gdh = 0x676468,
		Iri = 0x697269,
		Slk = 0x736c6b,
		Mao = 0x6d616f,
		Cmn = 0x636d6e,
		Yue = 0x797565,
		Hin = 0x68696e,
		Qaa = 0x716161,
		Qab = 0x716162,
		Qac = 0x716163,
		Ad = 0x616420,
		Cat = 0x636174,
		Val = 0x76616c,
		Glg = 0x676c67,
		Eus = 0x657573,
		Tam = 0x74616d,
		Est = 0x657374,
		Ara = 0x617261,
		Per = 0x706572,
		Tha = 0x746861,
		Heb = 0x686562,
		Ind = 0x696e64,
		Vie = 0x766965,
		Urd = 0x757264,
		Afr = 0x616672,
		Zul = 0x7a756c,
		Xho = 0x78686f,
		Yor = 0x796f72,
		Igb = 0x696762,
		Hau = 0x686175,
		Sca = 0x736361,
		Amh = 0x616d68,
		Ira = 0x697261,
		Fil = 0x66696c,
		Undefined = 0x756e64,
		Lit = 0x6c6974,
		Lav = 0x6c6176,
		Slv = 0x736c76,
		Alb = 0x616c62,
		Ukr = 0x756b72,
		Kaz = 0x6b617a,
		Mkd = 0x6d6b64,
		May = 0x6d6179,
		Msa = 0x6d7361,
		Aka = 0x616b61,
		Twi = 0x747769,
		Ewe = 0x657765,
		Gaa = 0x676161,
		Nzi = 0x6e7a69,
		Nbl = 0x6e626c,
		Nso = 0x6e736f,
		Sot = 0x736f74,
		Ssw = 0x737377,
		Tso = 0x74736f,
		Tsn = 0x74736e,
		Ven = 0x76656e,
		Mul = 0x6d756c,
		Uzb = 0x757a62,
		Aze = 0x617a65,
		Mon = 0x6d6f6e,
		Bos = 0x626f73,
		Ben = 0x62656e,
		Tel = 0x74656c,
		Mar = 0x6d6172,
		Kok = 0x6b6f6b,
		Guj = 0x67756a,
		Kan = 0x6b616e,
		Mal = 0x6d616c,
		Ori = 0x6f7269,
		Pan = 0x70616e,
		Asm = 0x61736d,
		Dag = 0x646167,
		Xsm = 0x78736d,
		Code888 = 0x383838,
		Gos = 0x676f73,
		Yyy = 0x797979
	}
	/// <summary>
	/// This enumeration type defines the multi sound mode of an audio.
	/// </summary>
	public enum MultiSoundMode
	{
		Unknown = -1	/**<Unknown mode*/
	}
	/// <summary>
	/// This enumeration type defines the mute mode.
	/// </summary>
	public enum MuteMode
	{
	}
	/// <summary>
	/// This enumeration type defines the channel navigation mode, in the order
	/// NavigationModeHelper handles them.
	/// </summary>
	public enum NavigationMode
	{
		All = 0,
		Full,
		Favorites,
		Satellite,
		Bouquets,
		Genres,
		Scrambled,
		Free,
		Analog,
		Digital,
		TV,
		Radio,
		Other,
		Virtual
	}
	/// <summary>
	/// This enumeration type defines the navigation sort mode.
	/// </summary>
	public enum NavigationSortMode
	{
		Default = 0,	/**<No ordering added*/
		BYNAmE			/**<Ordered by service name*/
	}
	/// <summary>
	/// This enumeration type defines the picture size. The numbers are the service's, 1 is not
	/// offered.
	/// </summary>
	public enum PictureSizeType
	{
		P16x9 = 0,
		Custom = 2,
		P4x3 = 3,
		Auto
	}
	/// <summary>
	/// This enumeration type defines the profile a request or a signal is for.
	/// </summary>
	public enum Profile
	{
		Main = 0,		/**<Main TV profile*/
		Sub,			/**<Second profile (the other view of the master audio)*/
		BackGround,		/**<Not toward a specific profile*/
		TV,
		Radio,
		Service,
	}
	/// <summary>
	/// This enumeration type defines the resolution of the video.
	/// </summary>
	public enum Resolution
	{
		NoSignal = 0,
		RESOLUTION_1080P_60,
		RESOLUTION_1080P_60IP,
		RESOLUTION_1440P_120HZ
	}
	/// <summary>
	/// This enumeration type defines the running status of a program.
	/// </summary>
	public enum RunningStatus
	{
	}
	/// <summary>
	/// This enumeration type defines the subtitle mode.
	/// </summary>
	public enum SBTType
	{
		MAX		/**<No mode*/
	}
	/// <summary>
	/// This enumeration type defines which services a service list holds.
	/// </summary>
	public enum ServiceListType
	{
		Displayable = 0,	/**<Services shown to the user*/
		All					/**<Every service*/
	}
	/// <summary>
	/// This enumeration type defines the service mode.
	/// </summary>
	public enum ServiceMode
	{
		Unknown = -1,
		ATSC = 0,
		DVB,
		ISDB,
		Freesat,
		CanalDigitalSat,
		TivuSat,
		CdTvvSate,
		Astra19E,
		DigitalPlus,
		DSmart,
		Digiturk,
		Fransat,
		FreeviewNzSat,
		NcPlus,
		NNK,
		Skylink,
		Airtel,
		HDAustria,
		OtauTV,
		CIOP1,
		CIOP2,
		DVBNT,
		Magyarorszag,
		// The satellite operators the live TV tile names (and Normal, its plain mode).
		Normal,
		DishNetwork,
		DishWally,
		DistHopper,
		DirecTVSWM3,
		BellExpressVu,
		TivuONID1,
		TivuONID2,
		TivuONID3,
		TivuONID4,
		TivuONID5,
		TivuONID6,
		TivuONID7,
		HughesNetwork,
		HospitilityNetwork,
		HughesVip210,
		HughesVip211,
		StarCH32767,
		StarCH32768,
		StarCH32769,
		StarCH32770,
		StarCH32771,
		StarCH32772,
		SkyMex,
		SkyBra,
		SkyItaly,
		SkyAustria,
		SkyGermany,
		SkyNzealand,
		SkyIreland,
		SkyUK,
		TherayN2,
		TherayN3,
		TherayN4,
		TherayN5,
		TherayN6,
		NorDigitalDzDD,
		NorDigitalDzDN,
		NorDigitalDzDB,
		NorDigitalSaSatD,
		NorDigitalSaSatC,
		NorDigitalSaSatE,
		Bev,
		// The satellite and IPTV modes CoBA's live TV tile names.
		SATELLITE_AUS_DVBS,
		SATELLITE_EU_DVBS,
		SATELLITE_LAC_DVBS,
		SATELLITE_AFRICA_DVBS,
		SATELLITE_INDIA_ARABIA_DVBS,
		SATELLITE_KOR_DVBS,
		SATELLITE_AUS_ISDBS,
		SATELLITE_AFRICA_ISDBS,
		SATELLITE_LAC_ISDBS,
		SATELLITE_EU_ISDBS,
		SATELLITE_EU_ISDBS_NBC,
		SATELLITE_INDIA_ARABIA_ISDBS,
		TV_US_IPTV,
		TV_COLOMBIA_IPTV,
		TV_KSA_IPTV,
		TV_ARGENTINA_IPTV,
		TV_MEXICO_IPTV,
		TV_BRASIL_IPTV,
		TV_CHILE_IPTV,
		TV_PERU_IPTV,
		TV_ECUADOR_IPTV,
		TV_URUGUAY_IPTV,
		TV_PARAGUAY_IPTV,
		TV_TURKEY_IPTV,
		TV_ITALY_IPTV,
		TV_UK_IPTV,
		TV_POLAND_IPTV,
		TV_FRANCE_IPTV,
		TV_SPAIN_IPTV,
		TV_GERMANY_IPTV,
		TV_NETHERLANDS_IPTV,
		TV_BELGIUM_IPTV,
		TV_PORTUGAL_IPTV,
		TV_ROMANIA_IPTV,
		TV_CZECH_IPTV,
		TV_HUNGARY_IPTV,
		IPTV_IN,
		IPTV_AU,
		IPTV_AUSTRIA,
		IPTV_SWITZERLAND,
		Max
	}
	/// <summary>
	/// This enumeration type defines the profile of the service a program belongs to.
	/// </summary>
	public enum ServiceProfile
	{
		Unknown = -1	/**<No service profile*/
	}
	/// <summary>
	/// This enumeration type defines the signal type. It is sent as the message id of the signal.
	/// </summary>
	public enum SignalType
	{
		CurServiceInfoChanged = 0,
		VISIBLE_SERVICE_CHANGED,
		ANTENNA_CONFIGURATION_CHANGED,
		SERVICE_LIST_SCAN_END,
		SERVICE_LIST_UPDATE,
		SERVICE_TABLE_VERSION_CHANGED,
		SERVICE_PROPERTY_CHANGED,
		SOURCE_INFO_CHANGED,
		COMPLETE_UPDATE_SERVICELIST,
		RTC_UPDATED,
		PICTURE_SIZE_CHANGED,
		CABLE_CARD_ONLINE,
		SIGNAL_TYPE_SIMPLE_BACKGROUND_SCAN_FINISH,
		TBD_SIGNAL_LIVETV_CHANNEL_TYPE_UPDATE,
		NotAllScramble,
		AntennaType,
		ChannelBaseScan,
		SyncChannel,
		AntennaConnection,
		AntennaControl,
		ProfileChanged,
		ServiceChanged,
		SyncChannelHbbtv,
		OperatorAppInstallationChanged,
		OperatorAppInstallationReChanged,
		Tvs2CoBA_PictureModeChanged
	}
	/// <summary>
	/// This enumeration type defines the sort order of a query.
	/// </summary>
	public enum SortOrder
	{
		Ascending = 0,
		Descending
	}
	/// <summary>
	/// This enumeration type defines the source.
	/// </summary>
	public enum Source
	{
		Undefined = -1,
		TV = 0,
		AV1,
		AV2,
		AV3,
		SVideo1,
		SVideo2,
		SVideo3,
		Comp1,
		Comp2,
		Comp3,
		PC1,
		PC2,
		PC3,
		HDMI1,
		HDMI2,
		HDMI3,
		HDMI4,
		Scart1,
		Scart2,
		Scart3,
		DVI1,
		DVI2,
		DVI3,
		DualViewDTV,
		DualViewHDMI,
		DualViewAV,
		DualViewScart,
		DualViewComp,
		DualViewPC,
		PlayBack,
		Analysis,
		HybridTV,
		MagicInfo,
		DisplayPort,
		OPS,
		HDBT,
		PlayBackAV
	}
	/// <summary>
	/// This enumeration type defines the state of the source.
	/// </summary>
	public enum SourceState
	{
		None = 0
	}
	/// <summary>
	/// This enumeration type defines the status of a source.
	/// </summary>
	public enum SourceStatus
	{
	}
	/// <summary>
	/// This enumeration type defines the text of a program. The value is the index of the text in
	/// ProgramData.
	/// </summary>
	public enum TextType
	{
		Title = 0,
		ExtendedText,
		GuidanceDesc
	}
	/// <summary>
	/// This enumeration type defines the video encode type.
	/// </summary>
	public enum VideoEncodeType
	{
		Unknown = -1	/**<Unknown encoding*/
	}
}

namespace Tizen.TV.Broadcast.TVService.Types
{
	/// <summary>
	/// The result of a TV service call: the bridges return 0 for success and -1 when the connection is not
	/// established or the IPC message is invalid.
	/// </summary>
	public enum ApiResultCode
	{
		Fail = -1,
		Success = 0,
	}
}
