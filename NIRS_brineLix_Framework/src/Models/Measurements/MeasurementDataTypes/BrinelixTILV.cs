/*
 * Holds one decoded TILV record: its raw type, id, length and payload bytes, readable names for
 * the id and type, and a typed Value converted from the payload by type code. Conversion errors
 * are caught inside the constructor, and Value then falls back to the raw bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes
{
    public class BrinelixTILV
    {
        /// <summary>
        /// Ids not listed here still construct; only IdString falls back to Unknown.
        /// </summary>
        public enum ID
        {
            Unknown = -1,
            Reserved = 0x00,
            ExternalTemperatureSensor = 0x01,
            ExternalTemperatureSensorError = 0x02,
            TECCurrent = 0x03,
            TECVoltage = 0x04,
            TECTemperature = 0x05,
            LampVoltage = 0x06,
            BatteryLevel = 0x07,
            FrameDCLevel_Avg = 0x08,
            FrameDCLevel_Min = 0x09,
            FrameDCLevel_Max = 0x0A,
            FrameDCLevel_Min_Avg_Max = 0x0B,
            BatteryPower_Measurement = 0x0C,
            TECPower = 0x0D
        }

        /// <summary>
        /// Codes must fit the 5-bit type field of the header, so the largest possible is 0x1F; 0x00
        /// marks the end of records and stops deserialization.
        /// </summary>
        public enum TYPE // internal do not touch
        {
            Unknown = -1,
            End_Marker = 0x00,
            Uint8 = 0x01,
            Uint16 = 0x02,
            Int16 = 0x03,
            Uint32 = 0x04,
            Int32 = 0x05,
            Float = 0x06,
            Double = 0x07,
            Int16_Scaled10 = 0x08,
            String = 0x09,
            Int16_Scaled100 = 0x0A,
            Int16_Scaled1000 = 0x0B,
            Uint16_Array_3 = 0x17,
        }
        
        public List<byte> ValueBytes { get; } = new List<byte>(); 

        public int Type { get; }
        public int Id { get; }

        public int Length { get; } // in bytes!

        public object Value { get; }

        public string IdString { get; }
        public string TypeString { get; }

        public BrinelixTILV(int tag, int id, int length, Byte[] payload)
        {
            this.Type = tag;
            this.Id = id;
            this.Length = length;
            if (Enum.IsDefined(typeof(BrinelixTILV.ID), id)) { IdString = ((BrinelixTILV.ID)id).ToString(); }
            else { IdString = BrinelixTILV.ID.Unknown.ToString(); }
            TYPE tilvType;
            if (Enum.IsDefined(typeof(BrinelixTILV.TYPE), tag))
            {
                tilvType = (BrinelixTILV.TYPE)tag;
                TypeString = tilvType.ToString();
            }
            else
            {
                tilvType = BrinelixTILV.TYPE.Unknown;
                TypeString = tilvType.ToString();
            }

            try
            {
                this.ValueBytes = payload.ToList();

                // An undefined tag is cast as-is and so reaches the default branch, keeping the
                // raw bytes as Value.
                tilvType = (BrinelixTILV.TYPE)tag;
                switch (tilvType)
                {
                    case TYPE.Uint8: this.Value = (int)payload[0]; break;
                    case TYPE.Uint16: this.Value = BitConverter.ToUInt16(payload, 0); break;
                    case TYPE.Int16: this.Value = BitConverter.ToInt16(payload, 0); break;
                    case TYPE.Uint32: this.Value = BitConverter.ToUInt32(payload, 0); break;
                    case TYPE.Int32: this.Value = BitConverter.ToInt32(payload, 0); break;
                    case TYPE.Float: this.Value = BitConverter.ToSingle(payload, 0); break;
                    case TYPE.Double: this.Value = BitConverter.ToDouble(payload, 0); break;
                    // Scaled types divide the signed 16-bit value and store a float: raw 2150 as
                    // Int16_Scaled100 gives 21.5.
                    case TYPE.Int16_Scaled10: this.Value = BitConverter.ToInt16(payload, 0) / 10f; break;
                    case TYPE.Int16_Scaled100: this.Value = BitConverter.ToInt16(payload, 0) / 100f; break;
                    case TYPE.Int16_Scaled1000: this.Value = BitConverter.ToInt16(payload, 0) / 1000f; break;
                    // Decodes exactly length bytes, so length must not exceed the payload size.
                    case TYPE.String: this.Value = Encoding.ASCII.GetString(payload, 0, length); break;
                    // Needs at least 6 payload bytes; a shorter payload throws, the catch stores
                    // the raw bytes, and TypeString keeps the enum name instead of Uint16[3].
                    case TYPE.Uint16_Array_3:
                        var values = new List<ushort>();
                        values.Add(BitConverter.ToUInt16(payload, 0));
                        values.Add(BitConverter.ToUInt16(payload, 2));
                        values.Add(BitConverter.ToUInt16(payload, 4));
                        this.Value = values;
                        TypeString = "Uint16[3]";
                        break;
                    default:
                        this.Value = payload.ToList();
                        break;
                }
            }
            catch
            {
                // A payload too short for its type, such as an empty Uint8, ends up here with
                // Value set to the raw bytes; a null payload leaves Value null.
                if (payload != null)
                {
                    this.Value = payload.ToList();
                }
            }
        }
    }
}
