using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// @brief This interface defines methods for using service.
    /// </summary>
    public interface IServiceReady
    {
        /// <summary>
        /// This is notified when the service is ready.
        /// </summary>
        /// <param name="command">The command string.</param>
        void OnServiceReady(string command);
    }

    /// <summary>
    /// @brief This interface defines methods for service's plugin.
    /// </summary>
    internal interface IServicePlugin
    {
        /// <summary>
        /// This is defined a method for Load
        /// </summary>
        void Load();
    }

    /// <summary>
    /// @brief This interface defines methods for factory.
    /// </summary>
    public interface IHandleService
    {
        /// <summary>
        /// This is defined a method for command.
        /// </summary>
        /// <param name="command">command</param>
        /// <param name="values">Dictionary</param>
        /// <param name="callback">Callback delegate</param>
        void OnCommand(string command, Dictionary<string, string> values, ServiceManager.ReplyCallback callback);
    }

    /// <summary>
    /// @brief This interface defines methods for resetting.
    /// </summary>
    public interface IReset
    {
        /// <summary>
        /// This is defined a method for reset.
        /// </summary>
        /// <param name="list">reset's path</param>
        void OnReset(List<string> list);
    }

    /// <summary>
    /// @brief This interface defines methods for change value.
    /// </summary>
    public interface IChangeValue
    {
        /// <summary>
        /// This is defined a method for chaning value.
        /// </summary>
        /// <param name="key">Vdb.StringKey</param>
        /// <param name="value">value</param>
        void OnChangeValue(Vdb.StringKey key, string value);

        /// <summary>
        /// This is defined a method for chaning value.
        /// </summary>
        /// <param name="key">Vdb.IntegerKey</param>
        /// <param name="value">value</param>
        void OnChangeValue(Vdb.IntegerKey key, int value);

        /// <summary>
        /// This is defined a method for chaning value.
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        void OnChangeValue(string key, object value);
    }

    /// <summary>
    /// @brief This interface defines methods for change app.
    /// </summary>
    public interface IChangeApp
    {
        /// <summary>
        /// This is defined a method for adding app.
        /// </summary>
        /// <param name="id">App's ID</param>
        void OnAddApp(string id);

        /// <summary>
        /// This is defined a method for removing app.
        /// </summary>
        /// <param name="id">App's ID</param>
        void OnRemoveApp(string id);

        /// <summary>
        /// This is defined a method for moving app.
        /// </summary>
        /// <param name="id">App's ID</param>
        void OnMoveApp(string id);
    }
}
