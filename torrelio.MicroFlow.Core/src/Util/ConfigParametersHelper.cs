using System.IO;
using torrelio.MicroFlow.Core.Manager;
using torrelio.MicroFlow.Model.Config;

namespace torrelio.MicroFlow.Util
{
    /// <summary>
    /// Valores dos ConfigParameters do owner (o primeiro do MicroFlowConfig): da configuracao
    /// carregada pelo ApplicationManager ou, sem ela, do arquivo Config/MicroFlowConfig.xml.
    /// </summary>
    public class ConfigParametersHelper
    {
        private static readonly ConfigParametersHelper _instance = new ConfigParametersHelper();

        public static ConfigParametersHelper Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Valor do parametro de nome name; vazio quando nao existe.
        /// </summary>
        public string FindValue(string name)
        {
            var config = ApplicationManager.Config;
            if (config == null)
            {
                var file = Path.Combine(FileHelper.ConfigDirectory, "MicroFlowConfig.xml");
                if (!File.Exists(file))
                    return string.Empty;
                config = XmlHelper.XmlDeserialize<MicroFlowConfig>(FileHelper.ReadFile(file));
            }

            if (config.Owners.Count == 0)
                return string.Empty;

            var parameter = config.Owners[0].ConfigParameters.Find(p => p.Name == name);
            return parameter == null ? string.Empty : parameter.Value;
        }
    }
}
