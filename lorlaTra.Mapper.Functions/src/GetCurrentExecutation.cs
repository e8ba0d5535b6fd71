/*
 * Provides a mapping function without parameters that returns the folder holding the assembly this
 * code runs from, or an empty string when that lookup throws.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using System;
using System.IO;
using System.Reflection;

namespace lorlaTra.Mapper.Functions
{
    public class GetCurrentExecutation : FunctionMember
    {
        public override string Name
        {
            get { return "GetCurrentExecutation"; }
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
            SignatureFunction getCurrentExecutationSignature = new SignatureFunction
            {
                Description = "Captura pasta de execução atual",
                ReturnType = TypeEnum.STRING
            };

            AddNewSignature(getCurrentExecutationSignature);
        }

        public override object Execute(object[] pars)
        {
            // Every exception while resolving the path is caught and turned into an empty string.
            try
            {
                object objRetorno = GetExecutionFolder();
                return objRetorno;
            }
            catch
            {
                return string.Empty;
            }
        }

        private string GetExecutionFolder()
        {
            var uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            // The parent of the assembly file is its directory, whose full path is returned.
            return Directory.GetParent(uri.LocalPath).FullName;
        }

        public override void Dispose()
        {
        }
    }
}
