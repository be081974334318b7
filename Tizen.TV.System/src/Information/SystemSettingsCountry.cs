namespace Tizen.TV.System.Information
{
    /// <summary>
    /// The countries of the country setting (SystemSettingsKey.LocaleCountry), as far as callers
    /// name them; a number the TV does not support reads as NotSupported.
    /// </summary>
    public enum SystemSettingsCountry
    {
        NotSupported = -1,
        ArabEmirates = 0,
        Egypt,
        Israel,
        Italia,
        Morocco,
    }
}
