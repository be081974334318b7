/*
 * Font colour choices; zero marks an unset or invalid style.
 */
namespace Tizen.TV.Service.Ambient
{
	public enum EFontStyle
	{
		E_INVALID_FONT = 0,
        E_BLACK_FONT = 1,
        E_WHITE_FONT = 2,
	}
}
