/*
 * Shows a modal information popup over the music player and turns the user's choice, the Back key
 * or a timeout into either moving on to the next track or leaving the player. RenderView reads the
 * parent view and a JSON parameter carrying "msgContent" and "showskip", picks the text color,
 * then builds a dimmed full-screen background, a Popup with buttons and a centered label, speaks
 * it through Tts and starts a 30-second timer. The showskip value, kept in skipflag, decides both
 * the button layout and what every exit path does: with it set, leaving goes back and advances
 * playback; without it, the Exit status is set and the player is closed. The constructor
 * subscribes to the "ShowPopup" and "HidePopup" mediator events, and DestroyView removes them
 * while stopping the timer and disposing the views child before parent.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using System;
using System.Collections.Generic;
using Tizen.TV.NUI;
using LitJson;
using MyContents.Common;

using Tizen.TV.Service.SAF;

namespace MyContents.Musicplayer
{
	/// <summary>
	/// Information popup for Music Player
	/// create popup bg,popup message box,popup button and TextLabel
	/// </summary>

	class MusicPlayerPopupView : IBaseView
	{
		/// <summary>
		/// Set by RenderView from the navigation info; bgView is attached to it here and removed
		/// from it in DestroyView.
		/// </summary>
		private View parentView;
		private View bgView;
		private SAFTextLabel strContent;
		private Popup popupCtr;
		private Timer timer;
		/// <summary>
		/// Overwritten from "showskip" in RenderView before CreateMsgBox runs, because both the
		/// button layout and the meaning of each button index depend on it.
		/// </summary>
		private bool skipflag = true;
		/// <summary>
		/// RGBA components used for the label text color; replaced in RenderView by the GetColor
		/// result.
		/// </summary>
		private float[] color = new float[4] ;

		/// <summary>
		/// Subscriptions made here live until DestroyView removes them, so mediator events can show
		/// or hide the popup from elsewhere.
		/// </summary>
		public MusicPlayerPopupView()
		{
            Logger.E("[MusicPlayerPopupView]  MusicPlayerPopupView" );
            EventMediator.On("HidePopup", HidePopup);
            EventMediator.On("ShowPopup", ShowPopup);
		}

        /// <summary>
        /// Builds the background only once; a second call keeps the existing view. It covers the
        /// full 1920x1080 screen from the top-left with a translucent dark tint and is raised above
        /// its siblings. parentView must already be set.
        /// </summary>
        private void CreateBG()
		{
            Logger.E("[MusicPlayerPopupView]  CreateBG ");
			if( bgView == null)
			{
				bgView = new View();
				bgView.Size2D = new Size2D(1920, 1080);
				bgView.Position =  new Position(0.0f, 0.0f, 0.0f);
				bgView.ParentOrigin = ParentOrigin.TopLeft;
				bgView.PivotPoint = PivotPoint.TopLeft;
				bgView.BackgroundColor = new Color(0.0f,0.1f,0.1f,0.4f);
				parentView.Add(bgView);
                bgView.RaiseToTop();
			}
		}


        /// <summary>
        /// Needs bgView to exist and skipflag to be set, so RenderView calls CreateBG and reads
        /// "showskip" first.
        /// </summary>
        private void CreateMsgBox(string content)
		{
            Logger.E("[MusicPlayerPopupView]  CreateMsgBox ");

			// PopupCotrol
			popupCtr = new Popup("C_PopupBasic_WhiteBottom");
			bgView.Add(popupCtr);


			popupCtr.Focusable = true;
			popupCtr.ParentOrigin = ParentOrigin.TopLeft;
			popupCtr.Size2D = new Size2D(1020, 450);
			popupCtr.Position = new Position(450,315, 0.0f);


			// set titile text
			popupCtr.TitleText =  TextResources.TextResources.Resources.COM_TEXT_INFORMATION_P;

			// The first button starts focused; the spoken announcement below reads this button's
			// text.
			popupCtr.FocusedButtonIndex = 0;

			// set button text
			if(skipflag)
            {
			    if (MyContents.Common.MyContentsUtility.GetInstance().IsBdDevice())
			    {
				    popupCtr.ButtonCount = 2;
				    popupCtr.SetButtonText(0,  TextResources.TextResources.Resources.COM_SID_SKIP);
				    popupCtr.SetButtonText(1,  TextResources.TextResources.Resources.COM_SID_STOP);
			    }
			    else
			    {
				    popupCtr.ButtonCount = 3;
				    popupCtr.SetButtonText(0,  TextResources.TextResources.Resources.COM_SID_SKIP);
				    popupCtr.SetButtonText(1,  TextResources.TextResources.Resources.COM_SID_STOP);
				    popupCtr.SetButtonText(2,  TextResources.TextResources.Resources.SID_DETAILS_KR_VIEW);
			    }
            }
			else
			{
			    if (MyContents.Common.MyContentsUtility.GetInstance().IsBdDevice())
			    {
				    popupCtr.ButtonCount = 1;
				    popupCtr.SetButtonText(0, TextResources.TextResources.Resources.COM_SID_STOP);
			    }
			    else
			    {
				    popupCtr.ButtonCount = 2;
				    popupCtr.SetButtonText(0, TextResources.TextResources.Resources.COM_SID_STOP);
				    popupCtr.SetButtonText(1, TextResources.TextResources.Resources.SID_DETAILS_KR_VIEW);
			    }
			}

			// Focus moves are spoken, button clicks go to keyEventHandler, and raw key presses go
			// to OnKeyPressedEvent for the Back key.
			popupCtr.FocusChangedEvent += focusChangedHandler;
			popupCtr.PopupEvent += keyEventHandler;
			popupCtr.KeyEvent += OnKeyPressedEvent;
			popupCtr.EnlargeType = EnlargeType.NoEnlarge;
			bgView.Add(popupCtr);

			// Any exception while building the label or speaking is logged and swallowed, so the
			// popup can remain without its message text.
			try
			{
				strContent = new SAFTextLabel();

				// Center parent origin plus center pivot with a zero offset places the label in
				// the middle of the popup.
				strContent.PositionUsesPivotPoint = true;
				strContent.ParentOrigin = ParentOrigin.Center;
				strContent.PivotPoint = PivotPoint.Center;
				strContent.Position = new Position(0.0f, 0.0f, 0.0f);
				strContent.Size2D = new Size2D(800, 120);
				strContent.MultiLine = true;
				strContent.Text = content;
			        strContent.PointSize = 30;
				strContent.VerticalAlignment = VerticalAlignment.Center;
				strContent.HorizontalAlignment =  HorizontalAlignment.Center;
				strContent.TextColor = new Color(color[0],color[1],color[2],color[3]);
				popupCtr.Add( strContent );
                popupCtr.RaiseToTop();
				// Focus is moved to the popup so remote keys reach its buttons and
				// OnKeyPressedEvent.
				FocusManager.Instance.SetCurrentFocusView(popupCtr);

                string strButtons = popupCtr.GetButtonText(popupCtr.FocusedButtonIndex);
                // Spoken order is title, message, focused button text, then the button word,
                // joined by commas.
                string ttsMsg = TextResources.TextResources.Resources.COM_TEXT_INFORMATION_P + ","+ strContent.Text + "," + strButtons + "," + TextResources.TextResources.Resources.TV_SID_BUTTON;
                Tts.Play(ttsMsg);
			}
			catch(Exception e)
			{
                Logger.E("[MusicPlayerPopupView] error: [" + e.Message + "]");
            }
		}

         /// <summary>
         /// Speaks the newly focused button, found by the index it moved to, followed by the button
         /// word.
         /// </summary>
         private void  focusChangedHandler(object o, Popup.FocusChangedEventArgs args)
        {
          string ttsMsg = popupCtr.GetButtonText(args.ToIndex) + " " + TextResources.TextResources.Resources.TV_SID_BUTTON;
          Tts.Play(ttsMsg);
        }

		/// <summary>
		/// Only ButtonClicked events act. Each branch first calls Router Back to close the popup,
		/// then triggers the follow-up action; the index meaning depends on skipflag as set in
		/// CreateMsgBox.
		/// </summary>
		private void keyEventHandler(object sender, Popup.PopupEventArgs e)
		{
            Logger.E("[MusicPlayerPopupView] keyEventHandler e.ButtonIndex["+e.ButtonIndex+"]");
			if (e.PopupEventType == Popup.EventType.ButtonClicked)
			{
				if(skipflag)
				{
					// SKIP
					if (e.ButtonIndex == 0)
					{

                        Logger.E("[MusicPlayerPopupView] keyEventHandler button 1 clicked");
						//Skip and play next music.

						Router.GetInstance().Back();
                        // When a DMR player is present it is signalled with the value 2 instead of
                        // asking for the next track.
                        if (AppStatus.GetInstance().IsDMRMusicPlayerExist)
                        { 
                            EventMediator.Trigger("DmrPlayerFiledone", 2);
                        }
                        else
                        {
						    EventMediator.Trigger("EventTypePlayNextMusic", null);
                        }
					}
					// STOP
					else if (e.ButtonIndex == 1)
					{
                        Logger.E("[MusicPlayerPopupView] keyEventHandler button 2 clicked");
						//Stop and exit MusicPlayer app
						Router.GetInstance().Back();

				        Logger.E("[PopupView] MusicPlayerApp Exit!");
						// The Exit status is set before the exit event is triggered or another
						// Back is issued.
						MyContentsStatusMachine.ChangeStatus(MyContentsStatus.Exit);
					    if( AppStatus.GetInstance().IsMusicPlayerAppExist)
						{
						    EventMediator.Trigger("ExitMusicplayer", null);
						}
                        else
                        {
                            Router.GetInstance().Back();
                        }
					}
					// VIEW MANUAL
					else if(e.ButtonIndex==2)
					{
                        Logger.E("[MusicPlayerPopupView] keyEventHandler button 3 clicked");
						Router.GetInstance().Back();

				        // Opens the manual by launching a web app service with a JSON request; the
				        // launch result is only logged.
				        JsonData requestData = new JsonData();
				        requestData["WIDGET_ID_SRC"]="com.quavilor.tv.mycontents";
				        requestData["EVENT_TYPE"] = "4201";
				        requestData["DATA"] = "&menuitem=read_before_playing";
				        bool result = Tizen.TV.Service.Seal.SealAul.LaunchApp("org.tizen.litewebappservice", requestData);
				        Logger.E("[MusicPlayerPopupView] deepLinkEmanual, result = "+ result.ToString());

					}
				}
				else
				{
					// STOP
					if (e.ButtonIndex == 0)
					{
                        Logger.E("-----button 1 clicked");

					    Router.GetInstance().Back();

					    // Exit target is chosen in order: the music player app, then the DMR
					    // player, otherwise one more Back.
					    MyContentsStatusMachine.ChangeStatus(MyContentsStatus.Exit);
					    if( AppStatus.GetInstance().IsMusicPlayerAppExist)
						{
						    Logger.E("[PopupView] MusicPlayerApp Exit process !");
						    EventMediator.Trigger("ExitMusicplayer", null);
						}
                        else if (AppStatus.GetInstance().IsDMRMusicPlayerExist)
                        {
                            EventMediator.Trigger("DmrPlayerFiledone", 2);
                        }
                        else
                        {
                            Router.GetInstance().Back();
                        }
					}
					// VIEW MANUAL
					else if(e.ButtonIndex==1)
					{
                        Logger.E("-----button 2 clicked");
						Router.GetInstance().Back();

				        JsonData requestData = new JsonData();
				        requestData["WIDGET_ID_SRC"]="com.quavilor.tv.mycontents";
				        requestData["EVENT_TYPE"] = "4201";
				        requestData["DATA"] = "&menuitem=read_before_playing";
				        bool result = Tizen.TV.Service.Seal.SealAul.LaunchApp("org.tizen.litewebappservice", requestData);
				        Logger.E("[music-player] deepLinkEmanual, result = "+ result.ToString());

					}
				}
			}
		}
		//------------------------------------
		// key event Handler
		//-------------------------------------
		private bool OnKeyPressedEvent(object source, View.KeyEventArgs e)
		{
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("[MusicPlayerPopupView]  e.KeyPressedName = " + e.Key.KeyPressedName);
                if (e.Key.KeyPressedName == "XF86Back")
                {
                    if (skipflag)
                    {
                        Logger.E("OnKeyPressed exit popupview");
                        Router.GetInstance().Back();
                        if (AppStatus.GetInstance().IsDMRMusicPlayerExist)
                        {
                            EventMediator.Trigger("DmrPlayerFiledone", 2);
                        }
                        else
                        {
                            EventMediator.Trigger("EventTypePlayNextMusic", null);
                        }
                    }
                    else
                    {
                        MyContentsStatusMachine.ChangeStatus(MyContentsStatus.Exit);
                        if (AppStatus.GetInstance().IsDMRMusicPlayerExist)
                        {
                            EventMediator.Trigger("DmrPlayerFiledone", 2);
                        }
                        else
                        {
                            Logger.E("[MusicPlayerPopupView] network not stable exit musicplayer!");
                            EventMediator.Trigger("ExitMusicplayer", null);
                        }
                    }
                    return true;
                }
            }

			return false;
		}
		//-----------------
		//COMMON FUNCTION
		//-----------------
		public void RenderView(ViewInfo viewInfo=null )
		{
            Logger.E("[MusicPlayerPopupView]  RenderView ");

            parentView = null;
			JsonData messageParameter = null;

			if(viewInfo != null)
			{   
				parentView = viewInfo.navigateViewInfo.ParentView;
				messageParameter = viewInfo.navigateViewInfo.Parameter as JsonData;

				if(messageParameter !=null && messageParameter.GetValue("msgContent") != null)
				{
					Logger.E("[MusicPlayerPopupView] message Param: " + messageParameter.ToString());

					// Default text is "#262626" at alpha 230; high-contrast mode switches it to
					// "#ffffff" at alpha 255.
					color = MusicPlayerUtility.Instance.GetColor("#262626", 230);
					if (MusicPlayerUtility.Instance.Ishightcontrast)
					{
						color = MusicPlayerUtility.Instance.GetColor("#ffffff", 255);
					}



					CreateBG()  ;
					string messageContent = messageParameter["msgContent"].ToString();
					skipflag = (bool)messageParameter["showskip"];

					CreateMsgBox( messageContent ) ; 

		 			// 30000 ms gives the user 30 seconds before PopupViewTimer_Tick acts on their
		 			// behalf.
		 			timer = new Timer(30000);
					timer.Tick += PopupViewTimer_Tick;
		 			timer.Start();
				}
				else
				{
					Logger.E("[MusicPlayerPopupView] error messageParameter = null");
					Router.GetInstance().Back();
				}
			}
			else
			{
				Logger.E("viewInfo is null");
			}
		}

		/// <summary>
		/// The timeout does the same as the Back key: with skip it goes back and advances playback,
		/// without skip it sets Exit and closes the player. Returning true keeps the NUI timer
		/// repeating until StopTimer runs.
		/// </summary>
		private bool PopupViewTimer_Tick(object source, Timer.TickEventArgs e)
		{
            Logger.E("[MusicPlayerPopupView] timer Callback PopupViewTimer_Tick");

			if(skipflag)
            {
		      	Router.GetInstance().Back();
                if (AppStatus.GetInstance().IsDMRMusicPlayerExist)
                {
                    EventMediator.Trigger("DmrPlayerFiledone", 2);
                }
                else
                {
                    EventMediator.Trigger("EventTypePlayNextMusic", null);
                }
            }
            else
            {
                MyContentsStatusMachine.ChangeStatus(MyContentsStatus.Exit);
                if (AppStatus.GetInstance().IsDMRMusicPlayerExist)
                {
                    EventMediator.Trigger("DmrPlayerFiledone", 2);
                }
                else
                {
                    Logger.E("[PopupView] network not stable exit musicplayer!");
                    EventMediator.Trigger("ExitMusicplayer", null);
                }
            }
            return true;
		}

	/// <summary>
	/// Safe to call repeatedly: it does nothing once timer is null. The tick handler is detached
	/// before disposal.
	/// </summary>
	public void StopTimer()
	{
        Logger.E("[MusicPlayerPopupView]StopTimer");
		if ( timer != null)
		{
		    timer.Stop();
			timer.Tick -= PopupViewTimer_Tick;
  		    timer.Dispose();
			timer = null;
		}
	}

		/// <summary>
		/// Clears the music error flag and the popup-shown flag, stops the timer and drops the
		/// mediator subscriptions before disposing the label, popup and background in that order,
		/// children before parents.
		/// </summary>
		public void DestroyView(ViewInfo viewInfo=null)
		{
            Logger.E("[MusicPlayerPopupView]DestroyView");
			AppStatus.GetInstance().isErrorMusic = false;
			StopTimer();


            EventMediator.Remove("HidePopup", HidePopup);
            EventMediator.Remove("ShowPopup", ShowPopup);
            if (MusicPlayerUtility.Instance.GetPopupShow())
            {
                MusicPlayerUtility.Instance.SetPopupShow(false);
            }

			if(strContent != null)
			{
			    popupCtr.Remove(strContent);
				strContent.Dispose();
				strContent = null;
			}
			if(popupCtr != null)
			{
				popupCtr.PopupEvent -=  keyEventHandler;
		        bgView.Remove(popupCtr);
				popupCtr.Dispose();
				popupCtr = null;
			}
			if ( bgView != null)
			{
			    parentView.Remove( bgView );
				bgView.Dispose();
				bgView = null;
			}
		}


		/// <summary>
		/// Hiding the background also hides the popup and label it contains; before CreateBG this
		/// does nothing.
		/// </summary>
		public void HideView(ViewInfo viewInfo=null)
		{
            Logger.E("[MusicPlayerPopupView]HideView");
			if ( bgView != null)
			{
                Logger.E("[MusicPlayerPopupView] hide bgview");
				bgView.Hide();
			}
		}

		/// <summary>
		/// Pause and resume only log; the timer keeps running.
		/// </summary>
		public void PauseView(ViewInfo viewInfo=null)
		{
            Logger.E("[MusicPlayerPopupView]PauseView");
		}

		public void ResumeView(ViewInfo viewInfo=null)
		{
            Logger.E("[MusicPlayerPopupView]ResumeView");
		}

		/// <summary>
		/// Shows the background and its children again; logs and does nothing if the popup was
		/// never built.
		/// </summary>
		public void ShowView(ViewInfo viewInfo=null)
		{
            Logger.E("[MusicPlayerPopupView]ShowView");
			if(bgView != null )
			{
                Logger.E("[MusicPlayerPopupView]bgView is not null");
				bgView.Show();
			}
			else
			{
                Logger.E("[MusicPlayerPopupView]ShowView bgView is null");
			}
		}

		/// <summary>
		/// Mediator callback; the payload is ignored.
		/// </summary>
		void ShowPopup(object o)
		{
            Logger.E("[MusicPlayerPopupView] ShowPopup");
			ShowView( null  );
		}

		/// <summary>
		/// Mediator callback; the payload is ignored.
		/// </summary>
		void HidePopup(object o)
		{
            Logger.E("[MusicPlayerPopupView]HidePopup");
			HideView( null );
		}

	}
}
