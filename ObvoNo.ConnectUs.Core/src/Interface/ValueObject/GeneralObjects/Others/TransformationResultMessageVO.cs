/*
 * One message from a transformation with its result type; the validation error kind starts as
 * None, so messages that are not validation errors need not set it.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Others
{
    public class TransformationResultMessageVO
    {
        public string Message;

        public TransformationResultTypeEnum TransformationResultType;

        public ValidationKindErrorEnum ValidationKindError;

        public TransformationResultMessageVO()
        {
            ValidationKindError = ValidationKindErrorEnum.None;
        }
    }
}
