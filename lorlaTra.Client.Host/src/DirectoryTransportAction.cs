using System;
using lorlaTra.Client.Core.Controller.Logger;
using lorlaTra.Client.Core.Util;
using lorlaTra.Client.Interface.Exceptions;
using lorlaTra.Client.Interface.Model.Exceptions;
using lorlaTra.Client.Interface.Model.XmlConfiguration;
using lorlaTra.Client.ProcessInterface;

namespace lorlaTra.Client.Host
{
    /// <summary>
    /// Transport action that reads the files of its InputDirectory and routes each one to the outputs of
    /// its OutputDetail; a routed file leaves the input folder (a failed one is moved to Unprocessed by
    /// the routing). An unreadable input folder puts the action into recovery.
    /// </summary>
    public class DirectoryTransportAction : IConnectorProcessInterface
    {
        public void Process(TransportAction transportAction)
        {
            var input = transportAction.InputDirectory;
            System.Collections.Generic.List<System.IO.FileInfo> files;
            try
            {
                files = AuthenticationHelper.GetFiles(input);
            }
            catch (Exception ex)
            {
                throw new EDocsApplicationException(new ExceptionDetailsVO
                {
                    Type = ExceptionEnums.ComponentException,
                    Code = (int)ExceptionCodeEnum.FileException,
                    Message = string.Format(ExceptionMessage.ComponentException, transportAction.ClassName, ex.Message),
                    Description = ex,
                    Guid = transportAction.Id.ToString()
                });
            }

            var outputHelper = new OutputHelper();
            foreach (var file in files)
            {
                LogHelper.Info("Roteando o arquivo '{0}'", file.FullName);
                input.CurrentFileInfo = file;
                var contents = AuthenticationHelper.ReadAllText(input);
                outputHelper.RouteFiles(file.Name, transportAction.OutputDetail, contents, transportAction.Id, file, input.CurrentEncoding);

                if (AuthenticationHelper.FileExists(input.Credentials, file.FullName))
                    AuthenticationHelper.DeleteFile(input.Credentials, file.FullName);
            }
        }
    }

    /// <summary>Object definitions of this host (its transport actions) for the CONNECTORCONTEXT.</summary>
    public class ResourceModuleHost : JalvaTec.Core.Module.IModule
    {
        public string[] GetAllSpringXml()
        {
            return new string[] { "assembly://lorlaTra.Client.Host/lorlaTra.Client.Host/SpringHost.xml" };
        }
    }
}
