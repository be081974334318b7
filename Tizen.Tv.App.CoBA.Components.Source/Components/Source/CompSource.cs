/*
 * Wraps the source list in a focusable component that holds one CompSourceElement and a
 * ComponentControl whose cache lists only the CompSourceLayer class. On selection it asks
 * SourceManager for the current source ID and turns it into a component ID with CompSourceCommon.
 * It then finds the CompSourceLayer among the control's components and moves focus to that layer's
 * child with the same ID. If reading the current source fails, the TV source component ID is used
 * instead.
 */
using System;
using System.Linq;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    /// <summary>
    /// FS Component
    /// </summary>
    public class CompSource : Component
    {
        public static readonly string CLASS_ID = "s/source";

        /// <summary>
        /// Cache handed to ComponentControl; it reports a single item, the CompSourceLayer class
        /// ID, and always succeeds.
        /// </summary>
        class CompSourceList : ComponentCache
        {
            public override bool GetItems(out string[] items)
            {
                items = new string[] { CompSourceLayer.CLASS_ID };

                return true;
            }
        }

        public CompSource(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            using (new CheckTime("CompSource Constructor - Ver.2"))
            {
                Elements = new Element[] { new CompSourceElement(this) };
                // Elements is filled first so CurrentElement can point at its only entry, which
                // Title later casts back to CompSourceElement.
                CurrentElement = Elements[0];

                m_control = new ComponentControl(this, new CompSourceList());
            }
        }
        ~CompSource()
        {
            FSLogger.Debug("CompSource Destructor");
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSource(parent, instanceId);
        }

        public override bool WantToFocus(ref int priority)
        {
            FSLogger.Debug("set priority : 1");
            priority = 1; // set highest priority
            return true;
        }

        public override void OnFocused(Element element)
        {
            base.OnFocused(element);
            return;
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            KPIManager.SendSelect(this);

            string currentSourceCompId = CurrentSourceComponentID();

            FSLogger.Debug("OnSelected --- SetFocus on current Source : " + currentSourceCompId);

            // Focus moves only when an ID came back and the layer holds a matching child;
            // otherwise no focus change is made here.
            if (null != currentSourceCompId)
            {
                Component targetComp = SourceComponent(currentSourceCompId);
                targetComp?.SetFocus();
            }

            return;
        }

        public override string ContentInfo()
        {
            return "SOURCE";
        }

        public override string ContentType()
        {
            return "source";
        }

        public string Title()
        {
            var current = CurrentElement as CompSourceElement;
            // Returns null when the current element is not a CompSourceElement.
            return (null != current) ? current.title : null;
        }

        private string CurrentSourceComponentID()
        {
            try
            {
                SourceManager.GetInstance().GetCurrentSourceID(out string sourceID);
                SourceType type = SourceManager.GetInstance().SourceType(sourceID);
                string currentSourceCompId = CompSourceCommon.GenerateComponentID(type, sourceID);

                FSLogger.Debug("  current sourceID : " + currentSourceCompId);

                return currentSourceCompId;
            }
            catch (Exception e)
            {
                FSLogger.Error("Exception: " + e);
                // Any failure while reading the current source falls back to the ID built from
                // CompSourceTV's class ID and the instance "TV".
                return Component.ComponentID(CompSourceTV.CLASS_ID, "TV");
            }
        }

        private Component SourceComponent(string sourceComponentID)
        {
            Component source = null;
            try
            {
                // Takes the first listed component whose ID equals the layer class ID; a missing
                // layer or missing child yields null, and a caught exception also gives null.
                CompSourceLayer layer = m_control.listComponent
                    .Where(comp => comp.ID == CompSourceLayer.CLASS_ID)
                    .FirstOrDefault() as CompSourceLayer;

                source = layer?.Child(sourceComponentID);
            }
            catch(Exception e)
            {
                FSLogger.Debug("Exception : " + e);
            }

            return source;
        }
    }
}
