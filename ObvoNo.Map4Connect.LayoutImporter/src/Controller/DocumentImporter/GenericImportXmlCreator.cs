using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Document.Parent;

namespace ObvoNo.Map4Connect.LayoutImporter.Controller.DocumentImporter
{
    /// <summary>
    /// Classe responsável por gerar uma estrutura de XML Generico a partir de um arquivo XML ou de texto delimitado
    /// </summary>
    public class GenericImportXmlCreator
    {
        #region [ Declarations ]

        /// <summary>
        /// Propriedade que representa o objeto principal, no qual será captura todos as tags, atributos, tipos, valores
        /// </summary>
        private GenericImportVO _genericImport;

        /// <summary>
        /// Propriedade que representa o último elemento que foi processado
        /// </summary>
        private GenericElementVO _lastElement;

        /// <summary>
        /// Propriedade que representar o elemento atual que é dono ou o pai de todo e qualquer outro elemento que será processado.
        /// </summary>
        private GenericElementVO _currentElement;

        /// <summary>
        /// Prpriedade que represanta um GroupTag do XML, pode ser dono de Attribute, Tag ou até de GroupTag
        /// </summary>
        private GenericElementVO _parentGroupTagElement;
        #endregion

        /// <summary>
        /// Construtor da sobrecarga padrão da classe GenericImportXmlCreator
        /// </summary>
        public GenericImportXmlCreator()
        {
            _genericImport = new GenericImportVO();
        }

        /// <summary>
        /// Método responsável por ler o arquivo XML no caminho descrito para processar os atributos, tags e valores.
        /// </summary>
        /// <param name="configurationImporter">Objeto de configuração que contém o caminho do arquivo XML</param>
        /// <returns>Retorna o objeto genericImport populado com os atributos, tags e valores.</returns>
        public GenericImportVO ProcessFromFile(ConfigurationImporterVO configurationImporter)
        {
            try
            {
                // The caller's configuration object is overwritten with the file contents, which
                // File.ReadAllText decodes with its default encoding detection.
                configurationImporter.DocumentContent = File.ReadAllText(configurationImporter.FilePath);
                return DocumentImporter(configurationImporter);
            }
            catch(Exception exception)
            {
                // Any failure while reading or importing ends here, and the method then returns
                // null.
                var message = string.Format("Ocorreu um erro durante a importação do documento. Mensagem: '{0}'", exception.Message);
            }

            return null;
        }

        /// <summary>
        /// Método responsável por ler o arquivo XML no caminho descrito para processar os atributos, tags e valores.
        /// </summary>
        /// <param name="configurationImporter">Objeto de configuração que contém o caminho do arquivo XML e o conteudo do arquivo</param>
        /// <returns>Retorna o objeto genericImport populado com os atributos, tags e valores.</returns>
        public GenericImportVO ProcessFromDocument(ConfigurationImporterVO configurationImporter)
        {
            try
            {
                return DocumentImporter(configurationImporter);
            }
            catch (Exception exception)
            {
                // Any failure while importing ends here, and the method then returns null.
                var message = string.Format("Ocorreu um erro durante a importação do documento. Mensagem: '{0}'", exception.Message);
            }

            return null;
        }

        private GenericImportVO DocumentImporter(ConfigurationImporterVO configurationImporter)
        {
            //caso seja xml
            if(configurationImporter.TypeDocument == TypeDocumentEnum.Xml)
            {
                ProcessXmlDocument(configurationImporter.DocumentContent);
            }
            //caso não seja, processa como texto delimitado
            else
            {
                ProcessTextDelimitedDocument(configurationImporter);
            }

            // Only the XML walking state is cleared. The built result stays and is returned, and
            // each import starts by replacing _genericImport.
            DisposeXmlObjects();
            return _genericImport;
        }

