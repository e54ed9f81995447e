/*
 * Turns HAL errors into app HardwareError objects and attaches a handling instruction to each. It
 * remembers the code of the last error and a queue of that error's instructions, so repeated
 * reports of the same code draw further instructions from the same queue instead of rebuilding it.
 * A different code replaces the queue. ResetHandler clears both, so the next error starts fresh.
 */
using System.Collections.Generic;
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Models.Errors;
using NIRS_brineLix_App.Adapter.HAL.Conversion;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Hardware;
using ErrorHandlingInstruction = NIRS_brineLix_App.Models.Hardware.ErrorHandlingInstruction;

namespace NIRS_brineLix_App.Adapter.HAL.Error
{
    internal class ErrorHandler : IErrorHandler
    {
        private readonly IHalToAppConverter _halToAppConverter;

        private HalError.HalErrorCode? _errorCode;
        private Queue<NIRS_brinelix_HAL.Base.Models.Errors.ErrorHandlingInstruction> _instructions;

        public ErrorHandler(IHalToAppConverter halToAppConverter)
        {
            Preconditions.ThrowIfNull(halToAppConverter, nameof(halToAppConverter));

            _halToAppConverter = halToAppConverter;
        }

        public HardwareError ExtractHardwareError(HalError error)
        {
            Preconditions.ThrowIfNull(error, nameof(error));

            // After construction or ResetHandler, _errorCode is null, so the first error always
            // builds a queue here.
            if (_errorCode != error.ErrorId)
            {
                _errorCode = error.ErrorId;
                // A null instruction list gives an empty queue, so the Retry fallback below
                // applies.
                _instructions = error.ErrorHandlingInstructions != null
                    ? new Queue<NIRS_brinelix_HAL.Base.Models.Errors.ErrorHandlingInstruction>(error.ErrorHandlingInstructions)
                    : new Queue<NIRS_brinelix_HAL.Base.Models.Errors.ErrorHandlingInstruction>();
            }

            // When the queue yields no instruction, Retry is used. The HAL value is converted to
            // the app's instruction type only after this choice.
            var instruction = _instructions.DequeueOrPeek()?.ErrorHandlingInstructions ?? ErrorHandlingInstructions.Retry;

            // The result carries the numeric error id, its enum name, and the message, with null
            // replaced by an empty string.
            return new HardwareError((int)error.ErrorId, error.ErrorId.ToString(), error.ErrorMessage ?? "", _halToAppConverter.ConvertToErrorHandlingInstruction(instruction));
        }

        public HardwareError ExtractHardwareError(HalException ex)
        {
            Preconditions.ThrowIfNull(ex, nameof(ex));

            return ExtractHardwareError(ex.HalError);
        }

        public void ResetHandler()
        {
            _errorCode = null;
            _instructions = null;
        }
    }
}
