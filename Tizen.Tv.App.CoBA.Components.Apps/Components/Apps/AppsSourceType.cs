namespace Tizen.Tv.App.CoBA.Components.Apps
{
    /// <summary>
    /// Where an installed app came from, as the app database's installed source type gives it (3: from a USB
    /// storage, as FirstScreen's apps tile reads it).
    /// </summary>
    public enum AppsSourceType
    {
        USB = 3,
    }
}
