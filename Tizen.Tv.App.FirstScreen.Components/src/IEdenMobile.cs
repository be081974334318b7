/*
 * Contract for fetching all EdenMobile launcher data as one EdenMobileLaunchers object.
 */
namespace Tizen.Tv.App.FirstScreen.Components
{
	public interface IEdenMobile
	{
		EdenMobileLaunchers EdenMobileAllData();
	}
}
