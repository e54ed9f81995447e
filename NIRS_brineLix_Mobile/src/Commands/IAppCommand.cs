/*
 * Extends the standard ICommand contract with one extra parameterless ChangeCanExecute operation.
 */
using System.Windows.Input;

namespace NIRS_brineLix_Mobile.Commands
{
    public interface IAppCommand : ICommand
    {
        void ChangeCanExecute();
    }
}