        /// <summary>
        /// Método responsável por ler o documento XML para processar os atributos, tags e valores.
        /// </summary>
        /// <param name="document">String contendo todo o corpo do documento (arquivo).</param>
        private void ProcessXmlDocument(string document)
        {
            //limpa as proprieades de persistência, isso para caso o importador seja liberado sem limpar a memória.
            _genericImport = new GenericImportVO();
            _parentGroupTagElement = null;
            _lastElement = null;
            _currentElement = null;

            // DTDs are ignored and no resolver is set, so no external entity or schema is fetched.
            // Ignoring whitespace keeps formatting text from becoming a tag's FirstNode.
            var settings = new XmlReaderSettings
                               {
                                   DtdProcessing = DtdProcessing.Ignore,
                                   XmlResolver = null,
                                   IgnoreWhitespace = true
                               };

            //utilizado para passar por todas as tags e populá-las
            var xml = XDocument.Load(XmlReader.Create(new StringReader(document), settings)).Elements();

            //executa o método recursivo para população de objeto
            XmlReaderProcess(xml.First());
        }

        /// <summary>
        /// Método recursivo responsável por ler todos os atributos, tags e valores.
        /// </summary>
        /// <param name="xElement">Elemento XML que estar sendo lido e investigado</param>
        private void XmlReaderProcess(XElement xElement)
        {
            var currentXPath = GetCurrentXPath(xElement);

            // The occurrence number comes from the last "[n]" anywhere in the path, not only in
            // the last segment. For "a|b[2]|c" this gives xpath "a|b" and value 2. The element
            // found for "a|b" therefore ends up holding the highest index seen among its later
            // siblings.
            var indexValue = currentXPath.LastIndexOf("[", StringComparison.Ordinal);
            //caso exista
            if(indexValue > -1)
            {
                var xpath = currentXPath.Remove(indexValue);

                var indexEnd = currentXPath.LastIndexOf("]", StringComparison.Ordinal);
                var value = Convert.ToInt32(currentXPath.Substring(indexValue + 1, indexEnd - indexValue - 1));

                // The search runs depth first over the whole tree built so far, and the first path
                // match wins. If nothing matches yet, the occurrence number is not recorded.
                var elementFound = GetCurrentGenericElement(_genericImport.GenericElements, xpath);
                //caso encontre
                if (elementFound != null)
                {
                    elementFound.OccurrenceNumber = value;
                }
            }

            //caso o xElement seja um grupo de tags
            if (xElement.HasElements)
            {
                //verifica se este é o primeiro grupo de tag
                if (_parentGroupTagElement == null)
                {
                    AddRootGroupTag(xElement, currentXPath);
                }
                //caso não seja o primeiro
                else
                {
                    AddGroupTag(xElement, currentXPath);
                }

                VerifyAndProcessChildrenElements(xElement, currentXPath);
            }
            //caso seja uma tag simples
            else
            {
                AddTagInGroupTag(xElement, currentXPath);
            }
        }

        /// <summary>
        /// Método responsável por retornar o elemento que se encaixa no parâmetro através do xpath informado
        /// </summary>
        /// <param name="elements">Elementos</param>
        /// <param name="currentXPath">Xpath</param>
        /// <returns>Retorna o objeto elemento caso encontrado</returns>
        private GenericElementVO GetCurrentGenericElement(IEnumerable<GenericElementVO> elements, string currentXPath)
        {
            GenericElementVO elementResult = null;

            foreach (var element in elements)
            {
                //caso encontre
                if (element.XPathName == currentXPath)
                {
                    elementResult = element;

                    break;
                }

                //caso a tag de atributo for um grupo de tag
                if (element.Elements.Count > 0)
                {
                    //faz a recursividade para verificar e descobrir a tag que procuramos
                    elementResult = GetCurrentGenericElement(element.Elements, currentXPath);

                    //caso já tenha encontrado, não faz mais nada
                    if (elementResult != null)
                    {
                        break;
                    }
                }
            }

            return elementResult;
        }

