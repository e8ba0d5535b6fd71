using System.Collections.Generic;

namespace torrelio.MicroFlow.Model.Components
{
    /// <summary>
    /// Parametros de uma acao (uma linha de resultado de consulta ou os argumentos de uma
    /// chamada).
    /// </summary>
    public class ActionParams
    {
        public ActionParams()
        {
            Params = new List<ActionParam>();
        }

        public List<ActionParam> Params { get; set; }
    }

    public class ActionParam
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public ActionParamTypeEnum Type { get; set; }
    }

    public class ListActionParams
    {
        public ListActionParams()
        {
            ListParams = new List<ActionParams>();
        }

        public List<ActionParams> ListParams { get; set; }
    }

    public enum ActionParamTypeEnum
    {
        type_string,
        type_xml,
        type_byte,
        type_int,
        type_long
    }
}
