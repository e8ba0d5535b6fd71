/*
 * Parses a text document against a delimited or positional text layout and returns a parser
 * context holding the result messages. ExecuteParser is the entry point: it checks the license,
 * recreates the context through ResetConfigurations, checks the document for emptiness and length,
 * and then calls ParserTxtLayout. ParserTxtLayout numbers the non-empty lines and runs the shared
 * TextParserExecutor once, or once per batch when a batch-break prefix is configured. After each
 * run VerifyErrorLines turns rejected or leftover lines into one warning.
 * SetAndValidateResultOfProcess then prefixes batch messages with their item number or marks
 * success. The context and executor are instance fields shared by every step of a call.
 */
using ObvoNo.Map4Connect.Interface.Interface;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.Map4Connect.Logger.Service;
using ObvoNo.Map4Connect.Parser.Controller.Base;
using ObvoNo.Map4Connect.Parser.Controller.TextParser;
using ObvoNo.Map4Connect.Util.Logger;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ObvoNo.Map4Connect.Helper.General;

namespace ObvoNo.Map4Connect.Parser.Service
{
    public class TextParserFactory : GlobalParserFactory, IParser, IDisposable
    {
        /// <summary>
        /// Per-call state: replaced by a new instance on every ResetConfigurations, so the context
        /// returned by one ExecuteParser call is not reused by the next.
        /// </summary>
        private ParserContextVO _parserContext;
        /// <summary>
        /// Created only once, on the first ResetConfigurations, and reused for every document and
        /// batch; SetDataTypes pushes new data types into it.
        /// </summary>
        private TextParserExecutor _textParserExecutor;
        private readonly LogManager _logManager;
        /// <summary>
        /// Used in log calls and messages; SetLayoutTypeName only overwrites it for Delimited and
        /// Positional layouts, so other types keep the current value.
        /// </summary>
        private string _layoutTypeName = "Texto";
        private List<DataTypeVO> _dataTypes;

        public TextParserFactory(List<DataTypeVO> dataTypes)
        {
            // Runs before the logger exists, so it creates the executor from the given data types
            // and the first empty context.
            ResetConfigurations(dataTypes);
            // The log factory is obtained by name from InstanceFactory, with its configuration
            // read from logger.xml next to the running assembly.
            var logFactory = InstanceFactory.Instance.GetInstance<LogFactory>("LogDefault", "LogError", FileHelper.GetCurrentAssemblyDirectory("logger.xml"));
            _logManager = InstanceFactory.Instance.GetInstance<LogManager>(logFactory);
        }

        public void Dispose()
        {
            // The executor is disposed but its reference is kept, so a later ResetConfigurations
            // will not create a new one.
            _parserContext = null;
            if (_textParserExecutor != null)
            {
                _textParserExecutor.Dispose();
            }
            _dataTypes = null;
        }

