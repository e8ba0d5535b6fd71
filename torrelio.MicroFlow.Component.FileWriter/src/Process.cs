using torrelio.MicroFlow.Component.FileWriter.Model;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Util;
using System;
using System.IO;

namespace torrelio.MicroFlow.Component.FileWriter
{
    /// <summary>
    /// Classe de processamento do 
    /// componente de escrita de arquivos.
    /// </summary>
    public class Process : IComponent
    {
        #region [ IComponent ]

        /// <summary>
        /// Método para retornar o nome do componente.
        /// </summary>
        /// <returns>Nome do componente.</returns>
        public string GetComponentName()
        {
            return "FILEWRITER";
        }

        /// <summary>
        /// Método para retornar um exemplo de XML para configuração do 
        /// componente.
        /// </summary>
        /// <returns>XML configuração componente.</returns>
        public string GetComponentSample()
        {
            return
 @"<FileWriterVO>
 <OutputPath>CAMINHO ONDE O ARQUIVO SERÁ ESCRITO</OutputPath>
 <FileNamePattern>PADRÃO DE NOMENCLATURA DO ARQUIVO. EX: {Guid}.xml</FileNamePattern>
</FileWriterVO>";
        }
        
        /// <summary>
        /// Método principal de processamento do componente.
        /// </summary>
        /// <param name="bag">Bag de dados da execução.</param>
        public void Execute(ComponentBag bag)
        {
            try
            {
                // The configuration is deserialized on every run, so edits to it take effect
                // without reloading the component.
                FileWriterVO config = (FileWriterVO)XmlHelper
                    .XmlDeserialize<FileWriterVO>(
                        bag.ComponentConfig.ComponentData.ToString());

                string document = bag.InputProcess.Document;

                string fileName = FileHelper.GetNameFilePattern(
                    config.FileNamePattern,
                    document);
                // Path.Combine returns fileName unchanged when it is rooted, so a pattern yielding
                // an absolute path ignores OutputPath.
                string storageFile = Path
                    .Combine(
                        config.OutputPath,
                        fileName);

                bag.LogHelper.Debug(
                    @"Escrevendo aquivo {0} com conteúdo: {1}",
                    storageFile,
                    document);

                // Overwrites any existing file with the same name; a pattern that repeats names
                // across runs replaces earlier output.
                File.WriteAllText(
                    storageFile,
                    document);

                // The next step receives only the file name, without OutputPath, so it must know
                // the folder to locate the file.
                bag.OutputProcess = new MicroFlowProcess();
                bag.OutputProcess.Document = fileName;
                bag.LogHelper.Debug(
                    @"Valor de saída do componente {0}: {1}",
                    this.GetComponentName(),
                    fileName);
            }
            catch (Exception ex)
            {
                // Failures are recorded on the bag instead of thrown, so the caller must check
                // HasErrors; OutputProcess stays unset after an error.
                bag.HasErrors = true;
                bag.Exception = ex;
            }
        }

        #endregion [ IComponent ]
    }
}
