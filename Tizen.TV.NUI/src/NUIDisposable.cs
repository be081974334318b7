/*
 * Gives types a dispose pattern tied to Tizen.NUI. The finalizer only hands the object to
 * DisposeQueue, once. Dispose then calls the subclass's Dispose(DisposeTypes): Implicit if the
 * object was already queued, otherwise Explicit, and in the Explicit case it also suppresses
 * finalization.
 */
using System;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The base class where IDisposable is implemented in NUI.
    /// </summary>
    public abstract class NUIDisposable : global::System.IDisposable
    {
        private bool isDisposeQueued = false;
        /// <summary>
        /// Left for subclasses to set and check, so that a repeated Dispose call does nothing.
        /// </summary>
        protected bool disposed = false;

        protected NUIDisposable()
        {
        }

        ~NUIDisposable()
        {
            if (!isDisposeQueued)
            {
                isDisposeQueued = true;
                DisposeQueue.Instance.Add(this);
            }
        }

        public void Dispose()
        {
            // Throws InvalidOperationException whenever Window.IsInstalled() returns false, before
            // any dispose work starts.
            if (!Window.IsInstalled())
            {
                throw new InvalidOperationException("This API called from separate thread. This API must be called from MainThread.");
            }
            if (isDisposeQueued)
            {
                Dispose(DisposeTypes.Implicit);
            }
            else
            {
                Dispose(DisposeTypes.Explicit);
                global::System.GC.SuppressFinalize(this);
            }
        }

        protected abstract void Dispose(DisposeTypes type);
    }

}
