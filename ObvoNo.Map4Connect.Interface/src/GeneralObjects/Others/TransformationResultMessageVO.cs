/*
 * Holds one transformation message with its result type, batch item number and validation error
 * kind.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others
{
    public class TransformationResultMessageVO
    {
        public string Message;
        public TransformationResultTypeEnum TransformationResultType;
        public int BatchItemNumber;
        public ValidationKindErrorEnum ValidationKindError;

        public TransformationResultMessageVO()
        {
            // Defaults to -1 rather than 0, so an unset value stays distinct from item 0.
            BatchItemNumber = -1;
            ValidationKindError = ValidationKindErrorEnum.None;
        }
    }
}
