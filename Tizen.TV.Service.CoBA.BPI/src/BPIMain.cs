/*
 * Adds delayed show and hide to the lifecycle interface: OnShowDelay and OnHideDelay return a
 * WaitRelease, whose Release notifies a ReleaseListener with the userdata given to SetListener.
 */
using System;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.BPI
{
    public interface CoBAHandler : BPIMain
    {
        WaitRelease OnShowDelay();
        WaitRelease OnHideDelay();
    }

    public class WaitRelease
    {
        ReleaseListener listener = null;
        Object userdata = null;

        public void SetListener(ReleaseListener listener, Object userdata)
        {
            this.listener = listener;
            this.userdata = userdata;
        }

        public void Release()
        {
            // The listener and userdata fields are read when the posted lambda runs, not when
            // Release is called; if no listener is set, nothing is notified.
            FSEventManager.Send<FSEventManager.Object>(
                (FSEventManager.Object o) =>
                {
                    listener?.OnRelease(userdata);
                });
        }
    }

    public interface ReleaseListener
    {
        void OnRelease(Object userdata);
    }
}
