/*
 * Named owner setting with a display name, a value and an editable flag.
 */
namespace torrelio.MicroFlow.Model.Config
{
    public class ConfigParameter
    {
        public string Name { get; set; }

        public string friendlyName { get; set; }

        public string Value { get; set; }

        public bool Editable { get; set; }
    }
}
