using System;
using System.IO;
using System.Reflection;
using torrelio.MicroFlow.Model.Interface;

namespace torrelio.MicroFlow.Core.Manager
{
    /// <summary>
    /// Carrega as classes dos assemblies customizados (ICustomAssembly) executados pelo
    /// componente ASSEMBLYEXECUTOR.
    /// </summary>
    public static class CustomManager
    {
        /// <summary>
        /// Pasta dos assemblies customizados; por padrao a pasta da aplicacao.
        /// </summary>
        public static string CustomAssembliesDirectory { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Instancia da classe className do assembly assemblyName (arquivo assemblyName.dll). O
        /// nome da classe pode vir sem o namespace do assembly.
        /// </summary>
        public static ICustomAssembly GetCustomAssemblyInstance(string assemblyName, string className)
        {
            var assembly = Assembly.LoadFrom(Path.Combine(CustomAssembliesDirectory, assemblyName + ".dll"));
            var type = assembly.GetType(className) ?? assembly.GetType(assemblyName + "." + className, true);
            return (ICustomAssembly)Activator.CreateInstance(type);
        }
    }
}
