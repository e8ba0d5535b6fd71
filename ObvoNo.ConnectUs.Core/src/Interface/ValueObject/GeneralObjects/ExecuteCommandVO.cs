using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects
{
    /// <summary>
    /// SQL command of a database input layout that runs before or after its command list, with its
    /// parameters.
    /// </summary>
    public abstract class ExecuteCommandVO : ElementVO
    {
        [XmlElement("CommandText")]
        public string CommandText;

        [XmlElement("Parameter")]
        public List<ParameterElementVO> Parameters;

        protected ExecuteCommandVO(ElementTypeEnum elementType)
            : base(elementType)
        {
            Parameters = new List<ParameterElementVO>();
        }

        public override void Clear()
        {
            base.Clear();
            Parameters.ForEach(x => x.Clear());
        }
    }

    /// <summary>
    /// Command run before the command list of a database input layout.
    /// </summary>
    public class PreExecuteCommandVO : ExecuteCommandVO
    {
        public PreExecuteCommandVO()
            : base(ElementTypeEnum.PreExecutionCommand)
        {
        }
    }

    /// <summary>
    /// Command run after the command list of a database input layout.
    /// </summary>
    public class PosExecuteCommandVO : ExecuteCommandVO
    {
        public PosExecuteCommandVO()
            : base(ElementTypeEnum.PosExecutionCommand)
        {
        }
    }

    /// <summary>
    /// SQL command of a database output layout that runs before or after its queries.
    /// </summary>
    public class CommandExecutionVO : ElementVO
    {
        [XmlElement("CommandText")]
        public string CommandText;

        public CommandExecutionVO()
            : base(ElementTypeEnum.CommandExecution)
        {
        }
    }
}
