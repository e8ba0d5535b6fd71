using System;
using System.Linq;
using System.Management;

namespace ObvoNo.ConnectUs.Core.Helper.General
{
    /// <summary>
    /// Provides an identifier of a computer built from hardware data and the machine name
    /// </summary>
    public class UniqueComputerIdGenerator
    {
        /// <summary>
        /// Filled on the first call to Generate and returned unchanged afterwards. An empty value
        /// makes Generate query WMI again.
        /// </summary>
        private static string _computerId;

        /// <summary>
        /// Gets the identifier of the computer
        /// </summary>
        /// <returns></returns>
        public static string Generate()
        {
            if (string.IsNullOrEmpty(_computerId))
            {
                var strCpuId = GetCpuId();
                var strMotherBoardId = GetMotherBoardId();
                var strBiosId = GetBiosId();
                var strUuid = GetUuid();

                // The parts are joined in a fixed order. Changing the order, the separator or any
                // part's query changes the id on every machine. An empty part still keeps its
                // separator, e.g. "X_Y__Z_PC01".
                _computerId = strCpuId + "_" + strMotherBoardId + "_" + strBiosId + "_" + strUuid + "_" +
                              Environment.MachineName;
            }
            return _computerId;
        }

        #region "Methods"

        /// <summary>
        /// Gets the identifier of the cpu
        /// </summary>
        /// <returns>CPU Serial Number</returns>
        private static string GetCpuId()
        {
            // Uses first CPU identifier available in order of preference
            var retVal = GetManagementObject("Win32_Processor", "UniqueId");
            // Compared with string.Empty because GetManagementObject returns an empty string,
            // never null, when it finds nothing.
            if (retVal != string.Empty) return retVal;

            // If no UniqueId was found, use the ProcessorId (if any)
            retVal = GetManagementObject("Win32_Processor", "ProcessorId");
            if (retVal != string.Empty) return retVal;

            // If no ProcessorId, use the Name property
            retVal = GetManagementObject("Win32_Processor", "Name");
            // Clock speed is appended only on the Name/Manufacturer path. The UniqueId and
            // ProcessorId paths return without it.
            if (retVal == string.Empty) //If no Name, use Manufacturer
            {
                retVal = GetManagementObject("Win32_Processor", "Manufacturer");
            }

            // Add clock speed for extra security
            retVal += GetManagementObject("Win32_Processor", "MaxClockSpeed");

            return retVal;
        }

        /// <summary>
        /// Gets the identifier of the motherboard
        /// </summary>
        /// <returns>Motherboard Serial Number</returns>
        private static string GetMotherBoardId()
        {
            // The four values are joined with no separator, so an empty property simply adds
            // nothing.
            var retVal = GetManagementObject("Win32_BaseBoard", "Model") +
                         GetManagementObject("Win32_BaseBoard", "Manufacturer") +
                         GetManagementObject("Win32_BaseBoard", "Name") +
                         GetManagementObject("Win32_BaseBoard", "SerialNumber");
            return retVal;
        }

        /// <summary>
        /// Gets the bios identifier
        /// </summary>
        /// <returns>BIOS Serial Number</returns>
        private static string GetBiosId()
        {
            var retVal = GetManagementObject("Win32_BIOS", "Manufacturer") +
                         GetManagementObject("Win32_BIOS", "SMBIOSBIOSVersion") +
                         GetManagementObject("Win32_BIOS", "IdentificationCode") +
                         GetManagementObject("Win32_BIOS", "SerialNumber") +
                         GetManagementObject("Win32_BIOS", "ReleaseDate") + GetManagementObject("Win32_BIOS", "Version");
            return retVal;
        }

        private static string GetUuid()
        {
            var retVal = GetManagementObject("Win32_ComputerSystemProduct", "UUID");
            return retVal;
        }

        private static string GetMacAddress()
        {
            // MacAddress is returned with ':' separators (we want just hexa values)
            var status = GetManagementObject("Win32_NetworkAdapterConfiguration", "MacAddress", "IPEnabled")
                .Replace(":", "");
            return status;
        }

        /// <summary>
        /// Gets the required WMI object values.
        /// </summary>
        /// <param name="wmiClass">WMI Class to be accessed</param>
        /// <param name="wmiProperty">May be more properties comma-separated</param>
        /// <returns></returns>
        private static string GetManagementObject(string wmiClass, string wmiProperty)
        {
            // Stays string.Empty when no instance gives a value.
            var foundValue = string.Empty;

            // Create our management class object
            var mc = new ManagementClass(wmiClass);

            // Get all instances of the class and enumerate them
            foreach (var mo in from ManagementObject mo in mc.GetInstances().Cast<ManagementObject>().ToArray() let retVal = foundValue where retVal == string.Empty select mo)
            {
                try
                {
                    // Only the first instance whose read does not throw is used. If that value is
                    // null, the loop still ends and the result stays empty.
                    var toConcatenate = mo[wmiProperty];
                    if (toConcatenate != null)
                    {
                        foundValue = toConcatenate.ToString();
                    }
                }
                catch
                {
                    continue;
                }
                break;
            }
            return foundValue;
        }

        /// <summary>
        /// Gets the required WMI object values.
        /// </summary>
        /// <param name="wmiClass">WMI Class to be accessed</param>
        /// <param name="wmiProperty">Only toLookFor when matched will be returned</param>
        /// <param name="wmiMustBeTrue"></param>
        /// <returns></returns>
        private static string GetManagementObject(string wmiClass, string wmiProperty, string wmiMustBeTrue)
        {
            // Only instances whose wmiMustBeTrue property prints as "True" are considered, which
            // is how a boolean converts to a string.
            var foundValue = string.Empty;

            // Create our management class object
            var mc = new ManagementClass(wmiClass);

            // Get all instances of the class and enumerate them
            foreach (
                var mo in from ManagementObject mo in mc.GetInstances().Cast<ManagementObject>().ToArray()
                          where mo[wmiMustBeTrue].ToString() == "True"
                          where string.IsNullOrEmpty(foundValue)
                          select mo)
            {
                try
                {
                    // A null value throws here, and the next enabled instance is tried instead.
                    foundValue = mo[wmiProperty].ToString();
                }
                catch
                {
                    continue;
                }
                break;
            }
            return foundValue;
        }

        #endregion
    }
}
