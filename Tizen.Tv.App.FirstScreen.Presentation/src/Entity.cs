/*
 * Base for the items passed to BPIBase.AddItem and InsertItem. An entity carries a class ID, an
 * optional instance ID, a visibility flag, its Elements and its current element. It also provides
 * virtual hooks for focus, selection, prepare, show, hide, move and removal, and these do nothing
 * or only log unless a subclass overrides them.
 */
using System;

namespace Tizen.Tv.App.FirstScreen.Presentation
{
    public abstract class Entity
    {
        /// <summary>
        /// Computed on each read: ClassID "Tile" with InstanceID "3" gives "Tile@3", while a null
        /// or empty InstanceID gives just the ClassID.
        /// </summary>
        public string ID
        {
            get
            {
                if (InstanceID != null && InstanceID.Length > 0)
                {
                    return ClassID + "@" + InstanceID;
                }
                return ClassID;
            }
        }

        public string ClassID
        {
            get; protected set;
        }

        public string InstanceID
        {
            get; protected set;
        }

        public bool Visible { get; set; } = true;

        public Element CurrentElement { get; protected set; }

        public Element[] Elements { get; protected set; }

        public virtual void OnFocused(Element element) {}

        public virtual void OnUnfocused(Element element) {}

        public virtual void OnSelected(Element element) {}

        public virtual void OnPrepare()
        {
            Console.WriteLine("OnPrepare");
        }

        public virtual void OnShow()
        {
            Console.WriteLine("OnShow");
        }

        public virtual void OnHide()
        {
            Console.WriteLine("OnHide");
        }

        public virtual void OnMove(int from, int to) {}

        public virtual void OnRemove(Entity entity) {}

        /// <summary>
        /// Changes only the instance part; ClassID stays as the subclass set it.
        /// </summary>
        public virtual void SetID(string instanceID)
        {
            InstanceID = instanceID;
        }
    }
}
