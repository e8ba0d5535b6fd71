/*
 * Turns an NFS-e XML document into a CamposAdicionais block of CampoAdicional name/value pairs.
 * Execute loads the XML once and reads values through GetXPathValue, appending one pair per value
 * found in a fixed order: purchase order (XPED), Particularidades, one CodItem.n per order item,
 * then NfsImagem. The flag existeCampo records whether any section added output; when none did, an
 * empty string is returned instead of an empty wrapper.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{
    public class GenerateNFSeDadosAdic : FunctionMember
    {
        #region Propriedades

        public override string Name { get { return "GenerateNFSeDadosAdic"; } }
        public override string Category { get { return "SpecificFunctions"; } }
        public override string OwnerName { get { return "ObvoNo - Map4Connect"; } }

        #endregion

        #region Métodos

        public override void MakeSignature()
        {
            var signature = new SignatureFunction
            {
                Description = "Função geradora dos DadosAdic para NFS-e",
                ReturnDescription = "Retorna a lista <CampoAdicional>",
                ReturnType = TypeEnum.trtString
            };

            signature.AddParameter(new RuleParameterFunctionVO
            {
                Name = "tags",
                Description = "Grupo de tags a serem transformadas",
                Type = TypeEnum.trtString
            });

            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            var nfseXml = Convert.ToString(pars[0]);

            var dadosAdic = string.Empty;
            var existeCampo = false;

            //XmlNfse.
            var xmlDoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities; a null or
            // malformed string makes LoadXml throw, and nothing here catches it.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(nfseXml);

            var xPath = new GetXPathValue();

            var pedidoCompra = xPath.GetValueByXPathComplete(xmlDoc.InnerXml, "/XmlNfse/PedidoCompra/Numero", "true");
            var tomadorCnpjCompleto = xPath.GetValueByXPathComplete(xmlDoc.InnerXml, "/XmlNfse/DadosTomador/Cnpj", "true") ?? string.Empty;
            // Only the first eight characters of the tomador CNPJ are compared against the list; a
            // shorter value is used whole, and a missing one becomes empty.
            var tomadorCnpj = tomadorCnpjCompleto.Length >= 8 ? tomadorCnpjCompleto.Substring(0, 8) : tomadorCnpjCompleto;
            var cnpjRaizQueDevePreencherPedidoCompraAutomatico = new List<string>() {
                "01024914",
                "01768939",
                "03005212",
                "03098482",
                "04459836",
                "04459852",
                "04503656",
                "05309859",
                "05883735",
                "07883597",
                "09794389",
                "11567074",
                "13885029",
                "15331290",
                "18238002",
                "21246899",
                "45713971",
                "51855716",
                "53215653",
                "68923929",
                "87433413",
                "65993453",
                "59970624",
                "60812088",
                "13739595"
            };

            // A missing purchase order is replaced by a fixed value only when the tomador CNPJ
            // root matches the list above; an order number present in the XML is kept as read.
            if (string.IsNullOrEmpty(pedidoCompra) && cnpjRaizQueDevePreencherPedidoCompraAutomatico.ContainsAny(new string[] { tomadorCnpj }))
                pedidoCompra = "0900000000";

            //1 - Pedido de Compra
            if (!string.IsNullOrEmpty(pedidoCompra))
            {
                dadosAdic += string.Format(
                    "<CampoAdicional><NomeCampo>XPED</NomeCampo><ValorCampo>{0}</ValorCampo></CampoAdicional>"
                        , pedidoCompra);

                existeCampo = true;
            }

            //2 - Observações
            var particularidades = xPath.GetValueByXPathComplete(xmlDoc.InnerXml, "/XmlNfse/Particularidades", "true");

            if (!string.IsNullOrEmpty(particularidades))
            {
                dadosAdic += string.Format(
                    "<CampoAdicional><NomeCampo>Particularidades</NomeCampo><ValorCampo>{0}</ValorCampo></CampoAdicional>"
                        , particularidades);

                existeCampo = true;
            }

            //3 - CodServico
            if (nfseXml.Contains("<Item>"))
            {
                // The raw-text check for "<Item>" gates this block, but only nodes under
                // /XmlNfse/PedidoCompra/Itens are read, and existeCampo is set even when that path
                // selects none.
                var xmlDocRead = xmlDoc.SelectNodes("/XmlNfse/PedidoCompra/Itens/Item");

                var item = 0;
                foreach (XmlNode node in xmlDocRead)
                {
                    item += 1;

                    // Items are numbered from 1 in document order, so two Item nodes give
                    // CodItem.1 and CodItem.2, each holding the node's full InnerText.
                    dadosAdic += string.Format(
                        "<CampoAdicional><NomeCampo>CodItem.{0}</NomeCampo><ValorCampo>{1}</ValorCampo></CampoAdicional>"
                            , item
                            , node.InnerText);
                }

                existeCampo = true;
            }

            //4 - NfsImagem
            var nfsImagem = xPath.GetValueByXPathComplete(xmlDoc.InnerXml, "/XmlNfse/NfsImagem", "true");
            if (!string.IsNullOrEmpty(nfsImagem))
            {
                dadosAdic += string.Format(
                    "<CampoAdicional><NomeCampo>NfsImagem</NomeCampo><ValorCampo>{0}</ValorCampo></CampoAdicional>"
                        , nfsImagem);

                existeCampo = true;
            }

            if (existeCampo)
            {
                // Wrapping happens once, after all sections, so the outer element surrounds every
                // pair in the order they were appended.
                var camposAdicionais = "<CamposAdicionais>" + dadosAdic + "</CamposAdicionais>";

                return camposAdicionais;
            }

            return string.Empty;
        }

        public override void Dispose() { }

        #endregion
    }
}
