using System;

namespace Tizen.TV.Service.ContentService
{
    /// <summary>
    /// Enumeration for change operation type of previews.
    /// </summary>
    /// <feature>http://tizen.org/feature/appfw.service</feature>
    /// <privilege>http://tizen.org/privilege/appmanager.launch</privilege>
    public enum ContentDBOperationType : uint
    {
        /// <summary>
        /// Undefined operation
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// All registered tile by specific application DELETED
        /// </summary> 
        DeleteAll = 1,

        /// <summary>
        /// Individual tile INSERTED or UPDATED
        /// </summary>
        InsertTile = 2,

        /// <summary>
        /// Individual section INSERTED or UPDATED
        /// </summary> 
        InsertSection = 3,

        /// <summary>
        /// All Tiles and sections registered by specific application INSERTED / UPDATED
        /// </summary>
        InsertAll = 4,

        /// <summary>
        /// Preview data external Modify
        /// </summary>
        Modify = 5
    }

    /// <summary>
    /// The ContentDBEventArgs class contains methods and properties  to send event information
    /// when a updating preview is completed.
    /// </summary>
    public class ContentDBEventArgs : EventArgs
    {
        /// <summary>
        /// Creation fucntion for ContentDBEventArgs
        /// </summary>
        /// <param name="appPackageName">Application package name</param>
        /// <param name="operationName">Operation name </param>
        /// <param name="number">section or subsection number</param>
        /// <feature>http://tizen.org/feature/appfw.service</feature>
        /// <privilege>http://tizen.org/privilege/appmanager.launch</privilege>
        public ContentDBEventArgs(string appPackageName, ContentDBOperationType operationName, string number)
        {
            // When built by the message callback, this is never null or empty; such messages are
            // dropped earlier.
            PackageName = appPackageName;
            // From the message callback only Undefined, Modify, InsertAll and DeleteAll occur.
            Operation = operationName;
            // The raw section_id from the message. For DeleteAll it is an empty string, and for
            // InsertAll it is whatever empty value arrived. For Undefined and Modify it is passed
            // through unchanged.
            ID = number;
        }

        /// <summary>
        /// Package name of application.
        /// </summary>
        public string PackageName { get; private set; }

        /// <summary>
        /// Operation type of updated Available value Please see ContentDBOperationType enum class
        /// </summary>
        public ContentDBOperationType Operation { get; private set; }

        /// <summary>
        /// ID of Section or Tile. When operation type is NOT DeleteAll or InsertAll.
        /// 
        /// If Type of Operation is DeleteAll or InsertAll. This id is NULL or Empty.
        /// 
        /// If Type of Operation is InsertSection it means section_1 or section_2. Other case means tile_index
        /// </summary>
        public string ID { get; private set; }
    }
}
