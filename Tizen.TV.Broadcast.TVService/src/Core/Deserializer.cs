/*
 * Reads replies from a byte stream back into existing objects, steered by each object's runtime
 * type. Each item starts with a 2-byte header and a 4-byte length; the header's top bits give a
 * node type and its low ten bits a tag. DeserializeRunner reads these and branches on the type.
 * Wrappers take raw bytes or strings, arrays and lists fill elements until the length is used, and
 * sorted dictionaries read alternating keys and values. Other classes match tagged fields against
 * headers, and ISpecialMarshal objects read themselves through this instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using SerializationInfo = System.Runtime.Serialization.SerializationInfo;
using Marshal = System.Runtime.InteropServices.Marshal;
using Tizen.TV.Broadcast.TVService.Types;
using System.Collections;

namespace Tizen.TV.Broadcast.TVService.Core
{
    public class Deserializer : IDisposable
    {
        private System.IO.Stream stream = null;
        /// <summary>
        /// Only an owning instance disposes the stream; the copy constructor clears this flag, so
        /// copies share the stream without closing it.
        /// </summary>
        private bool ownsStream = true;

        internal Deserializer(System.IO.Stream stream)
        {
            this.stream = stream;
        }

        internal Deserializer(Deserializer that)
        {
            // With a null argument the stream stays null, and any later read throws.
            if (that != null)
            {
                this.stream = that.stream;
                this.ownsStream = false;
            }
        }

        bool disposed = false;

        /// <summary>
        /// Runs once; later calls return at once. The stream is disposed only when owned, and the
        /// reference is dropped either way, also when called from the finalizer.
        /// </summary>
        internal virtual void Dispose(bool disposing)
        {
            if (disposed) return;
            {
                if (disposing)
                {
                    // Nothing todo
                }
                if (stream != null)
                {
                    Logger.Info("stream");
                    if (ownsStream)
                    {
                        stream.Dispose();
                    }
                    stream = null;
                }

                disposed = true;
            }
        }

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        ~Deserializer() { Dispose(false); }

        internal long GetPosition() { return stream.Position; }

        internal long GetStreamLength() { return stream.Length; }

        internal void SetPosition(long position)
        {
            // Accepts 0 through Length inclusive, so seeking to the very end is allowed.
            if ( position > this.stream.Length || position < 0)
                throw new System.ArgumentOutOfRangeException();

            this.stream.Position = position;
        }
        internal object DeserializeValue(Type type)
        {
            // Enums are read as a 4-byte int.
            if (type.GetTypeInfo().IsEnum)
            {
                type = typeof(int);
            }

            // Reads exactly Marshal.SizeOf(type) bytes and rebuilds the value through unmanaged
            // memory with PtrToStructure, so bytes follow this machine's in-memory layout; a short
            // takes 2 bytes, a double 8.
            int targetSize = Marshal.SizeOf(type);
            var data = new byte[targetSize];
            stream.Read(data, 0, targetSize);
            var buffer = Marshal.AllocHGlobal(targetSize);
            Marshal.Copy(data, 0, buffer, targetSize);
            object retval = Marshal.PtrToStructure(buffer, type);
            Marshal.FreeHGlobal(buffer);

            return retval;
        }

        /// <summary>
        /// Copies size bytes to the address held by the wrapper, which is how VideoControl's locals
        /// get replies; an encoded length of 4 fills exactly one int.
        /// </summary>
        unsafe private void DeserializeValueWrapper(ValueWrapper value, int size)
        {
            byte[] data = new byte[size];
            stream.Read(data, 0, size);
            var buffer = new System.IntPtr(value.Value);
            Marshal.Copy(data, 0, buffer, size);
        }

        internal Formatter.TreeNodeType GetNodeTypeFromHeader(short header)
        {
            // Shifting off the ten tag bits leaves the node type; header 0x0C05 gives type 3.
            short type = (short)(header >> 10);
            return (Formatter.TreeNodeType)type;
        }

        internal short GetTagFromHeader(short header)
        {
            // Keeps the low ten bits, 0 to 1023; 0x0C05 gives tag 5.
            return (short)(header & 1023);
        }

        internal short DeserializeHeader()
        {
            return (short)DeserializeValue(typeof(short));
        }

        internal int DeserializeLen()
        {
            return (int)DeserializeValue(typeof(int));
        }

        internal long GetStreamPosition()
        {
            return stream.Position;
        }

        internal String DeserializeStringUTF8(int len)
        {
            byte[] data = new byte[len];
            stream.Read(data, 0, data.Length);
            return Encoding.UTF8.GetString(data);
        }

        internal String DeserializeStringUTF16(int len)
        {
            byte[] data = new byte[len];
            stream.Read(data, 0, data.Length);
            // Decodes as big-endian UTF-16, and len counts bytes, so 6 bytes give 3 characters.
            return Encoding.BigEndianUnicode.GetString(data);
        }

        internal object DeserializePremitive(Type type)
        {
            // Header and length are always consumed first. Value types then read their own fixed
            // size and ignore len, and strings read len bytes as UTF-8. Any other type returns
            // null after only those six bytes.
            short header = DeserializeHeader();
            int len = DeserializeLen();

            if (type.GetTypeInfo().IsEnum)
            {
                return DeserializeValue(typeof(int));
            }
            else if (type.GetTypeInfo().IsValueType)
            {
                return DeserializeValue(type);
            }
            else if (type.Equals(typeof(String)))

            {
                return DeserializeStringUTF8(len);
            }
            else
            {
                return null;
            }
        }

        internal void DeserializeRunner(object obj)
        {
            Type type = obj.GetType();

            // These objects read their own header and data; nothing is consumed here first.
            if (obj is ISpecialMarshal)
            {
                ((ISpecialMarshal)obj).Deserialize(this);
            }
            else
            {
                short header = DeserializeHeader();
                int len = DeserializeLen();

                // Zero length means no payload, so the object keeps whatever the caller set.
                if (len == 0)
                {
                    return;
                }

                // Branches on the simple type name, so any class bearing one of these names takes
                // that path.
                if (type.Name == "ValueWrapper")
                {
                    DeserializeValueWrapper((ValueWrapper)obj, len);
                }
                else if (type.Name == "StringUTF8Wrapper")
                {
                    ((StringUTF8Wrapper)obj).Str = DeserializeStringUTF8(len).ToString();
                }
                else if (type.Name == "StringUTF16Wrapper")
                {
                    ((StringUTF16Wrapper)obj).Str = DeserializeStringUTF16(len).ToString();
                }
                else if (type.IsArray)
                {
                    // Elements are read back to back until len bytes are used, so the array must
                    // already have len / element size slots; an int array with len 12 needs 3.
                    long endPos = this.stream.Position + len;
                    Type eleType = type.GetElementType();
                    int i = 0;
                    if (eleType == null || !eleType.GetTypeInfo().IsValueType)
                    {
                        throw new ArgumentException("Only ValueType is supported");
                    }
                    while (this.stream.Position < endPos)
                    {
                        object elem = DeserializeValue(eleType);
                        ((Array)obj).SetValue(elem, i);
                        i++;
                    }

                }
                else if (type.Name == "List`1")
                {
                    long endPos = this.stream.Position + len;
                    IList list = (IList)obj;
                    Type eleType = type.GetTypeInfo().GetGenericArguments()[0];

                    if (eleType.Equals(typeof(object)))
                    {
                        // List<object> cannot create elements, so it must come prefilled, and each
                        // existing element is read in place, in order.
                        if (list.Count == 0)
                        {
                            throw new ArgumentNullException();
                        }
                        IEnumerable<object> findList = (IEnumerable<object>)obj;
                        foreach (var ele in findList)
                        {
                            if (ele is ISpecialMarshal)
                            {
                                ((ISpecialMarshal)ele).Deserialize(this);
                            }
                            else
                            {
                                DeserializeRunner(ele);
                            }
                        }
                    }
                    else
                    {
                        if (eleType.GetTypeInfo().IsValueType)
                        {
                            // Value-type lists carry a second header and length inside the outer
                            // one; elements are appended until that inner length is used.
                            DeserializeHeader();
                            int _len = DeserializeLen();
                            long _endPos = this.stream.Position + _len;
                            while (this.stream.Position < _endPos)
                            {
                                object elem = DeserializeValue(eleType);
                                list.Add(elem);
                            }
                        }
                        else{
                            // Strings are read with their own header; other elements are made with
                            // a parameterless constructor and filled recursively, and null results
                            // are left out.
                            while (this.stream.Position < endPos)
                            {
                                object elem;
                                if (eleType.Equals(typeof(string)))
                                {
                                    elem = DeserializePremitive(eleType);
                                }
                                else
                                {
                                    elem = Activator.CreateInstance(eleType);
                                    DeserializeRunner(elem);
                                }

                                if (elem != null)
                                {
                                    list.Add(elem);
                                }
                            }
                        }
                    }
                }
                else if (type.Name == "SortedDictionary`2")
                {
                    long endPos = this.stream.Position + len;
                    IDictionary dict = (IDictionary)obj;
                    Type eleKeyType = type.GetTypeInfo().GetGenericArguments()[0];
                    Type eleValueType = type.GetTypeInfo().GetGenericArguments()[1];

                    // Keys and values alternate until len bytes are used; the indexer means a
                    // repeated key keeps the later value.
                    while (this.stream.Position < endPos)
                    {
                        object elemKey;
                        object elemValue;
                        if (eleKeyType.Equals(typeof(String)) || eleKeyType.GetTypeInfo().IsValueType)
                        {
                            elemKey = DeserializePremitive(eleKeyType);
                        }
                        else
                        {
                            elemKey = Activator.CreateInstance(eleKeyType);
                            DeserializeRunner(elemKey);
                        }

                        if (eleValueType.Equals(typeof(String)) || eleValueType.GetTypeInfo().IsValueType)
                        {
                            elemValue = DeserializePremitive(eleValueType);
                        }
                        else
                        {
                            elemValue = Activator.CreateInstance(eleValueType);
                            DeserializeRunner(elemValue);
                        }
                        dict[elemKey] = elemValue;
                    }

                }
                else
                {
                    // Fields are visited in reflection order and matched against headers in stream
                    // order.
                    FieldInfo[] fs = type.GetTypeInfo().GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                    bool bRestore = true;
                    short tagType = 0;
                    short tag = 0;
                    long objEndPos = this.stream.Position + len;
                    foreach (FieldInfo f in fs)
                    {
                        // A new header is read only when the previous one was used; after a
                        // mismatch the same header is compared with the next field, so untagged
                        // fields and fields with other tags are skipped until one matches.
                        if (bRestore)
                        {
                            tagType = DeserializeHeader();
                            tag = GetTagFromHeader(tagType);
                        }

                        var ta = f.GetCustomAttribute(typeof(TagAttribute), false) as TagAttribute;
                        if (null == ta || !(tag == ta.Tag))
                        {
                            bRestore = false;
                            continue;
                        }

                        bRestore = true;

                        Type fType = f.FieldType;

                        // Steps back over the 2-byte header so the field's own read sees it again.
                        this.stream.Position = this.stream.Position - 2;

                        if (fType.GetTypeInfo().IsValueType || fType.Equals(typeof(String)))
                        {
                            f.SetValue(obj, DeserializePremitive(fType));
                        }
                        else if (fType.IsArray)
                        {
                           // Reads header and length to size the array, then steps back 6 bytes (2
                           // header, 4 length) so the recursive call reads them itself; a 12-byte
                           // int array gets 3 elements.
                           tagType = DeserializeHeader();
                           len = DeserializeLen();

                           this.stream.Position = this.stream.Position - 6;


                           Type eleType = fType.GetElementType();
                           if (eleType == null || !eleType.GetTypeInfo().IsValueType)
                           {
                             throw new ArgumentException("Only ValueType is supported");
                           }

                           Array obj2 = Array.CreateInstance(eleType, len / Marshal.SizeOf(eleType));
                           f.SetValue(obj, obj2);
                           DeserializeRunner(obj2);
                        }
                        else
                        {
                            var aField = Activator.CreateInstance(fType);
                            f.SetValue(obj, aField);
                            DeserializeRunner(aField);
                        }
                    }
                    // Jumps to the end of this object's payload, skipping data for unmatched
                    // fields and any header read but not used.
                    this.stream.Position = objEndPos;
                }

            }
        }

        internal void Deserialize(object obj)
        {
            DeserializeRunner(obj);
        }
    }

}
