/*
 * Records a device's address and name together with the services it offers and the characteristics
 * under each, and checks such a record against a pattern. Services and characteristics live in two
 * parallel lists, where the characteristic list at index i belongs to the service at index i, and
 * every add keeps that pairing. Match compares the data, while Print and ToString render it for
 * logs.
 */
#region Namespaces

using System.Collections.Generic;
using NIRS_brinelix_HAL.Base.Logging;

#endregion

namespace NIRS_brinelix_HAL.Base
{
    public class ComInfo
    {
        public string Name { get; private set; }
        public string Address { get; private set; }
        /// <summary>
        /// AddToService, Match, Print and ToString all index this list by a service's position, so
        /// both lists must stay the same length.
        /// </summary>
        private readonly List<List<string>> _listServiceCharacteristics = new List<List<string>>();
        private readonly List<string> _listServices = new List<string>();

        /// <summary>
        /// Keeps the passed lists themselves, so later changes by the caller show through here;
        /// Address and Name stay null.
        /// </summary>
        public ComInfo(List<string> services, List<List<string>> characteristics)
        {
            _listServices = services;
            _listServiceCharacteristics = characteristics;
        }

        /// <summary>
        /// Starts with no services; AddNewService fills them in.
        /// </summary>
        public ComInfo(string address, string name = "")
        {
            Address = address;
            Name = name;
        }

        public bool AddNewService(string service, List<string> characteristics)
        {
            // Short-circuits: if the service already exists, false is returned and the
            // characteristics are not appended.
            return AddNewService(service) && AddToService(service, characteristics);
        }

        public bool AddNewService(string service)
        {
            if (_listServices.Contains(service))
                return false;
            _listServices.Add(service);
            _listServiceCharacteristics.Add(new List<string>());
            return true;
        }

        public bool AddToService(string service, List<string> characteristics)
        {
            // Stops at the first failure, leaving earlier characteristics added; an empty list
            // returns true without checking that the service exists.
            foreach (var c in characteristics)
                if (!AddToService(service, c))
                    return false;
            return true;
        }

        public bool AddToService(string service, string characteristic)
        {
            // Service names match case-sensitively; a characteristic already present is added
            // again rather than rejected.
            var index = _listServices.FindIndex(service.Equals);
            if (index == -1)
                return false;
            _listServiceCharacteristics[index].Add(characteristic);
            return true;
        }

        /// <summary>
        /// True when every service in the pattern exists here with at least all its
        /// characteristics; extra entries here are ignored and an empty pattern matches anything.
        /// Example: pattern {S:[a]} matches {S:[a,b], T:[]} but not {S:[b]}.
        /// </summary>
        public bool Match(ComInfo pattern)
        {
            foreach (var s in pattern._listServices)
                if (_listServices.Contains(s))
                {
                    var serviceIndex = _listServices.FindIndex(s.Equals);
                    var patternServiceIndex = pattern._listServices.FindIndex(s.Equals);
                    if ((patternServiceIndex == -1) | (serviceIndex == -1))
                        return false;
                    foreach (var c in pattern._listServiceCharacteristics[patternServiceIndex])
                        if (!_listServiceCharacteristics[serviceIndex].Contains(c))
                            return false;
                }
                else
                {
                    return false;
                }

            return true;
        }

        public void Print()
        {
            var serviceIndex = 0;
            Logger.Instance.LogDebug("Address: " + Address + " ");
            foreach (var service in _listServices)
            {
                Logger.Instance.LogDebug("Service: " + service + " Characteristics: ");
                foreach (var chars in _listServiceCharacteristics[serviceIndex])
                    Logger.Instance.LogDebug(chars);
                serviceIndex++;
            }
        }

        public override string ToString()
        {
            var serviceIndex = 0;
            var message = "";
            message += "Address: " + Address + " ";
            // Name is null only after the list-based constructor; the address-based one defaults
            // it to an empty string.
            if (Name != null)
                message += "Name: " + Name;
            foreach (var service in _listServices)
            {
                message += "  Service: " + service + " Characteristics: ";
                foreach (var chars in _listServiceCharacteristics[serviceIndex])
                    message += chars + " ";
                message += "\n";
                serviceIndex++;
            }

            return message;
        }
    }
}
