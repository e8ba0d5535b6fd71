using System;
using System.Linq;
using System.Xml.Serialization;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    /// <summary>
    /// Classe que representa valor de um mapeamento.
    /// </summary>
    /// <typeparam name="T">Class de dominio.</typeparam>
    public class CheckoutItemVO<T> : CheckoutItemVO where T : class
    {
        #region Variáveis de instância.

        /// <summary>
        /// Objeto de dominio.
        /// </summary>
        private T _element;

        /// <summary>
        /// Representação de objeto de dominio, formato XML.
        /// </summary>
        private string _content;

        /// <summary>
        /// Objeto para lock de threads.
        /// </summary>
        private object _lock = new object();

        #endregion

        #region Construtores.

        /// <summary>
        /// Inicia nova instância da classe "CheckoutItemVO".
        /// </summary>
        public CheckoutItemVO()
        {
            // Null here makes the first Element read decode _content lazily.
            _element = null;
        }

        #endregion

        #region Propriedades de leitura.

        /// <summary>
        /// Objeto de dominio.
        /// Recupera o objeto de dominio da propriedade _content caso ela contenha informação. 
        /// </summary>
        [XmlIgnore]
        public T Element
        {
            get
            {
                // The lock makes the lazy decode happen only once when several threads read at the
                // same time. The setter and Content do not take this lock.
                lock (_lock)
                {
                    // Nothing is decoded while an element is already present or the content is
                    // empty.
                    if (_element == null && !string.IsNullOrEmpty(_content))
                    {
                        try
                        {
                            // Content starting with '<' is treated as plain XML. Anything else is
                            // decrypted first.
                            string xml = _content[0] == '<' ? _content : ObvoNo.ConnectUs.Core.Helper.General.UtilHelper.DecryptValue(_content);

                            //Deserializa o xml para o objeto de dominio..
                            _element = XmlDeserialize(xml);
                        }
                        catch (Exception ex)
                        {
                            // A failed decode is logged and not rethrown, so Element returns null
                            // and the next read tries again.
                            ObvoNo.ConnectUs.Core.Helper.General.EventLogger.DefaultInstance.Error(
                                $"Falha na desserialização do Elemento. {ex.GetMessageComplete()}{Environment.NewLine}{ex.StackTrace}");
                        }
                    }
                }
                return _element;
            }

            set
            {
                _element = value;
            }
        }

        /// <summary>
        /// Representação de objeto de dominio, formato XML.
        /// Serializa o objeto de dominio caso ele contenha alguma informação na propriedade _element.
        /// Caso a propriedade _element seja nula retorna a informação da propriedade _content.
        /// </summary>
        [XmlElement("ValueContent")]
        public override string Content
        {
            get
            {
                try
                {
                    // With no element, stored plain XML is returned in encrypted form, so the
                    // serialized output is always the encrypted form. Encrypted or empty content
                    // passes through as it is.
                    if (_element == null)
                    {
                        if (_content?.Length > 0 && _content[0] == '<')
                        {
                            return ObvoNo.ConnectUs.Core.Helper.General.UtilHelper.EncryptValue(_content);
                        }
                        return _content;
                    }

                    // Serializa objeto de dominio para xml e codifica.
                    string xml = ObvoNo.ConnectUs.Core.Helper.General.SerializerHelper.Instance.XmlSerialize<T>(_element);

                    // The encrypted result replaces _content, so every read reserializes the
                    // current element and refreshes the cache.
                    _content = ObvoNo.ConnectUs.Core.Helper.General.UtilHelper.EncryptValue(xml);
                }
                catch (Exception ex)
                {
                    ObvoNo.ConnectUs.Core.Helper.General.EventLogger.DefaultInstance.Error(
                        $"Falha na desserialização do conteudo de um Elemento. {ex.GetMessageComplete()}{Environment.NewLine}{ex.StackTrace}");
                    // Rethrown so that serialization of the owning object fails instead of saving
                    // empty content.
                    throw;
                }

                return _content;
            }

            set
            {
                _content = value;
                _element = null;
            }
        }

        #endregion

        #region Métodos.

        /// <summary>
        /// Transforma a representação de objeto de dominio, formato XML em um objeto de dominio.
        /// </summary>
        /// <param name="xml">Xml com a definição de  dominio.</param>
        protected virtual T XmlDeserialize(string xml)
        {
            // Virtual so a derived type can supply its own deserialization.
            return ObvoNo.ConnectUs.Core.Helper.General.SerializerHelper.Instance.XmlDeserialize<T>(xml);
        }

        #endregion
    }

    /// <summary>
    /// Classe que representa valor de um mapeamento.
    /// </summary>
    public abstract class CheckoutItemVO : ObjectWithProjectVO
    {
        #region Variáveis de Instancia

        /// <summary>
        /// Id.
        /// </summary>
        [XmlElement("Id")]
        public int Id;

        /// <summary>
        /// Nome.
        /// </summary>
        [XmlElement("Name")]
        public string Name;

        /// <summary>
        /// Descrição do nó.
        /// </summary>
        [XmlElement("Description")]
        public string Description;

        /// <summary>
        /// UserId do checout.
        /// </summary>
        [XmlElement("UserIdCheckout")]
        public long UserIdCheckout;

        /// <summary>
        /// Data da última atualização.
        /// </summary>
        [XmlElement("LastUpdateDate")]
        public DateTime LastUpdateDate;

        /// <summary>
        /// Esta é um idem de checkout.
        /// </summary>
        [XmlIgnore]
        public bool IsCheckoutItem;

        /// <summary>
        /// Valor do conteúdo.
        /// </summary>
        [XmlElement("ValueContent")]
        public virtual string Content { get; set; }

        #endregion

        #region Construtores.

        /// <summary>
        /// Inicia uma nova instância da classe <see cref="CheckoutItemVO" />
        /// </summary>
        protected CheckoutItemVO()
        {
        }

        #endregion
    }
}
