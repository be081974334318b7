using System;

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// Holds the hybrid subtitle settings. The Tag values below are attached to the private fields
    /// through the Tag attribute, so each number marks one field and should not be renumbered or
    /// reused.
    /// </summary>
    public class HybridSBT
    {
        public enum Tag
        {
            SBTType = 0,
            PID = 1,
            CompositionPageID = 2,
            AncillaryPageID = 3,
            MagazineNumber = 4,
            PageNumber = 5,
            ComponentTag = 6,
            SBTMode = 7,
            Language = 8
        }
        /// <summary>
        /// The Type of sbt
        /// </summary>
        [Tag(Tag.SBTType)]
        private EHybridSBTType _sbtType;
        /// <summary>
        /// The PID
        /// </summary>
        [Tag(Tag.PID)]
        private UInt16 _pid;
        /// <summary>
        /// The CompPageId
        /// </summary>
        [Tag(Tag.CompositionPageID)]
        private UInt16 _compPageId;
        /// <summary>
        /// The AncPageId
        /// </summary>
        [Tag(Tag.AncillaryPageID)]
        private UInt16 _ancPageId;
        /// <summary>
        /// The magazine
        /// </summary>
        [Tag(Tag.MagazineNumber)]
        private byte _magazine;
        /// <summary>
        /// The page
        /// </summary>
        [Tag(Tag.PageNumber)]
        private byte _page;
        /// <summary>
        /// The ComponentTag
        /// </summary>
        [Tag(Tag.ComponentTag)]
        private byte _componentTag;
        /// <summary>
        /// The SBTType
        /// </summary>
        [Tag(Tag.SBTMode)]
        private SBTType _sbtMode;
        /// <summary>
        /// The LanguageCode
        /// </summary>
        [Tag(Tag.Language)]
        private LanguageCode _language;

        /// <summary>
        /// Gets or sets the Type of sbt
        /// </summary>
        public EHybridSBTType sbtType
        {
            get { return _sbtType; }
            set { _sbtType = value; }
        }
        /// <summary>
        /// Gets or sets the PID
        /// </summary>
        public UInt16 pid
        {
            get { return _pid; }
            set { _pid = value; }
        }
        /// <summary>
        /// Gets or sets the CompPageId
        /// </summary>
        public UInt16 compPageId
        {
            get { return _compPageId; }
            set { _compPageId = value; }
        }
        /// <summary>
        /// Gets or sets the AncPageId
        /// </summary>
        public UInt16 ancPageId
        {
            get { return _ancPageId; }
            set { _ancPageId = value; }
        }
        /// <summary>
        /// Gets or sets the magazine
        /// </summary>
        public byte magazine
        {
            get { return _magazine; }
            set { _magazine = value; }
        }
        /// <summary>
        /// Gets or sets the page
        /// </summary>
        public byte page
        {
            get { return _page; }
            set { _page = value; }
        }
        /// <summary>
        /// Gets or sets the ComponentTag
        /// </summary>
        public byte componentTag
        {
            get { return _componentTag; }
            set { _componentTag = value; }
        }
        /// <summary>
        /// Gets or sets the SBTType
        /// </summary>
        public SBTType sbtMode
        {
            get { return _sbtMode; }
            set { _sbtMode = value; }
        }
        /// <summary>
        /// Gets or sets the LanguageCode
        /// </summary>
        public LanguageCode language
        {
            get { return _language; }
            set { _language = value; }
        }
        /// <summary>
        /// Initializes the hybridsbt value.
        /// </summary>
        public HybridSBT()
        {
            // Defaults mark the object as unset: an Invalid type, a PID of 0xFFFF, SBTType.MAX as
            // the mode and an Unknown language. Every other field starts at zero.
            sbtType = EHybridSBTType.Invalid;
            pid = 0xFFFF;
            compPageId = 0;
            ancPageId = 0;
            magazine = 0;
            page = 0;
            componentTag = 0;
            sbtMode = SBTType.MAX;
            language = LanguageCode.Unknown;
        }

        /// <summary>
        /// Compares field by field. Two nulls are equal, and a null on one side only is unequal.
        /// </summary>
        public static bool operator ==(HybridSBT lhs, HybridSBT rhs)
        {
            if (ReferenceEquals(lhs, rhs))
            {
                return true;
            }
            if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null))
            {
                return false;
            }
            return lhs.sbtType == rhs.sbtType && lhs.pid == rhs.pid && lhs.compPageId == rhs.compPageId
                && lhs.ancPageId == rhs.ancPageId && lhs.magazine == rhs.magazine && lhs.page == rhs.page && lhs.componentTag == rhs.componentTag
                && lhs.sbtMode == rhs.sbtMode && lhs.language == rhs.language;
        }

        public static bool operator !=(HybridSBT lhs, HybridSBT rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// A cast is made only after the type check, so a null or foreign object returns false and
        /// never reaches the operator.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is HybridSBT)
            {
                return this == (HybridSBT)obj;
            }
            return false;
        }

        /// <summary>
        /// The hash comes from the same fields that Equals compares, so equal instances hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + sbtType.GetHashCode();
                hash = hash * 31 + pid.GetHashCode();
                hash = hash * 31 + compPageId.GetHashCode();
                hash = hash * 31 + ancPageId.GetHashCode();
                hash = hash * 31 + magazine.GetHashCode();
                hash = hash * 31 + page.GetHashCode();
                hash = hash * 31 + componentTag.GetHashCode();
                hash = hash * 31 + sbtMode.GetHashCode();
                hash = hash * 31 + language.GetHashCode();
                return hash;
            }
        }
    }
}
