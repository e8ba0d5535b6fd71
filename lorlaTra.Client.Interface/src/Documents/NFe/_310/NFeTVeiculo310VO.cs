/*
 * The fields placa, UF and RNTC, shared by veicTransp and each reboque entry.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeTVeiculo310VO : XmlDataBaseClass
    {
        public string placa;
        public string UF;
        public string RNTC;
	}
}
