/*
 * Base for items handed to BPIBase.AddItem and the related calls. It holds an identity built from
 * a class ID and an instance ID, its Elements with the current one, and a Visible flag. It also
 * has virtual hooks that subclasses override for focus, selection, show, hide, move and remove.
 */
using System;

namespace Tizen.TV.Service.CoBA.BPI
{
    public abstract class Entity
    {
        public string ID {
            get { 
                // Joins the two IDs with @ when an instance ID is set; for example, ClassID tile
                // and InstanceID 3 give tile@3, while a null or empty InstanceID yields ClassID
                // alone.
                if (InstanceID != null && InstanceID.Length > 0)
                {
                    return ClassID + "@" + InstanceID;
                }
                return ClassID;
            }
        }
        public string ClassID {
            get;
            protected set;
        }
        public string InstanceID {
            get;
            protected set;
        }
        public Element CurrentElement {
            get;
            protected set;
        }
        public Element[] Elements {
            get;
            protected set;
        }

        public bool Visible {
            get;
            set;
        } = true;

        public virtual void OnFocused(Element element)
        {
        }

        public virtual void OnUnfocused(Element element)
        {
        }

        public virtual void OnSelected(Element element)
        {
        }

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

        public virtual void OnMove(int from, int to)
        {
        }

        public virtual void OnRemove(Entity entity)
        {
        }

        /// <summary>
        /// Changing the instance ID also changes what ID returns.
        /// </summary>
        public virtual void SetID(string instanceID)
        {
            InstanceID = instanceID;
        }
    }
}
