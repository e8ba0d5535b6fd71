/*
 * Rule function that registers a printer in the operating system: Execute reads the printer port
 * name, user name and password from pars and passes them to PrinterHelper.RegisterOSPrinter, then
 * returns true.
 */
using lorlaTra.Client.Core.Util;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{
    public class RegisterOSPrinter : FunctionMember
    {
        #region Propriedades

        public override string Name { get { return "RegisterOSPrinter"; } }
        public override string Category { get { return "SpecificFunctions"; } }
        public override string OwnerName { get { return "ObvoNo - Map4Connect"; } }

        #endregion

        #region Métodos

        public override void MakeSignature()
        {
            var signature = new SignatureFunction
            {
                Description = "Função que registra impressora no sistema operacional",
                ReturnDescription = "Retorna um boolean",
                ReturnType = TypeEnum.trtBool
            };

            // The description accepts a UNC form \\server\printer or the @TCP:server@printer form;
            // this class passes the text on without checking which form was used.
            signature.AddParameter(new RuleParameterFunctionVO
            {
                Name = "printerPortName",
                Description = "Parâmetro para o nome da impressora, sendo \\\\Servidor\\Nome_Impressora ou @TCP:Servidor@Nome_Impressora",
                Type = TypeEnum.trtString
            });

            signature.AddParameter(new RuleParameterFunctionVO
            {
                Name = "credentialsUserName",
                Description = "Parâmetro com usuário com permissão para criar a impressora no sistema operacional",
                Type = TypeEnum.trtString
            });

            signature.AddParameter(new RuleParameterFunctionVO
            {
                Name = "credentialsPassword",
                Description = "Parâmetro com a senha do usuário com permissão para criar a impressora no sistema operacional",
                Type = TypeEnum.trtString
            });

            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            // Arguments are read by position in the order the parameters are declared; a null
            // entry throws on ToString before the helper is called.
            var printerPortName = pars[0].ToString();
            var credentialsUserName = pars[1].ToString();
            var credentialsPassword = pars[2].ToString();

            PrinterHelper.RegisterOSPrinter(printerPortName, credentialsUserName, credentialsPassword);

            // True is returned whenever the helper returns normally; any exception it throws is
            // not caught here and propagates to the caller.
            return true;
        }

        public override void Dispose() { }

        #endregion
    }
}