        /// <summary>
        /// Returns null when the license check fails; otherwise returns the context even after an
        /// exception, with the error written into its messages.
        /// </summary>
        public ParserContextVO ExecuteParser(LayoutVO currentLayout, string document)
        {
            try
            {
                //Verifica se a DLL está licenciada
                if (LicenseController.Instance.VerifyIsLicensed())
                {
                    // Called without data types, so the stored _dataTypes and existing executor
                    // are kept and only the context is replaced.
                    ResetConfigurations();

                    var txtLayout = currentLayout as TextLayoutVO;

                    if (txtLayout != null)
                    {
                        // A whitespace-only document is rejected only when the layout has
                        // elements; with zero elements it goes on to be parsed. A null document
                        // throws at Trim and ends up in the catch block.
                        if (string.IsNullOrEmpty(document.Trim()) && txtLayout.Elements.Count > 0)
                        {
                            _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.IfObrigatoryPropertyNullableMessageException, "O documento enviado para processamento está vazio e não será processado");
                        }
                        else
                        {
                            SetLayoutTypeName(txtLayout);

                            if (txtLayout.LimitOfCaracters > 0)
                            {
                                // The comparison is strict: with a limit of 100, a 99-character
                                // document is parsed but a 100-character one is rejected.
                                if (document.Length < txtLayout.LimitOfCaracters)
                                {
                                    ParserTxtLayout(txtLayout, document);
                                }
                                else
                                {
                                    //Número de caracteres do documento é maior que o configurado no layout
                                    _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.IfObrigatoryPropertyNullableMessageException, "O documento possui: '{0}' caracters e é maior que: '{1}', configurado para o Layout '{2}' com guid: '{3}' e nome '{4}'", document.Length, txtLayout.LimitOfCaracters, _layoutTypeName, txtLayout.LayoutGuid, txtLayout.Name);
                                    _logManager.LogLayoutDocumentExcededLimitOfCaracters(currentLayout, _layoutTypeName, document);
                                }
                            }
                            else
                            {
                                ParserTxtLayout(txtLayout, document);
                            }
                        }
                    }
                    else
                    {
                        _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.TransformationException, "O layout não é do tipo Texto e não será processado");
                        _logManager.LogLayoutNoTypeParser(currentLayout, _layoutTypeName);
                    }

