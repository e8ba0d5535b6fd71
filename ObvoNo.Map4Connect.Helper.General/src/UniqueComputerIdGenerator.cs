/*
 * Builds a machine fingerprint from WMI data, joining processor, baseboard, BIOS and product UUID
 * values with the machine name, separated by underscores. Every hardware value comes from
 * GetManagementObject, which returns the first non-empty value it finds, or an empty string. As a
 * result, missing data gives an empty segment instead of an error: with no UUID, the output has
 * the form "cpu_board_bios__NAME".
 */
using System;
using System.Management;

namespace ObvoNo.Map4Connect.Helper.General
{
    public class UniqueComputerIdGenerator
    {
        public static string Generate()
        {
            var cpuId = GetCpuId();
            var motherBoardId = GetMotherBoardId();
            var biosId = GetBiosId();
            var uuid = GetUuid();
            var machineName = Environment.MachineName;

            // The segment order is fixed, so reordering it changes the id produced for every
            // machine.
            return string.Format("{0}_{1}_{2}_{3}_{4}", cpuId, motherBoardId, biosId, uuid, machineName);
        }

        private static string GetCpuId()
        {            
            // Sources are tried in this order: UniqueId, then ProcessorId, and finally the name or
            // manufacturer with the clock speed appended.
            var cpuInfo = GetManagementObject("Win32_Processor", "UniqueId");

            if (cpuInfo != string.Empty)
            {
                return cpuInfo;
            }

            cpuInfo = GetManagementObject("Win32_Processor", "ProcessorId");

            if (cpuInfo != string.Empty)
            {
                return cpuInfo;
            }

            cpuInfo = GetManagementObject("Win32_Processor", "Name");

            if (cpuInfo == string.Empty)
            {
                cpuInfo = GetManagementObject("Win32_Processor", "Manufacturer");
            }

            // For example, a name "N" and a MaxClockSpeed of "3400" give "N3400"; if both name and
            // manufacturer are empty, only "3400" remains.
            cpuInfo += GetManagementObject("Win32_Processor", "MaxClockSpeed");

            return cpuInfo;
        }

        private static string GetMotherBoardId()
        {
            // The parts are joined with no separator, so the boundaries between them cannot be
            // recovered from the result.
            return GetManagementObject("Win32_BaseBoard", "Model") +
                    GetManagementObject("Win32_BaseBoard", "Manufacturer") +
                    GetManagementObject("Win32_BaseBoard", "Name") +
                    GetManagementObject("Win32_BaseBoard", "SerialNumber");
        }

        private static string GetBiosId()
        {
            return GetManagementObject("Win32_BIOS", "Manufacturer") +
                    GetManagementObject("Win32_BIOS", "SMBIOSBIOSVersion") +
                    GetManagementObject("Win32_BIOS", "IdentificationCode") +
                    GetManagementObject("Win32_BIOS", "SerialNumber") +
                    GetManagementObject("Win32_BIOS", "ReleaseDate") +
                    GetManagementObject("Win32_BIOS", "Version");
        }

        private static string GetUuid()
        {
            return GetManagementObject("Win32_ComputerSystemProduct", "UUID");
        }

        private static string GetMacAddress()
        {
            return GetManagementObject("Win32_NetworkAdapterConfiguration", "MacAddress", "IPEnabled").Replace(":", "");
        }

        /// <summary>
        /// Walks every instance of the WMI class and returns the first non-null, non-empty value of
        /// the property.
        /// </summary>
        private static string GetManagementObject(string wmiClass, string wmiProperty)
        {
            var mc = new ManagementClass(wmiClass);
            var instances = mc.GetInstances();

            foreach (ManagementObject mo in instances)
            {
                // An exception while reading one instance, such as an unknown property name, is
                // swallowed, and the loop moves on to the next instance.
                try
                {
                    var instanceValue = (mo[wmiProperty]) != null ?  mo[wmiProperty].ToString() : string.Empty;

                    if (!string.IsNullOrEmpty(instanceValue))
                    {                        
                        return instanceValue;
                    }
                }
                catch
                {
                }
            }
            
            return string.Empty;
        }

        /// <summary>
        /// Returns the property from the first instance whose flag property converts to the string
        /// "True", or an empty string if no instance qualifies.
        /// </summary>
        private static string GetManagementObject(string wmiClass, string wmiProperty, string wmiMustBeTrue)
        {
            string result = string.Empty;
            var mc = new ManagementClass(wmiClass);
            var instances = mc.GetInstances();

            foreach (ManagementObject mo in instances)
            {
                if (mo[wmiMustBeTrue].ToString() == "True" && string.IsNullOrEmpty(result))
                {
                    try
                    {
                        // A null property value throws here and is caught, which leaves result
                        // empty so the loop tries the next qualifying instance.
                        result = mo[wmiProperty].ToString();                        
                        break;
                    }
                    catch
                    {
                    }
                }
            }

            return result;
        }
    }
}
