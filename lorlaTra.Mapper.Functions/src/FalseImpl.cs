/*
 * Rule function registered under the name "False" that ignores its arguments and returns the
 * boolean false; MakeSignature registers one signature with no parameters.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{
    public class FalseImpl : FunctionMember
    {
        #region Propriedades

        public override string Name { get { return "False"; } }
        public override string Category { get { return "SpecificFunctions"; } }
        public override string OwnerName { get { return "ObvoNo - Map4Connect"; } }

        #endregion

        #region Métodos

        public override void MakeSignature()
        {
            var signature = new SignatureFunction
            {
                Description = "Função que devolve verdadeiro",
                ReturnDescription = "Retorna um boolean",
                ReturnType = TypeEnum.trtString
            };

            AddNewSignature(signature);
        }

        /// <summary>
        /// Every call returns false whatever pars holds, including null, because the array is never
        /// read.
        /// </summary>
        public override object Execute(object[] pars)
        {
            return false;
        }

        public override void Dispose() { }

        #endregion
    }
}
