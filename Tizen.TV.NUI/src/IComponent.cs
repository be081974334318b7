namespace Tizen.TV.NUI
{
    /// <summary>
    /// The interface bind with an application life cycle
    /// </summary>
    public interface IComponent
    {
        /// <summary>
        /// Process in an application initialize
        /// </summary>
        void Initialize();

        /// <summary>
        /// Process in an application cleanup
        /// </summary>
        void CleanUp();
    }
}
