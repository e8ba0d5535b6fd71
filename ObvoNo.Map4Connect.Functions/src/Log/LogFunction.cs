/*
 * Provides the Log rule function, which builds a message from rule arguments and passes it to
 * Log.Debug with a fixed prefix. MakeSignature registers a message-only form and a form with a
 * second parameter for format values. Execute treats every argument after the first as a format
 * value, so it also works with more than two. Exceptions thrown while formatting or logging are
 * absorbed, and the result is always null.
 */
using System;
using System.Linq;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.Log
{
    /// <summary>
    /// Classe que serve para registrar mensagens de log
    /// </summary>
    public class LogFunction : FunctionMember
    {
        #region Base Members

        #region Implementation of FunctionMember

        #region Overrides of FunctionMember

        public override void MakeSignature()
        {
            #region Assinatura 1

            var signatureFunction = new SignatureFunction
                {
                    Description = "Represents the way to use the Connect Us Log, without parameters",
                    ReturnDescription = "Returns null, using only for logging",
                    ReturnType = TypeEnum.Void
                };
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "Log Message",
                    Description = "Log Message",
                    Type = TypeEnum.String
                });           

            AddNewSignature(signatureFunction);

            #endregion

            #region Assinatura 2

            var signatureFunction2 = new SignatureFunction
            {
                Description = "Represents the way to use the Connect Us Log, without parameters",
                ReturnDescription = "Returns null, using only for logging",
                ReturnType = TypeEnum.Void
            };
            signatureFunction2.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Log Message",
                Description = "Log Message",
                Type = TypeEnum.String
            });
            signatureFunction2.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Parameters[]",
                Description = "Array of objects that contain zero or more objects to format, separated by commas ('param1', 'param2', 'param3'...)",
                Type = TypeEnum.Object
            });

            AddNewSignature(signatureFunction2);

            #endregion
        }

        /// <summary>
        /// Example: pars = { "Order {0} has {1} items", 42, 3 } produces "Order 42 has 3 items",
        /// which is logged with the rule prefix in front. An empty argument array logs nothing.
        /// </summary>
        public override object Execute(object[] pars)
        {
            if (pars.Length > 0)
            {
                try
                {
                    // A null first argument makes ToString throw. The catch below absorbs that, so
                    // nothing is logged.
                    string mensagem = pars[0].ToString();
                    if (!string.IsNullOrEmpty(mensagem))
                    {

                        // Removing the message from a copy of the arguments leaves only the format
                        // values, aligned with {0}, {1} and so on. The caller's array itself is
                        // not altered.
                        var listaParametros = pars.ToList();
                        listaParametros.RemoveAt(0);
                        object[] parametros = listaParametros.ToArray();

                        // Literal braces in the message must be doubled. A placeholder with no
                        // matching value, such as {2} with only two values, throws
                        // FormatException, and the message is then skipped.
                        var mensagemFinal = string.Format(mensagem, parametros);

                        // The already formatted text is inserted as an argument here, so braces it
                        // contains are not read as placeholders a second time.
                        var concatMessage = string.Format("Log chamado via Regra. Mensagem: {0}", mensagemFinal);

                        Log.Debug(concatMessage);
                    }
                }
                catch (Exception)
                {
                }
            }

            return null;
        }

        #endregion

        #endregion

        #region Overrides of Member

        public override string Name
        {
            get { return "Log"; }
        }

        public override string Category
        {
            get { return "Log Manipulations"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        public override void Dispose()
        {

        }

        #endregion

        #endregion
    }
}
