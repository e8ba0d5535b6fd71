/*
 * Inserts a value's text into a StringBuilder at a given position and returns that builder. The
 * signature orders the arguments as builder, index and value, with the index declared as a string
 * and converted here. There is no try/catch, so conversion and range errors reach the caller.
 */
using System;
using System.Text;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.StringBuilderObject
{
    public class StringBuilderInsertFunction : FunctionMember
    {
        #region Propriedades
        public override string Name
        {
            get  {  return "StringBuilderInsert"; }
        }

        public override string Category
        {
            get  {  return "StringBuilder Manipulations";  }
        }

        public override string OwnerName
        {
            get  {  return "ObvoNo - Map4Connect";  }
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
                Description = "Insert value in specific index of StringBuilder",
                ReturnDescription = "Returns StringBuilder with inserted value",
                ReturnType = TypeEnum.StringBuilder
            };

            signNew.AddParameter(new RuleParameterFunctionVO { Name = "StringBuilder", Description = "StringBuilder for manipulate", Type = TypeEnum.StringBuilder });
            signNew.AddParameter(new RuleParameterFunctionVO { Name = "IndexToInsert", Description = "Start index for Append value in StringBuilder", Type = TypeEnum.String });
            signNew.AddParameter(new RuleParameterFunctionVO { Name = "ValueToAppend", Description = "Value to append in StringBuilder", Type = TypeEnum.String });

            AddNewSignature(signNew);
        }
        #endregion

        #region Publicos
        /// <summary>
        /// Example: builder "Helo", index "3", value "l" gives "Hello". Index "0" prepends, and an
        /// index equal to Length appends.
        /// </summary>
        public override object Execute(object[] pars)
        {
            if (pars.Length == 3 && (pars[0] != null && pars[1] != null && pars[2] != null))
            {
                var sb = pars[0] as StringBuilder;
                if (sb != null)
                {
                    // Convert.ToInt32 parses strings with the current culture, so "abc" or the
                    // text "2.5" throws FormatException. A numeric argument such as a double is
                    // rounded to an integer.
                    var index = Convert.ToInt32(pars[1]);
                    var value = pars[2].ToString();
                    // Insert throws ArgumentOutOfRangeException for an index below 0 or above
                    // Length. On success it returns the same instance it changed.
                    return sb.Insert(index, value);
                }
            }

            // The buffer is changed in place and returned; when nothing is inserted, null is returned.
            return null;
        }

        public override void Dispose()
        { }
        #endregion
        #endregion
    }
}
