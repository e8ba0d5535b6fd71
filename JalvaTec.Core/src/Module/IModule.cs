using System;
using System.Linq;

namespace JalvaTec.Core.Module
{
    // IModule interface must be implemented by each module.
    // It provides methods to load Spring XML's from each module

    public interface IModule
    {
        /// <summary>
        /// Returns the Spring XML locations for a module. Prefixing an entry with "~" removes that
        /// location instead.
        /// </summary>
        String[] GetAllSpringXml();
    }
}
