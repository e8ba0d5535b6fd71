/*
 * Collects the messages of one transformation in a TransformationResultVO owned by the helper.
 * Error and success writes append to its message list, and SetResultMessages replaces that list.
 * GetTransformationResultMessages returns the live list by reference, so later writes show up in
 * what callers already hold.
 */
namespace ObvoNo.Map4Connect.Interface.Class
{
    using System;
    using System.Collections.Generic;
    using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others;

    public class ResultMessageHelper
    {
        private readonly TransformationResultVO _transformationResult;

        public ResultMessageHelper()
        {
            _transformationResult = new TransformationResultVO();
        }

        /// <summary>
        /// GetTransformationResultMessage
        /// </summary>
        /// <returns></returns>
        public List<TransformationResultMessageVO> GetTransformationResultMessages()
        {
            return _transformationResult.TransformationResultMessages;
        }

        /// <summary>
        /// SetTransformationResultMessages
        /// </summary>
        /// <param name="parserResultMessages"></param>
        public void SetResultMessages(List<TransformationResultMessageVO> parserResultMessages)
        {
            // The list is kept by reference, not copied, so the helper and the caller then add to
            // the same list.
            _transformationResult.TransformationResultMessages = parserResultMessages;
        }

        /// <summary>
        /// Write Error Message
        /// </summary>
        /// <param name="validationKindError"></param>
        /// <param name="message"></param>
        /// <param name="parameters"></param>
        public void WriteErrorMessage(ValidationKindErrorEnum validationKindError, string message, params object[] parameters)
        {
            try
            {
                // message is a composite format string; for example, "Field '{0}'" with "X"
                // becomes "Field 'X'".
                _transformationResult.TransformationResultMessages.Add(new TransformationResultMessageVO
                {
                    Message = String.Format(message, parameters),
                    TransformationResultType = TransformationResultTypeEnum.Error,
                    ValidationKindError = validationKindError
                });
            }
            catch (Exception)
            {
                // If formatting fails, such as {1} with only one argument, the raw message is
                // stored unformatted and ValidationKindError is left unset.
                _transformationResult.TransformationResultMessages.Add(new TransformationResultMessageVO
                {
                    Message = message,
                    TransformationResultType = TransformationResultTypeEnum.Error
                });
            }
        }

        /// <summary>
        /// Write Success message
        /// </summary>
        /// <param name="message"></param>
        /// <param name="parameters"></param>
        public void WriteSuccessMessage(string message, params object[] parameters)
        {
            // Success messages always carry ValidationKindErrorEnum.None; there is no fallback
            // here, so a format error reaches the caller.
            _transformationResult.TransformationResultMessages.Add(new TransformationResultMessageVO
            {
                Message = String.Format(message, parameters),
                TransformationResultType = TransformationResultTypeEnum.Success,
                ValidationKindError = ValidationKindErrorEnum.None
            });
        }
    }
}
