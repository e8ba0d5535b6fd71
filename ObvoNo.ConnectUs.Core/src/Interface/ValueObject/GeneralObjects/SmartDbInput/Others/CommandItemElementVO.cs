using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.API;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.ConnectUs.Core.Interface.Interface;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others
{
    /// <summary>
    /// VO do elemento de comando.
    /// </summary>
    public class CommandItemElementVO : ElementVO, IAddElement
    {
        #region Variáveis de instância.

        /// <summary>
        /// Variável Global.
        /// </summary>
        [XmlAttribute("VariableName")]
        public string GlobalVariableName;

        /// <summary>
        /// Se executa em lote.
        /// </summary>
        [XmlAttribute("Batch")]
        public bool Batch;

        /// <summary>
        /// Comando.
        /// </summary>
        [XmlElement("SqlCommand")]
        public string SqlCommand;

        /// <summary>
        /// Parâmetros.
        /// </summary>
        [XmlElement("Parameters")]
        public ParametersVO Parameters;

        /// <summary>
        /// Itens de comandos.
        /// </summary>
        [XmlArray("Commands"), XmlArrayItem("Command")]
        public List<CommandItemElementVO> CommandItens;

        #endregion

        #region Variáveis de instância não serializadas.

        /// <summary>
        /// Parâmetros.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, ParameterDBVO> CommandParameters;

        /// <summary>
        /// Vetor com os elementos que possuem algum vinculo dos parâmetros do comando.
        /// </summary>
        [XmlIgnore]
        public ElementXPathValueBasicVO[] ElementXPathValueBasics;

        /// <summary>
        /// Número do nó corrente.
        /// </summary>
        [XmlIgnore]
        public int CurrentNodeNumber;

        /// <summary>
        /// VO pai de comando.
        /// </summary>
        [XmlIgnore]
        public CommandItemElementVO ParentCommandItemElement;

        #endregion

        #region Construtores.

        /// <summary>
        /// Inicia uma nova instância da classe <see cref="CommandItemElementVO" />
        /// </summary>
        public CommandItemElementVO()
            : base(ElementTypeEnum.CommandItem)
        {
            // Both are created here so Clear, AddElement and RemoveElement can reach the lists
            // without null checks, unless they are later replaced by null.
            Parameters = new ParametersVO();
            CommandItens = new List<CommandItemElementVO>();
        }

        #endregion

        #region Métodos de leitura.

        /// <summary>
        /// Se o VO de comando possui variável global.
        /// </summary>
        [XmlIgnore]
        public bool HasGlobalVariable
        {
            // True only when the name has at least one non-whitespace character, so a name of only
            // spaces counts as no variable.
            get
            {
                return !string.IsNullOrWhiteSpace(GlobalVariableName);
            }
        }

        #endregion

        #region Métodos.

        /// <summary>
        /// Limpa.
        /// </summary>
        public override void Clear()
        {
            // Base clear drops the cached link, rule and node set first, then each nested command
            // and parameter drops its own, so the whole tree is released.
            base.Clear();
            CommandItens.ForEach(x => x.Clear());
            Parameters.Parameters.ForEach(x => x.Clear());
        }

        /// <summary>
        /// Insere Parametros ou comandos filhos.
        /// </summary>
        /// <typeparam name="T">VO de Elemento.</typeparam>
        /// <param name="element">Elemento.</param>
        /// <param name="index">Indice adicionado.</param>
        /// <returns>Indice adicionado.</returns>
        public int AddElement<T>(T element, int index) where T : ElementVO
        {
            // A parameters block is not added as a child: only its list is adopted, and the index
            // comes back unchanged.
            if (element.Type == ElementTypeEnum.Parameters)
            {
                // When the caller passes this same block, copying its list onto itself is skipped.
                if (Parameters != element)
                {
                    // The list instance is shared, not copied, so later changes through either
                    // block show in both.
                    Parameters.Parameters = (element as ParametersVO).Parameters;
                }

                return index;
            }

            // A child command already in the list is not inserted twice. Any other element type is
            // ignored but still gets the index back.
            if (element is CommandItemElementVO commandItemElementVo && !CommandItens.Contains(commandItemElementVo))
            {
                // List.Insert throws if index is negative or greater than the current count.
                CommandItens.Insert(index, commandItemElementVo);
            }

            return index;
        }

        /// <summary>
        /// Remove Parametros ou comandos filhos.
        /// </summary>
        /// <typeparam name="T">VO de Elemento.</typeparam>
        /// <param name="element">Elemento.</param>
        public void RemoveElement<T>(T element) where T : ElementVO
        {
            // Removing the parameters block empties its list but keeps the block itself, so
            // Parameters never becomes null here.
            if (element.Type == ElementTypeEnum.Parameters)
            {
                Parameters.Parameters.Clear();
                return;
            }

            // A SubCommands element stands for the whole child list, so every nested command goes
            // at once.
            if (element.Type == ElementTypeEnum.SubCommands)
            {
                CommandItens.Clear();
                return;
            }

            // A non-command element casts to null, and removing null from the list finds nothing
            // and does nothing.
            CommandItens.Remove(element as CommandItemElementVO);
        }

        #endregion
    }
}
