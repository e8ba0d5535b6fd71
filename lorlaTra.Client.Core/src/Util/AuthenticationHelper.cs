/*
 * Performs file and directory work: reading, writing, moving, copying, deleting, existence checks
 * and listings. The work runs under the process's own identity, or under a Windows account when a
 * CredentialsVO with a non-empty UserName is given. Each credentialed method has the same shape:
 * IsAuthenticated picks the branch, LogonUser yields a token, WindowsIdentity.Impersonate wraps
 * the file work in a using block, and a finally passes the token to CloseHandle. Credentialed
 * helpers call one another, so one operation can log on several times in a row. The class keeps no
 * fields, but several methods write back into the DirectoryInformationVO they receive
 * (CurrentEncoding, DestinyFile). The Unprocessed helpers build a dated folder, pass the target
 * path through OutputHelper.RegularizeFileNameSender and return an empty string on failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;

using lorlaTra.Client.Core.Controller.Logger;
using lorlaTra.Client.Interface.Model.Directory;
using lorlaTra.Client.Interface.Model.Credentials;

namespace lorlaTra.Client.Core.Util
{

    /// <summary>
    /// Stateless static class; every method works only on its arguments, the file system and the
    /// static ConnectorApplicationManager.Instance.DataDirectory.
    /// </summary>
    public static class AuthenticationHelper
    {
        /// <summary>
        /// P/Invoke into the Windows logon API. Every caller in this class passes the same fixed
        /// logon type and provider values. On success the out token is a handle the caller must
        /// release with CloseHandle.
        /// </summary>
        [DllImport("advapi32.dll")]
        public static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, out IntPtr phToken);

        /// <summary>
        /// Releases a token handle obtained from LogonUser; each credentialed method calls it in a
        /// finally block so the handle is freed even when the file operation throws.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Returns an active impersonation context. The impersonation stays in effect on the
        /// calling thread until the caller undoes or disposes the returned context. If the logon
        /// fails or anything throws, it falls back to impersonating the identity that was already
        /// current, so callers always get a non-null context.
        /// </summary>
        public static WindowsImpersonationContext DoImpersonationConnection(string credentialsUserName, string credentialsPassword)
        {
            WindowsImpersonationContext impersonationContext = null;
            IntPtr tokenHandle = IntPtr.Zero;
            try
            {
                Console.WriteLine("windows identify before impersonation: " + WindowsIdentity.GetCurrent().Name);
                
                // The local machine name is used as the domain, so the account is looked up on
                // this computer rather than on a domain. The returned bool is false when the
                // credentials are rejected.
                bool tryOpenWithAuthenticatedUser = AuthenticationHelper.LogonUser(credentialsUserName, Environment.MachineName, credentialsPassword, 2, 0, out tokenHandle);
                if (!tryOpenWithAuthenticatedUser)
                {
                    LogHelper.Error("Não foi possível conectar ao servidor utilizando o usuário \"{0}\", será utilizado a identidade atual \"{1}\"", credentialsUserName, WindowsIdentity.GetCurrent().Name);
                    // Fallback path: the failure is logged and the method impersonates the current
                    // identity, which leaves the effective identity unchanged but still gives the
                    // caller a context to dispose.
                    return WindowsIdentity.GetCurrent().Impersonate();
                }
                LogHelper.Debug("Conectado ao servidor utilizando o usuário \"{0}\"", credentialsUserName);
                // Impersonation begins here and persists after this method returns, because the
                // context is handed back instead of being disposed in a using block.
                impersonationContext = WindowsIdentity.Impersonate(tokenHandle);
                return impersonationContext;
            }
            catch (Exception)
            {
                LogHelper.Error("Ocorreu um erro conectar ao servidor utilizando o usuário \"{0}\", será utilizado a identidade atual \"{1}\"", credentialsUserName, WindowsIdentity.GetCurrent().Name);
                return WindowsIdentity.GetCurrent().Impersonate();
            }
            finally
            {
                // tokenHandle stays IntPtr.Zero when LogonUser never set it, so this guard avoids
                // closing an invalid handle on the fallback paths.
                if (tokenHandle != IntPtr.Zero)
                    CloseHandle(tokenHandle);
            }
        }

        /// <summary>
        /// Reads the file in directoryInformationVO.CurrentFileInfo as text, impersonating its
        /// Credentials when a user name is set. When the file is locked, or when LogonUser fails,
        /// it returns string.Empty, which callers cannot tell apart from an empty file. Read errors
        /// are logged and rethrown.
        /// </summary>
        public static string ReadAllText(DirectoryInformationVO directoryInformationVO)
        {
            string fileContent = string.Empty;
            // CurrentEncoding is set from the configured Encoding/ForceEncode before any read. It
            // therefore holds a value even when the read is skipped, and it is the fallback when
            // detection finds nothing.
            directoryInformationVO.CurrentEncoding = EncodingHelper.GetEncoding(directoryInformationVO.Encoding, directoryInformationVO.ForceEncode);
            // IsAuthenticated only checks for a non-null object with a non-empty UserName.
            // Password and Domain are passed to LogonUser as they are.
            if (IsAuthenticated(directoryInformationVO.Credentials))
            {
                IntPtr tokenHandle;
                // When the logon fails the whole block is skipped without logging, and the method
                // returns the initial empty string.
                if (AuthenticationHelper.LogonUser(directoryInformationVO.Credentials.UserName, directoryInformationVO.Credentials.Domain, directoryInformationVO.Credentials.Password, 2, 0, out tokenHandle))
                {
                    try
                    {
                        using (WindowsIdentity.Impersonate(tokenHandle))
                        {
							// A file that another process holds open is skipped entirely in this
							// pass. IsFileLocked itself waits once before reporting it.
							if(!IsFileLocked(directoryInformationVO.CurrentFileInfo.FullName)){
								/*Feito pois o arquivo estava em Western
								 * */
								byte[] fileBytes = File.ReadAllBytes(directoryInformationVO.CurrentFileInfo.FullName);
								// The raw bytes are passed to EncodingHelper.GetUdeEncoding for
								// detection. A null result means no encoding was recognised, and
								// the configured CurrentEncoding from above is used instead.
								System.Text.Encoding fileCurrentEncoding = EncodingHelper.GetUdeEncoding(fileBytes);
								if (fileCurrentEncoding != null)
								{
									// The file is opened a second time for decoding, unlike the
									// unauthenticated branch below, which decodes the bytes it
									// already holds. The detected encoding is then written back so
									// later writes can reuse it.
									fileContent = File.ReadAllText(directoryInformationVO.CurrentFileInfo.FullName, fileCurrentEncoding);
									directoryInformationVO.CurrentEncoding = fileCurrentEncoding;
								}
								else       
									fileContent = File.ReadAllText(directoryInformationVO.CurrentFileInfo.FullName, directoryInformationVO.CurrentEncoding);
							}
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("Ocorreu um erro ao ler o conteúdo do aquivo: '{0}'. Mensagem: {1}", directoryInformationVO.CurrentFileInfo.FullName, ex.Message);
                        throw;
                    }
                    finally
                    {
                        AuthenticationHelper.CloseHandle(tokenHandle);
                    }
                }
            }
            else
            {
                try
                {
					// Same lock check and detection as the credentialed branch, but run under the
					// process identity. Exceptions are logged and rethrown just the same.
					if(!IsFileLocked(directoryInformationVO.CurrentFileInfo.FullName)){
						/*Feito pois o arquivo estava em Western
						 * */
													   
						byte[] fileBytes = File.ReadAllBytes(directoryInformationVO.CurrentFileInfo.FullName);
						System.Text.Encoding fileCurrentEncoding = EncodingHelper.GetUdeEncoding(fileBytes);
						if (fileCurrentEncoding != null)
						{
							// Decodes the bytes already read rather than reopening the file;
							// Encoding.GetString keeps a byte order mark in the text as U+FEFF if
							// one is present.
							fileContent = fileCurrentEncoding.GetString(fileBytes);
							directoryInformationVO.CurrentEncoding = fileCurrentEncoding;
						}
						else
							fileContent = File.ReadAllText(directoryInformationVO.CurrentFileInfo.FullName, directoryInformationVO.CurrentEncoding);
					}
                }
                catch (Exception ex)
                {
                    LogHelper.Error("Ocorreu um erro ao ler o conteúdo do aquivo: '{0}'. Mensagem: {1}", directoryInformationVO.CurrentFileInfo.FullName, ex.Message);
                    throw;
                }
            }

            return fileContent;
        }

        /// <summary>
        /// Reads a file as text with optional impersonation, without the lock check. Detected
        /// encodings win over the encoding argument, which only applies when detection returns
        /// null. Returns string.Empty if LogonUser fails.
        /// </summary>
        public static string ReadAllText(CredentialsVO credentials, string fileFullName, Encoding encoding = null)
        {
            // A null encoding falls back to Encoding.Default, the system default code page on .NET
            // Framework.
            if (encoding == null)
                encoding = Encoding.Default;

            string fileContent = string.Empty;
            // Only the credentialed branch logs and rethrows. In the else branch exceptions
            // propagate to the caller without being logged here.
            if (IsAuthenticated(credentials))
            {
                IntPtr tokenHandle;
                if (AuthenticationHelper.LogonUser(credentials.UserName, credentials.Domain, credentials.Password, 2, 0, out tokenHandle))
                {
                    try
                    {
                        using (WindowsIdentity.Impersonate(tokenHandle))
                        {
                            //Feito pois o arquivo estava em Western
                            byte[] fileBytes = File.ReadAllBytes(fileFullName);
                            Encoding detectedEncoding = EncodingHelper.GetUdeEncoding(fileBytes);
                            if (detectedEncoding != null)
                                fileContent = detectedEncoding.GetString(fileBytes);
                            else
                                fileContent = File.ReadAllText(fileFullName, encoding);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("Ocorreu um erro ao ler o conteúdo do aquivo: '{0}'. Erro: {1}", fileFullName, ex.Message);
                        throw;
                    }
                    finally
                    {
                        AuthenticationHelper.CloseHandle(tokenHandle);
                    }
                }
            }
            else
            {
                //Feito pois o arquivo estava em Western
                byte[] fileBytes = File.ReadAllBytes(fileFullName);
                // Same detection as the credentialed branch: a recognised encoding decodes the
                // bytes in memory; otherwise the file is reread with the given or default
                // encoding.
                Encoding detectedEncoding = EncodingHelper.GetUdeEncoding(fileBytes);
                if (detectedEncoding != null)
                    fileContent = detectedEncoding.GetString(fileBytes);
                else
                    fileContent = File.ReadAllText(fileFullName, encoding);
            }

            return fileContent;
        }

        /// <summary>
        /// Returns the file's lines, split by File.ReadAllLines. No encoding detection is done
        /// here; the given or default encoding is used directly. If LogonUser fails the result is
        /// an empty array, not null.
        /// </summary>
        public static string[] ReadAllLine(CredentialsVO credentials, string fileFullName, Encoding encoding = null)
        {
            if (encoding == null)
                encoding = Encoding.Default;

            string[] fileContent = new string[0];
            if (IsAuthenticated(credentials))
            {
                IntPtr tokenHandle;
                if (AuthenticationHelper.LogonUser(credentials.UserName, credentials.Domain, credentials.Password, 2, 0, out tokenHandle))
                {
                    try
                    {
                        using (WindowsIdentity.Impersonate(tokenHandle))
                        {
                            // File.ReadAllLines still honours a byte order mark in the file over
                            // the passed encoding, so a UTF-8 file with BOM reads correctly even
                            // with the default encoding.
                            fileContent = File.ReadAllLines(fileFullName, encoding);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("Ocorreu um erro ao ler o conteúdo do aquivo: '{0}'. Mensagem: {1}", fileFullName, ex.Message);
                        throw;
                    }
                    finally
                    {
                        AuthenticationHelper.CloseHandle(tokenHandle);
                    }
                }
            }
            else
                fileContent = File.ReadAllLines(fileFullName, encoding);

            return fileContent;
        }

        /// <summary>
        /// Returns the whole file as a Base64 string, always under the current identity; no
        /// credentials are involved.
        /// </summary>
        public static string ReadAllBase64(string fileName)
        {
            StreamReader reader = new StreamReader(fileName);

            // The buffer is sized from the stream length, so the whole file is held in memory; the
            // StreamReader is used only for its BaseStream and decodes no text.
            byte[] bufferfile = new byte[reader.BaseStream.Length];
            reader.BaseStream.Read(bufferfile, 0, bufferfile.Length);

            reader.Close();
            reader.Dispose();

            // Base64 turns every 3 bytes into 4 characters, rounding up with padding: a 3-byte
            // file gives 4 characters, a 4-byte file gives 8.
            string file = Convert.ToBase64String(bufferfile, 0, bufferfile.Length);
            return file;
        }

        /// <summary>
        /// Writes text, creating the parent directory first. With appendIfFileExists set and the
        /// file present, contents is added after a newline; otherwise the file is replaced. Under
        /// credentials, errors are logged and rethrown, and a failed logon writes nothing.
        /// </summary>
        public static void WriteAllText(CredentialsVO credentials, string fileFullname, string contents, Encoding encoding = null, bool appendIfFileExists = false)
        {
            if (encoding == null)
                encoding = Encoding.Default;

            if (AuthenticationHelper.IsAuthenticated(credentials))
            {
                IntPtr tokenHandle;
                if (AuthenticationHelper.LogonUser(credentials.UserName, credentials.Domain, credentials.Password, 2, 0, out tokenHandle))
                {
                    try
                    {
                        using (WindowsIdentity.Impersonate(tokenHandle))
                        {
                            // Directory.GetParent yields the containing folder, for example C:\out
                            // for C:\out\a.txt. The DirectoryExists and CreateDirectory calls each
                            // perform their own LogonUser inside this impersonation.
                            string sDir = Directory.GetParent(fileFullname).FullName;
                            if (!DirectoryExists(credentials, sDir))
                                CreateDirectory(credentials, sDir);

                            // Appending prefixes Environment.NewLine: an existing file holding "a"
                            // and contents "b" becomes "a", newline, "b". When the file does not
                            // exist, append mode simply creates it with WriteAllText.
                            if (appendIfFileExists && File.Exists(fileFullname))
                                File.AppendAllText(fileFullname, Environment.NewLine + contents, encoding);
                            else
                                File.WriteAllText(fileFullname, contents, encoding);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("Ocorreu um erro ao escrever o conteúdo do aquivo: '{0}'. Mensagem: {1}", fileFullname, ex.Message);
                        throw;
                    }
                    finally
                    {
                        AuthenticationHelper.CloseHandle(tokenHandle);
                    }
                }
            }
            else
            {
                // Without credentials the directory check and creation use the plain Directory API
                // under the process identity.
                string sDir = Directory.GetParent(fileFullname).FullName;
                if (!Directory.Exists(sDir))
                    Directory.CreateDirectory(sDir);

                // The replace path below writes encoding.GetBytes(contents), which never includes
                // a byte order mark. File.WriteAllText in the credentialed branch writes the
                // encoding's preamble, for encodings that define one.
                if (appendIfFileExists && File.Exists(fileFullname))
                    File.AppendAllText(fileFullname, Environment.NewLine + contents, encoding);
                else
                    File.WriteAllBytes(fileFullname, encoding.GetBytes(contents));
            }
        }

        /// <summary>
        /// Writes raw bytes, creating the parent directory if needed; any existing file is
        /// overwritten, as appendIfFileExists is not consulted. Errors under impersonation are
        /// logged and rethrown; a failed logon writes nothing.
        /// </summary>
        public static void WriteAllBytes(CredentialsVO credentials, string fileFullname, byte[] fileBytes, bool appendIfFileExists = false)
        {
            if (AuthenticationHelper.IsAuthenticated(credentials))
            {
                IntPtr tokenHandle;
                if (AuthenticationHelper.LogonUser(credentials.UserName, credentials.Domain, credentials.Password, 2, 0, out tokenHandle))
                {
                    try
                    {
                        using (WindowsIdentity.Impersonate(tokenHandle))
                        {
                            string sDir = Directory.GetParent(fileFullname).FullName;
                            if (!DirectoryExists(credentials, sDir))
                                CreateDirectory(credentials, sDir);

                            File.WriteAllBytes(fileFullname, fileBytes);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("Ocorreu um erro ao escrever o conteúdo do aquivo: '{0}'. Mensagem: {1}", fileFullname, ex.Message);
                        throw;
                    }
                    finally
                    {
                        AuthenticationHelper.CloseHandle(tokenHandle);
                    }
                }
            }
            else
            {
                string sDir = Directory.GetParent(fileFullname).FullName;
                if (!Directory.Exists(sDir))
                    Directory.CreateDirectory(sDir);
                File.WriteAllBytes(fileFullname, fileBytes);
            }
        }

        /// <summary>
        /// Moves a file, creating the destination folder first. File.Move throws when the
        /// destination already exists, so an existing target makes this method fail;
        /// MoveFileOverwrite is the variant that clears it.
        /// </summary>
        public static void MoveFile(CredentialsVO credentials, string fromFileFullname, string toFileFullName)
        {
            // FileInfo is used only to get the destination's Directory, so the file itself need
            // not exist yet.
            FileInfo file = new FileInfo(toFileFullName);

            // The destination directory is prepared before the move's own logon, through
            // DirectoryExists and CreateDirectory, which each log on separately when credentials
            // are given.
            if (!DirectoryExists(credentials, file.Directory.FullName))
                CreateDirectory(credentials, file.Directory.FullName);

            if (IsAuthenticated(credentials))
            {
                IntPtr tokenHandle;
                if (AuthenticationHelper.LogonUser(credentials.UserName, credentials.Domain, credentials.Password, 2, 0, out tokenHandle))
                {
                    try
                    {
                        using (WindowsIdentity.Impersonate(tokenHandle))
                        {
                            File.Move(fromFileFullname, toFileFullName);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("Ocorreu um erro ao mover o aquivo: \"{0}\" para o: \"{1}\". Mensagem: {2}", fromFileFullname, toFileFullName, ex.Message);
                        throw;
                    }
                    finally
                    {
                        AuthenticationHelper.CloseHandle(tokenHandle);
                    }
                }
            }
            else
                File.Move(fromFileFullname, toFileFullName);
        }

        /// <summary>
        /// Same as MoveFile but removes an existing destination first, so File.Move does not fail
        /// on it.
        /// </summary>
        public static void MoveFileOverwrite(CredentialsVO credentials, string fromFileFullname, string toFileFullName)
        {
            FileInfo file = new FileInfo(toFileFullName);

            if (!DirectoryExists(credentials, file.Directory.FullName))
                CreateDirectory(credentials, file.Directory.FullName);

            if (IsAuthenticated(credentials))
            {
                IntPtr tokenHandle;
                if (AuthenticationHelper.LogonUser(credentials.UserName, credentials.Domain, credentials.Password, 2, 0, out tokenHandle))
                {
                    try
                    {
                        // The delete comes before the move because File.Move here has no overwrite
                        // option and throws when the target path is taken.
                        if (File.Exists(toFileFullName))
                            File.Delete(toFileFullName);

                        using (WindowsIdentity.Impersonate(tokenHandle))
                        {
                            File.Move(fromFileFullname, toFileFullName);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("Ocorreu um erro ao mover o aquivo: \"{0}\" para o: \"{1}\". Mensagem: {2}", fromFileFullname, toFileFullName, ex.Message);
                        throw;
                    }
                    finally
                    {
                        AuthenticationHelper.CloseHandle(tokenHandle);
                    }
                }
            }
            else
            {
                if (File.Exists(toFileFullName))
                    File.Delete(toFileFullName);

                File.Move(fromFileFullname, toFileFullName);
            }
        }

        /// <summary>
        /// Lists files in the root directory only (no subfolders and no credentials), creating the
        /// directory if it is missing. Each search pattern's matches are sorted oldest write first,
        /// filtered by MinimumFileSize and the temp-file rules, and appended in pattern order.
        /// </summary>
        public static List<FileInfo> GetAllFiles(DirectoryInformationVO directoryInformationVO)
        {
            List<FileInfo> files = new List<FileInfo>();
            DirectoryInfo rootDirectory = new DirectoryInfo(directoryInformationVO.DirectoryName);
            if (!rootDirectory.Exists)
                rootDirectory.Create();
            LogHelper.Debug("Iniciando busca de todos os arquivos do diretório: '{0}'", rootDirectory.FullName);

            List<DirectoryInfo> directories = new List<DirectoryInfo>() { rootDirectory };
            // An empty SearchPattern means every file, using the "*.*" wildcard.
            string searchPattern = string.IsNullOrEmpty(directoryInformationVO.SearchPattern) ? "*.*" : directoryInformationVO.SearchPattern;

            // Several patterns are separated by '|'. "*.xml|*.txt" yields all xml files oldest
            // first, then all txt files oldest first. The order holds within each pattern, not
            // across the whole list. A file that matches two patterns is added twice.
            string[] searchPatterns = searchPattern.Split('|');
            // With an IgnorePattern, .tmp files are always dropped, as are files whose names
            // contain the pattern in any letter case, for example "bak" excludes "Data.BAK.xml".
            if (!string.IsNullOrEmpty(directoryInformationVO.IgnorePattern))
            {
                foreach (string sp in searchPatterns)
                    files.AddRange(rootDirectory.GetFiles(sp, SearchOption.TopDirectoryOnly).OrderBy(file => file.LastWriteTime).Where(file => file.Length >= directoryInformationVO.MinimumFileSize && !file.Extension.Equals(".tmp") && !file.Name.ToLower().Contains(directoryInformationVO.IgnorePattern.ToLower())).ToList());
            }
            else
            {
                // Without an IgnorePattern, a pattern that itself mentions ".tmp" keeps temp
                // files, while all other patterns exclude them. The extension comparison is
                // case-sensitive, so ".TMP" is not excluded.
                foreach (string sp in searchPatterns)
                    if (sp.Contains(".tmp"))
                        files.AddRange(rootDirectory.GetFiles(sp, SearchOption.TopDirectoryOnly).OrderBy(file => file.LastWriteTime).Where(file => file.Length >= directoryInformationVO.MinimumFileSize));
                    else
                        files.AddRange(rootDirectory.GetFiles(sp, SearchOption.TopDirectoryOnly).OrderBy(file => file.LastWriteTime).Where(file => file.Length >= directoryInformationVO.MinimumFileSize && !file.Extension.Equals(".tmp")).ToList());
            }
            // Unlike SearchFiles, no MaximumNumberOfFiles cap is applied here.
            return files;
        }

        /// <summary>
        /// Collects the files SearchFiles finds, under the configured account when a user name is
        /// set. A failed logon returns an empty list after the debug log; errors during the search
        /// are logged and rethrown.
        /// </summary>
        public static List<FileInfo> GetFiles(DirectoryInformationVO directoryInformationVO)
        {
            List<FileInfo> files = new List<FileInfo>();
            if (IsAuthenticated(directoryInformationVO.Credentials))
            {
                LogHelper.Debug("Tentando realizar LogOn. UserName: {0}, Domínio: {1}", directoryInformationVO.Credentials.UserName, directoryInformationVO.Credentials.Domain);
                IntPtr tokenHandle;
                if (AuthenticationHelper.LogonUser(directoryInformationVO.Credentials.UserName, directoryInformationVO.Credentials.Domain, directoryInformationVO.Credentials.Password, 2, 0, out tokenHandle))
                {
                    LogHelper.Debug("LogOn efetuado com sucesso.");
                    try
                    {
                        using (WindowsIdentity.Impersonate(tokenHandle))
                        {
                            SearchFiles(directoryInformationVO, files);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("Ocorreu um erro ao ler o conteúdo do diretório: '{0}'. Mensagem: {1}", directoryInformationVO.DirectoryName, ex.Message);
                        throw;
                    }
                    finally
                    {
                        AuthenticationHelper.CloseHandle(tokenHandle);
                    }
                }
            }
            else
                SearchFiles(directoryInformationVO, files);
            return files;
        }

        /// <summary>
        /// Fills files from the root directory and the subdirectories chosen by
        /// SearchPatternDirectory and IsReadSubFolders. It stops scanning further directories once
        /// the cap is exceeded, then trims the list to MaximumNumberOfFiles.
        /// </summary>
        private static void SearchFiles(DirectoryInformationVO directoryInformationVO, List<FileInfo> files)
        {
            DirectoryInfo rootDirectory = new DirectoryInfo(directoryInformationVO.DirectoryName);
            if (!rootDirectory.Exists)
                rootDirectory.Create();
            LogHelper.Debug("Iniciando busca de arquivos no diretório: '{0}'", rootDirectory.FullName);

            List<DirectoryInfo> directories = new List<DirectoryInfo>() { rootDirectory };
            // Directory patterns are '|'-separated like file patterns. With IsReadSubFolders set
            // they match at any depth, otherwise only direct children of the root.
            if (!string.IsNullOrEmpty(directoryInformationVO.SearchPatternDirectory))
            {
                string[] searchPatternDirectory = directoryInformationVO.SearchPatternDirectory.Split('|');
                foreach (string sp in searchPatternDirectory)
                    directories.AddRange(rootDirectory.GetDirectories(sp, directoryInformationVO.IsReadSubFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));
            }
            else if (directoryInformationVO.IsReadSubFolders)
                directories.AddRange(rootDirectory.GetDirectories("*", SearchOption.AllDirectories).ToList());

            // Index 0 is always the root added when the list was created, so this drops exactly
            // the root and keeps all matched subfolders.
            if (directoryInformationVO.IgnoreRootFolder)
                directories.RemoveAt(0);

            // A directory matched by more than one directory pattern appears more than once in the
            // list, and its files are collected again each time.
            foreach (DirectoryInfo dir in directories)
            {
                LogHelper.Debug("Processando diretório: '{0}'", dir.FullName);
                // The cap is checked before each directory, so one directory can push the count
                // past the limit; the trimming after the loop removes the excess.
                if (!IsAboveMaximumLimit(directoryInformationVO, files))
                {
                    bool isValidFolderName = true;
                    // DisregardedFolderNameRegex is matched against the full path, not just the
                    // folder name, so a match in any parent folder name also excludes the
                    // directory.
                    if (IsContainsDisregardedRegex(directoryInformationVO))
                        isValidFolderName = !Regex.IsMatch(dir.FullName, directoryInformationVO.DisregardedFolderNameRegex);

                    string searchPattern = string.IsNullOrEmpty(directoryInformationVO.SearchPattern) ? "*.*" : directoryInformationVO.SearchPattern;
                    string[] searchPatterns = searchPattern.Split('|');
                    // The file filtering inside mirrors GetAllFiles: per-pattern sorting by
                    // LastWriteTime, the MinimumFileSize floor, and the same IgnorePattern and
                    // .tmp rules.
                    if (isValidFolderName)
                        if (!string.IsNullOrEmpty(directoryInformationVO.IgnorePattern))
                        {
                            foreach (string sp in searchPatterns)
                                files.AddRange(dir.GetFiles(sp, SearchOption.TopDirectoryOnly).OrderBy(file => file.LastWriteTime).Where(file => file.Length >= directoryInformationVO.MinimumFileSize && !file.Extension.Equals(".tmp") && !file.Name.ToLower().Contains(directoryInformationVO.IgnorePattern.ToLower())).ToList());
                        }
                        else
                        {
                            foreach (string sp in searchPatterns)
                                if (sp.Contains(".tmp"))
                                    files.AddRange(dir.GetFiles(sp, SearchOption.TopDirectoryOnly).OrderBy(file => file.LastWriteTime).Where(file => file.Length >= directoryInformationVO.MinimumFileSize));
                                else
                                    files.AddRange(dir.GetFiles(sp, SearchOption.TopDirectoryOnly).OrderBy(file => file.LastWriteTime).Where(file => file.Length >= directoryInformationVO.MinimumFileSize && !file.Extension.Equals(".tmp")).ToList());
                        }
                    else
                        LogHelper.Debug("O diretório: '{0}' será desconsiderado", dir.FullName);
                }
                else
                    break;
            }
            // Keeps only the first MaximumNumberOfFiles entries. With a cap of 10 and 12 collected
            // files, RemoveRange(10, 2) drops the last two. Because of the per-pattern ordering,
            // these are not necessarily the newest files.
            if (IsAboveMaximumLimit(directoryInformationVO, files))
                files.RemoveRange(directoryInformationVO.MaximumNumberOfFiles, (files.Count - directoryInformationVO.MaximumNumberOfFiles));
        }

        /// <summary>
        /// Returns every subdirectory of DirectoryName at any depth, impersonating the account when
        /// credentials are set. The root itself is never included, and a failed logon yields an
        /// empty list.
        /// </summary>
        public static List<DirectoryInfo> GetDirectories(DirectoryInformationVO directoryInformationVO)
        {
            List<DirectoryInfo> directories = new List<DirectoryInfo>();
            if (IsAuthenticated(directoryInformationVO.Credentials))
            {
                LogHelper.Debug("Tentando realizar LogOn. UserName: {0}, Domínio: {1}", directoryInformationVO.Credentials.UserName, directoryInformationVO.Credentials.Domain);
                IntPtr tokenHandle;
                if (AuthenticationHelper.LogonUser(directoryInformationVO.Credentials.UserName, directoryInformationVO.Credentials.Domain, directoryInformationVO.Credentials.Password, 2, 0, out tokenHandle))
                {
                    LogHelper.Debug("LogOn efetuado com sucesso.");
                    try
                    {
                        using (WindowsIdentity.Impersonate(tokenHandle))
                        {
                            SearchDirectories(directoryInformationVO.DirectoryName, directories, directoryInformationVO.IgnoreRootFolder);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("Ocorreu um erro ao ler do diretório: '{0}'. Mensagem: {1}", directoryInformationVO.DirectoryName, ex.Message);
                        throw;
                    }
                    finally
                    {
                        AuthenticationHelper.CloseHandle(tokenHandle);
                    }
                }
            }
            else
                SearchDirectories(directoryInformationVO.DirectoryName, directories, directoryInformationVO.IgnoreRootFolder);
            return directories;
        }

        /// <summary>
        /// Depth-first walk: each subdirectory is added and then, if it has children, its
        /// descendants follow right after it. For root\A\A1 and root\B the order is A, A1, B.
        /// </summary>
        private static void SearchDirectories(string rootDirectoryPath, List<DirectoryInfo> directories, bool ignoreRootFolder)
        {
            DirectoryInfo rootDirectory = new DirectoryInfo(rootDirectoryPath);
            LogHelper.Debug("Iniciando busca de directórios no diretório: '{0}'", rootDirectory.FullName);
            foreach (DirectoryInfo sub in rootDirectory.GetDirectories())
            {
                directories.Add(sub);
                // GetDirectories is called a second time by the recursive call; this check only
                // saves a call for leaf folders and does not change the result.
                if (sub.GetDirectories().Any())
                    SearchDirectories(sub.FullName, directories, ignoreRootFolder);
            }
        }

        /// <summary>
        /// A cap of zero or less means unlimited. Otherwise the limit counts as exceeded only when
        /// Count is strictly greater: with a cap of 5, five files is not over the limit but six is.
        /// </summary>
        private static bool IsAboveMaximumLimit(DirectoryInformationVO directoryInformationVO, List<FileInfo> files)
        {
            return (directoryInformationVO.MaximumNumberOfFiles > 0 && (files.Count > directoryInformationVO.MaximumNumberOfFiles));
        }

        /// <summary>
        /// A null or empty DisregardedFolderNameRegex turns off folder exclusion in SearchFiles.
        /// </summary>
        private static bool IsContainsDisregardedRegex(DirectoryInformationVO directoryInformationVO)
        {
            return !string.IsNullOrEmpty(directoryInformationVO.DisregardedFolderNameRegex);
        }

        /// <summary>
        /// Deletes a file, impersonating when credentials are set. Under impersonation an exception
        /// is only logged and not rethrown, so the caller sees success; without credentials
        /// exceptions propagate. File.Delete does not throw for a missing file.
        /// </summary>
        public static void DeleteFile(CredentialsVO credentials, string fileFullName)
        {
            if (AuthenticationHelper.IsAuthenticated(credentials))
            {
                IntPtr tokenHandle;
                if (AuthenticationHelper.LogonUser(credentials.UserName, credentials.Domain, credentials.Password, 2, 0, out tokenHandle))
                {
                    try
                    {
                        using (WindowsIdentity.Impersonate(tokenHandle))
                        {
                            File.Delete(fileFullName);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("Ocorreu um erro ao autenticar o usuário. Mensagem: {0}", ex.Message);
                    }
                    finally
                    {
                        AuthenticationHelper.CloseHandle(tokenHandle);
                    }
                }
            }
            else
                File.Delete(fileFullName);
        }

        /// <summary>
        /// Deletes CurrentFileInfo with the same error handling as the overload above: logged but
        /// swallowed under credentials, propagated without them.
        /// </summary>
        public static void DeleteFile(DirectoryInformationVO directoryInformationVO)
        {
            if (AuthenticationHelper.IsAuthenticated(directoryInformationVO.Credentials))
            {
                IntPtr tokenHandle;
                if (AuthenticationHelper.LogonUser(directoryInformationVO.Credentials.UserName, directoryInformationVO.Credentials.Domain, directoryInformationVO.Credentials.Password, 2, 0, out tokenHandle))
                {
                    try
                    {
                        using (WindowsIdentity.Impersonate(tokenHandle))
                        {
                            File.Delete(directoryInformationVO.CurrentFileInfo.FullName);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("Ocorreu um erro ao autenticar o usuário. Mensagem: {0}", ex.Message);
                    }
                    finally
                    {
                        AuthenticationHelper.CloseHandle(tokenHandle);
                    }
                }
            }
            else
                File.Delete(directoryInformationVO.CurrentFileInfo.FullName);
        }

        /// <summary>
        /// Moves CurrentFileInfo to DestinyFile. Errors under impersonation are logged and
        /// rethrown, as they reach the caller without credentials.
        /// </summary>
        public static void MoveFile(DirectoryInformationVO directoryInformationVO)
        {
            if (AuthenticationHelper.IsAuthenticated(directoryInformationVO.Credentials))
            {
                IntPtr tokenHandle;
                if (AuthenticationHelper.LogonUser(directoryInformationVO.Credentials.UserName, directoryInformationVO.Credentials.Domain, directoryInformationVO.Credentials.Password, 2, 0, out tokenHandle))
                {
                    try
                    {
                        using (WindowsIdentity.Impersonate(tokenHandle))
                        {
                            ExecuteMoveAction(directoryInformationVO);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("Ocorreu um erro ao autenticar o usuário. Mensagem: {0}", ex.Message);
                        throw;
                    }
                    finally
                    {
                        AuthenticationHelper.CloseHandle(tokenHandle);
                    }
                }
            }
            else
                ExecuteMoveAction(directoryInformationVO);
        }

        /// <summary>
        /// Runs inside the caller's impersonation, if any. If the source file no longer exists
        /// nothing happens and no error is raised; File.Move still throws if the destination
        /// exists.
        /// </summary>
        private static void ExecuteMoveAction(DirectoryInformationVO directoryInformationVO)
        {
            // DestinyFile is replaced by the output of RegularizeFileNameSender before the move,
            // and the stored value is what callers see afterwards. When reached through
            // SendToUnprocessed the path has already been passed through it once.
            directoryInformationVO.DestinyFile = new OutputHelper("", "", "").RegularizeFileNameSender(directoryInformationVO.DestinyFile);
            if (File.Exists(directoryInformationVO.CurrentFileInfo.FullName))
                File.Move(directoryInformationVO.CurrentFileInfo.FullName, directoryInformationVO.DestinyFile);
        }

        /// <summary>
        /// Copies CurrentFileInfo to DestinyFile, overwriting any existing file. Under credentials,
        /// errors are logged and swallowed; without credentials they propagate.
        /// </summary>
        public static void CopyFile(DirectoryInformationVO directoryInformationVO)
        {
            if (AuthenticationHelper.IsAuthenticated(directoryInformationVO.Credentials))
            {
                IntPtr tokenHandle;
                if (AuthenticationHelper.LogonUser(directoryInformationVO.Credentials.UserName, directoryInformationVO.Credentials.Domain, directoryInformationVO.Credentials.Password, 2, 0, out tokenHandle))
                {
                    try
                    {
                        using (WindowsIdentity.Impersonate(tokenHandle))
                        {
                            ExecuteCopyAction(directoryInformationVO);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("Ocorreu um erro ao autenticar o usuário. Mensagem: {0}", ex.Message);
                    }
                    finally
                    {
                        AuthenticationHelper.CloseHandle(tokenHandle);
                    }
                }
            }
            else
                ExecuteCopyAction(directoryInformationVO);
        }

        /// <summary>
        /// Ensures the destination folder exists, then copies with overwrite enabled.
        /// </summary>
        private static void ExecuteCopyAction(DirectoryInformationVO directoryInformationVO)
        {
            try
            {
                string sDir = Directory.GetParent(directoryInformationVO.DestinyFile).FullName;
                if (!Directory.Exists(sDir))
                    Directory.CreateDirectory(sDir);
            }
            catch (Exception ex){
                // A failure creating the folder is only logged. The copy below still runs and then
                // fails on its own if the folder is really missing.
                LogHelper.Error("Erro ao criar pasta " + ex.Message + ex.StackTrace);
            }
            File.Copy(directoryInformationVO.CurrentFileInfo.FullName, directoryInformationVO.DestinyFile, true);
        }

        /// <summary>
        /// Decides whether to impersonate: true only for a non-null CredentialsVO whose UserName is
        /// non-empty. An empty password still counts as authenticated and is passed to LogonUser.
        /// </summary>
        private static bool IsAuthenticated(CredentialsVO credentialsVO)
        {
            if (credentialsVO == null)
                return false;
            else if (string.IsNullOrEmpty(credentialsVO.UserName))
                return false;

            return true;
        }

        /// <summary>
        /// Creates the directory and any missing parent folders. Under credentials, errors are
        /// logged and swallowed, so a failed creation is silent to the caller.
        /// </summary>
        public static void CreateDirectory(CredentialsVO credentials, string pathDirectory)
        {
            if (IsAuthenticated(credentials))
            {
                IntPtr tokenHandle;
                if (AuthenticationHelper.LogonUser(credentials.UserName, credentials.Domain, credentials.Password, 2, 0, out tokenHandle))
                {
                    try
                    {
                        using (WindowsIdentity.Impersonate(tokenHandle))
                        {
                            Directory.CreateDirectory(pathDirectory);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("Ocorreu um erro ao autenticar o usuário. Mensagem: {0}", ex.Message);
                    }
                    finally
                    {
                        AuthenticationHelper.CloseHandle(tokenHandle);
                    }
                }
            }
            else
                Directory.CreateDirectory(pathDirectory);
        }

        /// <summary>
        /// Returns whether the file exists. Under credentials, a failed logon or any exception
        /// yields false, the same as a missing file.
        /// </summary>
        public static bool FileExists(CredentialsVO credentials, string fileFullName)
        {
            if (IsAuthenticated(credentials))
            {
                IntPtr tokenHandle;
                if (AuthenticationHelper.LogonUser(credentials.UserName, credentials.Domain, credentials.Password, 2, 0, out tokenHandle))
                {
                    try
                    {
                        using (WindowsIdentity.Impersonate(tokenHandle))
                        {
                            // Returning from inside the using and try still disposes the
                            // impersonation context and runs the finally that closes the token.
                            return File.Exists(fileFullName);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("Ocorreu um erro ao autenticar o usuário. Erro: {0}", ex.Message);
                    }
                    finally
                    {
                        AuthenticationHelper.CloseHandle(tokenHandle);
                    }
                }
                return false;
            }
            else
                return File.Exists(fileFullName);
        }

        /// <summary>
        /// Directory counterpart of FileExists, with the same rules: false for a failed logon or
        /// exception under credentials, otherwise the plain Directory.Exists result.
        /// </summary>
        public static bool DirectoryExists(CredentialsVO credentials, string pathDirectory)
        {
            if (IsAuthenticated(credentials))
            {
                IntPtr tokenHandle;
                if (AuthenticationHelper.LogonUser(credentials.UserName, credentials.Domain, credentials.Password, 2, 0, out tokenHandle))
                {
                    try
                    {
                        using (WindowsIdentity.Impersonate(tokenHandle))
                        {
                            return Directory.Exists(pathDirectory);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("Ocorreu um erro ao autenticar o usuário. Mensagem: {0}", ex.Message);
                    }
                    finally
                    {
                        AuthenticationHelper.CloseHandle(tokenHandle);
                    }
                }
                // Reached when LogonUser fails or the catch above ran. Callers such as
                // WriteAllText then try CreateDirectory, which attempts its own logon.
                return false;
            }
            else
                return Directory.Exists(pathDirectory);
        }

        /// <summary>
        /// Moves the current file into DataDirectory\tra_{guid}\Unprocessed\dd-MM-yy as the given
        /// account. A failed move reaches the caller as an exception, with or without credentials.
        /// </summary>
        public static void SendFileToUnprocessed(DirectoryInformationVO directoryInformationVO, Guid transportActionGuid)
        {
            if (AuthenticationHelper.IsAuthenticated(directoryInformationVO.Credentials))
            {
                IntPtr tokenHandle;
                if (AuthenticationHelper.LogonUser(directoryInformationVO.Credentials.UserName, directoryInformationVO.Credentials.Domain, directoryInformationVO.Credentials.Password, 2, 0, out tokenHandle))
                {
                    try
                    {
                        using (WindowsIdentity.Impersonate(tokenHandle))
                        {
                            SendToUnprocessed(directoryInformationVO, transportActionGuid);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("Ocorreu um erro ao autenticar o usuário. Mensagem: {0}", ex.Message);
                        throw;
                    }
                    finally
                    {
                        AuthenticationHelper.CloseHandle(tokenHandle);
                    }
                }
            }
            else
                SendToUnprocessed(directoryInformationVO, transportActionGuid);
        }

        /// <summary>
        /// Target folder is DataDirectory\tra_{guid}\Unprocessed\{date}. The guid is formatted as
        /// 36 hyphenated characters, and the date uses the local clock as two-digit day, month and
        /// year. It runs inside the impersonation set up by SendFileToUnprocessed, then MoveFile
        /// performs a fresh logon for the move itself.
        /// </summary>
        private static void SendToUnprocessed(DirectoryInformationVO directoryInformationVO, Guid transportActionGuid)
        {
            string appDirectoryName = Path.Combine(ConnectorApplicationManager.Instance.DataDirectory, string.Format("tra_{0}", transportActionGuid));
            string backupDirectory = Path.Combine(appDirectoryName, "Unprocessed");
            // The folder changes at local midnight, so files sent on different days land in
            // different folders, for example dd-MM-yy for the current day.
            string dateDirectory = DateTime.Now.ToString("dd-MM-yy");
            string pathDirectory = Path.Combine(backupDirectory, dateDirectory);
            // These credential-aware calls log on again under the outer impersonation; a swallowed
            // CreateDirectory failure only shows up as the later move failing.
            if (!DirectoryExists(directoryInformationVO.Credentials, pathDirectory))
                CreateDirectory(directoryInformationVO.Credentials, pathDirectory);
            // DestinyFile is set before the move, so it is left pointing at the target even if the
            // move fails; that failure is thrown to the caller.
            directoryInformationVO.DestinyFile = Path.Combine(pathDirectory, directoryInformationVO.CurrentFileInfo.Name);
            directoryInformationVO.DestinyFile = new OutputHelper("", "", "").RegularizeFileNameSender(directoryInformationVO.DestinyFile);
            MoveFile(directoryInformationVO);
        }

        /// <summary>
        /// Writes text into the transport action's dated Unprocessed folder and returns the final
        /// path, or string.Empty if anything failed.
        /// </summary>
        public static string WriteFileInUnprocessed(string fileName, string contents, Guid transportActionGuid, CredentialsVO credentials)
        {
            return WriteInUnprocessed(fileName, contents, null, transportActionGuid, credentials);
        }

        /// <summary>
        /// Byte-array variant of the overload above; same folder, same return rules.
        /// </summary>
        public static string WriteFileInUnprocessed(string fileName, byte[] fileBytes, Guid transportActionGuid, CredentialsVO credentials)
        {
            return WriteInUnprocessed(fileName, null, fileBytes, transportActionGuid, credentials);
        }

        /// <summary>
        /// Exactly one of contents or fileBytes is expected. The folder is created under the
        /// process identity, and only the write itself uses credentials. Every exception is caught
        /// here, so failure shows only as an empty return value and two log entries.
        /// </summary>
        private static string WriteInUnprocessed(string fileName, string contents, byte[] fileBytes, Guid transportActionGuid, CredentialsVO credentials)
        {
            try
            {
                string appDirectoryName = Path.Combine(ConnectorApplicationManager.Instance.DataDirectory, string.Format("tra_{0}", transportActionGuid));
                string backupDirectory = Path.Combine(appDirectoryName, "Unprocessed");
                string dateDirectory = DateTime.Now.ToString("dd-MM-yy");
                string pathDirectory = Path.Combine(backupDirectory, dateDirectory);
                if (!Directory.Exists(pathDirectory))
					Directory.CreateDirectory(pathDirectory);
				string destinyFile = Path.Combine(pathDirectory, fileName);
                destinyFile = new OutputHelper("", "", "").RegularizeFileNameSender(destinyFile);
				// Non-empty contents are written as text with the default encoding. Empty or null
				// contents fall through to the byte write, which then fails if fileBytes is also
				// null and returns string.Empty.
				if(!string.IsNullOrEmpty(contents))
					WriteAllText(credentials, destinyFile, contents, null, false);
				else 
					WriteAllBytes(credentials, destinyFile, fileBytes);
                return destinyFile;
            }
            catch (Exception ex)
            {
				LogHelper.Debug("Erro ao enviar o arquivo '{0}' para a pasta unprocessed. Mensagem: {1}", fileName, ex.Message);
                LogHelper.Error("Erro ao enviar o arquivo '{0}' para a pasta unprocessed. StackTrace: {1}", fileName, ex.StackTrace);
                // The empty string is the failure signal for every Unprocessed helper in this
                // class that returns a path.
                return string.Empty;
            }
        }

        /// <summary>
        /// Moves an existing file into the transport action's dated Unprocessed folder and returns
        /// the new path, or string.Empty on failure.
        /// </summary>
        public static string SendFileToUnprocessed(string fromFileFullName, string fileName, Guid transportActionGuid, CredentialsVO credentials)
        {
            return SendToUnprocessed(fromFileFullName, fileName, transportActionGuid, credentials);
        }

        /// <summary>
        /// Same folder layout as the DirectoryInformationVO overload, but errors are caught and
        /// turned into an empty return instead of propagating.
        /// </summary>
        private static string SendToUnprocessed(string fromFileFullName, string fileName, Guid transportActionGuid, CredentialsVO credentials)
        {
            try
            {
                string appDirectoryName = Path.Combine(ConnectorApplicationManager.Instance.DataDirectory, string.Format("tra_{0}", transportActionGuid));
                string backupDirectory = Path.Combine(appDirectoryName, "Unprocessed");
                string dateDirectory = DateTime.Now.ToString("dd-MM-yy");
                string pathDirectory = Path.Combine(backupDirectory, dateDirectory);
                if (!Directory.Exists(pathDirectory))
                    Directory.CreateDirectory(pathDirectory);
                string destinyFile = Path.Combine(pathDirectory, fileName);
                destinyFile = new OutputHelper("", "", "").RegularizeFileNameSender(destinyFile);
                // MoveFile checks and creates the folder again with credentials before moving; the
                // move throws when the destination name already exists, which ends up here as an
                // empty result.
                MoveFile(credentials, fromFileFullName, destinyFile);
                return destinyFile;
            }
            catch (Exception ex)
            {
				LogHelper.Debug("Erro ao enviar o arquivo '{0}' para a pasta unprocessed. Mensagem: {1}", fileName, ex.Message);
				LogHelper.Error("Erro ao enviar o arquivo '{0}' para a pasta unprocessed. StackTrace: {1}", fileName, ex.StackTrace);
                return string.Empty;
            }
        }

        /// <summary>
        /// Same as the guid overload but with the caller's own Unprocessed base folder; only the
        /// dated subfolder is added, for example {unprocessedDirectory}\dd-MM-yy\{fileName}.
        /// </summary>
        public static string SendToUnprocessed(string fromFileFullName, string fileName, string unprocessedDirectory, CredentialsVO credentials)
        {
            try
            {
                string dateDirectory = DateTime.Now.ToString("dd-MM-yy");
                string pathDirectory = Path.Combine(unprocessedDirectory, dateDirectory);
                if (!Directory.Exists(pathDirectory))
                    Directory.CreateDirectory(pathDirectory);
                string destinyFile = Path.Combine(pathDirectory, fileName);
                destinyFile = new OutputHelper("", "", "").RegularizeFileNameSender(destinyFile);
                MoveFile(credentials, fromFileFullName, destinyFile);
                return destinyFile;
            }
            catch (Exception ex)
            {
                LogHelper.Debug("Erro ao enviar o arquivo '{0}' para a pasta unprocessed. Mensagem: {1}", fileName, ex.Message);
                LogHelper.Error("Erro ao enviar o arquivo '{0}' para a pasta unprocessed. StackTrace: {1}", fileName, ex.StackTrace);
                return string.Empty;
            }
        }

        /// <summary>
        /// Moves a file into an output's Unprocessed area and returns the new path, or string.Empty
        /// on failure.
        /// </summary>
        public static string SendFileToOutputUnprocessed(string fromFileFullName, string fileName, Guid outputGuid, CredentialsVO credentials)
        {
            return SendToOutputUnprocessed(fromFileFullName, fileName, outputGuid, credentials);
        }

        /// <summary>
        /// The output layout differs from the transport action layout:
        /// DataDirectory\WorkFolder\{outputGuid}\Unprocessed\{date}, without the tra_ prefix.
        /// Errors are logged and turned into an empty return.
        /// </summary>
        private static string SendToOutputUnprocessed(string fromFileFullName, string fileName, Guid outputGuid, CredentialsVO credentials)
        {
            try
            {
                string workFolderDirectoryPath = Path.Combine(ConnectorApplicationManager.Instance.DataDirectory, "WorkFolder");
                string outputDirectoryPath = Path.Combine(workFolderDirectoryPath, outputGuid.ToString());
                
                string backupDirectory = Path.Combine(outputDirectoryPath, "Unprocessed");
                string dateDirectory = DateTime.Now.ToString("dd-MM-yy");
                string pathDirectory = Path.Combine(backupDirectory, dateDirectory);
                if (!Directory.Exists(pathDirectory))
                    Directory.CreateDirectory(pathDirectory);
                string destinyFile = Path.Combine(pathDirectory, fileName);
                destinyFile = new OutputHelper("", "", "").RegularizeFileNameSender(destinyFile);
                MoveFile(credentials, fromFileFullName, destinyFile);
                return destinyFile;
            }
            catch (Exception ex)
            {
                LogHelper.Debug("Erro ao enviar o arquivo '{0}' para a pasta unprocessed. Mensagem: {1}", fileName, ex.Message);
                LogHelper.Error("Erro ao enviar o arquivo '{0}' para a pasta unprocessed. StackTrace: {1}", fileName, ex.StackTrace);
                return string.Empty;
            }
        }

        /// <summary>
        /// Reports whether the file can be opened exclusively for reading. Any IOException counts
        /// as locked, including FileNotFoundException, so a missing file also returns true. Other
        /// exception types, such as UnauthorizedAccessException, are not caught and propagate.
        /// </summary>
        public static bool IsFileLocked(string FullNameFile, bool isRetry = false)
        {
            FileStream stream = null;

            try
            {
                // FileShare.None fails if any other handle is open on the file, including
                // read-only ones; the stream is only a probe and is closed in the finally.
                stream = File.Open(FullNameFile, FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException ex)
            {
				// isRetry stops the recursion: the nested probe runs with it set, so at most one
				// extra attempt is made after a one-second pause.
				if(!isRetry){
					System.Threading.Thread.Sleep(1000);
                    IsFileLocked(FullNameFile, true);
				}
                LogHelper.Debug("O arquivo '{0}' está em uso e não pode ser lido nesta iteração. Mensagem: {1}", FullNameFile, ex.Message);
                LogHelper.Error("O arquivo '{0}' está em uso e não pode ser lido nesta iteração. Mensagem: {1}", FullNameFile, ex.StackTrace);
                // Both the debug and the error log receive this event, the first with the message
                // and the second with the stack trace.
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            return false;
        }
    }
}
