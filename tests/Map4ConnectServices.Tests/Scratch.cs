using System;
using System.Collections.Generic;
using System.Linq;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Document.Parent;
using ObvoNo.Map4Connect.LayoutImporter.Controller.DocumentImporter;
using ObvoNo.Map4Connect.Parser.Service;
using ObvoNo.Map4Connect.Helper.General;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using Xunit;
using Xunit.Abstractions;

namespace Map4ConnectServices.Tests
{
    public class Scratch
    {
        private readonly ITestOutputHelper o;
        public Scratch(ITestOutputHelper o) { this.o = o; }

        void Dump(ParserContextVO c)
        {
            o.WriteLine("result " + c.ProcessParserResult);
            foreach (var m in c.ResultMessage.GetTransformationResultMessages()) o.WriteLine("msg " + m.ValidationKindError + " " + m.Message);
            foreach (var kv in c.ExtratedValues) o.WriteLine("val " + kv.Key + " = " + kv.Value);
        }
        void Tree(List<ElementVO> els, string ind = "")
        {
            foreach (var e in els) { o.WriteLine(ind + e.GetType().Name + " " + e.Name + " " + e.ElementType + " xp=" + e.FullXPath + " seq=" + e.Sequence); var w = e as WithChildrenElementVO; if (w != null) Tree(w.Elements, ind + "  "); }
        }

        static List<DataTypeVO> Types = new List<DataTypeVO> { new DataTypeVO { DataTypeGuid = "DT", Name = "Text", TypeValue = TypeValueEnum.String } };
        [Fact]
        public void Xml()
        {
            var cfg = new ConfigurationImporterVO { Name = "Order", TypeDocument = TypeDocumentEnum.Xml, DefaultDataTypeGuid = "DT",
                DocumentContent = "<Order id=\"7\"><Item><Sku>A1</Sku><Qty>2</Qty></Item><Item><Sku>B2</Sku><Qty>5</Qty></Item><Note>hi</Note></Order>" };
            var gen = new GenericImportXmlCreator().ProcessFromDocument(cfg);
            var layout = new XmlImporter().CreateXmlLayout(cfg, gen);
            Tree(layout.Elements);
            var f = new XmlParserFactory(Types);
            Behind.Call(f, "ResetConfigurations", new object[] { null });
            Behind.Call(f, "ParserXmlLayout", layout, cfg.DocumentContent);
            Behind.Call(f, "SetAndValidateResultOfProcess", layout);
            Dump(Behind.Get<ParserContextVO>(f, "_parserContext"));
        }

        [Fact]
        public void Delim()
        {
            var doc = "H;00001;ALPHA\r\nD;7;X\r\n";
            var cfg = new ConfigurationImporterVO { Name = "Hdr", TypeDocument = TypeDocumentEnum.TextDelimited, Demiliter = ';', DefaultDataTypeGuid = "DT", DocumentContent = doc, InitializerLine = "", FinisherLine = "" };
            var gen = new GenericImportXmlCreator().ProcessFromDocument(cfg);
            var layout = new TextDelimitedImporter().CreateTextDelimitedLayout(cfg, gen);
            Tree(layout.Elements);
            var f = new TextParserFactory(Types);
            Behind.Call(f, "ResetConfigurations", new object[] { null });
            Behind.Call(f, "SetLayoutTypeName", layout);
            Behind.Call(f, "ParserTxtLayout", layout, "H;00001;ALPHA\r\nD;7;X\r\nD;8;Y\r\n");
            Behind.Call(f, "SetAndValidateResultOfProcess");
            Dump(Behind.Get<ParserContextVO>(f, "_parserContext"));
        }
    }
}
