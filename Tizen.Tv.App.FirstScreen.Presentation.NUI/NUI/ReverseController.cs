/*
 * Keeps one shared list of IReversable views and refreshes every registered view when Update finds
 * that the system UI direction differs from the one last recorded. The recorded direction is read
 * when the instance is first created and re-read at the end of each Update, so one change triggers
 * one refresh pass.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.NUI;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    public class ReverseController
    {
        static private ReverseController instance = null;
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

        private UIDirection direction = SystemProperty.Instance.UIDirection;
        private List<IReversable> viewList = new List<IReversable>();

        ReverseController()
        {
        }

        public void Add(IReversable view)
        {
            Logger.Assert(view != null, "Param view can not be empty!");
            // Duplicates are kept, so a view added twice is updated twice per direction change.
            viewList.Add(view);
        }

        public void Remove(IReversable view)
        {
            Logger.Assert(view != null, "Param view can not be empty!");

            // Removing a view that was never added leaves the list unchanged.
            viewList.Remove(view);
        }

        public void Update()
        {
            if (direction != SystemProperty.Instance.UIDirection)
            {
                Logger.Debug(string.Format("Direction change from {0} to {1}, then update all {2} reversable views.",
                    direction, SystemProperty.Instance.UIDirection, viewList.Count));
                foreach (var v in viewList)
                {
                    v.Update();
                }
            }
            direction = SystemProperty.Instance.UIDirection;
        }
    }
}
