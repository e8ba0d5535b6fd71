/*
 * Passes a document, a parent tag and a namespace flag to XmlHelper.RemoveNode and returns
 * whatever it produces.
 */
using torrelio.Map4Connect.Functions.Functions;
using torrelio.Map4Connect.Functions.Helpers;
using torrelio.Map4Connect.Functions.Interface;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class RemoveXpathNode : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "RemoveXpathNode";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Remove Nó do xml.";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna valor com o nó removido";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
        {
            new FunctionParameterInfo{Name = "Documento", Description = "Counteúdo do arquivo", Required = true},
            new FunctionParameterInfo{Name = "Tag", Description = "Elemento pai do Nó desejado", Required = true},
            new FunctionParameterInfo{Name = "RemoveNamespace", Description = "True para remover e False para não remover", Required = true}
        };

        public override object Execute(params object[] pars)
        {
            // node holds the document text from the first argument. It and parentTag throw
            // NullReferenceException when their argument is null.
            var node = pars[0].ToString();
            var parentTag = pars[1].ToString();
            // The flag is lower-cased and may stay null, the same way GetXPathNode and
            // GetXPathValue prepare theirs.
            var removeNamespace = pars[2]?.ToString()?.ToLower();

            // There is no try here, unlike those two functions, so an exception from the helper
            // propagates to the caller.
            var xml = XmlHelper.RemoveNode(node, parentTag, removeNamespace);

            return xml;
        }
    }
}
