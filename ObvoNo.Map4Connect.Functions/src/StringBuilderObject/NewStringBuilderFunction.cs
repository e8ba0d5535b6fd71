/*
 * Creates an empty StringBuilder, which the other StringBuilder functions take as their first
 * argument and change in place. Its single signature declares no parameters.
 */
using System.Text;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.StringBuilderObject
{
    public class NewStringBuilderFunction : FunctionMember
    {
        #region Propriedades
        public override string Name
        {
            get { return "NewStringBuilder"; }
        }

        public override string Category
        {
            get { return "StringBuilder Manipulations"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }
        #endregion

        #region Construtor
        #endregion

        #region Metodos
        #region Privados
        #endregion

        #region Protegidos
        public override void MakeSignature()
        {
            var signNew = new SignatureFunction
            {
                Description = "Creates and returns a StringBuider object (System.Text.StringBuilder)",
                ReturnDescription = "Returns the StringBuider object created (System.Text.StringBuilder)",
                ReturnType = TypeEnum.StringBuilder
            };

            AddNewSignature(signNew);
        }
        #endregion

        #region Publicos
        /// <summary>
        /// Arguments are ignored and each call returns a separate instance. Rules that build one
        /// text must keep passing along the same returned object.
        /// </summary>
        public override object Execute(object[] pars)
        {
            return new StringBuilder();
        }

        public override void Dispose()
        { }
        #endregion
        #endregion
    }
}
