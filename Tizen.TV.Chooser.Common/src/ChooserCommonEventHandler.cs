namespace Tizen.TV.Chooser.Common
{
	using Tizen.Applications;
	using Tizen.NUI;
	using Tizen.NUI.BaseComponents;
	using LitJson;
	
	///<summary>
	///Chooser callback type
	///</summary>
	public delegate void ChooserCommonEventHandler(CommonDefines.ChooerCallbackType type, int groupIndex = 0, int itemIndex = -1);
}
