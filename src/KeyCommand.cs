/*
 * Adapts a delegate to WPF's ICommand: Execute passes its argument to the action given to the
 * constructor, and CanExecute returns true for every argument.
 */
using System;
using System.Windows.Input;

namespace iCheck {
    public class KeyCommand : ICommand {
        private Action<object> OnCommand = null;
        private Func<object, bool> IsCommand = null;

        public event EventHandler CanExecuteChanged = null;

        public KeyCommand(Action<object> _OnCommand, Func<object, bool> _IsCommand) {
            this.OnCommand = _OnCommand;
            this.IsCommand = _IsCommand;
        }

        public bool CanExecute(object arg) {
            return true;
        }

        public void Execute(object arg) {
            this.OnCommand.Invoke(arg);
        }
    }
}
