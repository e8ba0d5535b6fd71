/*
 * Outcome of one mapping run: the input and transformed documents, the mapper used, a status
 * value, source and target layout results, and two message helpers.
 */
using ObvoNo.Map4Connect.Interface.Class;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.API
{
    public class MapperResultBasicVO
    {
        public string TransformedDocument;
        public string InputDocument;
        public MapperVO CurrentMapper;
        public ProcessMapperResultEnum ProcessMapperResult;
        public LayoutVO SourceLayoutResult;
        public LayoutVO TargetLayoutResult;
        public ResultMessageHelper ResultMessage;
        public ResultMessageHelper AlertMessage;

        /// <summary>
        /// Creates both layout results and both message helpers up front so callers can fill them
        /// without null checks. Both documents and CurrentMapper start null.
        /// </summary>
        public MapperResultBasicVO()
        {
            SourceLayoutResult = new LayoutVO();
            TargetLayoutResult = new LayoutVO();
            ResultMessage = new ResultMessageHelper();
            AlertMessage = new ResultMessageHelper();
        }
    }
}