        /// <summary>
        /// Método responsável por obter o XPath do elemento especificado no parâmetro do método.
        /// </summary>
        /// <param name="element">Elemento sendo processado</param>
        /// <returns>Retorna o XPath de todos os elementos percorridos até encontrar o que estar sendo processado no momento.</returns>
        /// <remarks>
        /// O retorno do método esta formatado utilizando PIPE para desmembrar.
        /// </remarks>
        private string GetCurrentXPath(XElement element)
        {
            // Each ancestor segment gets "[n]" only from its second same-named sibling on. For
            // <a><b/><b/></a> the second b gives "a|b[2]" and the first gives "a|b".
            return String.Join("|",
                               element
                                   .AncestorsAndSelf()
                                   .Reverse()
                                   .Select(
                                       e =>
                                       GetIndex(e) == 1
                                           ? e.Name.LocalName
                                           : new StringBuilder().AppendFormat("{0}[{1}]", e.Name.LocalName, GetIndex(e)).
                                                 ToString()));
        }

        /// <summary>
        /// Método utilizado para obter qual a ocorrência do elemento XML
        /// </summary>
        /// <param name="element">Element descrito atrávés de uma classe LINQ Xml</param>
        /// <returns>Retorna a quantidade de elemento achados até encontrar o que estar sendo procurado</returns>
        private int GetIndex(XElement element)
        {
            int index = 1;
            //caso seja raiz, retorna um
            if(element.Parent == null)
                return 1;

            // This counts the earlier siblings with the same local name, starting from 1, so the
            // result is that element's 1-based position among its namesakes.
            foreach (XElement childElement in element.Parent.Elements(element.Name))
            {
                if (childElement == element)
                    break;
                index++;
            }
            return index;
        }

        /// <summary>
        /// Método responsável por verificar e validar se a tag é um grupo e caso seja, ela deve ter mais de uma tag interna do mesmo nome. Caso contrário será considerado apenas
        /// uma tag.
        /// </summary>
        /// <param name="xElement">Elemento que esta sendo processado</param>
        /// <param name="currentXPath">XPath do elemento que estar sendo processado</param>
        private void VerifyAndProcessChildrenElements(XElement xElement, string currentXPath)
        {
            //caso aonde estamos tenha mais de um elemento
            if (xElement.Elements(xElement.Elements().First().Name.LocalName).Count() > 1)
            {
                //caso possua atributos
                if (xElement.Attributes().Any())
                {
                    AddAttributesInGroupTag(xElement, currentXPath);
                }


                foreach (var element in xElement.Elements())
                {
                    XmlReaderProcess(element);
                }
            }
            else
            {
                //caso possua atributos
                if (xElement.Attributes().Any())
                {
                    AddAttributesInGroupTag(xElement, currentXPath);
                }

                foreach (XElement element in xElement.Elements())
                {
                    XmlReaderProcess(element);
                }
            }
        }

