/*
 * Builds an XML layout tree from the XSD file named in an importer configuration. The entry method
 * resets the per-call state, reads and compiles the schema together with its includes, and then
 * walks the compiled global elements recursively. Each element, attribute, sequence and choice
 * becomes an import entry, placed under its parent by a slash-joined path held in _currentXPath.
 * Parents are found in lists of group-tag, sequence and choice entries that fill up during the
 * walk, so a container must be recorded before its children are processed. A second recursive pass
 * turns the import tree, rooted at the first complex global element, into layout element objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using ObvoNo.Map4Connect.Helper.General;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Document.Parent;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Schema.Parent;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.LayoutImporter.Service
{
    /// <summary>
    /// Holds mutable walk state in instance fields. InicializeVariables resets these fields at the
    /// start of each CreateXmlLayoutByXsd call, so a reused instance starts each import empty.
    /// </summary>
    public class XmlSchemaImporterFactory {
        /// <summary>
        /// Starts as the schema read from the configured file. CreateXmlSchemaSet may replace it
        /// with the first key of the include dictionary.
        /// </summary>
        private XmlSchema _parentSchema;
        private ConfigurationImporterVO _configurationImporter;
        /// <summary>
        /// Entry for the first global element with a complex type, and the root of the import tree.
        /// It stays null until that element is seen, and ProcessGroupTagElement uses this null
        /// check to choose between the root path and the child path.
        /// </summary>
        private XmlSchemaImportElementVO _rootSchema;
        /// <summary>
        /// Lists of created entries. GetParentElementXPath and GetCurrentXmlSchemaObjectByXPath
        /// search them to find the parent of a new entry, so each entry must be added before its
        /// children are walked.
        /// </summary>
        private List<XmlSchemaImportElementVO> _groupTagXmlSchemaElements;
        private List<XmlSchemaImportElementVO> _choiceXmlSchemaElements;
        private List<XmlSchemaImportElementVO> _sequenceXmlSchemaElements;
        private List<XmlSchemaImportElementVO> _tagXmlSchemaElements;
        /// <summary>
        /// Path of the element or container being processed, such as "Invoice/Sequence/Item".
        /// Several methods write it, and the Create*XmlSchema methods copy it into the XPath of the
        /// entry they build.
        /// </summary>
        private string _currentXPath;
        /// <summary>
        /// Full paths of include files whose own includes have already been followed. HashSet.Add
        /// returns false on a repeat, which stops include cycles from recursing without end.
        /// </summary>
        private HashSet<string> _loadedIncludePaths;

        public XmlLayoutVO CreateXmlLayoutByXsd(ConfigurationImporterVO configurationImporter) {
            try {
                // When this check returns false, nothing is read and the method falls through to
                // return null without a message.
                if (LicenseController.Instance.VerifyIsLicensed()) {
                    // The order is required: the state must be reset before the walk fills it, and
                    // the layout pass reads _rootSchema and the entry tree that the walk built.
                    this.InicializeVariables(configurationImporter);
                    this.CreateXmlSchemaObject();
                    return this.CreateXmlLayoutFromShemaObject();
                }
            }
            catch (Exception ex) {
                // Any exception raised by reading, compiling or walking the schema ends up here
                // and is shown with its message and stack trace. The caller then gets null, just
                // as it does in the unlicensed case.
                MessageBox.Show(string.Format("Xml Schema Inválido. Mensagem: '{0}', StackTrace: '{1}'", (object)ex.Message, (object)ex.StackTrace));
            }
            return  (XmlLayoutVO) null;
        }

        private void CreateXmlSchemaObject() {
            FileInfo currentXsdFileInfo = new FileInfo(this._configurationImporter.FilePath);
            // With a null validation handler, XmlSchema.Read throws on schema errors instead of
            // reporting them, and the catch in CreateXmlLayoutByXsd receives that exception.
            this._parentSchema = XmlSchema.Read((XmlReader) XmlReader.Create(currentXsdFileInfo.FullName), (ValidationEventHandler) null);
            // The walk reads ElementSchemaType, AttributeUses and ContentTypeParticle, which are
            // filled in only after the schema set has been compiled. For this reason it runs on
            // the set that CreateXmlSchemaSet returns, not on the schema as it was read.
            foreach (XmlSchema schema in this.CreateXmlSchemaSet(currentXsdFileInfo).Schemas())
                this.ProcessXmlSchemas(schema.Elements.Values);
        }

        private XmlSchemaSet CreateXmlSchemaSet(FileInfo currentXsdFileInfo) {
            XmlSchemaSet xmlSchemaSet = new XmlSchemaSet();
            xmlSchemaSet.Add(this._parentSchema);
            // The first compile happens before the extra include entries are added. The second
            // compile below then picks up those entries.
            xmlSchemaSet.Compile();
            // Maps a schema to the include entries built for it, and ValidateXmlShemaIncludes then
            // attaches those entries to the schemas. An empty dictionary, which means the file has
            // no xs:include, leaves the set as it was first compiled.
            Dictionary<XmlSchema, List<XmlSchemaInclude>> dictionary = this.LoadIncludes(currentXsdFileInfo, this._parentSchema);
            this.ValidateXmlShemaIncludes(dictionary);
            if (dictionary.Count > 0) {
                // The first key is the schema whose include list was just extended. The set is
                // compiled again so that the attached includes are resolved.
                this._parentSchema = dictionary.Keys.ElementAt<XmlSchema>(0);
                xmlSchemaSet.Compile();
            }
            return xmlSchemaSet;
        }

        /// <summary>
        /// Reads each xs:include of currentSchema relative to the directory of the XSD file. Each
        /// read schema is wrapped in a new XmlSchemaInclude whose Schema is already set, and these
        /// wrappers are collected under currentSchema in the returned dictionary.
        /// </summary>
        private Dictionary<XmlSchema, List<XmlSchemaInclude>> LoadIncludes(
            FileInfo currentXsdFileInfo,
            XmlSchema currentSchema = null) {
            Dictionary<XmlSchema, List<XmlSchemaInclude>> dictionary = new Dictionary<XmlSchema, List<XmlSchemaInclude>>();
            if (currentSchema == null)
                currentSchema = this._parentSchema;
            foreach (object obj in (XmlSchemaObjectCollection) currentSchema.Includes) {
                object item = obj;
                // An exact type check, so xs:import and xs:redefine entries in Includes are
                // skipped here.
                if (item.GetType() == typeof (XmlSchemaInclude)) {
                    XmlSchemaInclude xmlSchemaInclude = (XmlSchemaInclude) item;
                    // Include locations are combined with the top-level file's directory even for
                    // nested includes, so a relative location is always taken from that one
                    // folder.
                    if (currentXsdFileInfo.DirectoryName != null) {
                        XmlSchema xmlSchema = XmlSchema.Read((XmlReader) XmlReader.Create(Path.Combine(currentXsdFileInfo.DirectoryName, xmlSchemaInclude.SchemaLocation)), (ValidationEventHandler) null);
                        XmlSchemaInclude include = new XmlSchemaInclude() {
                            Schema = xmlSchema
                        };
                        if (dictionary.ContainsKey(currentSchema))
                            dictionary[currentSchema].Add(include);
                        else
                            dictionary.Add(currentSchema, new List<XmlSchemaInclude>() {
                                include
                            });
                        // Nested includes are followed only when the read schema has includes of
                        // its own and its full path is new to _loadedIncludePaths. For example,
                        // a.xsd including b.xsd, which in turn includes a.xsd, follows each file
                        // at most once.
                        if (xmlSchema.Includes.Count > 0 && this._loadedIncludePaths.Add(Path.GetFullPath(Path.Combine(currentXsdFileInfo.DirectoryName, xmlSchemaInclude.SchemaLocation))))
                            this.LoadIncludes(currentXsdFileInfo, xmlSchema);
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Walks the dictionary keys from last to first and appends each stored include entry to
        /// the Includes of its key schema. The next Compile then sees those entries. Null keys and
        /// null lists are skipped.
        /// </summary>
        private void ValidateXmlShemaIncludes(Dictionary<XmlSchema, List<XmlSchemaInclude>> dictionaryOfXmlSchemaIncludes) {
            for (int index = dictionaryOfXmlSchemaIncludes.Count; index-- > 0;) {
                XmlSchema key = dictionaryOfXmlSchemaIncludes.Keys.ElementAt<XmlSchema>(index);
                if (key != null) {
                    List<XmlSchemaInclude> xmlSchemaIncludeList = dictionaryOfXmlSchemaIncludes[key];
                    if (xmlSchemaIncludeList != null) {
                        foreach (XmlSchemaInclude xmlSchemaInclude in xmlSchemaIncludeList)
                            dictionaryOfXmlSchemaIncludes.Keys.ElementAt<XmlSchema>(index).Includes.Add((XmlSchemaObject) xmlSchemaInclude);
                    }
                }
            }
        }

        /// <summary>
        /// Handles one level of schema particles. A simple-typed element becomes a tag. A
        /// complex-typed element becomes a group tag, followed by its attributes and then its
        /// sequence or choice content. A sequence or choice found directly among the items becomes
        /// a container whose parent is looked up through its schema parent. The loop recurses
        /// through ProcessSequenceElement and ProcessChoiceElement.
        /// </summary>
        private void ProcessXmlSchemas(IEnumerable xmlSchemaElementList) {
            foreach (object obj in xmlSchemaElementList) {
                // Exact type comparisons: any other particle kind, such as xs:any or a group
                // reference, is passed over without effect.
                if (obj.GetType() == typeof (XmlSchemaElement)) {
                    XmlSchemaElement xmlSchemaElement = (XmlSchemaElement) obj;
                    XmlSchemaComplexType elementSchemaType = xmlSchemaElement.ElementSchemaType as XmlSchemaComplexType;
                    if (elementSchemaType == null)
                        this.ProcessTagElement(xmlSchemaElement);
                    else {
                        // ProcessXmlSchemaElementValue may return without adding anything when no
                        // parent path is found, for example for a second global element whose
                        // parent is the schema itself. Comparing the count before and after the
                        // call detects this and skips the attributes and children of that element.
                        int groupTagCount = this._groupTagXmlSchemaElements.Count;
                        this.ProcessGroupTagElement(xmlSchemaElement);
                        if (this._groupTagXmlSchemaElements.Count == groupTagCount)
                            continue;
                        // This must run after ProcessGroupTagElement, because attribute paths are
                        // built from the _currentXPath that the call has just set to the element's
                        // own path.
                        this.ProcessAttributesElement(elementSchemaType);
                        // Only the first non-empty particle is taken, a sequence before a choice.
                        // A type whose content is some other particle produces no children.
                        if (this.XmlSchemaHasChilds((XmlSchemaGroupBase) (elementSchemaType.ContentTypeParticle as XmlSchemaSequence)))
                            this.ProcessSequenceElement(elementSchemaType.ContentTypeParticle as XmlSchemaSequence, true);
                        else if (this.XmlSchemaHasChilds((XmlSchemaGroupBase) (elementSchemaType.ContentTypeParticle as XmlSchemaChoice)))
                            this.ProcessChoiceElement(elementSchemaType.ContentTypeParticle as XmlSchemaChoice, true);
                    }
                }
                else {
                    // A sequence nested directly in another sequence or choice does not take the
                    // current path. ProcessSequenceElement finds its parent through the schema
                    // tree instead.
                    if (obj.GetType() == typeof (XmlSchemaSequence)) {
                        XmlSchemaSequence xmlSchemaGroupBase = (XmlSchemaSequence) obj;
                        if (this.XmlSchemaHasChilds((XmlSchemaGroupBase) xmlSchemaGroupBase))
                            this.ProcessSequenceElement(xmlSchemaGroupBase);
                    }
                    else if (obj.GetType() == typeof (XmlSchemaChoice)) {
                        XmlSchemaChoice xmlSchemaGroupBase = (XmlSchemaChoice) obj;
                        if (this.XmlSchemaHasChilds((XmlSchemaGroupBase) xmlSchemaGroupBase))
                            this.ProcessChoiceElement(xmlSchemaGroupBase);
                    }
                }
            }
        }

        private void ProcessTagElement(XmlSchemaElement xmlSchemaElement) {
            this.ProcessXmlSchemaElementValue(xmlSchemaElement, false);
        }

        /// <summary>
        /// Elements declared with ref carry no Name, so the local part of the qualified name is
        /// filled in before any path or entry is built from it.
        /// </summary>
        private void ProcessGroupTagElement(XmlSchemaElement xmlSchemaElement) {
            if (string.IsNullOrEmpty(xmlSchemaElement.Name))
                xmlSchemaElement.Name = xmlSchemaElement.QualifiedName.Name;
            // Only the first complex element reached becomes the root. Every later one goes
            // through the parent lookup.
            if (this._rootSchema == null)
                this.ProcessRootGroupTagElement(xmlSchemaElement);
            else
                this.ProcessChildGroupTagElement(xmlSchemaElement);
        }

        /// <summary>
        /// The root path is just the element's name. For example, "Invoice" becomes the prefix of
        /// every later path.
        /// </summary>
        private void ProcessRootGroupTagElement(XmlSchemaElement xmlSchemaElement) {
            this._currentXPath = xmlSchemaElement.Name;
            this._rootSchema = this.CreateGroupTagXmlSchema(xmlSchemaElement);
            this._groupTagXmlSchemaElements.Add(this._rootSchema);
        }

        private void ProcessChildGroupTagElement(XmlSchemaElement xmlSchemaElement) {
            this.ProcessXmlSchemaElementValue(xmlSchemaElement, true);
        }

        /// <summary>
        /// The AttributeUses of a compiled type also include inherited attributes. An empty table
        /// adds nothing.
        /// </summary>
        private void ProcessAttributesElement(XmlSchemaComplexType xmlSchemaComplexType) {
            if (xmlSchemaComplexType.AttributeUses.Count <= 0)
                return;
            IDictionaryEnumerator enumerator = xmlSchemaComplexType.AttributeUses.GetEnumerator();
            while (enumerator.MoveNext())
                this.ProcessCurrentAttributeElement(enumerator);
        }

        /// <summary>
        /// Temporarily extends _currentXPath with the attribute name, so that the created entry
        /// gets a path such as "Invoice/id". The entry is inserted under the element path that was
        /// saved, and the path is then restored so that the element's content is still built from
        /// the element's own path.
        /// </summary>
        private void ProcessCurrentAttributeElement(IDictionaryEnumerator attributEnumerator) {
            XmlSchemaAttribute attributEnumeratorValue = (XmlSchemaAttribute) attributEnumerator.Value;
            string currentXpath = this._currentXPath;
            if (!string.IsNullOrEmpty(this._currentXPath))
                this._currentXPath = this._currentXPath + "/" + attributEnumeratorValue.Name;
            else
                this._currentXPath += attributEnumeratorValue.Name;
            XmlSchemaImportElementVO xmlSchemaElement = this.CreateAttributeXmlSchema(attributEnumeratorValue);
            this.InsertCurrentXmlSchemaObject(currentXpath, xmlSchemaElement);
            this._currentXPath = currentXpath;
        }

        /// <summary>
        /// When parentIsGroupTag is true, the sequence is the content of the group tag whose path
        /// is current. Otherwise its parent path is looked up from the schema parent. In both cases
        /// _currentXPath becomes parent + "/Sequence" before the entry is created, because
        /// CreateSequenceXmlSchema copies that path.
        /// </summary>
        private void ProcessSequenceElement(
            XmlSchemaSequence xmlSchemaSequence,
            bool parentIsGroupTag = false) {
            if (parentIsGroupTag) {
                string currentXpath = this._currentXPath;
                this._currentXPath = this._currentXPath + "/" + "Sequence";
                this.LoadAndAddSequenceElement(xmlSchemaSequence, currentXpath);
            }
            else {
                XmlSchemaObject parentXmlSchemaObject = this.GetParentXmlSchemaObject((XmlSchemaObject) xmlSchemaSequence);
                string parentElementXpath = this.GetParentElementXPath(parentXmlSchemaObject);
                this._currentXPath = parentElementXpath + "/" + "Sequence";
                this.LoadAndAddSequenceElement(xmlSchemaSequence, parentElementXpath);
            }
            // The items are walked after the sequence entry is recorded, so each child can find
            // the sequence through GetParentElementXPath.
            if (xmlSchemaSequence.Items.Count <= 0)
                return;
            this.ProcessXmlSchemas((IEnumerable) xmlSchemaSequence.Items);
        }

        /// <summary>
        /// The entry is inserted under the parent path and also recorded in
        /// _sequenceXmlSchemaElements, which is where later children search for their parent.
        /// </summary>
        private void LoadAndAddSequenceElement(
            XmlSchemaSequence xmlSchemaSequence,
            string parentXPath) {
            XmlSchemaImportElementVO xmlSchemaElement = this.CreateSequenceXmlSchema(xmlSchemaSequence);
            this.InsertCurrentXmlSchemaObject(parentXPath, xmlSchemaElement);
            this._sequenceXmlSchemaElements.Add(xmlSchemaElement);
        }

        /// <summary>
        /// Mirrors ProcessSequenceElement with "Choice" as the path segment. When isParentChoice is
        /// true, the choice is the content of the current group tag. For example,
        /// "Invoice/Sequence/Choice" is built for a choice inside the root's sequence.
        /// </summary>
        private void ProcessChoiceElement(XmlSchemaChoice xmlSchemaChoice, bool isParentChoice = false) {
            if (isParentChoice) {
                string currentXpath = this._currentXPath;
                this._currentXPath = this._currentXPath + "/" + "Choice";
                this.LoadAndAddChoiceElement(xmlSchemaChoice, currentXpath);
            }
            else {
                XmlSchemaObject parentXmlSchemaObject = this.GetParentXmlSchemaObject((XmlSchemaObject) xmlSchemaChoice);
                string parentElementXpath = this.GetParentElementXPath(parentXmlSchemaObject);
                this._currentXPath = parentElementXpath + "/" + "Choice";
                this.LoadAndAddChoiceElement(xmlSchemaChoice, parentElementXpath);
            }
            if (xmlSchemaChoice.Items.Count <= 0)
                return;
            // The choice is recorded before its items are walked, so nested elements and
            // containers can find it as their parent.
            this.ProcessXmlSchemas((IEnumerable) xmlSchemaChoice.Items);
        }

        private void LoadAndAddChoiceElement(XmlSchemaChoice xmlSchemaChoice, string parentXPath) {
            XmlSchemaImportElementVO xmlSchemaElement = this.CreateChoiceXmlSchema(xmlSchemaChoice);
            this.InsertCurrentXmlSchemaObject(parentXPath, xmlSchemaElement);
            this._choiceXmlSchemaElements.Add(xmlSchemaElement);
        }

        /// <summary>
        /// Only called for elements whose type is not complex, so ElementSchemaType.Datatype is
        /// available for the type code.
        /// </summary>
        private XmlSchemaImportElementVO CreateTagXmlSchema(XmlSchemaElement xmlSchemaElement) {
            string str = xmlSchemaElement.MaxOccurs.ToString();
            XmlSchemaImportElementVO xmlSchemaImportElement = new XmlSchemaImportElementVO();
            xmlSchemaImportElement.Guid = Guid.NewGuid().ToString();
            xmlSchemaImportElement.Name = xmlSchemaElement.Name;
            xmlSchemaImportElement.ElementTypeEnum = ElementTypeEnum.Tag;
            // An unbounded MaxOccurs is stored as decimal.MaxValue, whose 29 digits exceed 8, so
            // it maps to int.MaxValue. A value of at most 8 digits, such as maxOccurs="5",
            // converts directly and always fits in an int.
            xmlSchemaImportElement.MaximumOcurrence = str.Length > 8 ? int.MaxValue : Convert.ToInt32(xmlSchemaElement.MaxOccurs);
            xmlSchemaImportElement.MinimumOcurrence = Convert.ToInt32(xmlSchemaElement.MinOccurs);
            // Required means minOccurs is at least 1. For example, minOccurs="0" gives false.
            xmlSchemaImportElement.IsRequerid = xmlSchemaElement.MinOccurs > Decimal.Zero;
            xmlSchemaImportElement.ElementType = xmlSchemaElement.ElementSchemaType.Datatype.TypeCode;
            xmlSchemaImportElement.XPath = this._currentXPath;
            xmlSchemaImportElement.TagXmlSchemaElement = xmlSchemaElement;
            XmlSchemaImportElementVO importElementVoTagSchema = xmlSchemaImportElement;
            // Only the first annotation item is examined, and the description is taken from the
            // first markup node of that item when it is an xs:documentation.
            if (xmlSchemaElement.Annotation != null && xmlSchemaElement.Annotation.Items != null && xmlSchemaElement.Annotation.Items.Count > 0 && xmlSchemaElement.Annotation.Items[0] is XmlSchemaDocumentation)
                importElementVoTagSchema.Description = ((XmlSchemaDocumentation) xmlSchemaElement.Annotation.Items[0]).Markup[0].Value;
            return importElementVoTagSchema;
        }

        private XmlSchemaImportElementVO CreateGroupTagXmlSchema(XmlSchemaElement xmlSchemaElement) {
            XmlSchemaImportElementVO xmlSchemaImportElement = new XmlSchemaImportElementVO();
            xmlSchemaImportElement.Guid = Guid.NewGuid().ToString();
            xmlSchemaImportElement.Name = xmlSchemaElement.Name;
            xmlSchemaImportElement.ElementTypeEnum = ElementTypeEnum.GroupTag;
            xmlSchemaImportElement.IsRequerid = xmlSchemaElement.MinOccurs > Decimal.Zero;
            xmlSchemaImportElement.MinimumOcurrence = Convert.ToInt32(xmlSchemaElement.MinOccurs);
            // Unlike tags and choices, a group tag stores -1 when maxOccurs is written as
            // "unbounded". The 8-digit length check applies only to finite values.
            xmlSchemaImportElement.MaximumOcurrence = xmlSchemaElement.MaxOccursString == "unbounded" ? -1 : (xmlSchemaElement.MaxOccurs.ToString().Length <= 8 ? Convert.ToInt32(xmlSchemaElement.MaxOccurs) : int.MaxValue);
            xmlSchemaImportElement.XPath = this._currentXPath;
            xmlSchemaImportElement.XmlSchemaElement = xmlSchemaElement;
            // This is the name of the named type. For an anonymous complex type it is empty.
            xmlSchemaImportElement.SchemaTypeName = xmlSchemaElement.SchemaTypeName.Name;
            XmlSchemaImportElementVO importElementVoGroupTagSchema = xmlSchemaImportElement;
            if (xmlSchemaElement.Annotation != null && xmlSchemaElement.Annotation.Items != null && xmlSchemaElement.Annotation.Items.Count > 0 && xmlSchemaElement.Annotation.Items[0] is XmlSchemaDocumentation)
                importElementVoGroupTagSchema.Description = ((XmlSchemaDocumentation) xmlSchemaElement.Annotation.Items[0]).Markup[0].Value;
            return importElementVoGroupTagSchema;
        }

        private XmlSchemaImportElementVO CreateAttributeXmlSchema(
            XmlSchemaAttribute xmlSchemaAttribute) {
            XmlSchemaImportElementVO xmlSchemaImportElement = new XmlSchemaImportElementVO();
            xmlSchemaImportElement.Guid = Guid.NewGuid().ToString();
            // The entry keeps a pointer to the source element, which GetParentElementXPath
            // compares by reference to find the path of a child's parent.
            xmlSchemaImportElement.Name = xmlSchemaAttribute.Name;
            xmlSchemaImportElement.ElementTypeEnum = ElementTypeEnum.Attribute;
            xmlSchemaImportElement.IsRequerid = xmlSchemaAttribute.Use == XmlSchemaUse.Required;
            // Holds the CLR value type name of the attribute's datatype, for example "String" for
            // xs:string or "Int32" for xs:int.
            xmlSchemaImportElement.ElementTypeName = xmlSchemaAttribute.AttributeSchemaType.Datatype.ValueType.Name;
            xmlSchemaImportElement.XPath = this._currentXPath;
            XmlSchemaImportElementVO importElementVoAttributeSchema = xmlSchemaImportElement;
            // xs:anyURI has System.Uri as its value type, and it is recorded as "String".
            if (xmlSchemaAttribute.AttributeSchemaType.Datatype.ValueType.Name == "Uri")
                importElementVoAttributeSchema.ElementTypeName = "String";
            if (xmlSchemaAttribute.Annotation != null && xmlSchemaAttribute.Annotation.Items != null && xmlSchemaAttribute.Annotation.Items.Count > 0 && xmlSchemaAttribute.Annotation.Items[0] is XmlSchemaDocumentation)
                importElementVoAttributeSchema.Description = ((XmlSchemaDocumentation) xmlSchemaAttribute.Annotation.Items[0]).Markup[0].Value;
            return importElementVoAttributeSchema;
        }

        private XmlSchemaImportElementVO CreateSequenceXmlSchema(
            XmlSchemaSequence xmlShemaSequence)
        {
            // The XPath ends in "/Sequence" because the callers set _currentXPath before calling
            // here. No min or max occurrence is recorded for sequences.
            return new XmlSchemaImportElementVO { 
                Guid = Guid.NewGuid().ToString(),
                Name = "Sequence",
                ElementTypeEnum = ElementTypeEnum.Sequence,
                IsRequerid = (xmlShemaSequence.MinOccurs > Decimal.Zero),
                XmlSchemaSequence = xmlShemaSequence,
                XPath = this._currentXPath
            };
        }

        private XmlSchemaImportElementVO CreateChoiceXmlSchema(
            XmlSchemaChoice xmlShemaChoice) {
            XmlSchemaImportElementVO xmlSchemaImportElement = new XmlSchemaImportElementVO();
            xmlSchemaImportElement.Guid = Guid.NewGuid().ToString();
            xmlSchemaImportElement.Name = "Choice";
            xmlSchemaImportElement.ElementTypeEnum = ElementTypeEnum.Choice;
            xmlSchemaImportElement.IsRequerid = xmlShemaChoice.MinOccurs > Decimal.Zero;
            xmlSchemaImportElement.MinimumOcurrence = Convert.ToInt32(xmlShemaChoice.MinOccurs);
            XmlSchemaImportElementVO importElementVoChoiceSchema = xmlSchemaImportElement;
            decimal maxOccurs = xmlShemaChoice.MaxOccurs;
            // Uses the same 8-digit rule as tags: an unbounded choice gets int.MaxValue and a
            // finite choice keeps its count.
            importElementVoChoiceSchema.MaximumOcurrence = maxOccurs.ToString().Length <= 8 ? Convert.ToInt32(xmlShemaChoice.MaxOccurs) : int.MaxValue;
            importElementVoChoiceSchema.XPath = this._currentXPath;
            importElementVoChoiceSchema.XmlSchemaChoice = xmlShemaChoice;
            return importElementVoChoiceSchema;
        }

        /// <summary>
        /// Must run before any other step, because the walk appends to these lists and reads
        /// _rootSchema and _currentXPath as it goes.
        /// </summary>
        private void InicializeVariables(ConfigurationImporterVO configurationImporter) {
            this._configurationImporter = configurationImporter;
            this._currentXPath = string.Empty;
            this._loadedIncludePaths = new HashSet<string>();
            this._rootSchema = (XmlSchemaImportElementVO) null;
            this._groupTagXmlSchemaElements = new List<XmlSchemaImportElementVO>();
            this._sequenceXmlSchemaElements = new List<XmlSchemaImportElementVO>();
            this._tagXmlSchemaElements = new List<XmlSchemaImportElementVO>();
            this._choiceXmlSchemaElements = new List<XmlSchemaImportElementVO>();
            this._sequenceXmlSchemaElements = new List<XmlSchemaImportElementVO>();
        }

        /// <summary>
        /// Treats a null particle, which is the case when the as-cast at the call site fails, the
        /// same as a particle with no items.
        /// </summary>
        private bool XmlSchemaHasChilds(XmlSchemaGroupBase xmlSchemaGroupBase) {
            if (xmlSchemaGroupBase != null && xmlSchemaGroupBase.Items != null)
                return xmlSchemaGroupBase.Items.Count > 0;
            return false;
        }

        /// <summary>
        /// Resolves the parent path of an element, sets _currentXPath to parent + "/" + name,
        /// creates a tag or group-tag entry, records it in the matching list and inserts it under
        /// its parent. When no path can be found for the parent or the grandparent, nothing is
        /// created.
        /// </summary>
        private void ProcessXmlSchemaElementValue(
            XmlSchemaElement xmlSchemaElement,
            bool isGroupTagElement)
        {
            XmlSchemaObject parentXmlSchemaObject = this.GetParentXmlSchemaObject((XmlSchemaObject) xmlSchemaElement);
            string parentElementXpath = this.GetParentElementXPath(parentXmlSchemaObject);
            if (string.IsNullOrEmpty(parentElementXpath))
            {
                // Falls back one more level up the schema tree when the direct parent is not
                // recorded. If that also fails, the element is dropped.
                if (parentXmlSchemaObject.Parent != null)
                    parentElementXpath = this.GetParentElementXPath(parentXmlSchemaObject.Parent);
                if (string.IsNullOrEmpty(parentElementXpath))
                    return;
            }
            // For example, a parent path of "Invoice/Sequence" and an element named "Item" give
            // "Invoice/Sequence/Item".
            this._currentXPath = string.Format("{0}/{1}", (object) parentElementXpath, (object) xmlSchemaElement.Name);
            XmlSchemaImportElementVO importElement;
            if (isGroupTagElement)
            {
                importElement = this.CreateGroupTagXmlSchema(xmlSchemaElement);
                this._groupTagXmlSchemaElements.Add(importElement);
            }
            else
            {
                importElement = this.CreateTagXmlSchema(xmlSchemaElement);
                this._tagXmlSchemaElements.Add(importElement);
            }
            this.InsertCurrentXmlSchemaObject(parentElementXpath, importElement);
        }

        /// <summary>
        /// Returns the XPath of the recorded entry for a parent schema object, or an empty string
        /// when the object is of another kind or was never recorded. If several entries match, the
        /// last one in the list wins.
        /// </summary>
        private string GetParentElementXPath(XmlSchemaObject parentXmlSchemaObject)
        {
            string str = string.Empty;
            if (parentXmlSchemaObject.GetType() == typeof (XmlSchemaElement))
            {
                // Elements are matched by reference against the entry's XmlSchemaElement, so only
                // the very object given to CreateGroupTagXmlSchema is found.
                foreach (XmlSchemaImportElementVO schemaImportElementVo in this._groupTagXmlSchemaElements)
                {
                    if (schemaImportElementVo.XmlSchemaElement != null && (object) schemaImportElementVo.XmlSchemaElement == (object) parentXmlSchemaObject)
                        str = schemaImportElementVo.XPath;
                }
            }
            else if (parentXmlSchemaObject.GetType() == typeof (XmlSchemaSequence))
            {
                foreach (XmlSchemaImportElementVO schemaImportElementVo in this._sequenceXmlSchemaElements)
                {
                    // Sequences are matched by their source line and column rather than by
                    // reference, so two sequence objects read from the same position in the file
                    // count as the same parent.
                    if (schemaImportElementVo.XmlSchemaSequence != null && schemaImportElementVo.XmlSchemaSequence.LineNumber == parentXmlSchemaObject.LineNumber && schemaImportElementVo.XmlSchemaSequence.LinePosition == parentXmlSchemaObject.LinePosition)
                        str = schemaImportElementVo.XPath;
                }
            }
            else if (parentXmlSchemaObject.GetType() == typeof (XmlSchemaChoice))
            {
                foreach (XmlSchemaImportElementVO schemaImportElementVo in this._choiceXmlSchemaElements)
                {
                    if (schemaImportElementVo.XmlSchemaChoice != null && schemaImportElementVo.XmlSchemaChoice.LineNumber == parentXmlSchemaObject.LineNumber && schemaImportElementVo.XmlSchemaChoice.LinePosition == parentXmlSchemaObject.LinePosition)
                        str = schemaImportElementVo.XPath;
                }
            }
            return str;
        }

        /// <summary>
        /// An empty parent path means a child of the root, and _rootSchema must already exist in
        /// that case. A path that matches no recorded container leaves the new entry attached
        /// nowhere.
        /// </summary>
        private void InsertCurrentXmlSchemaObject(
            string currentXPath,
            XmlSchemaImportElementVO xmlSchemaImportElement) {
            if (!string.IsNullOrEmpty(currentXPath))
            {
                XmlSchemaImportElementVO schemaObjectByXpath = this.GetCurrentXmlSchemaObjectByXPath(currentXPath);
                if (schemaObjectByXpath == null)
                    return;
                schemaObjectByXpath.Elements.Add(xmlSchemaImportElement);
            }
            else
                this._rootSchema.Elements.Add(xmlSchemaImportElement);
        }

        /// <summary>
        /// Searches group tags first, then sequences, then choices, and keeps the last match within
        /// the first list that has one. A group tag therefore wins over a container with the same
        /// path.
        /// </summary>
        private XmlSchemaImportElementVO GetCurrentXmlSchemaObjectByXPath(
            string currentXPath) {
            XmlSchemaImportElementVO schemaImportElementVo = (XmlSchemaImportElementVO) null;
            foreach (XmlSchemaImportElementVO candidate in this._groupTagXmlSchemaElements)
            {
                if (candidate.XPath == currentXPath)
                    schemaImportElementVo = candidate;
            }
            if (schemaImportElementVo == null)
            {
                foreach (XmlSchemaImportElementVO candidate in this._sequenceXmlSchemaElements)
                {
                    if (candidate.XPath == currentXPath)
                        schemaImportElementVo = candidate;
                }
            }
            if (schemaImportElementVo == null)
            {
                foreach (XmlSchemaImportElementVO candidate in this._choiceXmlSchemaElements)
                {
                    if (candidate.XPath == currentXPath)
                        schemaImportElementVo = candidate;
                }
            }
            return schemaImportElementVo;
        }

        /// <summary>
        /// Skips the complexType level between a content particle and its owning element. For
        /// example, a sequence inside an anonymous complexType inside an element yields that
        /// element.
        /// </summary>
        private XmlSchemaObject GetParentXmlSchemaObject(
            XmlSchemaObject xmlSchemaObject) {
            XmlSchemaObject parentObject = xmlSchemaObject.Parent;
            if (parentObject.GetType() == typeof (XmlSchemaComplexType))
                parentObject = parentObject.Parent;
            return parentObject;
        }

        /// <summary>
        /// The root group tag is always added to the layout, even when it has no children.
        /// Everything else comes from the recursive walk of the import tree under _rootSchema.
        /// </summary>
        private XmlLayoutVO CreateXmlLayoutFromShemaObject() {
            XmlLayoutVO xmlLayout = this.CreateXmlLayout();
            GroupTagElementVO rootGroupTagElement = this.CreateGroupTagElement(this._rootSchema);
            xmlLayout.Elements.Add((ElementVO) rootGroupTagElement);
            this.ProcessLayoutElements(this._rootSchema, (WithChildrenElementVO) rootGroupTagElement);
            return xmlLayout;
        }

        /// <summary>
        /// Depth-first conversion of the import entries into layout elements under
        /// withChildrenElement, keeping their order. Attributes and tags are always added. Choices,
        /// sequences and group tags are added only when they have child entries, so empty
        /// containers do not appear in the layout.
        /// </summary>
        private void ProcessLayoutElements(XmlSchemaImportElementVO xmlSchemaImportElements, WithChildrenElementVO withChildrenElement)
        {
            foreach (XmlSchemaImportElementVO xmlSchemaElement in xmlSchemaImportElements.Elements)
            {
                switch (xmlSchemaElement.ElementTypeEnum)
                {
                    case ElementTypeEnum.Attribute:
                        AttributeElementVO attributeElement = this.CreateAttributeElement(xmlSchemaElement);
                        withChildrenElement.Elements.Add((ElementVO) attributeElement);
                        continue;
                    case ElementTypeEnum.Choice:
                        ChoiceElementVO choiceElement = this.CreateChoiceElement(xmlSchemaElement);
                        if (xmlSchemaElement.Elements.Count > 0)
                        {
                            // Children are converted into the new choice before the choice is
                            // attached, so every container is complete when it is added.
                            this.ProcessLayoutElements(xmlSchemaElement, (WithChildrenElementVO) choiceElement);
                            withChildrenElement.Elements.Add((ElementVO) choiceElement);
                            continue;
                        }
                        continue;
                    case ElementTypeEnum.GroupTag:
                        GroupTagElementVO groupTagElement = this.CreateGroupTagElement(xmlSchemaElement);
                        if (xmlSchemaElement.Elements.Count > 0)
                        {
                            this.ProcessLayoutElements(xmlSchemaElement, (WithChildrenElementVO) groupTagElement);
                            withChildrenElement.Elements.Add((ElementVO) groupTagElement);
                        }
                        // A group tag named "SignatureValue" with exactly one layout child is
                        // replaced by a tag built from the same import entry, which carries that
                        // child. Since the group tag has one child, it was added above, so the
                        // Remove finds it.
                        if (groupTagElement.Name == "SignatureValue" && groupTagElement.Elements.Count == 1)
                        {
                            TagElementVO tagElement = this.CreateTagElement(xmlSchemaElement);
                            tagElement.Elements.Add(groupTagElement.Elements[0]);
                            withChildrenElement.Elements.Remove((ElementVO) groupTagElement);
                            withChildrenElement.Elements.Add((ElementVO) tagElement);
                            continue;
                        }
                        continue;
                    case ElementTypeEnum.Sequence:
                        SequenceElementVO sequenceElement = this.CreateSequenceElement(xmlSchemaElement);
                        if (xmlSchemaElement.Elements.Count > 0)
                        {
                            this.ProcessLayoutElements(xmlSchemaElement, (WithChildrenElementVO) sequenceElement);
                            withChildrenElement.Elements.Add((ElementVO) sequenceElement);
                            continue;
                        }
                        continue;
                    case ElementTypeEnum.Tag:
                        TagElementVO simpleTagElement = this.CreateTagElement(xmlSchemaElement);
                        withChildrenElement.Elements.Add((ElementVO) simpleTagElement);
                        continue;
                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// Copies the layout-level settings from the importer configuration and gives the layout a
        /// fresh Guid string.
        /// </summary>
        private XmlLayoutVO CreateXmlLayout() {
            return new XmlLayoutVO() {
                LayoutGuid = Guid.NewGuid().ToString(),
                Name = this._configurationImporter.Name,
                Description = this._configurationImporter.Description,
                IgnoreAttributesNamespaces = this._configurationImporter.IgnoreAttributesNamespaces,
                DeclarationXmlType = this._configurationImporter.DeclarationXmlType,
                LimitOfCaracters = this._configurationImporter.LimitOfCaracters
            };
        }

        /// <summary>
        /// Each layout element id is a kind prefix (ATT_, CHO_, GRT_, SEQ_ or TAG_) followed by a
        /// new Guid, so the kind of an element can be read from its id.
        /// </summary>
        private AttributeElementVO CreateAttributeElement(XmlSchemaImportElementVO xmlSchemaElement) {
            return new AttributeElementVO() {
                ElementGuid = string.Format("ATT_{0}", (object) Guid.NewGuid()),
                Name = xmlSchemaElement.Name,
                Description = xmlSchemaElement.Description,
                FullXPath = xmlSchemaElement.XPath,
                IsRequired = xmlSchemaElement.IsRequerid,
                IsStaticValue = false,
                DataTypeGuid = this._configurationImporter.DefaultDataTypeGuid
            };
        }

        private ChoiceElementVO CreateChoiceElement(XmlSchemaImportElementVO xmlSchemaElement) {
            return new ChoiceElementVO() {
                ElementGuid = string.Format("CHO_{0}", (object) Guid.NewGuid()),
                Name = xmlSchemaElement.Name,
                Description = xmlSchemaElement.Description,
                FullXPath = xmlSchemaElement.XPath,
                IsRequired = xmlSchemaElement.IsRequerid
            };
        }

        private GroupTagElementVO CreateGroupTagElement(XmlSchemaImportElementVO xmlSchemaElement)
        {
            return new GroupTagElementVO() {
                ElementGuid = string.Format("GRT_{0}", (object) Guid.NewGuid()),
                Name = xmlSchemaElement.Name,
                Description = xmlSchemaElement.Description,
                FullXPath = xmlSchemaElement.XPath,
                MinimalOccurrence = xmlSchemaElement.MinimumOcurrence,
                MaximumOccurrence = xmlSchemaElement.MaximumOcurrence,
                IsRequired = xmlSchemaElement.IsRequerid,
                IsContainsAttribute = (xmlSchemaElement.Elements.Count > 0 && xmlSchemaElement.Elements[0].ElementTypeEnum == ElementTypeEnum.Attribute)
            };
        }

        private SequenceElementVO CreateSequenceElement(XmlSchemaImportElementVO xmlSchemaElement)
        {
            return new SequenceElementVO() {
                ElementGuid = string.Format("SEQ_{0}", (object) Guid.NewGuid()),
                Name = xmlSchemaElement.Name,
                Description = xmlSchemaElement.Description,
                FullXPath = xmlSchemaElement.XPath,
                IsRequired = xmlSchemaElement.IsRequerid
            };
        }

        private TagElementVO CreateTagElement(XmlSchemaImportElementVO xmlSchemaElement) {
            // Changes the import entry's type code in place. Any code other than String, DateTime
            // or Date is replaced by String.
            if (xmlSchemaElement.ElementType != XmlTypeCode.String && xmlSchemaElement.ElementType != XmlTypeCode.DateTime && xmlSchemaElement.ElementType != XmlTypeCode.Date)
                xmlSchemaElement.ElementType = XmlTypeCode.String;
            return new TagElementVO() {
                ElementGuid = string.Format("TAG_{0}", (object) Guid.NewGuid()),
                Name = xmlSchemaElement.Name,
                Description = xmlSchemaElement.Description,
                FullXPath = xmlSchemaElement.XPath,
                MinimalOccurrence = xmlSchemaElement.MinimumOcurrence,
                MaximumOccurrence = xmlSchemaElement.MaximumOcurrence,
                IsRequired = xmlSchemaElement.IsRequerid,
                IsStaticValue = false,
                DataTypeGuid = this._configurationImporter.DefaultDataTypeGuid
            };
        }
    }
}
