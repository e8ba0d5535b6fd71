/*
 * Header data that pairs a computer id with a validation string.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.WebService.Header
{
    public class VerifyHasPermissionsVO
    {
        public string ComputerId;
        public string Validation;
    }
}
