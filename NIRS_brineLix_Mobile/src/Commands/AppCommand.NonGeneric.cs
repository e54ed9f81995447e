using System;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Commands
{
    /// <summary>
    /// The command every view model uses: a Xamarin.Forms Command that can be told to re-check CanExecute.
    /// </summary>
    public class AppCommand : Command, IAppCommand
    {
        public AppCommand(Action execute) : base(execute) { }

        public AppCommand(Action execute, Func<bool> canExecute) : base(execute, canExecute) { }

        public AppCommand(Action<object> execute) : base(execute) { }

        public AppCommand(Action<object> execute, Func<object, bool> canExecute) : base(execute, canExecute) { }
    }
}
