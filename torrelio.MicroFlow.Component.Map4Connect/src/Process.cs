/*
 * Runs a configured mapper over the step's input document and writes the transformed text, or
 * error text, to the step's output. Execute reads the XML settings and loads one executor that all
 * instances share, under a static lock. It looks up the mapper and runs it through
 * ExecuteMappingDocument, which fills a MapperBag. For two fixed mapper ids it then patches the
 * result with fields from the ';'-separated input, and it builds a fixed error document when the
 * result is still null. Finally the bag's error flag, output document and exception are set from
 * the MapperBag.
 */
using System;





using torrelio.MicroFlow.Model.Interface;

using torrelio.MicroFlow.Model.Process;

using torrelio.MicroFlow.Model.Database;

using torrelio.MicroFlow.Util;

using torrelio.MicroFlow.Logging;

using ObvoNo.Map4Connect.API.Service;

using torrelio.MicroFlow.Component.Map4Connect.Model;

using ObvoNo.Map4Connect.Interface.ValueObject.API;



namespace torrelio.MicroFlow.Component.Map4Connect

{
    public class Process : IComponent

    {

        /// <summary>
        /// Shared by every Process instance and loaded from the settings of the first call that
        /// succeeds; while it is set, the Package and GlobalConfigPath of later calls are ignored.
        /// </summary>
        private static APIExecutor _apiManager;

        /// <summary>
        /// Guards both the loading of the executor and every mapper run, so transformations run one
        /// at a time across all instances.
        /// </summary>
        private static volatile object _lockObj = new object();



        public string GetComponentName()

        {

            return "MAP4CONNECT";

        }



        public string GetComponentSample()

        {

            return "<Map4ConnectVO>\r\n\t<GlobalConfigPath>Caminho do global config que tem as configurações para execução do Package de transformação ObvoNo Map4Connect</GlobalConfigPath>\r\n\t<Package>ID do Projeto onde se encontra o mapeamento!</Package>\r\n\t<MapperId>ID do Mapeador a ser utilizado para realizar a transformação. Será transformado o conteúdo de entrada e a saída é o conteúdo transformado.</MapperId>\r\n</Map4ConnectVO>";

        }



        public void Execute(ComponentBag bag)

