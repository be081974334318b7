/*
 * Keeps one shared list of reversable views and tells them to update only when the system UI
 * direction differs from the direction last recorded. Callers register views with Add, drop them
 * with Remove, and call Update to check for a change.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    public class ReverseController {
        private static ReverseController instance = null;

        public static ReverseController Instance {
            get {
                if (instance == null) {
                    instance = new ReverseController();
                }
                return instance;
            }
        }

        /// <summary>
        /// Baseline read when the single instance is first created; Update compares against it.
        /// </summary>
        private UIDirection direction = SystemProperty.Instance.UIDirection;
        private List<IReversable> viewList = new List<IReversable>();

        private ReverseController() {
        }

        public void Add(IReversable view) {
            FSLogger.Assert(view != null, "Param view can not be empty!");
            // Duplicates are kept, so a view added twice is updated twice; Remove drops one
            // occurrence.
            viewList.Add(view);
        }

        public void Remove(IReversable view) {
            FSLogger.Assert(view != null, "Param view can not be empty!");
            viewList.Remove(view);
        }

        public void Update() {
            if (SystemProperty.Instance.UIDirection != direction) {
                FSLogger.Debug(string.Format("Direction change from {0} to {1}, " +
                                             "then update all {2} reversable views.",
                    direction, SystemProperty.Instance.UIDirection, viewList.Count));
                foreach (IReversable view in viewList) {
                    view.Update();
                }
            }

            // Recording the current direction makes repeated Update calls without a change do
            // nothing.
            direction = SystemProperty.Instance.UIDirection;
        }
    }
}
