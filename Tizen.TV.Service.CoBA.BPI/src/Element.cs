/*
 * Base for the visual parts of an Entity. Each Element keeps its owning Entity, an ID, a UI JSON
 * description and an optional menu, and subclasses supply Update.
 */
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.BPI
{
    public abstract class Element
    {
        public string ElementID { get; set; }
        public Entity Parent { get; private set; }
        public string UIJson { get; set; }

        private List<MenuItem> menu = null;
        public List<MenuItem> Menu
        {
            get { return menu; }
            set
            {
                // Any EntityObserver listener can veto the assignment by returning true; the old
                // menu then stays and no post-condition is sent.
                if (EntityObserver.GetInstance().CheckPreCondition(EntityEventType.MenuSet, this))
                {
                    return;
                }
                menu = value;
                EntityObserver.GetInstance().SetPostCondition(EntityEventType.MenuSet, this);
            }
        }

        public bool Focusable
        {
            get; set;
        } = true;

        /// <summary>
        /// parent must not be null, because ElementID is copied from its ClassID.
        /// </summary>
        public Element(Entity parent, string json = null)
        {
            Parent = parent;
            UIJson = json;
            ElementID = parent.ClassID;
        }

        public Element(Attribute attr)
        {
            Parent = attr.Parent;
            UIJson = attr.Json;
            ElementID = attr.ElementId;
        }

        public abstract void Update();

        public class Attribute
        {
            public Entity Parent;
            public string ElementId;
            public string Json;
        }
    }
}
