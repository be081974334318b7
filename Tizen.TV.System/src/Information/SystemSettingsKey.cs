namespace Tizen.TV.System.Information
{
    /// <summary>
    /// The system settings keys read through SystemSettings. The numbers are the native keys.
    /// </summary>
    public enum SystemSettingsKey
    {
        /// <summary>The country the user set, as a number.</summary>
        LocaleCountry = 12,
    }
}
