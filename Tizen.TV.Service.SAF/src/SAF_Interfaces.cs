using System;
using System.Threading;
using System.Threading.Tasks;
using Tizen.NUI.BaseComponents;
using System.Reflection;

namespace Tizen.TV.Service.SAF
{
    public interface IBinder
    {
        /// <summary>
        /// bindType carries the int value of a widget's own binding enum, so each implementer must
        /// cast it back and reject values it does not know.
        /// </summary>
        void UpdateProperty(int bindType, PropertyInfo propertyInfo, ViewModelBase _viewModel);
    }

    /// <summary>
    /// Gives the UI thread's task scheduler and the UI thread itself, for work that must come back
    /// to the UI thread.
    /// </summary>
    public interface IUITaskSchedulerService
    {
        TaskScheduler GetUITaskScheduler();

        Thread GetUIThread();
    }

    public delegate void _EventHandler(object para);
    //Task finished delegate
    public delegate void TaskFinish(Task task);

    public interface IBaseView
    {
        /// <summary>
        /// Every lifecycle call takes an optional ViewInfo, so implementers must handle null.
        /// </summary>
        void RenderView(ViewInfo viewInfo = null);
        void ShowView(ViewInfo viewInfo = null);
        void HideView(ViewInfo viewInfo = null);
        void DestroyView(ViewInfo viewInfo = null);
        void ResumeView(ViewInfo viewInfo = null);
        void PauseView(ViewInfo viewInfo = null);
    }

    /// <summary>
    /// public delegate to send event with the EventArgs .
    /// </summary>
    /// <typeparam name="TEventArgs">EventArgs</typeparam>
    /// <param name="sender">Event sender</param>
    /// <param name="e">Event arguments</param>
    public delegate void SAFEventHandler<TEventArgs>(object sender, TEventArgs e);
    /// <summary>
    /// Declared here in place of the System.ComponentModel type, so the two are not
    /// interchangeable.
    /// </summary>
    public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e);
    public interface INotifyPropertyChanged
    {
        event PropertyChangedEventHandler PropertyChanged;
    }

    public interface IWindow
    {
        void OnWindowFocusIn();
        void OnWindowFocusOut();
    }
    public interface ICommand
    {
        event EventHandler CanExecuteChanged;

        /// <summary>
        /// The args parameter lets the same command decide per call, unlike the single-parameter
        /// System.Windows.Input form.
        /// </summary>
        bool CanExecute(object sender, CommandEventArgs args);
        void Execute(object sender, CommandEventArgs args);
    }
}
