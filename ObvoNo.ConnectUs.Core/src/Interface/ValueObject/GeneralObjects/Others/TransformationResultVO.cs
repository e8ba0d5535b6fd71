/*
 * Collects the messages of one transformation in a list that starts empty, so callers can add to
 * it at once.
 */
using System.Collections.Generic;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Others
{
    public class TransformationResultVO
    {
        public List<TransformationResultMessageVO> TransformationResultMessages;

        public TransformationResultVO()
        {
            this.TransformationResultMessages = new List<TransformationResultMessageVO>();
        }
    }
}
