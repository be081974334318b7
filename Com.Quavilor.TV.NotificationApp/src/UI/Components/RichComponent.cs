using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Com.Quavilor.TV.NotificationApp.UI.Components
{
    /// <summary>
    /// RichComponent class
    /// </summary>
    public abstract class RichComponent : IDisposable
    {
        /// <summary>
        /// Returns the View object created.
        /// </summary>
        public abstract View GetView();

        /// <summary>
        /// Dispose
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Create a rich image.
        /// </summary>
        public void Create()
        {
            // Create is the only public entry point to OnCreate; the subclasses shown return early
            // when their view already exists, so repeated calls do nothing more.
            OnCreate();
        }

        /// <summary>
        /// Called when the rich image is created.
        /// </summary>
        protected abstract void OnCreate();
    }
}
