/*
 * Passes a printer port name and a user name and password to PrinterHelper.RegisterOSPrinter, then
 * reports true. The helper can be injected through the second constructor; the parameterless one
 * creates its own. The function returns true whenever the helper call completes, and any exception
 * from the helper propagates to the caller.
 */
using torrelio.Map4Connect.Functions.Helpers;
using torrelio.Map4Connect.Functions.Interface;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace torrelio.Map4Connect.Functions.Functions
{
    /// <summary>
    /// Registra a impressora no sistema operacional
    /// </summary>
    public class RegisterOSPrinter : FunctionMemberImpl
    {
        /// <summary>
        /// The only collaborator. Execute uses it once per call and keeps no other state.
        /// </summary>
        private PrinterHelper _printerHelper;
        [ExcludeFromCodeCoverage]
        public RegisterOSPrinter()
        {
            _printerHelper = new PrinterHelper();
        }
        [ExcludeFromCodeCoverage]
        public RegisterOSPrinter(PrinterHelper printerHelper)
        {
            _printerHelper = printerHelper;
        }

        [ExcludeFromCodeCoverage]
        public override string Name { get { return "RegisterOSPrinter"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionDescription { get { return "Registra a impressora no sistema operacional"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription { get { return "Retorna um boleano"; } }

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get
            {
                return new List<FunctionParameterInfo>() {
                    new FunctionParameterInfo()
                    {
                        // The two printer name formats given here are passed through unchanged;
                        // Execute does not parse or check them.
                        Name = "printerPortName",
                        Description = "Nome da impressora, sendo \\\\Servidor\\Nome_Impressora ou @TCP:Servidor@Nome_Impressora",
                        Required = true
                    },
                    new FunctionParameterInfo()
                    {
                        Name = "credentialsUserName",
                        Description = "Permissão para criar a impressora no sistema operacional",
                        Required = true
                    },
                    new FunctionParameterInfo()
                    {
                        Name = "credentialsPassword",
                        Description = "Senha do usuário com permissão para criar a impressora no sistema operacional",
                        Required = true
                    }
                };
            }
        }

        public override object Execute(object[] pars)
        {
            // Each parameter is required: a null entry throws NullReferenceException here, before
            // the helper is called.
            var printerPortName = pars[0].ToString();
            var credentialsUserName = pars[1].ToString();
            var credentialsPassword = pars[2].ToString();

            // The helper's outcome is not read, so only an exception can stop the true result
            // below.
            _printerHelper.RegisterOSPrinter(printerPortName, credentialsUserName, credentialsPassword);

            // true means only that the helper returned without throwing.
            return true;
        }
    }
}
