/*
 * Models a place that holds thread-safe lists of groups and modes plus an owner id.
 * BuildDetailInfo fills the place's own fields from JSON and shifts the index of places owned by
 * someone other than the given uid. ApplyChanges merges a newer instance with the same Id and
 * keeps existing Group and Mode objects whose ids reappear, so references to them stay the same.
 * AddGroup and AddMode insert entries at a position chosen from their Index, and Modes returns an
 * optionally sorted copy.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tizen.TV.Service.IoT.Client
{
    internal class Place : Base, IPlace
    {
        private ThreadSafeList<Group> _Groups;
        private ThreadSafeList<Mode> _Modes;
        /// <summary>
        /// Holds the owner id as read from JSON. BuildDetailInfo compares it with the caller's uid
        /// to decide the index offset.
        /// </summary>
        public string Owner;

        internal Place()
        {
            _Groups = new ThreadSafeList<Group>();
            _Modes = new ThreadSafeList<Mode>();
            Owner = string.Empty;
        }

        ~Place()
        {
            Log.Debug("IOT_CLIENT", "delete Place");
            RemoveAllGroups();
            _Groups = null;
            RemoveAllModes();
            _Modes = null;
        }

        /// <summary>
        /// Property for group list of place
        /// </summary>
        public IEnumerable<IGroup> Groups
        {
            get
            {
                // Returns the live list, so callers see the changes made by ApplyChanges and
                // AddGroup.
                return _Groups;
            }
        }

        private void RemoveAllGroups()
        {
            _Groups.Clear();
        }

        private void RemoveAllModes()
        {
            _Modes.Clear();
        }

        public void ApplyChanges(Place other)
        {
            if (Id != other.Id)
            {
                Log.Error("IOT_CLIENT", "different place:" + SecuredId + ", " + other.SecuredId);
                return;
            }

            base.ApplyChanges(other);

            // Groups and modes are merged before Owner is copied, and each list ends up in the
            // other place's order.
            ApplyChanges(other._Groups);
            ApplyChanges(other._Modes);

            Owner = other.Owner;
        }

        /// <summary>
        /// Rebuilds the group list in the order of other. A group whose Id is already present is
        /// updated and reused, a new one is taken from other, and groups absent from other are
        /// dropped. For example, current [A, B] and other [B2, C] give [B updated from B2, C].
        /// </summary>
        private void ApplyChanges(ThreadSafeList<Group> other)
        {
            if (other.Count == 0)
            {
                _Groups.Clear();
                return;
            }

            Group[] list = new Group[other.Count];

            int index = 0;
            foreach (Group otherGroup in other)
            {
                Group group = FindGroup(otherGroup.Id);

                if (group.IsValidObject())
                {
                    group.ApplyChanges(otherGroup);
                    list[index++] = group;
                }
                else
                {
                    list[index++] = otherGroup;
                }
            }

            _Groups.Clear();
            _Groups.AddRange(list);
        }

        /// <summary>
        /// Applies the same merge to modes. Reusing an existing Mode object keeps the handlers
        /// subscribed to its execution event attached.
        /// </summary>
        private void ApplyChanges(ThreadSafeList<Mode> other)
        {
            if (other.Count == 0)
            {
                _Modes.Clear();
                return;
            }

            Mode[] list = new Mode[other.Count];

            int index = 0;
            foreach (Mode otherMode in other)
            {
                Mode mode = FindMode(otherMode.Id);

                if (mode.IsValidObject())
                {
                    mode.ApplyChanges(otherMode);
                    list[index++] = mode;
                }
                else
                {
                    list[index++] = otherMode;
                }
            }

            _Modes.Clear();
            _Modes.AddRange(list);
        }

        public IEnumerable<IMode> Modes(OrderingOption option)
        {
            // An empty list is returned as is, without a copy.
            if (_Modes.Count == 0)
            {
                return _Modes;
            }

            List<Mode> sortedList = new List<Mode>(_Modes);
            if (option == OrderingOption.AsFrequentlyUsed)
            {
                // List.Sort uses the default comparer of Mode, so Mode must be comparable. Other
                // options return the copy in stored order.
                sortedList.Sort();
            }
            return sortedList;
        }

        public void AddGroup(Group group)
        {
            // An entry the list already contains is ignored. Otherwise it goes at the first
            // position accepted by the BaseSearch built from the new entry's Index.
            if (!_Groups.Contains(group))
            {
                BaseSearch search = new BaseSearch((int)group.Index);
                int index = _Groups.FindIndex(search.Find);
                _Groups.Insert(index, group);
            }
        }

        public void AddMode(Mode mode)
        {
            if (!_Modes.Contains(mode))
            {
                BaseSearch search = new BaseSearch((int)mode.Index);
                int index = _Modes.FindIndex(search.Find);
                _Modes.Insert(index, mode);
            }
        }

        /// <summary>
        /// Find Group By Id
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns> Group or Default Object</returns>
        public Group FindGroup(string groupId)
        {
            Group group = null;

            group = _Groups.Find(x => x.Id == groupId);

            // Never returns null: a missing id yields a newly constructed Group.
            return (group == null) ? new Group() : group;
        }

        /// <summary>
        /// Find Mode By Id
        /// </summary>
        /// <param name="modeId"></param>
        /// <returns> Mode or Default Object</returns>
        public Mode FindMode(string modeId)
        {
            Mode mode = null;

            mode = _Modes.Find(x => x.Id == modeId);

            return (mode == null) ? new Mode() : mode;
        }

        /// <summary>
        /// Build the Detail Infomation
        /// When user makes a place info request, it conveys some additional information
        /// </summary>
        /// <param name="jsonObject">object including information</param>
        /// <param name="uid"> ssoUid</param>
        public void BuildDetailInfo(JObject jsonObject, string uid)
        {
            try
            {
                if (jsonObject["Name"] != null)
                {
                    Name = jsonObject["Name"].ToString();
                }

                if (jsonObject["Nickname"] != null)
                {
                    Nickname = jsonObject["Nickname"].ToString();
                }

                if (jsonObject["Id"] != null)
                {
                    Id = jsonObject["Id"].ToString();
                }

                if (jsonObject["Icon"] != null)
                {
                    Icon = jsonObject["Icon"].ToString();
                }

                if (jsonObject["Owner"] != null)
                {
                    // Owner is read before Index, so the offset below compares against the newly
                    // read owner.
                    Owner = jsonObject["Owner"].ToString();
                }


                if (jsonObject["Index"] != null)
                {
                    Index = UInt32.Parse(jsonObject["Index"].ToString());

                    if (Owner != uid)
                    {
                        // Places owned by another user get 1000 added, so Index 3 becomes 1003. If
                        // Index is absent, no offset is applied even when the owner differs.
                        Index += 1000u;
                    }
                    Log.Debug("IOT_CLIENT", "Place [" + Name + "/" + Owner + "/" + Index + "]");
                }
            }
            catch (JsonException ex)
            {
                // Only JSON errors are logged here. A non-numeric Index makes UInt32.Parse throw
                // FormatException, which passes to the caller.
                Log.Info("IOT_CLIENT", ex.StackTrace);
            }
        }
    }
}
