// Stands in for the triNIRS D01 device: a simulated spectrometer that answers the text commands
// of the D01 protocol and sends its binary spectrum frames. It is transport-free: a transport
// hands it each packet the host wrote (Receive) and delivers the packets it returns.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using SimpleBase;

namespace Spectrometer
{
    public class SimulatedTriNirsD01
    {
        public const int FrameLength = 968;
        private const int PayloadLength = 944;
        private const int Pixels = 256;
        private const int PacketLength = 240;
        private const float MaxAmplitude = 32768f, ReflectanceMaxAmplitude = 2f;
        private const double DarkLevel = 500, ReferenceLevel = 20000;
        private const float BatteryEmptyLevel = 5f;

        private readonly object _lock = new object();
        private readonly DateTime _poweredOn = DateTime.UtcNow;
        private readonly StringBuilder _line = new StringBuilder();
        private readonly List<byte[]> _firmwareImage = new List<byte[]>();
        private long _clockOffset;
        private bool _timeSet, _ackMode, _darkCalOk, _refCalOk, _firmwareImageValid;
        private int _dftLength = 2048, _lastCalibrationMs;
        private uint _measurementCounter, _bootCounter = 1;

        public SimulatedTriNirsD01(SpectrometerSettings settings)
        {
            Settings = settings;
            FirmwareVersion = settings.FirmwareVersion;
        }

        public SpectrometerSettings Settings { get; }

        /// <summary>On BLE every packet starts with the 0x01 marker, both ways.</summary>
        public bool Ble { get; set; }

        /// <summary>The advertised name: type, then the device id.</summary>
        public string Name => "triNIRSD01 " + Settings.DeviceId;

        public string FirmwareVersion { get; private set; }

        public float BatteryLevel { get; set; } = 87.5f;

        public int SampleFrequency { get; } = 1024;

        public float IntegrationTimeInS => (float)_dftLength / SampleFrequency;

        public bool IsCalibrated => _darkCalOk && _refCalOk;

        public uint Status =>
            1u | (_timeSet ? 1u << 3 : 0) | (IsCalibrated ? 1u << 4 : 0) | (_darkCalOk ? 1u << 5 : 0) | (_refCalOk ? 1u << 6 : 0)
            | (BatteryLevel < BatteryEmptyLevel ? 1u << 10 : 0) | (_ackMode ? 1u << 11 : 0);

        /// <summary>Takes one packet written by the host and returns the packets the device sends back.</summary>
        public IReadOnlyList<byte[]> Receive(byte[] packet)
        {
            var replies = new List<byte[]>();
            lock (_lock)
            {
                var start = Ble && packet.Length > 0 && packet[0] == 0x01 ? 1 : 0;
                foreach (var c in Encoding.ASCII.GetString(packet, start, packet.Length - start))
                {
                    if (c != '\n')
                    {
                        _line.Append(c);
                        continue;
                    }
                    var command = _line.ToString().Trim('\r', ' ');
                    _line.Clear();
                    if (command.Length > 0)
                    {
                        replies.AddRange(Answer(command).Select(Mark));
                    }
                }
            }
            return replies;
        }

        private byte[] Mark(byte[] packet)
        {
            return Ble ? new byte[] { 0x01 }.Concat(packet).ToArray() : packet;
        }

        private static byte[] Text(string line)
        {
            return Encoding.ASCII.GetBytes(line + "\n");
        }

