/*
 * Exposes a mapper function that maps a product description to a numeric code through a fixed
 * table. Execute uppercases the text and looks it up in a switch. A known description returns a
 * boxed int, and anything else returns the string '0001', so callers get either an int or a
 * string.
 */
namespace lorlaTra.Mapper.Functions
{
    using System;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

    internal class SolvatorProdNFSeDescription : FunctionMember
    {
        /// <summary>
        /// obtem o nome da função.
        /// </summary>
        public override string Name
        {
            get { return "SolvatorProdNFSeDescription"; }
        }
        /// <summary>
        /// obtem a categoria da função.
        /// </summary>
        public override string Category
        {
            get { return "SpecificFunctions"; }
        }
        /// <summary>
        /// obtem o nome do proprietário da função.
        /// </summary>
        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        /// <summary>
        /// metodo utilizado para criar a assinatura da função.
        /// </summary>
        public override void MakeSignature()
        {
            //Define informações da função.
            var signature = new SignatureFunction
            {
                Description = "Função feita para cliente SOLVATOR para obter o codigo a traves da descrição do produto",
                ReturnDescription = "?",
                ReturnType = TypeEnum.String
            };
            //Adiciona o parametro de entrada.
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Descricao", Description = "Descricao do produto para se obter o codigo", Type = TypeEnum.String });
            //Adiciona a assinatura da função.
            AddNewSignature(signature);
        }
        /// <summary>
        /// metodo utilizado para executar a função.
        /// </summary>
        /// <param name="pars">array objeto com os parametros necessarios p/ execução da função.</param>
        /// <returns>retorna o objeto resultado da função.</returns>
        public override object Execute(object[] pars)
        {
            // ToUpper uses the current culture and nothing is trimmed or normalized, and the case
            // labels are compared ordinally. So 'Diaria Manual' matches and returns 1002, while '
            // DIARIA', 'DIÁRIA' or a double space falls through to the default. A null parameter
            // throws NullReferenceException.
            var result = pars[0].ToString().ToUpper();
            switch (result)
            {
                // Labels without the AJUSTE prefix map to codes from 1000 to 5235, plus 7500, 7504
                // and 7530 for the ISS and ROOM TAX entries.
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
                // LOCACAO and EVENTOS labels use 3500 to 3502, TELEFONE, INTERNET and BUSINESS
                // CENTER labels use 4000 to 4103, and ESTACIONAMENTO, LAVANDERIA, DIVERSOS and
                // ARRUMACAO APARTAMENTO use 5000 to 5235.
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
                // Adjustment entries for the DIARIA group carry the base code plus 5000. For
                // example, DIARIA is 1000 and AJUSTE DIARIA is 6000, and DIARIA LATE CHECK-OUT is
                // 1009 and AJUSTE DIARIA LATE CHECK-OUT is 6009.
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
                // Adjustment labels are not always the base label with AJUSTE in front. This one
                // drops DIARIA, and others add DE or change the wording, so the input must match
                // the case label exactly.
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
                // The LOCACAO, EVENTOS, BUSINESS CENTER, ESTACIONAMENTO, LAVANDERIA, ARRUMACAO,
                // TELEFONE, INTERNET and DIVERSOS adjustments take codes from 6910 to 7494 with no
                // arithmetic link to their base codes. For example, LOCACAO DE SALA is 3500 but
                // its adjustment is 6910.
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
                // ISS, ISS DIVERSOS and ROOM TAX fall numerically among the adjustment codes but
                // are not adjustments; their AJUSTE counterparts are 7550, 7204 and 7230.
                case "ISS":
                    return 7500;
                case "ISS DIVERSOS":
                    return 7504;
                case "ROOM TAX":
                    return 7530;
                case "AJUSTE ISS":
                    return 7550;
                // Any description not listed, including an empty string, returns '0001'. Because
                // it is a string, it keeps its leading zeros when written out.
                default:
                    return "0001";
            }
        }
        /// <summary>
        /// metodo utilizado para realizar o descarte do objeto.
        /// </summary>
        public override void Dispose()
        {

        }
    }
}
