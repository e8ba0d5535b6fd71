/*
 * Wraps a list of transformation messages; the constructor makes it empty rather than null, so
 * callers can add to it at once.
 */
using System.Collections.Generic;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others
{
    public class TransformationResultVO
    {
        public List<TransformationResultMessageVO> TransformationResultMessages;

        public TransformationResultVO()
        {
            TransformationResultMessages = new List<TransformationResultMessageVO>();
        }
    }
}
