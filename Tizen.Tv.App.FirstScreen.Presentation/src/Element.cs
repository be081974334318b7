/*
 * Base for one focusable part of an Entity: it keeps its owning entity, an optional UI JSON string
 * and an optional menu, and subclasses define Update.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Presentation
{
    public abstract class Element
    {
        public Entity Parent { get; private set; }
        
        public bool Focusable { get; set; } = true;

        public string UIJson { get; set; }

        public List<MenuItem> Menu { get; set; } = null;

        public Element(Entity parent, string json = null)
        {
            Parent = parent;
            UIJson = json;
        }

        public abstract void Update();
    }
}