        private IEnumerable<byte[]> Answer(string command)
        {
            var space = command.IndexOf(' ');
            var word = space < 0 ? command : command.Substring(0, space);
            var argument = space < 0 ? "" : command.Substring(space + 1);
            switch (word)
            {
                case "gtype": return new[] { Text("gtype triNIRSD01") };
                case "gdid": return new[] { Text("gdid " + Settings.DeviceId) };
                case "gv": return new[] { Text("gv " + FirmwareVersion) };
                case "gvb": return new[] { Text("gvb 1.2") };
                case "gdl": return new[] { Text("gdl " + _dftLength) };
                case "gsf": return new[] { Text("gsf " + SampleFrequency) };
                case "gmt": return new[] { Text("gmt 0") };
                case "gfcalinfo": return new[] { Text("gfcalinfo " + _lastCalibrationMs) };
                case "gs": return new[] { Text(StatusLine()) };
                case "gblc":
                    switch (argument)
                    {
                        case "devname": return new[] { Text("gblc " + Name) };
                        case "rssi": return new[] { Text("gblc -61") };
                        default: return new[] { Text("gblc " + (PacketLength + 4)) };
                    }
                case "sti":
                    _clockOffset = long.Parse(argument, CultureInfo.InvariantCulture) - Uptime() / 1000;
                    _timeSet = true;
                    break;
                case "sacke":
                    _ackMode = argument == "1";
                    break;
                case "sdl":
                    _dftLength = int.Parse(argument, CultureInfo.InvariantCulture);
                    break;
                case "xcaldark":
                    _darkCalOk = true;
                    _lastCalibrationMs = Uptime();
                    break;
                case "xcalref":
                    _refCalOk = _darkCalOk;
                    _lastCalibrationMs = Uptime();
                    break;
                case "xcalres":
                    if (argument == "0") _darkCalOk = false;
                    else _refCalOk = false;
                    break;
                case "xsm": return Frame(word, ReadSpectrum(), Reflectance, 0, ReflectanceMaxAmplitude);
                case "gdark": return Frame(word, ReadSpectrum(), (p, w) => DarkLevel, 0);
                case "gref":
                case "gref2": return Frame(word, ReadSpectrum(), (p, w) => ReferenceLevel, 0);
                case "xdm": return Frame(word, ReadSpectrum(), (p, w) => DarkLevel * 0.6, 6);
                case "xfwwrite":
                    WriteFirmware(argument);
                    break;
                case "gfwch": return new[] { Text("gfwch " + (_firmwareImageValid && CheckFirmwareImage() ? "1" : "0")) };
                case "xfwupdate":
                    UpdateFirmware();
                    break;
                case "sbe": case "sblc2": case "xul": case "xl": case "scalopentype": case "xskim":
                case "xcalpre": case "xmr":
                    break;
                default: return new[] { Text("ERR " + word) };
            }
            return new[] { Text(word) };
        }

        private int Uptime()
        {
            return (int)(DateTime.UtcNow - _poweredOn).TotalMilliseconds;
        }

        private string StatusLine()
        {
            var f = CultureInfo.InvariantCulture;
            return string.Format(f, "gs {0} {1:0.0} 31.5 25.0 40.2 0x{2:X8}", _clockOffset + Uptime() / 1000, BatteryLevel, Status);
        }

        /// <summary>The spectrum file's points, sorted by wavelength.</summary>
        private List<(double x, double y)> ReadSpectrum()
        {
            return File.ReadAllLines(Settings.SpectrumFile)
                .Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                .Where(p => p.Length >= 2 && !p[0].StartsWith("#"))
                .Select(p => (double.Parse(p[0], CultureInfo.InvariantCulture), double.Parse(p[1], CultureInfo.InvariantCulture)))
                .OrderBy(p => p.Item1).ToList();
        }

        /// <summary>The sample's reflectance (interpolated) against the calibration: NIRS_brineLix_Framework reads the measurement frame's
        /// amplitude as code * MaxAmplitude / 65535, 1.0 for the reference.</summary>
        private static double Reflectance(List<(double x, double y)> points, double w)
        {
            var i = points.FindIndex(p => p.x >= w);
            return i < 0 ? points[points.Count - 1].y : i == 0 ? points[0].y
                : points[i - 1].y + (points[i].y - points[i - 1].y) * (w - points[i - 1].x) / (points[i].x - points[i - 1].x);
        }

        /// <summary>The echo, then the 968-byte frame in packets: header, encrypted payload, CRC-16.</summary>
        private IEnumerable<byte[]> Frame(string echo, List<(double x, double y)> spectrum, Func<List<(double x, double y)>, double, double> amplitudeAt, uint flags, float maxAmplitude = MaxAmplitude)
        {
            var frame = new byte[FrameLength];
            frame[0] = 0x02;
            frame[1] = 0x1c;
            BitConverter.GetBytes((int)(_clockOffset + Uptime() / 1000)).CopyTo(frame, 8);
            Encrypt(Payload(spectrum, amplitudeAt, flags, maxAmplitude)).CopyTo(frame, 16);
            BitConverter.GetBytes(Crc16(frame, FrameLength - 2)).CopyTo(frame, FrameLength - 2);
            yield return Text(echo);
            for (var i = 0; i < FrameLength; i += PacketLength)
            {
                yield return frame.Skip(i).Take(PacketLength).ToArray();
            }
        }

