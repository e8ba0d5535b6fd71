/*
 * Holds data kept alongside the NFe XML tree: a form name with its list of bar codes, each
 * described by field, kind and formatted text, and NFeFullItem400VO, which pairs one det item with
 * an untyped list of extra values.
 */
using lorlaTra.Client.Interface.Model.Documents.NFe._310;
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._400
{
	#region Classes

	public class NFeDocument400VO
	{
		public string Formulary = string.Empty;
		public System.Collections.Generic.List<NFeDocumentoBarCode400VO> BarCodes = new System.Collections.Generic.List<NFeDocumentoBarCode400VO>();
	}

	public class NFeDocumentoBarCode400VO
	{
		public string Field;
		public string BarCode;
		public string Kind;
		public string Formatted;
	}

    public class NFeFullItem400VO : XmlDataBaseClass
    {
        public NFeDet400VO Item = new NFeDet400VO();

        public System.Collections.ArrayList Additionals = new System.Collections.ArrayList();
    }
	#endregion
}