        {

            try

            {

                // ComponentData holds XML shaped like GetComponentSample's text; a parse failure
                // or missing data ends in the outer catch.
                Map4ConnectVO data = XmlHelper.XmlDeserialize<Map4ConnectVO>(bag.ComponentConfig.ComponentData.ToString());



                lock (_lockObj)

                {

                    // Tries to load the executor when it is missing; a failed load ends this
                    // step with an error and the next call tries again.
                    if (_apiManager == null)

                    {

                        bag.LogHelper.Debug("{0} Tentando capturar API de Tranformação - package: {1} - globalConfigPath {2}", bag.DefaultLogMessage, data.Package, data.GlobalConfigPath);



                        _apiManager = LoadApiExecutor(data.Package, data.GlobalConfigPath);



                        if (_apiManager == null)

                            throw new InvalidOperationException("Falha ao capturar API de Tranformação");

                    }

                }



                bag.LogHelper.Debug("{0} Capturando mappeador de ID: {1}", bag.DefaultLogMessage, data.MapperId);



                // A null mapper skips the transformation and leaves mapperBag.Result null, which
                // the steps below treat as a failure.
                var mapper = _apiManager.GetMapperByIdentifier(data.MapperId);



                MapperBag mapperBag = new MapperBag();



                if (mapper != null)

                {

                    mapperBag.Document = bag.InputProcess.Document;



                    bag.LogHelper.Debug("{0} Documento antes da tranformação: {1}", bag.DefaultLogMessage, bag.InputProcess.Document);



                    this.ExecuteMappingDocument(mapper, mapperBag, bag);



                    bag.LogHelper.Debug("{0} Documento depois da tranformação: {1}", bag.DefaultLogMessage, mapperBag.Result);

                }



                try

                {

                    // Example, input "A;B;C" and result "H2000;T2210;1;x;y;z": the split gives
                    // ["H", "T2210;1;x;y;z"] and the first part becomes "H2000;A". Joining yields
                    // "H2000;AT2210;1;x;y;z". The 2210 fields become "1;x;B;C", so the final
                    // result is "H2000;AT2210;1;x;B;C;".
                    if (data.MapperId.Equals("MAP_dd30f390-79d7-4b68-b237-732820bfe3ec"))

                    {

                        // A result that already contains this marker is kept as it is; a null
                        // Result throws here and ends in the catch below.
                        if (!mapperBag.Result.Contains("2000;ID"))

                        {

                            bag.LogHelper.Debug("{0} Documento transformado com formato inválido. Montando integração", bag.DefaultLogMessage);

                            string[] vetorResult;



                            // Joining with "" drops every "2000;" except the one re-added after
                            // the first part.
                            vetorResult = mapperBag.Result.Split(new string[] { "2000;" }, StringSplitOptions.None);



                            // An input with fewer than three ';'-separated fields throws on the
                            // indexes below and ends in the catch.
                            string[] segList = bag.InputProcess.Document.Split(';');



                            vetorResult[0] = (vetorResult[0] + "2000;" + segList[0]);



                            mapperBag.Result = string.Join("", vetorResult);



                            // The limit of two splits only on the first "2210;"; a result without
                            // it throws on vetorResult[1], and the catch clears Result.
                            vetorResult = mapperBag.Result.Split(new string[] { "2210;" }, 2, StringSplitOptions.None);



                            string[] mensagens = vetorResult[1].Split(';');



                            // With no ';' after the marker, the rebuilt result is kept; fields 2
                            // and 3 are replaced only where they exist.
                            if (mensagens.Length > 1)

                            {

                                if (mensagens.Length > 2)

                                    mensagens[2] = segList[1];



                                if (mensagens.Length > 3)

                                    mensagens[3] = segList[2];



                                mapperBag.Result = vetorResult[0] + "2210;" + string.Join(";", mensagens) + ";";

                            }

                        }



                        bag.LogHelper.Debug("{0} Documento depois da tranformação: {1}", bag.DefaultLogMessage, mapperBag.Result);



                    }



                    if (data.MapperId.Equals("MAP_00d03083-b5f0-4892-b2c3-827482b547c7"))

                    {

                        if (!mapperBag.Result.Contains("1100;ID"))

                        {

                            bag.LogHelper.Debug("{0} Documento transformado com formato inválido. Montando integração", bag.DefaultLogMessage);

                            string[] vetorResult;



                            vetorResult = mapperBag.Result.Split(new string[] { "1100;" }, StringSplitOptions.None);



                            string[] segList = bag.InputProcess.Document.Split(';');



                            // Unlike the first branch, three empty fields follow the inserted
                            // value, and the rebuild below adds no trailing ';'.
                            vetorResult[0] = (vetorResult[0] + "1100;" + segList[0] + ";;;");



                            mapperBag.Result = string.Join("", vetorResult);



                            vetorResult = mapperBag.Result.Split(new string[] { "1210;" }, 2, StringSplitOptions.None);



                            string[] mensagens = vetorResult[1].Split(';');



                            if (mensagens.Length > 1)

                            {

                                if (mensagens.Length > 2)

                                    mensagens[2] = segList[1];



                                if (mensagens.Length > 3)

                                    mensagens[3] = segList[2];



                                mapperBag.Result = vetorResult[0] + "1210;" + string.Join(";", mensagens);

                            }

                        }

                    }

                }

                catch (Exception)

                {

                    // Any failure in either patch clears Result, so the error document below is
                    // tried instead.
                    mapperBag.Result = null;

                }



                //Caso result ainda seja null (seja lançado exception ou retornado string vazia) monta documento de erro

                try

                {

                    if (mapperBag.Result == null)

                    {

                        string[] segList = bag.InputProcess.Document.Split(';');



                        // Contains also matches any mapper id that embeds this name; the input's
                        // first three fields fill {0}, {1} and {2}.
                        if (data.MapperId.Equals("MAP_dd30f390-79d7-4b68-b237-732820bfe3ec") || data.MapperId.Contains("MAP_TXT_ERROS"))

                        {

                            string strResult = "0000;\r\n2000;\r\n{0}\n2200;999;Erro de processamento\r\n2210;1;;{1};{2}";



                            mapperBag.Result = String.Format(strResult, segList[0], segList[1], segList[2]);

                        }



                        // {0} appears twice, so the first input field fills both the 1100 and the
                        // 1300 lines.
                        if (data.MapperId.Equals("MAP_00d03083-b5f0-4892-b2c3-827482b547c7") || data.MapperId.Contains("MAP_RETURN_ERROR_TXT_5011"))

                        {

                            string strResult = "0000\r\n1000\r\n1100;{0};;;\r\n1200;999;Erro de processamento\r\n1210;1;;{1};{2}\r\n1300;;;;{0};;";

                            mapperBag.Result = String.Format(strResult, segList[0], segList[1], segList[2]);

                        }



                    }

                }

                catch (Exception)

                {



                }

                // Result is still null here when the id matches neither template or when building
                // a template threw, for example on an input with fewer than three fields.
                if (mapperBag.Result == null)

                    mapperBag.HasErrors = true;









                bag.OutputProcess = new MicroFlowProcess();

                // A failure already set on the bag or the mapper's error flag decides the outcome;
                // a replaced error document passes as a success only when neither is set.
                bag.HasErrors = bag.HasErrors || mapperBag.HasErrors;

                if (mapperBag.HasErrors)

                {

                    if (mapperBag.Messages != null)

                    {

                        // Messages is created with the bag, so this branch joins whatever was
                        // collected with ", "; if nothing was collected, the document is an empty
                        // string.
                        bag.OutputProcess.Document = string.Join(", ", mapperBag.Messages);

                    }

                    else

                    {

                        bag.OutputProcess.Document = "Erro ao realizar a transformação";

                    }

                }

                else

                {

                    // A patched result or a built error document is passed on as it is.
                    bag.OutputProcess.Document = mapperBag.Result;

                }



                // Keeps any exception already on the bag, including one that
                // ExecuteMappingDocument set directly.
                bag.Exception = bag.Exception ?? mapperBag.Exception;



            }

            catch (Exception e)

            {

                // Reached when the settings can't be read, the executor can't be loaded or the
                // lookup throws; OutputProcess is not assigned on this path.
                bag.HasErrors = true;

                bag.Exception = e;

            }

        }



