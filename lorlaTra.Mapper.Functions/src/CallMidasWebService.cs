using System;
using lorlaTra.Mapper.Functions.MidasWS;
using lorlaTra.Client.Core.Util;
using lorlaTra.Client.Core.Controller.Logger;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{
    /// <summary>
    /// Calls the MIDAS web service's synchronous query and returns either the whole reply as XML or
    /// one value picked by XPath.
    /// </summary>
    public class CallMidasWebService : FunctionMember
    {
        /// <summary>
        /// Nome da função
        /// </summary>
        public override string Name
        {
            get { return "CallMidasWebService"; }
        }

        /// <summary>
        /// As funções do map4connect são divididas em categorias que auxiliam o
        /// mapeador a visualizar melhor quais funções ele pode e deve utilizar.
        /// </summary>
        public override string Category
        {
            get { return "SpecificFunctions"; }
        }

        /// <summary>
        /// Nome do fornecedor da biblioteca, também utilizado pelo mapeador.
        /// </summary>
        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }


        public override void MakeSignature()
        {
            SignatureFunction function = new SignatureFunction()
            {
                Description = "Função que consulta uma determinada operação no WebService da MIDAS",
                ReturnDescription = "Retorna o Xml inteiro de retorno, ou o valor de um XPATH específico",
                ReturnType = ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child.TypeEnum.CapturedValue
            };

            function.AddParameter(new RuleParameterFunctionVO() { Name = "URL", Description = "Parâmetro com a URL em que será realizada a consulta MIDAS", Type = TypeEnum.CapturedValue });
            function.AddParameter(new RuleParameterFunctionVO() { Name = "Retorno", Description = "Parâmetro informando XPATH do valor de retorno do método. Passar string vazia para retornar o valor inteiro", Type = TypeEnum.CapturedValue });
            function.AddParameter(new RuleParameterFunctionVO() { Name = "Chave de Consulta", Description = "Parâmetro com o primeiro valor a ser utilizado", Type = TypeEnum.CapturedValue });
            function.AddParameter(new RuleParameterFunctionVO() { Name = "Tipo de Consulta", Description = "Parâmetro que contém o tipo de consulta. Ex.: SimplesNacional", Type = TypeEnum.CapturedValue });
            function.AddParameter(new RuleParameterFunctionVO() { Name = "Parametros de Consulta", Description = "Parâmetro com os parametros necessários para consulta da operação desejada. Estes parametros vão dentro de um CDATA. Ex.: CPNJ=12345678901234", Type = TypeEnum.CapturedValue });

            AddNewSignature(function);
        }


        /// <summary>
        /// Este método será utilizado quando a função for executada pelo motor.
        /// </summary>
        /// <param name="pars">
        /// Array de parâmetros que terá a mesma ordem que foi inserida na chamada da função.
        /// </param>
        /// <returns></returns>
        public override object Execute(object[] pars)
        {
            // Convert.ToString turns null into empty, so a missing XPath returns the full XML.
            string xPATH_Retorno = Convert.ToString(pars[1]);
            string chaveSimCode = Convert.ToString(pars[2]);
            string tipoConsulta = Convert.ToString(pars[3]);
            string parametrosConsulta = Convert.ToString(pars[4]);

            MidasBRService midas = new MidasBRService
            {
                Url = Convert.ToString(pars[0])
            };
            DataReturn retorno;
            string ret;
            // Any call failure, including a bad URL or a network error, is turned into an error
            // reply with code 999 so it flows through the same error path.
            try
            {
                //Executa o WS
                retorno = midas.ConsultaSincrona(chaveSimCode, tipoConsulta, parametrosConsulta);
            }
            catch (Exception ex)
            {
                //Retorno com código 999 para erros DE PROGRAMAÇÃO! Para verificar se o WS certo está sendo consultado.
                retorno = new DataReturn()
                {
                    HasError = true,
                    ErrorCode = 999,
                    ErrorDesc = ex.Message
                };
            }

            //Verificar retorno de erro
            if (!string.IsNullOrEmpty(ret = ValidateErrorReturn(retorno)))
                return ret;

            //Trata Namespace
            string sRetTratado = RemoveMidasNamespace(retorno);

            string xmlValueToReturn;

            //verifica se solicitou todo o retorno do xml
            if (string.IsNullOrEmpty(xPATH_Retorno))
                xmlValueToReturn = sRetTratado;
            //Se foi solicitado uma tag específica, faz tratamento e retorna o valor da tag
            else
            {
                XmlDocumentHelper doc = new XmlDocumentHelper(sRetTratado);
                string tagValue = doc.GetTagValue(xPATH_Retorno);
                xmlValueToReturn = tagValue;
            }

            return xmlValueToReturn;
        }

        /// <summary>
        /// Verifica se o retorno da consulta veio com erro
        /// </summary>
        /// <param name="midasReturn">Objeto de retorno da consulta</param>
        /// <returns>Retorno com erro</returns>
        private string ValidateErrorReturn(DataReturn midasReturn)
        {
            // Format "{0} - {1}" puts the error code before the description.
            string strErro = "{0} - {1}";
            //String de retorno
            if (!midasReturn.HasError)
                return string.Empty;
            //Trata os códigos de erro

            strErro = string.Format(strErro, midasReturn.ErrorCode, midasReturn.ErrorDesc);
            LogHelper.Debug("Erro ao consultar MIDAS: " + midasReturn.ErrorDesc);

            return strErro;
        }

        /// <summary>
        /// Retira as informações de namespace específicas da MIDAS
        /// </summary>
        /// <param name="midasReturn">Objeto de retorno do WS da MIDAS</param>
        /// <returns>String de retorno sem os namespaces específicos da MIDAS</returns>
        private string RemoveMidasNamespace(DataReturn midasReturn)
        {
            //Serializa objeto de retorno
            string sRetCompleto = SerializerHelper.XmlSerialize<DataReturn>(midasReturn, false, false);

            //Retira namespaces específicos da MIDAS
            sRetCompleto = sRetCompleto.Replace(" xmlns=\"http://simconsultas.com.br/\"", string.Empty);
            sRetCompleto = sRetCompleto.Replace(" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", string.Empty);
            sRetCompleto = sRetCompleto.Replace(" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", string.Empty);

            return sRetCompleto;
        }


        /// <summary>
        /// Este método será utilizado para realizar a liberação de memória alocada na execução da função
        /// </summary>
        public override void Dispose()
        {

        }
    }
}
