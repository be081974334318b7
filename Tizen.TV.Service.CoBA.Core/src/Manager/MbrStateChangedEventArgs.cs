using System;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
	/// <summary>
	/// This is an <see cref="EventArgs" /> class for data contained on MBR State Changed event.
	/// </summary>
	public class MbrStateChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the event type.
		/// </summary>
		public MbrStateEvent EventType = MbrStateEvent.UNDEFINED;

		/// <summary>
		/// Gets the current source.
		/// </summary>
		public SourceType Source = SourceType.Undefined;

		/// <summary>
		/// Gets the old source.
		/// </summary>
		public SourceType OldSource = SourceType.Undefined;
	}
}
