/*
 * Turns an XML layout's element tree into an XML Schema string, validates an XmlDocument against
 * it and returns readable error messages. GetSchema walks the layout's Elements through
 * GetElementSchema, which dispatches to one builder per element kind. The builders share three
 * collections: a dictionary of referenced data types, a list of named type definitions, and
 * validatePath, which holds repeating elements found inside GroupWithoutOrder groups (emitted as
 * xs:all). Validate first checks the document against the whole schema with errors under those
 * repeating elements suppressed. Then, for each of them, it rebuilds a reduced schema from its
 * ancestor chain with the real maxOccurs restored, validates again and reports only errors beneath
 * that element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Reflection;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using System.Xml.Linq;
using System.Windows.Forms;
using ObvoNo.ConnectUs.Core.Properties;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Layout
{
    public class XmlLayoutVO : LayoutVO
    {
        /// <summary>
        /// Each public field is read and written by XmlSerializer as a child element with the name
        /// given in its XmlElement attribute.
        /// </summary>
        [XmlElement("DeclarationXmlType")]
        public DeclarationXmlTypeEnum DeclarationXmlType;

        [XmlElement("IgnoreAttributesNamespaces")]
        public IgnoreAttributesNamespacesEnum IgnoreAttributesNamespaces;

        [XmlElement("XmlShemaValidatorPath")]
        public String XmlShemaValidatorPath;

        [XmlElement("EncodingName")]
        public String EncodingName;

        [XmlElement("UseXMLSchema")]
        public Boolean UseXMLSchema;

        [XmlElement("MakeErrorBySequence")]
        public Boolean MakeErrorBySequence;

        /// <summary>
        /// XmlSerializer calls this constructor before applying the elements it finds, so a layout
        /// deserialized without an IgnoreAttributesNamespaces element keeps OnlyNamespaces.
        /// </summary>
        public XmlLayoutVO()
            : base(LayoutTypeEnum.Xml)
        {
            IgnoreAttributesNamespaces = IgnoreAttributesNamespacesEnum.OnlyNamespaces;
        }

        /// <summary>
        /// Returns distinct error messages, and an empty array when the document passes. dataTypes
        /// supplies the definitions that the elements' DataTypeGuid values refer to. Any failure
        /// while building or compiling the schema yields one generic message instead of per-node
        /// errors. The document's Schemas property is replaced during the call.
        /// </summary>
        public String[] Validate(DataTypeVO[] dataTypes, XmlDocument xmlDocument)
        {
            List<String> errors = new List<String>();
            try
            {
                // GetSchema fills this with GroupTag and Tag elements that sit directly in a
                // GroupWithoutOrder and allow more than one occurrence; their maxOccurs is written
                // as 1 in the generated schema.
                List<ElementVO> validatePath = new List<ElementVO>();
                String schemaVo = null;
                // Rethrowing as ApplicationException sends any schema-building failure to the
                // generic-message handler rather than the XmlSchemaException handler.
                try { schemaVo = GetSchema(dataTypes, validatePath); }
                catch (Exception) { throw new ApplicationException(); }

                XmlDocument schema = new XmlDocument();
                schema.LoadXml(schemaVo);

                Type type = typeof(XmlSchemaValidationException);
                // The resource key and format arguments of each validation error are read through
                // these non-public properties, so the message can be rendered from this assembly's
                // Resources.
                PropertyInfo getResProp = type.GetProperty("GetRes", BindingFlags.Instance | BindingFlags.NonPublic);
                PropertyInfo args = type.GetProperty("Args", BindingFlags.Instance | BindingFlags.NonPublic);

                // This is a snapshot with repeats removed; validatePath itself shrinks inside the
                // loop.
                ElementVO[] elementVos = validatePath.Distinct().ToArray();
                // First pass, against the full schema. Errors under any validatePath entry are
                // suppressed here because those entries carry maxOccurs="1" in this schema.
                SetErrors(errors, xmlDocument, schema, validatePath, getResProp, args);
                for (var x = 0; x < elementVos.Length; x++)
                {
                    var vo = elementVos[x];
                    // GetNode locates the element's declaration in the full schema by walking the
                    // segments of FullXPath.
                    var node = GetNode(schema.DocumentElement, vo.FullXPath);

                    var doc = new XmlDocument() { Prefix = schema.DocumentElement.Prefix };
                    // SetParents copies the declaration and its ancestors into doc and returns the
                    // copied declaration. Its maxOccurs is then set back to the layout value, so a
                    // Tag with MaximumOccurrence 4 that was written as maxOccurs="1" becomes
                    // maxOccurs="4".
                    foreach (XmlAttribute attributes in SetParents(node, doc, true).Attributes)
                    {
                        if (attributes.Name.Equals("maxOccurs"))
                        {
                            // GroupTag entries are GroupTagElementVO; every other entry is treated
                            // as TagElementVO, the only other kind that GetGroupTag and GetTag add
                            // to validatePath.
                            int maxO = vo.Type == ElementTypeEnum.GroupTag ? (vo as GroupTagElementVO).MaximumOccurrence : (vo as TagElementVO).MaximumOccurrence;
                            attributes.Value = maxO.ToString();
                            break;
                        }
                    }
                    // Dropping vo from the suppression list lets its own errors through while the
                    // other repeating elements stay suppressed. The pathToValidate argument limits
                    // reporting to nodes under vo.FullXPath.
                    validatePath.Remove(vo);
                    SetErrors(errors, xmlDocument, doc, validatePath, getResProp, args, vo.FullXPath);
                    doc = null;
                }
                schema = null;
                schemaVo = null;
                elementVos = null;
                args = null;
                getResProp = null;
            }
            catch (ApplicationException)
            {
                errors.Add("Layout inválido para criação de um esquema XML");
            }
            catch (XmlSchemaException excSchema)
            {
                // An XmlSchemaException, such as one raised when the generated schema is added to
                // the schema set, is rendered the same way as validation errors. The generic text
                // is used when the exception has no resource key.
                Type type = typeof(XmlSchemaException);
                PropertyInfo getResProp = type.GetProperty("GetRes", BindingFlags.Instance | BindingFlags.NonPublic);
                PropertyInfo args = type.GetProperty("Args", BindingFlags.Instance | BindingFlags.NonPublic);

                String msg = getResProp.GetValue(excSchema, null) as String;
                if (String.IsNullOrEmpty(msg))
                {
                    errors.Add("Layout inválido para criação de um esquema XML");
                }
                else
                {
                    String[] argsmsg = args.GetValue(excSchema, null) as String[];
                    // Without arguments the resource string is used as is; otherwise string.Format
                    // fills its placeholders from Args.
                    String erro = (argsmsg == null || argsmsg.Length == 0) ? Resources.ResourceManager.GetString(msg) : string.Format(Resources.ResourceManager.GetString(msg), argsmsg);
                    errors.Add(erro);
                }
            }
            catch (Exception)
            {
                errors.Add("Layout inválido para criação de um esquema XML");
            }
            finally
            {
                // Runs on every exit path: it forces a full collection and blocks until pending
                // finalizers finish.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            // Both passes can report the same message, so Distinct keeps a single copy.
            return errors.Distinct().ToArray();
        }

        /// <summary>
        /// Replaces the document's schema set with schemaDocument under the empty target namespace,
        /// validates the whole document and appends "path - message" for each reported error. An
        /// error is skipped when pathToValidate is given and the error's path does not start with
        /// it, when its resource key is Sch_AllElement, or when its path starts with the FullXPath
        /// of any entry still in elements. Matching is by prefix, so the path "A/B10" is also
        /// treated as lying under "A/B1".
        /// </summary>
        private void SetErrors(List<String> errors, XmlDocument xmlDocument, XmlDocument schemaDocument, List<ElementVO> elements, PropertyInfo getResProp, PropertyInfo args, String pathToValidate = null)
        {
            xmlDocument.Schemas = new XmlSchemaSet();
            // Adding the generated text can throw XmlSchemaException, which Validate handles.
            xmlDocument.Schemas.Add(String.Empty, XmlReader.Create(new System.IO.StringReader(schemaDocument.InnerXml)));

            bool isNotNull = !String.IsNullOrEmpty(pathToValidate);

            xmlDocument.Validate(new ValidationEventHandler((validator, excContext) =>
            {
                // The failing node is converted to a path string; that string is compared with the
                // layout's FullXPath values and prefixed to the message.
                string applicationPath = ((excContext.Exception as XmlSchemaValidationException).SourceObject as XmlNode).GetApplicationPath();
                var xmlPAth = applicationPath.RelativePath();
                String msgException = getResProp.GetValue(excContext.Exception, null) as String;

                if (isNotNull && !xmlPAth.StartsWith(pathToValidate)) { return; }
                // Errors with the Sch_AllElement resource key are dropped in every pass.
                if ("Sch_AllElement".Equals(msgException, StringComparison.Ordinal) || elements.Any(x => xmlPAth.StartsWith(x.FullXPath, StringComparison.Ordinal))) { return; }

                String[] argsmsg = args.GetValue(excContext.Exception, null) as String[];
                String erro = (argsmsg == null || argsmsg.Length == 0) ? Resources.ResourceManager.GetString(msgException) : string.Format(Resources.ResourceManager.GetString(msgException), argsmsg);

                errors.Add(applicationPath + " - " + erro);
            }));
        }

        /// <summary>
        /// Removes an "id" attribute if one is present and returns the same node for chaining.
        /// Nodes whose Attributes is null, such as an XmlAttribute, come back unchanged.
        /// </summary>
        private T AdjustNode<T>(T node) where T : XmlNode
        {
            if (node.Attributes == null)
            {
                return node;
            }

            XmlAttribute att = node.Attributes["id"];
            if (att != null)
            {
                node.Attributes.Remove(att);
            }
            return node;
        }

        /// <summary>
        /// Recursively rebuilds in newDocument the chain from the schema root down to node and
        /// returns the copy of node. The recursion climbs first, so ancestors exist before their
        /// children; it stops at the XmlDocument, and the topmost element is appended to
        /// newDocument itself. The node passed with first=true is imported deep, with its subtree.
        /// Its direct parent (parent=true) is replaced by an xs:choice with maxOccurs unbounded,
        /// which is what gets attached one level up. All other ancestors are imported shallow.
        /// </summary>
        private XmlNode SetParents(XmlNode node, XmlDocument newDocument, bool first = false, bool parent = false)
        {
            if (node == null || node is XmlDocument) { return null; }

            // Only the call for the target node marks the next level up as its direct parent.
            XmlNode parentNode = ((first) ? SetParents(node.ParentNode, newDocument, false, true) : SetParents(node.ParentNode, newDocument, false, false));

            XmlNode xmlNode = null;
            if (parent)
            {
                XmlNode seq = newDocument.CreateElement(node.Prefix, "sequence", node.NamespaceURI);
                foreach (XmlAttribute itAttribute in node.Attributes)
                {
                    XmlAttribute attr = newDocument.ImportNode(itAttribute, false) as XmlAttribute;
                    seq.Attributes.Append(AdjustNode(attr));
                }
                // The choice is returned for this level, so the target declaration and the earlier
                // siblings that SetPrev copies all sit in an unbounded choice and may repeat in
                // any order.
                XmlElement choice = newDocument.CreateElement(node.Prefix, "choice", node.NamespaceURI);
                XmlAttribute att = newDocument.CreateAttribute("maxOccurs");
                att.Value = "unbounded";
                choice.Attributes.Append(AdjustNode(att));

                seq.AppendChild(AdjustNode(choice));
                xmlNode = choice;
            }
            else
            {
                // A shallow import keeps the element and its attributes but not its children; only
                // the target keeps its subtree.
                xmlNode = newDocument.ImportNode(node, first);
            }

            if (parentNode == null)
            {
                newDocument.AppendChild(AdjustNode(xmlNode));
            }
            else
            {
                // SetPrev runs before AppendChild, so the copied earlier siblings precede this
                // node as they did in the original.
                SetPrev(node, parentNode, newDocument);
                parentNode.AppendChild(AdjustNode(xmlNode));
            }
            return xmlNode;
        }

        /// <summary>
        /// Copies into parent the siblings that come before node in its original parent, and stops
        /// on reaching node, so later siblings are left out. At the schema's top level, a
        /// simpleType sibling is copied whole so the type definitions written before the element
        /// stay available. Any other sibling is copied without its children.
        /// </summary>
        private void SetPrev(XmlNode node, XmlNode parent, XmlDocument document)
        {
            if (node == null || node.ParentNode == null)
            {
                return;
            }

            foreach (XmlNode xmlNode in node.ParentNode.ChildNodes)
            {
                if (node == xmlNode) { return; }

                // The check applies only when the rebuilt parent is the document element, that is,
                // the xs:schema copy.
                if ((parent.ParentNode is XmlDocument) && xmlNode.LocalName.Equals("simpleType", StringComparison.Ordinal))
                {
                    var newNode = document.ImportNode(xmlNode, true);
                    parent.AppendChild(AdjustNode(newNode));
                    continue;
                }

                var newXmlNode = document.ImportNode(xmlNode, false);
                foreach (XmlAttribute itAttribute in xmlNode.Attributes)
                {
                    // Re-appending an attribute that has the same name replaces the copy made by
                    // ImportNode.
                    if (itAttribute.Name.Equals("maxOccurs", StringComparison.Ordinal) || itAttribute.Name.Equals("name", StringComparison.Ordinal))
                    {
                        XmlAttribute attr = document.ImportNode(itAttribute, true) as XmlAttribute;
                        newXmlNode.Attributes.Append(AdjustNode(attr));
                    }
                }

                // A sibling's minOccurs is replaced with "0", so minOccurs="2" becomes "0" and the
                // sibling shell is never required in the reduced schema.
                if (xmlNode.Attributes != null && xmlNode.Attributes["minOccurs"] != null)
                {
                    XmlAttribute attr = document.ImportNode(xmlNode.Attributes["minOccurs"], true) as XmlAttribute;
                    attr.Value = "0";
                    newXmlNode.Attributes.Append(AdjustNode(attr));
                }
                parent.AppendChild(AdjustNode(newXmlNode));
            }
        }

        /// <summary>
        /// Builds the schema text. Each top-level element is generated with first=true, which drops
        /// attributes at that level and the min/max bounds of a root GroupTag. Named types
        /// accumulate in types and referenced data types in used. The output order is: the named
        /// types from types, then one simpleType per used data type, then the element declarations,
        /// all inside an xs:schema with qualified elements.
        /// </summary>
        private String GetSchema(DataTypeVO[] dataTypes, List<ElementVO> validatePath)
        {
            Dictionary<String, DataTypeVO> used = new Dictionary<String, DataTypeVO>();

            String elements = String.Empty;
            List<String> types = new List<String>();
            for (int x = 0; x < this.Elements.Length; x++)
            {
                String element = this.GetElementSchema(validatePath, this.Elements[x], used, dataTypes, types, null, true, true);
                elements += element;
            }

            StringBuilder xmlDataTypes = new StringBuilder();
            for (int x = 0; x < types.Count; x++)
            {
                xmlDataTypes.Append(types[x]);
            }

            // used is keyed by the upper-cased guid, so a data type referenced by several elements
            // gets only one definition.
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

                    default:
                        break;
                }
            }

            string schema = "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" elementFormDefault=\"qualified\" attributeFormDefault=\"unqualified\">" +
                    xmlDataTypes +
                    elements +
                "</xs:schema>";
            return schema;
        }

        /// <summary>
        /// Each path segment is resolved with GetChildNode from the previous match, and the walk
        /// returns null as soon as a segment is not found. For "Root/Item" it finds the element
        /// named Root under xs:schema, then Item below it.
        /// </summary>
        private XmlNode GetNode(XmlNode node, String path)
        {
            var paths = path.Split('/');
            for (int i = 0; i < paths.Length; i++)
            {
                node = GetChildNode(node, paths[i]);
                if (node == null) { return null; }
            }
            return node;
        }

        /// <summary>
        /// Matches a child by its name attribute or by its local name, searching at most three
        /// levels down so that xs:complexType and compositor wrappers are skipped. For example,
        /// Item under Root is found via complexType, then sequence, then element: count goes 1, 2,
        /// 3, and at 3 the search stops descending.
        /// </summary>
        private XmlNode GetChildNode(XmlNode node, string name, int count = 1)
        {
            bool canAccess = count < 3;
            foreach (XmlNode itNode in node.ChildNodes)
            {
                if (name.Equals(itNode.Attributes["name"]?.Value, StringComparison.Ordinal)) { return itNode; }
                if (itNode.LocalName.Equals(name, StringComparison.Ordinal)) { return itNode; }

                if (canAccess)
                {
                    var inNode = GetChildNode(itNode, name, count + 1);
                    if (inNode != null)
                    {
                        return inNode;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Makes a name usable as a schema type name by turning each of ( ) , space / \ into "__".
        /// "A/B" becomes "A__B", "Valor (R$)" becomes "Valor____R$__", and null stays null.
        /// </summary>
        public String AdjustName(String name)
        {
            return name?.Replace("(", "__").Replace(")", "__").Replace(",", "__").Replace(" ", "__").Replace("/", "__").Replace("\\", "__");
        }

        private void SetRegexType(StringBuilder xmlDataTypes, DataTypeVO dataType)
        {
            // When ValidateRegex returns false, a fixed placeholder pattern is written in place of
            // the configured expression.
            Boolean regex = dataType.RegexValidate.ValidateRegex();
            xmlDataTypes.Append("<xs:simpleType name=\"" + AdjustName(dataType.Name) + "\"><xs:restriction  base=\"xs:string\">" +
                    "<xs:pattern value=\"" + (regex ? dataType.RegexValidate : "[Pattern configurado está inválido]") + "\" />" +
                "</xs:restriction></xs:simpleType>");
        }

        /// <summary>
        /// Both emits one pattern for true and one for false; True or False emits just the one
        /// value.
        /// </summary>
        private void SetBooleanType(StringBuilder xmlDataTypes, DataTypeVO dataType)
        {
            xmlDataTypes.Append("<xs:simpleType name=\"" + AdjustName(dataType.Name) + "\"><xs:restriction base=\"xs:string\">");
            xmlDataTypes.Append("<xs:pattern value=\"");
            switch (dataType.BooleanResultType)
            {
                case BooleanResultTypeEnum.Both:
                    // The pattern accepts any letter case, for example [tT][rR][uU][eE]. Two
                    // pattern facets in one restriction are alternatives, so either word is
                    // accepted.
                    string value = GetCaseNonSensitiveValue("true");
                    xmlDataTypes.Append(value + "\" />");
                    xmlDataTypes.Append("<xs:pattern value=\"");
                    value = GetCaseNonSensitiveValue("false");
                    xmlDataTypes.Append(value + "\" />");
                    break;

                case BooleanResultTypeEnum.True:
                    value = GetCaseNonSensitiveValue("true");
                    xmlDataTypes.Append(value + "\" />");
                    break;

                case BooleanResultTypeEnum.False:
                    value = GetCaseNonSensitiveValue("false");
                    xmlDataTypes.Append(value + "\" />");
                    break;

                default:
                    break;
            }

            xmlDataTypes.Append("</xs:restriction></xs:simpleType>");
        }

        /// <summary>
        /// Splits DelimitedValue on Delimiter and writes one facet per non-empty item, so "A;;b"
        /// with ';' yields facets for "A" and "b" only.
        /// </summary>
        private void SetEnumerationType(StringBuilder xmlDataTypes, DataTypeVO dataType)
        {
            Char delimiter = dataType.Delimiter;
            string[] values = dataType.DelimitedValue.Split(delimiter);

            xmlDataTypes.Append("<xs:simpleType name=\"" + AdjustName(dataType.Name) + "\"><xs:restriction base=\"xs:string\">");

            foreach (var itValue in values)
            {
                if (String.IsNullOrEmpty(itValue)) { continue; }
                String facet = "enumeration";

                String value = itValue;
                // When IsCaseSensitiveValue is set, each value becomes a pattern that matches any
                // letter case instead of an exact enumeration facet.
                if (dataType.IsCaseSensitiveValue)
                {
                    value = GetCaseNonSensitiveValue(itValue);
                    facet = "pattern";
                }

                xmlDataTypes.Append("<xs:" + facet + " value=\"" + value + "\" />");
            }
            xmlDataTypes.Append("</xs:restriction></xs:simpleType>");
        }

        /// <summary>
        /// Wraps every character in a bracket class, adding both cases for letters: "A-1" becomes
        /// "[aA][-][1]".
        /// </summary>
        private string GetCaseNonSensitiveValue(string inputValue)
        {
            var value = String.Empty;
            for (int i = 0; i < inputValue.Length; i++)
            {
                var strValue = inputValue[i];
                if (Char.IsLetter(strValue))
                {
                    value += "[" + Char.ToLower(strValue) + Char.ToUpper(strValue) + "]";
                }
                else
                {
                    value += "[" + strValue + "]";
                }
            }
            return value;
        }

        /// <summary>
        /// With no DateTimeFormat the value must be a standard xs:dateTime; otherwise it is a
        /// string checked by a digit pattern derived from the format.
        /// </summary>
        private void SetDateTimeType(StringBuilder xmlDataTypes, DataTypeVO dataType)
        {
            if (String.IsNullOrEmpty(dataType.DateTimeFormat))
            {
                xmlDataTypes.Append("<xs:simpleType name=\"" + AdjustName(dataType.Name) + "\"><xs:restriction  base=\"xs:dateTime\">" +
                "</xs:restriction></xs:simpleType>");
                return;
            }

            // The format is lower-cased, and each y, m, d, h and s becomes one digit class, so
            // "dd/MM/yyyy" gives "[0-9][0-9]/[0-9][0-9]/[0-9][0-9][0-9][0-9]". Separators pass
            // through as literals.
            var regexDate = dataType.DateTimeFormat.ToLower().Replace("y", "[0-9]").Replace("m", "[0-9]").Replace("d", "[0-9]").Replace("h", "[0-9]").Replace("s", "[0-9]");

            xmlDataTypes.Append("<xs:simpleType name=\"" + AdjustName(dataType.Name) + "\"><xs:restriction  base=\"xs:string\">" +
                    "<xs:pattern value=\"" + regexDate + "\" />" +
                "</xs:restriction></xs:simpleType>");
        }

        /// <summary>
        /// Writes a restriction of xs:long with bounds from MinimumValue and MaximumValue. The
        /// upper bound is written only when MaximumValue is above 0, and it is raised to the
        /// minimum if lower: min 10 with max 5 gives maxInclusive 10.
        /// </summary>
        private void SetIntegerType(StringBuilder xmlDataTypes, DataTypeVO dataType)
        {
            xmlDataTypes.Append("<xs:simpleType name=\"" + AdjustName(dataType.Name) + "\"><xs:restriction  base=\"xs:long\">");

            if (dataType.MinimumValue.HasValue)
            {
                xmlDataTypes.Append("<xs:minInclusive value=\"" + dataType.MinimumValue.Value + "\"/>");
            }

            if (dataType.MaximumValue.HasValue && dataType.MaximumValue > 0)
            {
                long value = dataType.MaximumValue.Value;
                if (dataType.MinimumValue.HasValue && value < dataType.MinimumValue.Value)
                {
                    value = dataType.MinimumValue.Value;
                }
                xmlDataTypes.Append("<xs:maxInclusive value=\"" + value + "\"/>");
            }

            xmlDataTypes.Append("</xs:restriction></xs:simpleType>");
        }

        private void SetDecimalType(StringBuilder xmlDataTypes, DataTypeVO dataType)
        {
            // When both digit counts are missing or 0, the value is a plain xs:decimal. Otherwise
            // it is a string pattern with a required separator and fractional part, and a missing
            // count defaults to 1.
            xmlDataTypes.Append("<xs:simpleType name=\"" + AdjustName(dataType.Name) + "\">");

            if ((!dataType.DecimalSecondCount.HasValue || dataType.DecimalSecondCount == 0) &&
                (!dataType.DecimalFirstCount.HasValue || dataType.DecimalFirstCount == 0))
            {
                xmlDataTypes.Append("<xs:restriction  base=\"xs:decimal\">");
            }
            else
            {
                // With DecimalFirstCount 5, DecimalSecondCount 2 and NumericCharacter ',', the
                // pattern is (\d{1,5})(\,\d{1,2}) and maxLength is 8: both parts plus one
                // character for the separator.
                var scale = dataType.DecimalSecondCount ?? 1;
                var precision = dataType.DecimalFirstCount ?? 1;
                xmlDataTypes.Append("<xs:restriction  base=\"xs:string\">" +
                "<xs:pattern value=\"(\\d{1," + precision + "})(\\" + dataType.NumericCharacter + "\\d{1," + scale + "})\"/>" +
                "<xs:maxLength value=\"" + (scale + precision + 1) + "\"/>");
            }

            xmlDataTypes.Append("</xs:restriction></xs:simpleType>");
        }

        /// <summary>
        /// Length facets are written only for values above 0, and maxLength is raised to minLength
        /// when smaller: min 3 with max 2 gives maxLength 3.
        /// </summary>
        private void SetStringType(StringBuilder xmlDataTypes, DataTypeVO dataType)
        {
            xmlDataTypes.Append("<xs:simpleType name=\"" + AdjustName(dataType.Name) + "\"><xs:restriction  base=\"xs:string\">");
            if (dataType.MinimumLength.HasValue && dataType.MinimumLength > 0)
            {
                xmlDataTypes.Append("<xs:minLength value=\"" + dataType.MinimumLength.Value + "\"/>");
            }

            if (dataType.MaximumLength.HasValue && dataType.MaximumLength > 0)
            {
                long value = dataType.MaximumLength.Value;
                if (dataType.MinimumLength.HasValue && value < dataType.MinimumLength.Value)
                {
                    value = dataType.MinimumLength.Value;
                }
                xmlDataTypes.Append("<xs:maxLength value=\"" + value + "\"/>");
            }
            xmlDataTypes.Append("</xs:restriction></xs:simpleType>");
        }

        /// <summary>
        /// Attributes at the root level (first) and names starting with xmlns or xsi in any case
        /// produce nothing. Otherwise it returns a self-closing xs:attribute with use required or
        /// optional and the type from GetType.
        /// </summary>
        private String GetAttribute(ElementVO element, Dictionary<String, DataTypeVO> useds, DataTypeVO[] dataTypes, List<String> types, Boolean first = false)
        {
            if (first) { return (String.Empty); }

            AttributeElementVO itm = (element as AttributeElementVO);
            if (itm.Name.ToLower().StartsWith("xmlns") || itm.Name.ToLower().StartsWith("xsi")) { return (String.Empty); }

            string value = String.Empty;
            String type = GetType(itm.DataTypeGuid, types, useds, dataTypes, itm);
            String response = "<xs:attribute name=\"" + element.Name + "\" use=\"" + (element.IsRequired ? "required" : "optional") + "\" " + type;
            if (String.IsNullOrEmpty(value))
            {
                return (response + "/>");
            }
            return (response + "><xs:simpleType>" + value + "</xs:simpleType></xs:attribute>");
        }

        /// <summary>
        /// Children are emitted directly inside xs:choice, with no inner compositor.
        /// GetChildrenSchema also computes the duplicate names for this choice.
        /// </summary>
        private String GetChoice(List<ElementVO> validatePath, ElementVO element, Dictionary<String, DataTypeVO> useds, DataTypeVO[] dataTypes, List<String> types)
        {
            var choice = (element as ChoiceElementVO);

            String value = GetChildrenSchema(validatePath, choice, choice.Elements, useds, dataTypes, types, null, true);
            return ("<xs:choice minOccurs=\"" + (choice.IsRequired ? "1" : "0") + "\">" + value + "</xs:choice>");
        }

        /// <summary>
        /// Builds an element with complex content for a GroupTag. Elements with NotRealizeParser
        /// get a declaration without a type, so their content is not checked; IgnoreElementInParser
        /// elements are left out entirely.
        /// </summary>
        private String GetGroupTag(List<ElementVO> validatePath, ElementVO element, Dictionary<String, DataTypeVO> useds, DataTypeVO[] dataTypes, List<String> types, List<String> duplicate = null, Boolean first = false)
        {
            GroupTagElementVO child = (element as GroupTagElementVO);
            if (child.NotRealizeParser)
            {
                if (element.ParentWithChildrenElement == null)
                {
                    return ("<xs:element name=\"" + element.Name + "\" />");
                }
                if (element.ParentWithChildrenElement.Type == ElementTypeEnum.GroupWithoutOrder)
                {
                    return ("<xs:element name=\"" + element.Name + "\" minOccurs =\"0\" />");
                }
                return ("<xs:element name=\"" + element.Name + "\" maxOccurs=\"" + child.MaximumOccurrence + "\" minOccurs =\"" + child.MinimalOccurrence + "\" />");
            }
            if (child.IgnoreElementInParser)
            {
                return (String.Empty);
            }

            // xs:all allows at most one occurrence per child, so a repeating GroupTag directly
            // under a GroupWithoutOrder is capped at 1 here and recorded in validatePath for the
            // second pass in Validate.
            Boolean multipleValue = element.ParentWithChildrenElement?.Type == ElementTypeEnum.GroupWithoutOrder && child.MaximumOccurrence > 1;
            if (multipleValue)
            {
                validatePath.Add(element);
            }

            // A required element with MinimalOccurrence 3 and MaximumOccurrence 5 gets min 3 and
            // max 5 under a sequence, but max 1 under a GroupWithoutOrder; an optional element
            // always gets min 0.
            String min = child.IsRequired ? (child.MinimalOccurrence > 1 ? child.MinimalOccurrence.ToString() : "1") : "0";
            String max = child.MaximumOccurrence > 1 ? (multipleValue ? 1 : child.MaximumOccurrence).ToString() : "1";

            String minMax = "maxOccurs=\"" + max + "\" minOccurs=\"" + min + "\"";
            String response = "<xs:element name=\"" + element.Name + "\" " + minMax;
            // A root-level GroupTag is written without occurrence bounds, because top-level
            // declarations in a schema cannot carry them.
            if (first)
            {
                response = ("<xs:element name=\"" + element.Name + "\"");
            }

            // A default "sequence" wrapper is added unless the first non-attribute child is itself
            // a Sequence or GroupWithoutOrder, which writes its own compositor. When there are no
            // non-attribute children, value is null and the wrapper is still added.
            var value = child.Elements.FirstOrDefault(x => x.Type != ElementTypeEnum.Attribute)?.Type;
            String sequence = ((value != ElementTypeEnum.Sequence) && (value != ElementTypeEnum.GroupWithoutOrder)) ? "sequence" : null;
            String childrenData = GetChildrenSchema(validatePath, child, child.Elements, useds, dataTypes, types, sequence, !child.AcceptEmpty);

            // Names repeated within a choice get a named complexType keyed by the adjusted
            // FullXPath. It is added to types only once, and each occurrence references it by
            // type.
            if (duplicate?.Contains(child.Name) == true)
            {
                String name = AdjustName(child.FullXPath);
                if (!types.Any(x => x.Contains("name=\"" + name + "\"")))
                {
                    types.Add("<xs:complexType name=\"" + name + "\">" + childrenData + "</xs:complexType>");
                }
                return (response + " type=\"" + name + "\" />");
            }

            return (response + "><xs:complexType>" + childrenData + "</xs:complexType></xs:element>");
        }

        /// <summary>
        /// Builds an element for a Tag. Occurrence bounds follow the same rules as in GetGroupTag.
        /// Without children it is a simple element of the data type; with children it is a
        /// simpleContent extension of that type.
        /// </summary>
        private string GetTag(List<ElementVO> validatePath, ElementVO element, Dictionary<String, DataTypeVO> useds, DataTypeVO[] dataTypes, List<String> types, List<String> duplicate = null)
        {
            TagElementVO child = (element as TagElementVO);

            Boolean multipleValue = element.ParentWithChildrenElement?.Type == ElementTypeEnum.GroupWithoutOrder && child.MaximumOccurrence > 1;
            if (multipleValue)
            {
                validatePath.Add(element);
            }

            String min = child.IsRequired ? (child.MinimalOccurrence > 1 ? child.MinimalOccurrence.ToString() : "1") : "0";
            String max = child.MaximumOccurrence > 1 ? (multipleValue ? 1 : child.MaximumOccurrence).ToString() : "1";

            String minMax = "minOccurs=\"" + min + "\" maxOccurs=\"" + max + "\" ";
            String enclosing = "<xs:element name=\"" + element.Name + "\" " + minMax;
            String type = GetType(child.DataTypeGuid, types, useds, dataTypes, child);

            if (child.Elements.Length == 0)
            {
                return (enclosing + type + "/>");
            }

            String data = GetChildrenSchema(validatePath, child, child.Elements, useds, dataTypes, types, null, true);
            // Pulls the type name out of the string from GetType: from type="xs:string" fixed="x"
            // it takes xs:string. Only this name is reused for the base below, so a fixed value
            // does not carry into the extension.
            int start = type.IndexOf("type=\"") + 6;
            int end = type.IndexOf('"', start);
            String baseType = type.Substring(start, end - start);

            if (duplicate?.Contains(child.Name) == true)
            {
                // For FullXPath "Root/Item" and Name "Item" the type name is "Root__Item___Item".
                // Only the type value is swapped, so any fixed attribute stays on the element.
                String name = AdjustName(child.FullXPath + "___" + child.Name);
                if (!types.Any(x => x.Contains("name=\"" + name + "\"")))
                {
                    types.Add("<xs:complexType name=\"" + name + "\"><xs:simpleContent><xs:extension base=\"" + baseType + "\">" + data + "</xs:extension></xs:simpleContent></xs:complexType>");
                }
                type = type.Replace("type=\"" + baseType + "\"", "type=\"" + name + "\"");
                return (enclosing + type + "/>");
            }

            return (enclosing + "><xs:complexType><xs:simpleContent><xs:extension base=\"" + baseType + "\">" + data + "</xs:extension></xs:simpleContent></xs:complexType></xs:element>");
        }

        /// <summary>
        /// Dispatches on the element kind. GroupWithoutOrder children go inside xs:all and Sequence
        /// children inside xs:sequence, each marked required only if the caller's required flag and
        /// the group's IsRequired are both true. Empty groups and unknown kinds produce an empty
        /// string.
        /// </summary>
        private String GetElementSchema(List<ElementVO> validatePath, ElementVO element, Dictionary<String, DataTypeVO> useds, DataTypeVO[] dataTypes, List<String> types, List<String> duplicate = null, Boolean @required = true, Boolean first = false, Boolean complexType = false)
        {
            switch (element.Type)
            {
                case ElementTypeEnum.Attribute:
                    return (GetAttribute(element, useds, dataTypes, types, first));

                case ElementTypeEnum.Choice:
                    return (GetChoice(validatePath, element, useds, dataTypes, types));

                case ElementTypeEnum.GroupTag:
                    return GetGroupTag(validatePath, element, useds, dataTypes, types, duplicate, first);

                case ElementTypeEnum.Tag:
                    return (GetTag(validatePath, element, useds, dataTypes, types, duplicate));

                case ElementTypeEnum.GroupWithoutOrder:
                    GroupWithoutOrderElementVO group = (element as GroupWithoutOrderElementVO);
                    if (group.Elements.Length == 0) { return (String.Empty); }
                    return (GetChildrenSchema(validatePath, group, group.Elements, useds, dataTypes, types, "all", @required && group.IsRequired, duplicate));

                case ElementTypeEnum.Sequence:
                    SequenceElementVO sequence = (element as SequenceElementVO);
                    if (sequence.Elements.Length == 0) { return (String.Empty); }
                    return (GetChildrenSchema(validatePath, sequence, sequence.Elements, useds, dataTypes, types, "sequence", @required && sequence.IsRequired, duplicate));

                default:
                    break;
            }
            return (String.Empty);
        }

        /// <summary>
        /// Returns the type attribute text for an element with a static value. Without case folding
        /// or whitespace trimming, it is an xs:string with a fixed value. Otherwise it is a named
        /// pattern type keyed by the adjusted FullXPath and added to types once.
        /// </summary>
        private String GetStaticValue(ValuedElementVO element, List<String> types)
        {
            if (!element.IsCaseSensitiveValue && element.RemoveWhiteSpaceType == RemoveWhiteSpaceTypeEnum.Nothing)
            {
                return ("type=\"xs:string\" fixed=\"" + System.Security.SecurityElement.Escape(element.StaticValue) + "\"");
            }

            String name = this.AdjustName(element.FullXPath);
            String type = "<xs:simpleType name=\"" + name + "\"><xs:restriction base=\"xs:string\"><xs:pattern value=\"";
            // Trimming settings make surrounding whitespace optional. For example, StaticValue
            // "Ok" with case folding and Both gives the pattern (\s*)[oO][kK](\s*). The value is
            // XML-escaped before it is inserted.
            if (element.RemoveWhiteSpaceType == RemoveWhiteSpaceTypeEnum.Left || element.RemoveWhiteSpaceType == RemoveWhiteSpaceTypeEnum.Both)
            {
                type += "(\\s*)";
            }

            String value = string.Empty;
            if (element.IsCaseSensitiveValue)
            {
                for (Int32 x = 0; x < element.StaticValue.Length; x++)
                {
                    var strValue = element.StaticValue[x];
                    if (Char.IsLetter(strValue))
                    {
                        value += "[" + Char.ToLower(strValue) + Char.ToUpper(strValue) + "]";
                    }
                    else
                    {
                        value += "[" + strValue + "]";
                    }
                }
            }
            else
            {
                value = element.StaticValue;
            }

            type += System.Security.SecurityElement.Escape(value);

            if (element.RemoveWhiteSpaceType == RemoveWhiteSpaceTypeEnum.Right || element.RemoveWhiteSpaceType == RemoveWhiteSpaceTypeEnum.Both)
            {
                type += "(\\s*)";
            }
            type += "\"/></xs:restriction></xs:simpleType>";

            if (!types.Any(t => t.Contains("name=\"" + name + "\"")))
            {
                types.Add(type);
            }
            return ("type=\"" + name + "\"");
        }

        /// <summary>
        /// Static values and sequential elements are handled first. Any other element takes its
        /// data type by guid, compared case-insensitively; the result falls back to xs:string when
        /// no data type matches.
        /// </summary>
        private string GetType(string guid, List<string> types, Dictionary<string, DataTypeVO> useds, DataTypeVO[] dataTypes, ValuedElementVO element)
        {
            if (element.IsStaticValue)
            {
                return (GetStaticValue(element, types));
            }

            if (element.IsSequential)
            {
                return ("type=\"xs:long\"");
            }

            DataTypeVO dataType;
            // Registering the data type in useds is what makes GetSchema emit its simpleType
            // definition later.
            if (!useds.TryGetValue(guid.ToUpper(), out dataType))
            {
                dataType = dataTypes.FirstOrDefault(x => x.DataTypeGuid.Equals(guid, StringComparison.OrdinalIgnoreCase));
                if (dataType != null)
                {
                    useds.Add(dataType.DataTypeGuid.ToUpper(), dataType);
                }
            }
            return (dataType == null) ? "type=\"xs:string\"" : ("type=\"" + AdjustName(dataType.Name) + "\"");
        }

        /// <summary>
        /// Generates the children of parent inside an optional compositor (elementParent) with
        /// minOccurs 1 or 0. Leading attributes are collected separately and appended after the
        /// compositor. Each child's ParentWithChildrenElement is set before it is generated,
        /// because GetGroupTag and GetTag read it to detect repeating children of a
        /// GroupWithoutOrder.
        /// </summary>
        private String GetChildrenSchema(List<ElementVO> validatePath, ElementVO parent, ElementVO[] elements, Dictionary<String, DataTypeVO> useds, DataTypeVO[] dataTypes, List<String> types, String elementParent, Boolean required, List<String> duplicate = null)
        {
            String isRequired = required ? "1" : "0";
            String response = String.Empty;
            String blok = String.Empty;
            Int32 has = 0;

            if (parent?.Type == ElementTypeEnum.Choice)
            {
                // For a choice, duplicates are names that repeat among the non-sequence children,
                // plus names that repeat across the children of its sequences. Children Tag A, Tag
                // A, Sequence{B} and Sequence{B} give ["A", "B"].
                duplicate = elements.Where(x => x.Type != ElementTypeEnum.Sequence).GroupBy(x => x.Name).Where(x => x.Count() > 1).Select(x => x.First().Name).ToList();
                String[] sequenceDuplicates = elements.Where(x => x.Type == ElementTypeEnum.Sequence).SelectMany(x => (x as SequenceElementVO).Elements).GroupBy(x => x.Name).Where(x => x.Count() > 1).Select(x => x.First().Name).ToArray();
                duplicate.AddRange(sequenceDuplicates);
            }

            // Stops at the first non-attribute and stores its index in has. With [attr x, attr y,
            // tag t], has becomes 2 and x and y go into blok.
            for (Int32 x = 0; x < elements.Length; x++)
            {
                var it = elements[x];
                it.ParentWithChildrenElement = parent;

                if (it.Type != ElementTypeEnum.Attribute)
                {
                    has = x;
                    break;
                }
                has = -1;
                blok += this.GetElementSchema(validatePath, it, useds, dataTypes, types, duplicate, true, false, false);
            }

            // When every element is an attribute, no compositor is written. An empty list leaves
            // has at 0 and produces an empty compositor.
            if (elements.Length != 0 && has == -1)
            {
                return (response + blok);
            }

            Boolean withoutParent = String.IsNullOrEmpty(elementParent);
            if (!withoutParent)
            {
                response += ("<xs:" + elementParent + " minOccurs= \"" + isRequired + "\">");
            }

            for (int x = has; x < elements.Length; x++)
            {
                var it = elements[x];
                it.ParentWithChildrenElement = parent;
                // Without a compositor the caller's required flag passes down; inside one,
                // children are generated with required=true.
                response += (withoutParent ? this.GetElementSchema(validatePath, it, useds, dataTypes, types, duplicate, required) : this.GetElementSchema(validatePath, it, useds, dataTypes, types, duplicate, true));
            }

            if (!withoutParent)
            {
                response += "</xs:" + elementParent + ">";
            }
            // Attributes come after the compositor, the order a complexType requires.
            return (response + blok);
        }
    }
}
