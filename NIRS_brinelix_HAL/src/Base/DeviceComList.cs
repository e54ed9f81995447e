/*
 * Keeps a bounded, thread-safe log of messages exchanged with a device, each stamped with UTC Unix
 * milliseconds and its direction. Every AddMessage variant appends under a lock on the message
 * list and drops the oldest entry once the count exceeds MaxNumberOfEntries, so the log is a
 * rolling window. GetMessages renders entries through the nested DeviceMessage, which prints
 * printable payloads as text and others as hex or Base64, and can hide the non-text ones.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using NIRS_brinelix_HAL.Base.Logging;

#endregion

namespace NIRS_brinelix_HAL.Base
{
    /// <summary>
    /// Developer message log of the communication with a device
    /// (also holds non-ASCII messages, shown as hex or base64)
    /// </summary>
    public class DeviceComList
    {
        private readonly List<DeviceMessage> _deviceMessageList;
        private readonly DeviceComList _thisDeviceComList;
        /// <summary>
        /// Selects hex over Base64 for non-text payloads in the string and byte-array overloads;
        /// the List&lt;byte&gt; overload always uses hex.
        /// </summary>
        private bool DataAsHexString { get; set; } = true;
        /// <summary>
        /// Each add removes at most one entry, so lowering this value at run time shrinks the list
        /// only gradually.
        /// </summary>
        public int MaxNumberOfEntries { get; set; } = 100;

        public DeviceComList()
        {
            _deviceMessageList = new List<DeviceMessage>();
            _thisDeviceComList = this;
        }

        public void AddMessage(bool fromDevice, List<byte> message)
        {
            var unixTimestampMilliseconds = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            // The list itself is the lock object, and GetMessages takes the same lock, so a reader
            // never sees an add without its trim.
            lock (_deviceMessageList)
            {
                // ToArray copies the bytes, so later changes to the caller's list leave the logged
                // entry unchanged.
                _deviceMessageList.Add(new DeviceMessage(fromDevice, message.ToArray(), unixTimestampMilliseconds,
                    true));
                if (_deviceMessageList.Count > MaxNumberOfEntries) _deviceMessageList.RemoveAt(0);
            }
        }

        public void AddMessage(bool fromDevice, string message, object callingObject, string prefix = "", string suffix = "")
        {
            var unixTimestampMilliseconds = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            lock (_deviceMessageList)
            {
                // Prefixes the text with the caller's hash code and the current thread's name and
                // hash code to tell interleaved callers apart; Encoding.ASCII turns non-ASCII
                // characters into '?'.
                _deviceMessageList.Add(new DeviceMessage(fromDevice,
                    Encoding.ASCII.GetBytes(callingObject.GetHashCode()+ " ThreadName/Id: " + Thread.CurrentThread.Name + "/" +
                                                           Thread.CurrentThread.GetHashCode() + " Command: " + message),
                    unixTimestampMilliseconds, DataAsHexString,  prefix, suffix));
                if (_deviceMessageList.Count > MaxNumberOfEntries) _deviceMessageList.RemoveAt(0);
            }
        }
        public void AddMessage(bool fromDevice, string message, string prefix = "", string suffix = "")
        {
            // Passes this log as the calling object, so its hash code is the one recorded.
            AddMessage(fromDevice, message, this, prefix, suffix);
        }

        public void AddMessage(bool fromDevice, byte[] message, string prefix = "", string suffix = "")
        {
            var unixTimestampMilliseconds = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            lock (_deviceMessageList)
            {
                // Unlike the List<byte> overload, the array is stored as given, so the caller
                // should not change it afterwards.
                _deviceMessageList.Add(new DeviceMessage(fromDevice, message, unixTimestampMilliseconds, DataAsHexString, prefix, suffix));
                if (_deviceMessageList.Count > MaxNumberOfEntries) _deviceMessageList.RemoveAt(0);
            }
        }

        /// <summary>
        /// Builds one line per entry, oldest first; with onlyAsciiMessages set, non-text entries
        /// are replaced by a placeholder but still listed.
        /// </summary>
        public string GetMessages(bool onlyAsciiMessages = false)
        {
            var result = "";
            lock (_deviceMessageList)
            {
                foreach (var deviceMessage in _deviceMessageList)
                    result += deviceMessage.ToString(onlyAsciiMessages);
            }
            return result;
        }

        public void PrintMessages()
        {
            Logger.Instance.LogDebug(GetMessages());
        }

        private class DeviceMessage
        {
            private readonly bool _data2HexString;
            private readonly bool _fromDevice;
            private readonly byte[] _message;
            private readonly long _time;
            private readonly string _prefix;
            private readonly string _suffix;

            public DeviceMessage(bool fromDevice, byte[] message, long time, bool data2HexString=true,string prefix="", string suffix="")
            {
                _fromDevice = fromDevice;
                _message = message;
                _time = time;
                _data2HexString = data2HexString;
                // Non-empty prefix and suffix get a separating space, so empty ones add nothing to
                // the line.
                _prefix = (prefix == "") ? "" : prefix+" ";
                _suffix = (suffix == "") ? "" : " "+suffix;
            }

            public bool IsAsciiMessage
            {
                get { return IsAsciiMessagePrivate(); }
            }

            public override string ToString()
            {
                return ToString();
            }

            public string ToString(bool onlyAsciiMessages=false)
            {
                var timestring = _time.ToString();
                var directionString = _fromDevice ? " Device: " : " Host: ";
                var message = "";
                if (onlyAsciiMessages && !IsAsciiMessage)
                    message = "NON ASCII MESSAGE REMOVED";
                else
                    message = MessageToString();
                // Example: a host entry "PING" with prefix "TX" renders as the timestamp, " Host:
                // TX  PING" and a newline; the second space comes from MessageToString.
                return timestring + directionString + _prefix + message + _suffix + "\n";
            }

            private string MessageToString()
            {
                if (!IsAsciiMessage)
                {
                    if (_data2HexString)
                        return "HEX "+ BitConverter.ToString(_message).Replace("-", "");
                    else
                        return "B64 "+ Convert.ToBase64String(_message);
                }
                return " " + Encoding.ASCII.GetString(_message);
            }

            private bool IsAsciiMessagePrivate()
            {
                // Payloads over 128 bytes are always treated as binary whatever their content; an
                // empty payload counts as text.
                if (_message.Length > 128) return false;
                var nonAsciiFound = false;
                foreach (var b in _message)
                    if (!IsAsciiChar(b))
                    {
                        nonAsciiFound = true;
                        break;
                    }

                return !nonAsciiFound;
            }

            private bool IsAsciiChar(byte b)
            {
                // Accepts bytes 32 to 127 plus line feed (10); a single carriage return or tab
                // makes the whole message binary.
                return b >= 32 && b <= 127 || b == 10;
            }
        }
    }
}
