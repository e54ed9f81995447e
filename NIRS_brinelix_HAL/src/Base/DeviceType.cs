/*
 * Defines the known device models and a registry that finds them by name. Each DeviceType carries
 * family flags and can have one device class registered, which Factory creates by reflection and
 * connects over a given connection. DeviceTypes fills the registry from its static fields through
 * Create, which rejects duplicate names, and its lookups scan the registry in registration order.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using NIRS_brinelix_HAL.Base.Logging;
using NIRS_brinelix_HAL.Devices;

#endregion

namespace NIRS_brinelix_HAL.Base
{
    [DebuggerDisplay("DeviceType({Name}, isSpecta:{IsSpectaDevice} isTriNirs:{IsTriNirsDevice} isQ:{IsQDevice} isMpxDevice:{IsMpxDevice})")]
    public class DeviceType
    {
        #region Parameters

        /// <summary>
        /// Name is the identity: Equals and every registry lookup compare types by Name alone.
        /// </summary>
        public readonly string Name;
        public readonly bool IsTriNirsDevice;
        public readonly bool IsSpectaDevice;
        public readonly bool IsQDevice;
        public readonly bool IsMpxDevice;

        // temporary DeliveryPoint for factory
        private Type _deviceType;

        #endregion

        #region Constructor

        public DeviceType(string name, bool isTriNirsDevice = false, bool isSpectaDevice = false, bool isQDevice = false, bool isMpxDevice = false)
        {
            Name = name;
            IsSpectaDevice = isSpectaDevice;
            IsTriNirsDevice = isTriNirsDevice;
            IsQDevice = isQDevice;
            IsMpxDevice = isMpxDevice;
            // No class is registered until Register is called, so CanCreate starts out false.
            _deviceType = null;
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return Name;
        }

        public bool IsOneOf(params DeviceType[] types)
        {
            // Binds to the Equals(DeviceType) overload, so membership is decided by Name; an empty
            // argument list returns false.
            return types.Any(x => Equals(x));
        }


        public DeviceType Register<T>() where T : IDevice, IConnect, new()
        {
            // Only the first registration counts; later calls keep the earlier class and still
            // return this for chaining.
            if (_deviceType != null)
                return this;
            _deviceType = typeof(T);
            return this;
        }

        

        public bool CanCreate()
        {
            return _deviceType != null;
        }

        /// <summary>
        /// Create device instance from DeviceType, connects automatically
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public IDevice Factory(IConnection connection)
        {
            try
            {
                // get the constructor of the class behind the delivery point; there should only be one
                var device = (IDevice)_deviceType.GetConstructors()[0].Invoke(null);
                // Any failure, including no registered class or a refused connection, yields null;
                // exceptions are logged, a false from Connect is not.
                var connected = ((IConnect)device).Connect(connection);
                if (!connected)
                    return null;
                return device;
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                return null;
            }
        }

        public bool Equals(DeviceType other)
        {
            // Compares names case-sensitively.
            return Name.Equals(other.Name);
        }
        #endregion
    }
    public static class DeviceTypes
    {
        #region Definitions and Resources

        /// <summary>
        /// Must stay declared before the fields below: static initializers run in text order and
        /// each Create call adds to this list.
        /// </summary>
        public static List<DeviceType> AllDeviceTypes = new List<DeviceType>();

        /// <summary>
        /// Registered first, so UNDEFINED is also the first candidate in every lookup.
        /// </summary>
        public static readonly DeviceType UNDEFINED = Create(new DeviceType("unknown", false, false, false, false));
        public static readonly DeviceType SYS_IR_R_SS1 = Create(new DeviceType("SYS-IR-R-S.S1", false, isSpectaDevice: true, false, false));
        public static readonly DeviceType SYS_IR_R_SS2 = Create(new DeviceType("SYS-IR-R-S.S2", false, isSpectaDevice: true, false, false));
        public static readonly DeviceType SYS_IR_R_SS3 = Create(new DeviceType("SYS-IR-R-S.S3", false, isSpectaDevice: true, false, false));
        public static readonly DeviceType triNIRSD01 = Create(new DeviceType("triNIRSD01", true, isSpectaDevice: false, false, false));
        public static readonly DeviceType triNIRSD02 = Create(new DeviceType("triNIRSD02", true, isSpectaDevice: false, false, false));
        public static readonly DeviceType SYS_IR_F_Q = Create(new DeviceType("SYS-IR-F-Q", false, isSpectaDevice: false, true, false));
        public static readonly DeviceType SYS_IR_R_M = Create(new DeviceType("SYS-IR-R-M", false, isSpectaDevice: false, false, true));
        public static readonly DeviceType SYS_IR_R_B = Create(new DeviceType("SYS-IR-R-B", true, isSpectaDevice: false, false, false));
        public static readonly DeviceType SYS_IR_R_P = Create(new DeviceType("SYS-IR-R-P", true, isSpectaDevice: false, false, false));
        public static readonly DeviceType SYS_IR_F_T = Create(new DeviceType("SYS-IR-F-T", true, isSpectaDevice: false, false, false));

        #endregion

        /// <summary>
        /// Takes the first registered type whose Name occurs inside name, else UNDEFINED. Example:
        /// "SYS-IR-R-S.S2 #0042" yields SYS_IR_R_SS2; a name holding no known model yields
        /// UNDEFINED.
        /// </summary>
        public static DeviceType CheckIfSupported(string name)
        {
            return AllDeviceTypes.Where(x => name.Contains(x.Name)).DefaultIfEmpty(UNDEFINED).First();
        }

        public static IEnumerable<DeviceType> GetTriNirsDevices()
        {
            return AllDeviceTypes.FindAll(x => x.IsTriNirsDevice);
        }

        public static IEnumerable<DeviceType> GetSpectaDevices()
        {
            return AllDeviceTypes.FindAll(x => x.IsSpectaDevice);
        }

        public static DeviceType GetDeviceType(string name)
        {
            // Needs an exact name and returns null when nothing matches, unlike CheckIfSupported.
            return AllDeviceTypes.FirstOrDefault(x => x.Name.Equals(name));
        }

        public static DeviceType Create(DeviceType c)
        {
            var found = AllDeviceTypes.FirstOrDefault(x => x.Name.Equals(c.Name));
            // A duplicate among the fields above throws during static initialization, which
            // surfaces as a TypeInitializationException when DeviceTypes is first used.
            if (found != null)
                throw new Exception("DeviceType " + c.Name + " is not unique.");
            AllDeviceTypes.Add(c);
            return c;
        }

        public static DeviceType Create<T>(DeviceType c) where T : IDevice, IConnect, new()
        {
            c.Register<T>(); // register device class to be instantiated when device is created
            return Create(c);
        }
    }
}
