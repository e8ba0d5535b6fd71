using System.Linq;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Layout
{
    /// <summary>
    /// Tipos de comandos que será executado.
    /// </summary>
    public class SmartDbInputLayoutVO : SmartDbLayoutVO<PreExecuteCommandVO, PosExecuteCommandVO>
    {
        #region Variáveis de instância.

        /// <summary>
        /// Caractere de decimal.
        /// </summary>
        [XmlElement("DecimalCharacter")]
        public char DecimalCharacter;

        /// <summary>
        /// When set, this list is the source of the base Elements array.
        /// </summary>
        private CommandListElementVO _commandList;

        /// <summary>
        /// Tipo de layout de entrada.
        /// </summary>
        [XmlIgnore]
        public LayoutTypeEnum InputLayoutType;

        #endregion

        #region Construtores.

        /// <summary>
        /// Inicia uma nova instância da classe <see cref="SmartDbInputLayoutVO" />
        /// </summary>
        public SmartDbInputLayoutVO()
            : base(LayoutTypeEnum.SmartDbInput)
        {
        }

        #endregion

        #region Métodos de leitura.

        /// <summary>
        /// Lista de comandos customizados.
        /// </summary>
        [XmlElement("CommandList")]
        public CommandListElementVO CommandList
        {
            // Elements is replaced by an array snapshot of the commands. Commands added to the
            // list later do not appear in Elements until the list is assigned again.
            get
            {
                return _commandList;
            }

            set
            {
                _commandList = value;
                // A null list or null Commands sets Elements to null.
                base.Elements = _commandList?.Commands?.ToArray();
            }
        }

        /// <summary>
        /// Elementos filhos do layout (array necessário para manter compatibilidade com versões antigas).
        /// </summary>
        [XmlArray("Elements")]
        [XmlArrayItem("Element")]
        public override ElementVO[] Elements
        {
            get
            {
                return base.Elements;
            }

            // While no command list is present, Elements behaves as a plain property. When one is
            // present, an incoming value is stored and the command list is kept.
            set
            {
                if (_commandList == null)
                {
                    base.Elements = value;
                    return;
                }

                // The command list is kept, so CommandList still returns its commands.
                base.Elements = value;
            }
        }

        #endregion

        #region Métodos.
        /// <summary>
        /// Limpa.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            // The commands are cleared in addition to the base elements, because they are also
            // held in the command list.
            CommandList?.Commands?.ForEach(x => x.Clear());
        }
        #endregion
    }
}
