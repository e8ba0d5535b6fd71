/*
 * Describes one element found while importing an XML schema. It keeps the derived values, such as
 * name, XPath, occurrence limits, required flag and type code, next to the System.Xml.Schema
 * objects they were read from. Elements nests children of the same type, so a schema import forms
 * a tree of these objects.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Importer.Schema.Parent
{
    public class XmlSchemaImportElementVO
    {
        public string Guid;
        public string Name;
        public ElementTypeEnum ElementTypeEnum;
        public string Description;
        public bool IsRequerid;
        public int MinimumOcurrence;
        public int MaximumOcurrence;
        public string XPath;
        public XmlTypeCode ElementType;
        public string ElementTypeName;
        public List<XmlSchemaImportElementVO> Elements;
        public XmlSchemaElement XmlSchemaElement;
        public XmlSchemaElement TagXmlSchemaElement;
        public String OwnerTag;
        public XmlSchemaChoice XmlSchemaChoice;
        public XmlSchemaSequence XmlSchemaSequence;
        public string SchemaTypeName;

        public XmlSchemaImportElementVO()
        {
            // A new element starts as type None with an empty child list, so a leaf has an empty
            // list rather than null.
            this.ElementTypeEnum = ElementTypeEnum.None;
            this.Elements = new List<XmlSchemaImportElementVO>();
        }
    }
}
