using System;
using ObvoNo.Map4Connect.LicenseWS;

namespace ObvoNo.ConnectUs.Core.Helper.General
{
    /// <summary>
    /// Licence check: the LicenseCode of global.config is validated by the licence web service.
    /// </summary>
    public class LicenseController
    {
        /// <summary>
        /// Kind of host the licence covers (see UtilHelper.GetLicenseType).
        /// </summary>
        public enum LicenseTypeEnum
        {
            WindowsApplications,
            Web,
            Enterprise
        }

        private static readonly object SyncRoot = new object();
        private static LicenseController _instance;
        private readonly LicenseService _licenseService = new LicenseService();

        /// <summary>
        /// Name of the global configuration file, or its full path when IsDefaultGlobalConfiguration is false.
        /// </summary>
        public static string GlobalConfigurationFileName { get; set; } = "global.config";

        /// <summary>
        /// True while the global configuration is the file beside the assembly.
        /// </summary>
        public static bool IsDefaultGlobalConfiguration { get; set; } = true;

        public static LicenseController Instance
        {
            get
            {
                lock (SyncRoot)
                {
                    if (_instance == null)
                    {
                        _instance = new LicenseController();
                    }
                }

                return _instance;
            }
        }

        private LicenseController()
        {
        }

        public bool VerifyIsLicensed()
        {
            var generalConfiguration = UtilHelper.GetGeneralConfiguration();

            if (generalConfiguration == null || string.IsNullOrEmpty(generalConfiguration.LicenseCode))
            {
                return false;
            }

            try
            {
                var permission = _licenseService.GetApplicationPermissionToken(generalConfiguration.LicenseCode, Environment.MachineName);

                return permission == ApplicationPermissionTypeEnum.All
                    || permission == ApplicationPermissionTypeEnum.OnlyRead
                    || permission == ApplicationPermissionTypeEnum.OnlyChange;
            }
            catch (Exception ex)
            {
                EventLogger.DefaultInstance.Error(string.Format("Não foi possível validar a licença. Mensagem: '{0}'", ex.Message));
                return false;
            }
        }

        /// <summary>
        /// True when the mapper may run.
        /// </summary>
        public bool VerifyIsBlockedMapper(string mapperGuid)
        {
            return VerifyIsLicensed();
        }
    }

    /// <summary>
    /// Licence kinds compared with UtilHelper.GetLicenseType(). No licence here grants the enterprise
    /// kind (GetLicenseType only tells the desktop from the web host), so its paths stay closed.
    /// </summary>
    public static class LicenseConfiguration
    {
        public const int ENTERPRISE = (int)LicenseController.LicenseTypeEnum.Enterprise;
    }
}
