/*
 * Header data with a license code, a validation string, a numeric type code, a connector Guid and
 * a computer id.
 */
using System;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.WebService.Header
{
    public class LicenseStatusVO
    {
        public string LicenseCode;
        public string Validation;
        public long TypeCode;
        public Guid MapConnectorIdentifier;
        public string ComputerId;
    }
}
