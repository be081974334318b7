using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Diagnostics;
using TVS_Type = Tizen.TV.Broadcast.TVService.Types;
using static Tizen.TV.Broadcast.TVService.Core.Formatter;
namespace Tizen.TV.Broadcast.TVService.Core
{
	/// <summary>
	/// This class is to serialize the data regarding IPC in the TV Service.
	/// </summary>
	public class Serializer : IDisposable
	{
		// member
		private Stream      stream;
		/// <summary>
		/// Guards against double disposal; the finalizer and Dispose() can both reach
		/// Dispose(bool).
		/// </summary>
		private bool        disposed = false;

		/// <summary>
		/// Initializes a new instance of the Serializer class.
		/// </summary>
		internal Serializer(Stream stream)
		{
			// The stream is not copied: the serializer writes into, and on disposal disposes, the
			// caller's stream.
			this.stream = stream;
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

			// The stream is disposed even when called from the finalizer, so a serializer built
			// over a shared stream closes it for every other holder.
			if (stream != null) {
				Logger.Info("stream", "Dispose");
				stream.Dispose();
				stream = null;
			}
			disposed = true;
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
		/// Finalizer of this class.
		/// </summary>
		~Serializer()
		{
			Dispose(false);
		}

		/// <summary>
		/// Initializes a new instance of the Serializer class.
		/// </summary>
		internal Serializer(Serializer that)
		{
			if (that != null) {
				// Both instances share one stream, so disposing either one disposes the stream
				// under the other.
				this.stream = that.stream;
			}
		}

		/// <summary>
		/// Return the current stream position.
		/// </summary>
        internal int GetStreamPosition()
		{
			// Truncates to int; streams over 2 GB would report a wrong position.
			return (int)stream.Position;
		}

		/// <summary>
		/// Return the total stream length.
		/// </summary>
		internal int GetStreamLength()
		{
			return (int)stream.Length;
		}

		/// <summary>
		/// Serialize a data and store to stream.
		/// </summary>
		internal void WriteStructedObject(Object obj)
		{
			// obj must be non-null and either blittable or marshal-formatted, or Marshal.SizeOf
			// throws.
			Type objType = obj.GetType();
			// Enums are converted to int first because Marshal cannot size or copy a boxed enum;
			// every enum therefore goes over the wire as 4 bytes.
			if (objType.GetTypeInfo().IsEnum) {
				try {
					obj = Convert.ToInt32(obj);
				} catch (InvalidCastException) {
					System.Reflection.TypeInfo typeInfo = objType.GetTypeInfo();
					Logger.Fatal(String.Format("{0} inherits from {1}.",typeInfo, typeInfo.BaseType));
					Logger.Fatal("full name=" + typeInfo.FullName + ".");
					if (objType == typeof(TVS_Type.Profile)) {
						Logger.Fatal(String.Format("profile={0}", (TVS_Type.Profile)obj));
					}
					// The failure is only logged for diagnosis and then rethrown unchanged.
					throw;
				}
			}
			// Copies the native layout, so byte order and padding are those of the running
			// platform.
			int dataSize = Marshal.SizeOf(obj);
			byte[] data = new byte[dataSize];
			IntPtr unmanagedData = Marshal.AllocHGlobal(dataSize);
			Marshal.StructureToPtr(obj, unmanagedData, false);
			Marshal.Copy(unmanagedData, data, 0, dataSize);
			Marshal.FreeHGlobal(unmanagedData);
			stream.Write(data, 0, dataSize);
		}

		/// <summary>
		/// Serialize string in UTF-8(8-bit Unicode Transformation Format).
		/// </summary>
		internal void WriteStringUTF8(string str)
		{
			Byte[] data = System.Text.Encoding.UTF8.GetBytes(str);
			stream.Write(data, 0, data.Length);
		}

		/// <summary>
		/// Serialize string in UTF-16(16-bit Unicode Transformation Format).
		/// </summary>
		internal void WriteStringUTF16(string str)
		{
			// UTF-16 is written big-endian with no byte-order mark, while UTF8 strings are written
			// as raw bytes; neither adds a terminator.
			Byte[] data = System.Text.Encoding.BigEndianUnicode.GetBytes(str);
			stream.Write(data, 0, data.Length);
		}

		/// <summary>
		/// Serialize Dummy bytes of only 4 byte.
		/// </summary>
		internal void WriteDummyLength()
		{
			// Reserves the 4-byte length slot that Writelenth later patches in place.
			stream.WriteByte(0);
			stream.WriteByte(0);
			stream.WriteByte(0);
			stream.WriteByte(0);
		}

		/// <summary>
		/// Serialize length.
		/// </summary>
		internal void Writelenth(long position, int len)
		{
			// A boxed int has a marshalled size of 4, so this always patches exactly the 4
			// reserved bytes, in native byte order.
			Object obj = len;
			int    dataSize = Marshal.SizeOf(obj);
			Byte[] data = new byte[dataSize];
			IntPtr unmanagedData = Marshal.AllocHGlobal(dataSize);

			Marshal.StructureToPtr(obj, unmanagedData, false);
			Marshal.Copy(unmanagedData, data, 0, dataSize);
			Marshal.FreeHGlobal(unmanagedData);
			stream.Position = position;
			stream.Write(data, 0, dataSize);
			// Returns to the end so later writes append after the patched length; callers rely on
			// every write happening at the end.
			stream.Position = stream.Length;
		}

		/// <summary>
		/// Serialize header. The detailed sturcture can be referred by API specification.
		/// </summary>
		internal void WriteHeader(TreeNodeType nodeType, TVS_Type.TagAttribute tagAttr)
		{
			Byte[] headerData = new Byte[2];

			if (tagAttr == null) {
				// Without a tag, only the node type is set and the tag byte is zero.
				headerData[0] = (byte)(((Int16)nodeType & 0x3F) << 2);
				headerData[1] = 0;
			} else {
				// Example: BranchList (2) with tag 0x105 gives (2<<2) | (0x100>>8) = 0x09 and a
				// low byte of 0x05.
				headerData[0] = (byte)(((Int16)nodeType & 0x3F) << 2 | ((tagAttr.Tag & 0x300) >> 8));
				headerData[1] = (byte)(tagAttr.Tag);
			}

			// The low tag byte goes first, then the type byte, so 0x05 0x09 in the example above.
			stream.WriteByte(headerData[1]);
			stream.WriteByte(headerData[0]);
		}

		/// <summary>
		/// Logger that prints memory data.
		/// </summary>
		internal void PrintMemoryStream()
		{
			// Calls ToArray for every byte and assumes the stream is a MemoryStream; use it only
			// for debugging small buffers.
			for (int i = 0; i < stream.Length; i++) {
				Logger.Debug(String.Format("{0:d} ", ((MemoryStream)stream).ToArray()[i]));
			}
			Logger.Debug("");
		}

		/// <summary>
		/// Logger that prints memory data with string.
		/// </summary>
		internal void PrintMemoryStream(string msg)
		{
			Logger.Debug(msg);
			PrintMemoryStream();
		}

		// Serialization function

		/// <summary>
		/// Serialize object.
		/// </summary>
		internal void SerializeRunner(TVS_Type.TagAttribute objTagData, Object obj)
		{
			Type objType = obj.GetType();
			// Recorded before any branch; the branches overwrite it after their own header is
			// written.
			Int64 posBeforeLength = stream.Position;

			// The implementer writes its own header, length slot and length; nothing is written
			// here.
			if (obj is ISpecialMarshal) {
				((ISpecialMarshal)obj).Serialize(this, objTagData);
			} else if (objType.GetTypeInfo().IsValueType) {
				WriteHeader(TreeNodeType.LeafVariable, objTagData);
				posBeforeLength = stream.Position;
				WriteDummyLength();
				WriteStructedObject(obj);
				// The length counts only the payload after the 4-byte slot. Example: "ab" as UTF8
				// gives header 2 bytes + slot 4 + data 2, so the length is 2.
				Writelenth(posBeforeLength, (int)(stream.Length - posBeforeLength - 4));
			} else if (objType.Equals(typeof(String))) {
				WriteHeader(TreeNodeType.LeafVariable, objTagData);
				posBeforeLength = stream.Position;
				WriteDummyLength();
				WriteStringUTF8(obj as string);
				Writelenth(posBeforeLength, (int)(stream.Length - posBeforeLength - 4));
			} else if (objType.Name == "StringUTF8Wrapper") {
				TVS_Type.StringUTF8Wrapper stringUTF8 = obj as TVS_Type.StringUTF8Wrapper;
				if (stringUTF8 != null) {
					WriteHeader(TreeNodeType.LeafVariable, objTagData);
					posBeforeLength = stream.Position;
					WriteDummyLength();
					WriteStringUTF8(stringUTF8.Str);
					Writelenth(posBeforeLength, (int)(stream.Length - posBeforeLength - 4));
				}
			} else if (objType.Name == "StringUTF16Wrapper") {
				TVS_Type.StringUTF16Wrapper stringUTF16 = obj as TVS_Type.StringUTF16Wrapper;
				if (stringUTF16 != null) {
					WriteHeader(TreeNodeType.LeafVariable, objTagData);
					posBeforeLength = stream.Position;
					WriteDummyLength();
					WriteStringUTF16(stringUTF16.Str);
					Writelenth(posBeforeLength, (int)(stream.Length - posBeforeLength - 4));
				}
			} else if (objType.IsArray) {
				WriteHeader(TreeNodeType.LeafVariable, objTagData);
				posBeforeLength = stream.Position;
				WriteDummyLength();
				Type elementType = objType.GetElementType();
				Array arrayObj = (Array)obj;
				// Only value-type elements are accepted; they are packed back to back with no
				// per-element header.
				if (elementType == null || !elementType.GetTypeInfo().IsValueType) {
					throw new ArgumentException("Only ValueType is supported");
				}
				foreach (Object item in arrayObj) {
					WriteStructedObject(item);
				}
				Writelenth(posBeforeLength, (int)(stream.Length - posBeforeLength - 4));
			} else if (objType.Name == "List`1") {
				WriteHeader(TreeNodeType.BranchList, objTagData);
				posBeforeLength = stream.Position;
				WriteDummyLength();
				Type elementType = objType.GetTypeInfo().GetGenericArguments()[0];
				IList list = (IList)obj;
				IEnumerable enumerator = (IEnumerable)obj;
				// An empty list writes only the branch header with length 0.
				if (list.Count > 0) {
					if (elementType.GetTypeInfo().IsValueType) {
						// Value-type elements go into one untagged LeafVariable child that holds
						// all items packed together.
						Int64 posBeforeLength2 = stream.Position;
						WriteHeader(TreeNodeType.LeafVariable, null);
						posBeforeLength2 = stream.Position;
						WriteDummyLength();
						foreach (Object item in enumerator) {
							WriteStructedObject(item);
						}
						Writelenth(posBeforeLength2, (int)(stream.Length - posBeforeLength2 - 4));
					} else {
						// Reference-type elements are each written as their own untagged node.
						foreach (Object item in enumerator) {
							SerializeRunner(null, item);
						}
					}
				}
				Writelenth(posBeforeLength, (int)(stream.Length - posBeforeLength - 4));
			} else if (objType.Name == "SortedDictionary`2") {
				WriteHeader(TreeNodeType.BranchList, objTagData);
				posBeforeLength = stream.Position;
				WriteDummyLength();
				IDictionary dictionary = (IDictionary)obj;

				// Keys and values alternate as untagged sibling nodes, in the dictionary's sorted
				// key order.
				foreach (DictionaryEntry entry in dictionary) {
					SerializeRunner(null, entry.Key);
					SerializeRunner(null, entry.Value);
				}
				Writelenth(posBeforeLength, (int)(stream.Length - posBeforeLength - 4));
			} else { // User Class or Struct
				FieldInfo[] fieldInfos = obj.GetType().GetTypeInfo().GetFields(
					BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

				// Program output serialization start
				WriteHeader(TreeNodeType.BranchList, objTagData);
				posBeforeLength = stream.Position;
				WriteDummyLength();
				// Fields are written in the order reflection returns them, including private ones;
				// a field without a TagAttribute gets tag 0.
				foreach (FieldInfo fieldInfo in fieldInfos) {
					// For variable value serialization
					TVS_Type.TagAttribute childTagData = Attribute.GetCustomAttribute(fieldInfo, typeof(TVS_Type.TagAttribute)) as TVS_Type.TagAttribute;
					// A null field value makes the recursive call throw at obj.GetType().
					Object childObject = fieldInfo.GetValue(obj);
					SerializeRunner(childTagData, childObject);
				}
				Writelenth(posBeforeLength, (int)(stream.Length - posBeforeLength - 4));
			}
		}

		/// <summary>
		/// Serialize a data to stream.
		/// </summary>
		internal void Serialize(TVS_Type.TagAttribute attr, Object obj)
		{
			SerializeRunner(attr, obj);
		}
	}
}
