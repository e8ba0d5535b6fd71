/*
 * Reads one file from a configured directory into the component bag, then takes it out of that
 * directory. Execute deserializes FileReaderVO from the bag's component data and lists the
 * matching files. It stores the content of the first file GetFiles returns as the only document of
 * a new MicroFlowProcess and adds a FILENAME parameter with that file's name. The file is then
 * deleted, or moved to DirectoryBackup when that is set. Any exception is recorded on the bag
 * instead of being thrown.
 */
using torrelio.MicroFlow.Util;
using System;
using System.Collections.Generic;
using System.IO;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Component.FileReader.Model;

namespace torrelio.MicroFlow.Component.FileReader
{
    public class Process : IComponent
    {
        public string GetComponentName()
        {
            return "FILEREADER";
        }

        /// <summary>
        /// DirectoryBackup is not in this sample; when it is left out, files are deleted after
        /// reading.
        /// </summary>
        public string GetComponentSample()
        {
            return "<FileReaderVO>" +
                      "<Directory>DIRETORIO DE LEITURA DOS ARQUIVOS</Directory>" +
                      "<SearchPattern>PADRÃO DE PESQUISA, EX: *.xml</SearchPattern>" +
                   "</FileReaderVO>";
        }

        public void Execute(ComponentBag bag)
        {
            try
            {
                FileReaderVO fileReaderVO = XmlHelper.XmlDeserialize<FileReaderVO>(bag.ComponentConfig.ComponentData.ToString());
                DirectoryInfo directoryInfo = new DirectoryInfo(fileReaderVO.Directory);
                // With no matching files the loop never runs, and the output process keeps an
                // empty Documents list.
                FileInfo[] fileInfos = directoryInfo.GetFiles(fileReaderVO.SearchPattern);
                bag.OutputProcess = new MicroFlowProcess();
                bag.OutputProcess.Documents = new List<String>();

                foreach (FileInfo fileInfo in fileInfos)
                {
                    bag.LogHelper.Debug("{0} Efetuando a leitura do arquivo '{1}'.", bag.DefaultLogMessage, fileInfo.Name);
                    String documentContent = FileHelper.ReadFile(fileInfo.FullName);
                    String fileName = fileInfo.Name;

                    bag.OutputProcess.Documents.Add(documentContent);

                    BagParameter bagParameter = new BagParameter();
                    bagParameter.Name = "FILENAME";
                    bagParameter.Value = fileName;

                    // An existing Parameters list is kept and appended to; a new one is created
                    // only when it is null.
                    if (bag.Parameters == null)
                        bag.Parameters = new List<BagParameter>();

                    bag.Parameters.Add(bagParameter);

                    // The file read leaves the directory: it goes to DirectoryBackup when one is set.
                    if (String.IsNullOrEmpty(fileReaderVO.DirectoryBackup))
                        fileInfo.Delete();
                    else
                        fileInfo.MoveTo(Path.Combine(fileReaderVO.DirectoryBackup, fileName));
                    bag.LogHelper.Debug("{0} Arquivo '{1}' removido com sucesso.", bag.DefaultLogMessage, fileInfo.Name);
                    // Leaving the loop here means each Execute call reads, outputs and removes at
                    // most one file.
                    break;
                }
            }
            catch (Exception ex)
            {
                // A failure partway through can leave OutputProcess or Parameters already set on
                // the bag.
                bag.HasErrors = true;
                bag.Exception = ex;
            }
        }
    }
}
