/*
 * Wraps caller-supplied delegates as an ICommand. Execute forwards to an action given by the
 * constructor or ExecuteAction, and CanExecute asks an optional predicate. Listeners hear of
 * changes only when RaiseCanExecuteChanged is called.
 */
using System;

namespace Tizen.TV.Service.SAF
{
    public class DelegateCommand : ICommand
    {
        private Func<Object, bool> canExecute;
        private Action<Object, CommandEventArgs> execute = null;

        public DelegateCommand()
        {
        }

        public DelegateCommand(Action<Object, CommandEventArgs> _execute)
        {
            execute = _execute;
        }

        public bool CanExecute(Object sender, CommandEventArgs args)
        {
            // With no predicate set, the command is always executable.
            if (CanExecuteFunc == null)
            {
                return true;
            }

            // Only args reach the predicate; sender is dropped.
            return CanExecuteFunc(args);
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(Object sender, CommandEventArgs args)
        {
            // Without an action, Execute does nothing instead of throwing.
            if (execute == null)
            {
                return;
            }

            execute(sender, args);
        }

        /// <summary>
        /// Shares the field the constructor sets, so assigning here replaces that action.
        /// </summary>
        public Action<Object, CommandEventArgs> ExecuteAction
        {
            set
            {
                execute = value;
            }
            get
            {
                return execute;
            }
        }

        public Func<Object, bool> CanExecuteFunc
        {
            set;
            get;
        }

        /// <summary>
        /// To emulate ICommand's CanExecuteChanged event
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