        /// <summary>
        /// Método utilizado para verificar e encontrar o elemento dono pelo nome passado por parâmetro
        /// </summary>
        /// <param name="currentXPath">Nome do elemento que esta sendo processado.</param>
        private void VerifyRootGroupTag(string currentXPath)
        {
            //caso este seja o root GroupTag, insere o valor no grupo de tag principal
            if (ValidateXPath(_parentGroupTagElement, currentXPath))
            {
                _currentElement = _parentGroupTagElement;
            }
            //caso não seja
            else
            {
                // The loop does not stop at a match, so the last matching owner found in document
                // order becomes _currentElement. Matches inside nested groups override matches at
                // this level.
                foreach (var element in _parentGroupTagElement.Elements)
                {
                    //caso encontre qual é o seu dono ou pai, faz a inserção deste elemento
                    if (ValidateXPath(element, currentXPath))
                    {
                        _currentElement = element;
                    }

                    if (element.Type == GenericElementTypeEnum.GroupTag)
                    {
                        var currentElementResult = ReturnCurrentElement(element, currentXPath);
                        //caso tenha encontrado o elemento na recursividade, seta o valor
                        if (currentElementResult != null)
                        {
                            _currentElement = currentElementResult;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Método para validar o X Path
        /// </summary>
        /// <param name="currentElement">Elemento dono do Xpath que será processado</param>
        /// <param name="xpath">Xpath para validar</param>
        /// <returns>Retorna verdadeiro caso seja correto, caso contrario falso.</returns>
        private bool ValidateXPath(GenericElementVO currentElement, string xpath)
        {
            //caso o momento passado seja um grupo de Tag
            if (currentElement.Type == GenericElementTypeEnum.GroupTag)
            {
                // This reads _lastElement.Name, so _lastElement must already be set to the element
                // being placed. For xpath "a|b|c", with the last element named "c" and a group
                // whose path is "a|b", it returns true; so does "a|b|c[2]".
                var index = xpath.LastIndexOf('|');
                if ((xpath.Substring(index + 1).Split('[')[0] == _lastElement.Name && (xpath.Remove(index) == currentElement.XPathName)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Método responsável por retornar o elemento an tag que se encaixa com o xpath passado
        /// </summary>
        /// <param name="currentElement">Elemento que estar sendo processado</param>
        /// <param name="xpath">Elemento para ser comparado e encontrado</param>
        /// <returns>Retorna o elemento encontrado</returns>
        private GenericElementVO ReturnCurrentElement(GenericElementVO currentElement, string xpath, GenericElementVO parentElement = null)
        {
            // Like VerifyRootGroupTag, the deepest or last match in traversal order is returned.
            // If nothing matches, the passed-in parentElement is returned.
            foreach (var element in currentElement.Elements)
            {
                if (ValidateXPath(element, xpath))
                {
                    //inicia o objeto de elementos caso null
                    if (element.Elements == null)
                    {
                        element.Elements = new List<GenericElementVO>();
                    }
                    parentElement = element;
                }
 
                //caso possua filhos
                if (element.Elements != null && element.Elements.Count > 0)
                {
                    //faz a recursividade para verificar
                    var result = ReturnCurrentElement(element, xpath, parentElement);
                    //caso tenha atribuido um valor, seta para atribuir.
                    if (result != null)
                    {
                        parentElement = result;
                    }
                }
            }

            return parentElement;
        }

        /// <summary>
        /// Método responsável por percorrer todos os elementos buscando o elemento pai, após encontrar o elemento pai chama a recursividade novamente
        /// para encaixar o local correto, caso tenha encaixado, o gatilho que controla a entrada deste if é desativado para evitar a chamada da recursividade
        /// novamente.
        /// </summary>
        /// <param name="currentElement">Elemento que estar sendo processado</param>
        /// <param name="xpath">Xpath que estar sendo processado</param>
        /// <param name="isNotFoundElement">if que evita a recursividade indevida após ler todos os elementos</param>
        /// <param name="parentElement">Elemento para inserir o elemento que estar sendo processado caso encontre o elemento que se encaixa no xpath que estar sendo processado</param>
        /// <returns>Retorna se encontrou ou não o valor que procura valor de saida do if do método</returns>
        private bool ProcessRecursiveElement(GenericElementVO currentElement, string xpath, bool isNotFoundElement, GenericElementVO parentElement = null)
        {
            foreach (var element in currentElement.Elements)
            {
                //caso encontre a tag pai
                if (ValidateXPath(element, xpath))
                {
                    //inicia o objeto de elementos caso null
                    if(element.Elements == null)
                    {
                        element.Elements = new List<GenericElementVO>();
                    }
                    parentElement = element;
                    //seta falso para não processar mais nada
                    isNotFoundElement = false;
                }
                
                if (element.Elements != null && element.Elements.Count > 0)
                {
                    //faz a recursividade para verificar
                    isNotFoundElement = ProcessRecursiveElement(element, xpath, isNotFoundElement);
                }
            }

            // Each recursion level appends only the owner it matched itself, since parentElement
            // is not passed down.
            if (parentElement != null)
            {
                parentElement.Elements.Add(_lastElement);
            }

            return isNotFoundElement;
        }

        /// <summary>
        /// Método resposável por dispor todos as variáveis de controle utilizados no XML
        /// </summary>
        private void DisposeXmlObjects()
        {
            _lastElement = null;
            _currentElement = null;
            _parentGroupTagElement = null;
        }

        #region [ Methods to Generator GenericImportVO ]

        /// Métodos responsáveis por fazer a adição do elemento a partir o nome dele e a Tag que pode ser (RootGroup
        /// ou Tag), GroupTag, Tag ou Attribute

        /// <summary>
        /// Método responsável por adicionar a tag Root Group
        /// </summary>
        /// <param name="xElement">Elemento que esta sendo lido</param>
        /// <param name="currentXPath">Xpath atual que estar sendo processado</param>
        private void AddRootGroupTag(XElement xElement, string currentXPath)
        {
            //início responsável por inserir o elemento pai, chamado de root, ou seja, a tag principal do XML
            _parentGroupTagElement = PopulateGenericGroupTagElement(xElement, currentXPath);
            _genericImport.GenericElements.Add(_parentGroupTagElement);
            //seta para a interação o elemento atual, é possível chamar a variável de _currentGroupTagElement
            _currentElement = _parentGroupTagElement;
            //fim responsável por inserir o elemento pai
        }

        /// <summary>
        /// Método responsável por adicionar a Tag Group Tag no arquivo XML
        /// </summary>
        /// <param name="xElement">Elemento que esta sendo lido</param>
        /// <param name="currentXPath">Xpath atual que estar sendo processado</param>
        private void AddGroupTag(XElement xElement, string currentXPath)
        {
            _lastElement = PopulateGenericGroupTagElement(xElement, currentXPath);

            //caso o pai seja o mesmo, ou seja, esse conjunto de idenitificação
            if (_parentGroupTagElement.XPathName == currentXPath.Remove(currentXPath.LastIndexOf('|')))
            {
                _parentGroupTagElement.Elements.Add(_lastElement);
            }
            //caso o elemento pai não seja o mesmo
            else
            {
                //elemento para validar e inserir
                bool isNotFoundElement = true;
                GenericElementVO parentElement = null;

                foreach (var element in _parentGroupTagElement.Elements)
                {
                    //caso encontre qual é o seu dono ou pai, faz a inserção deste elemento
                    if (ValidateXPath(element, currentXPath))
                    {
                        parentElement = element;
                        isNotFoundElement = false;
                    }
               
                    //caso tenha elementos dentro deste
                    if (element.Type == GenericElementTypeEnum.GroupTag)
                    {
                        // The recursive call appends _lastElement itself to any nested owner it
                        // finds and reports back through the flag. parentElement here only covers
                        // direct children of the root group.
                        isNotFoundElement = ProcessRecursiveElement(element, currentXPath, isNotFoundElement);
                    }
                }

                //caso não tenha encontrado o dono ou perdeu alguma tag, insere no elemento atual último
                if (isNotFoundElement == true)
                {
                    _currentElement.Elements.Add(_lastElement);
                }
                else
                {
                    if (parentElement != null)
                    {
                        parentElement.Elements.Add(_lastElement);
                    }
                }
            }

            //seta a nova variável de last para a variável que controla o elemento atual
            _currentElement = _lastElement;
        }


        /// <summary>
        /// Método responsável por adicionar a Tag simples no arquivo XML
        /// </summary>
        /// <param name="xElement">Elemento que esta sendo lido</param>
        /// <param name="currentXPath">Xpath atual que estar sendo processado</param>
        private void AddTagInGroupTag(XElement xElement, string currentXPath)
        {
            var genericElement = PopulateGenericTagElement(xElement, currentXPath);

            // This must run before VerifyRootGroupTag, because ValidateXPath compares path
            // segments against _lastElement.Name.
            _lastElement = genericElement;
            VerifyRootGroupTag(currentXPath);
            // If no owner matched, _currentElement is left unchanged and the tag joins the most
            // recently current group.
            _currentElement.Elements.Add(genericElement);
            //marca o último para ser inserido o atributo neste objeto

            if (xElement.Attributes().Any())
            {
                AddAttributesInTag(xElement, genericElement, currentXPath);
            }
        }

        /// <summary>
        /// Método responsável por adicionar um atributo diretamente dentro do GroupTag
        /// </summary>
        /// <param name="xElement">Elemento que esta sendo lido</param>
        /// <param name="currentXPath">Xpath atual que estar sendo processado</param>
        private void AddAttributesInGroupTag(XElement xElement, string currentXPath)
        {
            foreach (var attribute in xElement.Attributes())
            {
                var XPath = string.Format("{0}|{1}", currentXPath, attribute.Name.LocalName);

                //caso seja vazio ou nulo
                if (string.IsNullOrEmpty(attribute.Name.Namespace.NamespaceName))
                {
                    _currentElement.Elements.Add(PopulateGenericAttributeElement(attribute, XPath));
                }
            }
        }

        /// <summary>
        /// Método responsável por adicionar Attribute em registros simples
        /// </summary>
        /// <param name="xElement">Elemento que esta sendo lido</param>
        /// <param name="tagElement">Atributo pai, descrição da Tag</param>
        /// <param name="currentXPath">Xpath atual que estar sendo processado</param>
        private void AddAttributesInTag(XElement xElement, GenericElementVO tagElement, string currentXPath)
        {
            foreach (var attribute in xElement.Attributes())
            {
                // Tag elements are created without a child list, so the list is made here only
                // when the tag has attributes.
                if (tagElement.Elements == null)
                {
                    tagElement.Elements = new List<GenericElementVO>();
                }

                var XPath = string.Format("{0}|{1}", currentXPath, attribute.Name.LocalName);
                //caso seja vazio ou nulo
                if (string.IsNullOrEmpty(attribute.Name.Namespace.NamespaceName))
                {
                    tagElement.Elements.Add(PopulateGenericAttributeElement(attribute, XPath));
                }
            }
        }

        /// <summary>
        /// Método responsável por popular os dados de um GenericElement simples do tipo GroupTag.
        /// </summary>
        /// <param name="xElement">Elemento que esta sendo lido</param>
        /// <param name="currentXPath">Xpath atual que estar sendo processado</param>
        /// <returns>Retorna um objeto populado</returns>
        private GenericElementVO PopulateGenericGroupTagElement(XElement xElement, string currentXPath)
        {
            return new GenericElementVO
                       {
                           Name = xElement.Name.LocalName,
                           Type = GenericElementTypeEnum.GroupTag,
                           XPathName = currentXPath,
                           Elements = new List<GenericElementVO>()
                       };
        }

        /// <summary>
        /// Método responsável por popular os dados de um GenericElement simples do tipo Tag.
        /// </summary>
        /// <param name="xElement">Elemento que esta sendo lido</param>
        /// <param name="currentXPath">Xpath atual que estar sendo processado</param>
        /// <returns>Retorna um objeto populado</returns>
        private GenericElementVO PopulateGenericTagElement(XElement xElement, string currentXPath)
        {
            return new GenericElementVO
            {
                Name = xElement.Name.LocalName,
                Value = xElement.FirstNode != null ? xElement.Value : null,
                XPathName = currentXPath,
                Type = GenericElementTypeEnum.Tag
            };
        }

        /// <summary>
        /// Método responsável por popular os dados de um GenericElement simples do tipo Atrributo.
        /// </summary>
        /// <param name="xAttribute">Atributo que esta sendo lido</param>
        /// <param name="currentXPath">Xpath atual que estar sendo processado</param>
        /// <returns>Retorna um objeto populado</returns>
        private GenericElementVO PopulateGenericAttributeElement(XAttribute xAttribute, string currentXPath)
        {
            return new GenericElementVO
                       {
                           Name = xAttribute.Name.LocalName,
                           Value = xAttribute.Value,
                           XPathName = currentXPath,
                           Type = GenericElementTypeEnum.Attribute
                       };
        }
        #endregion

        /// <summary>
        /// Método responsável por ler o documento de texto delimitado, linha a linha, para processar os campos e valores.
        /// </summary>
        private void ProcessTextDelimitedDocument(ConfigurationImporterVO configurationImporter)
        {
            //limpa as proprieades de persistência, isso para caso o importador seja liberado sem limpar a memória.
            _genericImport = new GenericImportVO { GenericElements = new List<GenericElementVO>() };

            string line;
            var reader = new StringReader(configurationImporter.DocumentContent);

            var countLine = 1;
            // ReadLine accepts \r\n, \n or \r as the line end, and a trailing newline does not
            // produce an extra empty line.
            while ((line = reader.ReadLine()) != null)
            {
                var lineElement = PopulateLine(countLine);

                //verifica se passou o delimitador, pois pode haver layouts sem delimitador
                AddFields(configurationImporter.Demiliter, line, lineElement);

                // Lines with no fields are dropped, but the counter still advances, so names
                // follow file line numbers. If line 3 is dropped, Line_2 is followed by Line_4.
                if (lineElement.Elements.Count > 0)
                {
                    _genericImport.GenericElements.Add(lineElement);
                }

                countLine = countLine + 1;
            }
        }

        /// <summary>
        /// Método responsável por criar e popular o objeto dono dos campos de uma linha.
        /// </summary>
        /// <param name="count">Contador referenete a íncide da linha</param>
        /// <returns>Retorna o objeto populado.</returns>
        private GenericElementVO PopulateLine(int count)
        {
            return new GenericElementVO()
                {
                    Name = "Line_" + count,
                    Type = GenericElementTypeEnum.Line,
                    Elements = new List<GenericElementVO>()
                };
        }

        /// <summary>
        ///  Método responsável por ler a cada linha, concatendo os caracteres a cada vez que for achado o delimitador enviado no arquivo de configuração.
        /// </summary>
        /// <param name="demiliter">Delimitador</param>
        /// <param name="line">Dados da linha</param>
        /// <param name="lineElement">Objeto dono de cada campo da linha</param>
        private void AddFields(char? demiliter, string line, GenericElementVO lineElement)
        {
            // With no delimiter no fields are ever added, so every line is dropped and the result
            // is empty.
            if (demiliter != null)
            {
                // Split always returns at least one item, so an empty line with a delimiter set
                // yields Field_1 "" and is kept.
                var dataList = line.Split(demiliter.Value).ToList();

                var countField = 1;
                var isPositionZero = false;
                foreach (var data in dataList)
                {
                    //caso seja o primeiro campo
                    if (countField == 1 && !string.IsNullOrEmpty(data))
                    {
                        isPositionZero = true;
                        lineElement.Value = data;
                    }
                    else
                    {
                        AddFieldInLine(lineElement, isPositionZero ? countField - 1 : countField, data);
                    }

                    countField = countField + 1;
                }
            }
        }

        /// <summary>
        /// Método responsável por criar e inserir um campo da linha
        /// </summary>
        /// <param name="lineElement">Linha lida do arquivo</param>
        /// <param name="countField">Contador para numeração do campo</param>
        /// <param name="value">Valor encontrado entre os delimitadores, campo lido da linha</param>
        private void AddFieldInLine(GenericElementVO lineElement, int countField, string value)
        {
            // Field elements carry no path or child list, unlike line elements.
            lineElement.Elements.Add(new GenericElementVO()
                {
                    Name = "Field_" + countField,
                    Value = value,
                    Type = GenericElementTypeEnum.Field
                });
        }
    }
}
