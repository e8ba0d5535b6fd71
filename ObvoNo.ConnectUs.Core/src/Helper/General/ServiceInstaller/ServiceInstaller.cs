/*
 * Installs, removes, starts, stops and queries Windows services on the local machine through the
 * Service Control Manager and LSA functions in advapi32. Each public method that takes a service
 * name opens its own manager handle through the private OpenSCManager wrapper. It then opens the
 * named service with only the access it needs and closes what it opened, mostly in finally blocks.
 * Install is the exception: it hands the open service handle back to the caller. Before creating a
 * service, Install grants the given account the service logon right through SetRight. Start and
 * stop requests go through handle-level helpers that poll WaitForServiceStatus until the service
 * leaves its pending state.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using ObvoNo.ConnectUs.Core.Helper.General.ServiceInstaller.Enums;

namespace ObvoNo.ConnectUs.Core.Helper.General.ServiceInstaller
{
    public class ServiceInstaller
    {
        private const int STANDARD_RIGHTS_REQUIRED = 0xF0000;

        // Service Type Flag
        private const int SERVICE_WIN32_OWN_PROCESS = 0x00000010;

        /// <summary>
        /// Length and MaximumLength count bytes, so the 19 UTF-16 characters of the right name give
        /// 38. MaximumLength is 40 to leave room for the terminating null that StringToHGlobalUni
        /// appends. The unmanaged buffer is allocated once and shared by every SetRight call.
        /// </summary>
        private static readonly LSA_UNICODE_STRING _userRight = new LSA_UNICODE_STRING
        {
            Buffer = Marshal.StringToHGlobalUni("SeServiceLogonRight"),
            Length = 38,
            MaximumLength = 40
        };

        /// <summary>
        /// A SystemName whose Buffer is zero targets the local machine. The result is an NTSTATUS,
        /// where zero means success, and the handle it returns is later passed to LsaClose.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "LsaOpenPolicy")]
        private static extern uint LsaOpenPolicy(ref LSA_UNICODE_STRING SystemName,
            ref LSA_OBJECT_ATTRIBUTES ObjectAttributes,
            int DesiredAccess, out IntPtr PolicyHandle);

        /// <summary>
        /// Grants each right in UserRights to the account whose SID the pointer addresses;
        /// CountOfRights tells how many array entries to read.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "LsaAddAccountRights", SetLastError = true)]
        private static extern long LsaAddAccountRights(
            IntPtr PolicyHandle,
            IntPtr AccountSid,
            LSA_UNICODE_STRING[] UserRights,
            long CountOfRights);


        [DllImport("advapi32", EntryPoint = "FreeSid")]
        public static extern void FreeSid(IntPtr pSid);

        /// <summary>
        /// SetRight calls this twice. The first call, with a zero SID pointer, only writes the
        /// needed buffer size into cbsid; the second call fills a buffer of that size. CharSet.Auto
        /// selects the Unicode entry point on current Windows.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "LookupAccountName",
            CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool LookupAccountName(
            string lpSystemName,
            string lpAccountName,
            IntPtr psid,
            ref int cbsid,
            StringBuilder domainName,
            ref int cbdomainLength,
            ref int use);

        [DllImport("advapi32.dll", EntryPoint = "LsaClose")]
        private static extern long LsaClose(
            IntPtr ObjectHandle
            );

        /// <summary>
        /// The A entry points take ANSI strings, which matches the default marshaling of the string
        /// parameters in these imports.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "OpenSCManagerA")]
        private static extern IntPtr OpenSCManager(
            string lpMachineName,
            string lpDatabaseName,
            ServiceManagerRights dwDesiredAccess
            );

        [DllImport("advapi32.dll", EntryPoint = "OpenServiceA", CharSet = CharSet.Ansi)]
        private static extern IntPtr OpenService(
            IntPtr hSCManager,
            string lpServiceName,
            ServiceRights dwDesiredAccess
            );

        /// <summary>
        /// Returns a handle to the new service opened with dwDesiredAccess, or zero on failure; a
        /// null lp runs the service as LocalSystem.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "CreateServiceA")]
        private static extern IntPtr CreateService(
            IntPtr hSCManager,
            string lpServiceName,
            string lpDisplayName,
            ServiceRights dwDesiredAccess,
            int dwServiceType,
            ServiceBootFlag dwStartType,
            ServiceError dwErrorControl,
            string lpBinaryPathName,
            string lpLoadOrderGroup,
            IntPtr lpdwTagId,
            string lpDependencies,
            string lp,
            string lpPassword
            );

        [DllImport("advapi32.dll", EntryPoint = "CloseServiceHandle")]
        private static extern int CloseServiceHandle(
            IntPtr hSCObject
            );

        /// <summary>
        /// Writes the current status into the passed ServiceStatus instance and returns zero on
        /// failure.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "QueryServiceStatus")]
        private static extern int QueryServiceStatus(
            IntPtr hService,
            ServiceStatus lpServiceStatus
            );

        /// <summary>
        /// SetLastError lets Uninstall read the failure code with Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "DeleteService", SetLastError = true)]
        private static extern int DeleteService(
            IntPtr hService
            );

        [DllImport("advapi32.dll", EntryPoint = "ControlService")]
        private static extern int ControlService(
            IntPtr hService,
            ServiceControl dwControl,
            ServiceStatus lpServiceStatus
            );

        /// <summary>
        /// With zero arguments, lpServiceArgVectors is passed as 0, a null pointer.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "StartServiceA")]
        private static extern int StartService(
            IntPtr hService,
            int dwNumServiceArgs,
            int lpServiceArgVectors
            );

        /// <summary>
        /// Grants the account the right to log on as a service so the new service can run under it.
        /// It returns early for a null or empty name, the case where CreateService falls back to
        /// LocalSystem.
        /// </summary>
        private static void SetRight(string accountName)
        {
            if (string.IsNullOrEmpty(accountName)) return;

            // Strips a leading .\ prefix, the local-machine form, so .\svcuser becomes svcuser
            // before the lookup.
            accountName = (accountName.StartsWith(".\\", StringComparison.Ordinal))
                ? accountName.Substring(2, accountName.Length - 2)
                : accountName;
            var sid = IntPtr.Zero;
            var cbSid = 0;
            var cbDomain = 0;
            int TheUse = 0;
            var domainName = new StringBuilder();

            // This call only reports the required SID size in cbSid. The buffer allocated from
            // that size is freed at the end of this method.
            LookupAccountName(string.Empty, accountName, sid, ref cbSid, domainName, ref cbDomain, ref TheUse);
            sid = Marshal.AllocHGlobal(cbSid);
            LookupAccountName(string.Empty, accountName, sid, ref cbSid, domainName, ref cbDomain, ref TheUse);

            var objectAttributes = new LSA_UNICODE_STRING();
            var policyHandle = IntPtr.Zero;
            var objectAttributes2 = new LSA_OBJECT_ATTRIBUTES();

            // GetHashCode turns the combined access flags 0x10 | 0x800 into the int 0x810 that the
            // import expects.
            LsaOpenPolicy(ref objectAttributes, ref objectAttributes2,
                (LSA_AccessPolicy.POLICY_CREATE_ACCOUNT | LSA_AccessPolicy.POLICY_LOOKUP_NAMES).GetHashCode(), out policyHandle);

            // The array holds the single SeServiceLogonRight entry, matching the count of 1.
            LsaAddAccountRights(policyHandle, sid, new[] { _userRight }, 1);

            LsaClose(policyHandle);

            Marshal.FreeHGlobal(sid);
        }

        /// <summary>
        /// Stops and then deletes the named service. Throws when the service cannot be opened or
        /// when the deletion fails.
        /// </summary>
        public static void Uninstall(string serviceName)
        {
            var serviceManager = OpenSCManager(ServiceManagerRights.Connect);

            try
            {
                // StandardRightsRequired is requested along with query and stop so that the same
                // handle can be passed to DeleteService.
                var serviceHandle = OpenService(serviceManager, serviceName,
                    ServiceRights.QueryStatus | ServiceRights.Stop | ServiceRights.StandardRightsRequired);
                if (serviceHandle == IntPtr.Zero) throw new ApplicationException("O serviço informado não está instalado");

                try
                {
                    // The handle overload waits until the service leaves its stopping state before
                    // the delete request is sent.
                    StopService(serviceHandle);

                    var removeService = DeleteService(serviceHandle);
                    // Nonzero means success. On zero, the Win32 error code is read straight away
                    // so that no later call can overwrite it.
                    if (removeService != 0) return;
                    var errorCode = Marshal.GetLastWin32Error();
                    throw new ApplicationException("Não foi possível remover o Serviço. Erro:  " + errorCode);
                }
                finally
                {
                    CloseServiceHandle(serviceHandle);
                }
            }
            finally
            {
                CloseServiceHandle(serviceManager);
            }
        }

        /// <summary>
        /// Any failure to open the service, not only a missing service, yields false. The handle
        /// serves only as an existence probe and is closed at once.
        /// </summary>
        public static bool ServiceIsInstalled(string serviceName)
        {
            var serviceManager = OpenSCManager(ServiceManagerRights.Connect);

            try
            {
                var serviceHandle = OpenService(serviceManager, serviceName, ServiceRights.QueryStatus);

                if (serviceHandle == IntPtr.Zero) return false;

                CloseServiceHandle(serviceHandle);

                return true;
            }
            finally
            {
                CloseServiceHandle(serviceManager);
            }
        }

        /// <summary>
        /// If a service with this name already exists, it is reused and displayName, fileName, the
        /// credentials and startType are ignored. The returned service handle stays open; only the
        /// manager handle is closed here.
        /// </summary>
        public static IntPtr Install(string serviceName, string displayName, string fileName, string userName, string password, ServiceBootFlag startType = ServiceBootFlag.DemandStart)
        {
            var serviceManager = OpenSCManager(ServiceManagerRights.Connect | ServiceManagerRights.CreateService);

            try
            {
                var serviceHandle = OpenService(serviceManager, serviceName,
                    ServiceRights.QueryStatus | ServiceRights.Start);

                if (serviceHandle == IntPtr.Zero)
                {
                    // The logon right is granted only on the create path, before the service is
                    // registered under userName.
                    SetRight(userName);
                    // Creates an own-process service with normal error control and no load-order
                    // group, tag or dependencies.
                    serviceHandle = CreateService(
                        serviceManager,
                        serviceName,
                        displayName,
                        ServiceRights.QueryStatus | ServiceRights.Start,
                        SERVICE_WIN32_OWN_PROCESS,
                        startType,
                        ServiceError.Normal,
                        fileName,
                        null,
                        IntPtr.Zero,
                        null,
                        userName,
                        password);
                }

                if (serviceHandle == IntPtr.Zero)
                    throw new ApplicationException("Failed to install service.");

                return serviceHandle;
            }
            finally
            {
                CloseServiceHandle(serviceManager);
            }
        }

        /// <summary>
        /// Unlike StopService(string), this overload silently ignores a service it cannot open.
        /// </summary>
        public static void StartService(string name)
        {
            var serviceManager = OpenSCManager(ServiceManagerRights.Connect);

            try
            {
                var serviceHandle = OpenService(serviceManager, name, ServiceRights.QueryStatus | ServiceRights.Start);

                if (serviceHandle == IntPtr.Zero) return;

                try
                {
                    // Calls the handle overload, which blocks until the service leaves the
                    // Starting state.
                    StartService(serviceHandle);
                }
                finally
                {
                    CloseServiceHandle(serviceHandle);
                }
            }
            finally
            {
                CloseServiceHandle(serviceManager);
            }
        }

        public static void StopService(string name)
        {
            var serviceManager = OpenSCManager(ServiceManagerRights.Connect);

            try
            {
                var serviceHandle = OpenService(serviceManager, name, ServiceRights.QueryStatus | ServiceRights.Stop);

                if (serviceHandle == IntPtr.Zero) throw new ApplicationException("Não foi possível carregar o serviço");

                try
                {
                    StopService(serviceHandle);
                }
                finally
                {
                    CloseServiceHandle(serviceHandle);
                }
            }
            finally
            {
                CloseServiceHandle(serviceManager);
            }
        }

        /// <summary>
        /// Sends the start request with no arguments, then polls until the service moves from
        /// Starting to Run or the polling gives up.
        /// </summary>
        private static void StartService(IntPtr hService)
        {
            var changedStatus = StartService(hService, 0, 0);
            WaitForServiceStatus(hService, ServiceState.Starting, ServiceState.Run);
        }

        private static void StopService(IntPtr hService)
        {
            // ControlService needs a status buffer to write into, even though the wait below
            // queries the status again.
            var srvStatus = new ServiceStatus();
            var changedStatus = ControlService(hService, ServiceControl.Stop, srvStatus);
            WaitForServiceStatus(hService, ServiceState.Stopping, ServiceState.Stop);
        }

        /// <summary>
        /// Returns NotFound when the service cannot be opened for query; otherwise returns the
        /// current state reported by the SCM.
        /// </summary>
        public static ServiceState GetServiceStatus(string serviceName)
        {
            var serviceManager = OpenSCManager(ServiceManagerRights.Connect);
            try
            {
                var serviceHandle = OpenService(serviceManager, serviceName, ServiceRights.QueryStatus);

                if (serviceHandle == IntPtr.Zero) return ServiceState.NotFound;

                try
                {
                    return GetServiceStatus(serviceHandle);
                }
                finally
                {
                    CloseServiceHandle(serviceHandle);
                }
            }
            finally
            {
                CloseServiceHandle(serviceManager);
            }
        }

        private static ServiceState GetServiceStatus(IntPtr hService)
        {
            var ssStatus = new ServiceStatus();

            // Throws when the query fails rather than returning a default state.
            if (QueryServiceStatus(hService, ssStatus) == 0) throw new ApplicationException("Failed to query service status.");

            return ssStatus.DWCurrentState;
        }

        /// <summary>
        /// Polls the service while it stays in waitStatus and returns whether it ended in
        /// desiredStatus. Each sleep is a tenth of the wait hint, clamped to 1 to 10 seconds. A
        /// 30000 ms hint sleeps 3000 ms, a 5000 ms hint is raised to 1000 ms, and a 200000 ms hint
        /// is cut to 10000 ms.
        /// </summary>
        private static bool WaitForServiceStatus(IntPtr hService, ServiceState waitStatus, ServiceState desiredStatus)
        {
            var ssStatus = new ServiceStatus();
            int dwOldCheckPoint;
            int dwStartTickCount;

            // Returns at once if the service is already in the desired state, for example when a
            // stopped service is asked to stop.
            QueryServiceStatus(hService, ssStatus);
            if (ssStatus.DWCurrentState == desiredStatus) return true;

            dwStartTickCount = Environment.TickCount;
            dwOldCheckPoint = ssStatus.DWCheckPoint;

            // If the first state is neither the pending state nor the desired one, the loop is
            // skipped and the result is false.
            while (ssStatus.DWCurrentState == waitStatus)
            {

                var dwWaitTime = ssStatus.DWWaitHint / 10;

                if (dwWaitTime < 1000)
                    dwWaitTime = 1000;
                else if (dwWaitTime > 10000)
                    dwWaitTime = 10000;

                Thread.Sleep(dwWaitTime);

                // A failed query ends polling; the result then rests on the last status that was
                // read.
                if (QueryServiceStatus(hService, ssStatus) == 0)
                    break;

                // A rising checkpoint shows progress, so the timeout window restarts. Without
                // progress, the loop ends once more time than the wait hint has passed since the
                // last checkpoint change.
                if (ssStatus.DWCheckPoint > dwOldCheckPoint)
                {
                    dwStartTickCount = Environment.TickCount;
                    dwOldCheckPoint = ssStatus.DWCheckPoint;
                }
                else
                {
                    if ((Environment.TickCount - dwStartTickCount) > ssStatus.DWWaitHint) break;
                }
            }

            return (ssStatus.DWCurrentState == desiredStatus);
        }

        private static IntPtr OpenSCManager(ServiceManagerRights rights)
        {
            // Null machine and database names select the local machine's active services database.
            var serviceManager = OpenSCManager(null, null, rights);
            if (serviceManager == IntPtr.Zero) throw new ApplicationException("Could not connect to service control manager.");
            return serviceManager;
        }


        /// <summary>
        /// Access bits for LsaOpenPolicy; SetRight combines only CREATE_ACCOUNT and LOOKUP_NAMES.
        /// </summary>
        private enum LSA_AccessPolicy : long
        {
            POLICY_VIEW_LOCAL_INFORMATION = 0x00000001L,
            POLICY_VIEW_AUDIT_INFORMATION = 0x00000002L,
            POLICY_GET_PRIVATE_INFORMATION = 0x00000004L,
            POLICY_TRUST_ADMIN = 0x00000008L,
            POLICY_CREATE_ACCOUNT = 0x00000010L,
            POLICY_CREATE_SECRET = 0x00000020L,
            POLICY_CREATE_PRIVILEGE = 0x00000040L,
            POLICY_SET_DEFAULT_QUOTA_LIMITS = 0x00000080L,
            POLICY_SET_AUDIT_REQUIREMENTS = 0x00000100L,
            POLICY_AUDIT_LOG_ADMIN = 0x00000200L,
            POLICY_SERVER_ADMIN = 0x00000400L,
            POLICY_LOOKUP_NAMES = 0x00000800L,
            POLICY_NOTIFICATION = 0x00001000L
        }

        #region Structs
        /// <summary>
        /// Field order and sizes follow the native SERVICE_STATUS layout. As a sequential class, it
        /// is passed as a pointer, so QueryServiceStatus and ControlService write into the
        /// instance.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class ServiceStatus
        {
            public int DWServiceType;
            public ServiceState DWCurrentState;
            public int DWControlsAccepted;
            public int DWWin32ExitCode;
            public int DWServiceSpecificExitCode;
            public int DWCheckPoint;
            public int DWWaitHint;
        };
        /// <summary>
        /// Counted UTF-16 string used by LSA; Length and MaximumLength are in bytes, not
        /// characters.
        /// </summary>
        private struct LSA_UNICODE_STRING
        {
            public ushort Length;
            public ushort MaximumLength;
            public IntPtr Buffer;
        }

        /// <summary>
        /// SetRight passes this zero-initialized to LsaOpenPolicy.
        /// </summary>
        private struct LSA_OBJECT_ATTRIBUTES
        {
            public int Length;
            public IntPtr RootDirectory;
            public LSA_UNICODE_STRING ObjectName;
            public uint Attributes;
            public IntPtr SecurityDescriptor;
            public IntPtr SecurityQualityOfService;
        }
        #endregion
    }
}
