namespace Tizen.TV.Service.IoT.Server
{
    /// <summary>
    /// This interface is for server account.
    /// </summary>
    public interface IAccount
    {
        /// <summary>
        /// This is a property for a unique id.
        /// </summary>
        string Uid { get; }
    }
}
