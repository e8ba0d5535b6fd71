/*
 * Registers a mapper function that resolves a name pattern through
 * FileNamePatternHelper.GetNameFilePattern, passing null for the file and optional XML content for
 * XPath values. It takes the same two positional string parameters as AdjustNamePattern. It also
 * logs the resolved name at debug level. On any exception it logs the error and returns an empty
 * string instead of propagating it.
 */
namespace lorlaTra.Mapper.Functions
{
    using System;
    using System.IO;

    using lorlaTra.Client.Core.Controller.Logger;
    using lorlaTra.Client.Core.Util;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

    public class AjustarPadraoNome : FunctionMember
    {
        public override string Name
        {
            get { return "AjustarPadraoNome"; }
        }

        public override string Category
        {
            get { return "SpecificFunctions"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        public override void MakeSignature()
        {
            //Defina informações da função
            var signature = new SignatureFunction
            {
                Description = "Função para fazer replace de nomes específicos de arquivo, como 'date', 'time', 'year', entre outros",
                ReturnDescription = "Retorna o nome com os replaces realizados.",
                ReturnType = TypeEnum.String
            };
            //Adicione um ou mais parametros
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Padrão de Nome", Description = "Parâmetro que espera receber o padrão de nome a sofrer replace.", Type = TypeEnum.String });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Conteúdo para XPath", Description = "Parâmetro que espera receber um XML que terá valores utilizados para ser utilizado no padrão de nome.", Type = TypeEnum.String });
            //Adicione a assinatura da função
            AddNewSignature(signature);

        }

        public override object Execute(object[] pars)
        {
            // A null pattern becomes an empty string through Convert.ToString, while a call with
            // no parameters throws IndexOutOfRangeException before the try block.
            var namePattern = Convert.ToString(pars[0]);
            string xpathContentFile = null;

            // Only the pattern is required; without a second parameter the XML content stays null.
            if (pars.Length > 1)
            {
                xpathContentFile = Convert.ToString(pars[1]);
            }

            // Because the result starts empty, a failed lookup returns an empty string, so callers
            // cannot tell a failure from a pattern that resolves to nothing.
            string result = string.Empty;
            // The file argument is always null here; it exists only to be passed to the helper.
            FileInfo fileInfo = null;

            try
            {
                result = FileNamePatternHelper.GetNameFilePattern(fileInfo, namePattern, xpathContentFile);
                LogHelper.Debug("nome alterado: {0}", result);
            }
            catch (Exception exception)
            {
                LogHelper.Error("erro: {0}", exception);
            }

            return result;
        }

        public override void Dispose()
        {
            
        }
    }
}
