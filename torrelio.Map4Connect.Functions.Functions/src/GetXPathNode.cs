/*
 * Wraps XmlHelper.GetNodeByTag as a callable function that takes a document, a tag and a namespace
 * flag. Any exception raised inside the helper is swallowed, and the call then yields an empty
 * string.
 */
using torrelio.Map4Connect.Functions.Functions;
using torrelio.Map4Connect.Functions.Helpers;
using torrelio.Map4Connect.Functions.Interface;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class GetXPathNode : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "GetXPathNode";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Faz a busca do nó do xml.";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna valor capturado";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
        {
            new FunctionParameterInfo{Name = "Documento", Description = "Parâmetro com o conteúdo do arquivo", Required = true},
            new FunctionParameterInfo{Name = "Tag", Description = "Parâmetro com elemento pai do nó desejado", Required = true},
            new FunctionParameterInfo{Name = "Remover Namespace", Description = "True para remover e False para não remover", Required = true}
        };

        public override object Execute(params object[] pars)
        {
            // Starts empty so the catch can return it unchanged when the helper throws.
            string value = string.Empty;
            // Document and tag are read outside the try, so a null in either throws
            // NullReferenceException to the caller instead of returning empty.
            var xml = pars[0].ToString();
            var nomeTag = pars[1].ToString();
            // The null-conditionals pass a null flag on as null instead of throwing, and "True"
            // becomes "true", so the helper always sees lower-case text.
            var removerNamespace = pars[2]?.ToString()?.ToLower();

            try
            {
                value = XmlHelper.GetNodeByTag(xml, nomeTag, removerNamespace);
            }
            catch (Exception)
            {
                return value;
            }

            return value;
        }
    }
}