                    // Runs for every outcome inside the licensed branch, including rejected
                    // documents, so those calls never reach SuccessParser.
                    SetAndValidateResultOfProcess();
                    _logManager.LogResultParser(currentLayout, _parserContext.ResultMessage.GetTransformationResultMessages(), _layoutTypeName);
                }
                else
                {
                    return null;
                }             
            }
            catch (Exception ex)
            {
                // An exception skips SetAndValidateResultOfProcess, so no batch prefix is added
                // and the success result is not set.
                _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.IfObrigatoryPropertyNullableMessageException, "Ocorreu um erro durante o processamento do parser txt. Mensagem: '{0}'", ex.Message);
                _logManager.LogExceptionParser(currentLayout, _layoutTypeName, ex);
            }
            return _parserContext;
        }

        private void ParserTxtLayout(TextLayoutVO textLayout, string document)
        {
            //Limpa os valores informados, caso a execução da factory tenha ocorrido anteriormente e o objeto instanciado
            //como singleton e não seja o bastante, limpa os elements também
            ClearCurrentValuesProperties(textLayout.Elements);

            // Elements run in ascending Sequence; OrderBy is stable, so elements with equal
            // Sequence keep their configured order.
            var orderedElements = textLayout.Elements.OrderBy(element => element.Sequence).ToList();
            _parserContext.CurrentDocument = document;
            _parserContext.Lines = LoadLines();

            // Without line breaks the whole document is treated as its first non-empty line; key 1
            // exists because LoadLines numbers from 1 whenever it returns any line.
            if (_parserContext.Lines.Count > 0 && !textLayout.WithBreakLines)
            {
                _parserContext.CurrentDocument = _parserContext.Lines[1];
            }

            // Starts empty and is filled by LoadBatchItens only in batch mode.
            var batchItens = new List<IDictionary<int, string>>();
            // Batch mode needs both the flag and a non-empty break value; otherwise the full line
            // set is parsed in one run.
            if (textLayout.HasBreakingBatch && !string.IsNullOrEmpty(textLayout.BreakingBatchValue))
            {
                ExecuteBatchParser(textLayout, batchItens, orderedElements);
            }
            else
            {
                ExecuteParserProcess(textLayout, orderedElements);
            }
        }

        /// <summary>
        /// Numbers only non-empty lines, counting from 1 and skipping blanks without using a
        /// number: "A\n\nB" gives {1: "A", 2: "B"}. Line keys in messages therefore refer to this
        /// numbering, not to physical lines.
        /// </summary>
        private IDictionary<int, string> LoadLines()
        {
            var lines = new Dictionary<int, string>();
            var stringReader = new StringReader(_parserContext.CurrentDocument);
            string line;
            var currentLineNumber = 1;
            while ((line = stringReader.ReadLine()) != null)
            {
                if (!string.IsNullOrEmpty(line))
                {
                    lines.Add(currentLineNumber, line);
                    currentLineNumber++;
                }
            }
            return lines;
        }

        /// <summary>
        /// With zero or one batch the whole line set, including any lines before the break, is
        /// parsed once in a single run.
        /// </summary>
        private void ExecuteBatchParser(TextLayoutVO txtLayout, List<IDictionary<int, string>> batchItens, List<ElementVO> orderedElements)
        {
            LoadBatchItens(txtLayout, batchItens);
            var currentBatchItemPosition = 1;
            if (batchItens.Count > 1)
            {
                foreach (var batchItem in batchItens)
                {
                    if (currentBatchItemPosition > 1)
                    {
                        // The flag is on from the second batch onward and is cleared after the
                        // loop, so it does not leak into later calls.
                        _parserContext.IsSecondBatchItem = true;
                    }

                    ResetBatchObjects(batchItem);
                    ExecuteParserProcess(txtLayout, orderedElements);
                    // Must run after the batch is parsed, so that only messages written in this
                    // batch, still at -1, receive its number.
                    SetBatchItemNumber(currentBatchItemPosition);
                    currentBatchItemPosition++;
                }
                _parserContext.IsSecondBatchItem = false;
            }
            else
            {
                ExecuteParserProcess(txtLayout, orderedElements);
            }
        }

        /// <summary>
        /// Splits the lines into batches that each start at a line with the break prefix. Lines
        /// before the first break are collected once and copied to the front of every batch, so
        /// each batch has the same header.
        /// </summary>
        private void LoadBatchItens(TextLayoutVO textLayout, List<IDictionary<int, string>> batchItens)
        {
            IDictionary<int, string> batchItem = null;
            IDictionary<int, string> previousBatchItem = new Dictionary<int, string>();
            var breakingBatchValue = textLayout.BreakingBatchValue;
            if (!string.IsNullOrEmpty(textLayout.InitializerLine))
            {
                // The prefix is InitializerLine + BreakingBatchValue, plus the delimiter for
                // delimited layouts. With "H", "01" and ';' a line must start with "H01;", so
                // "H012;" does not count as a break.
                breakingBatchValue = textLayout.InitializerLine + breakingBatchValue;
            }

            if (textLayout.LayoutType == LayoutTypeEnum.Delimited)
            {
                breakingBatchValue += textLayout.Delimiter.ToString();
            }

            foreach (var line in _parserContext.Lines)
            {
                if (line.Value.StartsWith(breakingBatchValue))
                {
                    // The batch being built is closed only when the next break appears; an empty
                    // or null batch is not added.
                    if (batchItem != null && batchItem.Count > 0)
                    {
                        batchItens.Add(batchItem);
                    }

                    batchItem = new Dictionary<int, string>();
                    if (previousBatchItem.Count > 0)
                    {
                        var currentElementPosition = 0;
                        foreach (var previousBatchItemPosition in previousBatchItem)
                        {
                            // Header lines get new keys just before the break line. With two
                            // header lines and a break at key 10, the loop gives 10-(2-0)=8 and
                            // then 10-(2-1)=9, so the batch holds keys 8, 9 and 10.
                            var firstDictionaryKey = previousBatchItem.Count - currentElementPosition;
                            firstDictionaryKey = line.Key - firstDictionaryKey;
                            batchItem.Add(firstDictionaryKey, previousBatchItemPosition.Value);
                            currentElementPosition++;
                        }
                    }

                    batchItem.Add(line);
                }
                else
                {
                    if (batchItem != null)
                    {
                        batchItem.Add(line);
                    }
                    else
                    {
                        // Only reached before the first break line, when no batch has been opened;
                        // these are the header lines.
                        previousBatchItem.Add(line);
                    }
                }
            }

            // Adds the last batch, which has no break line after it to close it.
            if (batchItem != null && batchItem.Count > 0)
            {
                batchItens.Add(batchItem);
            }
        }

        private void ResetBatchObjects(IDictionary<int, string> batchItem)
        {
            // Clears the dictionary Lines points to, which is the full line set on the first batch
            // and the previous, already parsed batch afterwards. The new batch is then swapped in,
            // so this batch's leftovers are reported on their own.
            _parserContext.Lines.Clear();
            _parserContext.Lines = batchItem;
            _parserContext.ErrorLines.Clear();

            if (batchItem.Keys.Count > 0)
            {
                // Takes the first key in the dictionary's enumeration order, which for a batch
                // with a header is the first header key.
                _parserContext.CurrentLineNumber = batchItem.Keys.ElementAt(0);
            }
        }

        private void SetBatchItemNumber(int currentBatchItemPosition)
        {
            foreach (var message in _parserContext.ResultMessage.GetTransformationResultMessages())
            {
                // -1 marks messages with no batch yet; messages stamped in earlier batches keep
                // their numbers.
                if (message.BatchItemNumber == -1)
                {
                    message.BatchItemNumber = currentBatchItemPosition;
                }
            }
        }

        private void ExecuteParserProcess(TextLayoutVO textLayout, IEnumerable<ElementVO> orderedElements)
        {
            _logManager.LogInitializingParser(textLayout, _layoutTypeName, _parserContext.CurrentDocument);
            if (textLayout.LayoutType == LayoutTypeEnum.Delimited || textLayout.LayoutType == LayoutTypeEnum.Positional)
            {
                // Clears the executor's objects before each run so values from the previous
                // document or batch do not carry over.
                _textParserExecutor.ClearObjects();
                _textParserExecutor.ExecuteTextProcess(null, textLayout, orderedElements, _parserContext, null);
            }
            else
            {
                _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.IfObrigatoryPropertyNullableMessageException, "O tipo do layout texto informado é inválido, um layout do tipo do Texto pode ser apenas Delimitado ou Posicional");
                _logManager.LogInvalidTextLayoutType(textLayout);
            }

            // Runs after every parse, including the invalid-type case, so any remaining lines are
            // still reported.
            VerifyErrorLines(textLayout);
            _logManager.LogEndingParser(textLayout, _layoutTypeName);
        }

        /// <summary>
        /// Builds one warning from three sources in order: lines in ErrorLines, lines still in
        /// Lines after the run, and lines in CharacterGroupErrorLines. Whitespace-only lines are
        /// skipped and entries after the first start on a new line.
        /// </summary>
        private void VerifyErrorLines(TextLayoutVO textLayout)
        {
            var errorLinesContent = new StringBuilder();
            if (_parserContext.ErrorLines.Count > 0)
            {
                foreach (var line in _parserContext.ErrorLines)
                {
                    if (!string.IsNullOrEmpty(line.Value.Trim()))
                    {
                        if (string.IsNullOrEmpty(errorLinesContent.ToString()))
                        {
                            errorLinesContent.AppendFormat("Linha: '{0}'. Conteúdo: '{1}'", line.Key, line.Value);
                        }
                        else
                        {
                            errorLinesContent.AppendFormat("{0}Linha: '{1}'. Conteúdo: '{2}'", Environment.NewLine, line.Key, line.Value);
                        }
                    }
                }
            }

            //Verifica se houve mapeamento das linhas e se sobrou alguma que não foi
            if (_parserContext.Lines.Count > 0)
            {
                //Caso o layout the Texto não seja configurado como 'Com Quebra de Linha' o processo acima considera o inteiro
                //documento como uma linha apenas, logo sobra a primeira linha dentro da lista de linhas que não devem ogado no 
                //retorno das linhas
                if (!textLayout.WithBreakLines)
                {
                    _parserContext.Lines.Remove(1);

                    if (!string.IsNullOrEmpty(_parserContext.CurrentDocument))
                    {
                        errorLinesContent.AppendFormat("Linha: '{0}'. Conteúdo: '{1}'", 1, _parserContext.CurrentDocument);
                    }
                }

                //Percorre o restante das linhas, que não foram processadas
                foreach (var line in _parserContext.Lines)
                {
                    if (!string.IsNullOrEmpty(line.Value.Trim()))
                    {
                        if (string.IsNullOrEmpty(errorLinesContent.ToString()))
                        {
                            errorLinesContent.AppendFormat("Linha: '{0}'. Conteúdo: '{1}'", line.Key, line.Value);
                        }
                        else
                        {
                            errorLinesContent.AppendFormat("{0}Linha: '{1}'. Conteúdo: '{2}'", Environment.NewLine, line.Key, line.Value);
                        }
                    }
                }
            }

            if (_parserContext.CharacterGroupErrorLines.Count > 0)
            {
                foreach (var line in _parserContext.CharacterGroupErrorLines)
                {
                    if (!string.IsNullOrEmpty(line.Value.Trim()))
                    {
                        if (string.IsNullOrEmpty(errorLinesContent.ToString()))
                        {
                            errorLinesContent.AppendFormat("Linha: '{0}'. Conteúdo: '{1}'", line.Key, line.Value);
                        }
                        else
                        {
                            errorLinesContent.AppendFormat("{0}Linha: '{1}'. Conteúdo: '{2}'", Environment.NewLine, line.Key, line.Value);
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(errorLinesContent.ToString()))
            {
                // Written as TransformationWarning, yet any message at all still stops
                // SetAndValidateResultOfProcess from setting SuccessParser.
                _parserContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.TransformationWarning, "Documento com conteúdo não definido: '{0}'", errorLinesContent.ToString());
            }
        }

        private void SetLayoutTypeName(TextLayoutVO txtLayout)
        {
            switch (txtLayout.LayoutType)
            {
                case LayoutTypeEnum.Delimited:
                    {
                        _layoutTypeName = "Texto Delimitado";
                        break;
                    }
                case LayoutTypeEnum.Positional:
                    {
                        _layoutTypeName = "Texto Posicional";
                        break;
                    }
            }
        }

        private void SetAndValidateResultOfProcess()
        {
            // SuccessParser is set only when there are no messages of any kind; otherwise the
            // result is left unchanged.
            if (_parserContext.ResultMessage.GetTransformationResultMessages().Count > 0)
            {
                foreach (var message in _parserContext.ResultMessage.GetTransformationResultMessages())
                {
                    // Messages stamped by SetBatchItemNumber get a prefix, for example batch 2
                    // with "X" becomes "Item: 2. Mensagem: X".
                    if (message.BatchItemNumber > -1)
                    {
                        message.Message = "Item: " + message.BatchItemNumber + ". Mensagem: " + message.Message;
                    }
                }
            }
            else
            {
                _parserContext.ProcessParserResult = ProcessParserResultEnum.SuccessParser;
            }
        }

        public void ResetConfigurations(List<DataTypeVO> dataTypes = null)
        {
            // A null argument keeps the data types already stored.
            if (dataTypes != null)
            {
                _dataTypes = dataTypes;
            }

            // Later calls with new data types do not reach the existing executor; SetDataTypes is
            // the way to update it.
            if (_textParserExecutor == null)
            {
                _textParserExecutor = new TextParserExecutor(_dataTypes);
            }

            _parserContext = null;
            _parserContext = new ParserContextVO();
        }

        public void SetDataTypes(List<DataTypeVO> dataTypes)
        {
            _dataTypes = dataTypes;
            // Assumes the executor already exists, which holds once the constructor has run
            // ResetConfigurations.
            _textParserExecutor.SetDataTypes(dataTypes);
        }
    }
}
