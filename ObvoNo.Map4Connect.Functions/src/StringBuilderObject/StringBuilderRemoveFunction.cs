/*
 * Deletes a range of characters from a StringBuilder and returns the same builder. The arguments
 * come in the order builder, start index, length. Both numbers go through Convert.ToInt32, so
 * numeric text works as well as integers. Errors are caught and reported as null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.StringBuilderObject
{
    public class StringBuilderRemoveFunction : FunctionMember
    {
        #region Propriedades
        public override string Name
        {
            get { return "StringBuilderRemove"; }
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
                Description = "Remove value in specific index and length of StringBuilder",
                ReturnDescription = "Returns StringBuilder with removed value",
                ReturnType = TypeEnum.StringBuilder
            };

            signNew.AddParameter(new RuleParameterFunctionVO { Name = "StringBuilder", Description = "StringBuilder for manipulate", Type = TypeEnum.StringBuilder });
            signNew.AddParameter(new RuleParameterFunctionVO { Name = "StartIndexToRemove", Description = "Start index for remove value in StringBuilder", Type = TypeEnum.Int32 });
            signNew.AddParameter(new RuleParameterFunctionVO { Name = "Length", Description = "Length of characters to remove in StringBuilder", Type = TypeEnum.Int32 });

            AddNewSignature(signNew);
        }
        #endregion

        #region Publicos
        /// <summary>
        /// Example: builder "abcdef" with start 1 and length 2 becomes "adef". Length 0 leaves it
        /// unchanged but still returns it.
        /// </summary>
        public override object Execute(object[] pars)
        {
            try
            {
                // All three arguments must be present and non-null before anything is converted.
                if (pars.Length == 3 && (pars[0] != null && pars[1] != null && pars[2] != null))
                {
                    var sb = pars[0] as StringBuilder;
                    if (sb != null)
                    {
                        // Non-numeric text such as "x" throws FormatException here, and the catch
                        // turns it into null.
                        var startIndex = Convert.ToInt32(pars[1]);
                        var length = Convert.ToInt32(pars[2]);
                        // Start plus length must stay within Length. For "abcdef", start 4 with
                        // length 3 throws ArgumentOutOfRangeException, as do negative values; each
                        // case ends in null.
                        sb.Remove(startIndex, length);
                        return sb;
                    }
                }
            }
            catch (Exception)
            { }

            // The change is made in place, and the function returns null when it
            // fails.
            return null;
        }

        public override void Dispose()
        { }
        #endregion
        #endregion
    }
}
