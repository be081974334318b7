/*
 * Coordinates the launcher and accelerator views, the popups drawn over them, and the app
 * lifecycle for the window. Start builds a root view and a bottom background band that both child
 * views draw into, then hooks the accessibility vconf keys, the popup visibility handlers and the
 * hide animation with its timer. Lifecycle calls arrive in the order OnPreResume, OnMidResume,
 * OnShow, and the two Hide methods undo them, with `shown` marking the visible period. Focus is
 * held as a FocusState in focusedViewType and is replaced only through DoFocusTransition, which
 * tells both child views and this class. Focus requests and message boxes that arrive while hidden
 * are parked and replayed once shown.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.System;
using Tizen.Uix.Tts;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
	// Main view that holds the launcher and accelerator view controllers (LauncherView and AcceleratorView) and manages their visibility
	// Also handles other popups shown over the launcher, such as Messagebox, USB Copy alert

	class ViewController : IFocusActor
	{
		/// <summary>
		/// Passed to AcceleratorView.Switch; None is used when the switch comes from move mode
		/// ending rather than from navigation.
		/// </summary>
		public enum FocusMoveDirection { Left, Right, None };

		/// <summary>
		/// Same shape as HandlePopupVisibleChange, which the popup views' VisibleChangeHandler
		/// events are bound to.
		/// </summary>
		public delegate void WidgetVisibleChangeHandler(bool bVisible, bool bAni = true, MessageBox.DimType dimType = MessageBox.DimType.Dim);

		/// <summary>
		/// Raised from OnFocusTransition: true when focus enters a Popup state, false when it
		/// leaves one.
		/// </summary>
		internal event Action<bool> PopupVisibilityChanged;

		private View root = null;
		private View background = null;
		private LauncherView launcherView = null;
		private AcceleratorView acceleratorView = null;
		/// <summary>
		/// Starts as None. Menu and popup states are TemporaryState objects whose ReturnToState is
		/// what PopFocus goes back to.
		/// </summary>
		private FocusState focusedViewType = new FocusState(FocusType.None);

		/// <summary>
		/// Opacity left on the background after a hide: 0 on Tizen lite builds, 1 otherwise.
		/// OnPreResume sets it back to 1.
		/// </summary>
		private static float HiddenBackgroundOpacity { get { return GUIDef.TIZEN_LITE_FLAG ? 0.0f : 1.0f; } }

		/// <summary>
		/// True from the first show until OnHideBeforeAnimaiton. While false, SetFocus and
		/// ShowMessageBox only store their request.
		/// </summary>
		private bool shown = false;
		/// <summary>
		/// Set until the first OnMidResume or hide, so the first show runs the launcher without
		/// animation.
		/// </summary>
		private bool isColdBoot = true;
		/// <summary>
		/// True from a cold-boot OnMidResume until coldbootTimer fires, which is 500 ms after
		/// OnShow.
		/// </summary>
		private bool isColdBooting = false;
		/// <summary>
		/// Follows window focus and is set on resume and app control. It is held false while
		/// accessibility settings relayout the views.
		/// </summary>
		internal bool TtsEnabled { get; private set; }

		private FSModelBase model = null;

		private Animation hideAnimation = null;
		/// <summary>
		/// Callback passed to HideWithAnimation. It runs once from AfterHideAnimation and is then
		/// cleared.
		/// </summary>
		private Action afterHide = null;
		/// <summary>
		/// Fallback that completes the hide if the animation's Finished event does not arrive.
		/// </summary>
		private Timer  hideTimer = null;

		private Timer coldbootTimer = null;

		private TileViewFactory tileViewFactory = null;

		/// <summary>
		/// Only the latest request is kept; a newer SetFocus while hidden overwrites it.
		/// </summary>
		private Tile delayedFocus = null;
		private MessageBox delayedMessageBox = null;

		/// <summary>
		/// Computed in OnPreResume, recomputed in OnMidResume, then read by OnShow for the
		/// accelerator's entrance.
		/// </summary>
		private bool animateOnShow = false;
		private bool lowMemory = false;
		
		/// <summary>
		/// Neighbour count passed to GetNeighbourTiles when preloading accelerator rows around the
		/// selected launcher tile.
		/// </summary>
		private static readonly int SidePreloadCount = 1;
		private readonly LoggingPerfStopwatch launcherNavigationStopwatch = null;

		public ViewController(FSModelBase model)
		{
			this.model = model;
		}
		
		public bool IsColdBoot()
		{
			return isColdBoot;
		}

		/// <summary>
		/// The background must exist before the two Create calls, because each child view builds
		/// into it. The accessibility handlers run once here, before the child views exist, so
		/// their null-conditional calls skip the views and only the GUIDef flags are loaded.
		/// </summary>
		public void Start()
		{
			Window.Instance.Show();

			Window.Instance.FocusChanged += WindowFocusChanged;

			SetFocusStyle();
			CreateBackground();
			OnHighContrastChanged(IntPtr.Zero, IntPtr.Zero);
			OnEnlargeChanged(IntPtr.Zero, IntPtr.Zero);

			CreateAcceleratorView();
			CreateLauncherView();

			// Hook visibility events from *View classes
			MessageBoxView.Instance.VisibleChangeHandler += HandlePopupVisibleChange;
			USBDetailInfoView.VisibleChangeHandler += HandlePopupVisibleChange;
			ToastImagePopupView.Instance.VisibleChangeHandler += HandlePopupVisibleChange;

			Vconf.NotifyKeyChanged("db/menu/system/accessibility/highcontrast", OnHighContrastChanged, IntPtr.Zero);
			Vconf.NotifyKeyChanged("db/menu/system/accessibility/focuszoom", OnEnlargeChanged, IntPtr.Zero);

			launcherView.Init();



			hideAnimation = new AnimationExtension(256);
			hideAnimation.DefaultAlphaFunction = new AlphaFunction(AlphaFunction.BuiltinFunctions.EaseInOut);
			hideAnimation.Finished += HideAnimationFinished;
			// The timer length adds a 50 ms buffer to the animation duration, so the timer
			// normally fires only when the animation did not finish on its own.
			hideTimer = new Timer((uint)(hideAnimation.Duration + 50)); //equivalent to hideAnimation.Duration + 50ms. (50 ms is a buffer time)
			hideTimer.Tick += HideTimerTick;

			coldbootTimer = new Timer(500);
			// Returning false stops the timer after its first tick, so cold-booting ends once per
			// OnShow.
			coldbootTimer.Tick += (source, tickEventArgs) => {
				isColdBooting = false;
				return false;
			};
		}

		/// <summary>
		/// TtsEnabled tracks window focus even before the first show. When focus is lost, menu and
		/// popup states are first popped to their return view, then both views and NUI focus are
		/// cleared. When focus is regained, FocusTo re-applies the stored focus type.
		/// </summary>
		private void WindowFocusChanged(object sender, Window.FocusChangedEventArgs focusChangedEventArgs)
		{
			Logger.Debug($"FocusGained = {focusChangedEventArgs.FocusGained}, shown = {shown}");
			TtsEnabled = focusChangedEventArgs.FocusGained;
			if (shown == false)
				// If it's not shown yet, don't do anything
				return;

			if (focusChangedEventArgs.FocusGained)
			{
				launcherView.OnWindowFocused();
				FocusTo(focusedViewType.Type);
			}
			else
			{
				if(focusedViewType.Type == FocusType.Popup || focusedViewType.Type == FocusType.LauncherMenu || focusedViewType.Type == FocusType.AcceleratorMenu)
				{
					PopFocus();
				}

				launcherView.OnWindowUnfocused();
				acceleratorView.OnWindowUnfocused();
				FocusManager.Instance.ClearFocus();
			}
		}

		public bool IsShown()
		{
			return shown;
		}
		
		public bool IsColdBooting()
		{
			return isColdBooting;
		}
		
		/// <summary>
		/// A transparent indicator replaces NUI's default focus frame, so focus visuals come only
		/// from the views themselves.
		/// </summary>
		private void SetFocusStyle()
		{
			var focusIndicator = new View();
			focusIndicator.BackgroundColor = Color.Transparent;
			FocusManager.Instance.FocusIndicator = focusIndicator;
		}

		/// <summary>
		/// The root uses the design resolution and is scaled by SCALE_RATIO around the window
		/// centre. The background is a 490-high band anchored to the bottom: with a WINDOW_HEIGHT
		/// of 1080 its top sits at y = 590.
		/// </summary>
		private void CreateBackground()
		{
			root = new View();
			root.Size2D = new Size2D(GUIDef.WINDOW_WIDTH, GUIDef.WINDOW_HEIGHT);
			root.ScaleX = GUIDef.SCALE_RATIO;
			root.ScaleY = GUIDef.SCALE_RATIO;
			root.Position2D = new Position2D(0, 0);
			root.PivotPoint = Position.PivotPointCenter;
			root.PositionUsesPivotPoint = true;
			root.ParentOrigin = Position.ParentOriginCenter;
			Window.Instance.GetDefaultLayer().Add(root);

			background = new View();
			background.Size2D = new Size2D(GUIDef.WINDOW_WIDTH, 490);
			background.Position = new Position(0, GUIDef.WINDOW_HEIGHT - 490, 0);
			background.BackgroundColor = Color.Transparent;
			background.Opacity = 1.0f;

			root.Add(background);
		}

		/// <summary>
		/// Needs the model to be an FSEdenModel that exposes a "Launcher" view model, which is then
		/// cast to LauncherViewModel. The view is registered as an observer only after its views
		/// are built.
		/// </summary>
		private void CreateLauncherView()
		{
			FSViewModelBase launcherViewModel = (model as FSEdenModel)?.GetViewModel("Launcher");
			Logger.Assert(launcherViewModel != null, "LauncherVM is NULL");
			
			launcherView = new LauncherView(launcherViewModel as LauncherViewModel);
			launcherView.CreateViews(background);
			
			launcherViewModel.AddObserver(launcherView);
		}

		/// <summary>
		/// Mirrors CreateLauncherView with the "Accelerator" view model.
		/// </summary>
		private void CreateAcceleratorView()
		{
			FSViewModelBase acceleratorViewModel = (model as FSEdenModel)?.GetViewModel("Accelerator");
			Logger.Assert(acceleratorViewModel != null, "AcceleratorVM is NULL");
				
			acceleratorView = new AcceleratorView(acceleratorViewModel as AcceleratorViewModel);
			acceleratorView.CreateViews(background);
			
			acceleratorViewModel.AddObserver(acceleratorView);
		}

		/// <summary>
		/// Event handlers are removed before their owners are disposed, and afterHide is dropped,
		/// so a pending hide callback never runs. ToastPopupView and ToastDebugPopupView are
		/// disposed without unsubscribing because Start never subscribed them.
		/// </summary>
		public void Stop()
		{
			if (hideAnimation != null)
			{
				hideAnimation.Finished -= HideAnimationFinished;
				hideAnimation.Dispose();
				hideAnimation = null;
				afterHide = null;
			}

			if (hideTimer != null)
			{
				hideTimer.Tick -= HideTimerTick;
				hideTimer.Dispose();
				hideTimer = null;
			}

			if (coldbootTimer != null)
			{
				coldbootTimer.Dispose();
				coldbootTimer = null;
			}

			launcherView.Destroy();
			acceleratorView.Destroy();

			MessageBoxView.Instance.VisibleChangeHandler -= HandlePopupVisibleChange;
			MessageBoxView.Instance.Dispose();
			ToastPopupView.Instance.Dispose();
			ToastImagePopupView.Instance.VisibleChangeHandler -= HandlePopupVisibleChange;
			ToastImagePopupView.Instance.Dispose();
			ToastDebugPopupView.Instance.Dispose();
			USBDetailInfoView.VisibleChangeHandler -= HandlePopupVisibleChange;
			USBDetailInfoView.Hide();

			Window.Instance.FocusChanged -= WindowFocusChanged;
			Window.Instance.GetDefaultLayer().Remove(background);
			background.Dispose();
			background = null;
		}

		// App control sent to LaunchApp
		internal void OnAppControlReceived()
		{
			TtsEnabled = true;
		}
		
		// Before Application OnResume callback
		public void OnPreResume()
		{
			if (background != null)
			{
				background.Opacity = 1;
			}

			animateOnShow = !isColdBoot && !GUIDef.TIZEN_LITE_FLAG && !(focusedViewType.Type == FocusType.Accelerator);
			launcherView?.OnPreResume(animateOnShow);

			TtsEnabled = true;
		}

		// After Application OnResume, Before Application OnShow
		public void OnMidResume()
		{
			using (new CheckTime("ViewController.OnPreShow, update reversable views"))
			{
				ReverseController.Instance.Update();
			}

			animateOnShow = !isColdBoot && !GUIDef.TIZEN_LITE_FLAG && focusedViewType.Type != FocusType.Accelerator && !lowMemory;

			// Drops property animations queued by an earlier HideWithAnimation so they cannot fade
			// the background during the show.
			hideAnimation?.Clear();

			if (isColdBoot)
			{
				using (new CheckTime("ViewController.OnPreShow, show launcher at cold boot"))
				{
					launcherView?.OnShow(false);
				}

				isColdBooting = true;
			}
			
			using (new CheckTime("ViewController.OnPreShow, set focus"))
			{
				Logger.Assert(!BulkOperationTracker.IsActive(), "Can't start bulk operation before show and finish it after show");
				CheckDelayedFocus();
			}
			

			if (!isColdBoot)
			{
				using (new CheckTime("ViewController.OnPreShow, show launcher"))
				{
					launcherView?.OnShow(animateOnShow);
				}
			}
			acceleratorView?.OnPreShow();

			// For cold boot, Trigger row focus to show animation of accelerator view ,when row is on view port.
			if (!(!GUIDef.TIZEN_LITE_FLAG && !isColdBoot) || focusedViewType.Type == FocusType.Accelerator)
			{
				acceleratorView?.OnShow(false);
				shown = true;
			}

			// lowMemory affects only this one resume.
			isColdBoot = false;
			lowMemory = false;
		}

		// Application OnShow callback
		public void OnShow()
		{
			Logger.Debug("ViewController.OnShow");
			if (shown == false)
			{
				Logger.Assert(!BulkOperationTracker.IsActive(), "Can't start bulk operation before show and finish it after show");
				CheckDelayedFocus();
				acceleratorView?.OnShow(animateOnShow);
				shown = true;
			}

			CheckDelayedMessageBox();

			coldbootTimer.Start();
			Logger.Debug("ViewController.OnShow done");
		}

		/// <summary>
		/// Passes the current shown value, so a focus replayed during a show is applied without
		/// animation.
		/// </summary>
		private void CheckDelayedFocus()
		{
			if (delayedFocus != null)
			{
				SetFocus(delayedFocus, shown);
				delayedFocus = null;
			}
		}

		private void CheckDelayedMessageBox()
		{
			if (delayedMessageBox != null)
			{
				MessageBoxView.Instance.Show(delayedMessageBox);
				delayedMessageBox = null;
			}
		}

		public void SetColdBoot(bool coldBoot)
		{
			isColdBoot = coldBoot;
		}

		// Used by ScreenSaver
		public void HideNoAnimation()
		{
			launcherView?.FinishMoveMode();

			OnHideBeforeAnimaiton();
			
			OnHideAfterAnimation();
		}

		// Used by ScreenSaver
		public void HideWithAnimation(Action afterHide)
		{
			launcherView?.CancelMoveMode();

			OnHideBeforeAnimaiton();
			
			this.afterHide = afterHide;

			hideAnimation.Clear();
			hideAnimation.AnimateTo(background, "Opacity", 0);
			hideAnimation.Play();
			hideTimer.Start();
		}

		//This gets triggered only when animations are enabled.
		private void HideAnimationFinished(object sender, EventArgs eventArgs)
		{
			Logger.Debug("Finishing HideAnimation from animation callback");
			hideTimer.Stop();
			AfterHideAnimation();
		}

		internal void LauncherAppearFinished()
		{
			ShowFinished?.Invoke();
		}

		//This gets triggered only when animations are disabled.
		private bool HideTimerTick(object source, Timer.TickEventArgs tickEventArgs)
		{
			Logger.Debug("Finishing HideAnimation from timer");
			// Jumps the fade to its end value before the shared completion runs.
			hideAnimation.Stop(Animation.EndActions.StopFinal);
			hideAnimation.Clear();
			AfterHideAnimation();
			
			return false;
		}

		/// <summary>
		/// afterHide is cleared after the call so a later hide cannot invoke it again.
		/// </summary>
		private void AfterHideAnimation()
		{
			Logger.Debug("HideAnimation.AfterHideAnimation");

			OnHideAfterAnimation();

			afterHide?.Invoke();
			afterHide = null;
		}

		// The focused tile - accelerator menu item in accelerator and launcher tile in launcher
		public Tile FocusedTile()
		{
			if(focusedViewType.Type == FocusType.Launcher || focusedViewType.Type == FocusType.LauncherMenu)
			{
				return launcherView?.GetFocusedTile();
			}
			
			if(focusedViewType.Type == FocusType.Accelerator || focusedViewType.Type == FocusType.AcceleratorMenu)
			{
				return acceleratorView?.GetFocusedTile();
			}

			return null;
		}

		/// <summary>
		/// While hidden, only the most recent message box is kept; it is shown from OnShow.
		/// </summary>
		public void  ShowMessageBox(MessageBox msgBox)
		{
			if(shown == false)
			{
				delayedMessageBox = msgBox;
				Logger.Debug("View not shown. Delay message box");
			}
			else
			{
				MessageBoxView.Instance.Show(msgBox);
				Logger.Debug("Show message box directly");
			}
		}
		
		public void ShowToastPopup(ToastPopup toastPopup)
		{
			ToastPopupView.Instance.Show(toastPopup);
		}

		/// <summary>
		/// Toasts with an image go to ToastImagePopupView, whose visibility drives popup focus;
		/// those without an image go to the debug view.
		/// </summary>
		public void ShowToastDebugPopup(ToastPopup toastPopup)
		{
			if (toastPopup.ImageUrl() == null)
			{
				ToastDebugPopupView.Instance.Show(toastPopup);
			}
			else
			{
				ToastImagePopupView.Instance.Show(toastPopup);
			}
		}
		
		public void ShowUSBDetailInfoWindow(string UIJson)
		{
			USBDetailInfoView.Show(UIJson);
		}

		/// <summary>
		/// Does nothing during move mode. The launcher is tried first. The accelerator row is then
		/// always re-initialised from the launcher's focused tile. If the launcher did not take the
		/// tile, the accelerator tries, and if that fails too, focus returns to the launcher. With
		/// no launcher tile focused, the accelerator is left untouched.
		/// </summary>
		private void SetFocus(Tile focusTile, bool wasShown)
		{
			using (new CheckTime("ViewController.SetFocus, check moving mode"))
			{
				if (launcherView.IsMovingMode())
				{
					Logger.Error("Don't change focus during moving mode");
					return;
				}
			}

			bool animateShow = wasShown;

			// Try set focus to launcher first - fails if we're in menu or message box view
			bool foundLauncherFocus = false;
			using (new CheckTime("ViewController.SetFocus, try set focus to launcher"))
			{
				foundLauncherFocus = launcherView.TrySetFocus(focusTile, animateShow);
			}

			using (new CheckTime("ViewController.SetFocus, focus to launcher"))
			{
				if(foundLauncherFocus)
				{
					FocusToLauncher();
				}
			}

			Tile launcherTile = launcherView.GetFocusedTile();
			if (launcherTile == null)
			{
				Logger.Error("No Launcher Tile Selected");
			}
			else
			{
				// Set accelerator row to match launcher focus
				using (new CheckTime("ViewController.SetFocus, init accelerator"))
				{
					acceleratorView.Init(launcherTile, wasShown);
				}

				// If focus wasn't set to launcher, set focus to accelerator
				using (new CheckTime("ViewController.SetFocus, try set focus to accelerator"))
				{
					if (foundLauncherFocus == false)
					{
						if (!acceleratorView.TrySetFocus(focusTile))
						{
							// Edge case ..  if nothing found in accelerator view, go back to launcher
							Logger.Error("Couldn't find focus in accelerator, go back to launcher");
							FocusToLauncher();
						}
					}
				}
			}
		}

		/// <summary>
		/// Deferred while hidden or during a bulk operation. CheckDelayedFocus replays it from
		/// OnMidResume, OnShow or EnableUiUpdate.
		/// </summary>
		public void SetFocus(Tile focusTile)
		{
			if(!shown || BulkOperationTracker.IsActive())
			{
				delayedFocus = focusTile;
			}
			else
			{
				SetFocus(focusTile, true);
			}
		}

		// Mostly called from AcceleratorView (through ViewManger)
		public void LauncherFocusChange(Tile selected, FocusMoveDirection direction)
		{
			// Accelerator is always the same in moving mode, no need to change it
			if(launcherView.IsMovingMode())
			{
				Logger.Debug("Moving mode is active, don't change accelerator");
			}
			// Same focus just return
			else if (acceleratorView.GetFocusedParentTile() == selected)
			{
				Logger.Debug($"Same focused launcher tile {selected?.ID}, don't change accelerator");
			}
			else
			{
				launcherNavigationStopwatch?.Start();
				
				List<Tile> accelNeighbours = launcherView.GetNeighbourTiles(selected, SidePreloadCount);
				if(accelNeighbours != null)
				{
					acceleratorView.Preload(accelNeighbours);
				}
				
				acceleratorView.Switch(selected, direction);
				
				launcherNavigationStopwatch?.StopAndPrintLast();
			}
		}

		// Switch focus to accelerator and focus - either the default item, or previously focused item
		public void FocusToAccelerator(bool withDefaultFocus)
		{
			Logger.Debug("ViewController.FocusToAccelerator");

			acceleratorView.TrySetFocus(withDefaultFocus);

			if(focusedViewType.Type != FocusType.Accelerator)
			{
				launcherView.TrySetFocus();
			}
		}

		public void FocusToLauncher()
		{
			Logger.Debug("ViewController.FocusToLauncher");
			launcherView.TrySetFocus();
		}

		// Focus View to Specified FocusType
		public void FocusTo(FocusType focusType)
		{
			Logger.Debug($"ViewController.FocusTo current type = {focusedViewType}, new type = {focusType} ");

			switch (focusType)
			{
				case FocusType.Launcher:
					FocusToLauncher();
					break;
				
				case FocusType.Accelerator:
					FocusToAccelerator(false);
					break;
				
				case FocusType.Popup:
					FocusToVisiblePopup();
					break;

				default:
					Logger.Error($"Error focusing to {focusType}, return to launcher");
					FocusToLauncher();
					break;
			}
		}
		
		/// <summary>
		/// Only the message box can take focus. If none is visible and the state is not already
		/// Popup, focus goes to the launcher. If it is already Popup, for example with a USB info
		/// view or image toast showing, nothing changes.
		/// </summary>
		private void FocusToVisiblePopup()
		{
			if(MessageBoxView.Instance.IsVisible())
			{
				MessageBoxView.Instance.FocusToSelf();
			}
			else
			{
				if(USBDetailInfoView.IsVisible())
				{
					// USBDetailInfoView doesn't have focus, so focus to launcher instead
				}

				// If we haven't found any visible popup, focus to launcher instead
				if(focusedViewType.Type != FocusType.Popup)
				{
					Logger.Error("Tried to focus to popup, but no visible popup found");
					FocusToLauncher();
				}
			}
		}
		
		/// <summary>
		/// Ignored while FocusHolder is active. An equal state is skipped unless forceOnSame is
		/// set, which lets the accessibility handlers re-run the visuals. The new state is stored
		/// before the notifications, in the order launcher, accelerator, then this class.
		/// </summary>
		public void DoFocusTransition(FocusState newFocus, bool forceOnSame = false)
		{
			if(FocusHolder.IsActive())
			{
				Logger.Debug("Focus transition: ignore during focus holder");
			}
			else if(!forceOnSame && newFocus.Equals(focusedViewType))
			{
				Logger.Debug($"Focus transition: ignore, same focus type {newFocus}");
			}
			else
			{
				bool animate = shown;

				Logger.Debug($"Focus transition: [{focusedViewType}] -> [{newFocus}], animate = {animate}");
				using (new CheckTime("DoFocusTransition"))
				{
					FocusState oldFocus = focusedViewType;
					focusedViewType = newFocus;

					launcherView?.OnFocusTransition(oldFocus, newFocus, animate);
					acceleratorView?.OnFocusTransition(oldFocus, newFocus, animate);
					OnFocusTransition(oldFocus, newFocus, animate);
				}
			}
		}

		public void OnLauncherFocusGained(bool isMovingMode)
		{
			DoFocusTransition(new LauncherState(isMovingMode), false);
		}

		public void OnAcceleratorFocusGained()
		{
			DoFocusTransition(new FocusState(FocusType.Accelerator), false);
		}

		public void OnLauncherMenuFocusGained(Tile menuTile)
		{
			DoFocusTransition(new MenuState(FocusType.LauncherMenu, menuTile), false);
		}

		public void OnAcceleratorMenuFocusGained(Tile menuTile)
		{
			DoFocusTransition(new MenuState(FocusType.AcceleratorMenu, menuTile), false);
		}

		/// <summary>
		/// The return type comes from the current focus, so a popup opened over a menu returns to
		/// the menu's base view, not the menu.
		/// </summary>
		public void OnPopupFocusGained(MessageBox.DimType dimType)
		{
			DoFocusTransition(new PopupState(GetReturnFocusType(focusedViewType), dimType), false);
		}

		// Restore last focused view
		public void PopFocus()
		{
			TemporaryState temporaryState = focusedViewType as TemporaryState;
			if(temporaryState != null)
			{
				FocusTo(temporaryState.ReturnToState);
			}
		}

		// Called by LauncherView when OK is pressed on a movable item. Accelerator uses this to
		// change accelerator to reflect current focus / move mode state
		public void OnFocusedItemSelected()
		{
			acceleratorView?.OnFocusedItemSelected();
		}

		/// <summary>
		/// Reports true when a menu is already open, so the caller treats the request as handled.
		/// </summary>
		public bool ShowFocusedItemMenu()
		{
			if (IsMenuVisible())
				return true;

			if (focusedViewType.Type == FocusType.Launcher)
				return launcherView.ShowFocusedItemMenu();
			
			if (focusedViewType.Type == FocusType.Accelerator)
				return acceleratorView.ShowFocusedItemMenu();
			
			return false;
		}

		/// <summary>
		/// Launcher and LauncherMenu map to Launcher; Accelerator and AcceleratorMenu map to
		/// Accelerator; Popup and None default to Launcher.
		/// </summary>
		private FocusType GetReturnFocusType(FocusState currentFocus)
		{
			switch(currentFocus.Type)
			{
				case FocusType.Launcher:
				case FocusType.LauncherMenu:
					return FocusType.Launcher;
				
				case FocusType.Accelerator:
				case FocusType.AcceleratorMenu:
					return FocusType.Accelerator;

				default: return FocusType.Launcher;
			}
		}
		
		/// <summary>
		/// A popup appearing enters Popup state with its dim type; a popup disappearing pops back
		/// to the saved view.
		/// </summary>
		public void HandlePopupVisibleChange(bool bVisible, bool bAni = true, MessageBox.DimType dimType = MessageBox.DimType.Dim)
		{
			Logger.Debug("ViewController.HandlePopupVisibleChange bVisible = " + bVisible);

			if (bVisible)
			{
				OnPopupFocusGained(dimType);
			}
			else
			{
				PopFocus();
			}
		}

		/// <summary>
		/// On Finish or Cancel, the accelerator is re-synced to the launcher's focused tile with no
		/// direction. The launcher state records whether Move is still active.
		/// </summary>
		internal void MoveModeUpdated(LauncherView.MoveMode moveMode)
		{
			Logger.Debug($"ViewController.MoveModeUpdated {moveMode}");
			if (moveMode == LauncherView.MoveMode.Finish || moveMode == LauncherView.MoveMode.Cancel)
			{
				// Move mode has ended, update accelerator
				acceleratorView.Switch(launcherView.GetFocusedTile(), FocusMoveDirection.None);
			}

			DoFocusTransition(new LauncherState(moveMode == LauncherView.MoveMode.Move), false);
		}

		public void RequestMove(Tile tile, bool useTimeout)
		{
			launcherView.RequestMove(tile, useTimeout);
		}

		/// <summary>
		/// A nonzero GetInt result means the read failed, so the flag is left unchanged. TTS is
		/// muted while menus and popups are popped and both views relayout. The forced transition
		/// then re-applies the current focus visuals before the message box updates.
		/// </summary>
		private void OnHighContrastChanged(IntPtr node, IntPtr userData)
		{
			int high_contrast_on;
			if (Vconf.GetInt("db/menu/system/accessibility/highcontrast", out high_contrast_on) != 0)
			{
				return;
			}

			GUIDef.HIGHCONTRAST_ON = (high_contrast_on != 0);

			bool ttsWasEnabled = TtsEnabled;
			TtsEnabled = false;
			PopFocus();

			launcherView?.OnHighContrastChanged();
			acceleratorView?.OnHighContrastChanged();

			TtsEnabled = ttsWasEnabled;
			// Call manually to restore correct focus state
			DoFocusTransition(focusedViewType, true);
			MessageBoxView.Instance.OnHighContrastChanged();
		}

		/// <summary>
		/// Same sequence as OnHighContrastChanged, for the focus zoom setting.
		/// </summary>
		private void OnEnlargeChanged(IntPtr node, IntPtr userData)
		{
			int enlarge_on;
			if (Vconf.GetInt("db/menu/system/accessibility/focuszoom", out enlarge_on) != 0)
			{
				return;
			}

			GUIDef.ENLARGE_ON = (enlarge_on != 0);

			bool ttsWasEnabled = TtsEnabled;
			TtsEnabled = false;
			PopFocus();

			launcherView?.OnEnlargeChanged();
			acceleratorView?.OnEnlargeChanged();

			TtsEnabled = ttsWasEnabled;
			// Call manually to restore correct focus state
			DoFocusTransition(focusedViewType, true);
			MessageBoxView.Instance.OnEnlargeChanged();
		}

		internal bool IsMenuVisible()
		{
			return (focusedViewType.Type == FocusType.AcceleratorMenu || focusedViewType.Type == FocusType.LauncherMenu);
		}

		internal bool IsMessageBoxVisible()
		{
			return MessageBoxView.Instance.IsVisible();
		}

		/// <summary>
		/// False when the launcher view does not exist.
		/// </summary>
		internal bool IsMovingMode()
		{
			return launcherView?.IsMovingMode() == true;
		}

		internal bool IsOnScreen(Tile tile)
		{
			return launcherView?.IsOnScreen(tile) == true || acceleratorView?.IsOnScreen(tile) == true;
		}

		internal FocusState GetFocusViewType()
		{
			return focusedViewType;
		}

		internal void SetTileViewFactory(TileViewFactory tileViewFactory)
		{
			this.tileViewFactory = tileViewFactory;
		}

		internal TileViewFactory GetTileViewFactory()
		{
			return tileViewFactory;
		}

		internal bool IsVideoPlaying()
		{
			return (acceleratorView?.IsVideoPlaying() == true);
		}

		/// <summary>
		/// Acts only while the background is visible. shown is cleared first so that focus requests
		/// and message boxes arriving during the fade are deferred.
		/// </summary>
		private void OnHideBeforeAnimaiton()
		{
			if (background.Visibility)
			{
				this.shown = false;
				
				MessageBoxView.Instance.Hide();
				ToastImagePopupView.Instance.Hide();
				USBDetailInfoView.Hide();

				launcherView?.OnHide();
				acceleratorView?.OnHide();
			}
		}

		/// <summary>
		/// Opacity is set even when the background is not visible. Focus resets to None, and
		/// isColdBoot is cleared so the next show can animate.
		/// </summary>
		private void OnHideAfterAnimation()
		{
			background.Opacity = HiddenBackgroundOpacity;
			if (background.Visibility)
			{
				acceleratorView.OnHideAfterAnimation();
				launcherView.OnHideAfterAnimation();

				DoFocusTransition(new FocusState(FocusType.None));
			}

			isColdBoot = false;
		}

		/// <summary>
		/// While hidden, the delayed focus waits for the next show instead.
		/// </summary>
		public void EnableUiUpdate()
		{
			if(shown)
			{
				CheckDelayedFocus();
			}
		}

		public void DisableUiUpdate()
		{
			
		}
		
		public event Action ShowFinished;

		/// <summary>
		/// Leaving Popup hides all popup views and restores full opacity only if shown. Entering
		/// Popup sets opacity from the dim type, and a popup state that is not a PopupState stays
		/// opaque. Popup-to-Popup changes nothing here.
		/// </summary>
		public void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
		{
			if (oldFocus.Type == FocusType.Popup && newFocus.Type != FocusType.Popup)
			{
				MessageBoxView.Instance.Hide();
				ToastImagePopupView.Instance.Hide();
				USBDetailInfoView.Hide();

				PopupVisibilityChanged?.Invoke(false);

				if (shown)
				{
					background.Opacity = 1.0f;
				}
			}

			if (oldFocus.Type != FocusType.Popup && newFocus.Type == FocusType.Popup)
			{
				PopupVisibilityChanged?.Invoke(true);

				PopupState popupState = newFocus as PopupState;
				if(popupState == null)
				{
					background.Opacity = 1.0f;
				}
				else
				{
					switch (popupState.DimType)
					{
						// DimType.Transparent hides the launcher background behind the popup; the other
						// kinds keep it opaque.
						case MessageBox.DimType.Transparent:
							background.Opacity = 0.0f;
							break;
						case MessageBox.DimType.Dim:
							background.Opacity = 1.0f;
							break;
						case MessageBox.DimType.Gray:
						default:
							background.Opacity = 1.0f;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Read only by OnMidResume, which disables the show animation once and then clears the
		/// flag.
		/// </summary>
		internal void SetLowMemory(bool isLowMemory)
		{
			lowMemory = isLowMemory;
		}
	}
}
