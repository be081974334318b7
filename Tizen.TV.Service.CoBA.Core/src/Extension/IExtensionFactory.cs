using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI.Extension;

namespace Tizen.TV.Service.CoBA.Core.Extension
{
    /// <summary>
    /// @brief This interface defines methods for extension's parts.
    /// </summary>
    public interface IExtensionFactory
    {
        /// <summary>
        /// This is defined a method for getting extensions.
        /// </summary>
        /// <param name="evm">extension version manager</param>
        /// <returns>true/false</returns>
        bool GetExtensions(ref ExtensionVersionManager evm);
    }

    /// <summary>
    /// @brief This delegation defines methods for extension's forking.
    /// </summary>
    /// <param name="instanceId">extension's instance id</param>
    /// <returns>IViewExtension</returns>
    public delegate IViewExtension DelegateFork(string instanceId);
}
