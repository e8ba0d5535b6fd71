// Stand-in for the Map4Connect licence web service (SOAP, http://tempuri.org/) that LicenseController
// asks. The licence server can't be had here: this stand-in refuses every licence code.
namespace ObvoNo.Map4Connect.LicenseWS
{
    public enum ApplicationPermissionTypeEnum
    {
        Error1, Error2, Error3, Error4, Error5, Error6, Error7, Error8, Error9, Error10, Error11,
        None,
        All,
        OnlyRead,
        OnlyChange
    }

    public class LicenseService
    {
        /// <summary>
        /// Permission of the application for a licence code and computer: always none.
        /// </summary>
        public ApplicationPermissionTypeEnum GetApplicationPermissionToken(string licenseCode, string computerId)
        {
            return ApplicationPermissionTypeEnum.None;
        }
    }
}
