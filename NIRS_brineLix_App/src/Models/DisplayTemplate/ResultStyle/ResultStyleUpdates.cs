/*
 * Pairs an optional update for the key label with a required update for the value. That is why
 * ResultStyles.Apply always updates the value style but updates the key style only sometimes.
 */
namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle
{
    public class ResultStyleUpdates
    {
        public ResultStyleUpdates(ResultStyleUpdate? keyStyleUpdate, ResultStyleUpdate valueStyleUpdate)
        {
            Preconditions.ThrowIfNull(valueStyleUpdate, nameof(valueStyleUpdate));

            KeyStyleUpdate = keyStyleUpdate;
            ValueStyleUpdate = valueStyleUpdate;
        }

        public static ResultStyleUpdates Default => new ResultStyleUpdates(null, new ResultStyleUpdate());

        public ResultStyleUpdate? KeyStyleUpdate { get; }

        public ResultStyleUpdate ValueStyleUpdate { get; }
    }
}
