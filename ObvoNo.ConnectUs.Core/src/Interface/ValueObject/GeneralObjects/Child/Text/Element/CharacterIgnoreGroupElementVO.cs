using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Text.Element
{
    /// <summary>
    /// Grupo utilizado para realizar a busca na linha correta do arquivo, o CharacterIgnoreGroupElementVO é utilizado para realizar
    /// ignorar os caracteres
    /// 1. do inicio da linha no final procurar os numero de elementos da line
    /// 2. atualmente o parse deve ser o primeiro elemento dentro do CharacterIgnoreGroupElementVO, e deve ser setado a propriedade
    /// CharacterInMapping como # deste modo o processador vai ler o texto na qual está a propriedade que diz os numeros de caracteres a
    /// serem ignorados, esta propriedade deve ser dinamica, pois pode ser difenrete em cada parse processado
    /// 
    /// Esta propriedade não pode ser nulo ou vazia e deve ter no minimo 1
    /// </summary>
    public class CharacterIgnoreGroupElementVO : ValuedElementVO, IParent
    {
        // Variaveis específicas
        /// <summary>
        /// Filhos de um parent
        /// </summary>
        [XmlArray("Elements")]
        [XmlArrayItem("Element")]
        public ElementVO[] Elements;

        /// <summary>
        /// Valor inicial para numeros que devem ser ignorados
        /// </summary>
        [XmlElement("NumbersCharactersToIgnore")]
        public int NumbersCharactersToIgnore;

        /// <summary>
        /// Parametro da busca que deve ser ignorado do arquivo
        /// </summary>
        [XmlElement("CharacterInMapping")]
        public string CharacterInMapping;

        /// <summary>
        /// Conta os valores encontrados de CharacterIgnoreGroupElementVO, este valor deve ser zerado antes do parser
        /// </summary>
        [XmlIgnore]
        public int CountOfFoundValue;

        /// <summary>
        /// Construtor base
        /// </summary>
        public CharacterIgnoreGroupElementVO() : base(ElementTypeEnum.CharacterIgnoreGroup)
        {
            // Empty array so the recursive searches and Clear can loop over it without a null
            // check. The number of characters to ignore starts at 0, and the mapping marker
            // defaults to "#".
            Elements = new ElementVO[0];
            NumbersCharactersToIgnore = 0;
            CharacterInMapping = "#";
        }

        // IParent Methods
        /// <summary>
        /// Retorna todos os filhos da estrutura atual
        /// </summary>
        /// <returns> array de filho </returns>
        public ElementVO[] GetChildren() => Elements;


        /// <summary>
        /// Remove o filho da estrutura atual
        /// </summary>
        /// <param name="child">filho a ser removido</param>
        public void RemoveChild(ElementVO child) => child.Remove(this);
        
        /// <summary>
        /// Fields first, as in LineElementVO. With 0 fields, any non-field child goes to index 0 or
        /// later, and a field always goes to 0.
        /// </summary>
        public int InsertChild(ElementVO element, int index)
        {
            var countFields = Elements.Count(x => x.Type == ElementTypeEnum.Field);
            if (element.Type == ElementTypeEnum.Field)
                index = index > countFields ? countFields : index;
            else
                index = index < countFields ? countFields : index;

            element.Insert(index, this);

            return index;
        }


        // METHODS


        public override ElementVO GetElementByGuid(string guid)
        {
            // Searches this element, then the children depth first. The first hit wins.
            var resultElement = base.GetElementByGuid(guid);
            if (resultElement != null)
                return resultElement;

            for (int i = 0; i < Elements.Length; i++)
            {
                resultElement = Elements[i].GetElementByGuid(guid);
                if (resultElement != null)
                    break;
            }
            return resultElement;
        }

        public override ElementVO GetElementByFullXPath(string fullPath)
        {
            var resultElement = base.GetElementByFullXPath(fullPath);
            if (resultElement != null)
                return resultElement;

            for (var i = 0; i < Elements.Length; i++)
            {
                resultElement = Elements[i].GetElementByFullXPath(fullPath);
                if (resultElement != null)
                    break;
            }
            return resultElement;
        }

        public override void Clear()
        {
            // Clears the element itself and then every child. CountOfFoundValue is not reset here.
            base.Clear();
            for (int i = 0; i < Elements.Length; i++)
                Elements[i].Clear();
        }

        public override ElementVO DataCopy()
        {
            // Children are deep-copied. A null Elements is kept as null.
            var tagVo = (CharacterIgnoreGroupElementVO)base.DataCopy();
            tagVo.Elements = tagVo.Elements?.Select(x => x.DataCopy()).ToArray();
            return tagVo;
        }

        /// <summary>
        /// Left out of the displayed path.
        /// </summary>
        public override bool ShowPath() => false;
    }
}
