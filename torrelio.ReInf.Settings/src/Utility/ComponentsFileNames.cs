/*
 * File-name constants for a TXT and an XML default.
 */
namespace torrelio.ReInf.Settings.Utility
{
    public static class ComponentsFileNames
    {
        public const string DefaultTXT = "EventoGenerico_Reinf_PadraoTXT.xml";
        public const string DefaultXML = "EventoGenerico_Reinf_PadraoXML.xml";

        /// <summary>
        /// The same TXT and XML pair, with 2099 in each name.
        /// </summary>
        public const string DefaultTXT_2099 = "EventoGenerico_Reinf_2099_PadraoTXT.xml";
        public const string DefaultXML_2099 = "EventoGenerico_Reinf_2099_PadraoXML.xml";
    }
}
