/*
 * Holds one hardware error as a numeric id, a text identifier, a message and a handling
 * instruction. Equality, the hash code and both operators look only at ErrorId, so two errors with
 * the same id but different messages count as the same error. ToString returns the message.
 */
using NIRS_brineLix_App.Localization;
using System;

namespace NIRS_brineLix_App.Models.Hardware
{
    /// <summary>
    /// Class, that holds platform specific error information from an external hardware
    /// device. This error information will usually come from the external hardware SDK.
    /// </summary>
    public class HardwareError : IEquatable<HardwareError>
    {
        /// <summary>
        /// Any int is accepted as the id, but the identifier and the message must not be null.
        /// </summary>
        public HardwareError(int errorId, string errorIdentifier, string errorMessage, ErrorHandlingInstruction instruction) {
            Preconditions.ThrowIfNull(errorIdentifier, nameof(errorIdentifier));
            Preconditions.ThrowIfNull(errorMessage, nameof(errorMessage));
            ErrorId = errorId;
            ErrorIdentifier = errorIdentifier;
            ErrorMessage = errorMessage;
            Instruction = instruction;
        }

        public int ErrorId { get; }

        public string ErrorIdentifier { get; }

        public string ErrorMessage { get; }

        public ErrorHandlingInstruction Instruction { get; }

        public bool Equals(HardwareError? other) => other is not null && ErrorId == other.ErrorId;

        public override bool Equals(object? obj) => Equals(obj as HardwareError);

        public override int GetHashCode() => ErrorId.GetHashCode();

        public override string ToString() => ErrorMessage;

        /// <summary>
        /// Static object.Equals returns true for two nulls and false when only one side is null,
        /// and otherwise calls the overridden Equals.
        /// </summary>
        public static bool operator ==(HardwareError? left, HardwareError? right) => Equals(left, right);

        public static bool operator !=(HardwareError? left, HardwareError? right) => !Equals(left, right);
    }
}
