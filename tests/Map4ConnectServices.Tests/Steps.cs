/*
 * Runs the importer and parser steps that each service entry performs after its licence check, for
 * use by the mapper tests. Layouts are built from sample documents and their element paths are
 * rewritten. Elements are looked up by name. The parsers are driven through Behind in the order
 * their ExecuteParser runs, and each method returns the parser's private context.
 */
using System.Collections.Generic;
using System.IO;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Document.Parent;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.Map4Connect.LayoutImporter.Controller.DocumentImporter;
using ObvoNo.Map4Connect.Parser.Service;

namespace Map4ConnectServices.Tests
{
    /// <summary>
    /// The steps each service entry runs after its licence check, in the same order.
    /// </summary>
    internal static class Steps
    {
        /// <summary>
        /// A single string data type with guid "DT": the imports use it as their default, and the
        /// parser and mapper factories in these tests are built with this list.
        /// </summary>
        public static readonly List<DataTypeVO> Types = new List<DataTypeVO>
        {
            new DataTypeVO { DataTypeGuid = "DT", Name = "Text", TypeValue = TypeValueEnum.String }
        };

        public static string Data(string name)
        {
            return Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Data", name);
        }

        /// <summary>
        /// DocumentImporterFactory.Process for an XML sample. The designer then stores each
        /// element's path with '/' as the mapper reads it.
        /// </summary>
        public static XmlLayoutVO ImportXml(string sample)
        {
            var configuration = new ConfigurationImporterVO { Name = "L", TypeDocument = TypeDocumentEnum.Xml, DefaultDataTypeGuid = "DT", DocumentContent = sample };
            var layout = new XmlImporter().CreateXmlLayout(configuration, new GenericImportXmlCreator().ProcessFromDocument(configuration));
            SlashPaths(layout.Elements);
            return layout;
        }

        public static TextLayoutVO ImportDelimited(string sample)
        {
            // ';' is the delimiter, and InitializerLine and FinisherLine are left empty.
            var configuration = new ConfigurationImporterVO { Name = "T", TypeDocument = TypeDocumentEnum.TextDelimited, Demiliter = ';', DefaultDataTypeGuid = "DT", DocumentContent = sample, InitializerLine = "", FinisherLine = "" };
            return new TextDelimitedImporter().CreateTextDelimitedLayout(configuration, new GenericImportXmlCreator().ProcessFromDocument(configuration));
        }

        /// <summary>
        /// Walks the tree recursively, e.g. the path "Order|Item|Sku" becomes "Order/Item/Sku".
        /// </summary>
        private static void SlashPaths(List<ElementVO> elements)
        {
            foreach (var element in elements)
            {
                element.FullXPath = element.FullXPath.Replace('|', '/');
                var children = element as WithChildrenElementVO;
                if (children != null) SlashPaths(children.Elements);
            }
        }

        /// <summary>
        /// A depth-first search that returns the first element with the name, checking a node
        /// before its children, or null when none matches.
        /// </summary>
        public static ElementVO Find(List<ElementVO> elements, string name)
        {
            foreach (var element in elements)
            {
                if (element.Name == name) return element;
                var children = element as WithChildrenElementVO;
                var found = children == null ? null : Find(children.Elements, name);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>XmlSchemaParserFactory.ExecuteParser with UseXMLSchema.</summary>
        public static ParserContextVO ParseBySchema(XmlLayoutVO layout, string document)
        {
            // The flag is set on the caller's layout, so it stays set after the parse.
            layout.UseXMLSchema = true;
            var parser = new XmlSchemaParserFactory(Types);
            // The null goes inside an object array so that Behind.Call receives one null argument
            // instead of a null args array.
            Behind.Call(parser, "ResetConfigurations", new object[] { null });
            // Behind.Call matches only by name and argument count, so the arguments follow each
            // method's own order: document first here, layout first in ParseXml.
            Behind.Call(parser, "ParserXmlLayout", document, layout);
            return Behind.Get<ParserContextVO>(parser, "_parserContext");
        }

        /// <summary>XmlParserFactory.ExecuteParser, as XmlSchemaParserFactory creates it for layouts without UseXMLSchema.</summary>
        public static ParserContextVO ParseXml(XmlLayoutVO layout, string document)
        {
            var parser = new XmlParserFactory(Types, new ObvoNo.Map4Connect.Util.Logger.LogManager(null));
            Behind.Call(parser, "ResetConfigurations", new object[] { null });
            Behind.Call(parser, "ParserXmlLayout", layout, document);
            // The result is set and validated only after the parse has filled the context.
            Behind.Call(parser, "SetAndValidateResultOfProcess", layout);
            return Behind.Get<ParserContextVO>(parser, "_parserContext");
        }

        /// <summary>TextParserFactory.ExecuteParser.</summary>
        public static ParserContextVO ParseText(TextLayoutVO layout, string document)
        {
            var parser = new TextParserFactory(Types);
            Behind.Call(parser, "ResetConfigurations", new object[] { null });
            // The layout type name is set before parsing, and in the text parser the result check
            // takes no arguments.
            Behind.Call(parser, "SetLayoutTypeName", layout);
            Behind.Call(parser, "ParserTxtLayout", layout, document);
            Behind.Call(parser, "SetAndValidateResultOfProcess");
            return Behind.Get<ParserContextVO>(parser, "_parserContext");
        }
    }
}
