/*
 * Adapts two delegates to WPF's ICommand. CanExecuteChanged forwards to
 * CommandManager.RequerySuggested, so WPF asks CanExecute again on its own input and focus events
 * rather than when this object signals.
 */
using System;
using System.Windows.Input;

namespace ProjectHelpFiles.MVVMHelper
{
    /// <summary>
    /// 绑定命令：执行ExecuteAction，CanExecuteFunc为false时不执行
    /// </summary>
    public class CommandBase : ICommand
    {
        public Action<object> ExecuteAction { get; set; }

        public Func<object, bool> CanExecuteFunc { get; set; }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // With no CanExecuteFunc the command is always enabled.
            return CanExecuteFunc == null || CanExecuteFunc(parameter);
        }

        public void Execute(object parameter)
        {
            // Checks CanExecute again, because Execute can be called directly without a prior
            // CanExecute query.
            if (ExecuteAction != null && CanExecute(parameter))
            {
                ExecuteAction(parameter);
            }
        }
    }
}
