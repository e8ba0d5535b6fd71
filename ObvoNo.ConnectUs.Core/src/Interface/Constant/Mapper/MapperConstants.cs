/*
 * Portuguese messages for the mapping step; the ones with {0} and {1} are composite format
 * strings.
 */
using System;

namespace ObvoNo.ConnectUs.Core.Interface.Constant.Mapper
{
    public static class MapperConstants
    {
        public const string ErrorInParserInputNotExecuteMapper = "Devido ao documento de entrada não passar no parseamento do documento de entrada, o mapeamento não será executado";

        public const string MappingWithSuccess = "Mapeamento realizado com sucesso";

        public const string InvalidMapper = "Mapeamento Inválido, é necessário possuir um layout de entrada e saída";

        /// <summary>
        /// {0} takes the rule where processing stopped and {1} the element that rule is bound to.
        /// </summary>
        public const string InterruptMapper = "A execução do processamento foi interrompida na regra '{0}', vinculada ao elemento '{1}'";

        /// <summary>
        /// Takes the same placeholders as InterruptMapper and adds a note that the possible
        /// transformation result was cleared.
        /// </summary>
        public const string InterruptMapperAndClearResult = "A execução do processamento foi interrompida na regra '{0}', vinculada ao elemento '{1}' e o possível resultado da transformação foi limpo";

        /// <summary>
        /// Its quoted layout kind is the Description text of ConnectorTypeEnum.SmartDbInput, just
        /// as InvalidSmartDbOutputMapper quotes the one for SmartDbOutput.
        /// </summary>
        public const string InvalidSmartDbInputMapper = "Mapeamento Inválido, é necessário o layout de saída ser do tipo 'Banco de Dados - Entrada'";

        public const string InvalidSmartDbOutputMapper = "Mapeamento Inválido, é necessário o layout de entrada ser do tipo 'Banco de Dados - Saída'";

        public const string InvalidSmartDbConnectionString = "String de Conexão inválida ou banco de dados indisponível, não foi possível conectar ao banco de dados";

        /// <summary>
        /// {0} receives the failure message.
        /// </summary>
        public const string ErrorInMapper = "Ocorreu uma falha durante o processamento do mapeamento. Mensagem: '{0}'";
    }
}
