/*
 * Logs the incoming process document at a level read from the component's XML configuration and
 * passes that same document on as output. Failures are not thrown to the caller but recorded on
 * the bag through HasErrors and Exception.
 */
using torrelio.MicroFlow.Component.LogFile.Model;
using torrelio.MicroFlow.Logging.Interface;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Util;
using System;

namespace torrelio.MicroFlow.Component.LogFile
{
    public class Process : MicroFlow.Model.Interface.IComponent
    {
        public string GetComponentName()
        {
            return "LOGFILE";
        }

        public string GetComponentSample()
        {
            return @"<LogFileVO>
	<LogLevel>Log level pode ser: INFO | DEBUG | WARN | ERROR | FATAL. Loga o ORIGINALDOCUMENT deste componente no log padrão do Owner que está executando.</LogLevel>
</LogFileVO>";
        }

        public void Execute(ComponentBag bag)
        {
            try
            {
                // ComponentData is expected to follow the GetComponentSample layout, e.g.
                // <LogLevel>ERROR</LogLevel> selects Error.
                var iLogFileVO = XmlHelper.XmlDeserialize<LogFileVO>(bag.ComponentConfig.ComponentData.ToString());

                // Info and any value not matched here are logged as Info by the final branch.
                if (iLogFileVO.LogLevel == LogLevelEnum.Debug)
                    bag.LogHelper.Debug(bag.InputProcess.Document);
                else if (iLogFileVO.LogLevel == LogLevelEnum.Warn)
                    bag.LogHelper.Warn(bag.InputProcess.Document);
                else if (iLogFileVO.LogLevel == LogLevelEnum.Error)
                    bag.LogHelper.Error(bag.InputProcess.Document);
                else if (iLogFileVO.LogLevel == LogLevelEnum.Fatal)
                    bag.LogHelper.Fatal(bag.InputProcess.Document);
                else
                    bag.LogHelper.Info(bag.InputProcess.Document);

                // A new process carries the unchanged input document, so the next step receives
                // exactly what was logged.
                bag.OutputProcess = new MicroFlowProcess();
                bag.OutputProcess.Document = bag.InputProcess.Document;

                bag.LogHelper.Debug("{0} Saindo do compoenente de log com mesma mensagem que foi logada.", bag.DefaultLogMessage);
            }
            catch (Exception ex)
            {
                // If the error occurs before OutputProcess is assigned, it stays as it was.
                bag.HasErrors = true;
                bag.Exception = ex;
            }
        }
    }
}
