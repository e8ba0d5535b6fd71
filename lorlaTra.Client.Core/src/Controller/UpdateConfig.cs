/*
 * Overwrites the Config.xml file in a Conf folder two directory levels above the running assembly
 * with content received through ISynchronize. Empty content is ignored, nothing happens unless
 * both the folder and the file already exist, and any failure is logged instead of thrown.
 */
using System;
using System.IO;
using System.Reflection;
using lorlaTra.Client.Core.Controller.Logger;
using torrelio.Heartbeat.Core.Model;

namespace lorlaTra.Client.Core.Controller
{
	public class UpdateConfig : ISynchronize
	{
		public void Synchronize(string content)
		{
			if (!string.IsNullOrEmpty(content))
            {
                try
	            {
		            LogHelper.Info("O Heartbeat encontrou um novo arquivo de configuração e será atualizado.");
                    // Calling GetDirectoryName twice walks up from the assembly file. For
                    // base/bin/app.dll the first call gives base/bin and the second gives base, so
                    // the path checked is base/Conf.
                    string dirBase = Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                    string pathConf = Path.Combine(dirBase, "Conf");
                    if (Directory.Exists(pathConf))
                    {
                        string filepath = Path.Combine(pathConf, "Config.xml");
                        if (File.Exists(filepath))
                        {
                            File.WriteAllText(filepath, content);
                        }   
                    }
	            }
	            catch (Exception e)
	            {
                    LogHelper.Error("Erro ao realizar a atualização do xml de configuração: '{0}'", e.ToString());
	            }
            }
		}
	}
}
