/*
 * Callback and capability contracts for components: focus bidding, content updates, focus and
 * selection events, app add, remove and move, reset, component registration into a version
 * manager, home-screen add and remove, install progress, and setup-preview data. Three members
 * return bool; every other member returns nothing.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Components
{
	public interface IComponent
	{
		/// <summary>
		/// The ref parameter lets the implementer read and overwrite the priority while answering
		/// whether it wants focus.
		/// </summary>
		bool WantToFocus(ref int priority);
	}

	public interface IContentStatusListener
	{
		void OnUpdate(string id);
	}

	public interface IComponentListener
	{
		void OnFocused(string id);
		void OnUnfocused(string id);
		void OnSelected(string id);
		void OnMenuSelected();
		void OnShow();
		void OnHide();
	}

	public interface IChangeApp
    {
		void OnAddApp(string id);
		void OnRemoveApp(string id);
		void OnMoveApp(string id);
	}

	public interface IReset
	{
		void OnReset(List<string> list);
	}

    public interface IComponentFactory
	{
		bool GetComponents(ref ComponentVersionManager cvm);
	}

	public interface IAddToHome
	{
		void OnAddToHome(Common.EventManager.Object context);
		void OnRemoveFromHome(Common.EventManager.Object context);
	}

	public interface IAppSync
	{
		void OnProgress(bool dim, int percent, string progress_img);
		void OnInstallcomplete();
	}

	public interface ISetupPreview
	{
		bool NeedToShowSetupPreview();
		void UIData(out Dictionary<string, string> uiData);
		void ActionData(out string actionType, out string application, out Dictionary<string, string> payload);
		void SetRefreshCallback(System.Action callback);
	}
}
