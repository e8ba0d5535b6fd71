/*
 * Header data that pairs a license code with a validation string.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.WebService.Header
{
    public class GetModuleTypeVO
    {
        public string LicenseCode;
        public string Validation;
    }
}
