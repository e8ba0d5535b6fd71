using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Schema;

using ObvoNo.Linq;
using ObvoNo.Map4Connect.Interface.Extensions;
using ObvoNo.Map4Connect.Interface.Properties;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout
{
	public class XmlLayoutVO : LayoutVO
	{
		[System.Xml.Serialization.XmlElement("DeclarationXmlType")]
		public DeclarationXmlTypeEnum DeclarationXmlType;

		[System.Xml.Serialization.XmlElement("IgnoreAttributesNamespaces")]
		public IgnoreAttributesNamespacesEnum IgnoreAttributesNamespaces;

		/// <summary>
		/// outputXmlPathToValidate
		/// </summary>
		[System.Xml.Serialization.XmlElement("XmlShemaValidatorPath")]
		public string XmlShemaValidatorPath;

		[System.Xml.Serialization.XmlElement("EncodingName")]
		public string EncodingName;

		[System.Xml.Serialization.XmlElement("UseXMLSchema")]
		public bool UseXMLSchema;

		[System.Xml.Serialization.XmlElement("MakeErrorBySequence")]
		public bool MakeErrorBySequence;

		#region Construtor
		public XmlLayoutVO()
		{
			IgnoreAttributesNamespaces = IgnoreAttributesNamespacesEnum.OnlyNamespaces;
			LayoutType = LayoutTypeEnum.Xml;
		}
		#endregion

		#region MétodosPúblicos
		/// <summary>
		/// Realiza a validação do layout XML para arquivos gerados através da importação de dados, finalidade do xml 'outputXmlPathToValidate' para pré validar o layout do XSD
		/// </summary>
		/// <param name="dataTypes">DataTypes</param>
		/// <param name="xmlDocument">Documento root XML</param>
		/// <returns>Anormalidade do XML deste o schema XML</returns>
		public string[] Validate(List<DataTypeVO> dataTypes, XmlDocument xmlDocument)
		{
			List<string> errors = new List<string>();
			try
			{
				List<ElementVO> validatePath = new List<ElementVO>();
				string schemaXML = null;
				try
				{
					schemaXML = GetSchema(dataTypes, validatePath);
				}
				catch (Exception)
				{
					// Any failure while building the schema is turned into ApplicationException so
					// it is reported as the generic invalid-layout message.
					throw new ApplicationException();
				}
				var document = new XmlDocument();
				document.LoadXml(schemaXML);
				Type exc = typeof(XmlSchemaValidationException);
				// GetRes and Args are non-public members of the framework exception, read by
				// reflection. They give the resource key and its format arguments, which are then
				// looked up in this assembly's Resources so the messages come out localized. If
				// the framework renames them, GetProperty returns null and the handlers throw.
				PropertyInfo getResProp = exc.GetProperty("GetRes", BindingFlags.NonPublic | BindingFlags.Instance);
				PropertyInfo args = exc.GetProperty("Args", BindingFlags.NonPublic | BindingFlags.Instance);
				//<<PRIMEIRA VALIDAÇÃO
				var validatePatchArray = validatePath.Distinct().ToArray();
				// The first pass validates against the whole schema, where every repeatable member
				// of an unordered group was emitted with maxOccurs 1. Errors under those paths are
				// filtered out here because the list still holds all of them.
				SetErrors(errors, xmlDocument, document, validatePath, getResProp, args);
				for (int j = 0; j < validatePatchArray.Length; j++)
				{
					var validatePatch = validatePatchArray[j];
					// FullXPath is split on '/' and each segment is matched by a name attribute or
					// a local name, searching up to three levels deep per step. Null here makes
					// SetParents return null, and the attribute loop below would then throw.
					XmlNode node = GetNode(document.DocumentElement, validatePatch.FullXPath);
					XmlDocument newSchemaDocument = new XmlDocument() { Prefix = document.DocumentElement.Prefix };
					// This builds a reduced schema that holds only the ancestor chain of the
					// repeatable element. Each ancestor becomes a sequence holding an unbounded
					// choice, and the siblings before each level are copied in with minOccurs set
					// to 0, so the partial schema still accepts the rest of the document.
					var schemaParents = SetParents(node, newSchemaDocument, true);
					foreach (XmlAttribute item in schemaParents.Attributes)
					{
						// The first maxOccurs attribute on the copied element gets the real layout
						// limit back. The full schema had to use 1 because xs:all allows no more
						// than one occurrence.
						if (item.Name.Equals("maxOccurs"))
						{
							// Only GroupTag and Tag elements are ever added to validatePath, so
							// the cast to TagElementVO in the else branch holds.
							var max = validatePatch.ElementType == ElementTypeEnum.GroupTag ? ((GroupTagElementVO)validatePatch).MaximumOccurrence : ((TagElementVO)validatePatch).MaximumOccurrence;
							item.Value = max.ToString();
							break;
						}
					}
					// The path being checked is removed so its own errors are no longer filtered.
					// The paths already handled were removed on earlier passes, and the paths
					// still to come remain filtered.
					validatePath.Remove(validatePatch);
					// Errors outside pathToValidate are dropped by the handler, so each pass
					// reports only its own subtree. Messages repeated across passes are removed by
					// the Distinct at the end.
					SetErrors(errors, xmlDocument, newSchemaDocument, validatePath, getResProp, args, validatePatch.FullXPath);
					newSchemaDocument = null;
				}
				//FIM DA PRIMEIRA VALIDAÇÃO>>
				document = null;
				schemaXML = null;
				validatePatchArray = null;
				args = null;
				getResProp = null;
			}
			catch (ApplicationException)
			{
				errors.Add("Layout inválido para criação de um esquema XML");
			}
			catch (XmlSchemaException ex)
			{
				Type exc = typeof(XmlSchemaException);
				PropertyInfo getResProp = exc.GetProperty("GetRes", BindingFlags.NonPublic | BindingFlags.Instance);
				PropertyInfo args = exc.GetProperty("Args", BindingFlags.NonPublic | BindingFlags.Instance);
				string lblMessage = getResProp.GetValue(ex, null) as string;
				if (string.IsNullOrEmpty(lblMessage))
				{
					//Busca erro genérico
					errors.Add("Layout inválido para criação de um esquema XML");
				}
				else
				{
					//Recupera os erros
					string[] argsMessage = args.GetValue(ex, null) as string[];
					// If the resource key is missing, GetString returns null and String.Format
					// throws ArgumentNullException here. That exception is not caught by this
					// handler.
					string message = argsMessage == null || argsMessage.Length == 0 ? Resources.ResourceManager.GetString(lblMessage) : String.Format(Resources.ResourceManager.GetString(lblMessage), argsMessage);
					//Configura o erro
					errors.Add(message);
				}
			}
			catch (Exception)
			{
				errors.Add("Layout inválido para criação de um esquema XML");
			}
			finally
			{
				// A collection is forced after the large temporary documents and schemas have been
				// released.
				GC.Collect();
				GC.WaitForPendingFinalizers();
			}
			// Duplicates are removed because the same node can fail in more than one validation
			// pass.
			return errors.Distinct().ToArray();
		}

		/// <summary>
		/// Método para validar um documento XML através de um certo schema XML
		/// </summary>
		/// <param name="errors">Variável para ser preenchida</param>
		/// <param name="xmlDocument">Documento XML que será validado pelo schema</param>
		/// <param name="schemaDocument">Documento que contém o schema XML</param>
		/// <param name="elements">Caminhos que não podem ser validados parcialmente</param>
		/// <param name="getResProp">Propriedade para recuperar os erros do schema validator</param>
		/// <param name="args">Argumentos do erro</param>
		void SetErrors(List<string> errors, XmlDocument xmlDocument, XmlDocument schemaDocument, List<ElementVO> elements, PropertyInfo getResProp, PropertyInfo args, string pathToValidate = null)
		{
			// A new schema set is assigned on every call so schemas from an earlier pass never
			// build up on the document.
			xmlDocument.Schemas = new XmlSchemaSet();
			xmlDocument.Schemas.Add(string.Empty, XmlReader.Create(new System.IO.StringReader(schemaDocument.InnerXml)));
			bool isNotNull = !string.IsNullOrEmpty(pathToValidate);
			xmlDocument.Validate((validator, excContext) =>
			{
				// The handler assumes every reported exception is an XmlSchemaValidationException
				// whose SourceObject is an XmlNode. The GetApplicationPath and RelativePath
				// extensions turn that node into a path that can be compared with FullXPath.
				string pathError = ((excContext.Exception as XmlSchemaValidationException).SourceObject as XmlNode).GetApplicationPath();
				string pathOriginal = pathError.RelativePath();
				string local = getResProp.GetValue(excContext.Exception, null) as string;
				//Carregar duas vezes um XML com esquema XML pode acarretar no problema de erros não válidos
				//Portanto estes campos abaixo foram válidados retirando todo prefixo exceto o último
				if ((isNotNull && !pathOriginal.StartsWith(pathToValidate)) || "Sch_AllElement".Equals(local, StringComparison.Ordinal) || elements.Any(x => pathOriginal.StartsWith(x.FullXPath, StringComparison.Ordinal)))
					return;
				string[] argsMessage = args.GetValue(excContext.Exception, null) as string[];
				string message = argsMessage == null || argsMessage.Length == 0 ? Resources.ResourceManager.GetString(local) : String.Format(Resources.ResourceManager.GetString(local), argsMessage);
				errors.Add(pathError + " - " + message);
			});
		}

		/// <summary>
		/// Faz o ajuste do nó para ser usado no schema
		/// </summary>
		/// <typeparam name="T">Tipo do nó ajustado</typeparam>
		/// <param name="node">Valor do nó</param>
		/// <returns>Retorna o nó ajustado</returns>
		private T AdjustNode<T>(T node) where T : XmlNode
		{
			// Attribute nodes and other nodes without an attribute collection come back unchanged.
			if (node.Attributes == null)
				return node;
			// id attributes are removed from copied schema nodes, which avoids repeated id values
			// when the same definition is copied more than once.
			var id = node.Attributes["id"];
			if (id != null)
				node.Attributes.Remove(id);
			return node;
		}

		/// <summary>
		/// Faz o espelho do nó pai com o schema
		/// </summary>
		/// <param name="node">Nó para se espelhar</param>
		/// <param name="newDocument">Documento que receberá o nó LayoutNode</param>
		/// <param name="first">Indica se é o nó inicial</param>
		/// <returns>Parámetro de retorno para uso recursivo</returns>
		private XmlNode SetParents(XmlNode node, XmlDocument newDocument, bool first = false, bool parent = false)
		{
			// The recursion stops at the document node, so the outermost ancestor ends up as the
			// root of newDocument.
			if (node == null || node is XmlDocument)
				return null;
			// The direct parent of the start node is copied in "parent" mode. Ancestors further up
			// are imported shallowly.
			XmlNode result = first ? SetParents(node.ParentNode, newDocument, false, true) : SetParents(node.ParentNode, newDocument);
			XmlNode content = null;
			if (parent)
			{
				// In parent mode the wrapper becomes a sequence that keeps the original
				// attributes, with an unbounded choice inside it. The choice is returned so the
				// target element is added under it.
				content = newDocument.CreateElement(node.Prefix, "sequence", node.NamespaceURI);
				foreach (XmlAttribute att in node.Attributes)
				{
					var nodeToAdd = newDocument.ImportNode(att, false) as XmlAttribute;
					content.Attributes.Append(AdjustNode(nodeToAdd));
				}
				var childChoice = newDocument.CreateElement(node.Prefix, "choice", node.NamespaceURI);
				var maxOccurs = newDocument.CreateAttribute("maxOccurs");
				maxOccurs.Value = "unbounded";
				childChoice.Attributes.Append(AdjustNode(maxOccurs));
				content.AppendChild(AdjustNode(childChoice));
				content = childChoice;
			}
			else
				content = newDocument.ImportNode(node, first);

			if (result == null)
				newDocument.AppendChild(AdjustNode(content));
			else
			{
				//Esta parte do código irá popular os elementos anteriores para não bloquear a validação
				//XSD Sequence no XSD verifica todo sequenciamento como um bit e bloqueia a operação se no xml de validação não existe o campo
				SetPrev(node, result, newDocument);
				result.AppendChild(AdjustNode(content));
			}
			return content;
		}

		/// <summary>
		/// Popular os campos que aparecem antes do necessário para cada vez que a validação usar para não ocasionar erro!
		/// </summary>
		/// <param name="node">Campo que está validando</param>
		/// <param name="parent">Pai</param>
		/// <param name="document">Documento que receberá os elementos</param>
		private void SetPrev(XmlNode node, XmlNode parent, XmlDocument document)
		{
			if (node == null || node.ParentNode == null)
				return;
			foreach (XmlNode item in node.ParentNode.ChildNodes)
			{
				if (node == item)
					break;
				// The top-level simpleTypes sit before the elements in the source, so they are
				// copied in full under the new root, because element types refer to them by name.
				if (parent.ParentNode is XmlDocument && item.LocalName.Equals("simpleType", StringComparison.Ordinal))
				{
					var newNode = document.ImportNode(item, true);
					parent.AppendChild(AdjustNode(newNode));
				}
				else
				{
					var newNode = document.ImportNode(item, false);
					foreach (XmlAttribute subItem in item.Attributes)
					{
						if (subItem.Name.Equals("maxOccurs", StringComparison.Ordinal) || subItem.Name.Equals("name", StringComparison.Ordinal))
						{
							var nodeToAdd = document.ImportNode(subItem, true) as XmlAttribute;
							newNode.Attributes.Append(AdjustNode(nodeToAdd));
						}
					}
					// Siblings keep only name, maxOccurs and minOccurs. minOccurs is forced to 0
					// so missing earlier siblings cause no error. A sibling with no minOccurs
					// attribute keeps the default of 1.
					if (item.Attributes != null && item.Attributes["minOccurs"] != null)
					{
						var nodeToAdd = document.ImportNode(item.Attributes["minOccurs"], true) as XmlAttribute;
						nodeToAdd.Value = "0";
						newNode.Attributes.Append(AdjustNode(nodeToAdd));
					}
					parent.AppendChild(AdjustNode(newNode));
				}
			}
		}
		#endregion

		#region MétodosPrivados
		/// <summary>
		/// Método para recuperar um schema XML a partir de um certo layout
		/// </summary>
		/// <param name="dataTypes">Tipos de dados do layout</param>
		/// <param name="validatePath">Use esta variável para indicar os caminhos para não desabilitar a validação parcial do schema assim diminuindo a visualização de layout inválido para o Schema que impossibilita a criação da base xml para realizar a validação</param>
		/// <returns>Esquema XML</returns>
		string GetSchema(List<DataTypeVO> dataTypes, List<ElementVO> validatePath)
		{
			var used = new Dictionary<string, DataTypeVO>();
			string xmlElements = string.Empty;
			var types = new List<string>();
			// Each top-level element is built with first = true, so its attributes are skipped and
			// the root element gets no occurrence limits.
			for (int i = 0; i < Elements.Count; i++)
			{
				var schemaElement = GetElementSchema(validatePath, Elements[i], used, dataTypes, types, null, true, true);
				xmlElements += schemaElement;
			}
			StringBuilder xmlDataTypes = new StringBuilder();
			for (int i = 0; i < types.Count; i++)
				xmlDataTypes.Append(types[i]);
			// Simple types are written only for data types that the elements actually referenced
			// through GetType. Types whose TypeValue is not listed in the switch produce nothing,
			// and any reference to them fails when the schema compiles.
			foreach (var item in used)
			{
				switch (item.Value.TypeValue)
				{
					case TypeValueEnum.String:
						SetStringType(xmlDataTypes, item.Value);
						break;
					case TypeValueEnum.Integer:
						SetIntegerType(xmlDataTypes, item.Value);
						break;
					case TypeValueEnum.DateTime:
						SetDateTimeType(xmlDataTypes, item.Value);
						break;
					case TypeValueEnum.Decimal:
						SetDecimalType(xmlDataTypes, item.Value);
						break;
					case TypeValueEnum.Regex:
						SetRegexType(xmlDataTypes, item.Value);
						break;
					case TypeValueEnum.Enumeration:
						SetEnumerationType(xmlDataTypes, item.Value);
						break;
					case TypeValueEnum.Boolean:
						SetBooleanType(xmlDataTypes, item.Value);
						break;
				}
			}
			// Named types come before the elements, and SetPrev relies on that order.
			string xml = "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" elementFormDefault=\"qualified\" attributeFormDefault=\"unqualified\">" + xmlDataTypes + xmlElements + "</xs:schema>";
			return xml;
		}

		/// <summary>
		/// Método para recuperar um nó através do caminhho
		/// </summary>
		/// <param name="node">Nó</param>
		/// <param name="path">Caminho</param>
		/// <returns>Nó encontrado, se não existe retorna null</returns>
		XmlNode GetNode(XmlNode node, string path)
		{
			string[] pathId = path.Split('/');
			for (int i = 0; i < pathId.Length; i++)
			{
				node = GetChildNode(node, pathId[i]);
				if (node == null)
					return null;
			}
			return node;
		}

		/// <summary>
		/// Método para recuperar um nó filho que contenha o nome informado
		/// </summary>
		/// <param name="node">Nó pai</param>
		/// <param name="name">Nome do campo</param>
		/// <param name="count">Contador recursivo</param>
		/// <returns>Nó encontrado, se não existe retorna null</returns>
		XmlNode GetChildNode(XmlNode node, string name, int count = 1)
		{
			// The search goes at most three levels below each node, which reaches an element
			// through complexType and sequence or choice wrappers.
			var isContinue = count < 3;
			foreach (XmlNode childNode in node.ChildNodes)
			{
				// Nodes without attributes, such as text or comments, have a null Attributes
				// collection and throw here.
				if (name.Equals(childNode.Attributes["name"]?.Value, StringComparison.Ordinal))
					return childNode;
				else if (childNode.LocalName.Equals(name, StringComparison.Ordinal))
					return childNode;
				if (isContinue)
				{
					var value = GetChildNode(childNode, name, count + 1);
					if (value != null)
						return value;
				}
			}
			return null;
		}

		public string AdjustName(string name)
		{
			// Characters that are not valid in an XSD type name become "__". For example, "Valor
			// (R$)" becomes "Valor____R$__".
			return name?.Replace("(", "__").Replace(")", "__").Replace(",", "__").Replace(" ", "__").Replace("/", "__").Replace("\\", "__");
		}

		/// <summary>
		/// Método para recuperar o tipo Regex(Regular Expression)
		/// </summary>
		/// <param name="xmlDataTypes">Saída do xml</param>
		/// <param name="dataType">Tipo de dado que será usado no XML</param>
		void SetRegexType(StringBuilder xmlDataTypes, DataTypeVO dataType)
		{
			// An invalid pattern is swapped for a fixed placeholder pattern, so the schema still
			// compiles while matching values are rejected.
			var result = dataType.RegexValidate.ValidateRegex();
			xmlDataTypes.Append("<xs:simpleType name=\"").Append(AdjustName(dataType.Name)).Append("\">").
			Append("<xs:restriction  base=\"xs:string\">").Append("<xs:pattern value=\"").
			Append(result ? dataType.RegexValidate : "[Pattern configurado está inválido]").
			Append("\" />").Append("</xs:restriction></xs:simpleType>");
		}

		/// <summary>
		/// Método para recuperar o tipo Boolean(Booleano) para o XML
		/// </summary>
		/// <param name="xmlDataTypes">Saída do xml</param>
		/// <param name="dataType">Tipo de dado que será usado no XML</param>
		void SetBooleanType(StringBuilder xmlDataTypes, DataTypeVO dataType)
		{
			xmlDataTypes.Append("<xs:simpleType name=\"").Append(AdjustName(dataType.Name)).Append("\">").
			Append("<xs:restriction base=\"xs:string\">");
			xmlDataTypes.Append("<xs:pattern value=\"");
			string value;
			switch (dataType.BooleanResultType)
			{
				case BooleanResultTypeEnum.Both:
					// GetCaseNonSensitiveValue returns a regex, so it is emitted as a pattern.
					// Patterns in the same restriction are alternatives.
					value = GetCaseNonSensitiveValue("true");
					xmlDataTypes.Append(value).Append("\" />");
					xmlDataTypes.Append("<xs:pattern value=\"");
					value = GetCaseNonSensitiveValue("false");
					xmlDataTypes.Append(value).Append("\" />");
					break;
				case BooleanResultTypeEnum.True:
					value = GetCaseNonSensitiveValue("true");
					xmlDataTypes.Append(value).Append("\" />");
					break;
				case BooleanResultTypeEnum.False:
					value = GetCaseNonSensitiveValue("false");
					xmlDataTypes.Append(value).Append("\" />");
					break;
			}
			xmlDataTypes.Append("</xs:restriction></xs:simpleType>");
		}

		/// <summary>
		/// Método para recuperar o tipo enumeração em XML
		/// </summary>
		/// <param name="xmlDataTypes">Saída do xml</param>
		/// <param name="dataType">Tipo de dado que será usado no XML</param>
		void SetEnumerationType(StringBuilder xmlDataTypes, DataTypeVO dataType)
		{
			// Empty pieces, for example from a trailing delimiter, are skipped below.
			var values = dataType.DelimitedValue.Split(dataType.Delimiter);
			xmlDataTypes.Append("<xs:simpleType name=\"").Append(AdjustName(dataType.Name)).Append("\">").
			Append("<xs:restriction base=\"xs:string\">");
			foreach (var value in values)
			{
				if (string.IsNullOrEmpty(value))
					continue;
				xmlDataTypes.Append(dataType.IsCaseSensitiveValue ? "<xs:pattern value=\"" : "<xs:enumeration value=\"");
				string validValue = value;
				// When IsCaseSensitiveValue is set, the value is turned into a bracket regex and
				// placed in a pattern.
				if (dataType.IsCaseSensitiveValue)
				{
					validValue = GetCaseNonSensitiveValue(value);
				}
				xmlDataTypes.Append(validValue).Append("\" />");
			}
			xmlDataTypes.Append("</xs:restriction></xs:simpleType>");
		}

		/// <summary>
		/// Método para recuperar caso o valor não sensível
		/// </summary>
		/// <param name="inputValue">Valor de input</param>
		/// <returns>Retorna o valor se levar em conta o Case</returns>
		string GetCaseNonSensitiveValue(string inputValue)
		{
			// Each character becomes its own class. For example, "Ab1" becomes "[aA][bB][1]".
			string validValue = string.Empty;
			for (int j = 0; j < inputValue.Length; j++)
			{
				char valueChar = inputValue[j];
				if (char.IsLetter(valueChar))
					validValue += "[" + char.ToLower(valueChar) + char.ToUpper(valueChar) + "]";
				else
					validValue += "[" + valueChar + "]";
			}
			return validValue;
		}

		/// <summary>
		/// Método para recuperar o tipo Data Hora em XML
		/// </summary>
		/// <param name="xmlDataTypes">Saída do xml</param>
		/// <param name="dataType">Tipo de dado que será usado no XML</param>
		void SetDateTimeType(StringBuilder xmlDataTypes, DataTypeVO dataType)
		{
			if (string.IsNullOrEmpty(dataType.DateTimeFormat))
			{
				// The name is passed through AdjustName here, as in the reference in GetType,
				// so names with special characters match.
				xmlDataTypes.Append("<xs:simpleType name=\"").Append(AdjustName(dataType.Name)).Append("\">").
				Append("<xs:restriction  base=\"xs:dateTime\">").
				Append("</xs:restriction></xs:simpleType>");
			}
			else
			{
				// Every y, m, d, h and s in the format is turned into a digit, and all other
				// characters stay literal. For example, "dd/MM/yyyy" becomes
				// "[0-9][0-9]/[0-9][0-9]/[0-9][0-9][0-9][0-9]".
				var pattern = dataType.DateTimeFormat.ToLower().Replace("y", "[0-9]").Replace("m", "[0-9]").Replace("d", "[0-9]").Replace("h", "[0-9]").Replace("s", "[0-9]");
				xmlDataTypes.Append("<xs:simpleType name=\"").Append(AdjustName(dataType.Name)).Append("\">").
				Append("<xs:restriction  base=\"xs:string\">").Append("<xs:pattern value=\"").Append(pattern).Append("\" />").
				Append("</xs:restriction></xs:simpleType>");
			}
		}

		/// <summary>
		/// Método para recuperar o tipo Inteiro em XML
		/// </summary>
		/// <param name="xmlDataTypes">Saída do xml</param>
		/// <param name="dataType">Tipo de dado que será usado no XML</param>
		void SetIntegerType(StringBuilder xmlDataTypes, DataTypeVO dataType)
		{
			xmlDataTypes.Append("<xs:simpleType name=\"").Append(AdjustName(dataType.Name)).Append("\">").
			Append("<xs:restriction  base=\"xs:long\">");
			if (dataType.MinimumValue != null)
				xmlDataTypes.Append("<xs:minInclusive value=\"").Append(dataType.MinimumValue.Value).Append("\"/>");
			// A maximum of zero or less means no upper bound. A maximum below the minimum is
			// raised to the minimum so the facets stay consistent.
			if (dataType.MaximumValue != null && dataType.MaximumValue > 0)
			{
				var value = dataType.MaximumValue.Value;
				if (dataType.MinimumValue != null && value < dataType.MinimumValue.Value)
					value = dataType.MinimumValue.Value;
				xmlDataTypes.Append("<xs:maxInclusive value=\"").Append(value).Append("\"/>");
			}
			xmlDataTypes.Append("</xs:restriction></xs:simpleType>");
		}

		/// <summary>
		/// Método para recuperar o tipo Decimal em XML
		/// </summary>
		/// <param name="xmlDataTypes">Saída do xml</param>
		/// <param name="dataType">Tipo de dado que será usado no XML</param>
		void SetDecimalType(StringBuilder xmlDataTypes, DataTypeVO dataType)
		{
			xmlDataTypes.Append("<xs:simpleType name=\"").Append(AdjustName(dataType.Name)).Append("\">");
			// If both digit counts are null or zero, plain xs:decimal is used. Otherwise a missing
			// count defaults to 1.
			if ((dataType.DecimalSecondCount == null || dataType.DecimalSecondCount == 0) &&
			 (dataType.DecimalFirstCount == null || dataType.DecimalFirstCount == 0))
			{
				xmlDataTypes.Append("<xs:restriction  base=\"xs:decimal\">");
			}
			else
			{
				int secondLength = dataType.DecimalSecondCount ?? 1;
				int firstLength = dataType.DecimalFirstCount ?? 1;
				// For example, first=5, second=2 and NumericCharacter ',' give the pattern
				// (\d{1,5})(\,\d{1,2}) with maxLength 8. The separator is always escaped with a
				// backslash.
				xmlDataTypes.Append("<xs:restriction  base=\"xs:string\"><xs:pattern value=\"(\\d{1,")
				.Append(firstLength).Append("})(\\")
				.Append(dataType.NumericCharacter).Append("\\d{1,")
				.Append(secondLength).Append("})\"/>").
				Append("<xs:maxLength value=\"").Append((secondLength + firstLength + 1)).Append("\"/>");
			}
			xmlDataTypes.Append("</xs:restriction></xs:simpleType>");
		}

		/// <summary>
		/// Método para recuperar o tipo String em XML
		/// </summary>
		/// <param name="xmlDataTypes">Saída do xml</param>
		/// <param name="dataType">Tipo de dado que será usado no XML</param>
		void SetStringType(StringBuilder xmlDataTypes, DataTypeVO dataType)
		{
			xmlDataTypes.Append("<xs:simpleType name=\"").Append(AdjustName(dataType.Name)).Append("\">").
			Append("<xs:restriction  base=\"xs:string\">");
			// Lengths of zero or less add no facet. A maximum below the minimum is raised to the
			// minimum.
			if (dataType.MinimumLength != null && dataType.MinimumLength > 0)
				xmlDataTypes.Append("<xs:minLength value=\"").Append(dataType.MinimumLength.Value).Append("\"/>");
			if (dataType.MaximumLength != null && dataType.MaximumLength > 0)
			{
				var value = dataType.MaximumLength.Value;
				if (dataType.MinimumLength != null && value < dataType.MinimumLength.Value)
					value = dataType.MinimumLength.Value;
				xmlDataTypes.Append("<xs:maxLength value=\"").Append(value).Append("\"/>");
			}
			xmlDataTypes.Append("</xs:restriction></xs:simpleType>");
		}

		/// <summary>
		/// Método para recuperar todas as Strings de um mesmo nó
		/// </summary>
		/// <param name="element">Elemento de atributo</param>
		/// <param name="useds">Possíveis atributos utilizados(melhoria visual por redução do escopo do schema XML)</param>
		/// <param name="dataTypes">Tipos de dados usados no layout</param>
		/// <param name="types">Lista de tipos dos schema XML</param>
		/// <param name="first">Verifica se o atributo é o primeiro a ser validado</param>
		/// <returns>String com o código em Schema XML</returns>
		string GetAttribute(ElementVO element, Dictionary<string, DataTypeVO> useds, List<DataTypeVO> dataTypes, List<string> types, bool first = false)
		{
			// The root element emits no attributes.
			if (first)
				return string.Empty;
			AttributeElementVO attElement = element as AttributeElementVO;
			// Namespace and xsi declarations are left out, because the schema cannot declare them
			// as attributes.
			if (attElement.Name.ToLower().StartsWith("xmlns") || attElement.Name.ToLower().StartsWith("xsi"))
				return string.Empty;
			string restriction = string.Empty;
			string type = GetType(attElement.DataTypeGuid, types, useds, dataTypes, attElement);
			var result = "<xs:attribute name=\"" + element.Name + "\" use=\"" + (element.IsRequired ? "required" : "optional") + "\" " + type;
			if (string.IsNullOrEmpty(restriction))
				return result + "/>";
			return result + "><xs:simpleType>" + restriction + "</xs:simpleType></xs:attribute>";
		}

		/// <summary>
		/// Método para recuperar o schema de um nó único, dentre vários
		/// </summary>
		/// <param name="element">Elemento de grupo tag</param>
		/// <param name="useds">Possíveis atributos utilizados(melhoria visual por redução do escopo do schema XML)</param>
		/// <param name="dataTypes">Tipos de dados usados no layout</param>
		/// <param name="types">Lista de tipos dos schema XML</param>
		/// <returns>String com o código em Schema XML</returns>
		string GetChoice(List<ElementVO> validatePath, ElementVO element, Dictionary<string, DataTypeVO> useds, List<DataTypeVO> dataTypes, List<string> types)
		{
			ChoiceElementVO chElement = element as ChoiceElementVO;
			var xmlElements = GetChildrenSchema(validatePath, chElement, chElement.Elements, useds, dataTypes, types, null, true, null);
			return "<xs:choice minOccurs=\"" + (chElement.IsRequired ? "1" : "0") + "\">" + xmlElements + "</xs:choice>";
		}

		/// <summary>
		/// Método para recuperar o valor de um elemento Schema XML de um GroupTag
		/// </summary>
		/// <param name="element">Elemento de grupo tag</param>
		/// <param name="useds">Possíveis atributos utilizados(melhoria visual por redução do escopo do schema XML)</param>
		/// <param name="dataTypes">Tipos de dados usados no layout</param>
		/// <param name="types">Lista de tipos dos schema XML</param>
		/// <param name="duplicate">Possíveis campos duplicados(usado para que a validação não ocorra em campos duplicados, o schema XML não consegue ignorar campos duplicados naturalmente)</param>
		/// <param name="first">Verifica se o atributo é o primeiro a ser validado</param>
		/// <returns>String com o código em Schema XML</returns>
		string GetGroupTag(List<ElementVO> validatePath, ElementVO element, Dictionary<string, DataTypeVO> useds, List<DataTypeVO> dataTypes, List<string> types, List<string> duplicate = null, bool first = false)
		{
			GroupTagElementVO groupElement = element as GroupTagElementVO;
			if (groupElement.NotRealizeParser)
			{
				if (element.ParentWithChildrenElement == null)
					return "<xs:element name=\"" + element.Name + "\" />";
				if (element.ParentWithChildrenElement.ElementType == ElementTypeEnum.GroupWithoutOrder)
					return "<xs:element name=\"" + element.Name + "\" minOccurs =\"0\" />";
				else
					return "<xs:element name=\"" + element.Name + "\" maxOccurs=\"" + groupElement.MaximumOccurrence + "\" minOccurs =\"" + groupElement.MinimalOccurrence + "\" />";
			}
			else if (groupElement.IgnoreElementInParser)
				return string.Empty;
			// Repeatable children of an unordered group are emitted with maxOccurs 1, since xs:all
			// allows no more. They are then checked again in a partial pass from Validate.
			bool authorizeMax = element.ParentWithChildrenElement?.ElementType == ElementTypeEnum.GroupWithoutOrder && groupElement.MaximumOccurrence > 1;
			if (authorizeMax)
				validatePath.Add(element);
			// Optional elements always get minOccurs 0. Required elements get at least 1.
			var minOccurs = groupElement.IsRequired ? (groupElement.MinimalOccurrence > 1 ? groupElement.MinimalOccurrence.ToString() : "1") : "0";
			var maxOccurs = groupElement.MaximumOccurrence > 1 ? (authorizeMax ? 1 : groupElement.MaximumOccurrence).ToString() : "1";
			var occur = "maxOccurs=\"" + maxOccurs + "\" minOccurs=\"" + minOccurs + "\"";
			var result = "<xs:element name=\"" + groupElement.Name + "\" " + occur;
			if (first)
				result = "<xs:element name=\"" + groupElement.Name + '"';
			ElementTypeEnum? main = groupElement.Elements.FirstOrDefault(x => x.ElementType != ElementTypeEnum.Attribute)?.ElementType;
			// When the first non-attribute child is already a Sequence or GroupWithoutOrder, no
			// extra sequence wrapper is added, because that child emits its own compositor.
			string sequenceElement = main == ElementTypeEnum.Sequence || main == ElementTypeEnum.GroupWithoutOrder ? null : "sequence";
			var xmlElements = GetChildrenSchema(validatePath, groupElement, groupElement.Elements, useds, dataTypes, types, sequenceElement, !groupElement.AcceptEmpty, null);
			// Inside a choice, a name that appears more than once is given a named complexType
			// keyed by FullXPath. Each distinct path is defined only once.
			if (duplicate != null && duplicate.Contains(groupElement.Name))
			{
				string newName = AdjustName(groupElement.FullXPath);
				if (!types.Any(x => x.Contains("name=\"" + newName + '"')))
				{
					string newElement = "<xs:complexType name=\"" + newName + "\">" + xmlElements + "</xs:complexType>";
					types.Add(newElement);
				}
				return result + " type=\"" + newName + "\" />";
			}
			return result + "><xs:complexType>" + xmlElements + "</xs:complexType></xs:element>";
		}

		/// <summary>
		/// Método para recuperar o valor de um elemento Schema XML de um Tag
		/// </summary>
		/// <param name="element">Elemento de tag</param>
		/// <param name="useds">Possíveis atributos utilizados(melhoria visual por redução do escopo do schema XML)</param>
		/// <param name="dataTypes">Tipos de dados usados no layout</param>
		/// <param name="types">Lista de tipos dos schema XML</param>
		/// <param name="duplicate">Possíveis campos duplicados(usado para que a validação não ocorra em campos duplicados, o schema XML não consegue ignorar campos duplicados naturalmente)</param>
		/// <returns>String com o código em Schema XML</returns>
		string GetTag(List<ElementVO> validatePath, ElementVO element, Dictionary<string, DataTypeVO> useds, List<DataTypeVO> dataTypes, List<string> types, List<string> duplicate = null)
		{
			TagElementVO tagElement = element as TagElementVO;
			bool authorizeMax = element.ParentWithChildrenElement?.ElementType == ElementTypeEnum.GroupWithoutOrder && tagElement.MaximumOccurrence > 1;
			if (authorizeMax)
				validatePath.Add(element);
			var minOccurs = tagElement.IsRequired ? (tagElement.MinimalOccurrence > 1 ? tagElement.MinimalOccurrence.ToString() : "1") : "0";
			var maxOccurs = tagElement.MaximumOccurrence > 1 ? (authorizeMax ? 1 : tagElement.MaximumOccurrence).ToString() : "1";
			var xml = "<xs:element name=\"" + element.Name + "\" minOccurs=\"" + minOccurs + "\" maxOccurs=\"" + maxOccurs + "\" ";
			var type = GetType(tagElement.DataTypeGuid, types, useds, dataTypes, tagElement);
			if (tagElement.Elements.Count == 0)
				return xml + type + "/>";
			var xmlElements = GetChildrenSchema(validatePath, tagElement, tagElement.Elements, useds, dataTypes, types, null, true, null);
			// The type string from GetType always starts with type="..." optionally followed by
			// fixed. The name is taken from it to use as the simpleContent base.
			int position = type.IndexOf("type=\"") + 6;

			string typeValue = type.Substring(position, type.IndexOf('"', position) - position);

			if (duplicate != null && duplicate.Contains(tagElement.Name))
			{
				// The name is taken as it is when the duplicate type is added. If a type with this
				// name already exists, it is reused.
				string newName = AdjustName(tagElement.FullXPath + "___" + tagElement.Name);
				if (!types.Any(x => x.Contains("name=\"" + newName + '"')))
				{
					string newElement = "<xs:complexType name=\"" + newName + "\"><xs:simpleContent><xs:extension base=\"" + typeValue + "\">" + xmlElements + "</xs:extension></xs:simpleContent></xs:complexType>";
					types.Add(newElement);
				}
				type = type.Replace("type=\"" + typeValue + '"', "type=\"" + newName + "\"");
				return xml + type + "/>";
			}
			return xml + "><xs:complexType><xs:simpleContent><xs:extension base=\"" + typeValue + "\">" + xmlElements + "</xs:extension></xs:simpleContent></xs:complexType></xs:element>";
		}

		/// <summary>
		/// Pegar o schema XML de um certo elemento do layout
		/// </summary>
		/// <param name="element">Elemento atual</param>
		/// <param name="useds">Possíveis atributos utilizados(melhoria visual por redução do escopo do schema XML)</param>
		/// <param name="dataTypes">Tipos de dados usados no layout</param>
		/// <param name="types">Lista de tipos dos schema XML</param>
		/// <param name="duplicate">Possíveis campos duplicados(usado para que a validação não ocorra em campos duplicados, o schema XML não consegue ignorar campos duplicados naturalmente)</param>
		/// <param name="required">Campo que determina se o elemento é obrigatório ou não</param>
		/// <param name="first">Ignorar o minOccours no atributo pois o mesmo em um nó XML só pode ter um valor para cada campo</param>
		/// <param name="complexType">Usado para poder adicionar o sequence e melhorar a validação dos elementos XML</param>
		/// <returns>String com o código em Schema XML</returns>
		string GetElementSchema(List<ElementVO> validatePath, ElementVO element, Dictionary<string, DataTypeVO> useds, List<DataTypeVO> dataTypes, List<string> types, List<string> duplicate = null, bool required = true, bool first = false, bool complexType = false)
		{
			switch (element.ElementType)
			{
				case ElementTypeEnum.Attribute:
					return GetAttribute(element, useds, dataTypes, types, first);
				case ElementTypeEnum.Choice:
					return GetChoice(validatePath, element, useds, dataTypes, types);
				case ElementTypeEnum.GroupTag:
					return GetGroupTag(validatePath, element, useds, dataTypes, types, duplicate, first);
				case ElementTypeEnum.Tag:
					return GetTag(validatePath, element, useds, dataTypes, types, duplicate);
				case ElementTypeEnum.GroupWithoutOrder:
					var group = element as GroupWithoutOrderElementVO;
					if (group.Elements.Count == 0)
						return string.Empty;
					// An unordered group becomes xs:all. It is required only when the group and
					// all its enclosing groups are required.
					return GetChildrenSchema(validatePath, group, group.Elements, useds, dataTypes, types, "all", required && group.IsRequired, duplicate);
				case ElementTypeEnum.Sequence:
					var sequence = element as SequenceElementVO;
					if (sequence.Elements.Count == 0)
						return string.Empty;
					return GetChildrenSchema(validatePath, sequence, sequence.Elements, useds, dataTypes, types, "sequence", required && sequence.IsRequired, duplicate);
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Método para recuperar o valor estático
		/// </summary>
		/// <param name="element">Elemento com valor estático</param>
		/// <param name="types">Tipos de dados usados no layout</param>
		/// <returns>Código para uso no schema XML</returns>
		string GetStaticValue(ValuedElementVO element, List<string> types)
		{
			// With no case or whitespace handling, the value is enforced with fixed. Otherwise a
			// pattern type named after the element path is added.
			if (!element.IsCaseSensitiveValue && element.RemoveWhiteSpaceType == RemoveWhiteSpaceTypeEnum.Nothing)
				return "type=\"xs:string\" fixed=\"" + System.Security.SecurityElement.Escape(element.StaticValue) + '"';
			string newName = AdjustName(element.FullXPath);
			string complexType = "<xs:simpleType name=\"" + newName + "\"><xs:restriction base=\"xs:string\"><xs:pattern value=\"";
			if (element.RemoveWhiteSpaceType == RemoveWhiteSpaceTypeEnum.Left || element.RemoveWhiteSpaceType == RemoveWhiteSpaceTypeEnum.Both)
				complexType += "(\\s*)";
			string pattern = string.Empty;
			if (element.IsCaseSensitiveValue)
			{
				//Se possui CaseSensitive ignora o Case do campo do XML portanto precisa-se de um Regex para uma String Sensitiva[A-Za-a][5][a]
				for (int j = 0; j < element.StaticValue.Length; j++)
				{
					char valueChar = element.StaticValue[j];
					if (char.IsLetter(valueChar))
						pattern += "[" + char.ToLower(valueChar) + char.ToUpper(valueChar) + "]";
					else
						pattern += "[" + valueChar + "]";
				}
			}
			else
			{
				// In the non-case-sensitive branch, the static value is used as a regex as it is,
				// so regex metacharacters in it keep their meaning.
				pattern = element.StaticValue;
			}
			complexType += System.Security.SecurityElement.Escape(pattern);
			if (element.RemoveWhiteSpaceType == RemoveWhiteSpaceTypeEnum.Right || element.RemoveWhiteSpaceType == RemoveWhiteSpaceTypeEnum.Both)
				complexType += "(\\s*)";
			complexType += "\"/></xs:restriction></xs:simpleType>";
			// An element path met twice reuses the type already added under the same name.
			if (!types.Any(x => x.Contains("name=\"" + newName + '"')))
				types.Add(complexType);
			return "type=\"" + newName + '"';
		}

		/// <summary>
		/// Recuperar data Type do elemento de acordo com o guid
		/// </summary>
		/// <param name="guid">Guid deste Data Type</param>
		/// <param name="types">Tipos dos campos de XML</param>
		/// <param name="useds">Tipos que foram usados</param>
		/// <param name="dataTypes">Todos os tipos de dados</param>
		/// <param name="element">Elemento que requisitou</param>
		/// <returns>Novo tipo</returns>
		string GetType(string guid, List<string> types, Dictionary<string, DataTypeVO> useds, List<DataTypeVO> dataTypes, ValuedElementVO element)
		{
			if (element.IsStaticValue)
				return GetStaticValue(element, types);
			else if (element.IsSequential)
				return "type=\"xs:long\"";
			DataTypeVO result;
			// Used types are keyed by the upper-cased GUID, so lookups ignore case. An unknown
			// GUID falls back to xs:string.
			if (!useds.TryGetValue(guid.ToUpper(), out result))
			{
				//PEGAR O TYPE ATRAVÉS DO GUID NO ATRIBUTO
				result = dataTypes.FirstOrDefault(x => x.DataTypeGuid.Equals(guid, StringComparison.OrdinalIgnoreCase));
				if (result != null)
					useds.Add(result.DataTypeGuid.ToUpper(), result);
			}
			return result == null ? "type=\"xs:string\"" : "type=\"" + AdjustName(result.Name) + "\"";
		}

		string GetChildrenSchema(List<ElementVO> validatePath, ElementVO parent, List<ElementVO> elements, Dictionary<string, DataTypeVO> useds, List<DataTypeVO> dataTypes, List<string> types, string elementParent, bool required, List<string> duplicate = null)
		{
			string result = string.Empty;
			string xmlElements = string.Empty;
			int current = 0;
			if (parent?.ElementType == ElementTypeEnum.Choice)
			{
				//Isto evita erros aonde existe choice com campos duplicados ou [GroupTag Sequence]
				duplicate = elements.Where(x => x.ElementType != ElementTypeEnum.Sequence).GroupBy(x => x.Name).Where(x => x.Count() > 1).Select(x => x.First().Name).ToList();
				var asDuplicate = elements.Where(x => x.ElementType == ElementTypeEnum.Sequence).SelectMany<ElementVO, ElementVO>(x => (x as SequenceElementVO).Elements).GroupBy(x => x.Name).Where(x => x.Count() > 1).Select(x => x.First().Name).ToArray();
				duplicate.AddRange(asDuplicate);
			}
			// Leading attributes are handled first. current becomes the index of the first
			// non-attribute child, or -1 if every child is an attribute.
			for (int i = 0; i < elements.Count; i++)
			{
				var child = elements[i];
				child.ParentWithChildrenElement = parent;
				if (child.ElementType != ElementTypeEnum.Attribute)
				{
					current = i;
					break;
				}
				current = -1;
				xmlElements += GetElementSchema(validatePath, child, useds, dataTypes, types, duplicate, true);
			}
			// If only attributes are present, no compositor is emitted. With no elements at all,
			// current stays 0 and an empty compositor is emitted.
			if (elements.Count > 0 && current == -1)
				return result + xmlElements;
			bool empty = string.IsNullOrEmpty(elementParent);
			if (!empty)
				result += "<xs:" + elementParent + " minOccurs= \"" + (required ? "1" : "0") + "\">";
			for (; current < elements.Count; current++)
			{
				var child = elements[current];
				child.ParentWithChildrenElement = parent;
				// Without a compositor, required is passed down. Inside a compositor, children use
				// the default value true.
				if (empty)
					result += GetElementSchema(validatePath, child, useds, dataTypes, types, duplicate, required);
				else
					result += GetElementSchema(validatePath, child, useds, dataTypes, types, duplicate);
			}
			if (!empty)
				result += "</xs:" + elementParent + '>';
			return result + xmlElements;
		}
		#endregion
	}
}
