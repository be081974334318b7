using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// @brief Component event type
    /// </summary>
    public enum CompEventType
    {
        /// <summary>
        /// The value sent with this event is not reliable.
        /// </summary>
        Focused,    /// @brief Be focused. *Uncertain value.
        Unfocused,  /// @brief Be unfocused. *Uncertain value.
        Selected,   /// @brief Be selected.
        /// <summary>
        /// Raised when Componet.PreProcess() moves the component to Process.
        /// </summary>
        Run,        /// @brief Moved to Process (by Componet.PreProcess() method).
        /// <summary>
        /// Raised through IComponentListener.OnCompNotify().
        /// </summary>
        MenuSet,    /// @brief Menu is set (by IComponentListener.OnCompNotify())
    }

    /// <summary>
    /// @brief Component notify type
    /// </summary>
    public enum CompNotifyType
    {
        Run,            /// @brief Moved to Process.
        Exit,           /// @brief Exited from Process.
        MenuSelected,   /// @brief menu is selected.
    }

    /// <summary>
    /// @brief  This interface defines methods for components.
    /// </summary>
    internal interface IComponent
    {
        /// <summary>
        /// This is defined a method for setting focus.
        /// </summary>
        /// <param name="priority">priority to setting focus</param>
        /// <returns>TRUE want to focus / FLASE don't want to focus</returns>
        bool WantToFocus(ref int priority);
    }

    /// <summary>
    /// @brief This delegation defines methods for component forking.
    /// </summary>
    /// <param name="parent"> component instance</param>
    /// <param name="instanceId"> component instance id</param>
    /// <returns>forked component</returns>
    public delegate Component DelegateFork(Component parent, string instanceId);

    /// <summary>
    /// @brief This interface defines methods for components listener.
    /// </summary>
    ///
    public interface IComponentListener
    {
        /// <summary>
        /// Gets the status of widget running afer host pause
        /// Currently not supported due to lack of platform support.
        /// The widget application is running on a separate window, so it's not affected by the host showup/hide.
        /// </summary>
        /// <param name="eventType">Component Event Type</param>
        /// <param name="obj">Component</param>
        /// <returns>Whether running or not</returns>
        bool OnCompPreCondition(CompEventType eventType, object obj);

        /// <summary>
        /// After the widget to be processed
        /// </summary>
        /// <param name="eventType">Component Event Type</param>
        /// <param name="obj">Component</param>
        void OnCompPostCondition(CompEventType eventType, object obj);

        /// <summary>
        /// On crrent component notify
        /// </summary>
        /// <param name="notifyType">Component notify Type</param>
        /// <param name="obj">Component</param>
        void OnCompNotify(CompNotifyType notifyType, object obj);
    }

    /// <summary>
    /// @brief This interface defines methods for component's parts.
    /// </summary>
    public interface IComponentFactory
    {
        /// <summary>
        /// @brief This is defined a method for getting components.
        /// </summary>
        /// <param name="cvm">component version manager</param>
        /// <returns>true oK / false failed</returns>
        bool GetComponents(ref ComponentVersionManager cvm);
    }

    /// <summary>
    /// @brief This enumeration defines the value that is used in the value of the componet's parameter.
    /// The defined value is subscribed by the component activity.
    /// </summary>
    public enum VCAction
    {
        /// <summary>
        /// VCAction values are fixed numbers, which suggests they are stored or sent as integers,
        /// so existing values should keep their numbers.
        /// </summary>
        None = 0,
        CompSelect = 1, /// <Focused was pressed. None
        CompSetFocus = 2, /// <set focus. Data => [String] focus string
        CompCustom = 3, /// <custom action. Data => component dpdriver
        /// <summary>
        /// The data is one string with actions separated by commas, for example "open, settings".
        /// </summary>
        FocusedCompShowMenu = 4, /// <Show/Hide Focus Menu key. Data => [String] "actions are separeted by ,", Ex) "open, settings"
        FocusedCompSelectMenu = 5,  /// <show menu. Data => [String] Menu name to show.
        /// <summary>
        /// The data holds a layer name and a focus string, for example HomeTopLayer and 101,
        /// applied after the layer change finishes.
        /// </summary>
        LayerSetFocus = 6, /// <set focus after layer change is finished. Data => {layername, focustring} {"HomeTopLayer", "101" }
        LayerSelect = 7, /// <key select delayed. none
        ToastException = 8 /// disable toast. none
    }
}
