namespace Tizen.Tv.App.FirstScreen.PMDefs
{
    /// <summary>
    /// The screen definitions of the picture menus; the setting tile's menu items name it, none takes a member of it.
    /// </summary>
    public static class Screen
    {
    }
}
