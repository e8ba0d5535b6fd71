/*
 * Looks up a named value in a MicroFlowConfig.xml file inside a Config folder above the
 * application's base directory. Execute reads the value name, the owner id and an optional
 * workflow id. GetValueByConfig locates the file through the FileHelper. GetValueConfigParameters
 * then builds an XPath into either the owner's ConfigParameters or one workflow's ConfigParameters
 * and evaluates it with XmlHelper. A missing folder or file, or an error while reading or
 * querying, yields an empty string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using torrelio.Map4Connect.Functions.Helpers;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class GetMicroFlowConfigParametersValue : FunctionMemberImpl
    {
        /// <summary>
        /// Every directory check, file check and file read goes through this helper, so the lookup
        /// works against whatever FileHelper the constructor received.
        /// </summary>
        private readonly FileHelper _fileHelper;

        [ExcludeFromCodeCoverage]
        public GetMicroFlowConfigParametersValue()
        {
            _fileHelper = new FileHelper();
        }

        /// <summary>
        /// Uses the supplied FileHelper as is. With null, the DirectoryExists call in
        /// GetValueByConfig throws outside any catch, so the exception reaches the caller of
        /// Execute.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public GetMicroFlowConfigParametersValue(FileHelper fileHelper)
        {
            _fileHelper = fileHelper;
        }

        [ExcludeFromCodeCoverage]
        public override string Name
        {
            get { return "GetMicroFlowConfigParametersValue"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription
        {
            get { return "Busca valor desejado do ConfigParameters do Owner ou ConfigParameters do Workflow."; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription
        {
            get { return "Retorna o valor encontrado do ConfigParameters."; }
        }

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get
            {
                return new List<FunctionParameterInfo>
                    {
                        new FunctionParameterInfo{ Name = "Valor procurado", Description = "Nome do valor procurado", Required = true },
                        new FunctionParameterInfo{ Name = "Id do owner", Description = "Identificador de qual Owner encontra-se o valor", Required = true },
                        new FunctionParameterInfo{ Name = "Id do microflow", Description = "Identificador de qual Microflow encontra-se o valor. (Caso o valor procurado seja do ConfigParameters do Owner, esse parâmetro não deve ser informado)", Required = false },
                    };
            }
        }

        public override object Execute(object[] pars)
        {
            var returnValue = string.Empty;
            var valueSearch = pars[0].ToString();
            var ownerId = pars[1].ToString();

            // Only exactly three arguments select the workflow lookup; two, or four or more, fall
            // through to the owner-level lookup.
            if (pars.Length == 3) {
                // A null third argument throws here. An empty one is passed on and later treated
                // like no workflow.
                var workflowId = pars[2].ToString();
                returnValue = GetValueByConfig(valueSearch, ownerId, workflowId);
            }
            else
                returnValue = GetValueByConfig(valueSearch, ownerId, null);

            return returnValue;
        }

        private string GetValueByConfig(string valueSearch, string ownerId, string workflowId)
        {
            // Goes two levels up from the base directory string. With C:\App\bin\ the first
            // GetDirectoryName only drops the trailing separator, giving C:\App\bin, and the
            // second gives C:\App. The file sought is then C:\App\Config\MicroFlowConfig.xml.
            var configDirectory = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory)), "Config");

            if (_fileHelper.DirectoryExists(configDirectory))
            {
                var microflowConfig = Path.Combine(configDirectory, "MicroFlowConfig.xml");
                
                if (_fileHelper.FileExists(microflowConfig))
                {
                    return GetValueConfigParameters(valueSearch, ownerId, workflowId, microflowConfig);
                }
            }
            return string.Empty;
        }

        private string GetValueConfigParameters(string valueSearch, string ownerId, string workflowId, string filename)
        {
            try
            {
                var content = _fileHelper.FileReadAllText(filename);

                // The owner id and value name are inserted verbatim between double quotes. For
                // owner 1 and name Pasta this selects
                // /MicroFlowConfig/Owner[@Id="1"]/ConfigParameters/ConfigParameter[Name="Pasta"]/Value.
                var xPathOwner = "/MicroFlowConfig/Owner[@Id=\"" + ownerId + "\"]/ConfigParameters/ConfigParameter[Name=\"" + valueSearch + "\"]/Value";
                // Within the owner, the workflow is matched on its WorkFlowKind attribute, not on
                // an Id.
                var xPathWorkflow = "/MicroFlowConfig/Owner[@Id=\"" + ownerId + "\"]/WorkFlows/WorkFlow[@WorkFlowKind=\"" + workflowId + "\"]/ConfigParameters/ConfigParameter[Name=\"" + valueSearch + "\"]/Value";

                // A null or empty workflow id chooses the owner-level path.
                var returnValue = string.IsNullOrEmpty(workflowId)
                                      ? XmlHelper.GetValueByXPathComplete(content, xPathOwner, "true")
                                      : XmlHelper.GetValueByXPathComplete(content, xPathWorkflow, "true");

                return returnValue;
            }
            catch (Exception)
            {
                // An exception from reading the file or evaluating the XPath becomes an empty
                // string, the same result as a missing folder or file.
                return string.Empty;
            }
        }
    }
}
