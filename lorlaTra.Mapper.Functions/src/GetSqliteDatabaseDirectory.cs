/*
 * Rule function that computes, with no parameters, the path of a Database folder two levels above
 * the folder holding this assembly. GetExecutionFolder finds the assembly's folder and Execute
 * climbs from there.
 */
using System;
using System.IO;
using System.Reflection;
using lorlaTra.Client.Core.Controller.Logger;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{
    internal class GetSqliteDatabaseDirectory : FunctionMember
    {
        #region Propriedades

        public override string Name { get { return "GetSqliteDatabaseDirectory"; } }
        public override string Category { get { return "SpecificFunctions"; } }
        public override string OwnerName { get { return "ObvoNo - Map4Connect"; } }

        #endregion

        #region Métodos

        public override void MakeSignature()
        {
            var signature = new SignatureFunction
            {
                Description = "Captura pasta padrão de banco SQLite para o LorlaTra",
                ReturnType = TypeEnum.trtString
            };

            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            // Trace: for an assembly at A\B\C\x.dll the execution folder is A\B\C, its two parents
            // are A\B and A, and the result is A\Database. The folder is only named, never created
            // or checked.
            try
            {
                //Consulta pasta executável + 1
                var executionFolder = GetExecutionFolder();
                //Caminho pasta Bin
                var parentFolder = Directory.GetParent(executionFolder).FullName;
                //Caminho pasta LorlaTra
                var lorlaTraFolder = Directory.GetParent(parentFolder).FullName;
                //Pasta do Database
                var newDirectory = Path.Combine(lorlaTraFolder, "Database");

                return newDirectory;
            }
            catch
            {
                // Any failure, such as reaching a drive root where GetParent returns null, yields
                // an empty string instead of an exception.
                return string.Empty;
            }
        }

        private string GetExecutionFolder()
        {
            //Caminho pasta Executavel
            var uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            // CodeBase is a URI; LocalPath turns it into a file path before its parent is taken.
            var executionFolder = Directory.GetParent(uri.LocalPath).FullName;

            return executionFolder;
        }

        public override void Dispose() { }

        #endregion
    }
}
