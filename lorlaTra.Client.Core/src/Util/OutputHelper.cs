/*
 * Routes an incoming file's content to one or more configured outputs and writes it, transformed
 * or not, into each output's target folder. The byte and single-Guid RouteFiles overloads turn
 * their input into the string form, and the string RouteFiles then picks outputs in one of three
 * ways: from an explicit Guid list, from an assembly's "Guid|name" results, or from mapper output.
 * In the last two cases zip content is expanded first. For each output, MoveFileTargetDirectory
 * saves a work copy and checks it against a regex, then applies padding, assembly, mapper, XSLT or
 * validation-mapper transformations plus schema checks, picks a subfolder in
 * ValidationDirectoryOutput and writes through MoveFilesTransformed. State shared between these
 * calls is the transport-action Guid, the send-unprocessed flag and the per-thread schema error
 * list, and several steps overwrite the flag in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Text;
using PSystem.Infinitri.Messaging.Mapping;
using Ude;
using lorlaTra.Client.Core.Controller;
using lorlaTra.Client.Core.Controller.Logger;
using lorlaTra.Client.Interface.Model.Credentials;
using lorlaTra.Client.Interface.Model.LogTrace;
using lorlaTra.Client.Interface.Model.Output;
using lorlaTra.Client.Interface.Model.XmlConfiguration;
using lorlaTra.Client.Interface.Interfaces.DirectoryDistributorService;
using lorlaTra.Client.Interface.Interfaces.Transformation;
using System.Text.RegularExpressions;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace lorlaTra.Client.Core.Util
{
    /// <summary>
    /// Every RouteFiles and transformation call overwrites the instance fields, so an instance
    /// carries the state of the file it is currently routing; Dispose releases nothing.
    /// </summary>
    public class OutputHelper : IDisposable
    {
        /// <summary>
        /// Set by the string RouteFiles. It names the work folder under WorkFolderDirectory,
        /// selects the transport action handed to transformation assemblies, and tags files written
        /// to the unprocessed area.
        /// </summary>
        private Guid _transportActionGuid;
        /// <summary>
        /// Starts true. ExecuteValidationMappersProcess, TransformingContent, ProcessTransformXML
        /// and MoveFileTargetDirectory all rewrite it. MoveFileTargetDirectory reads it to decide
        /// whether an empty transformation result is copied to unprocessed or the input file is
        /// deleted.
        /// </summary>
        private bool _sendUnprocessed = true;
        /// <summary>
        /// Static per thread, so every OutputHelper instance on one thread shares one error list;
        /// ValidatorSchema clears it at the start of each validation, and callers read Count right
        /// after the call.
        /// </summary>
        [ThreadStatic]
        private static List<string> _errorMessages;

        /// <summary>
        /// Builds no state. A non-empty server name only leads to a log line when TransformerHelper
        /// reports that mapper server as not running; packageMappers and globalFolder are not read.
        /// </summary>
        public OutputHelper(string server = "", string packageMappers = "", string globalFolder = "")
        {
            if (!string.IsNullOrEmpty(server))
                if (!TransformerHelper.Instance.IsRunningServerMapper(server)) LogHelper.Info("Não será utilizado o servidor de transformação '{0}'.", server);
        }

        /// <summary>
        /// Realiza a mudança do arquivo para sua pasta final
        /// Verifica o Output para validar os processos necessários
        /// </summary>
        /// <param name="identifier"> </param>
        /// <param name="outputGuid"></param>
        /// <param name="contents"></param>
        /// <param name="transportActionId"></param>
        /// <param name="encoding"></param>
        public void RouteFiles(string identifier, Guid outputGuid, string contents, Guid transportActionId, FileInfo fileInfo, Encoding encoding = null)
        {
            // Encoding.Default is the fallback in every text overload, so callers that omit an
            // encoding decode with the machine's default code page.
            if (encoding == null) encoding = Encoding.Default;
            // Wrapping the single Guid in a GuidList sends the call down the explicit-Guid branch
            // of the string RouteFiles, skipping assembly and mapper lookup; a file whose
            // extension is ".pdf" is therefore not routed by this overload at all.
            var outputDetail = new OutputDetailVO {GuidList = new GuidList {Guid = new List<Guid> {outputGuid}}};
            RouteFiles(identifier, outputDetail, contents, transportActionId, fileInfo, encoding);
        }

        /// <summary>
        /// Mover o arquivo em bytes direto para as pastas configuradas.
        /// </summary>
        /// <param name="identifier"> Nome do arquivo.</param>
        /// <param name="outputDetail"> Instância com as configurações de envio do arquivo.</param>
        /// <param name="fileBytes"> Conteúdo do arquivo em bytes.</param>
        /// <param name="transportActionId"> Id do transport action que está realizando o envio.</param>
        /// <param name="fileInfo"> Instância do arquivo que será manipulado.</param>
        public void RouteFiles(string identifier, OutputDetailVO outputDetail, byte[] fileBytes, Guid transportActionId, FileInfo fileInfo)
        {
            // A caller that passes no encoding reaches this overload and not the byte[] overload
            // with an optional encoding, because C# prefers the candidate that needs no default
            // argument. Calls that do pass an encoding go to the text overload.
            LogHelper.Debug("############-----------Executando método RouteFiles para Array de Bytes ------------######################", identifier);
            try
            {
                // Only the explicit Guid list is used for binary content; with an empty list or
                // only AssemblyInfo/MapperList this overload does nothing.
                if (outputDetail.GuidList != null && outputDetail.GuidList.Guid != null && outputDetail.GuidList.Guid.Count > 0)
                {
                    // The extension test is exact and case-sensitive, so a file ending in ".PDF"
                    // falls through and nothing is written.
                    if (fileInfo.Extension == ".pdf")
                    {
                        LogHelper.Info("#####-------Iniciando o roteamento do arquivo '{0}' utilizando lista de Guids------#######", identifier);
                        foreach (var guid in outputDetail.GuidList.Guid)
                        {
                            LogHelper.Info("Iniciando o roteamento do arquivo '{0}' utilizando a Output. Tipo de dados BYTES. GUID: {0}", guid);
                            var outputDirectory = ConnectorApplicationManager.Instance.GetOutputDirectory(guid);
                            // IsValidate asks for a regex check over text, which cannot be applied
                            // to PDF bytes. Outputs with that flag are skipped with only a debug
                            // log, while the other Guids in the list are still handled.
                            if (!outputDirectory.IsValidate)
                                MoveFileTargetDirectory(identifier, outputDirectory, fileBytes, null, fileInfo);
                            else
                                LogHelper.Debug("O arquivo não será movido para o diretório, pois a propriedade IsValidate está como 'true' e não é possível validar o conteúdo de um arquivo PDF", identifier);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Debug("Erro ao processar o arquivo '{0}'. Mensagem: '{1}'", identifier, ex.Message);
                LogHelper.Error("Erro ao processar o arquivo '{0}'. StackTrace: '{1}'", identifier, ex.ToString());
                // Any exception, including one rethrown by the byte MoveFileTargetDirectory,
                // stores the original bytes in the unprocessed area under the current
                // _transportActionGuid, and the method returns normally.
                var unprocessedPath = AuthenticationHelper.WriteFileInUnprocessed(identifier, fileBytes, _transportActionGuid, new CredentialsVO());
                LogHelper.Debug("Erro ao processar o arquivo: '{0}'. O arquivo será movido para a pasta: '{1}'", identifier, unprocessedPath);
            }
        }



        /// <summary>
        /// Realiza a mudança do arquivo para sua pasta final
        /// Verifica o Output para validar os processos necessários
        /// </summary>
        /// <param name="identifier"> </param>
        /// <param name="outputDetail"></param>
        /// <param name="contents"></param>
        /// <param name="transportActionId"></param>
        /// <param name="encoding"></param>
        public void RouteFiles(string identifier, OutputDetailVO outputDetail, byte[] contents, Guid transportActionId, FileInfo fileInfo, Encoding encoding = null)
        {
            if (encoding == null) encoding = Encoding.Default;
            // IsContentCompressed looks for ".zip" anywhere in the full path, ignoring case. Zip
            // files travel on as Base64 text so the string path can carry binary data; other files
            // are decoded with the given encoding.
            var isContentCompressed = IsContentCompressed(fileInfo.FullName);
            // Example: the bytes 0x41 0x42 of "a.txt" decoded as ASCII become "AB", while the same
            // bytes named "a.zip" become "QUI=". The string overload decodes that Base64 again
            // only when the identifier ends in lowercase ".zip".
            var contentsFile = isContentCompressed ? Convert.ToBase64String(contents) : encoding.GetString(contents);
            RouteFiles(identifier, outputDetail, contentsFile, transportActionId, fileInfo, encoding);
        }

        /// <summary>
        /// Routing precedence is a non-empty GuidList first, then AssemblyInfo, then MapperList.
        /// Exceptions that escape any branch are caught at the end and the whole content is written
        /// to unprocessed.
        /// </summary>
        public void RouteFiles(string identifier, OutputDetailVO outputDetail, string contents, Guid transportActionId, FileInfo fileInfo, Encoding encoding = null)
        {
            // Stored first because the work folder, ExecuteByTransformationAssembly and the
            // unprocessed writes further down all read the field.
            _transportActionGuid = transportActionId;
            if (encoding == null) encoding = Encoding.Default;

            // Stripping the byte order mark here means regex checks, XPath reads and Base64
            // decoding start at the first real character.
            contents = RemoveBOM(contents);

            try
            {
                if (outputDetail.GuidList != null && outputDetail.GuidList.Guid != null && outputDetail.GuidList.Guid.Count > 0)
                {
                    // The test is the reverse of the binary overload's, so a .pdf file with a Guid
                    // list is skipped on this text path.
                    if (fileInfo.Extension != ".pdf")
                    {
                        LogHelper.Info("Iniciando o roteamento do arquivo {0} utilizando lista de Guids", identifier);
                        foreach (var guid in outputDetail.GuidList.Guid)
                        {
                            var outputDirectory = ConnectorApplicationManager.Instance.GetOutputDirectory(guid);
                            LogHelper.Info("Iniciando o roteamento do arquivo '{0}' utilizando lista de Guids", identifier);

                            // Every output receives the same contents. Failures inside
                            // MoveFileTargetDirectory's inner try are handled per output; anything
                            // it rethrows stops the remaining Guids and reaches the catch below.
                            MoveFileTargetDirectory(identifier, outputDirectory, contents, null, fileInfo, encoding);
                        }
                    }
                }
                else if (outputDetail.AssemblyInfo != null)
                {
                    // The assembly branch is taken only when no Guid list is set; the assembly,
                    // optionally after a mapper, decides the outputs and the file names.
                    LogHelper.Info("Iniciando o roteamento do arquivo '{0}' utilizando Assembly", identifier);
                    // Zip content at this point is the Base64 text produced by the byte overload.
                    if (identifier.EndsWith(".zip"))
                    {
                        LogHelper.Info("O arquivo '{0}' será descompactado para aplicar a regra de Assembly", identifier);
                        // Each archive entry is decoded with the same encoding, stripped of a BOM
                        // and processed under its entry name. Only the outer catch surrounds this
                        // loop, so one failing entry stops the remaining entries.
                        var filesExtract = CompressFileHelper.Decompress(Convert.FromBase64String(contents));
                        // A null result from Decompress means no entries are processed and nothing
                        // is logged.
                        if (filesExtract != null)
                            foreach (var fileExtract in filesExtract)
                                ProcessAssembly(fileExtract.Key, outputDetail, RemoveBOM(encoding.GetString(fileExtract.Value)), encoding, fileInfo);
                    }
                    else ProcessAssembly(identifier, outputDetail, contents, encoding, fileInfo);
                }
                else
                {
                    // Reached when there is neither a usable Guid list nor AssemblyInfo, so
                    // MapperList is the routing source here.
                    LogHelper.Info("Iniciando o roteamento do arquivo '{0}' utilizando Mapper", identifier);
                    if (identifier.EndsWith(".zip"))
                    {
                        LogHelper.Info("O arquivo '{0}' será descompactado para aplicar a regra de Mapper", identifier);
                        var filesExtract = CompressFileHelper.Decompress(Convert.FromBase64String(contents));
                        if (filesExtract != null)
                        {
                            foreach (KeyValuePair<string, byte[]> fileExtract in filesExtract)
                            {
                                // Each entry has its own try, so a failing entry is logged and
                                // written to unprocessed while the remaining entries are still
                                // routed.
                                try
                                {
                                    // Every mapper in MapperList is applied to the entry, so one
                                    // entry can reach outputs found by several mappers.
                                    foreach (var mapper in outputDetail.MapperList)
                                        ProcessMapper(fileExtract.Key, RemoveBOM(encoding.GetString(fileExtract.Value)), encoding, mapper, fileInfo);
                                }
                                catch (Exception ex)
                                {
                                    LogHelper.Debug("Erro ao processar o arquivo: '{0}'. Mensagem: {1}", fileExtract.Key, ex.Message);
                                    LogHelper.Error("Erro ao processar o arquivo: '{0}'. StackTrace: {1}", fileExtract.Key, ex.ToString());

                                    var contentsExtract = RemoveBOM(encoding.GetString(fileExtract.Value));
                                    // Only the failing entry, as decoded text under its own name,
                                    // goes to unprocessed, not the whole archive.
                                    var unprocessedPath = AuthenticationHelper.WriteFileInUnprocessed(fileExtract.Key, contentsExtract, _transportActionGuid, new CredentialsVO());

                                    LogHelper.Info("Erro ao processar o arquivo '{0}'. O arquivo será movido para a pasta: '{1}'", fileExtract.Key, unprocessedPath);
                                }
                            }
                        }


                    }
                    else
                    {
                        // Non-zip content goes through every mapper in order with the outer
                        // identifier and the full contents.
                        foreach (var mapper in outputDetail.MapperList)
                            ProcessMapper(identifier, contents, encoding, mapper, fileInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Debug("Erro ao processar o arquivo '{0}'. Mensagem: '{1}'", identifier, ex.Message);
                LogHelper.Error("Erro ao processar o arquivo '{0}'. StackTrace: '{1}'", identifier, ex.ToString());
                // For zip input the text written here is the Base64 form built by the byte
                // overload, not the original bytes.
                var unprocessedPath = AuthenticationHelper.WriteFileInUnprocessed(identifier, contents, _transportActionGuid, new CredentialsVO());
                LogHelper.Debug("Erro ao processar o arquivo: '{0}'. O arquivo será movido para a pasta: '{1}'", identifier, unprocessedPath);
            }
        }


        /// <summary>
        /// Executa as validações dos MapperDistributors contidos no Output e retorna se foram satisfeitas as condiçoes:
        ///     - TRUE: Tipo de encoding correspondente ao atributo Encoding,
        ///     - FALSE: Tipo de Encodind correspondente ao primeiro informado.
        /// </summary>
        /// <param name="outputDirectory">Output com a lista de MapperDistributors</param>
        /// <param name="contents">Conteúdo do processo inicial</param>
        /// <param name="transformedContent">Conteúdo resultante do processo</param>
        /// <param name="encoding">Conteúdo de codificação</param>
        /// <returns></returns>
        public string ExecuteValidationMappersProcess(OutputDirectory outputDirectory, Encoding encoding, string transformedContent, string contents, FileInfo fileInfo)
        {
            // Mappers run in list order and only while transformedContent is still empty, so the
            // first one that yields content wins and later ones do no work.
            // MoveFileTargetDirectory passes an empty string, so the first mapper runs.
            LogHelper.Debug("Executando validação do processo de Mapeadores");

            // Reset so a previous output's value does not carry over. TransformingContent and
            // ProcessTransformXML may set it to false, and that ends the loop after the current
            // mapper.
            _sendUnprocessed = true;
            foreach (var validationMapperVO in outputDirectory.ValidationMappers.ValidationMapper)
            {
                if (string.IsNullOrEmpty(transformedContent))
                {
                    // The TXT case never assigns valueSearch, so a "{valuesearch}" token in its
                    // NamePattern becomes an empty string.
                    string valueSearch = string.Empty;

                    switch (validationMapperVO.Type)
                    {
                        case ValidationTypeEnum.TXT:
                            transformedContent = TransformTxtType(outputDirectory, encoding, validationMapperVO, contents, transformedContent, fileInfo);
                            break;
                        case ValidationTypeEnum.XML:
                            transformedContent = TransformXMLType(outputDirectory, encoding, validationMapperVO, contents, transformedContent, fileInfo, out valueSearch);
                            break;
                        case ValidationTypeEnum.FILENAME:
                            transformedContent = TransformFileNameType(outputDirectory, encoding, validationMapperVO, contents, transformedContent, fileInfo, out valueSearch);
                            break;
                        case ValidationTypeEnum.DIRECTORY:
                            transformedContent = TransformDirectoryType(outputDirectory, encoding, validationMapperVO, contents, transformedContent, fileInfo, out valueSearch);
                            break;
                    }

                    // Example: NamePattern "{valuesearch}_saida.xml" with a file-name search on
                    // "pedido.txt" becomes "pedido.txt_saida.xml". The token match is
                    // case-sensitive, and nothing changes when the mapper produced no content.
                    if (!string.IsNullOrEmpty(transformedContent) && validationMapperVO.NamePattern != null)
                        outputDirectory.NamePattern = validationMapperVO.NamePattern.Replace("{valuesearch}", valueSearch);
                }

                // A false flag stops the loop even when transformedContent is still empty, so
                // later mappers are not tried for this output.
                if (!_sendUnprocessed)
                    break;

            }

            // An empty result tells MoveFileTargetDirectory that no mapper matched or that a
            // transformation or schema check failed.
            return transformedContent;
        }

        /// <summary>
        /// Fixed-position match: reads line LineNumber (1-based), takes Length characters from
        /// InitialPosition (0-based) and compares them with each distributor's ValueToResult.
        /// Example: LineNumber 2, InitialPosition 3 and Length 2 on a second line "ABCDEF" give
        /// "DE".
        /// </summary>
        private string TransformTxtType(OutputDirectory outputDirectory, Encoding encoding, ValidationMapperVO validationMapperVO, string contents, string transformedContent, FileInfo fileInfo)
        {
            try
            {
                if (!string.IsNullOrEmpty(validationMapperVO.LineNumber.ToString())
                    && !string.IsNullOrEmpty(validationMapperVO.InitialPosition.ToString())
                    && !string.IsNullOrEmpty(validationMapperVO.Length.ToString()))
                {
                    // Scanning stops as soon as the target line has been handled or passed, so
                    // lines after it are never read.
                    var stringReader = new StringReader(contents);
                    var currentLine = 0;
                    while (true)
                    {
                        // A null line means the text ended, so a document shorter than LineNumber
                        // finishes without a match and the content is returned unchanged.
                        var line = stringReader.ReadLine();
                        var isToBreak = false;

                        if (line == null)
                            break;

                        currentLine++;

                        // Reached when the target line's substring failed on the previous pass,
                        // since a successful read there sets isToBreak. With LineNumber zero or
                        // negative it is reached on the first line.
                        if (currentLine > validationMapperVO.LineNumber)
                        {
                            LogHelper.Debug("O documento informado possui menos linhas do que o valor informado para validação");
                            break;
                        }

                        if (currentLine == validationMapperVO.LineNumber)
                        {
                            string fieldValue = null;
                            try
                            {
                                // A line too short for InitialPosition plus Length throws here;
                                // the empty catch leaves fieldValue null, so no distributor is
                                // compared.
                                fieldValue = line.Substring(validationMapperVO.InitialPosition, validationMapperVO.Length);
                            }
                            catch (Exception)
                            {
                                // Não foi possível
                            }

                            if (fieldValue != null)
                            {
                                // The first distributor whose value matches exactly, with case, is
                                // used and the rest are ignored.
                                foreach (var mapperDistributorVO in validationMapperVO.MapperDistributors)
                                {
                                    if (mapperDistributorVO.ValueToResult == fieldValue)
                                    {
                                        // Set before transforming so the later schema log and the
                                        // final file name use the distributor's pattern.
                                        if (!string.IsNullOrEmpty(mapperDistributorVO.NamePattern))
                                            outputDirectory.NamePattern = mapperDistributorVO.NamePattern;

                                        // The distributor supplies the mapper, exception settings
                                        // and assembly, while the validation mapper still supplies
                                        // MapperType, RemoveWhiteSpaces and
                                        // ReturnOriginalDocument.
                                        transformedContent = ValidationMapperTransformContent(outputDirectory, encoding, validationMapperVO, fileInfo, mapperDistributorVO.MapperTransformation, mapperDistributorVO.MapperException, mapperDistributorVO.TransformationAssemblyName);
                                        if (mapperDistributorVO.NameSchemaValidator != null && !string.IsNullOrEmpty(transformedContent))
                                        {
                                            // ValidatorSchema refills the per-thread
                                            // _errorMessages; any entry empties the result, which
                                            // the caller treats as a failed transformation.
                                            ValidatorSchema(transformedContent, mapperDistributorVO.NameSchemaValidator);
                                            if (_errorMessages.Count > 0)
                                            {
                                                transformedContent = string.Empty;
                                                LogHelper.Debug("O arquivo: {0} não foi validado pelo schema: {1} e será movido para a pasta Unprocessed", fileInfo.FullName, mapperDistributorVO.NameSchemaValidator);
                                            }
                                            else LogHelper.Debug("O arquivo: {0} foi validado pelo schema: {1} e será movido para: {2}", fileInfo.FullName, mapperDistributorVO.NameSchemaValidator, outputDirectory.TargetDirectory);
                                        }
                                        break;
                                    }
                                }

                                // Set even when no distributor matched, so a non-matching value
                                // also ends the scan with transformedContent unchanged.
                                isToBreak = true;
                            }
                        }

                        if (isToBreak)
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; the caller receives whatever transformedContent held
                // when the exception occurred.
                LogHelper.Debug("Ocorreu um erro no processamento do ValidationMapper do tipo TXT. Mensagem: {0}", ex.Message);
                LogHelper.Error("Ocorreu um erro no processamento do ValidationMapper do tipo TXT. StackTrace: {0}", ex.ToString());
            }

            return transformedContent;
        }

        /// <summary>
        /// Re-reads the input file from disk instead of using the caller's in-memory text. Ude
        /// detects the file's encoding, and Encoding.Default is used when detection returns null.
        /// The text is then padded, passed through the assembly and the mapper, and handed to
        /// exception handling.
        /// </summary>
        private string ValidationMapperTransformContent(OutputDirectory outputDirectory, Encoding encoding, ValidationMapperVO validationMapperVO, FileInfo fileInfo, string mapperTransformation, MapperException mapperException, string transformationAssemblyName)
        {
            var arrayByteContentOriginal = System.IO.File.ReadAllBytes(fileInfo.FullName);
            var contentOriginal = File.ReadAllText(fileInfo.FullName, EncodingHelper.GetUdeEncoding(arrayByteContentOriginal) ?? Encoding.Default);

            // Applied again here because the text was re-read from disk and does not carry the
            // padding MoveFileTargetDirectory applied to its own copy.
            if (outputDirectory.LinePadLeft != 0 || outputDirectory.LinePadRight != 0)
                contentOriginal = TransformDocumentLinePad(contentOriginal, outputDirectory);

            var transformedContent = string.Empty;

            // The assembly runs before the mapper, so the mapper's input is the assembly's output.
            if (!string.IsNullOrEmpty(transformationAssemblyName))
                contentOriginal = ExecuteByTransformationAssembly(outputDirectory, contentOriginal, fileInfo,transformationAssemblyName);

            // MapperType 1 looks the mapper up in MappersHelper and 0 in TransformerHelper. Any
            // other value returns the assembly result unchanged when an assembly is named, and an
            // empty string when none is.
            if (validationMapperVO.MapperType == 1)
            {
                var mapper4 = MappersHelper.Instance.GetMapperById(mapperTransformation);
                transformedContent = TransformingContent(outputDirectory, fileInfo, encoding, contentOriginal, mapperTransformation, null, mapper4);
            }
            else if (validationMapperVO.MapperType == 0)
            {
                var mapper = TransformerHelper.Instance.GetMapper(mapperTransformation);
                transformedContent = TransformingContent(outputDirectory, fileInfo, encoding, contentOriginal, mapperTransformation, mapper, null);
            }
            else if (!string.IsNullOrEmpty(transformationAssemblyName))
                transformedContent = contentOriginal;

            // Runs on the raw mapper result, before trimming and before ReturnOriginalDocument, so
            // exception handling fires only when the mapper itself produced nothing.
            ValidationMapperException(mapperException, fileInfo, outputDirectory, contentOriginal, encoding, transformedContent);

            if (validationMapperVO.RemoveWhiteSpaces)
                transformedContent = transformedContent.Trim();

            // Replaces the result even when the mapper returned empty, so the caller then sees
            // content and does not treat the document as failed.
            if (validationMapperVO.ReturnOriginalDocument)
                transformedContent = contentOriginal;

            return transformedContent;

        }

        /// <summary>
        /// Collects element values, then attribute values, then attribute-value lookups, in that
        /// fixed order. Each is appended as ";value", or ";NULL" when empty, and the leading ";" is
        /// dropped. Example: one element "123" and one missing attribute give "123;NULL".
        /// </summary>
        private string GetParametersByXPaths(string contentsException, XPathLayoutParser xPathLayoutParser)
        {
            var valueReplaceLayoutPath = string.Empty;
            foreach (var xPathElement in xPathLayoutParser.XPathElement)
            {
                var valueElement = TransformerHelper.Instance.GetSingleElementByName(contentsException, xPathElement.TagName);
                if (!string.IsNullOrEmpty(valueElement))
                    valueReplaceLayoutPath = valueReplaceLayoutPath + ";" + valueElement;
                else valueReplaceLayoutPath += ";NULL";
            }

            foreach (var xpathAtributte in xPathLayoutParser.XPathAtributte)
            {
                var valueElement = TransformerHelper.Instance.GetSingleElementByAtributte(contentsException, xpathAtributte.TagName, xpathAtributte.Attribute);
                if (!string.IsNullOrEmpty(valueElement))
                    valueReplaceLayoutPath = valueReplaceLayoutPath + ";" + valueElement;
                else valueReplaceLayoutPath += ";NULL";
            }

            foreach (var xpathAtributteValue in xPathLayoutParser.XPathAttributteValue)
            {
                var valueElement = TransformerHelper.Instance.GetSingleElementByAttributeValue(contentsException, xpathAtributteValue.TagName, xpathAtributteValue.Attribute);
                if (!string.IsNullOrEmpty(valueElement))
                    valueReplaceLayoutPath = valueReplaceLayoutPath + ";" + valueElement;
                else valueReplaceLayoutPath += ";NULL";
            }

            // With no entries in any of the three lists the string is empty and Substring(1, -1)
            // throws ArgumentOutOfRangeException.
            var value = valueReplaceLayoutPath.Substring(1, valueReplaceLayoutPath.Length - 1);


            return value;
        }

        private string TransformFileNameType(OutputDirectory outputDirectory, Encoding encoding, ValidationMapperVO validationMapperVO, string contents, string transformedContent, FileInfo fileInfo, out string valueSearch)
        {
            // Assigned before any check so the caller's "{valuesearch}" still has a value when no
            // FileNameValidation is configured. FileInfo.Name includes the extension.
            valueSearch = fileInfo.Name;
            if (validationMapperVO.FileNameValidation == null)
                LogHelper.Debug("Não foi informado a validação para o nome do arquivo, documento não será transformado");
            else
            {
                // The transformation runs only when ValidateOperatorValueSearch accepts the file
                // name under the configured operator and value; otherwise transformedContent comes
                // back unchanged.
                if (MappersHelper.ValidateOperatorValueSearch(fileInfo.Name, validationMapperVO.FileNameValidation.OperatorSearch, validationMapperVO.FileNameValidation.ValueSearch))
                {
                    LogHelper.Debug("O Nome do arquivo contem o valor procurado: '{0}', o documento será processado pelo mapeamento: '{1}'", validationMapperVO.FileNameValidation.ValueSearch, validationMapperVO.MapperTransformation);
                    transformedContent = ValidationMapperTransformContent(outputDirectory, encoding, validationMapperVO, fileInfo, validationMapperVO.MapperTransformation, validationMapperVO.MapperException, validationMapperVO.TransformationAssemblyName);
                }
                else LogHelper.Debug("O Nome do arquivo não contem o valor procurado: '{0}', o documento NÃO será processado pelo mapeamento: '{1}'", validationMapperVO.FileNameValidation.ValueSearch, validationMapperVO.MapperTransformation);
            }

            return transformedContent;
        }

        private string TransformDirectoryType(OutputDirectory outputDirectory, Encoding encoding, ValidationMapperVO validationMapperVO, string contents, string transformedContent, FileInfo fileInfo, out string valueSearch)
        {
            // Default value is the name of the file's own folder, used when DirectoryValidation is
            // missing.
            valueSearch = Path.GetFileName(fileInfo.Directory.FullName);
            if (validationMapperVO.DirectoryValidation == null)
                LogHelper.Debug("Não foi informado a validação para o Nome do diretório, documento não será transformado");
            else
            {
                var directory = fileInfo.Directory.FullName;
                // Climbs ParentLevel folders. Example: for C:\in\cliente\lote\a.txt, ParentLevel 1
                // tests "cliente". At a drive root GetParent returns null, and the exception that
                // follows reaches MoveFileTargetDirectory's inner catch.
                for (var i = 0; i < validationMapperVO.DirectoryValidation.ParentLevel; i++)
                    directory = System.IO.Directory.GetParent(directory).FullName;

                valueSearch = Path.GetFileName(directory);
                if (MappersHelper.ValidateOperatorValueSearch(Path.GetFileName(directory), validationMapperVO.DirectoryValidation.OperatorSearch, validationMapperVO.DirectoryValidation.ValueSearch))
                {
                    LogHelper.Debug("O Nome do diretório contem o valor procurado: '{0}', o documento será processado pelo mapeamento: '{1}'", validationMapperVO.DirectoryValidation.ValueSearch, validationMapperVO.MapperTransformation);
                    transformedContent = ValidationMapperTransformContent(outputDirectory, encoding, validationMapperVO, fileInfo, validationMapperVO.MapperTransformation, validationMapperVO.MapperException, validationMapperVO.TransformationAssemblyName);
                }
                else LogHelper.Debug("O Nome do diretório não contem o valor procurado: '{0}', o documento NÃO será processado pelo mapeamento: '{1}'", validationMapperVO.DirectoryValidation.ValueSearch, validationMapperVO.MapperTransformation);
            }

            return transformedContent;
        }


        /// <summary>
        /// Writes the exception content with the output's credentials into the configured exception
        /// folder, under a name built from NamePatternException. A failed write is logged at Info
        /// level and not rethrown, so routing continues.
        /// </summary>
        private void MoveFileTransformExceptionContent(Encoding encoding, string folderTransformException, string namePattern, FileInfo fileInfo, string contentsException, OutputDirectory outputDirectory)
        {
            var credentials = LoadCredentials(outputDirectory);
            var fileName = FileNamePatternHelper.GetNameFilePattern(fileInfo, namePattern);
            var fileNameSender = Path.Combine(folderTransformException, fileName);

            try
            {
                LogHelper.Info("O arquivo: {0} será movido para a pasta de Exception Configurada: {1} devido a erro de mapeamento", fileName, folderTransformException);
                AuthenticationHelper.WriteAllText(credentials, fileNameSender, contentsException, encoding);
                LogHelper.Info("O arquivo: {0} foi movido para a pasta de Exception Configurada: {1} com sucesso.", fileName, folderTransformException);
            }
            catch (Exception ex)
            {
                LogHelper.Info("Falha o mover o arquivo: {0} para a pasta de Exception Configurada: {1}. Falha: {2}", fileName, folderTransformException, ex);
            }
        }

        /// <summary>
        /// MapperType 1 uses MappersHelper and any other value uses TransformerHelper. Because the
        /// call goes through TransformingContent, an output-level XSLTName is applied in place of
        /// this mapper, the output's schema check applies, and _sendUnprocessed is reset from the
        /// output.
        /// </summary>
        private string TransformExceptionContent(OutputDirectory outputDirectory, Encoding encoding, MapperException mapperTransformationException, FileInfo fileInfo, string contents)
        {
            if (mapperTransformationException.MapperType == 1)
            {
                var mapper = MappersHelper.Instance.GetMapperById(mapperTransformationException.MapperTransformationException);
                return TransformingContent(outputDirectory, fileInfo, encoding,
                    contents, mapperTransformationException.MapperTransformationException, null,
                    mapper);
            }
            else
            {
                var mapper = TransformerHelper.Instance.GetMapper(mapperTransformationException.MapperTransformationException);
                return TransformingContent(outputDirectory, fileInfo, encoding,
                    contents, mapperTransformationException.MapperTransformationException, mapper, null);
            }
        }

        /// <summary>
        /// XSLT takes precedence over the mapper objects. The result is empty on a missing mapper,
        /// an empty mapper result or a schema failure, and every caller treats empty as failure.
        /// </summary>
        public string TransformingContent(OutputDirectory outputDirectory, FileInfo fileInfo, Encoding encoding, string contents
            , string mapperTransformation, Mapper mapper, ObvoNo.Map4Connect.Interface.ValueObject.API.MapperBasicVO mapperBasicVo)
        {
            var contentAux = string.Empty;
            // Every call, including exception-mapper calls, overwrites the shared flag with the
            // output's setting; ProcessTransformXML can overwrite it again afterwards.
            _sendUnprocessed = outputDirectory.SendUnprocessed;
            if (!string.IsNullOrEmpty(outputDirectory.XSLTName))
            {
                LogHelper.Debug("Aplicando transformação XSLT '{0}' no arquivo '{1}'", outputDirectory.XSLTName, fileInfo.Name);
                // XSLT files live in the Xslt folder of DataDirectory. The transform reads its
                // source from fileInfo.FullName on disk, not from contents, so padding or assembly
                // changes made to contents are not part of its input.
                var diretorio = Path.Combine(ConnectorApplicationManager.Instance.DataDirectory, "Xslt");
                var diretorioArquivo = Path.Combine(diretorio, outputDirectory.XSLTName);
                contentAux = RemoveBOM(TransformerHelper.TransformXmlToXslt(diretorioArquivo, fileInfo.FullName, encoding, outputDirectory.RemoveNameSpaces));
            }
            else
            {
                // Both null means the id was found in neither mapper source; the method then
                // returns empty without touching the schema check.
                if (mapper == null && mapperBasicVo == null)
                {
                    LogHelper.Debug("Mapeador de transformação com ID: '{0}' não foi encontrado", mapperTransformation);
                    LogHelper.Error("Mapeador de transformação com ID: '{0}' não foi encontrado", mapperTransformation);
                    return string.Empty;
                }

                // Id and name come from whichever mapper object was supplied and are used only for
                // logging.
                var infNumber = mapper != null ? mapper.InfinitriName : mapperBasicVo.IdentifierGuid;
                var mapperName = mapper != null ? mapper.Name : mapperBasicVo.Name;
                LogHelper.Debug("Aplicando transformação Mapper ID:'{0}' NAME:'{1}' no arquivo '{2}'", infNumber, mapperName, fileInfo.Name);

                // mapperBasicVo wins when both are given. Any literal "<?xml?>" is removed from
                // the mapper output before the length check.
                if (mapperBasicVo != null)
                    contentAux = MappersHelper.Instance.ExecuteMappingDocument(mapperBasicVo, contents, fileInfo.FullName).Replace("<?xml?>", string.Empty);
                else
                    contentAux = TransformerHelper.Instance.ExecuteMappingDocument(mapper, contents).Replace("<?xml?>", string.Empty);

                if (contentAux.Length.Equals(0))
                {
                    LogHelper.Debug("Falha ao executar o mapeador de transformação com ID:'{0}' NAME:'{1}' do arquivo '{2}'", infNumber, mapperName, fileInfo.Name);
                    LogHelper.Error("Falha ao executar o mapeador de transformação com ID:'{0}' NAME:'{1}' do arquivo '{2}'", infNumber, mapperName, fileInfo.Name);
                    return string.Empty;
                }
            }
            // The schema check uses the output's NameSchemaValidator for XSLT and mapper results
            // alike; validation errors turn the result into an empty string.
            if (outputDirectory.NameSchemaValidator != null && !string.IsNullOrEmpty(contentAux))
            {
                ValidatorSchema(contentAux, outputDirectory.NameSchemaValidator);
                if (_errorMessages.Count > 0)
                {
                    contentAux = string.Empty;
                    LogHelper.Info("O arquivo: {0} não foi validado pelo schema: {1} e será movido para a pasta Unprocessed", fileInfo.FullName, outputDirectory.NameSchemaValidator);
                }
                else LogHelper.Debug("O arquivo: {0} foi validado pelo schema: {1} e será movido para: {2}", fileInfo.FullName, outputDirectory.NameSchemaValidator, outputDirectory.TargetDirectory);
            }
            return contentAux;
        }

        /// <summary>
        /// Acts only when result is empty. The three steps run in order, each feeding contents to
        /// the next: the XPath parameter list replaces the text, the exception mapper transforms
        /// it, and the final text is written to the exception folder.
        /// </summary>
        private void ValidationMapperException(MapperException mapperException, FileInfo fileInfo, OutputDirectory outputDirectory, string contents, Encoding encoding, string result)
        {

            if (mapperException != null)
            {
                // Example: with one element value "123" the text becomes "123", so the exception
                // mapper and the exception file see that list instead of the document.
                if (string.IsNullOrEmpty(result) && mapperException.XPathLayoutParser != null)
                    contents = GetParametersByXPaths(contents, mapperException.XPathLayoutParser);

                if (string.IsNullOrEmpty(result) && mapperException.MapperTransformationException != null)

                    contents = TransformExceptionContent(outputDirectory, encoding, mapperException, fileInfo, contents);

                // If the exception mapper returned empty, an empty file is written to the
                // exception folder.
                if (string.IsNullOrEmpty(result) && mapperException.FolderTransformException != null)
                    MoveFileTransformExceptionContent(encoding, mapperException.FolderTransformException, mapperException.NamePatternException, fileInfo, contents, outputDirectory);
            }
        }


        /// <summary>
        /// Adds LinePadLeft spaces before and LinePadRight spaces after every line. Example: "AB"
        /// with left 2 and right 1 becomes "  AB " followed by a newline. AppendLine ends every
        /// line, the last included, with Environment.NewLine, whatever line breaks the input used.
        /// </summary>
        private string TransformDocumentLinePad(string contents, OutputDirectory outputDirectory)
        {
            LogHelper.Debug("Ajustando PAD direito e esquerdo do documento");
            var finalContent = new StringBuilder();
            using (var stringReader = new StringReader(contents))
            {
                string line;
                while ((line = stringReader.ReadLine()) != null)
                {
                    if (outputDirectory.LinePadLeft != 0)
                        line = line.PadLeft(line.Length + outputDirectory.LinePadLeft, ' ');
                    if (outputDirectory.LinePadRight != 0)
                        line = line.PadRight(line.Length + outputDirectory.LinePadRight, ' ');
                    finalContent.AppendLine(line);
                }
            }
            return finalContent.ToString();
        }

        /// <summary>
        /// Both MapperTransformation and RegexValidate must be non-empty, even in XPath mode where
        /// the regex value itself is not used. Without XPathValidation, the regex is matched
        /// case-insensitively against the in-memory contents.
        /// </summary>
        private string TransformXMLType(OutputDirectory outputDirectory, Encoding encoding, ValidationMapperVO validationMapperVO, string contents, string transformedContent, FileInfo fileInfo, out string valueSearch)
        {
            valueSearch = string.Empty;
            if (string.IsNullOrEmpty(validationMapperVO.MapperTransformation) || string.IsNullOrEmpty(validationMapperVO.RegexValidate))
                LogHelper.Debug("Não foi informado a validação regex ou o mapperTransformation, documento não será transformado");
            else if (validationMapperVO.XPathValidation != null)
            {
                if (string.IsNullOrEmpty(validationMapperVO.XPathValidation.XPath))
                {
                    LogHelper.Debug("Não foi informado o xPath para a validação do conteúdo, documento não será transformado");
                    return transformedContent;
                }

                if (string.IsNullOrEmpty(validationMapperVO.XPathValidation.ValueSearch))
                {
                    LogHelper.Debug("Não foi informado o valor a ser pesquisado no xPath, documento não será transformado");
                    return transformedContent;
                }

                // The XPath result becomes valueSearch, which the caller later substitutes for
                // "{valuesearch}" in the name pattern.
                valueSearch = TransformerHelper.Instance.GetValueByXPathComplete(contents, validationMapperVO.XPathValidation.XPath, true);
                if (MappersHelper.ValidateOperatorValueSearch(valueSearch, validationMapperVO.XPathValidation.OperatorSearch, validationMapperVO.XPathValidation.ValueSearch))
                    transformedContent = ProcessTransformXML(outputDirectory, encoding, validationMapperVO, transformedContent, fileInfo);
            }
            else if (Regex.IsMatch(contents, validationMapperVO.RegexValidate, RegexOptions.IgnoreCase))
                transformedContent = ProcessTransformXML(outputDirectory, encoding, validationMapperVO, transformedContent, fileInfo);

            return transformedContent;
        }

        private string ProcessTransformXML(OutputDirectory outputDirectory, Encoding encoding, ValidationMapperVO validationMapperVO, string transformedContent, FileInfo fileInfo)
        {
            // Overwrites NamePattern with the validation mapper's pattern even when that pattern
            // is null, replacing any pattern set earlier.
            transformedContent = ValidationMapperTransformContent(outputDirectory, encoding, validationMapperVO, fileInfo, validationMapperVO.MapperTransformation, validationMapperVO.MapperException, validationMapperVO.TransformationAssemblyName);
            outputDirectory.NamePattern = validationMapperVO.NamePattern;
            if (validationMapperVO.NameSchemaValidator != null && !string.IsNullOrEmpty(transformedContent))
            {
                LogHelper.Debug("Iniciando validação de schema do arquivo: {0} com XSD: {1}", fileInfo.FullName, validationMapperVO.NameSchemaValidator);

                ValidatorSchema(transformedContent, validationMapperVO.NameSchemaValidator);
                if (_errorMessages.Count > 0)
                {
                    transformedContent = string.Empty;
                    LogHelper.Debug("O arquivo: {0} não foi validado pelo schema: {1} e será movido para a pasta Unprocessed", fileInfo.FullName, validationMapperVO.NameSchemaValidator);
                }
                else LogHelper.Debug("O arquivo: {0} foi validado pelo schema: {1} e será movido para: {2}", fileInfo.FullName, validationMapperVO.NameSchemaValidator, outputDirectory.TargetDirectory);
            }
            // Set last, after TransformingContent has already set the flag from the output, so the
            // validation mapper's value is the one ExecuteValidationMappersProcess sees.
            _sendUnprocessed = validationMapperVO.SendUnprocessed;
            return transformedContent;
        }

        public static string RemoveBOM(string contents)
        {
            // Strings of length one are left alone, even a lone U+FEFF; 65279 is that byte order
            // mark character.
            if (contents.Length > 1)
                if (contents.Substring(0, 1).ToCharArray()[0] == 65279) contents = contents.Substring(1);
            // These three characters are how a UTF-8 byte order mark reads when its bytes are
            // decoded as Windows-1252. Replace removes every occurrence in the text, not only the
            // leading one.
            if (contents.StartsWith("ï»¿")) contents = contents.Replace("ï»¿", "");
            return contents;
        }

        /// <summary>
        /// Processo que realiza o processamento do arquivo Mapper.
        /// </summary>
        /// <param name="identifier">Nome do arquivo</param>
        /// <param name="contents">Conteúdo do arquivo</param>
        /// <param name="encoding">Codificação do arquivo</param>
        /// <param name="mapperOutput">Mapper que será processado</param>
        private void ProcessMapper(string identifier, string contents, Encoding encoding, MapperOutput mapperOutput, FileInfo fileInfo)
        {
            // Environment.NewLine is removed before matching, so the pattern sees the document as
            // one line. An empty pattern matches any text, and the second operand also accepts it.
            if (Regex.IsMatch(contents.Replace(Environment.NewLine, ""), string.IsNullOrEmpty(mapperOutput.RegexValidate) ? "" : mapperOutput.RegexValidate) || string.IsNullOrEmpty(mapperOutput.RegexValidate))
            {
                // The mapper's output lists the target Guids; an empty list leads to the Info log
                // below and nothing is routed.
                var guids = GetGuidsByMapperId(mapperOutput.MapperId, mapperOutput.MapperType, contents, fileInfo);
                if (guids != null && guids.Any())
                {
                    foreach (var guid in guids)
                    {
                        LogHelper.Info("Iniciando o roteamento do arquivo '{0}' utilizando a Output ", guid);

                        var outputDirectory = ConnectorApplicationManager.Instance.GetOutputDirectory(guid);
                        // Each output receives the mapper entry's LogTraceidentifier, which
                        // PopuleLogTraceData prefers over the output's own identifier.
                        MoveFileTargetDirectory(identifier, outputDirectory, contents, mapperOutput.LogTraceidentifier, fileInfo, encoding);
                    }
                }
                else
                {
                    LogHelper.Info("Não foram encontrados outputs para o arquivo '{0}' - MapperId '{1}'", identifier, mapperOutput.MapperId);
                }
            }
            else
            {
                LogHelper.Info("Documento '{0}' não atendeu à validação Regex e não será processado com o Mapper '{1}'", identifier, mapperOutput.MapperId);
                return;
            }
        }

        /// <summary>
        /// Processo que realiza o processamento dos arquivos de Assembly
        /// </summary>
        /// <param name="identifier">Identificador do arquivo</param>
        /// <param name="outputDetail"></param>
        /// <param name="contents">Conteúdo do arquivo a ser processado</param>
        /// <param name="encoding">Codificação do arquivo</param>
        private void ProcessAssembly(string identifier, OutputDetailVO outputDetail, string contents, Encoding encoding, FileInfo fileInfo = null)
        {
            // Exceptions from GetGuidsByAssemblyInfo are rethrown and end in RouteFiles' catch,
            // which writes the content to unprocessed.
            var guidsVo = GetGuidsByAssemblyInfo(outputDetail.AssemblyInfo, contents, identifier, fileInfo);
            if (guidsVo.Any())
            {
                foreach (var guidVo in guidsVo)
                {
                    var outputDirectory = ConnectorApplicationManager.Instance.GetOutputDirectory(guidVo.Guid);
                    // fileInfo is reassigned to a path in the output's target directory and keeps
                    // that value for later entries whose Identifier is empty.
                    if (!string.IsNullOrEmpty(guidVo.Identifier))
                        fileInfo = new FileInfo(Path.Combine(outputDirectory.TargetDirectory, guidVo.Identifier));

                    LogHelper.Info("Iniciando o processamento da Output: ", outputDirectory.Guid);

                    // The assembly's Identifier, not the incoming name, becomes the work-copy name
                    // and the log-trace identifier.
                    MoveFileTargetDirectory(guidVo.Identifier, outputDirectory, contents,
                        outputDetail.AssemblyInfo.LogTraceidentifier, fileInfo, encoding);
                }
            }
            else
            {
                LogHelper.Info("Não foram encontrados outputs para o arquivo '{0}' - Assembly '{1}'", identifier, outputDetail.AssemblyInfo.SpringName);
                return;
            }
        }

        /// <summary>
        /// Per-output pipeline: convert the encoding, log RECEIVE, save a work copy, validate with
        /// the regex, optionally transform, then write to the target folder or route an empty
        /// result to unprocessed. The work copy is removed at the end of the inner stage.
        /// Exceptions from the inner stage are handled here, and the rest reach RouteFiles' catch.
        /// </summary>
        private void MoveFileTargetDirectory(string identifierFile, OutputDirectory outputDirectory, string contentsFile, Guid? logTraceIdentifier, FileInfo fileInfo, Encoding srcEncoding)
        {
            LogHelper.Info("Movendo o arquivo {0} para a pasta de destino {1}", identifierFile, outputDirectory.TargetDirectory);

            bool isDestinationNameInvalid = false;

            // The output's Encoding setting picks the target encoding, and ForceEncode is passed
            // to EncodingHelper; without a setting Encoding.Default is used.
            Encoding outPutEncoding = Encoding.Default;

            if (!string.IsNullOrEmpty(outputDirectory.Encoding))
            {
                outPutEncoding = EncodingHelper.GetEncoding(outputDirectory.Encoding, outputDirectory.ForceEncode);
                LogHelper.Info("Encoding padrão setado para: {0}", outputDirectory.Encoding);
            }

            // The text is turned into bytes with the source encoding and handed to
            // EncodingHelper.ConvertEncoding with the output encoding. Everything after this
            // point, traces included, works on the converted text.
            contentsFile = EncodingHelper.ConvertEncoding(srcEncoding, outPutEncoding, srcEncoding.GetBytes(contentsFile));

            try
            {
                LogHelper.Debug("Iniciando processamento do output com guid: '{0}'", outputDirectory.Guid);

                // Returns a record with IsLogTrace false when neither the mapper nor the output
                // supplies a log-trace identifier.
                var logTraceData = PopuleLogTraceData(identifierFile, outputDirectory, contentsFile, logTraceIdentifier);
                LogTraceHelper.LogTrace(logTraceData, LogTraceEnum.RECEIVE);

                // The work folder is the transport action's Guid string under WorkFolderDirectory,
                // created below if missing.
                string workFolder = !string.IsNullOrEmpty(_transportActionGuid.ToString()) ? _transportActionGuid.ToString() : outputDirectory.Guid.ToString();

                workFolder = Path.Combine(ConnectorApplicationManager.Instance.WorkFolderDirectory, workFolder);

                if (!Directory.Exists(workFolder))
                    Directory.CreateDirectory(workFolder);

                var credentialsVo = LoadCredentials(outputDirectory);

                // The returned text replaces contentsFile. Non-zip content starting with "Qlpo"
                // comes back decompressed, while zip content stays as its Base64 text.
                contentsFile = SaveContentWorkFolder(identifierFile, contentsFile, outPutEncoding, outputDirectory, workFolder);

                // Path of the work copy; it is the file sent to unprocessed on an empty result and
                // deleted at the end.
                var fileNameSender = Path.Combine(workFolder, identifierFile);

                try
                {
                    var contents = contentsFile;

                    if (IsValidate(outputDirectory.IsValidate, outputDirectory.RegexValidate, contents))
                    {
                        bool isDirectoryOutPut = true;

                        // With IsTransformation false, the converted content goes straight to
                        // ValidationDirectoryOutput.
                        if (outputDirectory.IsTransformation)
                        {
                            string content = string.Empty;

                            LogHelper.Debug("Mapper Transformation: '{0}' - XsltName: '{1}' - ValidationMapperCount: '{2}'",
                                                !string.IsNullOrEmpty(outputDirectory.MapperTransformation) ? outputDirectory.MapperTransformation : "0",
                                                !string.IsNullOrEmpty(outputDirectory.XSLTName) ? outputDirectory.XSLTName : "0",
                                                outputDirectory.ValidationMappers != null ? outputDirectory.ValidationMappers.ValidationMapper.Count : 0);

                            // Padding and then the assembly run before any mapper, so mappers see
                            // both changes.
                            if (outputDirectory.LinePadLeft != 0 || outputDirectory.LinePadRight != 0)
                                contents = TransformDocumentLinePad(contents, outputDirectory);

                            if (!string.IsNullOrEmpty(outputDirectory.TransformationAssemblyName))
                                contents = ExecuteByTransformationAssembly(outputDirectory, contents, fileInfo,outputDirectory.TransformationAssemblyName);

                            // Precedence: a type-0 mapper, a type-1 mapper, validation mappers,
                            // XSLT, and finally pass-through. Only the two direct mapper branches
                            // call ValidationMapperException here.
                            if (outputDirectory.MapperType == 0 && !string.IsNullOrEmpty(outputDirectory.MapperTransformation))
                            {
                                var mapper = TransformerHelper.Instance.GetMapper(outputDirectory.MapperTransformation);
                                content = TransformingContent(outputDirectory, fileInfo, outPutEncoding, contents,
                                    outputDirectory.MapperTransformation, mapper, null);

                                ValidationMapperException(outputDirectory.MapperException, fileInfo, outputDirectory, contents, outPutEncoding, content);
                            }
                            else if (outputDirectory.MapperType == 1 && !string.IsNullOrEmpty(outputDirectory.MapperTransformation))
                            {
                                var mapper4 = MappersHelper.Instance.GetMapperById(outputDirectory.MapperTransformation);
                                content = TransformingContent(outputDirectory, fileInfo, outPutEncoding, contents,
                                    outputDirectory.MapperTransformation, null, mapper4);

                                ValidationMapperException(outputDirectory.MapperException, fileInfo, outputDirectory, contents, outPutEncoding,
                                    content);
                            }
                            else if (outputDirectory.ValidationMappers != null && outputDirectory.ValidationMappers.ValidationMapper.Count > 0)
                            {
                                // ValidationMapperTransformContent reads fileInfo.FullName from
                                // disk. When the input file no longer exists, the work copy is
                                // read instead.
                                if (!AuthenticationHelper.FileExists(new CredentialsVO(), fileInfo.FullName))
                                    fileInfo = new FileInfo(fileNameSender);

                                content = ExecuteValidationMappersProcess(outputDirectory, outPutEncoding, content, contents, fileInfo);
                            }
                            else if (!string.IsNullOrEmpty(outputDirectory.XSLTName))
                                content = TransformingContent(outputDirectory, fileInfo, outPutEncoding, contents, outputDirectory.XSLTName, null, null);
                            else
                            {
                                if(string.IsNullOrEmpty(outputDirectory.TransformationAssemblyName))
                                    LogHelper.Debug("Não foram encontradas configurações de ValidationMappers, MapperTransformation ou XSLTName, arquivo não será transformado.");
                                
                                // Pass-through; an assembly-only output ends here without the
                                // debug message.
                                content = contents;
                            }

                            // An output with SendUnprocessed false overrides any true value left
                            // by the transformation steps; a true setting leaves their value in
                            // place.
                            if (!outputDirectory.SendUnprocessed)
                                _sendUnprocessed = outputDirectory.SendUnprocessed;

                            if (string.IsNullOrEmpty(content))
                            {
                                if (_sendUnprocessed)
                                {
                                    // The work copy, which holds the converted content, is what
                                    // goes to unprocessed, under the input file's name.
                                    var unprocessedPath = AuthenticationHelper.SendFileToOutputUnprocessed(fileNameSender, fileInfo.Name, outputDirectory.Guid, LoadCredentials(outputDirectory));
                                    LogHelper.Info("Erro ao realizar a transformação do arquivo: '{0}', arquivo movido para pasta '{1}'", fileInfo.Name, unprocessedPath);
                                }
                                else
                                {
                                    // With unprocessed handling off, an empty result deletes the
                                    // original input file, not the work copy.
                                    AuthenticationHelper.DeleteFile(credentialsVo, fileInfo.FullName);
                                    LogHelper.Info("Arquivo: '{0}' processado e excluido, após resultado da transformação da output voltar vazio.", fileInfo.Name);
                                }

                                isDirectoryOutPut = false;
                            }
                            else
                            {
                                contents = content;
                            }
                        }

                        if (isDirectoryOutPut)
                        {
                            // Writes the transformed or pass-through content to the target folder
                            // and, when set, the backup folder.
                            ValidationDirectoryOutput(outputDirectory, logTraceData, credentialsVo, fileInfo, contents, outPutEncoding);
                        }
                    }
                    else
                    {
                        isDestinationNameInvalid = true;
                        // Thrown only so the catch can tell a failed regex apart: it is logged at
                        // Debug level, with no unprocessed copy and no ERROR trace.
                        throw new Exception(string.Format("Arquivo: '{0}' não passou na validação Regex", fileInfo.FullName));
                    }
                }
                catch (Exception ex)
                {
                    if (isDestinationNameInvalid)
                        LogHelper.Debug(ex.Message);
                    else
                    {
                        LogHelper.Debug("Erro ao processar o arquivo: '{0}'. Mensagem: {1}", fileInfo.FullName, ex.Message);
                        LogHelper.Error("Erro ao processar o arquivo: '{0}'. StackTrace: {1}", fileInfo.FullName, ex.ToString());
                        // Unlike the empty-result case, the file sent here is fileInfo.FullName
                        // (the input, or the path reassigned above), not the work copy.
                        var unprocessedPath = AuthenticationHelper.SendFileToOutputUnprocessed(fileInfo.FullName, fileInfo.Name, outputDirectory.Guid, LoadCredentials(outputDirectory));
                        LogHelper.Info("Erro ao processar o arquivo: '{0}', arquivo movido para pasta '{1}'", fileInfo.Name, unprocessedPath);

                        logTraceData.MessageException = ex.Message;
                        // The ERROR trace goes out after the unprocessed copy, carrying the
                        // exception message.
                        LogTraceHelper.LogTrace(logTraceData, LogTraceEnum.ERROR);
                    }
                }

                // Runs after success and after inner failures; exceptions from the steps before
                // the inner try skip this cleanup.
                if (AuthenticationHelper.FileExists(credentialsVo, fileNameSender))
                    AuthenticationHelper.DeleteFile(credentialsVo, fileNameSender);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Binary variant used for PDFs: writes the bytes directly into TargetDirectory under
        /// identifier, with no work copy, encoding conversion or transformation. The
        /// ValidationDirectoryOutput overload it calls writes nothing, so the file stays in
        /// TargetDirectory.
        /// </summary>
        private void MoveFileTargetDirectory(string identifierFile, OutputDirectory outputDirectory, byte[] fileBytes, Guid? logTraceIdentifier, FileInfo fileInfo)
        {
            LogHelper.Info("####################---------Movendo o arquivo {0} para a pasta de destino {1}---------------##################", identifierFile, outputDirectory.TargetDirectory);
            try
            {
                LogHelper.Debug("#############################   Iniciando processamento do output com guid: '{0}'", outputDirectory.Guid);

                string workFolder = !string.IsNullOrEmpty(_transportActionGuid.ToString()) ? _transportActionGuid.ToString() : outputDirectory.Guid.ToString();

                // Carrega as credenciais do diretório de destino
                var credentialsVo = LoadCredentials(outputDirectory);

                LogHelper.Debug("#############################  SALVANDO ARQUIVO PDF ####################################################");
                // File.WriteAllBytes overwrites an existing file of the same name in
                // TargetDirectory.
                SaveContentWorkFolder(identifierFile, fileBytes, outputDirectory);

                var fileNameSender = Path.Combine(outputDirectory.TargetDirectory, identifierFile);

                try
                {
                    // Only a failure here is caught and sent to unprocessed; a failed write above
                    // goes to RouteFiles' catch.
                    ValidationDirectoryOutput(outputDirectory, fileInfo);
                }
                catch (Exception ex)
                {

                    LogHelper.Debug("Erro ao processar o arquivo: '{0}'. Mensagem: {1}", fileInfo.FullName, ex.Message);
                    LogHelper.Error("Erro ao processar o arquivo: '{0}'. StackTrace: {1}", fileInfo.FullName, ex.ToString());
                    var unprocessedPath = AuthenticationHelper.SendFileToOutputUnprocessed(fileInfo.FullName, fileInfo.Name, outputDirectory.Guid, LoadCredentials(outputDirectory));
                    LogHelper.Info("Erro ao processar o arquivo: '{0}', arquivo movido para pasta '{1}'", fileInfo.Name, unprocessedPath);

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Chooses a subfolder from the ValidationDirectory rules and writes the content there,
        /// plus to DirectoryBackup when set. With Decompress enabled, zip content is expanded into
        /// separate files. properFileName is computed before any rule changes NamePattern, so zip
        /// detection uses the earlier pattern.
        /// </summary>
        private void ValidationDirectoryOutput(OutputDirectory outputDirectory, LogTraceData logTraceData, CredentialsVO credentials, FileInfo fileInfo, string contents, Encoding outPutEncoding)
        {
            LogHelper.Debug("Validando diretórios de saída");
            var path = outputDirectory.TargetDirectory;
            var subDirectory = string.Empty;
            var isRootFolder = false;

            // Obtém o nome do arquivo processado.
            var properFileName = FileNamePatternHelper.GetNameFilePattern(fileInfo, outputDirectory.NamePattern);

            // The first entry that yields a non-empty subDirectory wins and the loop stops, so
            // every entry effectively starts from an empty string. isRootFolder is not reset
            // between entries.
            foreach (var validationDirectory in outputDirectory.ValidationDirectory)
            {
                if (validationDirectory.ValidationContent != null)
                {
                    subDirectory = ValidationContentFile(contents, subDirectory, validationDirectory);
                    isRootFolder = validationDirectory.ValidationContent.IsRootFolder;
                }

                if (validationDirectory.ValidationFilename != null)
                    subDirectory = ValidationFileName(subDirectory, properFileName, validationDirectory);

                // In the same entry a static folder replaces whatever the content or file-name
                // rules produced.
                if (validationDirectory.StaticFolder != null && validationDirectory.StaticFolder.IsStaticFolder)
                {
                    subDirectory = validationDirectory.StaticFolder.Folder;
                    isRootFolder = validationDirectory.StaticFolder.IsRootFolder;
                }
                
                if (!string.IsNullOrEmpty(subDirectory))
                {
                    // Changing NamePattern here affects the name MoveFilesTransformed gives the
                    // written file.
                    if (!string.IsNullOrEmpty(validationDirectory.NamePattern))
                        outputDirectory.NamePattern = validationDirectory.NamePattern;

                    break;
                }
            }

            // Example: TargetDirectory C:\out and subDirectory "lote7" give C:\out\lote7. When
            // isRootFolder is set, the subDirectory string alone becomes the path.
            if (!string.IsNullOrEmpty(subDirectory))
                path = isRootFolder ? subDirectory : Path.Combine(path, subDirectory);

            if (outputDirectory.Decompress)
            {
                // Salvando o arquivo na pasta destino
                if (IsContentCompressed(properFileName))
                {
                    var filesExtract = CompressFileHelper.Decompress(Convert.FromBase64String(contents));
                    if (filesExtract != null)
                    {
                        foreach (var fileExtract in filesExtract)
                        {
                            System.Text.Encoding encodingFile = System.Text.Encoding.Default;
                            // Ude detects each entry's encoding separately, with Encoding.Default
                            // as the fallback, because entries inside one archive may differ.
                            encodingFile = EncodingHelper.GetUdeEncoding(fileExtract.Value);
                            if (encodingFile == null)
                                encodingFile = System.Text.Encoding.Default;

                            string contentsExtract = encodingFile.GetString(fileExtract.Value);

                            System.Text.Encoding outPutEncodingAux = Encoding.Default;
                            if (!string.IsNullOrEmpty(outputDirectory.Encoding))
                                outPutEncodingAux = EncodingHelper.GetEncoding(outputDirectory.Encoding, outputDirectory.ForceEncode);

                            string newNameFile = Path.Combine(path, fileExtract.Key);
                            // An entry whose combined path resolves outside the target folder, for
                            // example through "..", is skipped and logged.
                            if (!IsPathInsideFolder(path, newNameFile))
                            {
                                LogHelper.Info("O item '{0}' do arquivo compactado aponta para fora da pasta '{1}' e não será gravado", fileExtract.Key, path);
                                continue;
                            }
                            // Picks a free name such as "a - 0.xml" when the entry name exists.
                            // MoveFilesTransformed runs the same check again with the output's
                            // credentials.
                            newNameFile = RegularizeFileNameSender(newNameFile);

                            MoveFilesTransformed(path, outputDirectory, logTraceData, credentials, new FileInfo(newNameFile), contentsExtract, outPutEncodingAux);

                            // The backup copy goes to DirectoryBackup with the same entry name and
                            // encoding.
                            if (outputDirectory.DirectoryBackup != null)
                            {
                                //Move arquivo para pasta BackUp
                                MoveFilesTransformed(outputDirectory.DirectoryBackup, outputDirectory, logTraceData, credentials, new FileInfo(newNameFile), contentsExtract, outPutEncodingAux);
                            }
                        }
                    }
                }
                else
                {
                    // Content starting with "Qlpo" is passed through Compression.DeCompress before
                    // writing.
                    if (contents.StartsWith("Qlpo")) contents = Compression.DeCompress(contents);
                    var fileNameSender = Path.Combine(path, properFileName);
                    // Written with File.WriteAllBytes: no credentials, no temporary file and no
                    // SEND trace; an existing file is overwritten.
                    File.WriteAllBytes(fileNameSender, outPutEncoding.GetBytes(contents));

                    // Here the backup is skipped for an empty DirectoryBackup as well as a null
                    // one.
                    if (!string.IsNullOrEmpty(outputDirectory.DirectoryBackup))
                        MoveFilesTransformed(outputDirectory.DirectoryBackup, outputDirectory, logTraceData, credentials, new FileInfo(fileNameSender), contents, outPutEncoding);
                }
            }
            else
            {
                // Normal case: one write to the chosen folder through the temporary-file
                // mechanism, then an optional backup copy.
                MoveFilesTransformed(path, outputDirectory, logTraceData, credentials, fileInfo, contents, outPutEncoding);

                if (outputDirectory.DirectoryBackup != null)
                {
                    //Move arquivo para pasta BackUp
                    MoveFilesTransformed(outputDirectory.DirectoryBackup, outputDirectory, logTraceData, credentials, fileInfo, contents, outPutEncoding);
                }
            }
        }

        /// <summary>
        /// Binary variant: applies only the file-name and static-folder rules. It writes nothing,
        /// and its only lasting effect is a possible change to outputDirectory.NamePattern.
        /// </summary>
        private void ValidationDirectoryOutput(OutputDirectory outputDirectory,FileInfo fileInfo)
        {
            LogHelper.Debug("Validando diretórios de saída");
            var path = outputDirectory.TargetDirectory;
            var subDirectory = string.Empty;
            var isRootFolder = false;

            var properFileName = FileNamePatternHelper.GetNameFilePattern(fileInfo, outputDirectory.NamePattern);

            foreach (var validationDirectory in outputDirectory.ValidationDirectory)
            {
                if (validationDirectory.ValidationFilename != null)
                    subDirectory = ValidationFileName(subDirectory, properFileName, validationDirectory);

                if (validationDirectory.StaticFolder != null && validationDirectory.StaticFolder.IsStaticFolder)
                {
                    subDirectory = validationDirectory.StaticFolder.Folder;
                    isRootFolder = validationDirectory.StaticFolder.IsRootFolder;
                }

                if (!string.IsNullOrEmpty(subDirectory))
                {
                    if (!string.IsNullOrEmpty(validationDirectory.NamePattern))
                        outputDirectory.NamePattern = validationDirectory.NamePattern;

                    break;
                }
            }
        }

        /// <summary>
        /// Appends path parts derived from the file name to subDirectory. Any exception leaves
        /// subDirectory as built before the failing step.
        /// </summary>
        private static string ValidationFileName(string subDirectory, string fileInfoName, ValidationDirectoryVO validationDirectory)
        {
            try
            {
                //Validação de nome do arquivo depois de quebrado pelo delimitador
                if (validationDirectory.ValidationFilename.SplitName)
                {
                    // Example: "ABC_123_X.txt" with delimiter "_" and position 1 gives "123".
                    // Convert.ToChar throws unless the delimiter is exactly one character, and the
                    // catch below logs it.
                    var splitedFileName = fileInfoName.Split(Convert.ToChar(validationDirectory.ValidationFilename.SplitDelimiter));
                    if (splitedFileName.Count() > validationDirectory.ValidationFilename.SplitPosition)
                        subDirectory = Path.Combine(subDirectory, splitedFileName[validationDirectory.ValidationFilename.SplitPosition]);

                    // Example: subDirectory "123" and StringFormat "P{0}" give "123\P123", since
                    // the format result is combined under the current value.
                    if(!string.IsNullOrEmpty(validationDirectory.ValidationFilename.StringFormat))
                        subDirectory = Path.Combine(subDirectory, string.Format(validationDirectory.ValidationFilename.StringFormat, subDirectory));
                }

                // The guard checks only the length, so a start position that pushes past the end
                // throws and the catch handles it.
                if (validationDirectory.ValidationFilename.SubstringName)
                    if (fileInfoName.Length >= validationDirectory.ValidationFilename.SubstringLength)
                        subDirectory = Path.Combine(subDirectory, fileInfoName.Substring(validationDirectory.ValidationFilename.SubstringInitial, validationDirectory.ValidationFilename.SubstringLength));
            }
            catch (Exception)
            {
                LogHelper.Debug("Não encontrado nenhum valor no conteúdo da mensagem para a validação por nome do arquivo");
            }
            return subDirectory;
        }

        /// <summary>
        /// Runs the ContainsValue rule first and then the XPath rule. When XPathValue is set, the
        /// XPath result replaces the earlier result, even if it is empty.
        /// </summary>
        private static string ValidationContentFile(string contents, string subDirectory, ValidationDirectoryVO validationDirectory)
        {
            try
            {
                //Verifica se o conteúdo do arquivo contém algum valor
                if (!string.IsNullOrEmpty(validationDirectory.ValidationContent.ContainsValue))
                {
                    // With LineNumber, InitialPosition and Length all present, the fixed-position
                    // check is used instead of a plain substring search.
                    if (ValidateSubstringParams(validationDirectory.ValidationContent))
                        subDirectory = GetSubstringDirectory(contents, validationDirectory);
                    else if (contents.Contains(validationDirectory.ValidationContent.ContainsValue))
                        subDirectory = validationDirectory.ValidationContent.DirectoryTarget;
                }

                if (!string.IsNullOrEmpty(validationDirectory.ValidationContent.XPathValue))
                {
                    // Several XPaths are separated by "|". Empty results are dropped and the rest
                    // are joined with DelimiterXPathJoin.
                    var xPaths = validationDirectory.ValidationContent.XPathValue.Split('|');
                    var xPathValue = string.Empty;
                    var xPathValues = new List<string>();
                    foreach (var xPath in xPaths)
                    {
                        var xPathValueTemp = TransformerHelper.Instance.GetValueByXPathComplete(contents, xPath, true);
                        if (!string.IsNullOrEmpty(xPathValueTemp))
                            xPathValues.Add(xPathValueTemp);
                    }

                    // Example: values "X" and "Y" with delimiter "-" give "X-Y". With
                    // DirectoryTarget "T" and ConcatXpathValue set the result is "T\X-Y"; without
                    // ConcatXpathValue it is just "T".
                    if (xPathValues.Any())
                        xPathValue = string.Join(validationDirectory.ValidationContent.DelimiterXPathJoin, xPathValues.ToArray());

                    if (!string.IsNullOrEmpty(xPathValue) && !string.IsNullOrEmpty(validationDirectory.ValidationContent.DirectoryTarget) && validationDirectory.ValidationContent.ConcatXpathValue)
                        subDirectory = Path.Combine(validationDirectory.ValidationContent.DirectoryTarget, xPathValue);
                    else if (!string.IsNullOrEmpty(xPathValue) && !string.IsNullOrEmpty(validationDirectory.ValidationContent.DirectoryTarget) && !validationDirectory.ValidationContent.ConcatXpathValue)
                        subDirectory = validationDirectory.ValidationContent.DirectoryTarget;
                    else
                        subDirectory = xPathValue;
                }
            }
            catch (Exception)
            {
                LogHelper.Debug("Não encontrado nenhum valor no conteúdo da mensagem para a validação por conteúdo");
            }

            return subDirectory;
        }

        /// <summary>
        /// Returns DirectoryTarget when the fixed-position field on the configured line equals
        /// ContainsValue, and an empty string otherwise.
        /// </summary>
        private static string GetSubstringDirectory(string contents, ValidationDirectoryVO validationDirectory)
        {
            var stringReader = new StringReader(contents);
            var currentLine = 0;
            using (var reader = new StringReader(contents))
            {
                string line;
                string fieldValue = null;
                while ((line = reader.ReadLine()) != null)
                {
                    currentLine++;
                    // int.Parse runs on the string settings outside the inner try, so a
                    // non-numeric value throws FormatException, which ValidationContentFile
                    // catches.
                    if (currentLine > int.Parse(validationDirectory.ValidationContent.LineNumber))
                    {
                        LogHelper.Debug("O documento informado possui menos linhas do que o valor informado para validação");
                        break;
                    }
                    try
                    {
                        // Other lines yield an empty string. The caller guarantees ContainsValue
                        // is non-empty, so only the target line can match; a failed Substring
                        // keeps the previous value.
                        fieldValue = currentLine == int.Parse(validationDirectory.ValidationContent.LineNumber)
                            ? line.Substring(int.Parse(validationDirectory.ValidationContent.InitialPosition), int.Parse(validationDirectory.ValidationContent.Length))
                            : string.Empty;
                    }
                    catch (Exception)
                    {
                        // Não foi possível
                    }

                    if (fieldValue != validationDirectory.ValidationContent.ContainsValue) continue;

                    return validationDirectory.ValidationContent.DirectoryTarget;
                }
            }

            return string.Empty;
        }

        private static bool ValidateSubstringParams(ValidationContent validationContent)
        {
            // All three fixed-position settings must be present; a partial set falls back to the
            // plain Contains test.
            return !string.IsNullOrEmpty(validationContent.LineNumber)
                && !string.IsNullOrEmpty(validationContent.InitialPosition)
                && !string.IsNullOrEmpty(validationContent.Length);
        }

        /// <summary>
        /// Looks up the transport action by _transportActionGuid and the assembly instance by class
        /// name, then returns that assembly's transformed text. When the assembly is not
        /// registered, the contents come back unchanged.
        /// </summary>
        private string ExecuteByTransformationAssembly(OutputDirectory outputDirectory, string contents, FileInfo fileInfo, string transformationAssemblyName)
        {
            LogHelper.Debug("Executando transformação com TransportAction {0} por Assembly: {1}",_transportActionGuid,transformationAssemblyName);

            var transportActionVo = ConnectorApplicationManager.Instance.GetTransportActionByGuid(_transportActionGuid);
            var transformationAssemblyVo = ConnectorApplicationManager.Instance.GetTransformationAssembliesInstanceByClassName(transformationAssemblyName);
            
            var content = contents;

            if (transformationAssemblyVo != null)
                content = transformationAssemblyVo.ExecuteTransformation(contents,transportActionVo,outputDirectory,fileInfo);

            else LogHelper.Info("Não foi encontrado no repositório de transformação o TransformationAssemblyName: '{0}'", outputDirectory.TransformationAssemblyName);

            return content;
        }

        public void MoveFilesTransformed(string outputDirectory, OutputDirectory outputVo, LogTraceData logTraceData, CredentialsVO credentials, FileInfo fileInfo, string contents, Encoding outPutEncoding)
        {
            // Unpacks the output's name pattern, Base64, full-file-name and append settings into
            // the general overload.
            MoveFilesTransformed(outputDirectory, outputVo.NamePattern, logTraceData, credentials, fileInfo, contents, outPutEncoding, outputVo.IsBase64Content, outputVo.useFullFileName, outputVo.AppendIfFileExists);
        }
        /// <summary>
        /// Writes content to a temporary file and then moves it to a free final name, so an
        /// existing file is not overwritten. Append mode instead writes straight into the final
        /// file.
        /// </summary>
        public void MoveFilesTransformed(string outputDirectory, string namePattern, LogTraceData logTraceData, CredentialsVO credentials, FileInfo fileInfo, string contents, Encoding outPutEncoding, bool isBase64Content, bool useFullFileName, bool appendIfFileExists = false)
        {
            // useFullFileName makes the file's own directory the destination, ignoring the folder
            // passed in.
            if (useFullFileName)
                outputDirectory = fileInfo.DirectoryName;

            LogHelper.Info("Arquivo: '{0}' será enviado para a pasta: '{1}'", fileInfo.Name, outputDirectory);

            namePattern = FileNamePatternHelper.GetNameFilePattern(fileInfo, namePattern);

            // Example: pattern result "a.xml" is written as "a.xml.tmp" and moved to "a.xml", or
            // to "a - 0.xml" when "a.xml" exists.
            var tempFileName = Path.Combine(outputDirectory, string.Format("{0}.tmp", namePattern));
            var fileNameSender = Path.Combine(outputDirectory, namePattern);

            //Verifica se o diretório existe
            VerifyDirectory(credentials, outputDirectory);

            if (isBase64Content)
            {
                // Base64 content is decoded into text in the output encoding before writing.
                var content = GetStringBase64EncodeData(contents, outPutEncoding);
                AuthenticationHelper.WriteAllText(credentials, appendIfFileExists ? fileNameSender : tempFileName, content, outPutEncoding, appendIfFileExists);
            }
            else AuthenticationHelper.WriteAllText(credentials, appendIfFileExists ? fileNameSender : tempFileName, RemoveBOM(contents), outPutEncoding, appendIfFileExists);


            if (!appendIfFileExists)
            {
                // Only non-append writes get a fresh name; append mode keeps the configured name
                // so repeated writes add to one file.
                fileNameSender = RegularizeFileNameSender(credentials, fileNameSender);
                AuthenticationHelper.MoveFile(credentials, tempFileName, fileNameSender);
            }
            LogHelper.Debug("Arquivo: '{0}' enviado para a pasta: '{1}' com sucesso", fileInfo.FullName, outputDirectory);

            // Deleta o arquivo temporário caso ele exista
            if (AuthenticationHelper.FileExists(credentials, tempFileName))
                AuthenticationHelper.DeleteFile(credentials, tempFileName);


            // A SEND trace is logged for every write, backup copies included.
            LogTraceHelper.LogTrace(logTraceData, LogTraceEnum.SEND);
        }

        /// <summary>
        /// Decodes the Base64 text and reads the bytes as UTF-8 (no BOM), UTF-16, ASCII or
        /// Encoding.Default, chosen by comparing HeaderName. Example: "QUI=" becomes "AB" in UTF-8.
        /// Invalid Base64 throws FormatException.
        /// </summary>
        private static string GetStringBase64EncodeData(string contents, Encoding outPutEncoding)
        {
            if (outPutEncoding.HeaderName == Encoding.UTF8.HeaderName)
                return new UTF8Encoding(false).GetString(Convert.FromBase64String(RemoveBOM(contents)));
            if (outPutEncoding.HeaderName == Encoding.Unicode.HeaderName)
                return Encoding.Unicode.GetString(Convert.FromBase64String(RemoveBOM(contents)));
            if (outPutEncoding.HeaderName == Encoding.ASCII.HeaderName)
                return Encoding.ASCII.GetString(Convert.FromBase64String(RemoveBOM(contents)));

            return Encoding.Default.GetString(Convert.FromBase64String(RemoveBOM(contents)));
        }

        private static LogTraceData PopuleLogTraceData(string identifierFile, OutputDirectory outputDirectory, string contentsFile, Guid? logTraceIdentifier)
        {

            // Without any identifier no trace is recorded, and the returned object only carries
            // IsLogTrace false.
            if (!logTraceIdentifier.HasValue && string.IsNullOrEmpty(outputDirectory.LogTraceIdentifier))
                return new LogTraceData() { IsLogTrace = false };

            return new LogTraceData
            {
                LogTraceIdentifier = !logTraceIdentifier.HasValue ? Guid.Parse(outputDirectory.LogTraceIdentifier) : logTraceIdentifier.Value,
                Contents = contentsFile,
                IdentifierFile = identifierFile,
                IsLogTrace = outputDirectory.IsLogTrace,
                Destiny = outputDirectory.TargetDirectory
            };
        }

        /// <summary>
        /// Builds a fresh CredentialsVO from the output's user name, password and domain on every
        /// call.
        /// </summary>
        private CredentialsVO LoadCredentials(OutputDirectory outputDirectory)
        {
            return new CredentialsVO()
            {
                UserName = outputDirectory.UserName,
                Password = outputDirectory.Password,
                Domain = outputDirectory.Domain
            };
        }

        /// <summary>
        /// Optionally runs a mapper over the content, hands the result to the assembly, and parses
        /// each returned "Guid|identifier" string. Any exception is logged and rethrown to the
        /// caller.
        /// </summary>
        private IEnumerable<OutputReturnAssemblyInfo> GetGuidsByAssemblyInfo(AssemblyInfo assemblyInfo, string contents, string fileName, FileInfo fileInfo)
        {
            LogHelper.Info("Capturando os Guids pelo assembly '{0}'", assemblyInfo.SpringName);

            try
            {
                var contentTemp = contents;
                // Without MapperId the assembly receives the content unchanged.
                if (!string.IsNullOrEmpty(assemblyInfo.MapperId))
                {

                    if (assemblyInfo.MapperType == 1)
                    {
                        var mapper = MappersHelper.Instance.GetMapperById(assemblyInfo.MapperId);
                        // A null mapper from GetMapperById throws here, before the inner try, and
                        // the outer catch rethrows it.
                        LogHelper.Info("Iniciando transformação ID: '{0}' NAME: '{1}'", mapper.IdentifierGuid, mapper.Name); 
                        try
                        {
                            contentTemp = MappersHelper.Instance.ExecuteMappingDocument(mapper, contentTemp, fileInfo.FullName);
                            LogHelper.Info("Concluida transformação ID: '{0}' NAME: '{1}'", mapper.IdentifierGuid, mapper.Name);
                        }
                        catch (Exception)
                        {
                            LogHelper.Debug("Falha ao realizar transformação ID: '{0}' NAME: '{1}'", mapper.IdentifierGuid, mapper.Name);
                            throw;
                        }                        
                    }
                    else
                    {
                        var mapper = TransformerHelper.Instance.GetMapper(assemblyInfo.MapperId);
                        LogHelper.Info("Iniciando transformação ID: '{0}' NAME: '{1}'", mapper.InfinitriName, mapper.Name); 
                        try
                        {
                            contentTemp = TransformerHelper.Instance.ExecuteMappingDocument(mapper, contentTemp);
                            LogHelper.Info("Concluida transformação ID: '{0}' NAME: '{1}'", mapper.InfinitriName, mapper.Name);
                        }
                        catch (Exception)
                        {
                            LogHelper.Debug("Falha ao realizar transformação ID: '{0}' NAME: '{1}'", mapper.InfinitriName, mapper.Name);
                            throw;
                        } 
                        
                    }                                        
                }
                var outputReturnAssemblyInfo = new List<OutputReturnAssemblyInfo>();
                var listReturn = InvokeMethod(assemblyInfo, contentTemp, fileName, fileInfo);
                foreach (var item in listReturn)
                {
                    // Example: an item made of a Guid string, "|" and "nota.xml" yields that Guid
                    // with identifier "nota.xml". An item without "|" throws
                    // IndexOutOfRangeException, and a bad Guid string throws FormatException.
                    var returnAssemblyInfo = item.Split('|');
                    var returnAssembly = new OutputReturnAssemblyInfo { Guid = new Guid(returnAssemblyInfo[0]), Identifier = returnAssemblyInfo[1] };
                    outputReturnAssemblyInfo.Add(returnAssembly);
                }

                return outputReturnAssemblyInfo;
            }
            catch (Exception ex)
            {
                LogHelper.Debug("Erro ao buscar lista de Guid pelo AssemblyInfo. Erro: {0}", ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Calls the configured method either by reflection on a Spring object or through a
        /// directory distributor service, and returns the strings it produces.
        /// </summary>
        private static IEnumerable<string> InvokeMethod(AssemblyInfo assemblyInfo, string contentTemp, string fileName, FileInfo fileInfo = null)
        {
            var list = new List<string>();
            if (assemblyInfo.UseSpring)
            {
                // The object comes from the "CONNECTORCONTEXT" context. The named method must
                // accept these four arguments and return a List<string>, or the invoke or the cast
                // throws.
                var obj = ConnectorApplicationManager.Instance.GetObject("CONNECTORCONTEXT", assemblyInfo.SpringName);
                var method = obj.GetType().GetMethod(assemblyInfo.MethodName);
                list = (List<string>)method.Invoke(obj, new object[] { contentTemp, assemblyInfo.NameConfig, fileName, fileInfo });
                return list;
            }

            // The service path passes an empty string as file name, unlike the reflection path.
            var iDirectoryDistributorService = ConnectorApplicationManager.Instance.GetDirectoryDistributorServiceInstanceByClassName(assemblyInfo.SpringName);
            if (iDirectoryDistributorService != null)
                list = iDirectoryDistributorService.Process(contentTemp, assemblyInfo.NameConfig, string.Empty, fileInfo);
            else LogHelper.Info("Não foi executar a implementação do assembly: '{0}' do arquivo: '{1}'", contentTemp, fileInfo.Name);

            // An empty list is returned when no service is registered under SpringName, and
            // ProcessAssembly then logs that no outputs were found.
            return list;
        }

        /// <summary>
        /// Runs the mapper and reads one Guid per non-empty line of its output. Example: "guid1", a
        /// blank line and "guid2" give two Guids. Errors are logged and swallowed, so the list
        /// holds the Guids parsed before the failure.
        /// </summary>
        private IEnumerable<Guid> GetGuidsByMapperId(string mapperId, int mapperType, string contents, FileInfo fileInfo)
        {
            var guids = new List<Guid>();
            if (mapperType == 1)
            {
                var mapper = MappersHelper.Instance.GetMapperById(mapperId);
                if (mapper != null) LogHelper.Info("Aplicando transformação ID: '{0}' NAME: '{1}' para busca de Output's", mapperId, mapper.Name);
                else LogHelper.Info("Aplicando transformação ID: '{0}' para busca de Output's", mapperId);

                try
                {
                    var contentTemp = MappersHelper.Instance.ExecuteMappingDocument(mapper, contents, fileInfo.FullName);
                    using (var stringReader = new StringReader(contentTemp))
                    {
                        string line;
                        while ((line = stringReader.ReadLine()) != null)
                            if (line != string.Empty) guids.Add(new Guid(line));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Debug("Erro na transformação do arquivo. Mensagem: {0}", ex.Message);
                    LogHelper.Error("Erro na transformação do arquivo. StackTrace: {0}", ex.ToString());
                }
            }
            else
            {
                var mapper = TransformerHelper.Instance.GetMapper(mapperId);
                if (mapper != null) LogHelper.Info("Aplicando transformação ID: '{0}' NAME: '{1}' para busca de Output's", mapperId, mapper.Name);
                else LogHelper.Info("Aplicando transformação ID: '{0}' para busca de Output's", mapperId);

                try
                {
                    var contentTemp = TransformerHelper.Instance.ExecuteMappingDocument(mapper, contents);
                    using (var stringReader = new StringReader(contentTemp))
                    {
                        string line;
                        while ((line = stringReader.ReadLine()) != null)
                            if (line != string.Empty) guids.Add(new Guid(line));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Debug("Erro na transformação do arquivo. Mensagem: {0}", ex.Message);
                    LogHelper.Error("Erro na transformação do arquivo. StackTrace: {0}", ex.ToString());
                }
            }

            return guids;
        }

        /// <summary>
        /// Writes the work copy into workFolder and returns the text to continue with. With
        /// Decompress on, zip entries are written as separate files; other content may be
        /// decompressed first.
        /// </summary>
        private string SaveContentWorkFolder(string identifier, string contents, Encoding encoding, OutputDirectory outputDirectory, string workFolder)
        {
            try
            {
                LogHelper.Info("Salvando o arquivo {0} na pasta {1}", identifier, workFolder);

                if (outputDirectory.Decompress)
                {
                    // Descomprimindo o arquivo ZIP
                    if (IsContentCompressed(identifier))
                    {
                        // The Base64 text from the byte RouteFiles overload is decoded back to
                        // archive bytes here.
                        var filesExtract = CompressFileHelper.Decompress(Convert.FromBase64String(contents));
                        if (filesExtract != null)
                        {
                            foreach (var fileExtract in filesExtract)
                            {
                                Encoding encodingFile = Encoding.Default;
                                encodingFile = EncodingHelper.GetUdeEncoding(fileExtract.Value);
                                if (encodingFile == null)
                                    encodingFile = Encoding.Default;

                                string contentsExtract = encodingFile.GetString(fileExtract.Value);

                                Encoding outPutEncoding = Encoding.Default;
                                if (!string.IsNullOrEmpty(outputDirectory.Encoding))
                                    outPutEncoding = EncodingHelper.GetEncoding(outputDirectory.Encoding, outputDirectory.ForceEncode);

                                string newNameFile = Path.Combine(workFolder, fileExtract.Key);
                                // As in ValidationDirectoryOutput, entries whose path leaves the
                                // work folder are skipped.
                                if (!IsPathInsideFolder(workFolder, newNameFile))
                                {
                                    LogHelper.Info("O item '{0}' do arquivo compactado aponta para fora da pasta '{1}' e não será gravado", fileExtract.Key, workFolder);
                                    continue;
                                }
                                newNameFile = RegularizeFileNameSender(newNameFile);

                                // Each entry is written re-encoded from its detected encoding into
                                // the output encoding.
                                File.WriteAllBytes(newNameFile, outPutEncoding.GetBytes(contentsExtract));
                            }
                        }
                    }
                    else
                    {
                        Encoding outPutEncoding = Encoding.Default;
                        if (!string.IsNullOrEmpty(outputDirectory.Encoding))
                            outPutEncoding = EncodingHelper.GetEncoding(outputDirectory.Encoding, outputDirectory.ForceEncode);

                        // Decompressed text replaces contents, and the method returns it to
                        // MoveFileTargetDirectory as the new content.
                        if (contents.StartsWith("Qlpo")) contents = Compression.DeCompress(contents);
                        var fileNameWork = Path.Combine(workFolder, identifier);
                        File.WriteAllText(fileNameWork, contents, outPutEncoding);
                    }
                }
                else
                {
                    Encoding outPutEncoding = Encoding.Default;
                    if (!string.IsNullOrEmpty(outputDirectory.Encoding))
                        outPutEncoding = EncodingHelper.GetEncoding(outputDirectory.Encoding, outputDirectory.ForceEncode);

                    var fileNameWork = Path.Combine(workFolder, identifier);
                    File.WriteAllText(fileNameWork, contents, outPutEncoding);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // For zip content the Base64 text comes back unchanged, so later steps still see the
            // archive as Base64.
            return contents;
        }

        /// <summary>
        /// Writes the raw bytes into TargetDirectory, overwriting any file with the same name;
        /// exceptions go to the caller.
        /// </summary>
        private void SaveContentWorkFolder(string identifier, byte[] fileBytes, OutputDirectory outputDirectory)
        {
            try
            {
                LogHelper.Info("Salvando o arquivo {0} na pasta {1}", identifier, outputDirectory.TargetDirectory);
                var fileNameWork = Path.Combine(outputDirectory.TargetDirectory, identifier);
                File.WriteAllBytes(fileNameWork, fileBytes);
                LogHelper.Info("Arquivo {0} salvo", fileNameWork);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Appending a separator to the base path stops sibling prefixes from matching. Example:
        /// base C:\out accepts C:\out\a.txt but rejects C:\output\a.txt and C:\out\..\x.txt. An
        /// empty base means the current directory, and the comparison ignores case.
        /// </summary>
        private static bool IsPathInsideFolder(string baseFolder, string filePath)
        {
            var baseFull = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fileFull = Path.GetFullPath(filePath);
            return fileFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        private bool IsContentCompressed(string identifier)
        {
            // Case-insensitive and position-free: "dados.ZIP" and "a.zip.bak" both count as
            // compressed.
            return identifier.ToLower().Contains(".zip");
        }

        /// <summary>
        /// The regex applies only when isValidate is set, after Environment.NewLine is removed.
        /// Example: "A\r\nB" on Windows is tested as "AB".
        /// </summary>
        private bool IsValidate(bool isValidate, string regexValidate, string contents)
        {
            if (isValidate)
                return Regex.IsMatch(contents.Replace(Environment.NewLine, ""), regexValidate);

            return true;
        }

        /// <summary>
        /// Creates the folder through AuthenticationHelper with the given credentials when it does
        /// not exist yet.
        /// </summary>
        private void VerifyDirectory(CredentialsVO credentials, string fileNameSender)
        {
            if (!AuthenticationHelper.DirectoryExists(credentials, fileNameSender))
                AuthenticationHelper.CreateDirectory(credentials, fileNameSender);
        }

        public string RegularizeFileNameSender(string fileNameSender)
        {
            // Uses credentials with an empty user name for local checks.
            return RegularizeFileNameSender(new CredentialsVO { UserName = string.Empty }, fileNameSender);
        }

        /// <summary>
        /// Returns the path unchanged when it is free. Otherwise it tries "name - 0.ext", "name -
        /// 1.ext" and so on until a free name appears. Example: with "a.xml" and "a - 0.xml" taken,
        /// the result is "a - 1.xml".
        /// </summary>
        private string RegularizeFileNameSender(CredentialsVO credentials, string fileNameSender)
        {
            var fileVersion = 0;
            var verifyingFiles = true;
            var fileInfo = new FileInfo(fileNameSender);

            if (!AuthenticationHelper.FileExists(credentials, fileNameSender))
                return fileNameSender;

            while (verifyingFiles)
            {
                var newFileName = string.Format("{0} - {1}{2}", Path.GetFileNameWithoutExtension(fileInfo.Name), fileVersion, fileInfo.Extension);
                var newFileNameSender = Path.Combine(fileInfo.DirectoryName, newFileName);
                if (!AuthenticationHelper.FileExists(credentials, newFileNameSender))
                    verifyingFiles = false;
                else fileVersion++;
            }

            // The final name is built with Replace on the extension, while the loop used
            // GetFileNameWithoutExtension.
            return Path.Combine(fileInfo.DirectoryName, string.Format("{0} - {1}{2}", fileInfo.Name.Replace(fileInfo.Extension, ""), fileVersion, fileInfo.Extension));
        }

        /// <summary>
        /// Empty because the class holds no disposable resources.
        /// </summary>
        public void Dispose()
        { }

        /// <summary>
        /// Validador de Schema.
        /// </summary>
        /// <param name="document">Document a ser validado.</param>
        /// <param name="schemaName">Nome do schema que fará a validação do documento, o schema precisa estar na pasta 'Xsd' do diretório de dados.</param>
        /// <returns>Retorna os erros de validação do documento.</returns>
        public IEnumerable<string> ValidatorSchema(string document, string schemaName)
        {
            try
            {
                // The thread-static field has no initializer, so the list is created on first use
                // per thread. The two handlers below only run during this method, after this line.
                if (_errorMessages == null) _errorMessages = new List<string>();
                _errorMessages.Clear();
                var directory = Path.Combine(ConnectorApplicationManager.Instance.DataDirectory, "Xsd");

                // When the Xsd folder itself is missing, nothing is added, so callers see no
                // errors and treat the document as valid.
                if (Directory.Exists(directory))
                {
                    var filePath = Path.Combine(directory, schemaName);
                    if (File.Exists(filePath))
                    {
                        var schemaReader = new XmlTextReader(filePath);
                        // Errors found while reading the XSD go through ValidationCallback into
                        // the same error list.
                        var schema = XmlSchema.Read(schemaReader, ValidationCallback);

                        var myDoc = new XmlDocument();
                        // With a null resolver, external resources referenced by the document are
                        // not fetched while loading.
                        myDoc.XmlResolver = null;
                        // Malformed XML throws here, and the catch records the exception message
                        // as a validation error.
                        myDoc.LoadXml(document);

                        XmlReaderSettings rs = new XmlReaderSettings();
                        rs.Schemas.Add(schema);
                        rs.ValidationType = ValidationType.Schema;
                        rs.ValidationEventHandler += SchemaSettingsValidationEventHandler;

                        // InnerXml is parsed again by a validating reader. Reading to the end
                        // raises the validation events that fill the list.
                        XmlReader r = XmlReader.Create(new StringReader(myDoc.InnerXml), rs);

                        while (r.Read()) ;
                    }
                    else
                    {
                        _errorMessages.Add(string.Format("O schema \"{0}\" não foi encontrado e a mensagem não será processada", filePath));
                        LogHelper.Debug("O schema \"{0}\" não foi encontrado e a mensagem não será processada", filePath);
                    }
                }
            }
            catch (Exception ex)
            {
                _errorMessages.Add(ex.Message);
                LogHelper.Debug("Falha ao processar validação de schema. Exception: {0}", ex.Message);
            }

            // Returns the shared per-thread list itself; the next call on the same thread clears
            // it.
            return _errorMessages;
        }

        //Read the xsd 
        private static void ValidationCallback(object sender, ValidationEventArgs args)
        {
            // Records XSD reading problems with line and column.
            _errorMessages.Add(string.Format("Linha: {0} Coluna: {1} Erro: {2}", args.Exception.LineNumber, args.Exception.LinePosition, args.Exception.Message));
            LogHelper.Debug("Linha: {0} Coluna: {1} Erro: {2}", args.Exception.LineNumber, args.Exception.LinePosition, args.Exception.Message);
        }

        //validate XML document against the Schema and execute the event-handler of the XmlSchema object 
        private static void SchemaSettingsValidationEventHandler(object sender, ValidationEventArgs args)
        {
            // Warnings are ignored; only errors count toward the error list.
            if (args.Severity == XmlSeverityType.Error)
            {
                _errorMessages.Add(string.Format("Erro de validação de Schema: {0}", args.Message));
                LogHelper.Debug("Erro de validação de Schema: {0}", args.Message);
            }
        }
    }
}
