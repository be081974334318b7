/*
 * Defines the abstract base for UB panel views and the payload they carry in view events.
 * Construction stores the framework handle, asks it for a router bound to this view, and builds a
 * container anchored at the top left whose size and position depend on the derived ViewType. The
 * container listens for the Back key and turns a key-down into a Return view event, delivered to
 * every handler subscribed to UBViewEvent. The SAF view methods and the Prepare hooks are
 * overridable defaults that do nothing or only log.
 */
using System;
using Tizen.TV.Logger;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;
using static Tizen.TV.UB.Extension.UBUtil;
using static Tizen.NUI.BaseComponents.View;
using Tizen.NUI.Components;
using System.Globalization;


namespace Tizen.TV.UB.Extension
{
    using Tizen.TV.Service.SAF;

    public delegate void UBViewEventHandler(object source, UBViewEventParameter e);

    /// <summary>
    /// View Base Class
    /// </summary>
    public abstract class UBExViewBase : IUBExtension, IBaseView
    {
        /// <summary>
        /// These sizes are read once, when the class is first used, from the window's size at that
        /// moment, so later window resizes are not reflected.
        /// </summary>
        private static int LANDCONTAINER_W = Window.Instance.Size.Width;
        private static int LANDCONTAINER_H = Window.Instance.Size.Height;

        /// <summary>
        /// SContainerX and SContainerY are both 0, so the setting container covers the full window,
        /// e.g. 1920 by 1080 for a 1920 by 1080 window.
        /// </summary>
        private static int SETTINGCONTAINER_W = Window.Instance.Size.Width - SContainerX;
        private static int SETTINGCONTAINER_H = Window.Instance.Size.Height - SContainerY;

        private View container = null;

        public View Container
        {
            get
            {
                return container;
            }
        }
        private IUBFrameWork ubfContext = null;

        public IUBFrameWork UBFContext
        {
            get { return ubfContext; }
            private set { ubfContext = value; }
        }



        public RouterBase Router { get; private set; }

        public abstract UBViewType ViewType { get; }

        public abstract string Title { get; }

        public abstract string ID { get; }

        // Same as Loaded Event
        public abstract void Load();

        // Same as Unloaded Event
        public abstract void Back();

        // Same as GotFocus Event
        // Take Focused
        public abstract void SetFocus();

        public abstract void WindowFocusOut();
        public abstract void WindowFocusIn();

        /// <summary>
        /// Backing delegate for UBViewEvent; it stays null until a handler is added.
        /// </summary>
        private UBViewEventHandler UBViewEvCallbacks;

        public abstract void OnLocaleChanged(CultureInfo cultureInfo);

        /// <summary>
        /// With no framework handle, both UBFContext and Router stay null. createContainer runs
        /// here and reads the abstract ViewType before any derived constructor body has run, so
        /// overrides must not depend on state that constructor sets.
        /// </summary>
        public UBExViewBase(IUBFrameWork UBFHdl = null)
        {
            UBFContext = UBFHdl;
            Router = UBFContext?.GetRouterCtrlHdl(this);

            createContainer();
        }

        private void createContainer()
        {
            container = new View();
            container.Name = "UBPanelContainer";
            UBFLogger.E("UBViewType = " + ViewType);
            if (ViewType.Equals(UBViewType.Landing))
            {
                // Landing containers start as a 1 by 1 view at the origin; view types other than
                // Landing and Setting keep the default size and position.
                container.Size2D = new Size2D(1,1);
                container.Position = new Position(UBUtil.LContainerX, UBUtil.LContainerY, 0);
            }
            else if (ViewType.Equals(UBViewType.Setting))
            {
                container.Size2D = new Size2D(SETTINGCONTAINER_W, SETTINGCONTAINER_H);
                container.Position = new Position(UBUtil.SContainerX, UBUtil.SContainerY, 0);
            }
            container.ParentOrigin = ParentOrigin.TopLeft;
            container.PivotPoint = PivotPoint.TopLeft;
            container.KeyEvent += onContainerKeyEvent;
        }

        private bool onContainerKeyEvent(object source, KeyEventArgs e)
        {
            bool isHandled = false;

            // Only key-down is inspected, so the matching key-up returns false and propagates.
            if (e.Key.State == Key.StateType.Down)
            {
                switch (e.Key.KeyPressedName)
                {
                    case "XF86Back":
                        UBFLogger.E("return is pressed on UBPanelView, UBViewEvent = XF86Back");
                        RaiseUBViewEvent(new UBViewEventParameter(UBViewEvType.Return, null));
                        // Returning true marks the Back press as consumed; other keys return false
                        // and stay available to other handlers.
                        isHandled = true;
                        break;
                    default:
                        break;
                }
            }

            return isHandled;
        }

        public event UBViewEventHandler UBViewEvent
        {
            add
            {
                UBViewEvCallbacks += value;
            }
            remove
            {
                UBViewEvCallbacks -= value;
            }

        }

        public void RaiseUBViewEvent(UBViewEventParameter eventPara)
        {
            UBFLogger.Log("");
            // The view itself is passed as the source; with no subscribers nothing happens.
            UBViewEvCallbacks?.Invoke(this, eventPara);
        }

        public virtual void PrepareHide()
        {
            UBFLogger.E("Prepare hide function in");

        }

        public virtual void PrepareShow()
        {
            UBFLogger.E("Prepare show function in");
        }

        public virtual void ProcessBixbyEvent(Object obj)
        {
            UBFLogger.E("ProcessBixbyEvent function in");
        }

        // SAF view functions
        // ViewInfo by default are nullable
        public virtual void DestroyView(ViewInfo viewInfo = null)
        {
            
        }

        public virtual void HideView(ViewInfo viewInfo = null)
        {
            
        }

        public virtual void PauseView(ViewInfo viewInfo = null)
        {
            

        }

        public virtual void RenderView(ViewInfo viewInfo = null)
        {

        }

        public virtual void ResumeView(ViewInfo viewInfo = null)
        {
            
        }

        public virtual void ShowView(ViewInfo viewInfo = null)
        {
            

        }
    }

    /// <summary>
    /// Immutable pair of an event type and an optional untyped payload, which is null for the
    /// Return event raised on Back.
    /// </summary>
    public class UBViewEventParameter
    {
        public UBViewEventParameter(UBViewEvType eventType, Object obj = null)
        {
            EventType = eventType;
            Parameter = obj;
        }

        public virtual UBViewEvType EventType { get; }

        public virtual Object Parameter { get; }

    }
}
