/*
 * Exposes a mapper function that turns a name pattern into a concrete name. It hands the pattern,
 * together with optional XML content for XPath lookups, to
 * FileNamePatternHelper.GetNameFilePattern. MakeSignature declares the two string parameters in
 * the same order that Execute reads them by position. Unlike AjustarPadraoNome, any exception from
 * the helper reaches the caller.
 */
namespace lorlaTra.Mapper.Functions
{
    using System;

    using lorlaTra.Client.Core.Util;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

    public class AdjustNamePattern : FunctionMember
    {
        public override string Name
        {
            get { return "AdjustNamePattern"; }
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
            // The XML content is the second parameter and Execute reads it from index 1, so
            // reordering these calls would swap the values the helper receives.
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Conteúdo para XPath", Description = "Parâmetro que espera receber um XML que terá valores utilizados para ser utilizado no padrão de nome.", Type = TypeEnum.String });
            //Adicione a assinatura da função
            this.AddNewSignature(signature);

        }

        public override object Execute(object[] pars)
        {
            // Convert.ToString turns a null pattern into an empty string instead of throwing, but
            // an empty pars array throws IndexOutOfRangeException.
            var namePattern = Convert.ToString(pars[0]);
            string xpathContentFile = null;

            // The XML argument is optional: when only one parameter is given it stays null.
            if (pars.Length > 1)
                xpathContentFile = Convert.ToString(pars[1]);

            string result = string.Empty;

            // Null is passed for the file argument, so only the pattern and the XML content reach
            // the helper.
            result = FileNamePatternHelper.GetNameFilePattern(null, namePattern, xpathContentFile);

            return result;
        }

        public override void Dispose()
        {

        }
    }
}
