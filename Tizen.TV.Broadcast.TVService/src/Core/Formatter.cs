using System;
using System.IO;
using TVS_Type = Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.Core
{
	/// <summary>
	/// This class contains member classes and methods regarding IPC in the TV Service.
	/// </summary>
	public class Formatter : IDisposable
	{
		// member
		private MemoryStream  inputStream;
		private MemoryStream  outputStream;
		private bool          disposed = false;

		/// <summary>
		/// Initializes a new instance of the Formatter class.
		/// </summary>
		internal Formatter()
		{
			// Serialize writes into inputStream; Deserialize reads from outputStream.
			inputStream = new MemoryStream();
			outputStream = new MemoryStream();
		}

		/// <summary>
		/// This method is to explicitly dispose all TV service resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// This method is to explicitly dispose all TV service resources.
		/// </summary>
		internal virtual void Dispose(bool disposing)
		{
			if (disposed)
				return;

			if (disposing) {
			}

			if (inputStream != null) {
				Logger.Info("inputStream", "Dispose");
				inputStream.Dispose();
				inputStream = null;
			}

			if (outputStream != null) {
				Logger.Info("outputStream", "Dispose");
				outputStream.Dispose();
				outputStream = null;
			}

			disposed = true;
		}
		
		/// <summary>
		/// Finalizer of this class.
		/// </summary>
		~Formatter()
		{
			Dispose(false);
		}

		/// <summary>
		/// Retrieve all data in the input stream.
		/// </summary>
		internal Byte[] GetInputStream()
		{
			return inputStream.ToArray();
		}

		/// <summary>
		/// Store data to the output stream.
		/// </summary>
		internal void SerOutputStream(Byte[] buffer, int offset, int count)
		{
			outputStream.Write(buffer, offset, count);
			// Rewinds so the next Deserialize reads from the start of the received data.
			outputStream.Position = 0;
		}

		/// <summary>
		/// Retrieve all data in the output stream.
		/// </summary>
		internal Byte[] GetOutputStream()
		{
			return outputStream.ToArray();
		}

		/// <summary>
		/// Serializer
		/// </summary>
		internal void Serialize(TVS_Type.TagAttribute attr, Object obj)
		{
			// Disposing the serializer also disposes inputStream; MemoryStream.ToArray still
			// returns its content afterwards, but later writes fail.
			using (Serializer serializer = new Serializer(inputStream)) {
				serializer.Serialize(attr, obj);
			}
		}

		/// <summary>
		/// Deserializer
		/// </summary>
		internal void Deserialize(Object obj)
		{
			// Likewise disposes outputStream once the read completes.
			using (Deserializer deserializer = new Deserializer(outputStream)) {
				deserializer.Deserialize(obj);
			}
		}

		/// <summary>
		/// Copy stream from input to output.
		/// </summary>
		internal void CopyStreamFromInputToOutput()
		{
			// Appends to whatever outputStream already holds, then rewinds for reading.
			for (int i = 0; i < inputStream.Length; i++) {
				outputStream.WriteByte(inputStream.ToArray()[i]);
			}
			outputStream.Position = 0;
		}

		/// <summary>
		/// WriteHeader keeps only the low 6 bits, so values must stay below 64.
		/// </summary>
		internal enum TreeNodeType : Int16
		{
			LeafFixed = 0,
			LeafVariable,
			BranchList,
			BranchMap,
		};
	}
}
