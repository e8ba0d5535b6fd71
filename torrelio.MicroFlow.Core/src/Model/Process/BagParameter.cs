using System;

namespace torrelio.MicroFlow.Model.Process
{
    /// <summary>
    /// Parametro nomeado que os componentes passam adiante no processo.
    /// </summary>
    [Serializable]
    public class BagParameter
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
