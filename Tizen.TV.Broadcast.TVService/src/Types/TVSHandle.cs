using System;

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// The profile and sub (screen) id a bridge instance serves. Bridges keep one instance per
    /// handle, so handles compare by value.
    /// </summary>
    public class TVSHandle : IComparable
    {
        public Profile profileId;
        public ushort subId;

        public TVSHandle() : this(Profile.Main, 0)
        {
        }

        public TVSHandle(Profile profileId, ushort subId)
        {
            this.profileId = profileId;
            this.subId = subId;
        }

        public TVSHandle(TVSHandle that) : this(that.profileId, that.subId)
        {
        }

        /// <summary>
        /// Orders by profile, then by sub id.
        /// </summary>
        public int CompareTo(object obj)
        {
            TVSHandle that = (TVSHandle)obj;
            if (profileId != that.profileId)
                return profileId.CompareTo(that.profileId);
            return subId.CompareTo(that.subId);
        }

        public override bool Equals(object obj)
        {
            TVSHandle that = obj as TVSHandle;
            return that != null && profileId == that.profileId && subId == that.subId;
        }

        public override int GetHashCode()
        {
            return ((int)profileId << 16) ^ subId;
        }
    }
}
