/*
 * Retries delivery of files left in the Processing folder of each work-folder subdirectory. For
 * each file, only the configured output whose Guid equals that subdirectory's name is used. The
 * file's text is written to the output's target as a .tmp, and AuthenticationHelper renames it
 * there and deletes the original under the output's credentials. Failed tries are counted, and
 * once the count passes the output's NumberOfAttempts the file is moved to the sibling Unprocessed
 * folder instead.
 */
namespace lorlaTra.Client.Core.Controller.Failures.OutputProcess
{
    using System;
    using System.IO;
    using lorlaTra.Client.Core.Controller.Logger;
    using lorlaTra.Client.Core.Util;
    using lorlaTra.Client.Interface.Model.Directory;

    public class DirectoryFailureManager
    {
        public void DirectoryFailureProcess()
        {
            var connector = ConnectorApplicationManager.Instance.GetConfiguration();
            var connectorsDirectory = ConnectorApplicationManager.Instance.WorkFolderDirectory;
            // Only the immediate subdirectories are scanned; each may hold a Processing folder
            // and, optionally, an Unprocessed one.
            var guidDirectories = Directory.GetDirectories(connectorsDirectory);
            LogHelper.Debug("Iniciando o processo de recuperação de falhas");
            foreach (var directory in guidDirectories)
            {
                var processingDirectory = Path.Combine(directory, "Processing");
                var unprocessedDirectory = Path.Combine(directory, "Unprocessed");

                // A subdirectory without a Processing folder has nothing to recover and is
                // skipped.
                if (IsExistsDirectory(processingDirectory))
                {
                    var files = Directory.GetFiles(processingDirectory);
                    // Each file in a Processing folder keeps its own count of failed attempts.
                    foreach (var filePath in files)
                    {
                        int attempts = 0;
                        foreach (var outputDirectory in connector.OutputDirectories)
                        {
                            var fileInfo = new FileInfo(filePath);
                            // Only the output whose Guid matches the file's grandparent folder
                            // name is tried, again after each failure until the limit is passed.
                            while (fileInfo.Directory.Parent.Name == outputDirectory.Guid.ToString() && attempts <= outputDirectory.NumberOfAttempts)
                            {
                                try
                                {
                                    // Written as <name>.tmp first; MoveFile then renames it to
                                    // <name> in the target using the output's credentials.
                                    var fileNameSender = Path.Combine(outputDirectory.TargetDirectory, string.Format("{0}.tmp", fileInfo.Name));

                                    // Creates the target folder if it is missing, so the first
                                    // write does not fail on a new target.
                                    this.VerifyDirectory(fileNameSender);
                                    var fileContent = File.ReadAllText(fileInfo.FullName);
                                    File.WriteAllText(fileNameSender, fileContent);
                                    var directoryInformationVO = this.PopulateDirectoryInformationVO(new FileInfo(fileNameSender), outputDirectory);
                                    directoryInformationVO.DestinyFile = Path.Combine(outputDirectory.TargetDirectory, fileInfo.Name);
                                    AuthenticationHelper.MoveFile(directoryInformationVO);
                                    AuthenticationHelper.DeleteFile(directoryInformationVO.Credentials, fileInfo.FullName);
                                    // A success does not add to the count; a failed move above
                                    // does, so a move that keeps failing ends the loop.
                                    attempts = 0;
                                    LogHelper.Debug("Arquivo : {0} movido com sucesso para a pasta : {1}", fileInfo.Name, outputDirectory.TargetDirectory);
                                    // Leaves only the retry loop; with the count back at zero, the
                                    // Unprocessed check below is not met for this output.
                                    break;
                                }
                                catch (Exception)
                                {
                                    // With NumberOfAttempts 2, the loop tries at counts 0, 1 and
                                    // 2. The third failure brings the count to 3, the while
                                    // condition fails, and the check below moves the file.
                                    attempts++;
                                    LogHelper.Info("Ocorreu um erro ao ao enviar o arquivo : {0} para a pasta de destino tentativa : {1} de uma máximo de {2}", fileInfo.FullName, attempts, outputDirectory.NumberOfAttempts);
                                }
                            }

                            // Checked for every output, matched or not, so the count can
                            // send a file to Unprocessed.
                            if (attempts > outputDirectory.NumberOfAttempts)
                            {
                                // Without an Unprocessed folder the file simply stays in
                                // Processing.
                                if (IsExistsDirectory(unprocessedDirectory))
                                {
                                    try
                                    {
                                        LogHelper.Info("Arquivo {0} atingiu o limite máximo de tentativas {1} e será movido para a pasta Unprocessed {2}", fileInfo.FullName, outputDirectory.NumberOfAttempts, unprocessedDirectory);
                                        // Built from the original Processing file, not the .tmp
                                        // copy, so the move takes the file itself to Unprocessed
                                        // using the output's credentials.
                                        var directoryInformationVO = this.PopulateDirectoryInformationVO(fileInfo, outputDirectory);
                                        directoryInformationVO.DestinyFile = Path.Combine(unprocessedDirectory, fileInfo.Name);
                                        AuthenticationHelper.MoveFile(directoryInformationVO);
                                        directoryInformationVO.DestinyFile = processingDirectory;
                                        AuthenticationHelper.DeleteFile(directoryInformationVO.Credentials, fileInfo.FullName);
                                        // After the move the output loop ends, so no later output
                                        // sees this file.
                                        break;
                                    }
                                    catch (Exception)
                                    {
                                        // A failed move goes on to the next output with the count
                                        // still at its value. That output's own limit then decides
                                        // whether the move is tried again.
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The nested initializer sets UserName, Domain and Password on the Credentials object the
        /// new DirectoryInformationVO already holds, so its constructor must create that object.
        /// </summary>
        private DirectoryInformationVO PopulateDirectoryInformationVO(FileInfo fileInfo, Interface.Model.Output.OutputDirectory outputDirectory)
        {
            var directoryInformationVO = new DirectoryInformationVO
                                             {
                                                 CurrentFileInfo = fileInfo,
                                                 Credentials =
                                                     {
                                                         UserName = outputDirectory.UserName,
                                                         Domain = outputDirectory.Domain,
                                                         Password = outputDirectory.Password
                                                     }
                                             };

            return directoryInformationVO;
        }

        private static bool IsExistsDirectory(string directory)
        {
            var isExistsDirectory = Directory.Exists(directory);
            return isExistsDirectory;
        }

        /// <summary>
        /// Takes a file path and makes sure its parent folder exists; Create does nothing when the
        /// folder is already there.
        /// </summary>
        private void VerifyDirectory(string fileNameSender)
        {
            var directoryName = new FileInfo(fileNameSender);
            if (!directoryName.Directory.Exists)
            {
                directoryName.Directory.Create();
            }
        }
    }
}
