/*
 * Parser context for the output side, which adds only the produced document to the base context.
 */
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context
{
    public class OutputContextParserVO : BaseContextParserVO
    {
        public string Document;

        public OutputContextParserVO(LayoutVO layout)
            : base(layout)
        {

        }
    }
}
