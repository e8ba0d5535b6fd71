/*
 * Computes a Database folder path two levels above the folder holding the executing assembly. It
 * takes no parameters and returns an empty string if any step fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class GetSqliteDatabaseDirectory : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name
        {
            get { return "GetSqliteDatabaseDirectory"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription
        {
            get { return "Captura diretório padrão de banco SQLite para o LorlaTra"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription
        {
            get { return "Retorna diretório padrão de banco SQLite para o LorlaTra"; }
        }

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get { return new List<FunctionParameterInfo>(); }
        }

        [ExcludeFromCodeCoverage]
        public override object Execute(object[] pars)
        {
            var returnValue = String.Empty;
            try
            {
                // Example: with the assembly at C:\App\bin\Functions\F.dll, the execution folder
                // is C:\App\bin\Functions. Its parent is C:\App\bin, the next parent is C:\App,
                // and the result is C:\App\Database.
                String executionFolder = GetExecutionFolder();

                // Directory.GetParent returns null at a root. A location that is too shallow
                // therefore ends in a NullReferenceException, which the catch turns into an empty
                // string.
                String cleanDirectory = Directory.GetParent(executionFolder).FullName;

                String lorlaTraParentDirectory = Directory.GetParent(cleanDirectory).FullName;

                returnValue = GetPathCombineHelper(lorlaTraParentDirectory);
            }
            catch
            {
                return returnValue;
            }
            return returnValue;
        }

        private string GetPathCombineHelper(string value)
        {
            return Path.Combine(value, "Database");
        }

        private string GetExecutionFolder()
        {
            // CodeBase is a file URI rather than a path. Uri.LocalPath converts it to a local path
            // and unescapes characters such as %20.
            var executionAssemblyPath = new Uri(Assembly.GetExecutingAssembly().CodeBase);

            return Directory.GetParent(executionAssemblyPath.LocalPath).FullName;
        }
    }
}
