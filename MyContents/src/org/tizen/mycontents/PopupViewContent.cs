/*
 * Shows modal message boxes over the main view. Render fetches the main view from Global, uses its
 * background view as parent, makes sure a full-width background layer exists, and for types 1 or 2
 * builds a Popup with that many buttons, a title and a centred multiline body label, then gives it
 * focus. Clicks reach KeyEventHandler, which calls the first- or second-button method; each
 * removes the popup first, then runs the registered callback or, with none, focuses the footer
 * option button. The background layer outlives each popup until DestroyView, while
 * Hide/Show/Destroy act on that layer only.
 */
using System;

using Tizen.TV.Service.SAF;
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;

namespace org.tizen.mycontents
{
    class PopupViewContent
    {
        /// <summary>
        /// Background view of the main view, fetched again on every Render; bgView is added to and
        /// removed from it.
        /// </summary>
        private View parentView;
        private MainView mainView;
        /// <summary>
        /// Created once by CreateBG and reused by later Renders until DestroyView sets it back to
        /// null.
        /// </summary>
        private View bgView = null;
        /// <summary>
        /// Current message box; set by CreateMsgBox and disposed and nulled by remove after a
        /// click.
        /// </summary>
        private Popup popupCtr;
        private DropdownButton optionBtn;
        public delegate void msgFirstButtonCb();
        public delegate void msgSecondButtonCb();

        /// <summary>
        /// Run after the popup is removed when button 0 is clicked; when null, focus goes to the
        /// footer option button instead.
        /// </summary>
        public msgFirstButtonCb OnFirstButtonCb;
        public msgSecondButtonCb OnSecondButtonCb;


        public PopupViewContent()
        {
            Logger.E("PopupViewContent");
        }

        /// <summary>
        /// Builds a 1920x710 layer placed 200 pixels below the top of parentView and raises it
        /// above its siblings; an existing layer is kept, so popups from later Renders share it.
        /// Needs parentView, which Render sets first.
        /// </summary>
        private void CreateBG()
        {
            Logger.E("[PopupView]  CreateBG ");
            if (bgView == null)
            {
                bgView = new View();
                bgView.Size = new Size(1920, 710, 0);
                bgView.Position = new Position(0, 200, 0);
                bgView.ParentOrigin = ParentOrigin.TopLeft;
                bgView.AnchorPoint = AnchorPoint.TopLeft;
                parentView.Add(bgView);
                bgView.RaiseToTop();
            }
        }

        /// <summary>
        /// msgBoxType is used directly as the button count, so Render passes only 1 or 2.
        /// </summary>
        private void CreateMsgBox(int msgBoxType, PopupModel popupModel)
        {
            Logger.E("[PopupView]  CreateMsgBox ");
            Logger.E("[PopupView]  msgBoxType " + msgBoxType);
            popupCtr = new Popup("C_PopupBasic_WhiteBottom");
            bgView.Add(popupCtr);
            popupCtr.Focusable = true;
            popupCtr.PositionUsesAnchorPoint = true;
            popupCtr.ParentOrigin = ParentOrigin.TopLeft;
            popupCtr.AnchorPoint = AnchorPoint.TopLeft;
            popupCtr.Size = new Size(918, 325, 0);
            // With the top-left anchor, x = 501 centres the 918-wide box in the 1920-wide layer:
            // (1920 - 918) / 2 = 501.
            popupCtr.Position = new Position(501, 177.5f, 0);

            // Stays empty when no model is given, so the body label shows no text and the title is
            // not set.
            String info = "";
            if (popupModel != null)
            {
                Logger.E("[PopupView]  popupModel " + popupModel.Title);
                popupCtr.TitleText = popupModel.Title;
                info = popupModel.Info;
            }

            popupCtr.ButtonCount = msgBoxType;
            popupCtr.FocusedButtonIndex = 0;
            popupCtr.EnlargeType = EnlargeType.BUTTON;
            popupCtr.Show();
            // Labels are set after Show; with a null model no button text is set at all.
            if (msgBoxType == 1 && popupModel != null)
            {
                popupCtr.SetButtonText(0, popupModel.Button1Text);
            }
            if (msgBoxType == 2 && popupModel != null)
            {
                popupCtr.SetButtonText(0, popupModel.Button1Text);
                popupCtr.SetButtonText(1, popupModel.Button2Text);
            }

            Logger.E("[PopupView]  CreateMsgBox begin info ");
            // This subscription is the only route from a click to onFirstButtonClick or
            // onSecondButtonClick.
            popupCtr.PopupEvent += KeyEventHandler;
            bgView.Add(popupCtr);
            // A failure while building the label is logged and swallowed, leaving the popup with
            // its title and buttons but no body text.
            try
            {

                SAFTextLabel textLabel;
                textLabel = new SAFTextLabel();
                textLabel.PositionUsesAnchorPoint = true;
                textLabel.ParentOrigin = ParentOrigin.Center;
                textLabel.AnchorPoint = AnchorPoint.Center;
                textLabel.Position = new Position(0, 0, 0);
                // 800x120, centred in the popup, leaving margin inside the 918x325 box.
                textLabel.Size = new Size(800, 120, 0);
                textLabel.MultiLine = true;
                Logger.E("[PopupView]  CreateMsgBox middleinfo ");
                textLabel.Text = info;
                textLabel.PointSize = 26;
                textLabel.TextColor = Color.Black;
                textLabel.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
                textLabel.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center;
                Logger.E("[PopupView]  CreateMsgBox endinfo ");
                popupCtr.Add(textLabel);
                popupCtr.RaiseToTop();
            }
            catch (Exception e)
            {
                Logger.E("-----error[" + e.Message + "]");
            }
            // Focus moves to the popup so its buttons, starting at index 0, take key input.
            FocusManager.Instance.SetCurrentFocusView(popupCtr);
        }

