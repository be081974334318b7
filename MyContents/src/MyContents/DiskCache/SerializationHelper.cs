/*
 * Saves and loads objects as DataContractSerializer XML files; DiskCache uses it for its
 * key-to-path and key-to-tick dictionaries.
 */
using System.Runtime.Serialization;
using System.IO;

namespace MyContents.DiskCache
{
    public static class SerializationHelper
    {
        public static void WriteBinaryFile<T>(string filePath, T objectToWrite, bool append = false)
        {
            CacheLog.E("WriteBinaryFile  start");
            // FileMode.Create truncates an existing file, so a normal write replaces the whole
            // previous contents; append adds another document after them.
            using (FileStream stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create))
            {
                // When an instance is given, its runtime type is used so that derived types
                // serialize fully, under the root element name of T.
                var rootName = new XsdDataContractExporter().GetRootElementName(typeof(T));
                DataContractSerializer serializer = new DataContractSerializer(objectToWrite == null ? typeof(T) : objectToWrite.GetType(), rootName.Name, rootName.Namespace);
                serializer.WriteObject(stream, objectToWrite);
            }
            CacheLog.E("WriteBinaryFile  end");
        }

        public static T ReadBinaryFile<T>(string filePath)
        {
            CacheLog.E("ReadBinaryFile  start");
            // FileMode.Open throws if the file is missing, and ReadObject throws when the content
            // is not a T; DiskCache checks existence first and catches read errors.
            using (FileStream stream = File.Open(filePath, FileMode.Open))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(T));
                return (T)serializer.ReadObject(stream);
            }

        }
    }
}
