using System;
using ObvoNo.Map4Connect.LicenseWS;

namespace ObvoNo.Map4Connect.Helper.General
{
    /// <summary>
    /// Licence check of the parsers, mappers, rules and API: the LicenseCode of global.config is
    /// validated by the licence web service.
    /// </summary>
    public class LicenseController
    {
        private static readonly object SyncRoot = new object();
        private static LicenseController _instance;
        private readonly LicenseService _licenseService = new LicenseService();
        private readonly EventLogger _eventLogger = new EventLogger("");

        /// <summary>
        /// Path of the global.config to read; empty means the one beside the application.
        /// </summary>
        public static string GlobalConfigurationFileName { get; set; } = string.Empty;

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
            var generalConfiguration = UtilHelper.GetGeneralConfiguration(GlobalConfigurationFileName);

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
                _eventLogger.Error(string.Format("Não foi possível validar a licença. Mensagem: '{0}'", ex.Message));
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
}
