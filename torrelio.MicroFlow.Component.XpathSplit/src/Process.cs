/*
 * Splits an XML document into one string per node matched by a configured XPath and stores them as
 * the outgoing documents. Execute reads the settings from the bag, parses the input document,
 * collects the strings, and reports any failure through the bag's error fields instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Util;
using torrelio.MicroFlow.Component.XpathSplit.Model;

namespace torrelio.MicroFlow.Component.XpathSplit
{
    public class Process : IComponent
    {
        public string GetComponentName()
        {
            return "XPATHSPLIT";
        }

        public string GetComponentSample()
        {
            return
                @"<XpathSplitVO>
                        <XPath>XPath da tag que vai ser iterada para captura do conteúdo desta tag.</XPath>
                        <XmlProperty>Define a propriedade que será utilizada para retirar o valor do XPath. Pode ser: Value, TypedValue, InnerXml, OuterXml)</XmlProperty>
                    </XpathSplitVO>";
        }

        public void Execute(ComponentBag bag)
        {
            try
            {
                // The component data must be XML in the shape of the sample; otherwise
                // deserialization throws and the catch block records the error.
                XpathSplitVO campos = XmlHelper.XmlDeserialize<XpathSplitVO>(bag.ComponentConfig.ComponentData.ToString());
                bag.OutputProcess = new MicroFlowProcess();
                bag.OutputProcess = bag.InputProcess;
                XmlDocument doc = new XmlDocument();
                doc.Load(new StringReader(bag.InputProcess.Document));
                XPathNavigator navigator = doc.CreateNavigator();
                List<string> splitAux = new List<string>();
                // Select evaluates the XPath against the whole document and yields each matching
                // node in turn; when nothing matches, the output list stays empty.
                foreach (XPathNavigator nav2 in navigator.Select(campos.XPath))
                {
                    // With no property configured, each piece is the node's full markup, including
                    // its own tag.
                    if(string.IsNullOrEmpty(campos.XmlProperty))
                        splitAux.Add(nav2.OuterXml);
                    else
                        splitAux.Add(nav2.GetType().GetProperty(campos.XmlProperty).GetValue(nav2, null).ToString());
                }
                // Every matched node becomes a separate document, so an XPath matching three items
                // produces three documents.
                bag.OutputProcess.Documents = splitAux;
            }
            catch (Exception ex)
            {
                bag.HasErrors = true;
                bag.Exception = ex;
            }
        } 
    }
}