        /// <summary>The 944-byte measurement record in the layout NIRS_brineLix_Framework reads (MeasurementDataBrinelix2).</summary>
        private byte[] Payload(List<(double x, double y)> spectrum, Func<List<(double x, double y)>, double, double> amplitudeAt, uint flags, float maxAmplitude)
        {
            var p = new byte[PayloadLength];
            void Put(int offset, byte[] bytes) => bytes.CopyTo(p, offset);
            Put(0, BitConverter.GetBytes((ushort)2));
            Put(2, BitConverter.GetBytes((ushort)PayloadLength));
            Put(10, Encoding.ASCII.GetBytes(Settings.DeviceId.PadRight(10).Substring(0, 10)));
            Put(20, BitConverter.GetBytes((short)3150));
            Put(22, BitConverter.GetBytes((ushort)4020));
            Put(24, BitConverter.GetBytes((ushort)SampleFrequency));
            Put(26, BitConverter.GetBytes((ushort)150));
            Put(28, BitConverter.GetBytes((ushort)_dftLength));
            Put(30, BitConverter.GetBytes((short)2500));
            Put(32, BitConverter.GetBytes(flags));
            Put(36, BitConverter.GetBytes((uint)Uptime()));
            Put(40, BitConverter.GetBytes((uint)_lastCalibrationMs));
            var first = spectrum[0].x;
            var step = (spectrum[spectrum.Count - 1].x - first) / (Pixels - 1);
            Put(44, BitConverter.GetBytes((float)first));
            Put(48, BitConverter.GetBytes((float)step));
            Put(68, BitConverter.GetBytes(maxAmplitude));
            for (var n = 0; n < Pixels; n++)
            {
                var code = Math.Max(0, Math.Min(65535, Math.Round(amplitudeAt(spectrum, first + n * step) * 65535 / maxAmplitude)));
                Put(72 + n * 2, BitConverter.GetBytes((ushort)code));
            }
            Put(840, BitConverter.GetBytes((ulong)Status));
            var version = new Version(FirmwareVersion.Split('-')[0]);
            Put(860, new[] { (byte)version.Major, (byte)version.Minor, (byte)Math.Max(version.Build, 0), (byte)0 });
            Put(868, BitConverter.GetBytes(_bootCounter));
            Put(872, BitConverter.GetBytes(++_measurementCounter));
            Put(892, BitConverter.GetBytes((uint)(IntegrationTimeInS * 1e6)));
            Put(PayloadLength - 2, BitConverter.GetBytes(Crc16(p, PayloadLength - 2)));
            return p;
        }

        /// <summary>AES with the key built from the serial (serial + serial + its first 16 digits), zero IV.</summary>
        private byte[] Encrypt(byte[] payload)
        {
            var hex = Settings.Serial + Settings.Serial + Settings.Serial.Substring(0, 16);
            var key = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = new byte[16];
                aes.Padding = PaddingMode.None;
                using (var encryptor = aes.CreateEncryptor())
                {
                    return encryptor.TransformFinalBlock(payload, 0, payload.Length);
                }
            }
        }

        /// <summary>CRC-16/CCITT: polynomial 0x1021, start 0xFFFF, most significant bit first.</summary>
        public static ushort Crc16(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (var i = 0; i < length; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (var j = 0; j < 8; j++)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }
            return crc;
        }

        /// <summary>Without an argument the second image slot is erased; otherwise one Ascii85 block is appended.</summary>
        private void WriteFirmware(string block)
        {
            if (block.Length == 0)
            {
                _firmwareImage.Clear();
                _firmwareImageValid = true;
                return;
            }
            try
            {
                _firmwareImage.Add(Base85.Ascii85.Decode(block).ToArray());
            }
            catch (ArgumentException)
            {
                _firmwareImageValid = false;
            }
        }

        /// <summary>Every block must be a 512-byte UF2 block, numbered in order and counting the whole image.</summary>
        private bool CheckFirmwareImage()
        {
            return _firmwareImage.Count > 0 && _firmwareImage.Select((b, i) => b.Length == 512
                && BitConverter.ToUInt32(b, 0) == 0x0A324655 && BitConverter.ToUInt32(b, 4) == 0x9E5D5157
                && BitConverter.ToUInt32(b, 508) == 0x0AB16F30 && BitConverter.ToUInt32(b, 20) == i
                && BitConverter.ToUInt32(b, 24) == _firmwareImage.Count).All(ok => ok);
        }

        /// <summary>Boots the checked image: its version is the first "x.y.z" in the block data; runtime state resets.</summary>
        private void UpdateFirmware()
        {
            if (!_firmwareImageValid || !CheckFirmwareImage())
            {
                return;
            }
            var data = Encoding.ASCII.GetString(_firmwareImage.SelectMany(b => b.Skip(32).Take((int)Math.Min(476, BitConverter.ToUInt32(b, 16)))).ToArray());
            var match = Regex.Match(data, @"\d+\.\d+\.\d+");
            if (match.Success)
            {
                FirmwareVersion = match.Value;
            }
            _bootCounter++;
            _timeSet = _ackMode = _darkCalOk = _refCalOk = false;
            _firmwareImage.Clear();
        }
    }
}
