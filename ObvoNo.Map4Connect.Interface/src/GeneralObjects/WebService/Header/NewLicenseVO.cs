/*
 * Header data that pairs a license value with a validation string.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.WebService.Header
{
    public class NewLicenseVO
    {
        public string LicenseValue;
        public string Validation;
    }
}
