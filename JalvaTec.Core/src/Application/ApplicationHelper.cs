/*
 * Collects Spring XML configuration locations from every module found in the given folders. Every
 * .dll and .exe directly inside each folder is loaded. Every concrete class implementing IModule
 * is created with its parameterless constructor and asked for its locations. A location prefixed
 * with "~" marks that location for removal from the final set, whichever module supplied it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalvaTec.Core.Module;
using System.IO;
using System.Reflection;

namespace JalvaTec.Core.Application
{
    public class ApplicationHelper
    {
        public static String[] GetAllResources(String[] path)
        {
            List<String> files = new List<String>();
            List<String> filesToDelete = new List<String>();
            IDictionary<String, String> lstRes = new Dictionary<String, String>();

            try
            {

                // Load all .dll's in the specify folder
                foreach (String p in path)
                {
                    // Only the top level of each folder is searched. A missing folder throws here,
                    // outside the per-file try, so it is not wrapped.
                    String[] dlls = Directory.GetFiles(p, "*.dll");
                    String[] exes = Directory.GetFiles(p, "*.exe");

                    files.AddRange(dlls);
                    files.AddRange(exes);
                }

                // Walk all DLL's and find classes that implement IModule interface
                foreach (var fn in files)
                {
                    try
                    {

                        var assembly = Assembly.LoadFrom(fn);

                        // If any type in the assembly cannot be loaded, GetTypes throws
                        // ReflectionTypeLoadException and the whole assembly is skipped.
                        var types = assembly.GetTypes();

                        foreach (var tp in types)
                        {
                            // The interface is matched by its full name, so a class is found even
                            // when its IModule comes from a separately loaded copy of this
                            // assembly.
                            if (tp.IsClass && !tp.IsAbstract && tp.GetInterface("JalvaTec.Core.Module.IModule") != null)
                            {
                                // Load all spring xml's
                                IModule m = (IModule)Activator.CreateInstance(tp);

                                String[] res = m.GetAllSpringXml();
                                foreach (String r in res)
                                {
                                    // If the xml's is not for deletion, store it
                                    if (!r.StartsWith("~"))
                                    {
                                        // Keyed by the location itself, so the same location from
                                        // two modules is kept once.
                                        lstRes[r] = r;
                                    }
                                    else
                                        filesToDelete.Add(r.Remove(0,1));
                                }
                            }
                        }
                    }
                    catch (ReflectionTypeLoadException)
                    {
                        // Ignore these exception
                    }
                    catch (BadImageFormatException)
                    {
                        // A native library beside the assemblies (e.g. SQLite.Interop.dll on Linux) holds no modules
                    }
                    catch (Exception ex)
                    {
                        // Any other failure, for example a module class without a parameterless
                        // constructor, aborts the whole scan.
                        throw new ApplicationException("Erro na carga das configurações de contexto dos módulos", ex);
                    }
                }


                // Removes all files that needs to be deleted
                foreach (var f in filesToDelete)
                    lstRes.Remove(f);

                // Removals run only after every module has been read, so "~x.xml" drops "x.xml"
                // even when the module that adds it is loaded later.
                return new List<String>(lstRes.Values).ToArray();
            }
            finally
            {
                files.Clear();
                files = null;

                filesToDelete.Clear();
                filesToDelete = null;
            }
        }
    }
}
