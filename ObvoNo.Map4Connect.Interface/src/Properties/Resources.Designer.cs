namespace ObvoNo.Map4Connect.Interface.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to Resources.resx: XmlSchema validation messages keyed by what the framework's
    /// exception carries (its resource id, or on Mono the message format itself). A key that is not there
    /// comes back as it is.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new KeyFallbackResourceManager();
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        private sealed class KeyFallbackResourceManager : ResourceManager
        {
            public KeyFallbackResourceManager() : base("ObvoNo.Map4Connect.Interface.Properties.Resources", typeof(Resources).Assembly)
            {
            }

            public override string GetString(string name)
            {
                return base.GetString(name, Culture) ?? name;
            }
        }
    }
}