        /// <summary>
        /// Acts only on CLICKED_EVENT; button index 0 and 1 map to the two click methods, and any
        /// other index or event type does nothing.
        /// </summary>
        private void KeyEventHandler(object sender, Tizen.TV.NUI.Popup.PopupEventArgs e)
        {
            Tizen.Log.Debug("TV.NUI.Example", "ButtonSample KeyEventHandler");
            int curIndex;
            curIndex = popupCtr.FocusedButtonIndex + 1;
            switch (e.PopupEventType)
            {
                case Popup.EventType.CLICKED_EVENT:
                    {
                        Tizen.Log.Debug("TV.NUI", "now  focus index :" + popupCtr.FocusedButtonIndex);
                        if (e.ButtonIndex == 0)
                        {
                            onFirstButtonClick();
                        }
                        else if (e.ButtonIndex == 1)
                        {
                            onSecondButtonClick();
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Replaces any earlier callback; passing null restores the footer-focus fallback.
        /// </summary>
        public void setFirstButtonClickCb(msgFirstButtonCb FirstButtonCb)
        {
            OnFirstButtonCb = FirstButtonCb;
        }

        public void setSecondButtonCb(msgSecondButtonCb SecondButtonCb)
        {
            OnSecondButtonCb = SecondButtonCb;
        }

        /// <summary>
        /// popupCtr is already null when the callback runs, so a callback that calls Render again
        /// gets a new popup that this click does not dispose. Without a callback, the option button
        /// is looked up through the main view; a failure there is logged, not thrown.
        /// </summary>
        private void onFirstButtonClick()
        {
            Logger.E("-----onFirstButtonClick");
            remove();
            if (OnFirstButtonCb != null)
            {
                OnFirstButtonCb();
            }
            else
            {
                Logger.E("-----Null callback");
                try
                {
                    optionBtn = mainView.GetFootView().GetOptionButton();
                    if (optionBtn == null)
                    {
                        Logger.E("-----optionBtn");
                    }
                    SAFFocusMgr.GetInstance().SetFocus(optionBtn);
                }
                catch (Exception e)
                {
                    Logger.E("main exception error: " + e.Message);
                }
            }
        }
        /// <summary>
        /// Same order as the first button: remove, then callback or fallback focus on the footer
        /// option button.
        /// </summary>
        private void onSecondButtonClick()
        {
            Logger.E("-----onSecondButtonClick");
            remove();
            if (OnSecondButtonCb != null)
            {
                OnSecondButtonCb();
            }
            else
            {

                try
                {
                    optionBtn = mainView.GetFootView().GetOptionButton();
                    if (optionBtn == null)
                    {
                        Logger.E("-----optionBtn");
                    }
                    SAFFocusMgr.GetInstance().SetFocus(optionBtn);
                }
                catch (Exception e)
                {
                    Logger.E("onSecondButtonClick error: " + e.Message);
                }
            }
        }
        /// <summary>
        /// Message box remove
        /// <summary>
        public void remove()
        {
            // The handle's truth test guards hide and release, so they run only while a popup is
            // held.
            if (popupCtr)
            {
                Logger.E("-----remove");
                popupCtr.Hide();
                OnReleaseMsgBox();
            }
        }

        /// <summary>
        /// Disposes without hiding or checking; remove calls it after Hide, and a direct call needs
        /// popupCtr to be set.
        /// </summary>
        public void OnReleaseMsgBox()
        {
            popupCtr.Dispose();
            popupCtr = null;
        }

        /// <summary>
        /// Type 0 creates only the background layer, 1 or 2 also build a popup with that many
        /// buttons, and any other value adds nothing.
        /// </summary>
        public void Render(int msgBoxType, PopupModel popupModel)
        {
            Logger.E("-----Render");
            mainView = Global.GetInstance().MainViewInstance;
            Logger.E("-----mainView");
            parentView = mainView.GetBgView();
            CreateBG();
            switch (msgBoxType)
            {
                case 0:
                    break;
                case 1:
                case 2:
                    CreateMsgBox(msgBoxType, popupModel);
                    break;
            }
        }


        /// <summary>
        /// Removes and disposes the background and clears the field, so a later Render makes a
        /// new one.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[PopupView]DestroyView");
            // parentView and bgView are used without null checks, so a Render must come first.
            parentView.Remove(bgView);
            bgView.Dispose();
            bgView = null;
        }
        /// <summary>
        /// Hides the background layer and any popup added to it, keeping both alive for ShowView.
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[PopupView]HideView");
            if (bgView != null)
            {
                bgView.Hide();
            }
        }
        /// <summary>
        /// Pause and resume only log; layer and popup keep their state.
        /// </summary>
        public void PauseView(ViewInfo viewInfo = null)
        {
            Logger.E("[PopupView]PauseView");
        }
        public void ResumeView(ViewInfo viewInfo = null)
        {
            Logger.E("[PopupView]ResumeView");
        }
        /// <summary>
        /// Shows the background layer again if it still exists; after DestroyView it does nothing.
        /// </summary>
        public void ShowView(ViewInfo viewInfo = null)
        {
            Logger.E("[PopupView]ShowView");
            if (bgView != null)
            {
                bgView.Show();
            }
        }
    }
}
