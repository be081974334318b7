/*
 * Holds the recent-search area and switches between an empty-state view and a preview view as the
 * stored search data changes. The constructor subscribes to SearchManager data events and OnExit
 * unsubscribes. On each event, the element is regenerated, the child list (CompSearchLayerList) is
 * reloaded from 0, and everything is redrawn.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Search
{
    public sealed class CompSearchLayer : Component
    {
        public static readonly string CLASS_ID = "s/search.layer";

        public CompSearchLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // Registers event handler for apply search data change
            SearchManager.GetInstance().RegisterEventHandler(OnSearchDataChanged);
            GenerateElements();
            m_control = new ComponentControl(this, new CompSearchLayerList());
        }

        ~CompSearchLayer()
        {
            Logger.Debug("CompSearchLayer Destructor");
        }

        public override void OnExit()
        {
            Logger.Debug("CompSearchLayer OnExit");
            base.OnExit();
            // Unregisters event handler for apply search data change
            SearchManager.GetInstance().UnregisterEventHandler(OnSearchDataChanged);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSearchLayer(parent, instanceId);
        }

        private void GenerateElements()
        {
            // The null-conditional makes a null list compare as not equal to 0. A null list
            // therefore gets SearchLayerElement, and only an actually empty list gets the empty
            // element.
            if (SearchManager.GetInstance().SearchDataList()?.Count == 0)
            {
                Elements = new Element[1] { new SearchEmptyLayerElement(this) };
            }
            else
            {
                Elements = new Element[1] { new SearchLayerElement(this) };
            }
            CurrentElement = Elements[0];
        }

        private void OnSearchDataChanged(SearchManager.EEventType eventType)
        {
            // The event type is only logged; every type triggers the same full rebuild.
            Logger.Debug("OnSearchDataChanged eventType: " + eventType.ToString());
            GenerateElements();
            // The element is regenerated before the reload, so the list and the element reflect
            // the same data.
            m_control.Load(0);
            UpdateAll();
        }
    }
}
