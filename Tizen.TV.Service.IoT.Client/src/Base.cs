/*
 * Holds the identity and display data shared by IoT client objects, with a per-instance lock
 * guarding the string fields and the basic-information event. Setting Id also derives a masked
 * SecuredId used in log lines, so the two always change together under the same lock. Equality and
 * hashing go by Id alone, ordering goes by descending Score, and ProfileNotify raises the event to
 * whatever handlers were attached through the explicit IBase event.
 */
using System;

namespace Tizen.TV.Service.IoT.Client
{
    internal class Base : IEquatable<Base>, IComparable<Base>, IBase
    {
        /// <summary>
        /// Callers subscribe through IBase, and these accessors update the private
        /// BasicInformationEvent under _Sync so that adds, removes and the snapshot taken in
        /// ProfileNotify do not interleave.
        /// </summary>
        event EventHandler<BasicInformationEventArgs> IBase.OnBasicInformationUpdate
        {
            add
            {
                lock (_Sync)
                {
                    Log.Info("IOT_CLIENT", "+IBase.OnBasicInformationUpdate: " + SecuredId);
                    BasicInformationEvent += value;
                }
            }

            remove
            {
                lock (_Sync)
                {
                    Log.Info("IOT_CLIENT", "-IBase.OnBasicInformationUpdat: " + SecuredId);
                    BasicInformationEvent -= value;
                }
            }
        }

        private event EventHandler<BasicInformationEventArgs> BasicInformationEvent;
        private string _Name = "";
        private string _Nickname = "";
        private string _Icon = "";
        private string _Id = "";
        /// <summary>
        /// Has no initializer, so SecuredId is null until Id is first set.
        /// </summary>
        private string _Secured_Id;

        /* Add for thread safety(Begin) */
        private readonly object _Sync = null;

        /// <summary>
        /// Gives derived classes the same lock object, so their own fields are guarded by the lock
        /// that guards the fields here.
        /// </summary>
        protected object Sync
        {
            get { return _Sync; }
        }

        /// <summary>
        /// Score and Index are plain auto-properties and are not read or written under _Sync.
        /// </summary>
        public UInt32 Score { get; set; } = 0;

        public UInt32 Index { get; set; } = 0;

        /* Add for thread safety(End) */

        internal Base()
        {
            _Sync = new object();
        }

        public string Name
        {
            get
            {
                lock (_Sync)
                {
                    return _Name;
                }
            }

            set
            {
                lock (_Sync)
                {
                    _Name = value;
                }
            }
        }

        public string Nickname
        {
            get
            {
                lock (_Sync)
                {
                    return _Nickname;
                }
            }

            set
            {
                lock (_Sync)
                {
                    _Nickname = value;
                }
            }
        }

        public string Icon
        {
            get
            {
                lock (_Sync)
                {
                    return _Icon;
                }
            }

            set
            {
                lock (_Sync)
                {
                    _Icon = value;
                }
            }
        }

        public string Id
        {
            get
            {
                lock (_Sync)
                {
                    return _Id;
                }
            }

            set
            {
                lock (_Sync)
                {
                    _Id = value;
                    // Masks only the last dash-separated segment and keeps its length: "ab-cd-ef"
                    // becomes "ab-cd-**", and an Id with no dash, such as "abc", becomes "***".
                    string[] splitted = value.Split('-');
                    _Secured_Id = "";
                    for (int i = 0; i < splitted.Length - 1; i++)
                    {
                        _Secured_Id = _Secured_Id + splitted[i] + "-";
                    }
                    _Secured_Id += new string('*', splitted[splitted.Length - 1].Length);
                }
            }
        }

        public string SecuredId
        {
            get
            {
                lock (_Sync)
                {
                    return _Secured_Id;
                }
            }
        }

        /// <summary>
        /// Hashing and equality both use Id alone, so two objects with the same Id but different
        /// names count as equal. An object stays findable in a hashed collection only while its Id
        /// is unchanged.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }
            Base tmp = obj as Base;
            if (tmp == null)
            {
                return false;
            }

            return Equals(tmp);
        }

        public bool Equals(Base other)
        {
            if (other == null) return false;
            return (this.Id.Equals(other.Id));
        }

        /// <summary>
        /// Copies Name, Icon and Score only when the Ids match. Nickname and Index are left as they
        /// are.
        /// </summary>
        protected void ApplyChanges(Base other)
        {
            if (Id == other.Id)
            {
                Name = other.Name;
                Icon = other.Icon;
                Score = other.Score;
            }
        }

        /// <summary>
        /// An empty Id marks a placeholder object rather than a real one.
        /// </summary>
        public bool IsValidObject()
        {
            return Id == "" ? false : true;
        }

        /// <summary>
        /// Sorts by descending Score. With scores 5 and 3, 5.CompareTo(3) is 1, which is negated to
        /// -1, so the higher score comes first. Equal scores give 0, and a null argument returns 1,
        /// which places null ahead of every object.
        /// </summary>
        public int CompareTo(Base compareBase)
        {

            if (compareBase == null)
            {
                return 1;
            }
            else
            {
                // If higher, the former one goes up higher
                return this.Score.CompareTo(compareBase.Score) * -1;
            }
        }

        public bool ProfileNotify(string type, string changedProperty)
        {
            // Copies the delegate under the lock and invokes it outside the lock, so handlers run
            // without holding _Sync and a concurrent unsubscribe cannot null the field between the
            // check and the call. Returns false only when no handler is attached.
            EventHandler<BasicInformationEventArgs> tmpEventHandler = null;
            lock (_Sync)
            {
                tmpEventHandler = BasicInformationEvent;
            }
            if (tmpEventHandler != null)
            {
                tmpEventHandler(this, new BasicInformationEventArgs(type, changedProperty));
                return true;
            }
            else
            {
                Log.Info("IOT_CLIENT", "No handler to notify");
                return false;
            }
        }

        /// <summary>
        /// With no handler attached the event field is null, so GetInvocationList throws
        /// NullReferenceException and the catch turns it into a log line. Otherwise each handler is
        /// removed one by one while the lock is held.
        /// </summary>
        public void RemoveAllBasicInformationEventtHandler()
        {
            try
            {
                lock (_Sync)
                {
                    var eventhandlers = this.BasicInformationEvent.GetInvocationList();
                    foreach (EventHandler<BasicInformationEventArgs> value in eventhandlers)
                    {
                        this.BasicInformationEvent -= value;
                    }
                }
            }
            catch (global::System.NullReferenceException exception)
            {
                Log.Info("IOT_CLIENT", "No handler in BasicInformationEvent " + exception.Message);
            }
        }
    }
}
