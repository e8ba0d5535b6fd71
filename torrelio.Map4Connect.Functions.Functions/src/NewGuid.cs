/*
 * Returns a new GUID as text in the default hyphenated 36-character form, with hex digit groups of
 * 8-4-4-4-12. Any arguments passed are ignored, and an exception during generation yields an empty
 * string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class NewGuid : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name
        {
            get { return "NewGuid"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription
        {
            get { return "Faz a criação de um GUID"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription
        {
            get { return "Retorna um novo GUID"; }
        }

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            // Declares no parameters, so the list is empty and pars is never read.
            get { return new List<FunctionParameterInfo>();}
        }

        public override object Execute(object[] pars)
        {
            try
            {
                return Guid.NewGuid().ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        } 
    }
}
