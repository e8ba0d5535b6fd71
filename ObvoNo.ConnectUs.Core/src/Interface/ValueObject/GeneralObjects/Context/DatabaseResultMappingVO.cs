/*
 * Two mapping result holders that both implement IMappingResult. Each starts with
 * ProcessMapperResult set to Success and an empty ResultMessageHelper, so a caller must change the
 * result explicitly to report failure. Neither keeps the input text, and both return null from
 * InputDocument. The SmartDb variant also carries the transformed document, the input and target
 * layouts and the values extracted by the target parser.
 */
using ObvoNo.ConnectUs.Core.Interface.Class;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context
{
    public class DatabaseResultMappingVO : IMappingResult
    {
        public ResultMessageHelper ResultMessage;
        public ProcessMapperResultEnum ProcessMapperResult;

        #region Funcoes da interface IMappingResult

        public DatabaseResultMappingVO()
        {
            this.ProcessMapperResult = ProcessMapperResultEnum.Success;
            this.ResultMessage = new ResultMessageHelper();
        }

        public string InputDocument()
        {
            // No input document is stored in this type, so the interface call always gets null.
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Contém os resultados de um mapeamento
    /// </summary>
    public class SmartDbOutputResultMappingVO : IMappingResult
    {
        public string TransformedDocument;
        public ResultMessageHelper ResultMessage;
        public LayoutVO InputLayout;
        public LayoutVO TargetLayout;
        public System.Collections.Generic.Dictionary<string, object> TargetParserExtractedValues;
        public ProcessMapperResultEnum ProcessMapperResult;

        public SmartDbOutputResultMappingVO()
        {
            // Created empty so that target values can be added without a null check.
            this.TargetParserExtractedValues = new System.Collections.Generic.Dictionary<string, object>();
            this.ProcessMapperResult = ProcessMapperResultEnum.Success;
            this.ResultMessage = new ResultMessageHelper();
        }

        public string InputDocument()
        {
            return null;
        }
    }
}
