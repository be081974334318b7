namespace Tizen.TV.Broadcast.TVService
{
	/// <summary>
	/// This enumeration type defines IPC message type.
	/// </summary>
	public enum EIPCMessageType
	{
	/// <summary>
	/// Signal message. It would be used when a signal occurs in Server.
	/// </summary>
	IPC_MESSAGE_SIGNAL = 0,

	/// <summary>
	/// Pipeline event message. It would be used when shared pipeline event occurs in Server.
	/// </summary>
	IPC_MESSAGE_PIPELINE_EVENT,

	/// <summary>
	/// Data message. It would be used when binary data is transfered from Server.
	/// </summary>
	IPC_MESSAGE_DATA,

	/// <summary>
	/// Program message.It would be used when present program changes in Server.
	/// </summary>
	IPC_MESSAGE_PROGRAM,

	/// <summary>
	/// Section message. It would be user when section changes in Server.
	/// </summary>
	IPC_MESSAGE_SECTION,

	/// <summary>
	/// Text data message. It would be used to noticed when ready to receive java ME's callback event.
	/// </summary>
	IPC_MESSAGE_TEXTDATA,

	/// <summary>
	/// Digital Storage Media. It would be used when external storage(HDD/USB) event ocucrs.
	/// </summary>
	IPC_MESSAGE_DSM,

	/// <summary>
	/// Status of copy protection.
	/// </summary>
	IPC_MESSAGE_COPY_PROTECTION,

	/// <summary>
	/// Data with PES packets.
	/// </summary>
	IPC_MESSAGE_PESDATA,

	/// <summary>
	/// Data with PES packets for external device.
	/// </summary>
	IPC_MESSAGE_EXPESDATA,

	/// <summary>
	/// Hybrid TV.
	/// </summary>
	IPC_MESSAGE_HT,

	/// <summary>
	/// This enum type is for ATSC3.0 signalling signal.
	/// </summary>
	IPC_MESSAGE_ATSC3SIGNALLING,

	/// <summary>
	/// This enum type is for ATSC3.0 MPD signal.
	/// </summary>
	IPC_MESSAGE_ATSC3MPD,

	/// <summary>
	/// This enum type is for ATSC3.0 routellite session linkage signal.
	/// </summary>
	IPC_MESSAGE_ATSC3LINKAGE,

	/// <summary>
	/// Maximum value of message type data.
	/// </summary>
	IPC_MESSAGE_MAX
	}
}
