using Com.Quavilor.TV.NotificationApp.Models;
using Com.Quavilor.TV.NotificationApp.Utils;
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;

namespace Com.Quavilor.TV.NotificationApp.UI.Components
{
    /// <summary>
    /// RichArea class
    /// </summary>
    public class RichArea : View
    {
        RichComponent richComponent;
        View childComponentView = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public RichArea()
        {
        }

        /// <summary>
        /// Dispose method for IDisposable
        /// </summary>
        /// <param name="type">type of calling dispose</param>
        protected override void Dispose(DisposeTypes type)
        {
            // Clear releases the child view and the component, so disposing the area also disposes
            // its content.
            Clear();

            base.Dispose(type);
        }

        /// <summary>
        /// Gets and sets the Content having the carrier about Notification Rich. 
        /// </summary>
        public RichComponent Content
        {
            get
            {
                return richComponent;
            }
            set
            {
                // Any earlier content is always released first, so setting null leaves the area
                // empty and logs an error.
                Clear();

                if (value == null)
                {
                    NotiLogger.Error("value is null");
                    return;
                }

                richComponent = value;
                // Create must run before GetView, because the component builds its view there and
                // GetView returns null until then.
                richComponent.Create();

                childComponentView = richComponent.GetView();
                Add(childComponentView);
            }
        }

        /// <summary>
        /// Clear Content
        /// </summary>
        public void Clear()
        {
            if (childComponentView != null)
            {
                // The child view is released before the component is disposed; the component's
                // Dispose then releases the same view through its own reference.
                childComponentView.ReleaseObject();
                childComponentView = null;
            }

            if (richComponent != null)
            {
                richComponent.Dispose();
                richComponent = null;
            }
        }
    }
}
