namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>Whether a NotificationView is on screen (Created) or not.</summary>
    public enum InstanceState
    {
        Destroyed,
        Created,
    }

    /// <summary>Where the app shows its banners.</summary>
    public enum BannerDisplayLocation
    {
        TopRight,
        Center,
    }
}
