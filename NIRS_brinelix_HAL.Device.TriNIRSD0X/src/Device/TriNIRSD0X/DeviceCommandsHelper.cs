/*
 * Holds the fixed text commands sent to the device, each wrapped in a Command whose ToString
 * returns the raw buffer. Commands are grouped into read, write and action regions. Their buffers
 * start with g, s and x respectively, except the check-for-firmware command, which starts with g
 * but sits among the actions. Some buffers end with a space so that a value can be appended before
 * sending.
 */
using System;
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Logging;
using NIRS_brinelix_HAL.Base.Models;

namespace NIRS_brinelix_HAL.Device.TriNIRSD0X
{
    public static class DeviceCommandsHelper
    {
        /// <summary>
        /// Primitive class for commands, whose string representation is the command buffer.
        /// </summary>
        public class Command
        {
            /// <summary>
            /// Only this assembly can set the buffer. Other code reads it through ToString.
            /// </summary>
            internal string Buffer { get; set; }

            /// <summary>
            /// Returns the buffer exactly as stored, including any trailing space. Code that adds a
            /// value relies on that space as the separator.
            /// </summary>
            public override string ToString()
            {
                return Buffer;
            }
        }

        #region Get

        /// <summary>
        /// These fields are public static but not readonly, so they can be reassigned. Every caller
        /// uses the same shared instances.
        /// </summary>
        public static Command GetMeasurement = new Command {Buffer = "gm"};
        public static Command GetDeviceStatus = new Command {Buffer = "gs"};
        public static Command GetFirmwareVersion = new Command {Buffer = "gv"};
        public static Command GetBootloaderVersion = new Command {Buffer = "gvb"};
        public static Command GetDeviceName = new Command {Buffer = "gblc devname"};
        public static Command GetRssi = new Command {Buffer = "gblc rssi"};
        public static Command GetFactoryCalibrationInfo = new Command {Buffer = "gfcalinfo"};
        public static Command GetCalibrationDarkMeasurement = new Command {Buffer = "gdark"};
        public static Command GetDeviceId = new Command {Buffer = "gdid"};
        public static Command GetCalibrationReferenceMeasurement = new Command {Buffer = "gref"};
        public static Command GetCalibrationReferenceMeasurement2 = new Command {Buffer = "gref2"};
        public static Command GetDeviceType = new Command {Buffer = "gtype"};
        /// <summary>
        /// Reads the value that SetMtu below writes, but through the "gblc" prefix rather than the
        /// "sblc2" prefix used for writes.
        /// </summary>
        public static Command GetMtu = new Command {Buffer = "gblc mtu"};
        public static Command GetCooldownDelay = new Command {Buffer = "gmt cooldown"};
        public static Command GetDftLength = new Command {Buffer = "gdl"};
        public static Command GetSampleFrequency = new Command {Buffer = "gsf"};

        #endregion

        #region Set

        /// <summary>
        /// The trailing "1" or "0" enables or disables. The button and open-port-type commands use
        /// other fixed numbers, such as 2 or 4.
        /// </summary>
        public static Command SetAcknowledgementEnable = new Command {Buffer = "sacke 1"};
        public static Command SetAcknowledgementDisable = new Command {Buffer = "sacke 0"};
        public static Command SetButtonDisable = new Command {Buffer = "sbe 0"};
        public static Command SetButtonModePassive = new Command {Buffer = "sbe 2"};
        public static Command SetCalibrationOpenPortMeasurementTypeManual = new Command {Buffer = "scalopentype 0"};
        public static Command SetCalibrationOpenPortMeasurementTypeRatio = new Command {Buffer = "scalopentype 2"};
        public static Command SetCalibrationOpenPortMeasurementTypeAuto = new Command {Buffer = "scalopentype 4"};
        /// <summary>
        /// Ends with a space, and no value is built in, so a caller must append one. SetMtu and
        /// SetDftLength follow the same pattern.
        /// </summary>
        public static Command SetTime = new Command {Buffer = "sti "};
        public static Command SetMtu = new Command {Buffer = "sblc2 mtu "};
        public static Command SetBleEnable = new Command {Buffer = "sblc2 enabled 1"};
        public static Command SetBleDisable = new Command {Buffer = "sblc2 enabled 0"};
        public static Command SetDftLength = new Command {Buffer = "sdl "};

        #endregion

        #region Execute

        /// <summary>
        /// Ends with a space like the set commands that take a value, so an argument is appended
        /// before sending.
        /// </summary>
        public static Command ExecuteAcknowledgement = new Command {Buffer = "xack "};
        public static Command ExecuteButtonPress = new Command {Buffer = "xbp"};
        public static Command ExecuteStartMeasurement = new Command {Buffer = "xsm"};
        public static Command ExecuteButtonWait = new Command {Buffer = "xbw"};
        public static Command ExecuteStartSkimming = new Command {Buffer = "xskim"};
        public static Command ExecuteStartCalibrationDark = new Command {Buffer = "xcaldark"};
        public static Command ExecuteStartCalibrationReference = new Command {Buffer = "xcalref"};
        public static Command ExecutePreCalibrationRestore = new Command {Buffer = "xcalpre restore"};
        public static Command ExecutePreCalibrationCalculate = new Command {Buffer = "xcalpre calc"};
        public static Command ExecutePreCalibrationSaveUser = new Command {Buffer = "xcalpre saveuser"};
        public static Command ExecuteCalibrationResetOpenPort = new Command {Buffer = "xcalres 0"};
        public static Command ExecuteCalibrationResetReferenceMeasurement = new Command {Buffer = "xcalres 1"};
        public static Command ExecuteDarkResistanceMeasurement = new Command {Buffer = "xdm imped"};
        /// <summary>
        /// Differs from ExecuteWriteFirmWare only by the missing trailing space. The buffer alone
        /// is sent to erase, while the spaced one takes appended data.
        /// </summary>
        public static Command ExecuteErase2ndFirmWare = new Command {Buffer = "xfwwrite"};
        public static Command ExecuteWriteFirmWare = new Command {Buffer = "xfwwrite "};
        public static Command ExecuteCheckNewFirmWare = new Command {Buffer = "gfwch"};
        public static Command ExecuteFirmWareUpdate = new Command {Buffer = "xfwupdate 3"};
        public static Command ExecuteDisplayResultNegative = new Command {Buffer = "xmr 0"};
        public static Command ExecuteDisplayResultPositive = new Command {Buffer = "xmr 1"};
        public static Command ExecuteUnlock = new Command {Buffer = "xul UNLOCK_CODE_PLACEHOLDER"};
        public static Command ExecuteLock = new Command {Buffer = "xl"};

        #endregion
    }
}
