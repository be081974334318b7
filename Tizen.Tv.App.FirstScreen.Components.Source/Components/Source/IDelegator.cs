/*
 * Declares the callback contracts that source components use for menu actions, payload and detail
 * lookups, icon path coordination, menu enable checks and child source creation.
 */
using static Tizen.Tv.App.FirstScreen.Components.Source.ResourceSource;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Components;
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
	public delegate void DelegateAddToHome();

	public delegate void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload);

	public delegate void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload);

	public delegate void DelegateGetDetailInformation(out UsbDetailInfo viewInfo);

	public interface IMenuDelegator
	{
		void DelegateAddToHome();
		/// <summary>
		/// The payload comes back through the out dictionary, matching the standalone delegate of
		/// the same name.
		/// </summary>
		void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload);
		void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload);
		void DelegateGetDetailInformation(out UsbDetailInfo viewInfo);
	}

	public interface IResourceCoordinator
	{
		/// <summary>
		/// Returns its result through a three-string tuple out parameter rather than a return
		/// value.
		/// </summary>
		void CoordinateIconPath(SourceInfo sourceInfo, out System.Tuple<string, string, string> info);
	}

	public interface IResourceCoordinatorFactory
	{
		IResourceCoordinator CreateResourceCoordinator();
	}

	/// <summary>
	/// Values are numbered from zero in declaration order, so MbrAbility is 0 and SetUpTVAvailable
	/// is 6.
	/// </summary>
	public enum EMenuEnablerType
	{
		MbrAbility = 0,
		NotDuplicated,
		Editable,
		OriginalComponent,
		Receiver,
		Usb,
		SetUpTVAvailable
	}

	public interface IMenuEnabler
	{
		bool CheckMenuEnabler(EMenuEnablerType type);
	}

	internal delegate Component DelegateCreateSource(Component parent, string sourceID, SourceInfo sourceInfo);
}
