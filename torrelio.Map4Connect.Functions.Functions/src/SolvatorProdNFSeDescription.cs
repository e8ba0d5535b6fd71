/*
 * Translates a product description into a numeric product code by exact, case-insensitive lookup
 * in a fixed table. Matches return boxed int values, while unknown descriptions return the string
 * "0001", so callers receive two different runtime types.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class SolvatorProdNFSeDescription : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name
        {
            get { return "SolvatorProdNFSeDescription"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription
        {
            get { return "Obtem o código através da descrição do produto. (cliente SOLVATOR)"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription
        {
            get { return "Retorna o código"; }
        }

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get
            {
                return new List<FunctionParameterInfo>
                    {
                        new FunctionParameterInfo{ Name = "Descrição do Produto", Description= "Descrição do produto para obter o codigo", Required = true }
                    };
            }
        }

        /// <summary>
        /// ToString on a null or missing first argument throws NullReferenceException before any
        /// matching.
        /// </summary>
        public override object Execute(object[] pars)
        {
            // ToUpper uses the current culture, and nothing is trimmed or normalized. "diaria"
            // matches DIARIA, but "Diaria " with a trailing space, or the accented "Diária", falls
            // to the default.
            switch (pars[0].ToString().ToUpper())
            {
                // Daily-rate descriptions map into 1000–1021. Each of their AJUSTE counterparts
                // below uses the same code plus 5000: DIARIA is 1000 and AJUSTE DIARIA is 6000,
                // and DIARIA LATE CHECK-OUT is 1009 and AJUSTE DIARIA LATE CHECK-OUT is 6009.
                case "DIARIA":
                    return 1000;
                case "DIARIA MANUAL":
                    return 1002;
                case "CAMA EXTRA":
                    return 1003;
                case "DIARIA NO SHOW":
                    return 1004;
                case "DIARIA COMPLEMENTAR":
                    return 1005;
                case "OVERBOOKING":
                    return 1007;
                case "DIARIA DAY USE":
                    return 1008;
                case "DIARIA LATE CHECK-OUT":
                    return 1009;
                case "DESCONTO DIARIA":
                    return 1011;
                case "DIARIA HOUSE USE":
                    return 1015;
                case "DIARIA EARLY CHECK-IN":
                    return 1017;
                case "DIARIA REFERENTE A ONTEM":
                    return 1018;
                case "DIFERENCA DE DIARIA":
                    return 1020;
                case "DIARIA REFERENTE A AMANHA":
                    return 1021;
                // Room and equipment rental and events use 3500–3502. Telephone, internet and
                // business center items use the 4000 range, and parking, laundry, housekeeping and
                // miscellaneous items use the 5000 range.
                case "LOCACAO DE SALA":
                    return 3500;
                case "LOCACAO DE EQUIPAMENTOS":
                    return 3501;
                case "EVENTOS DIVERSOS":
                    return 3502;
                case "TELEFONE LOCAL":
                    return 4000;
                case "TELEFONE NACIONAL":
                    return 4001;
                case "TELEFONE INTERNACIONAL":
                    return 4002;
                case "INTERNET WIFI":
                    return 4006;
                case "TELEFONE CELULAR":
                    return 4016;
                case "BUSINESS CENTER IMPRESSOS":
                    return 4103;
                case "ESTACIONAMENTO":
                    return 5000;
                case "LAVANDERIA":
                    return 5001;
                case "DIVERSOS":
                    return 5152;
                case "ARRUMACAO APARTAMENTO":
                    return 5235;
                // Adjustment labels do not always repeat the base wording. DIARIA REFERENTE A
                // AMANHA becomes AJUSTE DIARIA REFERENTE AMANHA, and ARRUMACAO APARTAMENTO becomes
                // AJUSTE ARRUMACAO APARTAMENTOS, so each label matches only as written here.
                case "AJUSTE DIARIA":
                    return 6000;
                case "AJUSTE DIARIA MANUAL":
                    return 6002;
                case "AJUSTE CAMA EXTRA":
                    return 6003;
                case "AJUSTE DIARIA NO SHOW":
                    return 6004;
                case "AJUSTE DE DIARIA COMPLEMENTAR":
                    return 6005;
                case "AJUSTE OVERBOOKING":
                    return 6007;
                case "AJUSTE DAY USE":
                    return 6008;
                case "AJUSTE DIARIA LATE CHECK-OUT":
                    return 6009;
                case "AJUSTE DESCONTO DE DIARIA":
                    return 6011;
                case "AJUSTE DIARIA HOUSE USE":
                    return 6015;
                case "AJUSTE DE DIARIA ERALY CHECK-IN":
                    return 6017;
                case "AJUSTE DIARIA REFERENTE A ONTEM":
                    return 6018;
                case "AJUSTE DIFERENCA DE DIARIA":
                    return 6020;
                case "AJUSTE DIARIA REFERENTE AMANHA":
                    return 6021;
                // Adjustments of non-daily items do not follow the plus-5000 rule. AJUSTE LOCACAO
                // DE SALA is 6910 while LOCACAO DE SALA is 3500, and the telephone, parking,
                // laundry and business center adjustments sit in 7053–7295.
                case "AJUSTE LOCACAO DE SALA":
                    return 6910;
                case "AJUSTE LOCACAO DE EQUIPAMENTOS":
                    return 6911;
                case "AJUSTE EVENTOS DIVERSOS":
                    return 6912;
                case "AJUSTE BUSINESS CENTER IMPRESSOS":
                    return 7053;
                case "AJUSTE ESTACIONAMENTO":
                    return 7060;
                case "AJUSTE LAVANDERIA":
                    return 7061;
                case "AJUSTE ARRUMACAO APARTAMENTOS":
                    return 7065;
                case "AJUSTE ISS DIVERSOS":
                    return 7204;
                case "AJUSTE ROOM TAX":
                    return 7230;
                case "AJUSTE TELEFONE LOCAL":
                    return 7280;
                case "AJUSTE TELEFONE NACIONAL":
                    return 7281;
                case "AJUSTE TELEFONE INTERNACIONAL":
                    return 7282;
                case "AJUSTE INTERNET WIFI":
                    return 7286;
                case "AJUSTE TELEFONE CELULAR":
                    return 7295;
                case "AJUSTE DIVERSOS":
                    return 7494;
                // Tax labels and AJUSTE ISS occupy 7500–7550, while AJUSTE ISS DIVERSOS and AJUSTE
                // ROOM TAX sit lower, at 7204 and 7230.
                case "ISS":
                    return 7500;
                case "ISS DIVERSOS":
                    return 7504;
                case "ROOM TAX":
                    return 7530;
                case "AJUSTE ISS":
                    return 7550;
                // The fallback is a string, not the int 1, so callers converting or comparing the
                // result must handle both types.
                default:
                    return "0001";
            }
        }
    }
}
