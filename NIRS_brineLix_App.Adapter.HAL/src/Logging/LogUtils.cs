/*
 * Holds shared log message texts and property builders that tag entries with a sender, so entries
 * from the hardware adapter can be told apart from those raised inside the HAL.
 */
using System.Collections.Generic;
using NIRS_brineLix_App.Models.Logging;

namespace NIRS_brineLix_App.Adapter.HAL.Logging
{
    internal static class LogUtils
    {
        public const string EventCallbackMessage = "HAL event triggered";
        public const string MethodInvokedMessage = "HAL method invoked";
        public const string MethodReturnedMessage = "HAL method returned";

        /// <summary>
        /// Builds a new instance on each read, so a caller can change it without affecting other
        /// log calls.
        /// </summary>
        public static LogProperties HardwareAdapterProperties => new LogProperties { Sender = "Hardware adapter" };

        public static LogProperties CreateHalProperties(Dictionary<string, string>? properties) =>
            new LogProperties(properties) { Sender = "HAL" };
    }
}
