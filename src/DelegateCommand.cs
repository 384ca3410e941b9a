/*
 * Adapts a parameterless action and an optional guard to WPF's ICommand; command parameters are
 * ignored, and CommandAction must be set before Execute runs.
 */
using System;
using System.Windows.Input;

namespace DimXS
{
    public class DelegateCommand : ICommand
    {
        public Action CommandAction { get; set; }
        public Func<bool> CanExecuteFunc { get; set; }

        public void Execute(object parameter)
        {
            this.CommandAction();
        }

        public bool CanExecute(object parameter)
        {
            // With no guard set, the command is always enabled.
            return this.CanExecuteFunc == null || this.CanExecuteFunc();
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                // Forwarding to RequerySuggested lets WPF re-run CanExecute on its own requeries,
                // so nothing here raises the event.
                CommandManager.RequerySuggested += value;
            }

            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }
    }
}
