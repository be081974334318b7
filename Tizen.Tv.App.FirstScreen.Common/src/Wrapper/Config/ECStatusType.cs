namespace Tizen.Tv.App.FirstScreen.Common.Wrapper.Config
{
    /// <summary>
    /// The values of the FirstScreenState config key: whether the home screen shows.
    /// </summary>
    public enum ECStatusType
    {
        Hide = 0,
        Show = 1,
    }
}
