namespace Tizen.TV.Broadcast.TVService.Types
{
	/// <summary>
	/// This enumeration type defines the Aspectratio type.
	/// </summary>
	public enum ASpectRatioType
	{
		/// <summary>
		/// Enums are serialized as their int value, so reordering members changes the numbers sent
		/// to the service.
		/// </summary>
		Auto   = 0,
		A16x9,
		A4x3,
		Wide4x3,
		Zoom1,	/**< 4X3 Zoom1 */
		Zoom2,
		Zoom1DN,
		Hzoom,
		Full,
		Wide,
		Zoom,
		Auto1,
		Auto2,
		AFD14x9,
		Max			
	}
	/// <summary>
	/// Represents class for Afd Scale
	/// </summary>
	public enum AfdScale
	{
		None = 0,
 		CentreCutOut,
		Centre16x9,
		Top16x9,
		Centre14x9,
		Top14x9,
		CentreCutOut14x9,
		Max
	}
	/// <summary>
	/// This enumeration type defines the Antenna mode.
	/// </summary>
	public enum AntennaMode
	{
		/// <summary>
		/// Starts at -1, so Air is 0 and Max is 3.
		/// </summary>
		Undefined = -1,	/**<Undefined*/
		Air = 0,   		/**<Air antenna*/
		Cable,	  		/**<Cable antenna*/
		Satellite,  	/**<Satellite antenna*/
		Max
	}
	/// <summary>
	/// This enumeration type defines the aspect ratio.
	/// </summary>
	public enum AspectRatioType
	{
		Unknown = 0,		/**<Aspect ratio is unknown*/
		Ratio1x1 = 1,	/**<Ratio is 1:1*/
		Ratio3x4 = 2,	/**<Ratio is 3:4*/
		Ratio9x16 = 3,	/**<Ratio is 9:16*/
		Ratio1x221 = 4	/**<Ratio is 1:2.21*/
	}
	/// <summary>
	/// This enumeration type defines the audio encode type.
	/// </summary>
	public enum AudioEncodeType
	{
		/// <summary>
		/// Unknown is -1, so AC3 is 0 and each following member counts up from there.
		/// </summary>
		Unknown = -1,		/**<Unknown encoding*/
		AC3 = 0,			/**<AC3 encoding*/
		AC4,				/**<AC4 encoding*/
		MPEG2,				/**<MPEG2 encoding*/
		AAC,				/**<AAC encoding*/
		HE_AAC,				/**<HE-AAC encoding*/
		EnhancedAC3,		/**<Enhanced AC3 encoding*/
		AC3_5_1,			/**<AC3_5_1 encoding*/
		EnhancedAC3_5_1,	/**<Enhanced AC3_5_1 encoding*/
		MPEG4_AAC,			/**<MPEG4 AAC encoding*/
		DTS,				/**<DTS encoding*/
		HE_AAC5_1, 		/**<HE_AAC 5.1 encoding*/
		DRA,				/**<DRA encoding*/
		DTSHD_LBR,  		/**<DTSHD_LBR encoding*/
		DTSHD, 			/**<DTSHD encoding*/
		HE_AAC_V2 ,		/**<HE_AAC_V2 encoding*/
		HE_AAC_V2_5_1,	/**<HE_AAC_V2 5.1 encoding*/
		DRA_1_0,			/**<DRA 1.0 encoding*/
		DRA_2_0,			/**<DRA 2.0 encoding*/
		DRA_2_1,			/**<DRA 2.1 encoding*/
		DRA_3_0,			/**<DRA 3.0 encoding*/
		DRA_3_1,			/**<DRA 3.1 encoding*/
		DRA_4_0,			/**<DRA 4.0 encoding*/
		DRA_4_1,			/**<DRA 4.1 encoding*/
		DRA_5_0,			/**<DRA 5.0 encoding*/
		DRA_5_1,			/**<DRA 5.1 encoding*/
		MPEGH,			/**<MPEGH encoding*/
		TRUEHD,			/**<TRUE HD encoding*/
		HE_ACC_INDICATOR_ACC, /**<Indicator of the presence of HE-AAC aggregate component*/
		MAX,			/**<Maximum encoding*/
		Wmapro,
		Wma,
		Pcm,
		Ogg,
		Mp3,
		Mlp,
		LpcmDvd,
		LpcmBluray,
		Dtsx,
		Dtse,
		BSSAC3,
		BSSAAC,
		Aif,
		Adpcm,
		// Encodings CoBA's audio-language tile names that no value above is.
		HE_AAC4,
		AAC4,
		DTS_MASTER_AUDIO,
		G711_A2,
		G711_A1,
		DOLBY_MS12,
		OPUS,
		VORBIS,
		AMR,
		DDPLUS,
	}
	/// <summary>
	/// This enumeration type defines the audio type.
	/// </summary>
	public enum AudioType
	{
		Invalid = -1,		/**<Invalid audio type*/
		Undefined = 0,
		CleanEffects,
		HearingImpaired,
		VisualImpaired
	}
	/// <summary>
	/// Represents class for Auto adjustment state
	/// </summary>
	public enum AutoAdjustmentState
	{
		Finish = 0,
		Start,
		Terminate
	}
	/// <summary>
	/// This enumeration value defines the channel bandwidth
	/// </summary>
	public enum Bandwidth
	{
		/// <summary>
		/// Max is set to 5, the same value as B712M.
		/// </summary>
		Unknown = -1,
		B5M = 0,	/**<5 Mhz*/
		B6M,		/**<6 Mhz*/
		B7M,		/**<7 Mhz*/
		B8M,		/**<8 Mhz*/
		B10M,		/**<10 Mhz*/
		B712M,	/**<7-12 Mhz*/
		Max = 5
	}
	/// <summary>
	/// Represents class for broadcast company
	/// </summary>
	public enum BroadCaster
	{
		Unknown = -1,
		None = 0,
		Min,
		/// <summary>
		/// TDC shares value 1 with Min; the following members count up from 1.
		/// </summary>
		TDC = Min,
		TeliaStofa,
		ComHem,
		Valsalin,
		CanalDigital,
		Get,
		UPC,
		GeneralCable,
		Meidaset,
		Numericable,
		Smartcity,
		Telenet,
		Blizoo,
		Other,
		SatelliteTivu,
		SatelliteCanalDigital,
		SatelliteFreeSat,
		SatelliteCDTVV,
		SatelliteAstraHDPlus,
		SatelliteDigitalPlus,
		SatelliteCyfraPlus,
		SatelliteDSMART,
		SatelliteDigiTurk,
		SatelliteSkyD,
		SatelliteFransat,
		SatelliteFreeviewNZ,
		SatelliteNNK,
		SatelliteORF,
		SatelliteSkylink,
		SatelliteAirtel,
		SatelliteHDAustria,
		SatelliteOTAU,
		RCS,
		SatelliteMAGYARORSZAG,
		VietnamVTVCab,
		VietnamHTVC,
		VietnamSCTV,
		SatellitePolsat,
		SatelliteTricolor,
		SatelliteTelekarta,
		SatelliteNTVPluS,
		MTSCable,
		SatelliteSundirect,
		Rostelecom,
		Voo,
		SatelliteDigi,
		Akado,
		SatelliteMTS,
		Telekom,
		SatelliteDISHTV,
		KCCL,
		GTPL,
		DEN,
		ERTelekom,
		NetherlandsCable,
		Volia,
		CosmosRegion,
		CosmosMMDS,
		CosmosCable,
		IMCL,
		NXT,
		NET,
		Telefonica,
		Skycable,
		Diveo,
		SimpliTV,
		Vectra,
		Max
	}
	/// <summary>
	/// This enumeration value defines the built-in sound to play.
	/// </summary>
	public enum BuiltinSound
	{
		QuickReportChime1,
		QuickReportChime2,
		QuickReportChime3,
		QuickReportChime4,
		QuickReportChime5,
		ButtonOperationSound1,
		ButtonOperationSound2,
		ButtonOperationSound3,
		ButtonOperationSound4,
		ButtonOperationSound5,
		ButtonOperationSound6,
		ButtonOperationSound7,
		ButtonOperationSound8,
		AlertSound,
		NotAvailable1,
		NotAvailable2
	}
	/// <summary>
	/// This enumeration type is for CRID type.
	/// </summary>
	public enum CRIDType
	{
		/// <summary>
		/// Values are not sequential: the TVA kinds are 0 to 3 and the others 49 to 52, so the
		/// declaration order is not the numeric order.
		/// </summary>
		AllCRID = 0,				/**< All CRIDs(program CRID, series CRID and recommended) combined together with TVA Program prefix "crid://" */
		TVAProgramCRID = 1, 		/**< Program CRID with TVA Program prefix "crid://" */
		ProgramCRID = 49,			/**< CRID for a program from ARIB information and started with "crid://" */
		TVASeriesCRID = 2,			/**< Series CRID with TVA series prefix "crid://" */
		SeriesCRID = 50,			/**< CRID for a series, started with "crid://" */
		TVARecommendationCRID = 3,	/**< Recommended CRID with TVA recommended prefix "crid://" */
		RecommendationCRID = 51,	/**< CRID for a recommended program, started with "crid://" */
		UnknownCRID = 52			/**< CRID for a unknown program, started with "crid://" */	
	}
	/// <summary>
	/// This enumeration type is for the caption data mode.
	/// </summary>
	public enum CaptionDataMode
	{
		Invalid = -1, /**< Invalid caption dataMode caption dataMode.*/
		Digital = 0, /**< Digital caption dataMode.*/
		Analog, /**< Analog caption dataMode.*/
		Field,
	}    
	/// <summary>
	/// This enumeration type defines the channel type (media type).
	/// </summary>
	/// <remarks>
	/// <c>Value 0 of the member is undefined</c>
	/// </remarks>
	public enum ChannelType
	{
		Unknown = -1,
		/// <summary>
		/// 0 is unused; CDTV is 4, then values jump to 7 for SDTV.
		/// </summary>
		ATV = 1,		/**<Analogue TV*/
		DTV,			/**<Digital TV*/
		CATV,			/**<Cable TV*/
        	CDTV,			/**<Digital Cable TV*/
		SDTV = 7,		/**<Satellite TV*/
		Media,			/**<Media TV*/
		Virtual,		/**<Virtual TV*/
		HotelIpTV,		/**<IP Hotel Hybrid TV*/
		HotelEXT,		/**<EXT Hotel Hybrid TV*/
		Max
	}
	/// <summary>
	/// Represents class for DataFeed Test
	/// </summary>
	public enum CommonTag : short
	{
		/// <summary>
		/// default Common tag
		/// </summary>
		Empty = 0
	}
	/// <summary>
	/// Represents class for Dfc.
	/// </summary>
	public enum DFC
	{
		Unknown = -1, /**< Unknown DFC */
		None = 0, /**< No DFC */
		CCO = 1, /**< CCO DFC */
		/*	LB16x9 and LB14x9 are deprecated */
		LB16x9 = 2, /**< LB 16x9 DFC */
		LB14x9 = 3 /**< LB 14x9 DFC */
	}
	/// <summary>
	/// Represents class for DLNAMediaProfile
	/// </summary>
	public enum DLNAMediaProfile
	{
		MpegDirecTVSD = 0,
		AavTsHpHdAc3,
		MpegTsHdNa
	}
	/// <summary>
	/// Represents class for DigitalCopy Control
	/// </summary>
	public enum DigitalCopyControl
	{
		JpnCopyFree = 0,
		JpnCopyTenTimes,
		JpnCopyOnce,
		JpnCopyOnceTsoutDisabled,
		JpnCopyNever,
		JpnCopyNeverTsoutDisabled,
		JpnOutputProhibited
	}
	/// <summary>
	/// This enumeration type defines the direction of either vertical or horizontal.
	/// </summary>
	/// <remarks>
	/// <c>Both Horizontal and vertical are giving only the meaning of others.<br />
	/// Taking care of the existence of own value, compare with null.</c>
	/// </remarks>
	public enum Direction
	{
		Horizontal = 0,        /**<Horizontal*/
		Vertical               /**<Vertical*/
	}
	/// <summary>
	/// This enumeration type is for hybrid SBT type.
	/// </summary>
	public enum EHybridSBTType
	{
		Invalid = -1,	/**<Invalid type*/
		DVB = 0,		/**<DVB type*/
		TTX,			/**<TTX type*/
		MAX				/**<Maximum type*/
	}
	/// <summary>
	/// This enumeration type defines the epg raw state.
	/// </summary>
	/// <remarks>
	/// <c>Possibly implemented in the latter, depending on the requirement</c>
	/// </remarks>
	public enum EPGRawState
	{
		/// <summary>
		/// Apart from New (0), the values are single bits and can be combined as flags.
		/// </summary>
		New = 0,	/**< It is newly acquired */
		Timeout = 1,	/**< Event timeout */
		Available = 2,	/**< Acquire with partly up to date data */
		Complete = 4,	/**< Acquire with complete and up to date data */
		Inline = 8,		/**< It is reordered */
		Monitor = 16		/**< It is being acquired */
	}
	/// <summary>
	/// This enumeration type defines the emergency warning signal state.
	/// </summary>
	/// <remarks>
	/// <c>Possibly implemented in the latter, depending on the requirement</c>
	/// </remarks>
	public enum EmergencyWarningSignalState 
	{
		End = 0,	/**< Emergency warning end */
		Start		/**< Emergency warning start */
	}
	/// <summary>
	/// Represents class for Exception Screen state
	/// </summary>
	public enum ExceptionScreenStateType
	{
		MLS = 0,
		MHL,
		PC,
		Effect3D,
		WideModel
	}
	/// <summary>
	/// Represents class for GameMode
	/// </summary>
	public enum GameMode
	{
		Theater = 0,
		G3D,
		Normal
	}
}
