/*
 * Wraps the NUI FocusManager singleton for the app. The constructor hooks four FocusManager events
 * and re-raises each one through its own event, so the app subscribes here instead. Alongside, it
 * tracks a current focused view in curFocusedView, updated by SetFocus, ClearFocus, focus-change
 * events and pre-focus lookups. It also stores directional focus links in each view's
 * Left/Right/Up/DownFocusableView properties. During navigation, OnPreFocusChange reads those
 * links to pick the next view.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.SAF
{
    public class SAFFocusMgr
    {
        /// <summary>
        /// Created when the type is first used. The constructor is public, so each further instance
        /// would also subscribe its own handlers to FocusManager.
        /// </summary>
        private static readonly SAFFocusMgr Instance = new SAFFocusMgr();

        public event SAFEventHandler<FocusManager.FocusChangedEventArgs> FocusChanged;
        public event SAFEventHandler<FocusManager.FocusedViewActivatedEventArgs> FocusedKeyPressed;
        public event SAFEventHandler<FocusManager.FocusGroupChangedEventArgs> FocusGroupChanged;
        public event SAFEventHandler<FocusManager.PreFocusChangeEventArgs> PreFocusChanged;


        private View curFocusedView =null;
        /// <summary>
        /// Static and shared by all instances. The shown code only stores it and reads it back
        /// through DeactiveFocusedView.
        /// </summary>
        private static View deactiveFocus = null;

        /// <summary>
        /// Each handler forwards to the matching public event. OnPreFocusChange also returns the
        /// view FocusManager should move to.
        /// </summary>
        public SAFFocusMgr()
        {
            FocusManager.Instance.PreFocusChange += this.OnPreFocusChange;
            FocusManager.Instance.FocusChanged += OnRaiseFocusChanged;
            FocusManager.Instance.FocusedViewActivated += OnRaiseFocusedViewKeyPressed;
            FocusManager.Instance.FocusGroupChanged += OnRaiseFocusGroupChanged;
        }
        public static SAFFocusMgr GetInstance()
        {
            return SAFFocusMgr.Instance;
        }

        public View DeactiveFocusedView
        {
            get { return deactiveFocus; }
            set { deactiveFocus = value; }
        }
        private void OnRaiseFocusGroupChanged(object sender, FocusManager.FocusGroupChangedEventArgs e)
        {
            if (this.FocusGroupChanged != null)
            {
                this.FocusGroupChanged(sender, e);
            }
            else {
                SAFLogger.Log("this.FocusGroupChanged is null, Do nothing ");
            }
        }

        private void OnRaiseFocusedViewKeyPressed(object sender, FocusManager.FocusedViewActivatedEventArgs e)
        {
            if (this.FocusedKeyPressed != null)
            {
                this.FocusedKeyPressed(sender, e);
            }
            else
            {
                SAFLogger.Log("this.FocusedKeyPressed is null, Do nothing ");
            }
        }
        //changed event is raised
        private void OnRaiseFocusChanged(object sender, FocusManager.FocusChangedEventArgs e)
        {
            // A null argument stops the call here, so subscribers to FocusChanged are not
            // notified.
            if (e == null)
            {
                return;
            }

            if (e.CurrentView != null && !string.IsNullOrEmpty(e.CurrentView.Name))
            {
                SAFLogger.Log("this.FocusChanged, source = " + e.CurrentView.Name);
            }
            if (e.NextView != null)
            {

                // A next view with this exact name is still forwarded, but it does not replace the
                // tracked focus view.
                if (e.NextView.Name != "InputField.SinglelineText")
                {
                    SAFLogger.Log("target = " + e.NextView.Name);
                    curFocusedView = e.NextView;
                }
                else
                {
                    SAFLogger.Log("exception : target is InputField.SinglelineText");
                }


            }


            if (this.FocusChanged != null)
            {
                this.FocusChanged(sender, e);
            }
            else
            {
                SAFLogger.Log("this.FocusChanged is null, Do nothing ");
            }
        }
        /// <summary>
        /// Returns the link stored on the current view for e.Direction, or null when no link exists
        /// or the input is null.
        /// </summary>
        private View OnPreFocusChange(object source, FocusManager.PreFocusChangeEventArgs e)
        {
            
            if (source == null || e == null)
            {
                SAFLogger.Log("source or FocusManager.PreFocusChangeEventArgs is null");
                return null;
            }
            SAFLogger.Log("OnPreFocusChange source=" + e.CurrentView);
            try
            {
                // The app callback runs before the lookup, so a rule it sets on e.CurrentView
                // through SetNextItemRule is picked up by this same move.
                if (this.PreFocusChanged != null)
                {
                    SAFLogger.Log("will invoke application's CB");
                    this.PreFocusChanged(source, e);
                }
                if (null == e.CurrentView)
                {
                    SAFLogger.Log("e.Current view is null, skip");
                    return null;
                }
                View tmpView = e.CurrentView;
                if (!string.IsNullOrEmpty(tmpView.Name))
                {
                    SAFLogger.Log("e.CurrentView = " + tmpView.Name);
                }
                View nextView = null;
                nextView = getNextItemRule(tmpView, e.Direction);
                if (nextView != null)
                {
                    SAFLogger.Log("nextView name = " + nextView.Name);
                    curFocusedView = nextView;
                }
                else
                {
                    SAFLogger.Log("next view is null");
                }
                return nextView;
            }
            catch (Exception tmpEx)
            {
                // Exceptions, including ones thrown by the app callback, are logged and turned
                // into a null result instead of reaching FocusManager.
                SAFLogger.Log("there is Exception:" + tmpEx.Message);
                return null;
            }
        }
        #region Interface
        /// <summary>
        /// A null view is ignored. Otherwise the tracked view is set first, then FocusManager is
        /// asked to focus it.
        /// </summary>
        public void SetFocus(View view) {
            SAFLogger.Log("Set focus to " + view);
            if (view == null)
            {
                SAFLogger.Log("The target widget is null");
                return;
            }
            curFocusedView = view;
            FocusManager.Instance.SetCurrentFocusView(view);
        }
        public void ClearFocus()
        {
            SAFLogger.Log("clear all of focus effect");
            curFocusedView = null;
            FocusManager.Instance.ClearFocus();
        }
        /// <summary>
        /// Returns the tracked view, not a fresh query of FocusManager. It is null after
        /// ClearFocus.
        /// </summary>
        public View GetFocus() 
        {
            return curFocusedView;
        }
        /// <summary>
        /// Null source or target changes nothing, so links are removed through ClearNextItemRule
        /// instead. A direction outside Left, Right, Up and Down sets no link.
        /// </summary>
        public void SetNextItemRule(View source, View.FocusDirection direction, View target, bool bSetReverseRule = false) {
            SAFLogger.Log("bSetReverseRule = " + bSetReverseRule);
            if (source == null) {
                SAFLogger.Log("source is null");
                return;
            }
            if (target == null) {
                SAFLogger.Log("target is null");
                return;
            }
            switch (direction)
            {
                case View.FocusDirection.Left:
                    source.LeftFocusableView = target;
                    break;
                case View.FocusDirection.Right:
                    source.RightFocusableView = target;
                    break;
                case View.FocusDirection.Up:
                    source.UpFocusableView = target;
                    break;
                case View.FocusDirection.Down:
                    source.DownFocusableView = target;
                    break;
            }
            // Example: SetNextItemRule(a, Right, b, true) sets a.RightFocusableView = b and
            // b.LeftFocusableView = a, so moving back returns to a.
            if (bSetReverseRule)
            {
                SAFLogger.Log("bSetReverseRule=" + bSetReverseRule);
                switch (direction)
                {
                    case View.FocusDirection.Left://opposite to right
                        target.RightFocusableView = source;
                        break;
                    case View.FocusDirection.Right://opposite to left
                        target.LeftFocusableView = source;
                        break;
                    case View.FocusDirection.Up://opposite to down
                        target.DownFocusableView = source;
                        break;
                    case View.FocusDirection.Down://opposite to up
                        target.UpFocusableView = source;
                        break;
                }
            }
        }

        /// <summary>
        /// Public wrapper around getNextItemRule that logs the null check. It does not change the
        /// tracked focus view.
        /// </summary>
        public View GetNextItemRule(View source, View.FocusDirection direction)
        {
            //null check
            SAFLogger.Log("GetNextItemRule, source = " + source);
            if (null == source)
            {
                SAFLogger.Log("Source is null, return ");
                return null;
            }
            else
            {
                SAFLogger.Log("source is not null");
            }

            View nextView = null;
            nextView = getNextItemRule(source, direction);
            return nextView;
        }
        private void clearNextItemRule(View source, View.FocusDirection direction)
        {
            
            if (source == null)
            {
                SAFLogger.Log("source is null, return. Plz check in client. ");
                return;
            }
            SAFLogger.Log("clear Next Item rule :" + direction);
            switch (direction)
            {
                case View.FocusDirection.Left:
                    source.LeftFocusableView = null;
                    break;
                case View.FocusDirection.Right:
                    source.RightFocusableView = null;
                    break;
                case View.FocusDirection.Up:
                    source.UpFocusableView = null;
                    break;
                case View.FocusDirection.Down:
                    source.DownFocusableView = null;
                    break;
            }
        }


        public void ClearNextItemRule(View source, View.FocusDirection direction) {
            clearNextItemRule(source, direction);
        }
        /// <summary>
        /// Clears all four directional links on source at once. The two-argument overload clears
        /// only one direction.
        /// </summary>
        public void ClearNextItemRule( View source)
        {
            if (source == null)
            {
                SAFLogger.Log("source is null, return");
                return;
            }

            source.RightFocusableView = null;
            source.LeftFocusableView = null;
            source.DownFocusableView = null;
            source.UpFocusableView = null;
        }
        #endregion Interface
        #region Private
        /// <summary>
        /// Reads the link stored in source's property for that direction. It returns null when the
        /// link is unset or the direction is not one of the four.
        /// </summary>
        private View getNextItemRule(View source, View.FocusDirection direction)
        {
            View nextView = null;
            //null check
            if (source == null)
            {
                SAFLogger.Log("source is null, return");
                return null;
            }
            switch (direction)
            {
                case View.FocusDirection.Left:
                    nextView = source.LeftFocusableView;
                    break;
                case View.FocusDirection.Right:
                    nextView = source.RightFocusableView;
                    break;
                case View.FocusDirection.Up:
                    nextView = source.UpFocusableView;
                    break;
                case View.FocusDirection.Down:
                    nextView = source.DownFocusableView;
                    break;
            }
            return nextView;
        }
        #endregion Private
    }
}
