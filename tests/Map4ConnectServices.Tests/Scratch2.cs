using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Document.Parent;
using ObvoNo.Map4Connect.LayoutImporter.Controller.DocumentImporter;
using ObvoNo.Map4Connect.Parser.Service;
using ObvoNo.Map4Connect.Mapper.Service;
using Xunit;
using Xunit.Abstractions;

namespace Map4ConnectServices.Tests
{
    public class Scratch2
    {
        private readonly ITestOutputHelper o;
        public Scratch2(ITestOutputHelper o) { this.o = o; }
        static List<DataTypeVO> Types = new List<DataTypeVO> { new DataTypeVO { DataTypeGuid = "DT", Name = "Text", TypeValue = TypeValueEnum.String } };

        static XmlLayoutVO Import(string sample)
        {
            var cfg = new ConfigurationImporterVO { Name = "L", TypeDocument = TypeDocumentEnum.Xml, DefaultDataTypeGuid = "DT", DocumentContent = sample };
            var l = new XmlImporter().CreateXmlLayout(cfg, new GenericImportXmlCreator().ProcessFromDocument(cfg));
            Slash(l.Elements); return l;
        }
        static void Slash(List<ElementVO> els) { foreach (var e in els) { e.FullXPath = e.FullXPath.Replace('|', '/'); var w = e as WithChildrenElementVO; if (w != null) Slash(w.Elements); } }
        static ElementVO Find(List<ElementVO> els, string name)
        {
            foreach (var e in els) { if (e.Name == name) return e; var w = e as WithChildrenElementVO; if (w != null) { var f = Find(w.Elements, name); if (f != null) return f; } }
            return null;
        }

        [Fact]
        public void XPath()
        {
            var target = Import("<Out><Code>x</Code><Qty>1</Qty></Out>");
            var mapper = new MapperVO { IsXPathMapper = true, TargetLayout = target, IsNotExecuteTargetParser = true, MapperGuid = "M1" };
            mapper.XPathLinkMappings.Add(new XPathLinkMappingVO { InputXPathValue = "/Order/Item", TargetElementGuid = Find(target.Elements, "Out").ElementGuid });
            mapper.XPathLinkMappings.Add(new XPathLinkMappingVO { InputXPathValue = "/Order/Item/Sku", TargetElementGuid = Find(target.Elements, "Code").ElementGuid });
            mapper.XPathLinkMappings.Add(new XPathLinkMappingVO { InputXPathValue = "/Order/Item/Qty", TargetElementGuid = Find(target.Elements, "Qty").ElementGuid });
            var f = new XPathMapperFactory(Types);
            Behind.Set(f, "_mappingResult", new MappingResultVO());
            Behind.Set(f, "_simpleMapperContext", new SimpleMapperContextVO());
            Behind.Set(f, "_xPathLinkMappingDictionary", new Dictionary<string, XPathLinkMappingVO>());
            Behind.Set(f, "_staticValueMappingDictionary", new Dictionary<string, StaticValueMappingVO>());
            var doc = "<Order id=\"7\"><Item><Sku>A1</Sku><Qty>2</Qty></Item><Item><Sku>B1</Sku><Qty>3</Qty></Item><Note>hi</Note></Order>";
            Behind.Call(f, "ExecuteLoadData", mapper, doc);
            var res = Behind.Call(f, "ExecuteTransformation", mapper);
            o.WriteLine("out " + res);
            foreach (var m in Behind.Get<MappingResultVO>(f, "_mappingResult").ResultMessage.GetTransformationResultMessages()) o.WriteLine("msg " + m.Message);
        }

        [Fact]
        public void Layout()
        {
            var input = Import("<Order id=\"7\"><Item><Sku>A1</Sku><Qty>2</Qty></Item><Note>hi</Note></Order>");
            var target = Import("<Out><Code>x</Code><Text>1</Text></Out>");
            var mapper = new MapperVO { InputLayout = input, TargetLayout = target, IsNotExecuteTargetParser = true, MapperGuid = "M2" };
            mapper.LinkMappings.LinkMappingItens.Add(new LinkMappingItemVO { SourceElementGuid = Find(input.Elements, "Item").ElementGuid, TargetElementGuid = Find(target.Elements, "Out").ElementGuid });
            mapper.LinkMappings.LinkMappingItens.Add(new LinkMappingItemVO { SourceElementGuid = Find(input.Elements, "Sku").ElementGuid, TargetElementGuid = Find(target.Elements, "Code").ElementGuid });
            mapper.LinkMappings.LinkMappingItens.Add(new LinkMappingItemVO { SourceElementGuid = Find(input.Elements, "Qty").ElementGuid, TargetElementGuid = Find(target.Elements, "Text").ElementGuid });
            var doc = "<Order id=\"7\"><Item><Sku>A1</Sku><Qty>2</Qty></Item><Note>hi</Note></Order>";

            input.UseXMLSchema = true;
            var p = new XmlSchemaParserFactory(Types);
            Behind.Call(p, "ResetConfigurations", new object[] { null });
            Behind.Call(p, "ParserXmlLayout", doc, input);
            var ctx = Behind.Get<ParserContextVO>(p, "_parserContext");
            o.WriteLine("parse " + ctx.ProcessParserResult); foreach (var kv in ctx.ExtratedValues) o.WriteLine("val " + kv.Key + " = " + kv.Value);

            foreach (var n in new[]{"Order","Item","Sku"}) { var e = Find(input.Elements, n); o.WriteLine(n + " parent=" + e.ParentWithChildrenElement?.Name + " cv=" + string.Join(",", e.CurrentValues.Select(v => v.XPath + ":" + v.Value))); }
            var m = new MapperFactory(Types);
            Behind.Set(m, "_currentMapper", mapper);
            Behind.Call(m, "InitializeMainObjects");
            var mc = Behind.Get<MapperContextVO>(m, "_mapperContext");
            mc.InputParserContext = ctx;
            mc.ExtratedValues = ctx.ExtratedValues;
            var sb = (StringBuilder)Behind.Call(m, "ExecuteMapper");
            o.WriteLine("out " + sb);
            foreach (var x in mc.ResultMessage.GetTransformationResultMessages()) o.WriteLine("msg " + x.Message);
        }
    }
}
