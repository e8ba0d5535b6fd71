using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.ConnectUs.Core.Interface.Interface;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others
{
    /// <summary>
    /// VO de elemento de parametros.
    /// </summary>
    public class ParametersVO : ElementVO, IAddElement
    {
        #region Variáveis de instância.

        /// <summary>
        /// Parâmetros de entrada.
        /// </summary>
        [XmlElement("Parameter")]
        public List<ParameterElementVO> Parameters;

        #endregion

        #region Construtores.

        /// <summary>
        /// Inicia uma nova instância da classe <see cref="ParametersVO" />
        /// </summary>
        public ParametersVO()
            : base(ElementTypeEnum.Parameters)
        {
            // The display name is fixed by the constructor, and the list starts empty so callers
            // can insert at index 0.
            Parameters = new List<ParameterElementVO>();
            Name = "Parâmetros";
        }

        #endregion

        #region Métodos.

        /// <summary>
        /// Adiciona um elemento filho na hierarquia.
        /// </summary>
        /// <typeparam name="T">Vo do elemento filho.</typeparam>
        /// <param name="element">Elemento ao incluir, poderá substituir o elemento original caso já tenho sido criado.</param>
        /// <param name="index">Posição ao qual o elemento será inserido.</param>
        /// <returns>A posição que o elemento foi inserido.</returns>
        public int AddElement<T>(T element, int index) where T : ElementVO
        {
            // Duplicate references are skipped. Elements of other types are ignored, and the index
            // is returned either way.
            if (element is ParameterElementVO parameterElementVo && !Parameters.Contains(parameterElementVo))
            {
                // An index greater than Count throws ArgumentOutOfRangeException.
                Parameters.Insert(index, parameterElementVo);
            }

            return index;
        }

        /// <summary>
        /// Remove o elemento corrent da hierarquia de elementos.
        /// </summary>
        public void RemoveElement<T>(T element) where T : ElementVO
        {
            // A non-parameter element casts to null, so nothing is removed.
            Parameters.Remove(element as ParameterElementVO);
        }

        #endregion
    }
}
