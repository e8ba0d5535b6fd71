/*
 * Turns multi-line text into a single line for the mapper. Execute converts the first parameter to
 * a string, and RemoveLineEndings splits it on every break style, trims each piece and joins the
 * pieces with single spaces.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using torrelio.Map4Connect.Functions.Interface;
using System.Text;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class RemoveBreakLines : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name { get { return "RemoveBreakLines"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionDescription { get { return "Remove quebras de linhas de uma string"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription { get { return "Retorna uma string sem quebras de linhas"; } }
        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get
            {
                return new List<FunctionParameterInfo>() {
                    new FunctionParameterInfo()
                    {
                        Name = "Conteudo",
                        Description = "Conteúdo a ser removido as quebras de linhas.",
                        Required = true
                    }
                };
            }
        }

        public override object Execute(object[] pars)
        {
            // A null first parameter throws NullReferenceException here, so the null check in
            // RemoveLineEndings is reached only by direct callers.
            var string_replace = pars[0].ToString();
            return RemoveLineEndings(string_replace);
        }

        /// <summary>
        /// "\r\n", "\n" and "\r" are all treated as breaks, whatever the platform.
        /// </summary>
        public string RemoveLineEndings(string value)
        {

            if (String.IsNullOrEmpty(value))
            {
                return value;
            }

            var sb = new StringBuilder();
            // Each line is trimmed and lines are rejoined with one space; blank runs between
            // breaks vanish, e.g. "a\r\n\r\n b" gives "a b".
            foreach (var line in value.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries))
            {
                // RemoveEmptyEntries drops only zero-length pieces, so a line of spaces survives
                // as an empty string: "a\n   \nb" gives "a  b" with two spaces.
                sb.Append(line.Trim()).Append(" ");
            }

            // The final Trim drops the space appended after the last piece.
            return sb.ToString().Trim();
        }

    }
}
