/*
 * Turns an invoice record received as XML into an NF-e 4.00 submission envelope and returns that
 * envelope serialized as XML. Execute loads configuration into fields, creates the data-access
 * object and deserializes the input, then Process fills the envelope header and FillInfNFe builds
 * the body. FillInfNFe computes the 44-digit access key first, records it in the control table
 * through InsertProcess, and then fills identification, issuer, recipient, items with their taxes,
 * totals, transport, payment and additional data in turn. Most builders return null for absent
 * input so the group stays unset, and CreateJobKey rewrites the prefix, suffix and length fields
 * it reads.
 */
using torrelio.MicroFlow.CustomUtil.Model.NFe;
using torrelio.MicroFlow.CustomUtil.Model.NFe._400;
using torrelio.MicroFlow.Extensions;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Transformation.OracleRetail.Model;
using torrelio.MicroFlow.Util;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Z.Core.Extensions;

namespace torrelio.MicroFlow.Transformation.OracleRetail
{
    /// <summary>
    /// Builds one NF-e 4.00 submission document from an invoice record in XML and writes a row to
    /// the fiscal-document control table while doing so. The class holds per-call state in its
    /// fields, so one instance should serve one Execute call at a time.
    /// </summary>
    public class OracleRetailSendNFe : ICustomAssembly
    {
        /// <summary>
        /// Created in Execute and used only by InsertProcess. Process is public, but it relies on
        /// Execute having run on this instance first, because both this field and the configuration
        /// fields below are assigned there and nowhere else.
        /// </summary>
        private NFeDAO _nfeDAO;
        /// <summary>
        /// Set from ACTIVEREGISTERPRINTER, and only the exact text "1" turns it on. When it is on,
        /// FillPrinterKey also registers the printer with the operating system, using the two
        /// credential fields below.
        /// </summary>
        private bool _activeRegisterPrinter = false;
        /// <summary>
        /// Set when SUBINICIOFIM is exactly "1". CreateJobKey then keeps the leading characters of
        /// COD_PFJ; any other value makes it keep the trailing characters instead.
        /// </summary>
        private bool _firstChars = false;
        /// <summary>
        /// Both credentials are read from configuration and passed only to RegisterOSPrinter; no
        /// other method in this class reads them.
        /// </summary>
        private string _printUser;
        private string _printPass;
        /// <summary>
        /// The raw input text. Besides being deserialized in Execute, it is copied in full into the
        /// exception message that FillRastro throws for a batch date it cannot convert.
        /// </summary>
        private string _document;
        /// <summary>
        /// Read from the TBAMB key and copied unchanged into ide.tpAmb. Its value is not checked
        /// here, so whatever configuration holds is what the document carries.
        /// </summary>
        private string _tpAmb;
        /// <summary>
        /// Read from CONNECTIONINPUT and handed to the NFeDAO constructor in Execute; nothing else
        /// uses it.
        /// </summary>
        private string _connectionString;
        /// <summary>
        /// Either may be empty. CreateJobKey adds a dash after the prefix and before the suffix
        /// only when they are non-empty, and stores the dashed text back into these same fields.
        /// </summary>
        private string _prefix;
        private string _sufix;
        /// <summary>
        /// Parsed in DefineParams with int.Parse. In the leading-characters case CreateJobKey
        /// lowers it to the COD_PFJ length and writes that back, so the smaller value stays on the
        /// instance afterwards.
        /// </summary>
        private int _codPfjLength = 0;

        /// <summary>
        /// data[0] must hold the invoice XML. Every other setting comes from configuration, and a
        /// missing or non-numeric CODPFJLENGTH makes DefineParams throw before anything is built.
        /// </summary>
        public string Execute(params string[] data)
        {
            // DefineParams has to run first: the DAO needs the connection string and the
            // deserializer needs _document, and both are set only there.
            DefineParams(data);
            // A new DAO is created on every call and bound to the connection string that was just
            // read, so a changed configuration value is picked up on the next call.
            _nfeDAO = new NFeDAO(_connectionString);
            // Trim removes whitespace around the text; XML does not allow anything before an XML
            // declaration. The resulting root object is what every Fill method reads, mostly
            // through its OBJ_FM_NFE_DOCHDR_REC member.
            OBJ_NFE_INFO OBJ_NFE_INFO = XmlHelper.XmlDeserialize<OBJ_NFE_INFO>(_document.Trim());
            // By the time this string is returned, the control-table row for the access key has
            // already been written inside Process.
            return Process(OBJ_NFE_INFO);
        }

        /// <summary>
        /// Only the first element of data is read and any further elements are ignored. Each
        /// FindValue call reads one configuration key, and the two flag settings compare against
        /// the exact text "1", so values such as "true" or " 1" leave them off.
        /// </summary>
        private void DefineParams(string[] data)
        {
            // An empty data array throws IndexOutOfRangeException here, before any configuration
            // is read or any field is changed.
            _document = data[0];
            _connectionString = ConfigParametersHelper.Instance.FindValue("CONNECTIONINPUT");
            _tpAmb = ConfigParametersHelper.Instance.FindValue("TBAMB");
            _activeRegisterPrinter = ConfigParametersHelper.Instance.FindValue("ACTIVEREGISTERPRINTER") == "1";
            _printUser = ConfigParametersHelper.Instance.FindValue("CREDENCIALPRINTERUSER");
            _printPass = ConfigParametersHelper.Instance.FindValue("CREDENCIALPRINTERPASS");
            // The prefix and suffix are stored exactly as configured; the separating dashes are
            // added later, in CreateJobKey.
            _prefix = ConfigParametersHelper.Instance.FindValue("PREFIXOJOBKEY");
            _sufix = ConfigParametersHelper.Instance.FindValue("SUFIXOJOBKEY");
            _firstChars = ConfigParametersHelper.Instance.FindValue("SUBINICIOFIM") == "1";
            // CODPFJLENGTH sets how many characters of the issuer's COD_PFJ go into the job key
            // (see CreateJobKey).
            _codPfjLength = int.Parse(ConfigParametersHelper.Instance.FindValue("CODPFJLENGTH"));
        }

        /// <summary>
        /// Builds and serializes the envelope for a record that is already deserialized. The path
        /// goes through InsertProcess, which writes to the database, so calling this has that side
        /// effect and needs the fields that Execute sets.
        /// </summary>
        public string Process(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            // The nested NFe and infNFe objects are created up front because FillHeader and
            // FillInfNFe write into enviNFe.NFe.infNFe directly and never create those objects
            // themselves.
            EnviNFeVO enviNFe = new EnviNFeVO
            {
                NFe = new NFeNFe400VO
                {
                    infNFe = new NFeInfNFe400VO()
                }
            };



            // Fills the envelope in place; nothing is returned, and every later step reads the
            // same object.
            FillEnvieNfe(enviNFe, OBJ_NFE_INFO);

            // Serialization runs only after every Fill method has finished, so an exception while
            // filling produces no XML, although the control row may already be stored by then.
            return XmlHelper.XmlSerialize<EnviNFeVO>(enviNFe, false, false);
        }

        /// <summary>
        /// Runs the fixed header first and then the body; neither half reads values that the other
        /// one writes.
        /// </summary>
        private void FillEnvieNfe(EnviNFeVO enviNFe, OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            FillHeader(enviNFe);
            FillInfNFe(OBJ_NFE_INFO, enviNFe.NFe.infNFe);
        }

        /// <summary>
        /// IndSinc "0" asks for asynchronous processing of the batch. The batch id is always
        /// "00001" because each document goes out in its own batch.
        /// </summary>
        private static void FillHeader(EnviNFeVO enviNFe)
        {
            enviNFe.versao = "4.00";
            enviNFe.IdLote = "00001";
            enviNFe.IndSinc = "0";
            // The same version text is set on the envelope and on infNFe, so a change of layout
            // version has to update both assignments together.
            enviNFe.NFe.infNFe.versao = "4.00";
        }

        /// <summary>
        /// Order matters here. Id must be set first, because InsertProcess parses it and
        /// FillNFeIDE400 takes cDV from its last character. The control row is written before any
        /// group is built, so it already exists if a later step throws.
        /// </summary>
        private void FillInfNFe(OBJ_NFE_INFO OBJ_NFE_INFO, NFeInfNFe400VO infNFe)
        {
            // The access key is "NFe" followed by 44 digits. InsertProcess slices it at fixed
            // positions, so its length and layout must not change.
            infNFe.Id = GetId(OBJ_NFE_INFO);
            // InsertProcess depends on the Id just assigned being "NFe" followed by 44 digits,
            // because it cuts the string at fixed offsets and parses each piece as a number.
            InsertProcess(infNFe.Id, OBJ_NFE_INFO);
            // ide takes cDV from infNFe.Id, so this call has to stay after GetId has filled the
            // Id.
            FillNFeIDE400(OBJ_NFE_INFO, infNFe);
            FillNFeEmit(OBJ_NFE_INFO, infNFe);
            FillNfeDest(OBJ_NFE_INFO, infNFe);
            // Items are numbered and built here. FillNFeTotal below takes its totals from header
            // fields, not by adding up these det entries, so the two are not checked against each
            // other in this class.
            FillNFeDet(OBJ_NFE_INFO, infNFe);
            FillNFeTotal(OBJ_NFE_INFO, infNFe);
            FillNFeTransp(OBJ_NFE_INFO, infNFe);
            FillNFePagamento(OBJ_NFE_INFO, infNFe);
            // FillNFeDadosAdic calls CreateJobKey, which changes the _prefix, _sufix and
            // _codPfjLength fields while it builds the job key.
            FillNFeDadosAdic(OBJ_NFE_INFO, infNFe);
            FillNFeInfAdic(OBJ_NFE_INFO, infNFe);
            // Each of these builders writes its own property of infNFe, so their order relative to
            // one another does not change the output.
            FillNFeInfCompra(OBJ_NFE_INFO, infNFe);
        }

        /// <summary>
        /// infCpl is left out when empty. When present, only its leading and trailing spaces are
        /// trimmed.
        /// </summary>
        private void FillNFeInfAdic(OBJ_NFE_INFO OBJ_NFE_INFO, NFeInfNFe400VO infNFe)
        {
            // An infAdic object is always created and attached, even when both of its texts turn
            // out empty.
            NFeInfAdic400VO infAdic = new NFeInfAdic400VO();
            string infCpl = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.TXT);
            // infAdFisco is not trimmed; SetAnyString only turns an empty value into null and
            // leaves any other text as it is.
            infAdic.infAdFisco = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.INF_AD_FISCO);

            // SetAnyString has already made an empty TXT null, so this check is what keeps Trim
            // from being called on a null reference.
            if (!string.IsNullOrEmpty(infCpl))
                infAdic.infCpl = infCpl.Trim(' ');

