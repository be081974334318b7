/*
 * Keeps one shared registry of reversable views and refreshes them when the system UI direction
 * changes. Views join with Add and leave with Remove. Update compares a cached direction with the
 * current system value, calls Update on every registered view only when they differ, then stores
 * the current value.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using static Tizen.TV.NUI.SystemProperty;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public class ReverseController
    {
        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static ReverseController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ReverseController();
                }
                return instance;
            }
        }

        /// <summary>
        /// Captured when the single instance is built, so the first Update compares against that
        /// moment.
        /// </summary>
        private UIDirection direction = Tizen.TV.NUI.SystemProperty.Instance.UIDirection;
        private static ReverseController instance = null;
        private List<IReversable> viewList = new List<IReversable>();

        private ReverseController()
        {
        }

        public void Add(IReversable view)
        {
            if (view == null)
            {
                FSLogger.Exception(new Exception("Param view can not be empty!"));
                return;
            }
            viewList.Add(view);
        }

        public void Remove(IReversable view)
        {
            if (view == null)
            {
                FSLogger.Exception(new Exception("Param view can not be empty!"));
            }
            // Still runs for null, but Add never stores null, so nothing is removed.
            viewList.Remove(view);
        }

        public void Update()
        {
            if (direction != Tizen.TV.NUI.SystemProperty.Instance.UIDirection)
            {
                FSLogger.Debug(string.Format("Direction change from {0} to {1}, then update all {2} reversable views.",
                    direction, Tizen.TV.NUI.SystemProperty.Instance.UIDirection, viewList.Count));
                foreach (IReversable view in viewList)
                {
                    view.Update();
                }
            }
            // Stored unconditionally, so each change triggers one refresh.
            direction = Tizen.TV.NUI.SystemProperty.Instance.UIDirection;
            
        }
    }
}
