/*
 * Decides whether a numeric status code belongs to a fixed set of 27 codes. Execute converts the
 * argument to int, builds the set with PopulatecStats and checks membership with VerifycStat,
 * returning a boxed bool.
 */
using torrelio.Map4Connect.Functions.Constants;
using torrelio.Map4Connect.Functions.Functions;
using torrelio.Map4Connect.Functions.Helpers;
using torrelio.Map4Connect.Functions.Interface;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using System.Linq;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class ReturnPossibleFSDA : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "ReturnPossibleFSDA";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Verifica se o cStat pode se tornar FSDA";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna true ou false";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
        {
            new FunctionParameterInfo{Name = "Valor", Description = "Valor do cStat para verificação", Required = true},
        };

        public override object Execute(params object[] pars)
        {
            // Convert.ToInt32 accepts numbers and numeric strings. "108" matches; 108.6 rounds to
            // 109 and matches; null becomes 0 and does not match; non-numeric text throws
            // FormatException.
            var cStat = Convert.ToInt32(pars[0]);
            var listcStat = PopulatecStats();

            var response = VerifycStat(cStat, listcStat);

            return response;
        }

        /// <summary>
        /// A new list is built on every call. Order has no effect, since only membership is tested.
        /// </summary>
        private List<int> PopulatecStats()
        {
            var cStats = new List<int>();

            cStats.AddRange(new List<int> 
            {
                108,
                109,
                142,
                410,
                214,
                242,
                409,
                411,
                238,
                239,
                516,
                517,
                545,
                215,
                587,
                588,
                404,
                402,
                491,
                492,
                493,
                484,
                572,
                577,
                578,
                594,
                999,
            });

            return cStats;
        }

        /// <summary>
        /// Contains scans the 27 entries in turn; duplicates in the list would not change the
        /// result.
        /// </summary>
        private bool VerifycStat(int cStat, List<int> listcStat)
        {
            if (listcStat.Contains(cStat))
                return true;
            else 
                return false;
        }
    }
}
