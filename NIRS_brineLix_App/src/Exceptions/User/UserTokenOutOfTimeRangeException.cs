/*
 * Reports a user token that falls outside a time range, recording the time of the check and the
 * token and adding both to the log properties.
 */
using System;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Models.User;

namespace NIRS_brineLix_App.Exceptions.User
{
    public class UserTokenOutOfTimeRangeException : ErrorException, ILogPropertiesPopulator
    {
        public UserTokenOutOfTimeRangeException(
            ErrorIdentifier errorIdentifier,
            DateTimeOffset timeOfCheck,
            UserToken userToken)
            : base(errorIdentifier)
        {
            // The token is required because Populate hands it to the log properties whenever this
            // exception is logged.
            Preconditions.ThrowIfNull(userToken, nameof(userToken));

            TimeOfCheck = timeOfCheck;
            UserToken = userToken;
        }

        public DateTimeOffset TimeOfCheck { get; }

        public UserToken UserToken { get; }

        public void Populate(LogProperties logProperties)
        {
            logProperties
                .AddTimeOfCheck(TimeOfCheck)
                .AddUserToken(UserToken);
        }
    }
}
