/*
 * Splits text by a separator and returns the element at a zero-based position, optionally after
 * dropping empty parts and reversing the order.
 */
using torrelio.Map4Connect.Functions.Functions;
using torrelio.Map4Connect.Functions.Interface;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class SplitValue : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "SplitValue";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Realiza split no texto passado.";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna a posição desejada do array splitado.";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
        {
            new FunctionParameterInfo{Name = "Texto", Description = "Texto a ser splitado", Required = true},
            new FunctionParameterInfo{Name = "Separador", Description = "Separador a ser utilizado para Split", Required = true},
            new FunctionParameterInfo{Name = "Posição", Description = "Número da posição para retornar o valor", Required = true},
            new FunctionParameterInfo{Name = "Tipo de ordenação", Description = "Define se irá inverter a ordenação do split. 1 - Normal, 2 - Reverso", Required = true},
            new FunctionParameterInfo{Name = "Descartar valores em branco", Description = "Define se deve ser descartado valores em branco. STRING 'True' ou 'False'", Required = true}, 
        };

        public override object Execute(params object[] pars)
        {

            var texto = System.Convert.ToString(pars[0]);
            var separador = System.Convert.ToString(pars[1]);
            // Convert.ToInt16 limits position and order type to -32768..32767; larger values throw
            // OverflowException.
            var posicao = System.Convert.ToInt16(pars[2]);
            var tipo = System.Convert.ToInt16(pars[3]);
            // Convert.ToBoolean on text accepts "True" or "False" in any case. Other text throws
            // FormatException, and null gives false.
            var removeBrancos = System.Convert.ToBoolean(pars[4]);

            // With "a;b;;c" and ";", keeping blanks gives [a, b, "", c]; dropping them gives [a,
            // b, c].
            List<string> split = texto.Split(separador, removeBrancos ? System.StringSplitOptions.RemoveEmptyEntries : System.StringSplitOptions.None).ToList();

            switch(tipo)
            {
                case 1:
                // Any order type other than 2 keeps the split order.
                default:
                    break;
                case 2:
                    split.Reverse();
                    break;
            }

            // Example: [a, b, c] reversed is [c, b, a], and position 2 returns "a". A position at
            // or past Count returns null, while a negative one passes this check and the indexer
            // throws ArgumentOutOfRangeException.
            if(split.Count > posicao)
                return split[posicao];
            else
                return null;
        }

    }
}
