using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.DirectoryServices;

namespace ToolCWEB2
{
    /// <summary>
    /// Class for control of operations
    /// </summary>
    public class Program
    {
        #region Attributes

        /// <summary>
        /// Flag through if program will run silently
        /// </summary>
        private bool _isSilent;

        /// <summary>
        /// Flag through if virtual directory will be deleted
        /// </summary>
        private bool _isDelete;

        /// <summary>
        /// Flag through if has to register ASP.NET on IIS
        /// </summary>
        private bool _isAspNetRegIIS;

        /// <summary>
        /// Flag through if parameter ASP.NET version is defined
        /// </summary>
        private bool _isAspNet2;

        /// <summary>
        /// Version of IIS
        /// </summary>
        private int _iisVersion;

        /// <summary>
        /// Application name
        /// </summary>
        private string _appName;

        /// <summary>
        /// Virtual directory alias on IIS
        /// </summary>
        private string _alias;

        /// <summary>
        /// Folder physical path of virtual directory
        /// </summary>
        private string _folderPath;

        /// <summary>
        /// Value return to call the process
        /// </summary>
        private string _return;
        #endregion

        /// <summary>
        /// Main application
        /// </summary>
        /// <param name="args">Parameters of application</param>
        /// <remarks>
        /// If pass parameters will be executed the process.
        /// If it not there are parameters will be load the visual resource of application.
        /// </remarks>
        [STAThread]
        static void Main(string[] args)
        {
            // Any argument, even one no switch matches, takes the command-line path. Only an empty
            // argument list opens the usage window.
            if (args.Length > 0)
            {
                Program app = new Program();
                app.GetParameters(args);
            }
            else
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new frmToolCWEB());
            }
        }

        /// <summary>
        /// Catch parameters of application
        /// </summary>
        /// <param name="args">Parameters of application</param>
        private void GetParameters(string[] args)
        {
            // Used as the caption of the result message box.
            _appName = "Tool Config Web 2.0";

            //getting version of IIS in registry
            _iisVersion = Convert.ToInt32(Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\InetStp\\", "MajorVersion", 5));

            //show help for user
            foreach (string arg in args)
            {
                // The help check runs before all other switches, so "?" anywhere wins and nothing
                // else runs. Every slash is stripped, so "/?" and a bare "?" both match.
                if (arg.Trim().Replace("/", "") == "?")
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new frmToolCWEB());
                    return;
                }
            }
            
            //flag silent execution
            _return = string.Empty;
            _isSilent = false;
            foreach (string arg in args)
            {
                // Matching ignores case, and since all slashes are removed, a bare "s" counts as
                // the switch too.
                if (arg.Trim().Replace("/", "").ToLower() == "s")
                {
                    _isSilent = true;
                    break;
                }
            }

            //flag for register ASP.NET in IIS
            _isAspNetRegIIS = false;
            foreach (string arg in args)
            {
                if (arg.Trim().Replace("/", "").ToLower() == "i")
                {
                    _isAspNetRegIIS = true;
                    break;
                }
            }

            //flag for define ASP.NET version of virtual directory
            _isAspNet2 = false;
            foreach (string arg in args)
            {
                if (arg.Trim().Replace("/", "").ToLower() == "aspnet2")
                {
                    _isAspNet2 = true;
                    break;
                }
            }

            //flag for delete virtual directory
            _isDelete = false;
            foreach (string arg in args)
            {
                if (arg.Trim().Replace("/", "").ToLower() == "d")
                {
                    _isDelete = true;
                    break;
                }
            }

            //getting alias of virtual directory
            _alias = string.Empty;
            foreach (string arg in args)
            {
                // The prefix test uses a trimmed, lower-cased copy, but Remove works on the raw
                // argument. The 7 is the length of "/alias:", so "/alias:Loja" yields "Loja" with
                // its case kept.
                if (arg.Trim().ToLower().IndexOf("/alias:") == 0)
                {
                    _alias = arg.Remove(0, 7);
                    break;
                }
            }

            //getting physical path of virtual directory
            _folderPath = string.Empty;
            foreach (string arg in args)
            {
                if (arg.Trim().ToLower().IndexOf("/folderpath:") == 0)
                {
                    // The 12 is the length of "/folderpath:", so "/folderpath:C:\Web\Loja" yields
                    // "C:\Web\Loja".
                    _folderPath = arg.Remove(0, 12);
                    break;
                }
            }

            //calls the methods of functions of application
            MethosCalls();
        }

        /// <summary>
        /// Calls methods
        /// </summary>
        private void MethosCalls()
        {
            // Exactly one operation runs, in this order of precedence: /i, /aspnet2, /d, and
            // creation as the default. Creation therefore also runs when no switch is given, with
            // alias and path left empty if they were not supplied.
            if (_isAspNetRegIIS)
            {
                _return = AspNetRegIIS();
            }
            else if (_isAspNet2)
            {
                _return = UpdateAspNetFolder(_alias);
            }
            else if (_isDelete)
            {
                _return = DeleteVirtualDirectory(_iisVersion, _alias);
            }
            else
            {
                _return = CreateVirtualDirectory(_iisVersion, _alias, _folderPath, true);
            }

            // The returned text, whether success or error, is shown only when /s is absent. In
            // silent mode it is discarded.
            if (!_isSilent)
                MessageBox.Show(_return, _appName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Installing ASP.NET 2.0 in IIS
        /// </summary>
        /// <remarks>
        /// Configure the application with ASP.NET 2.0
        /// </remarks>
        private string AspNetRegIIS()
        {
            // The Framework folder is found from SystemRoot, and the first subfolder matching
            // v2.0.* is taken, for example "v2.0.50727".
            string aspNetPath = Environment.GetEnvironmentVariable("SystemRoot") + @"\Microsoft.NET\Framework";
            DirectoryInfo dirInfo = new DirectoryInfo(aspNetPath);
            DirectoryInfo[] subDirs = dirInfo.GetDirectories(@"v2.0.*");
            if (subDirs.Length == 0)
                return "ASPNET 2.0 não encontrado!";
            aspNetPath = aspNetPath + @"\" + subDirs[0].Name;

            if (Directory.Exists(aspNetPath))
            {
                try
                {
                    // Process.Start returns once the tool is launched, so the success message
                    // below follows the launch, not the tool's own result.
                    Process.Start(aspNetPath + @"\aspnet_regiis.exe", "-i");
                }
                catch (Exception ex)
                {
                    return "Erro ao instalar ASPNET 2.0!" + "\r\n" + ex.Message;
                }
            }
            else
            {
                return "ASPNET 2.0 não encontrado!";
            }

            return "ASPNET 2.0 instalado com sucesso!";
        }

        /// <summary>
        /// Change the version of application form ASP.NET 1.1 to 2.0
        /// </summary>
        /// <param name="alias">Virtual directory on IIS to apply change</param>
        private string UpdateAspNetFolder(string alias)
        {
            string aspNetPath = Environment.GetEnvironmentVariable("SystemRoot") + @"\Microsoft.NET\Framework";
            DirectoryInfo dirInfo = new DirectoryInfo(aspNetPath);
            DirectoryInfo[] subDirs = dirInfo.GetDirectories(@"v2.0.*");
            if (subDirs.Length == 0)
                return "ASPNET 2.0 não encontrado!";
            aspNetPath = aspNetPath + @"\" + subDirs[0].Name;

            if (Directory.Exists(aspNetPath))
            {
                try
                {
                    // The target is the metabase path of site 1. Double quotes are stripped from
                    // the alias so it cannot end the quoted argument early.
                    Process.Start(aspNetPath + @"\aspnet_regiis.exe", "-sn \"W3SVC/1/Root/" + alias.Replace("\"", "") + "\"");
                }
                catch (Exception ex)
                {
                    return "Erro ao atualizar a versão do asp.net do diretório virtual para 2.0!" + "\r\n" + ex.Message;
                }
            }
            else
            {
                return "ASPNET 2.0 não encontrado!";
            }

            return "Versão do asp.net do diretório virtual atualizado para 2.0 com sucesso!";
        }

        /// <summary>
        /// Delete virtual directory config on IIS
        /// </summary>
        /// <param name="iisVersion">Current version of IIS</param>
        /// <param name="alias">Virtual directory on IIS to apply change</param>
        /// <returns>Description of execution of the process return by the method</returns>
        private string DeleteVirtualDirectory(int iisVersion, string alias)
        {
            // IIS below version 7 is managed through ADSI metabase paths. Version 7 and above use
            // ServerManager.
            if (iisVersion < 7)
            {
                try
                {
                    // Only the root of site 1 is searched. An alias not found there leaves nothing
                    // deleted and still reports success.
                    DirectoryEntry virtualDir = new DirectoryEntry("IIS://localhost/W3SVC/1/Root");
                    foreach (DirectoryEntry child in virtualDir.Children)
                    {
                        if (child.Name == alias)
                        {
                            try
                            {
                                // The metabase Delete call needs the child's schema class as well
                                // as its name.
                                virtualDir.Invoke("Delete", new String[] { child.SchemaClassName, alias });
                                virtualDir.CommitChanges();
                            }
                            catch (Exception ex)
                            {
                                return "Erro na remoção do diretório virtual!" + "\r\n" + ex.Message;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    return "Erro na remoção do diretório virtual!" + "\r\n" + ex.Message;
                }
            }
            else
            {
                try
                {
                    Microsoft.Web.Administration.ServerManager manager = new Microsoft.Web.Administration.ServerManager();
                    // Only the first site is searched, matching the application path "/" plus
                    // alias.
                    foreach (Microsoft.Web.Administration.Application app in manager.Sites[0].Applications)
                    {
                        if (app.Path == "/" + alias)
                        {
                            // Leaving the loop right after Remove keeps the modified collection
                            // from being enumerated further.
                            manager.Sites[0].Applications.Remove(app);
                            break;
                        }
                    }
                    // The commit runs even when nothing matched, so an unknown alias still ends in
                    // the success message.
                    manager.CommitChanges();                    
                }
                catch (Exception ex)
                {
                    return "Erro na remoção do diretório virtual!" + "\r\n" + ex.Message;
                }
            }

            return "Diretório virtual removido com sucesso!";
        }

        /// <summary>
        /// Creating virtual directory config on IIS
        /// </summary>
        /// <param name="iisVersion">Current version of IIS</param>
        /// <param name="alias">Virtual directory on IIS to apply change</param>
        /// <param name="folderPath">The folder physical path of virtual directory</param>
        /// <param name="isPrivilege">Provides the configuration privileges of virtual directory</param>
        /// <returns>Description of execution of the process return by the method</returns>
        private string CreateVirtualDirectory(int iisVersion, string alias, string folderPath, bool isPrivilege)
        {
            string msg = string.Empty;

            try
            {
                // The physical folder is made first so the IIS entry points at a folder that
                // exists. Any failure here stops before IIS is touched.
                if (!Directory.Exists(folderPath))
                {
                        Directory.CreateDirectory(folderPath);                    
                }
            }
            catch (Exception ex)
            {
                return "Erro na criação do diretório físico!" + "\r\n" + ex.Message;
            }


            if (iisVersion < 7)
            {
                try
                {
                    System.EnterpriseServices.Internal.IISVirtualRoot vr;
                    vr = new System.EnterpriseServices.Internal.IISVirtualRoot();
                    // Create fills msg. It is kept so a later failure can include it in the error
                    // text.
                    vr.Create("IIS://localhost/W3SVC/1/Root", folderPath, alias, out msg);

                    DirectoryEntry appIsolatedEntry = new DirectoryEntry("IIS://localhost/Schema/AppIsolated");

                    bool appIsolatedReal;

                    // The declared syntax of the AppIsolated schema property decides whether
                    // AppCreate is passed a bool or an integer below.
                    if (appIsolatedEntry.Properties["Syntax"].Value.ToString().ToUpper() == "BOOLEAN")
                        appIsolatedReal = true;
                    else
                        appIsolatedReal = false;


                    DirectoryEntry child = new DirectoryEntry("IIS://localhost/W3SVC/1/Root/" + alias);
                    child.Properties["Path"][0] = folderPath;
                    child.Properties["AppFriendlyName"][0] = alias;
                    child.Properties["EnableDefaultDoc"][0] = true;
                    child.Properties["DefaultDoc"][0] = "default.aspx, default.asp";
                    child.Properties["AccessWrite"][0] = isPrivilege;
                    child.Properties["AccessScript"][0] = isPrivilege;
                    // A value of 2 puts the application in the pooled process.
                    child.Properties["AppIsolated"][0] = 2;
                    child.Properties["AnonymousPasswordSync"][0] = true;
                    child.Properties["AccessRead"][0] = isPrivilege;
                    child.Properties["AccessExecute"][0] = isPrivilege;
                    child.Properties["AuthNTLM"][0] = isPrivilege;
                    child.Properties["EnableDirBrowsing"][0] = false; //false: hide contents; true: show contents

                    // The argument type must match the schema syntax read above.
                    if (appIsolatedReal)
                        child.Invoke("AppCreate", new object[] { false });
                    else
                        child.Invoke("AppCreate", new object[] { 1 });

                    child.CommitChanges();
                }
                catch (Exception ex)
                {
                    return "Erro na criação do diretório virtual!" + "\r\n" + msg + "\r\n" + ex.Message;
                }
            }
            else
            {
                try
                {
                    Microsoft.Web.Administration.ServerManager manager = new Microsoft.Web.Administration.ServerManager();
                    // Add throws if the path already exists on the first site. The catch turns
                    // that into the error message.
                    manager.Sites[0].Applications.Add("/" + alias, folderPath);
                    manager.CommitChanges();
                }
                catch (Exception ex)
                {
                    return "Erro na criação do diretório virtual!" + "\r\n" + ex.Message;
                }
            }

            return "Diretório virtual criado com sucesso!";
        }
    }
}