            infNFe.infAdic = infAdic;
        }

        /// <summary>
        /// A PRINTER_ID of "boleto" in any case means there is no printer; FillNaoImprimirDocumento
        /// handles that case.
        /// </summary>
        private void FillPrinterKey(OBJ_NFE_INFO OBJ_NFE_INFO, DadosAdic dadosAdic)
        {
            // SetAnyString turns an empty PRINTER_ID into null, and the check below treats that
            // exactly like a missing value.
            string printerKey = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.PRINTER_ID);
            // The lower-case comparison means "Boleto", "BOLETO" and "boleto" all skip the printer
            // key, whatever their case.
            if (!string.IsNullOrEmpty(printerKey) && printerKey.ToLower() != "boleto")
            {
                // The replacements run in order: "@TCP:" is removed wherever it occurs, then every
                // pair of backslashes, then each remaining single backslash becomes '@'. For
                // example "@TCP:\\PRN01\Q1" turns into "PRN01@Q1".
                dadosAdic.PrinterKey = printerKey.Replace("@TCP:", string.Empty).Replace(@"\\", string.Empty).Replace('\\', '@');
                if (_activeRegisterPrinter)
                {
                    // Registration happens only when the setting is on, and it receives the
                    // original PRINTER_ID, not the rewritten key stored in dadosAdic.
                    RegisterPrinterOS registerPrinter = new RegisterPrinterOS();
                    registerPrinter.RegisterOSPrinter(printerKey, _printUser, _printPass);
                }
            }
        }

        /// <summary>
        /// Builds "{prefix-}{part of COD_PFJ}{-sufix}_400". With prefix "P", sufix "S", length 4
        /// and COD_PFJ "ABC12345", SUBINICIOFIM=1 keeps the first characters ("P-ABC1-S_400").
        /// Otherwise it keeps the last ones ("P-2345-S_400"). A COD_PFJ no longer than the length
        /// is used whole. A null COD_PFJ throws on .Length.
        /// </summary>
        private string CreateJobKey(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            // SetAnyString also makes an empty COD_PFJ null, so an empty value throws on .Length
            // just as a missing one does.
            string jobKey = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.COD_PFJ);

            // The dash is added to the field itself, not to a local copy.
            if (!string.IsNullOrEmpty(_prefix))
                _prefix = string.Format("{0}-", _prefix);
            if (!string.IsNullOrEmpty(_sufix))
                _sufix = string.Format("-{0}", _sufix);

            // Leading-characters branch, taken when SUBINICIOFIM was configured as "1".
            if (_firstChars)
            {
                // Caps the length so Substring cannot run past a short COD_PFJ.
                _codPfjLength = _codPfjLength > jobKey.Length ? jobKey.Length : _codPfjLength;
                // After the cap the length is at most the COD_PFJ length, so this takes the first
                // _codPfjLength characters, or the whole value when it is shorter.
                jobKey = jobKey.Substring(0, _codPfjLength);
                // With an empty prefix and suffix no dashes are added, so the result is just the
                // kept characters plus "_400", for example "ABC1_400".
                jobKey = string.Format("{0}{1}{2}_400", _prefix, jobKey, _sufix);
                return jobKey;
            }

            // Trailing-characters branch. The full COD_PFJ length is needed to work out where the
            // kept part starts.
            int codPfjLenght = jobKey.Length;
            // The test is strictly less than, so a COD_PFJ exactly as long as the setting skips
            // the slice and is used whole at the end.
            if (_codPfjLength < codPfjLenght)
            {
                // subs is the start offset that keeps the rightmost _codPfjLength characters.
                int subs = codPfjLenght - _codPfjLength;
                // For "ABC12345" (8 characters) and a length of 4, subs is 8 - 4 = 4, and
                // Substring(4, 4) yields "2345".
                jobKey = jobKey.Substring(subs, _codPfjLength);
                jobKey = string.Format("{0}{1}{2}_400", _prefix, jobKey, _sufix);
                return jobKey;
            }

            // Reached when COD_PFJ is no longer than the setting; for example "AB12" with a length
            // of 6 is kept unchanged before the prefix, suffix and "_400" are added.
            jobKey = string.Format("{0}{1}{2}_400", _prefix, jobKey, _sufix);
            return jobKey;
        }

        /// <summary>
        /// Only the first non-empty NUM_PEDIDO among the items becomes xPed; the rest are ignored.
        /// </summary>
        private void FillNFeInfCompra(OBJ_NFE_INFO OBJ_NFE_INFO, NFeInfNFe400VO infNFe)
        {
            // compra is attached even when no item has an order number, in which case it carries a
            // null xPed.
            NFeCompra400VO compra = new NFeCompra400VO();
            // The item collection has to be non-null here, or the foreach throws before any order
            // number is read.
            foreach (var item in OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.OBJ_FM_NFE_DOCDTL_REC)
            {
                string xped = SetAnyString(item.NUM_PEDIDO);
                if (!string.IsNullOrEmpty(xped))
                {
                    // This is the same value as xped, read through SetAnyString a second time.
                    compra.xPed = SetAnyString(item.NUM_PEDIDO);
                    break;
                }
            }

            infNFe.compra = compra;
        }

        /// <summary>
        /// Exactly one detPag is produced, taken from a single payment detail record. The payment
        /// chain must be present, or the access throws.
        /// </summary>
        private void FillNFePagamento(OBJ_NFE_INFO OBJ_NFE_INFO, NFeInfNFe400VO infNFe)
        {
            // Builds a single payment detail and wraps it in the pag group; there is no loop over
            // several payments.
            NFePagamento400VO detPag = new NFePagamento400VO();
            // indPag comes from the header itself, while tPag and vPag come from the nested
            // payment detail record.
            detPag.indPag = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.IND_PGTO);
            // Every object in this chain has to be non-null; a missing NFE_DOCPAYMENT_REC, table
            // or detail record throws NullReferenceException.
            detPag.tPag = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_DOCPAYMENT_REC.NFE_DOCPAYMENT_DTL_TBL.OBJ_FM_NFE_DOCPAYMENT_DTL_REC.METODO_PAGAMENTO);
            // card may be null, in which case the payment detail carries no card data.
            detPag.card = FillCard(OBJ_NFE_INFO);

            string vPag = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_DOCPAYMENT_REC.NFE_DOCPAYMENT_DTL_TBL.OBJ_FM_NFE_DOCPAYMENT_DTL_REC.VALOR_PAGAMENTO);
            // vPag is omitted when it is empty rather than sent as zero.
            if (!string.IsNullOrEmpty(vPag))
                detPag.vPag = DecimalFormaterDelimiter(vPag, 2);

            // detPag is appended to a list that a new NFePag400VO must already provide, because
            // the list is not created here.
            NFePag400VO NFePag = new NFePag400VO();
            NFePag.detPag.Add(detPag);

            // The change amount is read from NFE_DOCPAYMENT_TBL, a different header member from
            // the NFE_DOCPAYMENT_REC used for the payment itself.
            string vTroco = null;
            // vTroco stays null, and so is omitted, when the header has no NFE_DOCPAYMENT_TBL.
            if (OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_DOCPAYMENT_TBL != null)
                vTroco = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_DOCPAYMENT_TBL.OBJ_FM_NFE_DOCPAYMENT_REC.VLR_TROCO);

            // vTroco is stored as read, without decimal formatting, unlike vPag, which goes
            // through DecimalFormaterDelimiter.
            NFePag.vTroco = vTroco;
            infNFe.pag = NFePag;
        }

        /// <summary>
        /// The card group exists only when TIPO_INTEGRACAO is present. Otherwise null is returned,
        /// so no card element is written.
        /// </summary>
        private NFeCard400VO FillCard(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            // The card object is created before the check and simply discarded when null is
            // returned.
            NFeCard400VO NFeCard = new NFeCard400VO();

            // The test is for null only. An empty TIPO_INTEGRACAO passes it, SetAnyString then
            // sets tpIntegra to null, and a card object is still returned.
            if (OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_DOCPAYMENT_REC.NFE_DOCPAYMENT_DTL_TBL.OBJ_FM_NFE_DOCPAYMENT_DTL_REC.TIPO_INTEGRACAO != null)
            {
                NFeCard.tpIntegra = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_DOCPAYMENT_REC.NFE_DOCPAYMENT_DTL_TBL.OBJ_FM_NFE_DOCPAYMENT_DTL_REC.TIPO_INTEGRACAO);
                // CNPJ_CREDENCIADORA is taken as read; it is not stripped of dashes or padded the
                // way the issuer, recipient and transporter CNPJs are.
                NFeCard.CNPJ = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_DOCPAYMENT_REC.NFE_DOCPAYMENT_DTL_TBL.OBJ_FM_NFE_DOCPAYMENT_DTL_REC.CNPJ_CREDENCIADORA);
                NFeCard.tBand = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_DOCPAYMENT_REC.NFE_DOCPAYMENT_DTL_TBL.OBJ_FM_NFE_DOCPAYMENT_DTL_REC.BANDEIRA_CARTAO);
                NFeCard.cAut = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_DOCPAYMENT_REC.NFE_DOCPAYMENT_DTL_TBL.OBJ_FM_NFE_DOCPAYMENT_DTL_REC.NUM_AUTORIZA_PAGTO);
                return NFeCard;
            }

            return null;
        }

        /// <summary>
        /// Builds the transport group and attaches it; the group itself is always present, and only
        /// its parts may be empty.
        /// </summary>
        private void FillNFeTransp(OBJ_NFE_INFO OBJ_NFE_INFO, NFeInfNFe400VO infNFe)
        {
            var transp = Transp(OBJ_NFE_INFO);
            infNFe.transp = transp;
        }

        /// <summary>
        /// Each sub-builder decides on its own whether its part appears, so one missing part does
        /// not drop the others.
        /// </summary>
        private NFeTransp400VO Transp(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            NFeTransp400VO transp = new NFeTransp400VO();

            // modFrete is copied without SetAnyString, so an empty IND_FRT stays an empty string
            // instead of becoming null.
            transp.modFrete = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.IND_FRT;
            // Null when the transporter record is flagged empty or has no usable CNPJ or CPF.
            transp.transporta = FillTranspTransporta(OBJ_NFE_INFO);
            FillPLACUFTransp(OBJ_NFE_INFO, transp);
            FillVolumeTransp(OBJ_NFE_INFO, transp);

            return transp;
        }

        /// <summary>
        /// Exactly one volume entry is always added, even when all three values are empty.
        /// </summary>
        private void FillVolumeTransp(OBJ_NFE_INFO OBJ_NFE_INFO, NFeTransp400VO transp)
        {
            //Volumes
            string qVol = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.QTD_VOL);
            // PESO_LIQ and PESO_BRT are held as text and formatted to 3 decimals only when
            // present.
            string pesoL = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.PESO_LIQ);
            string pesoB = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.PESO_BRT);

            // The volume object is created and added whatever gets filled into it.
            NFeVolume400VO volume = new NFeVolume400VO();

            // qVol is not numerically formatted; its text is passed through after the presence
            // check.
            if (!string.IsNullOrEmpty(qVol))
                volume.qVol = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.QTD_VOL);
            // Weights are formatted with 3 decimals and amounts with 2.
            if (!string.IsNullOrEmpty(pesoL))
                volume.pesoL = DecimalFormaterDelimiter(pesoL, 3);
            if (!string.IsNullOrEmpty(pesoB))
                volume.pesoB = DecimalFormaterDelimiter(pesoB, 3);



            // vol has to be an already initialized list on NFeTransp400VO, because Add is called
            // without creating it.
            transp.vol.Add(volume);
        }

        /// <summary>
        /// Fills the vehicle plate and state of the transport group from header fields, each one
        /// only when present.
        /// </summary>
        private void FillPLACUFTransp(OBJ_NFE_INFO OBJ_NFE_INFO, NFeTransp400VO transp)
        {
            string placa = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.PLACA_VEICULO);
            string uf = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.UF_VEICULO);

            // These flags record which of the two values was found, because the vehicle object is
            // attached only if at least one was.
            bool isPlaca = false;
            bool isUf = false;

            NFeVeicTransp400VO veicTransp = new NFeVeicTransp400VO();
            if (!string.IsNullOrEmpty(placa))
            {
                veicTransp.placa = placa;
                isPlaca = true;
            }

            if (!string.IsNullOrEmpty(uf))
            {
                veicTransp.UF = uf;
                isUf = true;
            }

            // veicTransp is attached only when the plate or the UF is present, so no empty vehicle
            // group is written.
            if (isUf | isPlaca)
                transp.veicTransp = veicTransp;
        }

        /// <summary>
        /// Returns null, which omits the transporter group, when the record is flagged empty or
        /// when neither a CNPJ nor a CPF is available.
        /// </summary>
        private NFeTransporta400VO FillTranspTransporta(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            // The object is built first and dropped whenever the method ends up returning null.
            NFeTransporta400VO NFeTransporta = new NFeTransporta400VO();
            bool cpfOrCnpj = false;

            // A record flagged IsTranspNull ends here, before any of its fields is read.
            if (OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_TRANSPORTER_REC != null && OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_TRANSPORTER_REC.IsTranspNull)
                return null;
            // When the transporter record is null, cpfOrCnpj stays false and null is returned
            // below.
            if (OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_TRANSPORTER_REC != null)
            {
                // Sets either CNPJ or CPF on the object and reports whether one of them was set.
                cpfOrCnpj = FillCNPJCPFTransportador(OBJ_NFE_INFO, ref NFeTransporta);
                // Name and address fields are read and set even though they are dropped if no CNPJ
                // or CPF turns up.
                NFeTransporta.xNome = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_TRANSPORTER_REC.RAZAO_SOCIAL);
                NFeTransporta.IE = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_TRANSPORTER_REC.INSCR_ESTADUAL);
                NFeTransporta.xEnder = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_TRANSPORTER_REC.ENDERECO);
                NFeTransporta.xMun = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_TRANSPORTER_REC.CIDADE);
                NFeTransporta.UF = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_TRANSPORTER_REC.ESTADO);
            }

            // A transporter with a name and an address but no CNPJ or CPF is discarded as a whole.
            if (!cpfOrCnpj) return null;

            return NFeTransporta;
        }

        /// <summary>
        /// The CNPJ comes from the transporter record, but the CPF fallback is read from the
        /// document header's own CPF field.
        /// </summary>
        private bool FillCNPJCPFTransportador(OBJ_NFE_INFO OBJ_NFE_INFO, ref NFeTransporta400VO transporta)
        {
            string cnpj = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_TRANSPORTER_REC.CNPJ;
            string cpf = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.CPF;

            // The CNPJ takes precedence and the CPF is used only when it is empty. Only dashes are
            // removed, so "123-4" becomes "1234" and is padded to "00000000001234"; dots or
            // slashes would stay in the text.
            if (!string.IsNullOrEmpty(cnpj))
            {
                // Dashes are removed before padding, so the CNPJ always has 14 digits.
                transporta.CNPJ = (cnpj).Replace("-", "").PadLeft(14, '0');
                return true;
            }

            if (!string.IsNullOrEmpty(cpf))
            {
                // The CPF is padded to 11 digits; for example "123-45" becomes "12345" and then
                // "00000012345".
                transporta.CPF = (cpf).Replace("-", "").PadLeft(11, '0');
                return true;
            }

            // Neither identifier was present, so the caller discards the transporter.
            return false;
        }

        /// <summary>
        /// Totals that the schema requires fall back to "0.00". The interstate-DIFAL totals and
        /// vTotTrib are left out when empty.
        /// </summary>
        private void FillNFeTotal(OBJ_NFE_INFO OBJ_NFE_INFO, NFeInfNFe400VO infNFe)
        {
            // Every total is read from the header record as text; none of them is summed from the
            // items.
            string vBC = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_BASE_ICMS;
            string vICMS = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_TOTAL_ICMS;
            // VLABATNT is the source of the total vICMSDeson.
            string vICMSDeson = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLABATNT;
            // These three interstate values have no zero fallback below, and each is written only
            // when present.
            string vFCPUFDest = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_ICMS_FCP_UF_DESTINO;
            string vICMSUFDest = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_ICMS_DIFAL_UF_DESTINO;
            string vICMSUFRemet = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_ICMS_DIFAL_UF_REMETENTE;
            string vFCP = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_TOT_FCP_ICMS;
            string vBCST = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_BASE_ICMS_ST;
            string vST = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_TOTAL_ICMS_ST;
            string vFCPST = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_TOT_FCP_ST;
            string vFCPSTRet = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_TOT_FCP_ST_RETIDO;
            string vProd = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_PRODUTO;
            string vFrete = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_FRETE;
            string vSeg = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_SEGURO;
            string vDesc = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_DESCONTO;
            string vII = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_TOTAL_II;
            string vIPI = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_TOTAL_IPI;
            string vIPIDevol = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.TOTAL_VLR_IPI_DEVOL;
            string vPIS = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_TOTAL_PIS;
            string vCOFINS = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_TOTAL_COFINS;
            string vOutro = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_OUTRAS;
            string vNF = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_TOT_NOTA;
            // vTotTrib has no fallback either and is set only when present.
            string vTotTrib = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_TOT_TRIB_APROX;

            // Each fallback is the text "0.00", which still passes through
            // DecimalFormaterDelimiter below, so a missing total comes out as the formatter's
            // rendering of zero.
            if (string.IsNullOrEmpty(vBC)) vBC = "0.00";
            if (string.IsNullOrEmpty(vICMS)) vICMS = "0.00";
            if (string.IsNullOrEmpty(vICMSDeson)) vICMSDeson = "0.00";
            if (string.IsNullOrEmpty(vFCP)) vFCP = "0.00";
            if (string.IsNullOrEmpty(vBCST)) vBCST = "0.00";
            if (string.IsNullOrEmpty(vST)) vST = "0.00";
            if (string.IsNullOrEmpty(vFCPST)) vFCPST = "0.00";
            if (string.IsNullOrEmpty(vFCPSTRet)) vFCPSTRet = "0.00";
            if (string.IsNullOrEmpty(vProd)) vProd = "0.00";
            if (string.IsNullOrEmpty(vFrete)) vFrete = "0.00";
            if (string.IsNullOrEmpty(vSeg)) vSeg = "0.00";
            if (string.IsNullOrEmpty(vDesc)) vDesc = "0.00";
            if (string.IsNullOrEmpty(vII)) vII = "0.00";
            if (string.IsNullOrEmpty(vIPI)) vIPI = "0.00";
            if (string.IsNullOrEmpty(vIPIDevol)) vIPIDevol = "0.00";
            if (string.IsNullOrEmpty(vPIS)) vPIS = "0.00";
            if (string.IsNullOrEmpty(vCOFINS)) vCOFINS = "0.00";
            if (string.IsNullOrEmpty(vOutro)) vOutro = "0.00";
            if (string.IsNullOrEmpty(vNF)) vNF = "0.00";

            // Only ICMSTot is set on NFeTotal in this method.
            NFeTotal400VO NFeTotal = new NFeTotal400VO();
            NFeICMSTotal400VO ICMSTotal = new NFeICMSTotal400VO();

            // All monetary totals in this group use 2 decimals.
            ICMSTotal.vBC = DecimalFormaterDelimiter(vBC, 2);
            ICMSTotal.vICMS = DecimalFormaterDelimiter(vICMS, 2);
            ICMSTotal.vICMSDeson = DecimalFormaterDelimiter(vICMSDeson, 2);
            // ICMSTot is attached before its remaining fields are set. That works only because the
            // same object keeps being filled in afterwards.
            NFeTotal.ICMSTot = ICMSTotal;

            if (!string.IsNullOrEmpty(vFCPUFDest))
                ICMSTotal.vFCPUFDest = DecimalFormaterDelimiter(vFCPUFDest, 2);
            if (!string.IsNullOrEmpty(vICMSUFDest))
                ICMSTotal.vICMSUFDest = DecimalFormaterDelimiter(vICMSUFDest, 2);
            if (!string.IsNullOrEmpty(vICMSUFRemet))
                ICMSTotal.vICMSUFRemet = DecimalFormaterDelimiter(vICMSUFRemet, 2);

            ICMSTotal.vFCP = DecimalFormaterDelimiter(vFCP, 2);
            ICMSTotal.vBCST = DecimalFormaterDelimiter(vBCST, 2);
            ICMSTotal.vST = DecimalFormaterDelimiter(vST, 2);
            ICMSTotal.vFCPST = DecimalFormaterDelimiter(vFCPST, 2);
            ICMSTotal.vFCPSTRet = DecimalFormaterDelimiter(vFCPSTRet, 2);
            ICMSTotal.vProd = DecimalFormaterDelimiter(vProd, 2);
            ICMSTotal.vFrete = DecimalFormaterDelimiter(vFrete, 2);
            ICMSTotal.vSeg = DecimalFormaterDelimiter(vSeg, 2);
            ICMSTotal.vDesc = DecimalFormaterDelimiter(vDesc, 2);
            ICMSTotal.vII = DecimalFormaterDelimiter(vII, 2);
            ICMSTotal.vIPI = DecimalFormaterDelimiter(vIPI, 2);
            ICMSTotal.vIPIDevol = DecimalFormaterDelimiter(vIPIDevol, 2);
            ICMSTotal.vPIS = DecimalFormaterDelimiter(vPIS, 2);
            ICMSTotal.vCOFINS = DecimalFormaterDelimiter(vCOFINS, 2);
            ICMSTotal.vOutro = DecimalFormaterDelimiter(vOutro, 2);
            // vNF also defaults to zero when the header omits VLR_TOT_NOTA.
            ICMSTotal.vNF = DecimalFormaterDelimiter(vNF, 2);

            if (!string.IsNullOrEmpty(vTotTrib))
                ICMSTotal.vTotTrib = DecimalFormaterDelimiter(vTotTrib, 2);

            infNFe.total = NFeTotal;
        }

        /// <summary>
        /// nItem numbers the items 1, 2, 3... in their input order.
        /// </summary>
        private void FillNFeDet(OBJ_NFE_INFO OBJ_NFE_INFO, NFeInfNFe400VO infNFe)
        {
            // x is the item sequence number: it starts at 1 and increases once per item, after the
            // item is built.
            int x = 1;
            // Items are processed in the order of the deserialized collection, and that order sets
            // nItem.
            foreach (var item in OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.OBJ_FM_NFE_DOCDTL_REC)
            {
                NFeDet400VO NFeDet = new NFeDet400VO();
                // NFeImposto is never used; FillImpostoDet builds the object that is actually
                // assigned.
                NFeImposto400VO NFeImposto = new NFeImposto400VO();

                // The tax builders run before the product builder, and none of them reads anything
                // the product builder sets.
                NFeDet.imposto = FillImpostoDet(OBJ_NFE_INFO, item);
                // impostoDevol is null unless both return fields are present on the item.
                NFeDet.impostoDevol = CreateImpostoDevol(item);
                NFeDet.prod = CreateNFeProcut(OBJ_NFE_INFO, item);
                NFeDet.nItem = x.ToString();
                // infAdProd is copied as read, without SetAnyString, so an empty value stays an
                // empty string rather than null.
                NFeDet.infAdProd = item.INF_AD_PROD;

                x++;
                // Each item is appended to det, which has to exist already on infNFe.
                infNFe.det.Add(NFeDet);
            }
        }

        /// <summary>
        /// Gathers the tax groups of one item. Any of the builders may return null, which leaves
        /// that group unset for the item.
        /// </summary>
        private NFeImposto400VO FillImpostoDet(OBJ_NFE_INFO OBJ_NFE_INFO, OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC)
        {
            NFeImposto400VO imposto = new NFeImposto400VO();

            // vTotTrib is formatted to 2 decimals only when the item has VLR_TRIB_APROX.
            if (!string.IsNullOrEmpty(OBJ_FM_NFE_DOCDTL_REC.VLR_TRIB_APROX))
                imposto.vTotTrib = DecimalFormaterDelimiter(OBJ_FM_NFE_DOCDTL_REC.VLR_TRIB_APROX, 2);

            // ICMS is null when COD_SIT_TRIB_EST is empty or when the builder chosen for it
            // returns null.
            imposto.ICMS = CreateICMS(OBJ_FM_NFE_DOCDTL_REC);
            imposto.IPI = CreateIPI(OBJ_FM_NFE_DOCDTL_REC);
            // II and ISSQN also take the whole record, because some of their values come from the
            // header.
            imposto.II = CreateII(OBJ_NFE_INFO, OBJ_FM_NFE_DOCDTL_REC);
            imposto.ISSQN = CreateISSQN(OBJ_NFE_INFO, OBJ_FM_NFE_DOCDTL_REC);
            imposto.PIS = CreatePIS(OBJ_FM_NFE_DOCDTL_REC);
            // COFINS is null when its CST is empty.
            imposto.COFINS = CreateCONFINS(OBJ_FM_NFE_DOCDTL_REC);
            // ICMSUFDest is null unless the interstate rate is present and non-zero.
            imposto.ICMSUFDest = CreateICMSUFDest(OBJ_FM_NFE_DOCDTL_REC);

            return imposto;
        }

        /// <summary>
        /// impostoDevol is produced only when both PERC_DEVOL and VLR_IPI_DEVOL are present;
        /// otherwise the group is omitted.
        /// </summary>
        private NFeImpostoDevol400VO CreateImpostoDevol(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC)
        {
            // Both objects are created before the checks and are dropped when null is returned.
            NFeImpostoDevol400VO impostoDevol = new NFeImpostoDevol400VO();
            string pDevol = OBJ_FM_NFE_DOCDTL_REC.PERC_DEVOL;
            string vlr_ipi_devol = OBJ_FM_NFE_DOCDTL_REC.VLR_IPI_DEVOL;

            NFeImpostoDevolIPI400VO ipiDevVo = new NFeImpostoDevolIPI400VO();

            if (!string.IsNullOrEmpty(pDevol))
            {
                if (!string.IsNullOrEmpty(vlr_ipi_devol))
                {
                    // The percentage and the IPI amount both use 2 decimals.
                    impostoDevol.pDevol = DecimalFormaterDelimiter(pDevol, 2);
                    // The IPI object is attached before its value is set; since it is the same
                    // object, the value still ends up in the result.
                    impostoDevol.IPI = ipiDevVo;
                    ipiDevVo.vIPIDevol = DecimalFormaterDelimiter(vlr_ipi_devol, 2);
                    return impostoDevol;
                }
                // A return percentage without an IPI amount also gives null, so the group needs
                // both.
                return null;
            }
            return null;
        }

        /// <summary>
        /// The whole ICMSUFDest group depends on pICMSInter. If it is empty or formats to exactly
        /// "0.00", the group is omitted. The comparison relies on the formatter returning the
        /// 2-decimal text "0.00" for zero.
        /// </summary>
        private ICMSUFDest400VO CreateICMSUFDest(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC)
        {
            // All values are read up front; whether the group appears is decided by pICMSInter
            // alone.
            string vBCUFDest = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_ICMS_DIFAL;
            string vBCFCPUFDest = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_ICMS_FCP_UF_DESTINO;
            string pFCPUFDest = OBJ_FM_NFE_DOCDTL_REC.PERC_ICMS_FCP_UF_DESTINO;
            string pICMSUFDest = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_ICMS_UF_DESTINO;
            string pICMSInter = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_ICMS_DIFAL_INTER;
            string pICMSInterPart = OBJ_FM_NFE_DOCDTL_REC.PERC_ICMS_DIFAL_UF_DESTINO;
            string vFCPUFDest = OBJ_FM_NFE_DOCDTL_REC.VLR_ICMS_FCP_UF_DESTINO;
            string vICMSUFDest = OBJ_FM_NFE_DOCDTL_REC.VLR_ICMS_DIFAL_UF_DESTINO;
            string vICMSUFRemet = OBJ_FM_NFE_DOCDTL_REC.VLR_ICMS_DIFAL_UF_REMETENTE;

            ICMSUFDest400VO NFeICMSDest = new ICMSUFDest400VO();

            // These fallbacks are computed even when the group is dropped later; they matter only
            // when it is kept.
            if (string.IsNullOrEmpty(vBCUFDest)) vBCUFDest = "0.00";
            if (string.IsNullOrEmpty(pFCPUFDest)) pFCPUFDest = "0.00";
            if (string.IsNullOrEmpty(pICMSUFDest)) pICMSUFDest = "0.00";
            if (string.IsNullOrEmpty(pICMSInterPart)) pICMSInterPart = "0.00";
            if (string.IsNullOrEmpty(vFCPUFDest)) vFCPUFDest = "0.00";
            if (string.IsNullOrEmpty(vICMSUFDest)) vICMSUFDest = "0.00";
            if (string.IsNullOrEmpty(vICMSUFRemet)) vICMSUFRemet = "0.00";

            // Example: an input of "4" is formatted, compared with "0.00" and, being different, is
            // written as pICMSInter in the output.
            if (!string.IsNullOrEmpty(pICMSInter))
            {
                pICMSInter = DecimalFormaterDelimiter(pICMSInter, 2);
                if (pICMSInter != "0.00")
                {
                    NFeICMSDest.vBCUFDest = DecimalFormaterDelimiter(vBCUFDest, 2);
                    // vBCFCPUFDest has no "0.00" fallback, so it may stay null while the other
                    // fields default.
                    NFeICMSDest.vBCFCPUFDest = DecimalFormaterDelimiter(vBCFCPUFDest, 2);
                    // The three percentages use 4 decimals and the values 2.
                    NFeICMSDest.pFCPUFDest = DecimalFormaterDelimiter(pFCPUFDest, 4);
                    NFeICMSDest.pICMSUFDest = DecimalFormaterDelimiter(pICMSUFDest, 4);
                    NFeICMSDest.pICMSInter = pICMSInter;
                    NFeICMSDest.pICMSInterPart = DecimalFormaterDelimiter(pICMSInterPart, 4);
                    NFeICMSDest.vFCPUFDest = DecimalFormaterDelimiter(vFCPUFDest, 2);
                    NFeICMSDest.vICMSUFDest = DecimalFormaterDelimiter(vICMSUFDest, 2);
                    NFeICMSDest.vICMSUFRemet = DecimalFormaterDelimiter(vICMSUFRemet, 2);
                }
                else
                    return null;
            }
            else
                return null;

            return NFeICMSDest;
        }

        /// <summary>
        /// int.Parse throws on a CST that is not numeric. Any numeric CST not listed below,
        /// including 05, falls to COFINSOutr.
        /// </summary>
        private NFeCofins400VO CreateCONFINS(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC)
        {
            // The CST is used as read, without the right padding that CreatePIS and CreateIPI
            // apply, so "1" parses to 1, selects COFINSAliq and is written as "1".
            string CST = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.CST_COFINS);
            NFeCofins400VO Cofins = new NFeCofins400VO();

            // An empty CST leaves the item without any COFINS group.
            if (!string.IsNullOrEmpty(CST))
            {
                string vBC = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_COFINS;
                string pCOFINS = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_COFINS;
                string vCOFINS = OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_COFINS;
                string qBCProd = OBJ_FM_NFE_DOCDTL_REC.QUANT_BC_COFINS;
                string vAliqProd = OBJ_FM_NFE_DOCDTL_REC.ALIQ_COFINS;

                // The switch is on the number, so "01" and "1" reach the same case, while the CST
                // text written keeps the input's form.
                switch (int.Parse(CST))
                {
                    //COFINSAliq é usado quando há Base de calculo e aliquota. 
                    case 01:
                    case 02:
                        // Base, rate and value are formatted without presence checks, so empty
                        // ones become null.
                        Cofins.COFINSAliq = CreateCOFINSAliq(CST, vBC, pCOFINS, vCOFINS);
                        break;

                    //COFINSQtde é usado quando há quantidade e reais (R$) por KG.
                    case 03:
                        // Quantity and per-unit value form of COFINS.
                        Cofins.COFINSQtde = CreateCOFINSQtde(CST, vCOFINS, qBCProd, vAliqProd);
                        break;

                    //COFINSNT é usado quando a CST vai de 04 a 09.
                    case 04:
                    case 06:
                    case 07:
                    case 08:
                    case 09:
                        // Only the CST is written for these codes.
                        Cofins.COFINSNT = CreateCOFINSNT(CST);
                        break;

                    //COFINSOutr é usado quando se informa a COFINS Outros(49,50,51,52,60,70,99).
                    default:
                        // COFINSOutr can be null here, which leaves Cofins without any subgroup.
                        Cofins.COFINSOutr = CreateCOFINSOutr(CST, vBC, pCOFINS, vCOFINS, qBCProd, vAliqProd);
                        break;
                }

                // Cofins is returned even when the subgroup set in the switch is null.
                return Cofins;
            }
            else
                return null;
        }

        /// <summary>
        /// Either the base-and-rate pair or the quantity-and-unit-value pair is enough. If neither
        /// is complete, null is returned, which leaves Cofins with no subgroup.
        /// </summary>
        private NFeCofinsOutr400VO CreateCOFINSOutr(string CST, string vBC, string pCOFINS, string vCOFINS, string qBCProd, string vAliqProd)
        {
            // Created up front and discarded when neither pair of values is complete.
            NFeCofinsOutr400VO COFINSOutr = new NFeCofinsOutr400VO();

            COFINSOutr.CST = CST;

            bool aliqIfIdAliq = false;
            bool ifMinimumInformed = false;

            // Base-and-rate pair: both have to be non-empty for this block to run.
            if (!string.IsNullOrEmpty(vBC) && !string.IsNullOrEmpty(pCOFINS))
            {
                COFINSOutr.vBC = DecimalFormaterDelimiter(vBC, 2);
                COFINSOutr.pCOFINS = DecimalFormaterDelimiter(pCOFINS, 4);
                // vCOFINS is formatted here and again in the next block when both pairs are
                // present; the second write produces the same text.
                COFINSOutr.vCOFINS = DecimalFormaterDelimiter(vCOFINS, 2);
                ifMinimumInformed = true;
            }

            // Quantity pair: both have to be non-empty. When both pairs are present, all four
            // fields are written together with vCOFINS.
            if (!string.IsNullOrEmpty(qBCProd) && !string.IsNullOrEmpty(vAliqProd))
            {
                COFINSOutr.qBCProd = DecimalFormaterDelimiter(qBCProd, 4);
                COFINSOutr.vAliqProd = DecimalFormaterDelimiter(vAliqProd, 4);
                COFINSOutr.vCOFINS = DecimalFormaterDelimiter(vCOFINS, 2);
                aliqIfIdAliq = true;
            }

            // The single '|' evaluates both flags; since neither has side effects, the result
            // equals that of '||'.
            if (aliqIfIdAliq | ifMinimumInformed)
            {
                return COFINSOutr;
            }

            return null;
        }

        /// <summary>
        /// Carries only the CST, with no values.
        /// </summary>
        private NFeCofinsNT400VO CreateCOFINSNT(string CST)
        {
            NFeCofinsNT400VO COFINSNT = new NFeCofinsNT400VO();
            COFINSNT.CST = CST;

            return COFINSNT;
        }

        /// <summary>
        /// No presence checks here: empty inputs give null fields through DecimalFormaterDelimiter.
        /// </summary>
        private NFeCofinsQtde400VO CreateCOFINSQtde(string CST, string vCOFINS, string qBCProd, string vAliqProd)
        {
            NFeCofinsQtde400VO COFINSQtde = new NFeCofinsQtde400VO();

            COFINSQtde.CST = CST;
            // Quantity and per-unit value use 4 decimals and the amount 2.
            COFINSQtde.qBCProd = DecimalFormaterDelimiter(qBCProd, 4);
            COFINSQtde.vAliqProd = DecimalFormaterDelimiter(vAliqProd, 4);
            COFINSQtde.vCOFINS = DecimalFormaterDelimiter(vCOFINS, 2);

            return COFINSQtde;
        }

        /// <summary>
        /// Used for CST 01 and 02; its values are formatted without presence checks.
        /// </summary>
        private NFeCofinsAliq400VO CreateCOFINSAliq(string CST, string vBC, string pCOFINS, string vCOFINS)
        {
            NFeCofinsAliq400VO COFINSAliq = new NFeCofinsAliq400VO();

            COFINSAliq.CST = CST;
            COFINSAliq.vBC = DecimalFormaterDelimiter(vBC, 2);
            // The rate here uses 2 decimals, while COFINSOutr uses 4.
            COFINSAliq.pCOFINS = DecimalFormaterDelimiter(pCOFINS, 2);
            COFINSAliq.vCOFINS = DecimalFormaterDelimiter(vCOFINS, 2);

            return COFINSAliq;
        }

        /// <summary>
        /// Chooses the PIS subgroup by CST, or returns null when the CST is empty or lands on a
        /// code that produces no group.
        /// </summary>
        private NFePis400VO CreatePIS(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC)
        {
            string CST = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.CST_PIS);

            if (!string.IsNullOrEmpty(CST))
            {
                // These values are read only once a CST is known to be present.
                string vBC = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_PIS;
                string pPIS = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_PIS;
                string vPIS = OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_PIS;
                //Informar a quantidade vendida (em Kg ou Litro)
                string qBCProd = OBJ_FM_NFE_DOCDTL_REC.QUANT_BC_PIS;
                //Informar o valor da Alíquota BC PIS por: R$ (reais) do Kg ou R$ (reais) do Litro
                string vAliqProd = OBJ_FM_NFE_DOCDTL_REC.ALIQ_PIS;

                // The CST is padded on the right, not the left. "5" becomes "50" and goes to
                // PISOutr, "1" becomes "10" and returns null, and "01" is left unchanged.
                CST = CST.PadRight(2, '0');

                // PIS is created after the CST check, so an empty CST allocates nothing.
                NFePis400VO PIS = new NFePis400VO();
                // int.Parse throws for a CST that is not numeric, which stops the whole document.
                switch (int.Parse(CST))
                {
                    //PISAliq usado quando há o CST 1 e 2
                    case 01:
                    case 02:
                        // FillPisAliq sets PIS.PISAliq itself instead of returning the group.
                        FillPisAliq(CST, vBC, pPIS, vPIS, PIS);
                        break;

                        //PISQtde usado quando há o CST 3
                    case 03:
                        // In PISQtde each field is written only when present.
                        PIS.PISQtde = FillPISQtde(CST, vPIS, qBCProd, vAliqProd);
                        break;

                        //PISNT usado quando há o CST 4, 6, 7, 8, 9
                    case 04:
                    case 06:
                    case 07:
                    case 08:
                    case 09:
                        // Only the CST is written.
                        PIS.PISNT = FillPISNT(CST);
                        break;

                        //PISOutr usado quando há o CST 49, 50, 51, 52, 60, 70, 99
                    case 05:
                    case 10:
                        // The two codes that return null here are 5, reached only from the text
                        // "05", and 10, reached from "10" or from "1" after padding.
                        return null;

                    // Values below 10 that reach default, such as 00, produce no PIS group.
                    default:
                        // Codes above 10 go to PISOutr; for example "49" parses to 49 and produces
                        // PISOutr with CST "49". Codes below 10 that reach here return null.
                        if (int.Parse(CST) > 10)
                            PIS.PISOutr = FillPISOutr(CST, vBC, pPIS, vPIS, qBCProd, vAliqProd);
                        else
                            return null;
                        break;
                }

                return PIS;
            }
            else
                return null;
        }

        /// <summary>
        /// Picks either the quantity form or the base-and-rate form, never both in one group.
        /// </summary>
        private NFePisOutr400VO FillPISOutr(string CST, string vBC, string pPIS, string vPIS, string qBCProd, string vAliqProd)
        {
            NFePisOutr400VO PISOutr = new NFePisOutr400VO();
            PISOutr.CST = CST;
            // The quantity form is used when either the base or the rate is missing, even if
            // qBCProd is also empty.
            if (string.IsNullOrEmpty(vBC) || string.IsNullOrEmpty(pPIS))
            {
                PISOutr.qBCProd = DecimalFormaterRetail(qBCProd).ToString();
                PISOutr.vAliqProd = DecimalFormaterRetail(vAliqProd).ToString();
                PISOutr.vPIS = DecimalFormaterDelimiter(vPIS, 2);
            }
            else
            {
                // Both base and rate are present in this branch, and the rate uses 2 decimals
                // here.
                PISOutr.vBC = DecimalFormaterDelimiter(vBC, 2);
                PISOutr.pPIS = DecimalFormaterDelimiter(pPIS, 2);
                PISOutr.vPIS = DecimalFormaterDelimiter(vPIS, 2);
            }

            return PISOutr;
        }

        /// <summary>
        /// Carries only the CST, with no values.
        /// </summary>
        private NFePisNT400VO FillPISNT(string CST)
        {
            NFePisNT400VO PISNT = new NFePisNT400VO();
            PISNT.CST = CST;
            return PISNT;
        }

        /// <summary>
        /// Each field is written only when present, so an item with CST 03 and no values gives a
        /// group that holds just the CST.
        /// </summary>
        private NFePisQtde400VO FillPISQtde(string CST, string vPIS, string qBCProd, string vAliqProd)
        {
            NFePisQtde400VO PISQtde = new NFePisQtde400VO();
            PISQtde.CST = CST;
            if (!string.IsNullOrEmpty(qBCProd))
                PISQtde.qBCProd = DecimalFormaterRetail(qBCProd).ToString();
            if (!string.IsNullOrEmpty(vAliqProd))
                PISQtde.vAliqProd = DecimalFormaterRetail(vAliqProd).ToString();
            if (!string.IsNullOrEmpty(vPIS))
                PISQtde.vPIS = DecimalFormaterDelimiter(vPIS, 2);
            return PISQtde;
        }

        /// <summary>
        /// Writes into the PIS object passed in; the values are formatted without presence checks.
        /// </summary>
        private void FillPisAliq(string CST, string vBC, string pPIS, string vPIS, NFePis400VO PIS)
        {
            //PISAliq
            NFePisAliq400VO PISAliq = new NFePisAliq400VO();
            PISAliq.CST = CST;
            PISAliq.vBC = DecimalFormaterDelimiter(vBC, 2);
            PISAliq.pPIS = DecimalFormaterDelimiter(pPIS, 2);
            PISAliq.vPIS = DecimalFormaterDelimiter(vPIS, 2);
            PIS.PISAliq = PISAliq;
        }

        /// <summary>
        /// Parses with the invariant culture, so '.' is the decimal separator. Zero returns the
        /// string "0.00". Any other value goes back through text to a decimal, which drops trailing
        /// zeros: "1.5000" becomes 1.5 and prints as "1.5". The decimal is printed with the current
        /// culture when the caller calls ToString.
        /// </summary>
        private object DecimalFormaterRetail(string qBCProd)
        {
            var num = Convert.ToDouble(qBCProd, System.Globalization.CultureInfo.InvariantCulture);
            if (num == 0)
                return "0.00";
            else
                return Decimal.Parse(num.ToString());
        }

        /// <summary>
        /// The item's VLR_BASE_ISS only switches the group on; every value written into it is taken
        /// from the header.
        /// </summary>
        private NFeISSQN400VO CreateISSQN(OBJ_NFE_INFO OBJ_NFE_INFO, OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC)
        {
            string VLR_BASE_ISS = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_ISS;

            NFeISSQN400VO ISSQN = new NFeISSQN400VO();

            // VLR_BASE_ISS must parse as a number. The item
            // only decides whether ISSQN appears; the values themselves come from the header.
            if (!string.IsNullOrEmpty(VLR_BASE_ISS) && decimal.Parse(VLR_BASE_ISS) > 0)
            {
                // Header values are copied as text, without decimal formatting.
                ISSQN.vBC = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_BASE_ISS);
                ISSQN.vAliq = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_ALIQ_ISS);
                ISSQN.vISSQN = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.VLR_TOTAL_ISS);
                ISSQN.cMunFG = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.COD_MUN);
                ISSQN.cListServ = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.COD_LST);
                return ISSQN;
            }
            else
                return null;
        }

        /// <summary>
        /// The item's VBC also feeds vBC in CreateIPITRIP, so the same base appears in both groups.
        /// </summary>
        private NFeII400VO CreateII(OBJ_NFE_INFO OBJ_NFE_INFO, OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC)
        {
            string vBC = OBJ_FM_NFE_DOCDTL_REC.VBC;
            string vDespAdu = OBJ_FM_NFE_DOCDTL_REC.VL_DESP_ADU;

            NFeII400VO NFeII = new NFeII400VO();

            // The II group needs both the base and the customs expenses. If either is missing, the
            // group is omitted.
            if (!string.IsNullOrEmpty(vBC) && !string.IsNullOrEmpty(vDespAdu))
            {
                // vII and vIOF are formatted without presence checks and are null when empty.
                NFeII.vBC = DecimalFormaterDelimiter(vBC, 2);
                NFeII.vDespAdu = DecimalFormaterDelimiter(vDespAdu, 2);
                NFeII.vII = DecimalFormaterDelimiter(OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_II, 2);
                NFeII.vIOF = DecimalFormaterDelimiter(OBJ_FM_NFE_DOCDTL_REC.VL_IOF, 2);
                return NFeII;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns null when the item has no CST; otherwise exactly one of IPINT or IPITrib is set.
        /// </summary>
        private NFeIPI400VO CreateIPI(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC)
        {
            NFeIPI400VO IPI = new NFeIPI400VO();

            // IPI reads the item's generic CST field, unlike PIS and COFINS, which have their own.
            string CST = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.CST);
            string cEnq = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.CENQ);


            if (!string.IsNullOrEmpty(CST))
            {

                // The CST is padded on the right, so "5" becomes "50", which is not in the IPINT
                // list and goes to IPITrib.
                CST = CST.PadRight(2, '0');
                // cEnq is written whether or not it is present, and SetAnyString may have made it
                // null. A CST of "1" pads to "10", which is not in the list below and so produces
                // IPITrib.
                IPI.cEnq = cEnq;
                // These CSTs produce IPINT (CST only). Every other CST produces IPITrib with
                // values.
                if (
                        CST == "01" ||
                        CST == "02" ||
                        CST == "03" ||
                        CST == "04" ||
                        CST == "05" ||
                        CST == "51" ||
                        CST == "52" ||
                        CST == "53" ||
                        CST == "54" ||
                        CST == "55" ||
                        false)
                    IPI.IPINT = CreateIPINT(CST);
                else
                    IPI.IPITrib = CreateIPITRIP(OBJ_FM_NFE_DOCDTL_REC, CST);

                return IPI;
            }
            else return null;
        }

        /// <summary>
        /// Carries only the CST, with no values.
        /// </summary>
        private NFeIPINT400VO CreateIPINT(string CST)
        {
            NFeIPINT400VO IPINT = new NFeIPINT400VO();
            IPINT.CST = CST;
            return IPINT;
        }

        /// <summary>
        /// Base, rate, value, quantity and unit value come from the item's own IPI fields; VBC is
        /// the one shared with CreateII.
        /// </summary>
        private NFeIPITrib400VO CreateIPITRIP(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC, string CST)
        {
            NFeIPITrib400VO IPITrib = new NFeIPITrib400VO();

            string vBC = OBJ_FM_NFE_DOCDTL_REC.VBC;
            string pIPI = OBJ_FM_NFE_DOCDTL_REC.PIPI;
            string vIPI = OBJ_FM_NFE_DOCDTL_REC.VIPI;
            string qUnid = OBJ_FM_NFE_DOCDTL_REC.QUNID;
            string vUnid = OBJ_FM_NFE_DOCDTL_REC.VUNID;

            // With no base or no rate, the quantity form (qUnid/vUnid) is used instead of the base
            // form.
            if (string.IsNullOrEmpty(vBC) || (string.IsNullOrEmpty(pIPI)))
            {
                IPITrib.CST = CST;
                if (!string.IsNullOrEmpty(qUnid))
                    IPITrib.qUnid = DecimalFormaterDelimiter(qUnid, 4);
                if (!string.IsNullOrEmpty(vUnid))
                    IPITrib.vUnid = DecimalFormaterDelimiter(vUnid, 4);
                // vIPI is formatted in both branches and is null when it is missing.
                IPITrib.vIPI = DecimalFormaterDelimiter(vIPI, 2);
            }
            else
            {
                IPITrib.CST = CST;
                // In this branch both vBC and pIPI are non-empty, so both of these checks pass.
                if (!string.IsNullOrEmpty(vBC))
                    IPITrib.vBC = DecimalFormaterDelimiter(vBC, 2);
                if (!string.IsNullOrEmpty(pIPI))
                    IPITrib.pIPI = DecimalFormaterDelimiter(pIPI, 4);
                IPITrib.vIPI = DecimalFormaterDelimiter(vIPI, 2);
            }

            return IPITrib;
        }

        #region ICMS

        /// <summary>
        /// The builder is chosen from COD_SIT_TRIB_EST. 2-digit codes are CST, and 3-digit codes
        /// are the CSOSN cases in the second half of the switch. An unlisted code returns an
        /// NFeICMS with no subgroup set. A null from any builder returns null, which omits the ICMS
        /// group entirely.
        /// </summary>
        private NFeICMS400VO CreateICMS(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC)
        {
            // The raw code is matched as exact text, so values such as "0" or " 00" match no case.
            string CampoCST = OBJ_FM_NFE_DOCDTL_REC.COD_SIT_TRIB_EST;
            // Returned without any subgroup when the code matches no case.
            NFeICMS400VO NFeICMS = new NFeICMS400VO();

            if (!string.IsNullOrEmpty(CampoCST))
            {
                switch (CampoCST)
                {
                    case "00":
                        // Every case follows one pattern: call the builder, store its result, and
                        // return null for the whole ICMS group when the builder returned null.
                        NFeICMS.ICMS00 = CreateICMS00(OBJ_FM_NFE_DOCDTL_REC, CampoCST);
                        if (NFeICMS.ICMS00 == null)
                            return null;
                        break;

                    case "10":
                        NFeICMS.ICMS10 = CreateICMS10(OBJ_FM_NFE_DOCDTL_REC, CampoCST);
                        if (NFeICMS.ICMS10 == null)
                            return null;
                        break;

                    case "20":
                        NFeICMS.ICMS20 = CreateICMS20(OBJ_FM_NFE_DOCDTL_REC, CampoCST);
                        if (NFeICMS.ICMS20 == null)
                            return null;
                        break;

                    case "30":
                        NFeICMS.ICMS30 = CreateICMS30(OBJ_FM_NFE_DOCDTL_REC, CampoCST);
                        if (NFeICMS.ICMS30 == null)
                            return null;
                        break;

                    // Three codes share the ICMS40 property, and the group carries whichever of
                    // them was received.
                    case "40":
                    case "41":
                    case "50":
                        NFeICMS.ICMS40 = CreateICMS40to50(OBJ_FM_NFE_DOCDTL_REC, CampoCST);
                        if (NFeICMS.ICMS40 == null)
                            return null;
                        break;

                    case "51":
                        NFeICMS.ICMS51 = CreateICMS51(OBJ_FM_NFE_DOCDTL_REC, CampoCST);
                        if (NFeICMS.ICMS51 == null)
                            return null;
                        break;

                    case "60":
                        NFeICMS.ICMS60 = CreateICMS60(OBJ_FM_NFE_DOCDTL_REC, CampoCST);
                        if (NFeICMS.ICMS60 == null)
                            return null;
                        break;

                    case "70":
                        NFeICMS.ICMS70 = CreateICMS70(OBJ_FM_NFE_DOCDTL_REC, CampoCST);
                        if (NFeICMS.ICMS70 == null)
                            return null;
                        break;

                    case "90":
                        NFeICMS.ICMS90 = CreateICMS90(OBJ_FM_NFE_DOCDTL_REC, CampoCST);
                        if (NFeICMS.ICMS90 == null)
                            return null;
                        break;

                    // For these cases the code arrives in the same CampoCST parameter and is
                    // written as CSOSN.
                    case "101":
                        NFeICMS.ICMSSN101 = CreateICMSSN101(OBJ_FM_NFE_DOCDTL_REC, CampoCST);
                        if (NFeICMS.ICMSSN101 == null)
                            return null;
                        break;

                    case "102":
                        NFeICMS.ICMSSN102 = CreateICMSSN102(OBJ_FM_NFE_DOCDTL_REC, CampoCST);
                        if (NFeICMS.ICMSSN102 == null)
                            return null;
                        break;

                    case "201":
                        NFeICMS.ICMSSN201 = CreateICMSSN201(OBJ_FM_NFE_DOCDTL_REC, CampoCST);
                        if (NFeICMS.ICMSSN201 == null)
                            return null;
                        break;

                    case "202":
                        NFeICMS.ICMSSN202 = CreateICMSSN202(OBJ_FM_NFE_DOCDTL_REC, CampoCST);
                        if (NFeICMS.ICMSSN202 == null)
                            return null;
                        break;

                    // CSOSN 500 has its own builder, which reads different source fields from CST
                    // 60.
                    case "500":
                        NFeICMS.ICMSSN500 = CreateICMSSN500(OBJ_FM_NFE_DOCDTL_REC, CampoCST);
                        if (NFeICMS.ICMSSN500 == null)
                            return null;
                        break;

                    case "900":
                        NFeICMS.ICMSSN900 = CreateICMSSN900(OBJ_FM_NFE_DOCDTL_REC, CampoCST);
                        if (NFeICMS.ICMSSN900 == null)
                            return null;
                        break;

                }

                return NFeICMS;
            }
            else
            {
                // No code means no ICMS group for the item.
                return null;
            }
        }

        /// <summary>
        /// Every field except pFCP and vFCP is written whenever the origin is present, and missing
        /// values become null.
        /// </summary>
        private NFeICMS00400VO CreateICMS00(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC, string CampoCST)
        {
            NFeICMS00400VO ICMS00 = new NFeICMS00400VO();
            // TP_ORIGEM_ITEM (the orig field) gates every builder below. Without it there is no
            // group, except where desoneration data still allows one.
            string CampoCsosn = OBJ_FM_NFE_DOCDTL_REC.TP_ORIGEM_ITEM;

            if (!string.IsNullOrEmpty(CampoCsosn))
            {
                // modBC goes through SetAnyString, so an empty one is null here rather than "".
                string modBC = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.MOD_BC_ICMS);
                string vBC = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_ICMS;
                string pICMS = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_ICMS;
                string vICMS = OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_ICMS;
                string pFCP = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_FCP_ICMS);
                string vFCP = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.VLR_FCP_ICMS);

                ICMS00.orig = CampoCsosn;
                ICMS00.CST = CampoCST;
                ICMS00.modBC = modBC;
                // Formatted without presence checks, so each is null when the item omits it.
                ICMS00.vBC = DecimalFormaterDelimiter(vBC, 2);
                ICMS00.pICMS = DecimalFormaterDelimiter(pICMS, 2);
                ICMS00.vICMS = DecimalFormaterDelimiter(vICMS, 2);
                // pFCP uses 2 decimals here, while CreateICMS10 uses 4 for the same field.
                if (!string.IsNullOrEmpty(pFCP))
                    ICMS00.pFCP = DecimalFormaterDelimiter(pFCP, 2);
                if (!string.IsNullOrEmpty(vFCP))
                    ICMS00.vFCP = DecimalFormaterDelimiter(vFCP, 2);
                return ICMS00;
            }
            else
                return null;
        }

        /// <summary>
        /// Every own-ICMS and ST field is written, as "" at worst; only the FCP blocks, pMVAST and
        /// pRedBCST can be absent.
        /// </summary>
        private NFeICMS10400VO CreateICMS10(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC, string CampoCST)
        {
            string CampoCsosn = OBJ_FM_NFE_DOCDTL_REC.TP_ORIGEM_ITEM;
            NFeICMS10400VO NFeICMS10 = new NFeICMS10400VO();

            if (!string.IsNullOrEmpty(CampoCsosn))
            {
                string orig = CampoCsosn;
                string cst = CampoCST;
                // modBC is read raw here and turned into "" by SetAnyString(..., true) when it is
                // assigned.
                string modBC = OBJ_FM_NFE_DOCDTL_REC.MOD_BC_ICMS;
                string vBC = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_ICMS;
                string pICMS = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_ICMS;
                string vICMS = OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_ICMS;
                string vBCFCP = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_FCP_ICMS;
                string pFCP = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_FCP_ICMS;
                string vFCP = OBJ_FM_NFE_DOCDTL_REC.VLR_FCP_ICMS;
                string modBCST = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.MOD_BC_ICMS_ST);
                string perMVAST = OBJ_FM_NFE_DOCDTL_REC.PERC_MVA;
                string pRedBCST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_REDU_ICMS_ST;
                string vBCST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_ICMS_ST;
                string pICMSST = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_ICMS_ST;
                string vICMSST = OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_ICMS_ST;
                string vBCFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_FCP_ST;
                string pFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_FCP_ST;
                string vFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_FCP_ST;

                NFeICMS10.orig = orig;
                NFeICMS10.CST = cst;
                // SetAnyString(..., true) turns a missing value into "", so the element is written
                // empty instead of being omitted.
                NFeICMS10.modBC = SetAnyString(modBC, true);
                NFeICMS10.vBC = SetAnyString(DecimalFormaterDelimiter(vBC, 2), true);
                NFeICMS10.pICMS = SetAnyString(DecimalFormaterDelimiter(pICMS, 2), true);
                NFeICMS10.vICMS = SetAnyString(DecimalFormaterDelimiter(vICMS, 2), true);

                // If any one of the three FCP values is present, all three are written, and the
                // missing ones come out as "".
                if (!string.IsNullOrEmpty(vBCFCP) || !string.IsNullOrEmpty(pFCP) || !string.IsNullOrEmpty(vFCP))
                {
                    NFeICMS10.vBCFCP = SetAnyString(DecimalFormaterDelimiter(vBCFCP, 2), true);
                    // pFCP uses 4 decimals in this group.
                    NFeICMS10.pFCP = SetAnyString(DecimalFormaterDelimiter(pFCP, 4), true);
                    NFeICMS10.vFCP = SetAnyString(DecimalFormaterDelimiter(vFCP, 2), true);
                }

                // pMVAST and pRedBCST are the only ST fields left out when missing; the others are
                // written as "" at worst.
                if (!string.IsNullOrEmpty(perMVAST))
                    NFeICMS10.pMVAST = DecimalFormaterDelimiter(perMVAST, 2);
                if (!string.IsNullOrEmpty(pRedBCST))
                    NFeICMS10.pRedBCST = DecimalFormaterDelimiter(pRedBCST, 2);

                NFeICMS10.modBCST = SetAnyString(modBCST, true);
                NFeICMS10.vBCST = SetAnyString(DecimalFormaterDelimiter(vBCST, 2), true);
                NFeICMS10.pICMSST = SetAnyString(DecimalFormaterDelimiter(pICMSST, 2), true);
                NFeICMS10.vICMSST = SetAnyString(DecimalFormaterDelimiter(vICMSST, 2), true);

                if (!string.IsNullOrEmpty(vBCFCPST) || !string.IsNullOrEmpty(pFCPST) || !string.IsNullOrEmpty(vFCPST))
                {
                    NFeICMS10.vBCFCPST = SetAnyString(DecimalFormaterDelimiter(vBCFCPST, 2), true);
                    // pFCPST uses 2 decimals here, against 4 in CST 70 and 90.
                    NFeICMS10.pFCPST = SetAnyString(DecimalFormaterDelimiter(pFCPST, 2), true);
                    NFeICMS10.vFCPST = SetAnyString(DecimalFormaterDelimiter(vFCPST, 2), true);
                }

                return NFeICMS10;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike CST 00 and 10, this builder can return a group without an origin when
        /// desoneration data exists.
        /// </summary>
        private NFeICMS20400VO CreateICMS20(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC, string CampoCST)
        {
            NFeICMS20400VO NFeICMS20 = new NFeICMS20400VO();
            string CampoCsosn = OBJ_FM_NFE_DOCDTL_REC.TP_ORIGEM_ITEM;
            // The desoneration inputs are read outside the origin check, because they are used
            // below in either case.
            string vICMSDesoni = OBJ_FM_NFE_DOCDTL_REC.VLABATNT;
            string motDesICMS = OBJ_FM_NFE_DOCDTL_REC.MOTDESICMS;

            if (!string.IsNullOrEmpty(CampoCsosn))
            {
                string orig = CampoCsosn;
                string cst = CampoCST;
                // modBC is "" rather than null when missing.
                string modBC = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.MOD_BC_ICMS, true);
                string pRedBC = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_REDU_ICMS;
                string vBC = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_ICMS;
                string pICMS = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_ICMS;
                string vICMS = OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_ICMS;
                string vBCFCP = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_FCP_ICMS;
                string pFCP = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_FCP_ICMS;
                string vFCP = OBJ_FM_NFE_DOCDTL_REC.VLR_FCP_ICMS;

                NFeICMS20.orig = orig;
                NFeICMS20.CST = cst;
                NFeICMS20.modBC = modBC;

                // pRedBC is written only when present, but then still passes through SetAnyString.
                if (!string.IsNullOrEmpty(pRedBC))
                    NFeICMS20.pRedBC = SetAnyString(DecimalFormaterDelimiter(pRedBC, 2), true);

                NFeICMS20.vBC = SetAnyString(DecimalFormaterDelimiter(vBC, 2), true);
                NFeICMS20.pICMS = SetAnyString(DecimalFormaterDelimiter(pICMS, 2), true);
                NFeICMS20.vICMS = SetAnyString(DecimalFormaterDelimiter(vICMS, 2), true);

                if (!string.IsNullOrEmpty(vBCFCP) || !string.IsNullOrEmpty(pFCP) || !string.IsNullOrEmpty(vFCP))
                {
                    NFeICMS20.vBCFCP = SetAnyString(DecimalFormaterDelimiter(vBCFCP, 2), true);
                    NFeICMS20.pFCP = SetAnyString(DecimalFormaterDelimiter(pFCP, 2), true);
                    NFeICMS20.vFCP = SetAnyString(DecimalFormaterDelimiter(vFCP, 2), true);
                }


            }

            // Desoneration applies when a value is present or a reason other than "0" is given. A
            // reason given without a value writes vICMSDeson as "".
            if (!string.IsNullOrEmpty(vICMSDesoni) || (!string.IsNullOrEmpty(motDesICMS) && motDesICMS != "0"))
            {
                // Example: an empty VLABATNT with MOTDESICMS "9" gives vICMSDeson "" and
                // motDesICMS "9", and the group is then returned because motDesICMS is non-empty.
                // MOTDESICMS "0" on its own sets nothing.
                NFeICMS20.vICMSDeson = SetAnyString(DecimalFormaterDelimiter(vICMSDesoni, 2), true);
                NFeICMS20.motDesICMS = SetAnyString(motDesICMS, true);
            }


            // Returns a group even without an origin if desoneration data exists. That group then
            // has no orig or CST.
            if (string.IsNullOrEmpty(CampoCsosn) && (string.IsNullOrEmpty(NFeICMS20.motDesICMS) && string.IsNullOrEmpty(NFeICMS20.vICMSDeson)))
                return null;
            else
                return NFeICMS20;
        }

        /// <summary>
        /// Same shape as CreateICMS20: ST fields gated by the origin, then desoneration, then the
        /// same null test at the end.
        /// </summary>
        private NFeICMS30400VO CreateICMS30(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC, string CampoCST)
        {
            NFeICMS30400VO NFeICMS30 = new NFeICMS30400VO();
            string CampoCsosn = OBJ_FM_NFE_DOCDTL_REC.TP_ORIGEM_ITEM;
            string CampoCST2 = CampoCST;
            string modBCST = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.MOD_BC_ICMS_ST);
            // pMVAST is always empty here, so the pMVAST branch below never runs for CST 30.
            string pMVAST = "";
            string pRedBCST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_REDU_ICMS_ST;
            string vBCST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_ICMS_ST;
            string vICMSST = OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_ICMS_ST;
            string pICMSST = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_ICMS_ST;
            string vICMSDeson = OBJ_FM_NFE_DOCDTL_REC.VLABATNT;
            string motDesICMS = OBJ_FM_NFE_DOCDTL_REC.MOTDESICMS;
            string vBCFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_FCP_ST;
            string pFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_FCP_ST;
            string vFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_FCP_ST;

            if (!string.IsNullOrEmpty(CampoCsosn))
            {
                NFeICMS30.orig = CampoCsosn;
                NFeICMS30.CST = CampoCST2;
                NFeICMS30.modBCST = modBCST;

                if (!string.IsNullOrEmpty(pMVAST))
                    NFeICMS30.pMVAST = DecimalFormaterDelimiter(pMVAST, 2);
                if (!string.IsNullOrEmpty(pRedBCST))
                    NFeICMS30.pRedBCST = DecimalFormaterDelimiter(pRedBCST, 2);

                // These three are formatted without SetAnyString, so missing values stay null
                // rather than "".
                NFeICMS30.vBCST = DecimalFormaterDelimiter(vBCST, 2);
                NFeICMS30.pICMSST = DecimalFormaterDelimiter(pICMSST, 2);
                NFeICMS30.vICMSST = DecimalFormaterDelimiter(vICMSST, 2);

                if (!string.IsNullOrEmpty(vBCFCPST) || !string.IsNullOrEmpty(pFCPST) || !string.IsNullOrEmpty(vFCPST))
                {
                    NFeICMS30.vBCFCPST = SetAnyString(DecimalFormaterDelimiter(vBCFCPST, 2), true);
                    NFeICMS30.pFCPST = SetAnyString(DecimalFormaterDelimiter(pFCPST, 2), true);
                    NFeICMS30.vFCPST = SetAnyString(DecimalFormaterDelimiter(vFCPST, 2), true);
                }
            }

            if (!string.IsNullOrEmpty(vICMSDeson) || (!string.IsNullOrEmpty(motDesICMS) && motDesICMS != "0"))
            {
                NFeICMS30.vICMSDeson = SetAnyString(DecimalFormaterDelimiter(vICMSDeson, 2), true);
                NFeICMS30.motDesICMS = SetAnyString(motDesICMS, true);
            }


            // With no origin and no desoneration, null is returned, and CreateICMS then returns
            // null for the whole ICMS group.
            if (string.IsNullOrEmpty(CampoCsosn) && (string.IsNullOrEmpty(NFeICMS30.motDesICMS) && string.IsNullOrEmpty(NFeICMS30.vICMSDeson)))
                return null;
            else
                return NFeICMS30;
        }

        /// <summary>
        /// Used for CSTs 40, 41 and 50. The CST passed in is written as it was received.
        /// </summary>
        private NFeICMS40400VO CreateICMS40to50(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC, string CampoCST)
        {
            NFeICMS40400VO NFeICMS40 = new NFeICMS40400VO();
            string CampoCsosn = OBJ_FM_NFE_DOCDTL_REC.TP_ORIGEM_ITEM;
            string CampoCST2 = CampoCST;
            string vICMSDesoni = OBJ_FM_NFE_DOCDTL_REC.VLABATNT;
            string motDesICMS = OBJ_FM_NFE_DOCDTL_REC.MOTDESICMS;

            // Without an origin, orig and CST stay unset, but the group can still be returned for
            // its desoneration data.
            if (!string.IsNullOrEmpty(CampoCsosn))
            {
                NFeICMS40.orig = CampoCsosn;
                NFeICMS40.CST = CampoCST2;
            }

            if (!string.IsNullOrEmpty(vICMSDesoni) || (!string.IsNullOrEmpty(motDesICMS) && motDesICMS != "0"))
            {
                NFeICMS40.vICMSDeson = SetAnyString(DecimalFormaterDelimiter(vICMSDesoni, 2), true);
                NFeICMS40.motDesICMS = SetAnyString(motDesICMS, true);
            }

            if (string.IsNullOrEmpty(CampoCsosn) && (string.IsNullOrEmpty(NFeICMS40.motDesICMS) && string.IsNullOrEmpty(NFeICMS40.vICMSDeson)))
                return null;
            else
                return NFeICMS40;
        }

        /// <summary>
        /// Origin-gated like CST 00: without TP_ORIGEM_ITEM no group is returned, whatever other
        /// values exist.
        /// </summary>
        private NFeICMS51400VO CreateICMS51(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC, string CampoCST)
        {
            NFeICMS51400VO ICMS51 = new NFeICMS51400VO();
            string CampoCsosn = OBJ_FM_NFE_DOCDTL_REC.TP_ORIGEM_ITEM;
            string cst = CampoCST;
            string modBC = OBJ_FM_NFE_DOCDTL_REC.MOD_BC_ICMS;
            string pRedBC = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_REDU_ICMS;
            string vBC = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_ICMS;
            string pICMS = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_ICMS;
            string vICMSOp = OBJ_FM_NFE_DOCDTL_REC.VLR_ICMS_OP;
            string pDif = OBJ_FM_NFE_DOCDTL_REC.PERC_DIFF;
            string vICMSDif = OBJ_FM_NFE_DOCDTL_REC.VLR_ICMS_DIFF;
            string vICMS = OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_ICMS;
            string vBCFCP = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_FCP_ICMS;
            string pFCP = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_FCP_ICMS;
            string vFCP = OBJ_FM_NFE_DOCDTL_REC.VLR_FCP_ICMS;

            // In CST 51 every field is optional and is written only when its source value is
            // present.
            if (!string.IsNullOrEmpty(CampoCsosn))
            {

                ICMS51.orig = CampoCsosn;
                ICMS51.CST = cst;
                if (!string.IsNullOrEmpty(modBC))
                    ICMS51.modBC = modBC;
                if (!string.IsNullOrEmpty(pRedBC))
                    ICMS51.pRedBC = DecimalFormaterDelimiter(pRedBC, 2);
                if (!string.IsNullOrEmpty(vBC))
                    ICMS51.vBC = DecimalFormaterDelimiter(vBC, 2);
                if (!string.IsNullOrEmpty(pICMS))
                    ICMS51.pICMS = DecimalFormaterDelimiter(pICMS, 2);
                if (!string.IsNullOrEmpty(vICMSOp))
                    ICMS51.vICMSOp = DecimalFormaterDelimiter(vICMSOp, 2);
                if (!string.IsNullOrEmpty(pDif))
                    ICMS51.pDif = DecimalFormaterDelimiter(pDif, 2);
                if (!string.IsNullOrEmpty(vICMSDif))
                    ICMS51.vICMSDif = DecimalFormaterDelimiter(vICMSDif, 2);
                if (!string.IsNullOrEmpty(vICMS))
                    ICMS51.vICMS = DecimalFormaterDelimiter(vICMS, 2);

                // If any one FCP value is present, all three are written, and the missing ones
                // come out as "".
                if (!string.IsNullOrEmpty(vBCFCP) || !string.IsNullOrEmpty(pFCP) || !string.IsNullOrEmpty(vFCP))
                {
                    ICMS51.vBCFCP = SetAnyString(DecimalFormaterDelimiter(vBCFCP, 2), true);
                    ICMS51.pFCP = SetAnyString(DecimalFormaterDelimiter(pFCP, 2), true);
                    ICMS51.vFCP = SetAnyString(DecimalFormaterDelimiter(vFCP, 2), true);
                }
                return ICMS51;
            }
            return null;
        }

        /// <summary>
        /// Returns orig and CST alone when all three optional blocks below are empty.
        /// </summary>
        private NFeICMS60400VO CreateICMS60(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC, string CampoCST)
        {
            NFeICMS60400VO ICMS60 = new NFeICMS60400VO();
            string CampoCsosn = OBJ_FM_NFE_DOCDTL_REC.TP_ORIGEM_ITEM;
            string CampoCST2 = CampoCST;
            // The retained values come from the item's ST-retained fields, whereas CSOSN 500 takes
            // them from other fields.
            string vBCSTRet = OBJ_FM_NFE_DOCDTL_REC.VLR_BC_ST_RET;
            string pST = OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_ALIQ_ST_FCP;
            string vICMSSTRet = OBJ_FM_NFE_DOCDTL_REC.VLR_ICMS_ST_RET;
            string vBCFCPSTRet = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_FCP_ST_RETIDO;
            string pFCPSTRet = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_FCP_ST_RETIDO;
            string vFCPSTRet = OBJ_FM_NFE_DOCDTL_REC.VLR_FCP_ST_RETIDO;
            string pRedBCEfet = OBJ_FM_NFE_DOCDTL_REC.REDUCTION_EFFECTIVE_BC;
            string vBCEfet = OBJ_FM_NFE_DOCDTL_REC.VL_EFFECTIVE_BC;
            string pICMSEfet = OBJ_FM_NFE_DOCDTL_REC.ALIQ_EFFECTIVE_ICMS;
            string vICMSEfet = OBJ_FM_NFE_DOCDTL_REC.VL_EFFECTIVE_ICMS;

            if (!string.IsNullOrEmpty(CampoCsosn))
            {
                ICMS60.orig = CampoCsosn;
                ICMS60.CST = CampoCST2;
                // Each of the three blocks is all-or-nothing: one present value writes the whole
                // block, with "" for the rest.
                if (!string.IsNullOrEmpty(vBCSTRet) || !string.IsNullOrEmpty(vICMSSTRet) || !string.IsNullOrEmpty(pST))
                {
                    ICMS60.vBCSTRet = SetAnyString(DecimalFormaterDelimiter(vBCSTRet, 2), true);
                    // pST uses 4 decimals here and 2 in CSOSN 500.
                    ICMS60.pST = SetAnyString(DecimalFormaterDelimiter(pST, 4), true);
                    ICMS60.vICMSSTRet = SetAnyString(DecimalFormaterDelimiter(vICMSSTRet, 2), true);
                }

                if (!string.IsNullOrEmpty(vBCFCPSTRet) || !string.IsNullOrEmpty(pFCPSTRet) || !string.IsNullOrEmpty(vFCPSTRet))
                {
                    ICMS60.vBCFCPSTRet = SetAnyString(DecimalFormaterDelimiter(vBCFCPSTRet, 2), true);
                    ICMS60.pFCPSTRet = SetAnyString(DecimalFormaterDelimiter(pFCPSTRet, 2), true);
                    ICMS60.vFCPSTRet = SetAnyString(DecimalFormaterDelimiter(vFCPSTRet, 2), true);
                }

                if (!string.IsNullOrEmpty(pRedBCEfet) || !string.IsNullOrEmpty(vBCEfet) || !string.IsNullOrEmpty(pICMSEfet) || !string.IsNullOrEmpty(vICMSEfet))
                {
                    // The effective-base values are passed through without decimal formatting.
                    ICMS60.pRedBCEfet = SetAnyString(pRedBCEfet, true);
                    ICMS60.vBCEfet = SetAnyString(vBCEfet, true);
                    ICMS60.pICMSEfet = SetAnyString(pICMSEfet, true);
                    ICMS60.vICMSEfet = SetAnyString(vICMSEfet, true);
                }

                return ICMS60;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// CST 70 combines reduced own ICMS, ST and desoneration, all of them gated by the origin.
        /// </summary>
        private NFeICMS70400VO CreateICMS70(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC, string CampoCST)
        {
            NFeICMS70400VO ICMS70 = new NFeICMS70400VO();
            string CampoCsosn = OBJ_FM_NFE_DOCDTL_REC.TP_ORIGEM_ITEM;
            string CampoCST2 = CampoCST;
            string modBC = OBJ_FM_NFE_DOCDTL_REC.MOD_BC_ICMS;
            string pRedBC = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_REDU_ICMS;
            string vBC = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_ICMS;
            string pICMS = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_ICMS;
            string vICMS = OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_ICMS;
            string vBCFCP = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_FCP_ICMS;
            string pFCP = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_FCP_ICMS;
            string vFCP = OBJ_FM_NFE_DOCDTL_REC.VLR_FCP_ICMS;
            string modBCST = OBJ_FM_NFE_DOCDTL_REC.MOD_BC_ICMS_ST;
            string pMVAST = OBJ_FM_NFE_DOCDTL_REC.PERC_MVA;
            string pRedBCST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_REDU_ICMS_ST;
            string vBCST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_ICMS_ST;
            string pICMSST = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_ICMS_ST;
            string vICMSST = OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_ICMS_ST;
            string vBCFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_FCP_ST;
            string pFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_FCP_ST;
            string vFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_FCP_ST;
            string vICMSDeson = OBJ_FM_NFE_DOCDTL_REC.VLABATNT;
            string motDesICMS = OBJ_FM_NFE_DOCDTL_REC.MOTDESICMS;

            if (!string.IsNullOrEmpty(CampoCsosn))
            {
                ICMS70.orig = CampoCsosn;
                ICMS70.CST = CampoCST2;
                ICMS70.modBC = SetAnyString(modBC, true);
                // pRedBC is always written for CST 70, as "" when missing.
                ICMS70.pRedBC = SetAnyString(DecimalFormaterDelimiter(pRedBC, 2), true);
                ICMS70.vBC = SetAnyString(DecimalFormaterDelimiter(vBC, 2), true);
                ICMS70.pICMS = SetAnyString(DecimalFormaterDelimiter(pICMS, 2), true);
                ICMS70.vICMS = SetAnyString(DecimalFormaterDelimiter(vICMS, 2), true);

                if (!string.IsNullOrEmpty(vBCFCP) || !string.IsNullOrEmpty(pFCP) || !string.IsNullOrEmpty(vFCP))
                {
                    ICMS70.vBCFCP = SetAnyString(DecimalFormaterDelimiter(vBCFCP, 2), true);
                    // FCP rates use 4 decimals in this group.
                    ICMS70.pFCP = SetAnyString(DecimalFormaterDelimiter(pFCP, 4), true);
                    ICMS70.vFCP = SetAnyString(DecimalFormaterDelimiter(vFCP, 2), true);
                }

                // modBCST is always written in this group, as "" when missing.
                ICMS70.modBCST = SetAnyString(modBCST, true);
                if (!string.IsNullOrEmpty(pMVAST))
                    ICMS70.pMVAST = DecimalFormaterDelimiter(pMVAST, 2);
                if (!string.IsNullOrEmpty(pRedBCST))
                    ICMS70.pRedBCST = DecimalFormaterDelimiter(pRedBCST, 2);
                ICMS70.vBCST = SetAnyString(DecimalFormaterDelimiter(vBCST, 2), true);
                ICMS70.pICMSST = SetAnyString(DecimalFormaterDelimiter(pICMSST, 2), true);
                ICMS70.vICMSST = SetAnyString(DecimalFormaterDelimiter(vICMSST, 2), true);

                if (!string.IsNullOrEmpty(vBCFCPST) || !string.IsNullOrEmpty(pFCPST) || !string.IsNullOrEmpty(vFCPST))
                {
                    ICMS70.vBCFCPST = SetAnyString(DecimalFormaterDelimiter(vBCFCPST, 2), true);
                    ICMS70.pFCPST = SetAnyString(DecimalFormaterDelimiter(pFCPST, 4), true);
                    ICMS70.vFCPST = SetAnyString(DecimalFormaterDelimiter(vFCPST, 2), true);
                }

                // Desoneration is checked inside the origin block here, so without an origin
                // nothing is returned even when desoneration data exists.
                if (!string.IsNullOrEmpty(vICMSDeson) || (!string.IsNullOrEmpty(motDesICMS) && motDesICMS != "0"))
                {
                    ICMS70.vICMSDeson = SetAnyString(DecimalFormaterDelimiter(vICMSDeson, 2), true);
                    ICMS70.motDesICMS = SetAnyString(motDesICMS, true);
                }

                return ICMS70;
            }
            else
                return null;
        }

        /// <summary>
        /// CST 90 writes orig and CST and then up to two optional blocks, plus optional
        /// desoneration.
        /// </summary>
        private NFeICMS90400VO CreateICMS90(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC, string CampoCST)
        {
            NFeICMS90400VO ICMS90 = new NFeICMS90400VO();
            string CampoCsosn = OBJ_FM_NFE_DOCDTL_REC.TP_ORIGEM_ITEM;
            string CampoCST2 = CampoCST;

            string modBC = OBJ_FM_NFE_DOCDTL_REC.MOD_BC_ICMS;
            string vBC = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_ICMS;
            string pRedBC = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_REDU_ICMS;
            string pICMS = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_ICMS;
            string vICMS = OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_ICMS;
            string vBCFCP = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_FCP_ICMS;
            string pFCP = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_FCP_ICMS;
            string vFCP = OBJ_FM_NFE_DOCDTL_REC.VLR_FCP_ICMS;
            string modBCST = OBJ_FM_NFE_DOCDTL_REC.MOD_BC_ICMS_ST;
            string pMVAST = OBJ_FM_NFE_DOCDTL_REC.PERC_MVA;
            string pRedBCST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_REDU_ICMS_ST;
            string vBCST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_ICMS_ST;
            string pICMSST = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_ICMS_ST;
            string vICMSST = OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_ICMS_ST;
            string vBCFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_FCP_ST;
            string pFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_FCP_ST;
            string vFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_FCP_ST;
            string vICMSDeson = OBJ_FM_NFE_DOCDTL_REC.VLABATNT;
            string motDesICMS = OBJ_FM_NFE_DOCDTL_REC.MOTDESICMS;

            if (!string.IsNullOrEmpty(CampoCsosn))
            {
                ICMS90.orig = CampoCsosn;
                ICMS90.CST = CampoCST2;


                // The own-ICMS block is written only when modBC is present, and the ST block only
                // when modBCST is present. Either block can appear alone.
                if (!string.IsNullOrEmpty(modBC))
                {
                    ICMS90.modBC = modBC;
                    ICMS90.vBC = SetAnyString(DecimalFormaterDelimiter(vBC, 2), true);
                    // Rates in this group use 4 decimals, unlike the 2 used for CST 00, 10 and 20.
                    ICMS90.pICMS = SetAnyString(DecimalFormaterDelimiter(pICMS, 4), true);
                    ICMS90.vICMS = SetAnyString(DecimalFormaterDelimiter(vICMS, 2), true);
                    if (!string.IsNullOrEmpty(pRedBC))
                        ICMS90.pRedBC = DecimalFormaterDelimiter(pRedBC, 4);

                    if (!string.IsNullOrEmpty(vBCFCP) || !string.IsNullOrEmpty(pFCP) || !string.IsNullOrEmpty(vFCP))
                    {
                        ICMS90.vBCFCP = SetAnyString(DecimalFormaterDelimiter(vBCFCP, 2), true);
                        ICMS90.pFCP = SetAnyString(DecimalFormaterDelimiter(pFCP, 4), true);
                        ICMS90.vFCP = SetAnyString(DecimalFormaterDelimiter(vFCP, 2), true);
                    }
                }

                if (!string.IsNullOrEmpty(modBCST))
                {
                    ICMS90.modBCST = SetAnyString(modBCST, true);
                    ICMS90.vBCST = SetAnyString(DecimalFormaterDelimiter(vBCST, 2), true);
                    ICMS90.pICMSST = SetAnyString(DecimalFormaterDelimiter(pICMSST, 4), true);
                    ICMS90.vICMSST = SetAnyString(DecimalFormaterDelimiter(vICMSST, 2), true);
                    if (!string.IsNullOrEmpty(pMVAST))
                        ICMS90.pMVAST = DecimalFormaterDelimiter(pMVAST, 4);
                    if (!string.IsNullOrEmpty(pRedBCST))
                        ICMS90.pRedBCST = DecimalFormaterDelimiter(pRedBCST, 4);

                    if (!string.IsNullOrEmpty(vBCFCPST) || !string.IsNullOrEmpty(vFCPST) || !string.IsNullOrEmpty(pFCPST))
                    {
                        ICMS90.vBCFCPST = SetAnyString(DecimalFormaterDelimiter(vBCFCPST, 2), true);
                        ICMS90.pFCPST = SetAnyString(DecimalFormaterDelimiter(pFCPST, 4), true);
                        ICMS90.vFCPST = SetAnyString(DecimalFormaterDelimiter(vFCPST, 2), true);
                    }
                }

                // Unlike the other CSTs, this one needs both a value and a non-"0" reason.
                if (!string.IsNullOrEmpty(vICMSDeson) && !string.IsNullOrEmpty(motDesICMS) && motDesICMS != "0")
                {
                    // Written without SetAnyString; both values are non-empty in this branch.
                    ICMS90.vICMSDeson = DecimalFormaterDelimiter(vICMSDeson, 2);
                    ICMS90.motDesICMS = motDesICMS;
                }

                // Returned with only orig and CST when neither block nor desoneration applies.
                return ICMS90;
            }
            else
            {
                return null;
            }
        }

        private NFeICMSSN101400VO CreateICMSSN101(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC, string CampoCSOSN)
        {
            NFeICMSSN101400VO ICMSSN101 = new NFeICMSSN101400VO();
            string CampoCsosn = OBJ_FM_NFE_DOCDTL_REC.TP_ORIGEM_ITEM;
            if (!string.IsNullOrEmpty(CampoCsosn))
            {
                ICMSSN101.orig = CampoCsosn;
                // CampoCSOSN is the switch key, so it is non-empty here.
                ICMSSN101.CSOSN = SetAnyString(CampoCSOSN);
                // The credit fields are set to "" rather than null, so the elements are still
                // written.
                ICMSSN101.pCredSN = "";
                ICMSSN101.vCredICMSSN = "";
                return ICMSSN101;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Carries only orig and CSOSN.
        /// </summary>
        private NFeICMSSN102400VO CreateICMSSN102(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC, string CampoCSOSN)
        {
            NFeICMSSN102400VO ICMSSN102 = new NFeICMSSN102400VO();
            string CampoCsosn = OBJ_FM_NFE_DOCDTL_REC.TP_ORIGEM_ITEM;
            if (!string.IsNullOrEmpty(CampoCsosn))
            {
                ICMSSN102.orig = CampoCsosn;
                ICMSSN102.CSOSN = SetAnyString(CampoCSOSN);
                return ICMSSN102;
            }
            else
            {
                return null;
            }
        }

        private NFeICMSSN201400VO CreateICMSSN201(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC, string CampoCSOSN)
        {
            NFeICMSSN201400VO ICMSSN201 = new NFeICMSSN201400VO();
            string CampoCsosn = OBJ_FM_NFE_DOCDTL_REC.TP_ORIGEM_ITEM;
            string CampoCSOSN2 = CampoCSOSN;
            string modBCST = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.MOD_BC_ICMS_ST);
            string pMVAST = OBJ_FM_NFE_DOCDTL_REC.PERC_MVA;
            string pRedBCST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_REDU_ICMS_ST;
            // These three pass through SetAnyString before formatting, which gives the same null
            // for empty input as reading them raw would.
            string vBCST = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_ICMS_ST);
            string pICMSST = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_ICMS_ST);
            string vICMSST = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_ICMS_ST);
            string vBCFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_FCP_ST;
            string pFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_FCP_ST;
            string vFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_FCP_ST;

            if (!string.IsNullOrEmpty(CampoCsosn))
            {
                ICMSSN201.orig = CampoCsosn;
                ICMSSN201.CSOSN = SetAnyString(CampoCSOSN2);
                ICMSSN201.modBCST = SetAnyString(modBCST, true);
                // The credit fields are set to "", as in CSOSN 101.
                ICMSSN201.pCredSN = "";
                ICMSSN201.vCredICMSSN = "";
                if (!string.IsNullOrEmpty(pMVAST))
                    ICMSSN201.pMVAST = DecimalFormaterDelimiter(pMVAST, 2);
                if (!string.IsNullOrEmpty(pRedBCST))
                    ICMSSN201.pRedBCST = DecimalFormaterDelimiter(pRedBCST, 2);
                ICMSSN201.vBCST = SetAnyString(DecimalFormaterDelimiter(vBCST, 2), true);
                ICMSSN201.pICMSST = SetAnyString(DecimalFormaterDelimiter(pICMSST, 2), true);
                ICMSSN201.vICMSST = SetAnyString(DecimalFormaterDelimiter(vICMSST, 2), true);

                if (!string.IsNullOrEmpty(vBCFCPST) || !string.IsNullOrEmpty(pFCPST) || !string.IsNullOrEmpty(vFCPST))
                {
                    ICMSSN201.vBCFCPST = SetAnyString(DecimalFormaterDelimiter(vBCFCPST, 2), true);
                    ICMSSN201.pFCPST = SetAnyString(DecimalFormaterDelimiter(pFCPST, 4), true);
                    ICMSSN201.vFCPST = SetAnyString(DecimalFormaterDelimiter(vFCPST, 2), true);
                }

                return ICMSSN201;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same as CSOSN 201, except that no credit fields are set.
        /// </summary>
        private NFeICMSSN202400VO CreateICMSSN202(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC, string CampoCSOSN)
        {
            NFeICMSSN202400VO ICMSSN202 = new NFeICMSSN202400VO();
            string CampoCsosn = OBJ_FM_NFE_DOCDTL_REC.TP_ORIGEM_ITEM;
            string CampoCSOSN2 = CampoCSOSN;
            string modBCST = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.MOD_BC_ICMS_ST);
            string pMVAST = OBJ_FM_NFE_DOCDTL_REC.PERC_MVA;
            string pRedBCST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_REDU_ICMS_ST;
            string vBCST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_ICMS_ST;
            string pICMSST = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_ICMS_ST;
            string vICMSST = OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_ICMS_ST;
            string vBCFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_FCP_ST;
            string pFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_FCP_ST;
            string vFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_FCP_ST;

            if (!string.IsNullOrEmpty(CampoCsosn))
            {
                ICMSSN202.orig = CampoCsosn;
                ICMSSN202.CSOSN = SetAnyString(CampoCSOSN2);
                ICMSSN202.modBCST = SetAnyString(modBCST, true);

                if (!string.IsNullOrEmpty(pMVAST))
                    ICMSSN202.pMVAST = DecimalFormaterDelimiter(pMVAST, 2);
                if (!string.IsNullOrEmpty(pRedBCST))
                    ICMSSN202.pRedBCST = DecimalFormaterDelimiter(pRedBCST, 2);

                ICMSSN202.vBCST = SetAnyString(DecimalFormaterDelimiter(vBCST, 2), true);
                ICMSSN202.pICMSST = SetAnyString(DecimalFormaterDelimiter(pICMSST, 2), true);
                ICMSSN202.vICMSST = SetAnyString(DecimalFormaterDelimiter(vICMSST, 2), true);

                if (!string.IsNullOrEmpty(vBCFCPST) || !string.IsNullOrEmpty(pFCPST) || !string.IsNullOrEmpty(vFCPST))
                {
                    ICMSSN202.vBCFCPST = SetAnyString(DecimalFormaterDelimiter(vBCFCPST, 2), true);
                    ICMSSN202.pFCPST = SetAnyString(DecimalFormaterDelimiter(pFCPST, 4), true);
                    ICMSSN202.vFCPST = SetAnyString(DecimalFormaterDelimiter(vFCPST, 2), true);
                }

                return ICMSSN202;
            }
            else
            {
                return null;
            }
        }

        private NFeICMSSN500400VO CreateICMSSN500(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC, string CampoCSOSN)
        {
            NFeICMSSN500400VO ICMSSN500 = new NFeICMSSN500400VO();
            string CampoCsosn = OBJ_FM_NFE_DOCDTL_REC.TP_ORIGEM_ITEM;
            string CampoCSOSN2 = CampoCSOSN;
            // For CSOSN 500 the retained base and value come from the reduced-ST fields, not from
            // VLR_BC_ST_RET and VLR_ICMS_ST_RET as in CST 60.
            string vBCSTRet = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_REDU_ICMS_ST;
            string pST = OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_ALIQ_ST_FCP;
            string vICMSSTRet = OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_REDU_ICMS_ST;
            string vBCFCPSTRet = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_FCP_ST_RETIDO;
            string pFCPSTRet = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_FCP_ST_RETIDO;
            string vFCPSTRet = OBJ_FM_NFE_DOCDTL_REC.VLR_FCP_ST_RETIDO;
            string pRedBCEfet = OBJ_FM_NFE_DOCDTL_REC.REDUCTION_EFFECTIVE_BC;
            string vBCEfet = OBJ_FM_NFE_DOCDTL_REC.VL_EFFECTIVE_BC;
            string pICMSEfet = OBJ_FM_NFE_DOCDTL_REC.ALIQ_EFFECTIVE_ICMS;
            string vICMSEfet = OBJ_FM_NFE_DOCDTL_REC.VL_EFFECTIVE_ICMS;

            if (!string.IsNullOrEmpty(CampoCsosn))
            {
                ICMSSN500.orig = CampoCsosn;
                ICMSSN500.CSOSN = SetAnyString(CampoCSOSN2);

                if (!string.IsNullOrEmpty(vBCSTRet) || !string.IsNullOrEmpty(vICMSSTRet) || !string.IsNullOrEmpty(pST))
                {
                    ICMSSN500.vBCSTRet = SetAnyString(DecimalFormaterDelimiter(vBCSTRet, 2), true);
                    // pST uses 2 decimals here.
                    ICMSSN500.pST = SetAnyString(DecimalFormaterDelimiter(pST, 2), true);
                    ICMSSN500.vICMSSTRet = SetAnyString(DecimalFormaterDelimiter(vICMSSTRet, 2), true);
                }

                if (!string.IsNullOrEmpty(vBCFCPSTRet) || !string.IsNullOrEmpty(pFCPSTRet) || !string.IsNullOrEmpty(vFCPSTRet))
                {
                    ICMSSN500.vBCFCPSTRet = SetAnyString(DecimalFormaterDelimiter(vBCFCPSTRet, 2), true);
                    ICMSSN500.pFCPSTRet = SetAnyString(DecimalFormaterDelimiter(pFCPSTRet, 2), true);
                    ICMSSN500.vFCPSTRet = SetAnyString(DecimalFormaterDelimiter(vFCPSTRet, 2), true);
                }

                if (!string.IsNullOrEmpty(pRedBCEfet) || !string.IsNullOrEmpty(vBCEfet) || !string.IsNullOrEmpty(pICMSEfet) || !string.IsNullOrEmpty(vICMSEfet))
                {
                    // The effective-base values are passed through unformatted, as in CST 60.
                    ICMSSN500.pRedBCEfet = SetAnyString(pRedBCEfet, true);
                    ICMSSN500.vBCEfet = SetAnyString(vBCEfet, true);
                    ICMSSN500.pICMSEfet = SetAnyString(pICMSEfet, true);
                    ICMSSN500.vICMSEfet = SetAnyString(vICMSEfet, true);

                }

                return ICMSSN500;
            }
            else
            {
                return null;
            }
        }

        private NFeICMSSN900400VO CreateICMSSN900(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC, string CampoCSOSN)
        {
            NFeICMSSN900400VO ICMSSN900 = new NFeICMSSN900400VO();
            string CampoCsosn = OBJ_FM_NFE_DOCDTL_REC.TP_ORIGEM_ITEM;
            string CampoCSOSN2 = CampoCSOSN;
            string modBC = OBJ_FM_NFE_DOCDTL_REC.MOD_BC_ICMS;
            string vBC = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_ICMS;
            string pRedBC = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_REDU_ICMS;
            string pICMS = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_ICMS;
            string vICMS = OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_ICMS;
            string modBCST = OBJ_FM_NFE_DOCDTL_REC.MOD_BC_ICMS_ST;
            string pMVAST = OBJ_FM_NFE_DOCDTL_REC.PERC_MVA;
            string pRedBCST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_REDU_ICMS_ST;
            string vBCST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_ICMS_ST;
            string pICMSST = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_ICMS_ST;
            string vICMSST = OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_ICMS_ST;
            string vBCFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_BASE_FCP_ST;
            string pFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_ALIQ_FCP_ST;
            string vFCPST = OBJ_FM_NFE_DOCDTL_REC.VLR_FCP_ST;

            if (!string.IsNullOrEmpty(CampoCsosn))
            {
                ICMSSN900.orig = CampoCsosn;
                ICMSSN900.CSOSN = SetAnyString(CampoCSOSN2);
                // modBC is null when missing here, not "" as in most of the other builders.
                ICMSSN900.modBC = SetAnyString(modBC);
                // Values are formatted unconditionally, so missing ones become null and are
                // omitted.
                ICMSSN900.vBC = DecimalFormaterDelimiter(vBC, 2);
                if (!string.IsNullOrEmpty(pRedBC))
                    ICMSSN900.pRedBC = DecimalFormaterDelimiter(pRedBC, 2);
                ICMSSN900.pICMS = DecimalFormaterDelimiter(pICMS, 2);
                ICMSSN900.vICMS = DecimalFormaterDelimiter(vICMS, 2);
                // modBCST is copied raw, so an empty value stays "".
                ICMSSN900.modBCST = modBCST;
                if (!string.IsNullOrEmpty(pMVAST))
                    ICMSSN900.pMVAST = DecimalFormaterDelimiter(pMVAST, 2);
                if (!string.IsNullOrEmpty(pRedBCST))
                    ICMSSN900.pRedBCST = DecimalFormaterDelimiter(pRedBCST, 2);
                ICMSSN900.vBCST = DecimalFormaterDelimiter(vBCST, 2);
                ICMSSN900.pICMSST = DecimalFormaterDelimiter(pICMSST, 2);
                ICMSSN900.vICMSST = DecimalFormaterDelimiter(vICMSST, 2);
                // The FCP-ST fields are formatted without a presence test, unlike in the other
                // groups, so each one is set or null on its own.
                ICMSSN900.vBCFCPST = DecimalFormaterDelimiter(vBCFCPST, 2);
                ICMSSN900.pFCPST = DecimalFormaterDelimiter(pFCPST, 4);
                ICMSSN900.vFCPST = DecimalFormaterDelimiter(vFCPST, 2);

                return ICMSSN900;
            }
            else
            {
                return null;
            }
        }


        #endregion

        private NFeProduct400VO CreateNFeProcut(OBJ_NFE_INFO OBJ_NFE_INFO, OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC)
        {
            //Preencher com o CNPJ do produtor (ou cooperado) da mercadoria, quando diferente do
            //emitente.Somente deve ser preenchida esta TAG em situações de operações tipo
            //venda de produção do estabelecimento, que não tenha sido a mercadoria totalmente
            //industrializada pelo contribuinte (Ex: Fabricantes de Café, Sucos, etc)
            string CNPJFab = OBJ_FM_NFE_DOCDTL_REC.MANUFACTURER_CNPJ;

            NFeProduct400VO NFeProd = new NFeProduct400VO();
            // Most product fields pass through SetAnyString, so empty input becomes null.
            NFeProd.cProd = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.COD_PRODUTO);
            // An empty EAN becomes "SEM GTIN" instead of being left blank.
            NFeProd.cEAN = GetAValue(OBJ_FM_NFE_DOCDTL_REC.COD_EAN);
            NFeProd.xProd = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.DESCRICAO);
            NFeProd.NCM = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.COD_NCM);
            NFeProd.CEST = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.CEST_CODE);
            NFeProd.indEscala = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.RELEVANT_SCALE_IND);


            // CNPJFab is padded to 14 digits, but dashes are not removed, unlike the issuer and
            // recipient CNPJs.
            if (!string.IsNullOrEmpty(CNPJFab))
                NFeProd.CNPJFab = StringPadLeft(CNPJFab, 14, '0');
            NFeProd.cBenef = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.FISCAL_BENEFIT_CODE);
            // EXTIPI comes from the header, so every item in the document gets the same value.
            NFeProd.EXTIPI = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.EX_IPI);
            NFeProd.CFOP = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.COD_CFOP);
            NFeProd.uCom = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.COD_MEDIDA);
            // vProd is the item's total value, with 2 decimals.
            NFeProd.vProd = DecimalFormaterDelimiter(OBJ_FM_NFE_DOCDTL_REC.VLR_TOTAL_ITEM, 2);
            NFeProd.qCom = DecimalFormaterDelimiter(OBJ_FM_NFE_DOCDTL_REC.QUANTIDADE, 4);
            // Unit prices keep 10 decimals and quantities 4.
            NFeProd.vUnCom = DecimalFormaterDelimiter(OBJ_FM_NFE_DOCDTL_REC.PRECO_UNITARIO, 10);
            // The taxable unit mirrors the commercial one: same EAN rule, unit, quantity and unit
            // price.
            NFeProd.cEANTrib = GetAValue(OBJ_FM_NFE_DOCDTL_REC.COD_EAN);
            NFeProd.uTrib = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.COD_MEDIDA);
            NFeProd.qTrib = DecimalFormaterDelimiter(OBJ_FM_NFE_DOCDTL_REC.QUANTIDADE, 4);
            NFeProd.vUnTrib = DecimalFormaterDelimiter(
                OBJ_FM_NFE_DOCDTL_REC.PRECO_UNITARIO, 10); 
            // Freight, insurance, discount and other charges are sent only when they parse as
            // numbers greater than zero.
            NFeProd.vFrete = ConvertProdValueToString(OBJ_FM_NFE_DOCDTL_REC.VLR_FRETE);
            NFeProd.vSeg = ConvertProdValueToString(OBJ_FM_NFE_DOCDTL_REC.VLR_SEGURO);
            NFeProd.vDesc = ConvertProdValueToString(OBJ_FM_NFE_DOCDTL_REC.VLR_DESCONTO);
            NFeProd.vOutro = ConvertProdValueToString(OBJ_FM_NFE_DOCDTL_REC.VLR_OUTRAS);
            NFeProd.indTot = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.IND_TOT);

            // At most one rastro entry is added, built from the pharmacy record.
            var rastro = FillRastro(OBJ_FM_NFE_DOCDTL_REC);
            if (rastro != null)
                NFeProd.rastro.Add(rastro);

            // med is null when the item has no pharmacy record or when both of its values are
            // empty.
            NFeProd.med = FillMed(OBJ_FM_NFE_DOCDTL_REC);

            // DI is built per item but mostly from header fields; only the adi part comes from the
            // item itself.
            NFeDI400VO DI = CreateDI(OBJ_NFE_INFO, OBJ_FM_NFE_DOCDTL_REC);
            if (DI != null) NFeProd.DI.Add(DI);

            NFeProd.nFCI = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.FCI_NUMBER);

            return NFeProd;
        }

        private NFeMed400VO FillMed(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC)
        {
            if (OBJ_FM_NFE_DOCDTL_REC.NFE_DETAIL_PHARM_TBL != null)
            {
                // When the pharmacy table is present, its NB_OBJ_FM_NFE_DOCDTL_PHARM_REC has to be
                // present too, or these reads throw.
                string vPMC = OBJ_FM_NFE_DOCDTL_REC.NFE_DETAIL_PHARM_TBL.NB_OBJ_FM_NFE_DOCDTL_PHARM_REC.VPMC;
                string nAnvisa = OBJ_FM_NFE_DOCDTL_REC.NFE_DETAIL_PHARM_TBL.NB_OBJ_FM_NFE_DOCDTL_PHARM_REC.NANVISA;

                NFeMed400VO Med = new NFeMed400VO();
                Med.vPMC = DecimalFormaterDelimiter(vPMC, 2);

                // The ANVISA code is copied raw; an empty string counts as empty in the check
                // below.
                Med.cProdANVISA = nAnvisa;

                if (string.IsNullOrEmpty(Med.vPMC) && string.IsNullOrEmpty(Med.cProdANVISA)) return null;

                return Med;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Batch data is read from the pharmacy record. Dates that cannot be converted to
        /// yyyy-MM-dd raise an exception carrying the whole input document.
        /// </summary>
        private NFeRastro400VO FillRastro(OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC)
        {
            if (OBJ_FM_NFE_DOCDTL_REC.NFE_DETAIL_PHARM_TBL != null)
            {
                string nLote = OBJ_FM_NFE_DOCDTL_REC.NFE_DETAIL_PHARM_TBL.NB_OBJ_FM_NFE_DOCDTL_PHARM_REC.NLOTE;
                string qLote = OBJ_FM_NFE_DOCDTL_REC.NFE_DETAIL_PHARM_TBL.NB_OBJ_FM_NFE_DOCDTL_PHARM_REC.QLOTE;
                string dFab = OBJ_FM_NFE_DOCDTL_REC.NFE_DETAIL_PHARM_TBL.NB_OBJ_FM_NFE_DOCDTL_PHARM_REC.DFAB;
                string dVal = OBJ_FM_NFE_DOCDTL_REC.NFE_DETAIL_PHARM_TBL.NB_OBJ_FM_NFE_DOCDTL_PHARM_REC.DVAL;


                NFeRastro400VO Rastro = new NFeRastro400VO();
                // nLote is copied raw, and qLote uses 3 decimals.
                Rastro.nLote = nLote;
                Rastro.qLote = DecimalFormaterDelimiter(qLote, 3);
                try
                {
                    if (!string.IsNullOrEmpty(dFab))
                        Rastro.dFab = dFab.ToStrDateTimeFormat("yyyy-MM-dd");

                    if (!string.IsNullOrEmpty(dVal))
                        Rastro.dVal = dVal.ToStrDateTimeFormat("yyyy-MM-dd");
                }
                catch (Exception ex)
                {
                    // The message embeds the entire input document and the original exception
                    // text.
                    throw new Exception("Tag DFAB e DVAL estão com data fora de padrão no documento:\n " + _document + "\n\n\n" + ex.ToString());
                }
                // A rastro object is returned whenever the pharmacy table exists, even if every
                // one of its values is empty.
                return Rastro;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Parses with the current culture. Null, empty, non-numeric, zero and negative values all
        /// give null; a positive value is formatted from the original text, not from the parsed
        /// number.
        /// </summary>
        private string ConvertProdValueToString(string value)
        {
            double decimalString;

            if (Double.TryParse(value, out decimalString))
                if (decimalString > 0) 
                    return DecimalFormaterDelimiter(value, 2);

            return null;
        }


        /// <summary>
        /// Returns null when the import header is missing or all null. With no adi, the DI is kept
        /// only if at least one header field is non-empty.
        /// </summary>
        private NFeDI400VO CreateDI(OBJ_NFE_INFO OBJ_NFE_INFO, OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC)
        {
            NFeDI400VO importDeclaration = new NFeDI400VO();

            // IsAllNull on the import header keeps an all-empty record from producing a DI.
            if (OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_IMPORT_HDR_REC != null && !OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_IMPORT_HDR_REC.IsAllNull)
            {

                importDeclaration.nDI = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_IMPORT_HDR_REC.NDI);
                importDeclaration.dDI = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_IMPORT_HDR_REC.DDI);
                // The '?.' makes a missing entity record give a null CNPJ instead of throwing.
                importDeclaration.CNPJ = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ENTITY_REC?.CNPJ);
                importDeclaration.xLocDesemb = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_IMPORT_HDR_REC.XLOCDESEMB);
                importDeclaration.UFDesemb = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_IMPORT_HDR_REC.UFDESEMB);
                importDeclaration.dDesemb = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_IMPORT_HDR_REC.DDESEMB);
                // tpViaTransp, tpIntermedio and cExportador come from the header rather than from
                // the import record.
                importDeclaration.tpViaTransp = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.TP_VIA_TRANSP);
                importDeclaration.vAFRMM = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_IMPORT_HDR_REC.AFRMM_VALUE);
                importDeclaration.tpIntermedio = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.TP_INTERMEDIO);
                if (OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ENTITY_REC != null)
                    importDeclaration.UFTerceiro = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ENTITY_REC.IBG_ESTADO);
                importDeclaration.cExportador = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.CEXPORTADOR);

                NFeAdi400VO adi = CreateDIAdi(OBJ_NFE_INFO, OBJ_FM_NFE_DOCDTL_REC);
                if (adi != null)
                {
                    // A new list holds the single adi of this item.
                    importDeclaration.adi = new ArrayList();
                    importDeclaration.adi.Add(adi);
                }
                else
                {
                    // CNPJ is not in this list, so a DI whose only value is a CNPJ is dropped.
                    if (!AnyStringAreNotNull(
                            new string[] {
                            importDeclaration.nDI, importDeclaration.dDI
                            ,importDeclaration.xLocDesemb, importDeclaration.UFDesemb
                            ,importDeclaration.dDesemb, importDeclaration.tpViaTransp
                            ,importDeclaration.vAFRMM, importDeclaration.tpIntermedio
                            ,importDeclaration.UFTerceiro, importDeclaration.cExportador}))
                        return null;
                }
                return importDeclaration;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Each item contributes at most one adi.
        /// </summary>
        private NFeAdi400VO CreateDIAdi(OBJ_NFE_INFO OBJ_NFE_INFO, OBJ_FM_NFE_DOCDTL_REC OBJ_FM_NFE_DOCDTL_REC)
        {
            NFeAdi400VO NFeAdi = new NFeAdi400VO();

            NFeAdi.nAdicao = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.NADICAO);
            NFeAdi.nSeqAdic = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.NSEQADIC);
            NFeAdi.cFabricante = SetAnyString(OBJ_FM_NFE_DOCDTL_REC.CFABRICANTE);
            // vDescDI is skipped when it is null. An empty string passes this check, but the
            // formatter then returns null for it.
            if (OBJ_FM_NFE_DOCDTL_REC.VDESCDI != null)
                NFeAdi.vDescDI = DecimalFormaterDelimiter(OBJ_FM_NFE_DOCDTL_REC.VDESCDI, 2);
            // CreateDI calls this only after checking that NFE_IMPORT_HDR_REC is non-null.
            NFeAdi.nDraw = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_IMPORT_HDR_REC.NUM_ACDRAW);

            // Returns null, which omits adi, when every adi field is empty.
            if (!AnyStringAreNotNull(new[] {
                NFeAdi.nAdicao, NFeAdi.nSeqAdic, NFeAdi.cFabricante,
                NFeAdi.vDescDI, NFeAdi.nDraw
                })) return null;

            return NFeAdi;
        }

        /// <summary>
        /// Returns true at the first non-empty string; an empty array, or one holding only null or
        /// empty entries, gives false.
        /// </summary>
        private bool AnyStringAreNotNull(string[] list)
        {
            foreach (string item in list)
                if (!string.IsNullOrEmpty(item))
                    return true;

            return false;
        }

        /// <summary>
        /// Returns null for empty input, so callers can leave the element out.
        /// </summary>
        private string DecimalFormaterDelimiter(string num, int delimitador)
        {
            // Whitespace-only text is not empty, so it is handed to the formatter. The decimal
            // count is forwarded along with a fixed third argument of 1.
            if (!string.IsNullOrEmpty(num))
                return RetailUtilities.Instance.FormaterDecimal(new object[] { num, delimitador, 1 }).ToString();

            return null;
        }

        /// <summary>
        /// Used for both cEAN and cEANTrib.
        /// </summary>
        private string GetAValue(string text)
        {
            return string.IsNullOrEmpty(text) ? "SEM GTIN" : text;
        }

        private void FillNFeDadosAdic(OBJ_NFE_INFO OBJ_NFE_INFO, NFeInfNFe400VO infNFe)
        {
            // dadosAdic is always attached, whatever its parts end up containing.
            DadosAdic dadosAdic = new DadosAdic();

            //Printer Key
            FillPrinterKey(OBJ_NFE_INFO, dadosAdic);

            //Job Key
            dadosAdic.Jobkey = CreateJobKey(OBJ_NFE_INFO);

            //Contigency Printer Key
            FillContigencyPrinterKey(OBJ_NFE_INFO, dadosAdic);

            //Dane
            FillNaoImprimirDocumento(OBJ_NFE_INFO, dadosAdic);

            // FiscalDocId has to be non-null; its Id is also the value InsertProcess stores.
            dadosAdic.FiscalDocId = OBJ_NFE_INFO.FiscalDocId.Id.ToString();

            infNFe.dadosAdic = dadosAdic;
        }

        private void FillNaoImprimirDocumento(OBJ_NFE_INFO OBJ_NFE_INFO, DadosAdic dadosAdic)
        {
            string peitId = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.PRINTER_ID);
            // Only the exact spellings "boleto" and "BOLETO" set this flag, unlike the
            // case-insensitive test in FillPrinterKey.
            if (peitId == "boleto" || peitId == "BOLETO")
                dadosAdic.NaoImprimirDocumento = "";
        }

        /// <summary>
        /// Applies the same transformation as FillPrinterKey, but never registers the printer with
        /// the OS.
        /// </summary>
        private void FillContigencyPrinterKey(OBJ_NFE_INFO OBJ_NFE_INFO, DadosAdic dadosAdic)
        {
            // PRINTER_ID is read without SetAnyString; the null-or-empty check covers both cases.
            string printerKey = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.PRINTER_ID;
            if (!string.IsNullOrEmpty(printerKey))
                if (printerKey.ToLower() != "boleto")
                {
                    string d = printerKey.Replace("@TCP:", "");
                    d = d.Replace(@"\\", "");
                    char c = '\\';
                    d = d.Replace(c, '@');
                    // For the same PRINTER_ID this equals PrinterKey, so the two keys carry the
                    // same value.
                    dadosAdic.ContingencyPrinterKey = d;
                }
        }

        private void FillNfeDest(OBJ_NFE_INFO OBJ_NFE_INFO, NFeInfNFe400VO infNFe)
        {
            NFeDest400VO dest = new NFeDest400VO();
            // Sets CNPJ or CPF on dest; if both are empty, neither is set, unlike the issuer.
            ChoiseBetweenCnpjAndCpfDest(OBJ_NFE_INFO, dest);

            // NFE_ADDRESSEE_REC has to be non-null; the call above already dereferences it.
            dest.xNome = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.RAZAO_SOCIAL);
            dest.enderDest = CreateEnderDest(OBJ_NFE_INFO);
            // indIEDest comes from the header, not from the recipient record.
            dest.indIEDest = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.IND_IE_DEST);
            dest.IE = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.INSCR_ESTADUAL);
            dest.ISUF = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.SUFRAMA);
            dest.IM = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.INSCR_MUNICIPAL);
            dest.email = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.EMAIL);

            infNFe.dest = dest;
        }

        private NFeEndereco400VO CreateEnderDest(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            NFeEndereco400VO enderDest = new NFeEndereco400VO();
            enderDest.xLgr = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.ENDERECO);
            // A missing street number becomes "0".
            enderDest.nro = GetNumero(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.NUM);
            enderDest.xCpl = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.COMPLEMENTO);
            enderDest.xBairro = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.BAIRRO);
            enderDest.cMun = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.COD_MUN);
            enderDest.xMun = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.CIDADE);
            enderDest.UF = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.ESTADO);
            // The issuer's CEP and phone rules apply to the recipient as well.
            enderDest.CEP = GetEmitCEP(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.CEP);
            enderDest.cPais = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.COD_PAIS);
            // xPais is taken from SISCOMEX_ID.
            enderDest.xPais = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.SISCOMEX_ID);
            enderDest.fone = GetEmitFone(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.FONE);
            return enderDest;
        }

        private void ChoiseBetweenCnpjAndCpfDest(OBJ_NFE_INFO OBJ_NFE_INFO, NFeDest400VO dest)
        {
            // Holds the cleaned value only until it is assigned.
            string destCPFOrCNPJ = "";
            if (!string.IsNullOrEmpty(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.CNPJ))
            {
                // Dashes are removed before padding. The CPF is not padded at all.
                destCPFOrCNPJ = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.CNPJ.Replace("-", "").PadLeft(14, '0');

                dest.CNPJ = destCPFOrCNPJ;

            }
            else if (!string.IsNullOrEmpty(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.CPF))
            {
                destCPFOrCNPJ = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ADDRESSEE_REC.CPF.Replace("-", "");

                dest.CPF = destCPFOrCNPJ;
            }
        }

        private void FillNFeEmit(OBJ_NFE_INFO OBJ_NFE_INFO, NFeInfNFe400VO infNFe)
        {
            // The address is built first and then attached to emit.
            NFeEndereco400VO enderEmit = new NFeEndereco400VO();
            enderEmit.xLgr = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.ENDERECO);
            enderEmit.xCpl = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.COMPLEMENTO);
            enderEmit.xBairro = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.BAIRRO);
            enderEmit.cMun = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.COD_MUN);
            enderEmit.nro = GetNumero(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.NUM);
            enderEmit.xMun = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.CIDADE);
            // ESTADO must be non-null here, because ToString is called on it directly. GetId also
            // reads it as a number.
            enderEmit.UF = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.ESTADO.ToString();
            enderEmit.CEP = GetEmitCEP(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.CEP);
            enderEmit.cPais = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.COD_PAIS);
            // The issuer's country name is fixed; only the code comes from the input.
            enderEmit.xPais = "BRASIL";
            enderEmit.fone = GetEmitFone(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.FONE);

            NFeEmit400VO emit = new NFeEmit400VO();

            emit.enderEmit = enderEmit;
            emit.xNome = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.RAZAO_SOCIAL);
            emit.xFant = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.FANTASIA);
            // IE falls back to "ISENTO" when empty.
            emit.IE = GetInscricaoEstadualEmit(OBJ_NFE_INFO);
            emit.IEST = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.INSCR_ESTADUAL_ST);
            emit.IM = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.INSCR_MUNICIPAL);
            // CNAE appears only when the municipal registration is present.
            emit.CNAE = GetCODCnaeEmit(OBJ_NFE_INFO);
            emit.CRT = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.COD_REG_TRIB);

            // Sets CNPJ, CPF or, when both are empty, a CNPJ made of 14 zeros.
            ChoiseBetweenCnpjAndCpfEmit(OBJ_NFE_INFO, ref emit);

            infNFe.emit = emit;

        }

        /// <summary>
        /// CNAE is sent only together with a municipal registration; without one it is dropped.
        /// </summary>
        private string GetCODCnaeEmit(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            string cnae = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.COD_CNAE);
            string inscMunicipal = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.INSCR_MUNICIPAL);


            // Example: COD_CNAE "1234567" with an empty INSCR_MUNICIPAL gives null.
            if (!string.IsNullOrEmpty(inscMunicipal))
                return cnae;

            return null;
        }

        private string GetInscricaoEstadualEmit(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            var ie = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.INSCR_ESTADUAL;
            // An empty state registration is sent as "ISENTO".
            if (string.IsNullOrEmpty(ie))
                ie = "ISENTO";
            return ie;
        }

        /// <summary>
        /// Example: "+1 23-45" becomes "12345".
        /// </summary>
        private string GetEmitFone(string foneemit)
        {
            // A missing phone is sent as nine zeros. Dashes, plus signs and spaces are removed.
            return !string.IsNullOrEmpty(foneemit) ?
                foneemit.Replace("-", "").Replace("+", "").Replace(" ", "")
                : "000000000";
        }

        /// <summary>
        /// Also used for the recipient's address.
        /// </summary>
        private string GetEmitCEP(string CEP)
        {
            // Example: "1234-567" becomes "01234567".
            if (!string.IsNullOrEmpty(CEP))
                return CEP.Replace("-", "").PadLeft(8, '0');

            // A missing CEP gives null, so the element stays unset.
            return null;
        }

        /// <summary>
        /// Used for both the issuer's and the recipient's street numbers.
        /// </summary>
        private string GetNumero(string NUM)
        {
            return string.IsNullOrEmpty(NUM) ? "0" : NUM;
        }

        /// <summary>
        /// Same precedence as for the recipient: CNPJ first, then CPF, then a CNPJ of 14 zeros.
        /// </summary>
        private void ChoiseBetweenCnpjAndCpfEmit(OBJ_NFE_INFO OBJ_NFE_INFO, ref NFeEmit400VO emit)
        {
            string destCPFOrCNPJ = "";
            if (!string.IsNullOrEmpty(
                OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.CNPJ))
            {
                destCPFOrCNPJ =
                    OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.CNPJ.Replace("-", "").PadLeft(14, '0');
                emit.CNPJ = destCPFOrCNPJ;
            }
            else if (!string.IsNullOrEmpty(
                OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.CPF))
            {
                destCPFOrCNPJ =
                    OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.CPF.Replace("-", "");
                emit.CPF = destCPFOrCNPJ;
            }
            else
                //Caso seja uma nota complementar, ela não vai possuir CNPJ nem CPF. No XSD do schema não tem como nulo, nem em branco.
                emit.CNPJ = "".PadLeft(14, '0');


        }

        private void FillNFeIDE400(OBJ_NFE_INFO OBJ_NFE_INFO, NFeInfNFe400VO infNFe)
        {
            NFeIDE400VO ide = new NFeIDE400VO();
            // cUF is IBG_ESTADO copied raw, while the access key starts with ESTADO.
            ide.cUF = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.IBG_ESTADO;
            // cNF is the same 8-digit value that is used in the access key.
            ide.cNF = GetcNF(OBJ_NFE_INFO);
            ide.natOp = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.COD_NATUREZA_OP);
            ide.mod = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_DOC_TYPE);
            ide.serie = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.SERIE_DOCFIS);
            // nNF is written unpadded, while the key pads it to 9 digits.
            ide.nNF = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NUM_DOCFIS);
            // dhEmi uses the same converted date as the key's yyMM part.
            ide.dhEmi = GetEmissionDateTime(OBJ_NFE_INFO);
            ide.dhSaiEnt = GetDataSaida(OBJ_NFE_INFO);
            ide.tpNF = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.UTILIZATION_MODE);
            ide.idDest = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.ID_DEST);
            ide.cMunFG = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.COD_MUN);
            // tpImp is fixed at "1".
            ide.tpImp = "1";
            // Follows the same rule as GetTpEmis, which fills the key digit, so the two agree.
            ide.tpEmis = GetTpEmisToIde(OBJ_NFE_INFO);
            // cDV repeats the check digit, which is the last character of the key built in GetId.
            ide.cDV = Convert.ToString(infNFe.Id.Last());
            ide.tpAmb = _tpAmb;
            ide.finNFe = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.FIN_NFE);
            ide.indFinal = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.IND_FINAL);
            ide.indPres = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.IND_PRES);
            ide.procEmi = SetAnyString(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.PROC_EMISS_NFE);
            // verProc is a fixed text and is not read from the input.
            ide.verProc = "JalvaTec NFe 4580";
            // NFref collects item-level NFe keys, one entry per distinct key, and ECF references
            // whose model, number and COO are all filled in.
            ide.NFref = CreateNfRef(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC);

            infNFe.ide = ide;
        }

        private ArrayList CreateNfRef(OBJ_FM_NFE_DOCHDR_REC OBJ_FM_NFE_DOCHDR_REC)
        {
            // An empty list is returned when there are no references; it is never null.
            var lista = new ArrayList();

            NFRef400VO refer;

            // Items with an empty referenced key are filtered out before duplicates are removed.
            foreach (var item in OBJ_FM_NFE_DOCHDR_REC.OBJ_FM_NFE_DOCDTL_REC
                .Where(i => !string.IsNullOrEmpty(i.CHAVE_ACESSO_NFE_REFER))
                .DistinctBy(i => i.CHAVE_ACESSO_NFE_REFER))
            {
                refer = new NFRef400VO();
                refer.refNFe = item.CHAVE_ACESSO_NFE_REFER;
                lista.Add(refer);
            }

            // Distinctness here is by the ECF model, number and COO, so repeated ECF references
            // produce a single entry.
            foreach (var item in OBJ_FM_NFE_DOCHDR_REC.OBJ_FM_NFE_DOC_REFER_REC
                .DistinctBy(i => new { i.NB_ECF_MODELO_REFER, i.NB_ECF_NUMERO_REFER, i.NB_ECF_COO_NUMERO_REFER }))
            {
                // An entry that is missing any of the three fields is skipped.
                if (!string.IsNullOrEmpty(item.NB_ECF_MODELO_REFER)
                    && !string.IsNullOrEmpty(item.NB_ECF_NUMERO_REFER)
                    && !string.IsNullOrEmpty(item.NB_ECF_COO_NUMERO_REFER))
                {
                    refer = new NFRef400VO();
                    refer.refECF = new RefECF400VO();
                    refer.refECF.mod = item.NB_ECF_MODELO_REFER;
                    refer.refECF.nECF = item.NB_ECF_NUMERO_REFER;
                    refer.refECF.nCOO = item.NB_ECF_COO_NUMERO_REFER;
                    lista.Add(refer);
                }
            }
            return lista;
        }

        /// <summary>
        /// Contingency status forces "4". Otherwise the input type is used, and "1" when it is
        /// empty.
        /// </summary>
        private string GetTpEmisToIde(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            if (OBJ_NFE_INFO.FiscalDocId.Status == "NFE_P_CO")
                return "4";
            else if (!string.IsNullOrEmpty(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.TIP_EMISS_NFE))
                return OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.TIP_EMISS_NFE;
            else
                return "1";
        }

        /// <summary>
        /// The offset is the 6 characters starting at the first '-' of DATA_EMISSAO_TZ, for example
        /// "-03:00", and it is appended to HORA_ENT_SAI. If there is no '-', Substring throws.
        /// </summary>
        private string GetDataSaida(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            var dtsaida = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.HORA_ENT_SAI;
            var dtemissao = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.DATA_EMISSAO_TZ;
            var timeZone = "";

            if (!string.IsNullOrEmpty(dtemissao))
            {
                var startIndex = dtemissao.IndexOf('-');
                // IndexOf returns -1 when there is no '-', and Substring(-1, 6) then throws; this
                // runs even when HORA_ENT_SAI is empty.
                timeZone = dtemissao.Substring(startIndex, 6);
            }

            if (!string.IsNullOrEmpty(dtsaida))
            {
                // The zone text is appended directly to the exit time before conversion.
                dtsaida += timeZone;
                return RetailUtilities.Instance.ConvertDateTime(dtsaida);
            }
            // No exit time means no dhSaiEnt.
            return null;
        }

        /// <summary>
        /// Splits the 44-digit key after "NFe" into numbers of 18, 18 and 8 digits (positions 0, 18
        /// and 36) for the control table.
        /// </summary>
        private void InsertProcess(string id, OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            // Remove(0, 3) drops "NFe", leaving the 44 digits.
            string newId = id.Remove(0, 3);
            // By position, the first slice holds cUF, yyMM and the first 12 CNPJ digits. The
            // second holds the last 2 CNPJ digits, mod, serie, nNF, tpEmis and the first cNF
            // digit. The third holds the last 7 cNF digits and the check digit. 18 digits fit in a
            // long, whose maximum has 19.
            long estado = long.Parse(newId.Substring(0, 18));
            long lastDateTimeId = long.Parse(newId.Substring(18, 18));
            // long.Parse throws FormatException if any slice holds a non-digit.
            long cnpj_emit = long.Parse(newId.Substring(36, 8));
            int fiscalId = GetFiscalId(OBJ_NFE_INFO);
            int isContingency = IsContingency(OBJ_NFE_INFO);

            // The row is written before the rest of the document is built.
            _nfeDAO.InsertControlDocumentsFiscalDocId(estado, lastDateTimeId, cnpj_emit, fiscalId, isContingency);
        }

        private int GetFiscalId(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            return OBJ_NFE_INFO.FiscalDocId.Id;
        }

        private int IsContingency(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            // 1 for status "NFE_P_CO", 0 for every other status.
            return OBJ_NFE_INFO.FiscalDocId.Status == "NFE_P_CO" ? 1 : 0;
        }

        /// <summary>
        /// The key is cUF(2) + AAMM(4) + CNPJ(14) + mod(2) + serie(3) + nNF(9) + tpEmis(1) +
        /// cNF(8), which is 43 digits, plus 1 check digit. A field longer than its width makes the
        /// key longer, and the fixed slices in InsertProcess then no longer match.
        /// </summary>
        private string GetId(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            // Converting ESTADO to a number drops leading zeros, so "05" would contribute a single
            // digit and shift the rest of the key.
            var estado = OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.ESTADO.ToInt64();
            var anoMes = GetDateTimeYearMonth(OBJ_NFE_INFO);
            var tpEmis = GetTpEmis(OBJ_NFE_INFO);
            // CNPJ, serie, nNF and cNF are zero-padded to 14, 3, 9 and 8 digits; cUF, yyMM and mod
            // are not padded.
            var cnpj = GetCnpjEmit(OBJ_NFE_INFO);
            // The model is fixed at 55 in the key, while ide.mod comes from NFE_DOC_TYPE.
            long mod = 55;
            var serie = GetSerie(OBJ_NFE_INFO);
            var nnf = GetNNf(OBJ_NFE_INFO);
            var cNF = GetcNF(OBJ_NFE_INFO);
            // These 43 digits, without the check digit, are the input to CheckVerifierDigit.
            var id = $"{estado}{anoMes}{cnpj}{mod}{serie}{nnf}{tpEmis}{cNF}";
            return $"NFe{id}{RetailUtilities.Instance.CheckVerifierDigit(id)}";
        }

        private string GetcNF(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            return StringPadLeft(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.ALEATORY_NUMBER, 8, '0');
        }

        private string GetNNf(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            return StringPadLeft(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NUM_DOCFIS, 9, '0');
        }


        private string GetSerie(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            return StringPadLeft(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.SERIE_DOCFIS, 3, '0');
        }

        private string GetCnpjEmit(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            // A null CNPJ becomes 14 zeros through StringPadLeft.
            return StringPadLeft(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.NFE_ISSUER_REC.CNPJ?.Replace("-", ""), 14, '0');
        }

        /// <summary>
        /// PadLeft never truncates: "123" padded to 8 is "00000123", and a 10-character value stays
        /// 10 characters long.
        /// </summary>
        private string StringPadLeft(string STRING, int quant, char value)
        {
            // Empty input gives all fill characters, so a missing number still keeps its width in
            // the key.
            return string.IsNullOrEmpty(STRING) ? "".PadLeft(quant, value) : STRING.PadLeft(quant, value);
        }

        /// <summary>
        /// Like GetTpEmisToIde, an empty TIP_EMISS_NFE falls back to "1", so the key always keeps
        /// that digit.
        /// </summary>
        private string GetTpEmis(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            return OBJ_NFE_INFO.FiscalDocId.Status == "NFE_P_CO" ?
                "4"
                :
                (string.IsNullOrEmpty(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.TIP_EMISS_NFE) ? "1" : OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.TIP_EMISS_NFE);
        }

        /// <summary>
        /// Public, but within this class only GetId calls it.
        /// </summary>
        public string GetDateTimeYearMonth(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            // The slicing depends on RetailUtilities.ConvertDateTime returning text that starts
            // with a four-digit year and a two-digit month.
            var emissionDateTime = GetEmissionDateTime(OBJ_NFE_INFO);

            // Expects text shaped like "yyyy-MM..." and takes "yyMM" from it; a shorter string
            // throws.
            return $"{emissionDateTime.Substring(2, 2)}{emissionDateTime.Substring(5, 2)}";
        }

        private string GetEmissionDateTime(OBJ_NFE_INFO OBJ_NFE_INFO)
        {
            // DATA_EMISSAO is converted even when DATA_EMISSAO_TZ is present and then replaces the
            // result.
            var emissionDateTime =
                RetailUtilities.Instance.ConvertDateTime(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.DATA_EMISSAO);

            // The time-zone version takes precedence when it is present.
            if (!string.IsNullOrEmpty(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.DATA_EMISSAO_TZ))
                emissionDateTime =
                    RetailUtilities.Instance.ConvertDateTime(OBJ_NFE_INFO.OBJ_FM_NFE_DOCHDR_REC.DATA_EMISSAO_TZ);
            
            return emissionDateTime;
        }

        /// <summary>
        /// Whitespace-only input is not empty and is returned unchanged.
        /// </summary>
        public string SetAnyString(String @string, bool empty = false)
        {
            // Empty input returns null, which omits the element, or "" when empty is true, which
            // writes it blank.
            return string.IsNullOrEmpty(@string) ? (empty ? "" : null) : @string;
        }
    }
}
