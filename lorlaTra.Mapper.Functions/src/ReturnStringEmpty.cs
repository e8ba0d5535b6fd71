/*
 * Returns an empty string whatever parameters arrive. When a non-null first parameter is present,
 * it first builds a DAOHelper from that parameter's text, and any exception from that constructor
 * is not caught.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{
    public class ReturnStringEmpty : FunctionMember
    {
        public override string Name => "ReturnStringEmpty";
        public override string Category => "SpecificFunctions";
        public override string OwnerName => "ObvoNo - Map4Connect";

        public override void MakeSignature()
        {

            SignatureFunction sign = new SignatureFunction()
            {
                Description = "Função que retorna string vazia",
                ReturnDescription = "Retorna string vazia",
                ReturnType = TypeEnum.STRING
            };
            AddNewSignature(sign);
        }

        public override object Execute(object[] pars)
        {
            // Uses the first parameter only when a non-null one is given,
            // since the signature declares none.
            if (pars != null && pars.Length > 0 && pars[0] != null)
            {
                var dao = new DAOHelper(pars[0].ToString());
            }

            // Also reached for null or empty pars, because the guard checks both before indexing.
            return string.Empty;
        }

        public override void Dispose()
        {
        }
    }
}
