using System;

namespace lorlaTra.Client.Interface.Model.Output
{
    public class OutputReturnAssemblyInfo
    {
        public Guid Guid { get; set; }
        public string Identifier { get; set; }
    }
}
