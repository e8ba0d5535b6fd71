using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Layout
{
    /// <summary>
    /// Elemento de comandos.
    /// </summary>
    public class CommandListElementVO : ElementVO
    {
        /// <summary>
        /// Comando.
        /// </summary>
        [XmlElement("Command")]
        public List<CommandItemElementVO> Commands;

        /// <summary>
        /// Inicia uma nova instância da classe <see cref="CommandListElementVO" />
        /// </summary>
        public CommandListElementVO()
            : base(ElementTypeEnum.CommandList)
        {
            // Starts empty so the layout can mirror the list into Elements without a null check.
            Commands = new List<CommandItemElementVO>();
        }
    }
}
