namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// The framework's description, logged when an application starts.
    /// </summary>
    public static class SAFDescription
    {
        public const string VERSION = "1.0.0";
    }
}
