/*
 * Joins the lines of a string into a single line: each line is trimmed, blank lines are dropped
 * and the rest are separated by one space.
 */
using System;
using System.Text;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{
    public class RemoveBreakLines : FunctionMember
    {
        #region Propriedades

        public override string Name { get { return "RemoveBreakLines"; } }
        public override string Category { get { return "SpecificFunctions"; } }
        public override string OwnerName { get { return "ObvoNo - Map4Connect"; } }

        #endregion

        #region Métodos

        public override void MakeSignature()
        {
            var signature = new SignatureFunction
            {
                Description = "Função que remover quebras de linhas de uma string",
                ReturnDescription = "Retorna uma string sem quebras de linhas",
                ReturnType = TypeEnum.trtString
            };

            signature.AddParameter(new RuleParameterFunctionVO { Name = "Valor1", Description = "Parâmetro com a string a ser removida das quebras de linhas.", Type = TypeEnum.trtString });

            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            // A null parameter throws here, so RemoveLineEndings never receives null from the
            // engine.
            var strIn = pars[0].ToString();

            return RemoveLineEndings(strIn);
        }

        public string RemoveLineEndings(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            var output = new StringBuilder();

            // Splitting on all three line-ending styles with RemoveEmptyEntries drops empty lines;
            // e.g. " a \r\n\r\n b\n" splits into " a " and " b ", which gives "a b".
            foreach (var line in value.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries))
            {
                output.Append(line.Trim()).Append(" ");
            }

            // The final Trim removes the space appended after the last line, and leaves "" when
            // every line held only whitespace.
            return output.ToString().Trim();
        }

        public override void Dispose() { }

        #endregion
    }
}
