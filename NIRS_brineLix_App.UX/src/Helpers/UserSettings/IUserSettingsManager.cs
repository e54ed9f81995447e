/*
 * Defines a cache of the current user settings as observable state, with local load, remote load
 * and update operations that report their outcome as a Result value. The private Result
 * constructor limits outcomes to Success and Error, and Error requires a non-null exception.
 */
using JetBrains.Annotations;
using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.Models.UserSettings;
using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.UX.Helpers.UserSettings
{
    public interface IUserSettingsManager : ICache
    {
        IObservableState<NIRS_brineLix_App.Models.UserSettings.UserSettings> CurrentUserSettings { get; }


        Task<Result> LoadUserSettings();

        Task<Result> LoadRemoteUserSettings();

        Task<Result> UpdateUserSettings([NotNull] NIRS_brineLix_App.Models.UserSettings.UserSettings userSettings);


        public abstract class Result
        {
            Result() { }


            public class Success : Result { }

            public class Error : Result
            {
                public Error([NotNull] System.Exception exception)
                {
                    Preconditions.ThrowIfNull(exception, nameof(exception));

                    Exception = exception;
                }


                public System.Exception Exception { get; }
            }
        }
    }
}
