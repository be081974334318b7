using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Util
{
    /// <summary>
    /// @brief An interface for Disclaimer Changed.
    /// </summary>
    public interface IDisclaimerChangedListener
    {
        /// <summary>
        /// This is defined a method for chaning Disclaimer listener.
        /// </summary>
        /// <param name="arg">Disclaimer CallbakEventArgs</param>
        void OnDisclaimerChanged(object arg);
    }
}