        /// <summary>
        /// Called inside the lock. It sets the global configuration file name before the singleton
        /// is used, but only when a path is given. It stores the executor in the static field as
        /// well as returning it. Any exception becomes null, so Execute reports the failure.
        /// </summary>
        private APIExecutor LoadApiExecutor(string package, string globalConfigPath)

        {

            try

            {

                if (!String.IsNullOrEmpty(globalConfigPath))

                    APIManager.GlobalConfigurationFileName = globalConfigPath;



                return _apiManager ?? (_apiManager = APIManager.Instance.GetApiExecutorByIdentifier(String.Empty, package));

            }

            catch (Exception)

            {

                return null;

            }

        }



        /// <summary>
        /// Runs under the same lock as loading. On an exception it flags the ComponentBag directly
        /// and leaves mapperBag.Result null.
        /// </summary>
        private void ExecuteMappingDocument(MapperBasicVO mapper, MapperBag mapperBag, ComponentBag bag)

        {

            lock (_lockObj)

            {

                string result = String.Empty;

                try

                {

                    var resultMapper = _apiManager.ExecuteMapper(mapper.IdentifierGuid, mapperBag.Document, true, "");



                    //Armazena mensagens de erro de transformação

                    foreach (var item in resultMapper.ResultMessage.GetTransformationResultMessages())

                        mapperBag.Messages.Add(item.Message);



                    // A null document is stored as an empty string, which is flagged as an error
                    // but is not null, so the null checks in Execute don't treat it as missing.
                    result = resultMapper.TransformedDocument ?? String.Empty;



                    if (String.IsNullOrEmpty(result))

                        mapperBag.HasErrors = true;



                    mapperBag.Result = result;



                }

                catch (Exception e)

                {

                    bag.HasErrors = true;

                    bag.Exception = e;

                    // The Debug entry gets only the message, while the Error entry gets the full
                    // exception text.
                    bag.LogHelper.Debug("{0} Falha ao processar o mapeamento: {1}", bag.DefaultLogMessage, e.Message.ToString());

                    bag.LogHelper.Error("{0} Falha ao processar o mapeamento: {1}", bag.DefaultLogMessage, e.ToString());

                }

            }



        }

    }

}
