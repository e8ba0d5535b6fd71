using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ObvoNo.Map4Connect.Interface.Exceptions;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using ObvoNo.Map4Connect.Helper.General;

namespace ObvoNo.Map4Connect.Rule.Controller
{
    /// <summary>
    /// Valida o conteúdo de uma regra.
    /// </summary>
    public class RuleValidator
    {
        private List<RuleItemVO> _ruleItens;
        private List<String> _parentGuids;
        private RuleItemKindEnum _lastRuleItemKind;
        private int _countOfParentGuidToRemove;
        private int _currentLineNumber;
        
        // Variável para verificar que a linha atual é um IF, ELSE IF, ELSE
        private Boolean _lastIsConditional;
        
        // Variável para passar o número da linha de determinado condicional.
        private int _lineOfLastConditional;

        /// <summary>
        /// Obtem os ítens de uma regra.
        /// </summary>
        /// <param name="ruleContent">Conteúdo que deseja ser lido.</param>
        /// <returns>Lista com os ítens de uma regra.</returns>
        public IEnumerable<RuleItemVO> GetRuleItens(String ruleContent)
        {
            _ruleItens = new List<RuleItemVO>();

            // Without a license the sweep is skipped entirely and an empty list comes back, with
            // no error raised.
            if (LicenseController.Instance.VerifyIsLicensed())
            {
                SweepRuleContent(ruleContent);
                // Parents can only be linked once every line has been swept, because linking walks
                // the full, ordered list of If, ElseIf, Else and End items.
                LoadParentOfElements();
            }

            return _ruleItens;
        }

        /// <summary>
        /// Varre o código da regra para separar os elementos da regra.
        /// </summary>
        /// <param name="ruleContent">Código da regra.</param>
        private void SweepRuleContent(String ruleContent)
        {
            var reader = new StringReader(ruleContent);

            // Counting starts at 0 so the first loop pass sees the header line; the count is also
            // raised for blank lines, so later lines report their position counted from the header
            // as line 0.
            _currentLineNumber = 0; // Dá um increment por isso inicia o valor está zero, porém o número da linha é 1.
            String currentLine;

            while ((currentLine = reader.ReadLine()) != null)
            {
                currentLine = currentLine.TrimStart();

                if (!String.IsNullOrEmpty(currentLine))
                {
                    // Only the header line is checked against the begin marker; it is never handed
                    // to SweepCurrentLine. Any non-empty line that is not the header stops the
                    // sweep with no items and no exception.
                    if (_currentLineNumber == 0)
                    {
                        // Se a linha atual for uma linha inválida
                        if (FirstLineIsInvalid(currentLine))
                        {
                            break;
                        }
                    }
                    else
                    {
                        SweepCurrentLine(currentLine);
                    }
                }

                // The counter goes up for every line read, blank ones too, so that error messages
                // can report the line's position in the text.
                _currentLineNumber++;
            }
        }

        /// <summary>
        /// Verifica se a primeira linha informada é válida. Necessário ela ser válida pois indica o início de uma regra.
        /// </summary>
        /// <param name="currentLine">Linha atual.</param>
        /// <returns>Retorna se a primeira linha é inválida.</returns>
        private Boolean FirstLineIsInvalid(String currentLine)
        {
            // The marker must be at the start of the first non-blank line. Leading spaces are
            // already trimmed, but any text after the marker on the same line is ignored.
            return !currentLine.StartsWith("%beginRuleContent;");
        }

        /// <summary>
        /// Sob a linha atual, caso seja possível, gera a lista de ítens da regra.
        /// </summary>
        /// <param name="currentLine">Linha atual.</param>
        private void SweepCurrentLine(String currentLine)
        {
            if (currentLine.StartsWith(@"#."))
            {
                SweepLineForReceiverValueElement(currentLine, RuleItemKindEnum.ReceiverElement);
            }
            else if (currentLine.StartsWith(@"$."))
            {
                SweepLineForReceiverValueElement(currentLine, RuleItemKindEnum.XpathElement);
            }
            else if (currentLine.StartsWith(@"T."))
            {
                SweepLineForReceiverValueElement(currentLine, RuleItemKindEnum.TranslationElement);
            }
            else if (currentLine.StartsWith("if("))
            {
                SweepLineForConditionStructures(currentLine, RuleItemKindEnum.If);
            }
            else if (currentLine.StartsWith("else if("))
            {
                SweepLineForConditionStructures(currentLine, RuleItemKindEnum.ElseIf);
            }
            else if (currentLine.StartsWith("else"))
            {
                SweepLineForConditionStructures(currentLine, RuleItemKindEnum.Else);
            }
            else if (currentLine.StartsWith("begin"))
            {
                SweepLineForBeginEndElements(RuleItemKindEnum.Begin);
            }
            else if (currentLine.StartsWith("end"))
            {
                SweepLineForBeginEndElements(RuleItemKindEnum.End);
            }
            else if (!currentLine.StartsWith("//") &&
                     !currentLine.TrimStart().StartsWith("SetErrorMessage(") &&
                     !currentLine.TrimStart().StartsWith("StopOfMappingParentItem(") &&
                     !currentLine.TrimStart().StartsWith("Log(") &&
                     !currentLine.StartsWith("%endRuleContent;"))
            {
                throw new RuleLoaderException(
                    new StringBuilder().AppendFormat("Foi informado um caracter não mapeado no início da linha. Linha Número: '{0}'",
                                                     _currentLineNumber).ToString(),
                    _currentLineNumber);
            }
        }

        /// <summary>
        /// Sob a linha atual, caso seja possível, gera a lista de ítens da regra do elemento do tipo receptor.
        /// </summary>
        /// <param name="currentLine">Linha atual.</param>
        /// <param name="ruleItemKind">Tipo do ítem corrente.</param>
        private void SweepLineForReceiverValueElement(String currentLine, RuleItemKindEnum ruleItemKind)
        {
            // Se for true significa que nas linhas anteriores o IF, Else está declarado e ainda não foi passado o 'begin'.
            if (_lastIsConditional)
            {
                throw new RuleLoaderException(
                    new StringBuilder().AppendFormat(
                        "Foi utilizado um operador condicional (IF, ELSE IF, ELSE) e não foi inserido a cláusula 'begin' em seguida. Número da Linha: {0} ",
                        _lineOfLastConditional).ToString(), _lineOfLastConditional);
            }

            // Verifica se a linha atual é válida.
            if (currentLine.TrimEnd().EndsWith(";"))
            {
                // Se a linha atual possuir o caracter '=', significa que é para carregar o valor dinâmico.
                if (currentLine.Contains("="))
                {
                    ProcessItemWhenReceiveValue(currentLine, ruleItemKind);
                }
                else
                {
                    ProcessElementWithoutItem(currentLine, ruleItemKind);
                }
            }
            else
            {
                throw new RuleLoaderException(
                    new StringBuilder().AppendFormat(
                        "Não foi informado o ';' no final da linha. Linha Número: '{0}'",
                        _currentLineNumber).ToString(), _currentLineNumber);
            }
        }

        /// <summary>
        /// Processa o item sabendo que o receptor receberá um valor.
        /// </summary>
        /// <param name="currentLine">Linha Atual.</param>
        /// <param name="ruleItemKind">Tipo do ítem corrente.</param>
        private void ProcessItemWhenReceiveValue(String currentLine, RuleItemKindEnum ruleItemKind)
        {
            // Separa o que há em lados diferentes.
            String[] elementSplitted = currentLine.Split(new[] { Convert.ToChar("=") }, 2);

            // Pega o nome do elemento
            // O substring Começa em 2 pois os dois primeiro caracteres são a representação do objeto.
            // Exemplo: #. ou $. são dois caracteres e neste caso como se tratou do objeto #. o valor ficaria 2.
            // Exemplo: #.Codigo -- Codigo é o nome da variável.
            String elementName = elementSplitted[0].Substring(2, elementSplitted[0].Length - 2);

            // Caso a variável contém algum espaço em branco insere um exceção.
            if (elementName.TrimEnd().Contains(" "))
            {
                throw new RuleLoaderException(
                    new StringBuilder().AppendFormat(
                        "No nome da variável ou xpath do elemento, possui espaço em branco. Linha Número: '{0}'",
                        _currentLineNumber).ToString(), _currentLineNumber);
            }

            // Pega o nome do elemento completo, no caso com o prefixo, ou seja #. ou $. ou T.
            String elementGuid = elementSplitted[0].Trim();

            RuleItemVO ruleItemParent = PopulateRuleItem(elementName, elementGuid, ruleItemKind);
            ruleItemParent.LineValue = currentLine;

            String elementValue = elementSplitted[1].TrimStart().TrimEnd();

            // The value still ends with ';' at this point, so a length of 1 means only the ';' is
            // there, as in "#.a = ;".
            if (elementValue.Length <= 1)
            {
                throw new RuleLoaderException(
                    new StringBuilder().AppendFormat(
                        "Foi informado o caracter '=', porém não foi atribuido nenhum valor. Linha Número: '{0}'",
                        _currentLineNumber).ToString(), _currentLineNumber);
            }

            // Remove o caracter final ';'.
            elementValue = elementValue.Remove(elementValue.Length - 1);

            // Obtem o tipo do ítem.
            RuleItemKindEnum ruleKindOfValue = GetElementKindOfValue(elementValue);

            // Obtem o valor do elemento. Exemplo: '1 .. 10' irá retorna apenas 1.
            String value = GetValue(elementValue, ruleKindOfValue).TrimEnd();

            // The value becomes a child of the assignment item; functions also get their arguments
            // attached as parameters.
            ProcessChildParameters(ruleKindOfValue, value, elementValue, ruleItemParent);

            // Adiciona na lista de ítens da regra.
            _ruleItens.Add(ruleItemParent);
        }

        /// <summary>
        /// Processa o ítem sem o receptor receber o valor.
        /// </summary>
        /// <param name="currentLine">Linha Atual.</param>
        /// <param name="ruleItemKind">Tipo do ítem corrente.</param>
        private void ProcessElementWithoutItem(String currentLine, RuleItemKindEnum ruleItemKind)
        {
            // Exemplo: #.teste; O sub string irá processar o lenght menos 3 posições, pois é necessário
            // desconsiderar o #., já que foram informado como caracteres auxiliares e o final := ';'
            currentLine = currentLine.TrimEnd();
            String elementName = currentLine.Substring(2, currentLine.Length - 3);

            // Pega o valor completo, incluindo o prefix, ou sejam, #., $., T.
            String elementValue = currentLine.Substring(0, currentLine.Length - 1);

            if (elementName.Contains(" "))
            {
                throw new RuleLoaderException(
                    new StringBuilder().AppendFormat(
                        "No nome da variável ou xpath do elemento, possui espaço em branco. Linha Número: '{0}'",
                        _currentLineNumber).ToString(), _currentLineNumber);
            }

            RuleItemVO ruleItemParent = PopulateRuleItem(elementName, elementValue, ruleItemKind);
            ruleItemParent.LineValue = currentLine;

            // Adiciona na lista de parent.
            _ruleItens.Add(ruleItemParent);
        }

        /// <summary>
        /// Processa os parâmetros de um elemento.
        /// Não processará caso as configurações passadas irão setar algum valor fixo.
        /// Ou seja, processará apenas valores passados por parâmetro.
        /// Exemplo: SetFixedValue(#.Teste) não será processado.
        /// Mas o parâmetro #.Teste será processado.
        /// Outro Exemplo: @"$.veiculo\modelo" = #.Carro; será processado como parâmetro do
        /// mapeamento do XML.
        /// </summary>
        /// <param name="ruleKindOfValue">Valor do ítem corrente.</param>
        /// <param name="value">Valor da Regra.</param>
        /// <param name="fullValue">Valor da Regra sem retirar o prefixo.</param>
        /// <param name="parentRuleItem">Parent do ítem corrente.</param>
        /// <param name="isInsertInChild">Used to indicate if a element will be as child or parameter.</param>
        private void ProcessChildParameters(RuleItemKindEnum ruleKindOfValue, String value, String fullValue, RuleItemVO parentRuleItem, Boolean isInsertInChild = true)
        {
            // Se for função processa o que há em seu conteúdo.
            if (ruleKindOfValue == RuleItemKindEnum.Function)
            {
                // A function must end with ')'. The name runs up to the first '(' and the
                // arguments lie between that '(' and the last ')', so for "Fn(A(1),2)" the name is
                // "Fn" and the arguments are "A(1),2".
                if (value.EndsWith(")"))
                {
                    int position = value.IndexOf("(", StringComparison.Ordinal);
                    int lastPosition = value.LastIndexOf(")", StringComparison.Ordinal);

                    String functionName = value.Remove(position);

                    RuleItemVO ruleItemFunction = PopulateRuleItem(functionName, fullValue, ruleKindOfValue);
                    // Functions inside a condition or assignment are added as children, while
                    // functions nested inside another function's arguments become parameters; the
                    // isInsertInChild flag carries that difference.
                    AddRuleItemInParent(parentRuleItem, isInsertInChild, ruleItemFunction);

                    var conditionalValue = value.Substring(position + 1, lastPosition - position - 1);

                    LoadParametersOfFunction(conditionalValue, ruleItemFunction);
                }
                else
                {
                    throw new RuleLoaderException(
                        new StringBuilder().AppendFormat(
                            "O valor em processamento é do tipo função e deve terminar com ')' (parênteses). Linha Número: '{0}'",
                            _currentLineNumber).ToString(), _currentLineNumber);
                }
            }
            else
            {
                RuleItemVO ruleItem = PopulateRuleItem(value, fullValue, ruleKindOfValue);

                AddRuleItemInParent(parentRuleItem, isInsertInChild, ruleItem);
            }
        }

        /// <summary>
        /// Splits a function's argument text into parameter items on the parent function. When a
        /// nested '(' is present, commas inside parentheses are not treated as separators and each
        /// argument is processed recursively.
        /// </summary>
        private void LoadParametersOfFunction(String parametersContent, RuleItemVO parentRuleItem)
        {
            // Inner expression for condition statement 
            if (parametersContent.IndexOf("(", StringComparison.Ordinal) > -1)
            {
                var parameters = new List<String>();
                // While depth is above zero, a comma belongs to an inner call. In "A(1,2),3" the
                // only separator used is the comma before 3.
                Boolean considerCommaInExpression = false;

                int parameterOpenerFunction = 0;
                int startIndex = 0;

                for (int j = 0; j < parametersContent.Length; j++)
                {
                    if (parametersContent[j] == '(')
                    {
                        considerCommaInExpression = true;
                        parameterOpenerFunction++;
                    }
                    else if (parametersContent[j] == ')')
                    {
                        parameterOpenerFunction--;

                        if (parameterOpenerFunction == 0)
                        {
                            considerCommaInExpression = false;
                        }
                    }
                    else if (parametersContent[j] == ',' && !considerCommaInExpression)
                    {
                        String parameter = parametersContent.Substring(startIndex, j - startIndex);
                        parameters.Add(parameter);
                        startIndex = j + 1;
                    }
                }
                // The last argument has no trailing comma, so whatever follows the final separator
                // is added here. A trailing comma leaves nothing to add.
                if (startIndex < parametersContent.Length)
                {
                    String parameter = parametersContent.Substring(startIndex, parametersContent.Length - startIndex);
                    parameters.Add(parameter);
                }

                foreach (var parameter in parameters)
                {
                    RuleItemKindEnum ruleKindOfValue = GetElementKindOfValue(parameter);

                    // With nested calls, arguments must not have leading or trailing spaces;
                    // "A(1), 2" fails because " 2" starts with a space.
                    if (parameter.StartsWith(" ") || parameter.EndsWith(" "))
                    {
                        throw new RuleLoaderException(
                            new StringBuilder().AppendFormat(
                                "Possui espaços entre os parametros de uma função. Linha Número: '{0}'",
                                _currentLineNumber).ToString(), _currentLineNumber);
                    }

                    String value = GetValue(parameter, ruleKindOfValue).TrimEnd();

                    ProcessChildParameters(ruleKindOfValue, value, parameter, parentRuleItem, false);
                }
            }
            // Simple parameters for a function.
            else
            {
                // In this branch there are no '(' characters; a leftover trailing ')' is dropped.
                // Empty pieces from ",," are skipped, but spaces around the pieces are kept in the
                // stored full name.
                if (parametersContent.EndsWith(")"))
                {
                    // Remove the last char ')' because is the end of the function, not a simple value.
                    parametersContent = parametersContent.Remove(parametersContent.Length - 1);
                }

                // Separate all function parameters.
                var separatedContent = parametersContent.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var element in separatedContent)
                {
                    RuleItemKindEnum ruleKindOfValue = GetElementKindOfValue(element);

                    String value = GetValue(element, ruleKindOfValue).TrimEnd();

                    RuleItemVO ruleItem = PopulateRuleItem(value, element, ruleKindOfValue);

                    parentRuleItem.Parameters.Add(ruleItem);
                }
            }
        }

        /// <summary>
        /// Sobre a linha atual, processa apenas estruturas condicionais.
        /// </summary>
        /// <param name="currentLine">Linha Atual.</param>
        /// <param name="ruleItemKind">Tipo do ítem corrente.</param>
        private void SweepLineForConditionStructures(String currentLine, RuleItemKindEnum ruleItemKind)
        {
            // Se for true significa que nas linhas anteriores o IF, Else está declarado e ainda não foi passado o 'begin'.
            if (_lastIsConditional)
            {
                throw new RuleLoaderException(
                    new StringBuilder().AppendFormat(
                        "Foi utilizado um operador condicional (IF, ELSE IF, ELSE) e não foi inserido a cláusula 'begin' em seguida. Número da Linha: {0} ",
                        _lineOfLastConditional).ToString(), _lineOfLastConditional);
            }

            // Since the condition has a condition, the next element if it not exists must throw an exception.
            _lastIsConditional = true;

            // Pega o número da linha atual.
            _lineOfLastConditional = _currentLineNumber;

            // A condition line must end with ')'. Its text is used up piece by piece: each pass
            // removes one comparison, optionally preceded by && or ||, until nothing is left.
            if (currentLine.TrimEnd().EndsWith(")"))
            {
                RuleItemVO ruleItemParent = PopulateRuleItem(ruleItemKind.ToString(), ruleItemKind.ToString(), ruleItemKind);
                ruleItemParent.LineValue = currentLine;

                while (!String.IsNullOrEmpty(currentLine.Trim()))
                {
                    currentLine = ProcessCurrentLineCondition(currentLine, ruleItemKind, ruleItemParent);
                }

                _ruleItens.Add(ruleItemParent);
            }
            else
            {
                // Else must be a different case, cause the else cannot be informed with conditions.
                if (ruleItemKind != RuleItemKindEnum.Else)
                {
                    throw new RuleLoaderException(
                        new StringBuilder().AppendFormat(
                            "Foi utilizado o operador condicional: '{0}' e não foi informado o fechamento do parênteses: ')' no final da instrução. Número da Linha: {1} ",
                            ruleItemKind, _lineOfLastConditional).ToString(), _lineOfLastConditional);
                }
                else
                {
                    RuleItemVO ruleItemParent = PopulateRuleItem(ruleItemKind.ToString(), ruleItemKind.ToString(), ruleItemKind);
                    ruleItemParent.LineValue = currentLine;

                    // Apenas a linha contendo somente 'else' é adicionada na lista de ítens da regra.
                    if (currentLine.Trim() == "else")
                    {
                        _ruleItens.Add(ruleItemParent);
                    }
                }
            }
        }

        /// <summary>
        /// Processa a linha de auxílio do IF, ELSE IF ELSE.
        /// Exemplo: && #.teste = 'VALOR' ) {
        /// </summary>
        /// <param name="currentLine">Linha Atual.</param>
        /// <param name="ruleItemKind">Tipo do ítem corrente.</param>
        /// <param name="parentRuleItem">Parent do ítem corrente.</param>
        /// <returns>Retorna a linha à ser processada.</returns>
        private String ProcessCurrentLineCondition(String currentLine, RuleItemKindEnum ruleItemKind, RuleItemVO parentRuleItem)
        {
            // 3 is the length of "if(" and 8 the length of "else if(". Else lines reach this point
            // only when they end with ')', and they are then cut as if they had the 8-character
            // prefix.
            int numberOfLengthPrefix = (ruleItemKind == RuleItemKindEnum.If) ? 3 : 8;
            currentLine = currentLine.TrimStart().TrimEnd();

            // Verifica se está utilizando operadores lógicos ( || ou && ).
            currentLine = ValidateLogicalOperators(currentLine, numberOfLengthPrefix, parentRuleItem);

            // Processa algum operador condicional.
            currentLine = ProcessRuleItemCondition(currentLine, parentRuleItem);

            return currentLine;
        }

        /// <summary>
        /// Verifica se foi utilizado operadores lógicos ('&&' ou '||').
        /// </summary>
        /// <param name="currentLine">Linha Atual.</param>
        /// <param name="numberOfLengthPrefix">Número de caracteres à ser retirado da instrução da linha.</param>
        /// <param name="parentRuleItem">Parent do ítem corrente.</param>
        /// <returns>Retorna a linha à ser processada.</returns>
        private String ValidateLogicalOperators(String currentLine, int numberOfLengthPrefix, RuleItemVO parentRuleItem)
        {
            // Lines that continue with && or || have their operator recorded as a child and no
            // prefix cut. Only the first segment starts with "if(" or "else if(", and only there
            // is the prefix and closing ')' stripped.
            if (currentLine.StartsWith("&&"))
            {
                RuleItemVO ruleItemLogicalOperator = PopulateRuleItem("&&", "&&", RuleItemKindEnum.AndOperator);

                AddRuleItemInParent(parentRuleItem, true, ruleItemLogicalOperator);

                currentLine = currentLine.Remove(0, 2).TrimStart();
            }
            else if (currentLine.StartsWith("||"))
            {
                RuleItemVO ruleItemLogicalOperator = PopulateRuleItem("||", "||", RuleItemKindEnum.OrOperator);

                AddRuleItemInParent(parentRuleItem, true, ruleItemLogicalOperator);

                currentLine = currentLine.Remove(0, 2).TrimStart();
            }
            else if (numberOfLengthPrefix > 0)
            {
                // For "if(#.a == 1)" this gives "#.a == 1": 3 characters are cut from the front
                // and one from the end.
                currentLine = currentLine.Substring(numberOfLengthPrefix);
                currentLine = currentLine.Substring(0, currentLine.Length - 1); // Remove o último char (é um parenteses).
            }

            return currentLine;
        }

        /// <summary>
        /// Processa o ítem da condição.
        /// </summary>
        /// <param name="currentLine">Linha Atual.</param>
        /// <param name="parentRuleItem">Parent do ítem corrente.</param>
        /// <returns>Retorna a linha à ser processada.</returns>
        private String ProcessRuleItemCondition(String currentLine, RuleItemVO parentRuleItem)
        {
            // Retira os espaços em branco da condição.
            int indexOf = currentLine.IndexOf(" ", StringComparison.Ordinal);

            // Se a condição estiver com espaços (os elementos separados por espaço).
            if (indexOf > -1)
            {
                if (parentRuleItem.RuleItemKind == RuleItemKindEnum.If
                    || parentRuleItem.RuleItemKind == RuleItemKindEnum.ElseIf
                    || parentRuleItem.RuleItemKind == RuleItemKindEnum.Else)
                {
                    // A linha passada irá parar no 'x' exemplo: if{#.conta ==}, irá parar no igual, entao
                    // posso pegar a próxima posição para verificar se é um espaço em branco.
                    if (currentLine.Length > indexOf)
                    {
                        // After the first space, the next non-blank text must start an operator,
                        // ',' or ')'. Otherwise, as in "#.a b == 1", the operand is taken to
                        // contain a space and rejected.
                        String nextChar = currentLine.Substring(indexOf).Trim();

                        if (!nextChar.StartsWith(",") && !nextChar.StartsWith(")") && !nextChar.StartsWith("=") &&
                            !nextChar.StartsWith("!") && !nextChar.StartsWith("<") && !nextChar.StartsWith(">"))
                        {
                            throw new RuleLoaderException(
                            new StringBuilder().AppendFormat(
                                "Possui espaços em branco entre os parametros de um if. Linha Número: '{0}'",
                                _currentLineNumber).ToString(), _currentLineNumber);
                        }
                    }
                }

                // Caso encontre será considerado como o fim do nome do elemento.
                int lastIndexOf = currentLine.IndexOf(" ", indexOf + 1, StringComparison.Ordinal);

                // Caso encontre algum espaço com o índice depois do nome do primeiro elemento significa que será
                // um operador informado.
                if (lastIndexOf > -1)
                {
                    // Processa o primeiro parâmetro do operador condicional.
                    ProcessFirstNameOfCondition(currentLine, parentRuleItem, indexOf);

                    // Processa o espaço entre os operadores condicionais -- Conditional Operator.
                    ProcessOperatorOfCondition(currentLine, parentRuleItem, indexOf, lastIndexOf);

                    // Processa o segundo parâmetro do operador condicional.
                    currentLine = ProcessSecondNameOfCondition(currentLine, parentRuleItem, lastIndexOf);
                }
                else
                {
                    throw new RuleLoaderException(
                        new StringBuilder().AppendFormat(
                            "Falta 1 espaço em branco ' ' entre os operadores condicionais.{0}Deve existir espaço antes e depois do operador condicional. Linha Número: '{1}'",
                            Environment.NewLine, _currentLineNumber).ToString(), _currentLineNumber);
                }
            }
            else
            {
                throw new RuleLoaderException(
                    new StringBuilder().AppendFormat(
                        "A linha não possui espaços em branco ' ' entre os operadores condicionais.{0}Deve existir espaço antes e depois do operador condicional. Linha Número: '{1}'",
                        Environment.NewLine, _currentLineNumber).ToString(), _currentLineNumber);
            }

            return currentLine;
        }

        /// <summary>
        /// Processa o primeiro parâmetro da condição.
        /// </summary>
        /// <param name="currentLine">Linha Atual.</param>
        /// <param name="initialIndex">Posição encontrada do espaço em branco inicial para informar o nome do próximo elemento.</param>
        /// <param name="parentRuleItem">Parent do ítem corrente.</param>
        private void ProcessFirstNameOfCondition(String currentLine, RuleItemVO parentRuleItem, int initialIndex)
        {
            // Processa o primeiro nome do condicional. Exemplo: #.merge == segurado, o "#.merge" é o primeiro nome da condição.
            String firstNameOfCondition = currentLine.Substring(0, initialIndex).TrimEnd();

            // Caso a "variável" tenha o prefixo de variável extendida, caso seja uma função por exemplo.
            RuleItemKindEnum ruleKindOfValue = GetElementKindOfValue(firstNameOfCondition);

            // Obtem o valor da variável.
            String value = GetValue(firstNameOfCondition, ruleKindOfValue);

            ProcessChildParameters(ruleKindOfValue, value, firstNameOfCondition, parentRuleItem);
        }

        /// <summary>
        /// Processa o primeiro operador condicional "entre" os nomes.
        /// </summary>
        /// <param name="currentLine">Linha Atual.</param>
        /// <param name="initialIndex">Posição encontrada do espaço em branco inicial para informar o nome do próximo elemento.</param>
        /// <param name="finalIndex">Posição encontrada do espaço em branco final para informar o nome do próximo elemento.</param>
        /// <param name="parentRuleItem">Parent do ítem corrente.</param>
        private void ProcessOperatorOfCondition(String currentLine, RuleItemVO parentRuleItem, int initialIndex, int finalIndex)
        {
            // The text between the two spaces, e.g. "==", is classified as an operator kind;
            // anything that is not a known operator falls through to Function.
            String spaceText = currentLine.Substring(initialIndex, finalIndex - initialIndex).Trim();

            RuleItemKindEnum ruleItemKind = GetElementKindOfValue(spaceText);

            RuleItemVO ruleItem = PopulateRuleItem(spaceText, spaceText, ruleItemKind);

            AddRuleItemInParent(parentRuleItem, true, ruleItem);
        }

        /// <summary>
        /// Processa o segundo parâmetro da condição.
        /// </summary>
        /// <param name="currentLine">Linha Atual.</param>
        /// <param name="finalIndex">Posição encontrada do espaço em branco final para informar o nome do próximo elemento.</param>
        /// <param name="parentRuleItem">Parent do ítem corrente.</param>
        /// <returns>Retorna a linha à ser processada.</returns>
        private String ProcessSecondNameOfCondition(String currentLine, RuleItemVO parentRuleItem, int finalIndex)
        {
            // A third space means more text follows, such as "&& ...". The line is cut there and
            // the remainder is returned, so the next loop pass starts at the logical operator.
            int lastSpacedObjectIndex = currentLine.IndexOf(" ", finalIndex + 1, StringComparison.Ordinal);

            String secondNameOfCondition;

            // Caso entre no IF a variável foi informada em modo diferente do parâmetro informado na linha,
            // resolvi reutilizar a linha atual para possuir as mesmas informações que irão ser criadas mais a frente na regra.
            // Exemplo: IF informado #.teste, então a linha de if é setada com as informações
            // existenntes da variável #.teste.
            if (lastSpacedObjectIndex > -1)
            {
                // The operand taken here starts after the space at finalIndex, so GetValue
                // receives it without a leading space.
                secondNameOfCondition = currentLine.Substring(finalIndex, lastSpacedObjectIndex - finalIndex).TrimStart();
                currentLine = currentLine.Remove(0, lastSpacedObjectIndex);
            }
            else
            {
                secondNameOfCondition = currentLine.Substring(finalIndex).TrimStart();
                currentLine = string.Empty;
            }

            // Caso a "variável" tenha o prefixo de variável extendida, caso seja uma função por exemplo.
            RuleItemKindEnum ruleKindOfValue = GetElementKindOfValue(secondNameOfCondition);

            // Obtem o valor da variável.
            String value = GetValue(secondNameOfCondition, ruleKindOfValue);

            ProcessChildParameters(ruleKindOfValue, value, secondNameOfCondition, parentRuleItem);

            return currentLine;
        }

        /// <summary>
        /// Processa as estruturas begin e end.
        /// </summary>
        /// <param name="ruleItemKind">Kind to verify contents between begin and end element.</param>
        private void SweepLineForBeginEndElements(RuleItemKindEnum ruleItemKind)
        {
            /* Usa-se este if, pois quando processar a estrutura condicional (IF, ELSE ou ELSE IF) com estrutura
             * sem as chaves envolvendo o código, ele seta uma flag chamada de _lastIsConditional com o valor 'true'
             * sinalizando que a linha atual necessita do BEGIN e END, porém a primeira vez caso nenha estrutura IF, ELSE OU ELSE IF foi declarada, então
             * a flag _lastIsConditional terá o valor 'false', tornando a estrutura BEGIN sem END.
             * Carregar tal e estrutura, pode-se alterar o comportamento do código em tempo de execução, prejudicando a regra.*/
            if (_lastIsConditional && ruleItemKind == RuleItemKindEnum.End)
            {
                throw new RuleLoaderException(
                    new StringBuilder().AppendFormat(
                        "Foi utilizado um operador condicional (IF, ELSE IF, ELSE) e não foi inserido a cláusula 'begin' em seguida. Número da Linha: {0} ",
                        _lineOfLastConditional).ToString(), _lineOfLastConditional);
            }

            // Quando se tratar de um begin é necessário deixar a flag falsa.
            if (ruleItemKind == RuleItemKindEnum.Begin)
            {
                _lastIsConditional = false;
            }

            // The kind name in lower case, "begin" or "end", is used as both name and full name.
            RuleItemVO ruleItemParent = PopulateRuleItem(ruleItemKind.ToString().ToLower(), ruleItemKind.ToString().ToLower(), ruleItemKind);
            _ruleItens.Add(ruleItemParent);
        }

        /// <summary>
        /// Obtem o tipo através do valor da variável informado.
        /// </summary>
        /// <param name="valueToVerify">Valor para verificar o tipo.</param>
        /// <returns>Retorna o tipo do valor.</returns>
        private static RuleItemKindEnum GetElementKindOfValue(String valueToVerify)
        {
            // Order matters: two-character operators are tested before '>' and '<', or ">=" would
            // be read as '>'. An empty or all-blank value fails at index 0 in the digit check.
            valueToVerify = valueToVerify.TrimStart().TrimEnd();

            // Verifica se é um elemento do tipo variável extendida.
            if (valueToVerify.StartsWith("I."))
            {
                return RuleItemKindEnum.ExtendsElement;
            }
            
            // Verifica se é um elemento do tipo receptor.
            if (valueToVerify.StartsWith("#."))
            {
                return RuleItemKindEnum.ReceiverElement;
            }

            // Verifica se é um elemento do tipo Xpath.
            if (valueToVerify.StartsWith("$."))
            {
                return RuleItemKindEnum.XpathElement;
            }

            // Only the first character is checked, so "1abc" counts as numeric.
            if (Char.IsDigit(valueToVerify[0]))
            {
                return RuleItemKindEnum.IsOnlyNumeric;
            }

            // Verifica se é um tipo string.
            if (valueToVerify.StartsWith("'"))
            {
                return RuleItemKindEnum.IsOnlyText;
            }

            // Verifica se tem o clone cortado.
            if (valueToVerify.StartsWith("&new&"))
            {
                return RuleItemKindEnum.RemoveInstance;
            }

            // Verifica se é um operador condicional.
            if (valueToVerify.StartsWith("=="))
            {
                return RuleItemKindEnum.EqualOperator;
            }

            if (valueToVerify.StartsWith("!="))
            {
                return RuleItemKindEnum.NotEqualOperator;
            }

            if (valueToVerify.StartsWith(">="))
            {
                return RuleItemKindEnum.GreaterThanOrEqualOperator;
            }

            if (valueToVerify.StartsWith("<="))
            {
                return RuleItemKindEnum.LessThanOrEqualOperator;
            }

            if (valueToVerify.StartsWith(">"))
            {
                return RuleItemKindEnum.GreaterThanOperator;
            }

            if (valueToVerify.StartsWith("<"))
            {
                return RuleItemKindEnum.LessThanOperator;
            }

            // Verifica se é do tipo funções.
            // O padrão de validação é padrão, ou seja, se não for de nenhum tipo acima da por padrão
            // que será função.
            return RuleItemKindEnum.Function;
        }

        /// <summary>
        /// Obtem o valor da variável excluindo os tipos.
        /// Exemplo a variável com o texto, "#.teste" irá retorna apenas "teste", ou seja, retira os prefixos.
        /// </summary>
        /// <param name="fullValue">Valor completo, é o valor sem o tipo ao lado de cada regra, exceto de '#.' que não está expóstos no código.</param>
        /// <param name="ruleItemKind">Tipo da regra.</param>
        /// <returns>Retorna o valor da variável.</returns>
        private static String GetValue(String fullValue, RuleItemKindEnum ruleItemKind)
        {
            // Nome da variável.
            String value = String.Empty;

            // Retira os caracteres .
            if (ruleItemKind == RuleItemKindEnum.ExtendsElement
                || ruleItemKind == RuleItemKindEnum.ReceiverElement
                || ruleItemKind == RuleItemKindEnum.XpathElement)
            {
                // Exemplo: #.DataNascimento = '01/01/2015'; -- Começa em 2 para ignorar os caracteres '#.'.
                value = fullValue.Substring(2, fullValue.Length - 2);
            }
            else if (ruleItemKind == RuleItemKindEnum.IsOnlyText
                     || ruleItemKind == RuleItemKindEnum.IsOnlyNumeric
                     || ruleItemKind == RuleItemKindEnum.Function)
            {
                // Exemplo: SetFixedValue('1321321') neste caso a variável value possuirá o next elemento sem o
                // '#.'.
                // Next element "SetFixedValue('1321321')".
                value = fullValue;
            }

            return value;
        }

        /// <summary>
        /// Verifica se a regra viará filha de um elemento ou um parâmetro informado.
        /// </summary>
        /// <param name="parentRuleItem">Parent da Regra.</param>
        /// <param name="isInsertInChild">Se está sendo inserido como filho (ou parâmetro) da regra informada pelo primeiro parâmetro.</param>
        /// <param name="currentRuleItem">Item a ser processado (inserido como filho ou parâmetro da regra informada no primeiro parâmetro.</param>
        private static void AddRuleItemInParent(RuleItemVO parentRuleItem, Boolean isInsertInChild, RuleItemVO currentRuleItem)
        {
            if (isInsertInChild)
            {
                parentRuleItem.ChildElements.Add(currentRuleItem);
            }
            else
            {
                parentRuleItem.Parameters.Add(currentRuleItem);
            }
        }

        /// <summary>
        /// Popula o ítem da regra.
        /// </summary>
        /// <param name="name">Nome sem o caracter de tipo.</param>
        /// <param name="fullName">Nome completo (com o caracter de tipo).</param>
        /// <param name="ruleItemKind">Tipo do ítem corrente.</param>
        /// <returns>Retorna o ítem da regra populado.</returns>
        private RuleItemVO PopulateRuleItem(String name, String fullName, RuleItemKindEnum ruleItemKind)
        {
            // Each item gets a fresh GUID. Parent links and the dictionary keys used later rely on
            // it being unique.
            return new RuleItemVO
                {
                    Name = name,
                    FullName = fullName,
                    RuleItemKind = ruleItemKind,
                    Guid = Guid.NewGuid().ToString(),
                };
        }

        /// <summary>
        /// Carrega os identificadores na lista de ítens da regra.
        /// </summary>
        private void LoadParentOfElements()
        {
            _parentGuids = new List<String>();

            // Carrega todos os elementos que necessitam de um parent.
            var elementsToFindParent = LoadElementsToFindParent();

            SweepListAndLoadParentOfElements(elementsToFindParent);
        }

        /// <summary>
        /// Carrega os elementos que necessitam de um parent.
        /// </summary>
        /// <returns>Retorna dicionário dos elementos que necessita de um parent.</returns>
        private Dictionary<String, RuleItemVO> LoadElementsToFindParent()
        {
            // Only top-level items count. Conditions and ends are collected in list order, which
            // the stack walk below depends on, because Dictionary enumeration order follows
            // insertion order when nothing has been removed.
            var elementsToFindParent = new Dictionary<String, RuleItemVO>();

            foreach (var ruleItem in _ruleItens)
            {
                if (ruleItem.RuleItemKind == RuleItemKindEnum.If ||
                    ruleItem.RuleItemKind == RuleItemKindEnum.ElseIf ||
                    ruleItem.RuleItemKind == RuleItemKindEnum.Else ||
                    ruleItem.RuleItemKind == RuleItemKindEnum.End)
                {
                    elementsToFindParent.Add(ruleItem.Guid, ruleItem);
                }
            }

            return elementsToFindParent;
        }

        /// <summary>
        /// Varre a lista de ítens e carrega os identificadores nos elementos que não possuem parent.
        /// </summary>
        /// <param name="elementsToFindParent">Elementos que necessitam de um parent.</param>
        private void SweepListAndLoadParentOfElements(Dictionary<String, RuleItemVO> elementsToFindParent)
        {
            foreach (var elementToFind in elementsToFindParent)
            {
                // Atualiza o último ítem da regra antes de entrar no switch case, para verificar o tipo da regra
                // e pegar a guid caso o último ítem da regra foi de um tipo começo e fim.
                _lastRuleItemKind = elementToFind.Value.RuleItemKind;

                switch (elementToFind.Value.RuleItemKind)
                {
                    case RuleItemKindEnum.If:
                    case RuleItemKindEnum.ElseIf:
                    case RuleItemKindEnum.Else:
                        ProcessParentByCondition(elementToFind.Key, elementToFind.Value);
                        break;
                    default:
                        ProcessParentByEndClause();
                        break;
                }
            }
        }

        /// <summary>
        /// Método used to process and push or pop parents for elements if or else which need parents elements.
        /// </summary>
        /// <param name="elementGuid">GUID do elemento que necessita de um parent.</param>
        /// <param name="parentRuleItem">Element to process.</param>
        private void ProcessParentByCondition(String elementGuid, RuleItemVO parentRuleItem)
        {
            // Verifica a quantidade que foi informada para retira. Toda vez que ocorre um else ou o end, adiciona-se
            // uma unidade na propriedade _countOfParentGuidToRemove. Para cada vez que entra no IF, ELSE IF, ELSE
            // utiliza como o pai do elemento anterios.
            if (_countOfParentGuidToRemove > 0)
            {
                for (int i = 0; i < _countOfParentGuidToRemove; i++)
                {
                    if (_parentGuids.Count > 0)
                    {
                        _parentGuids.RemoveAt(_parentGuids.Count - 1);
                    }
                }

                _countOfParentGuidToRemove = 0;
            }

            if (_parentGuids.Count > 0)
            {
                // The conditional's parent becomes the innermost conditional still open; with an
                // empty stack the parent guid is left unset.
                parentRuleItem.ParentGuid = _parentGuids[_parentGuids.Count - 1];
            }

            _parentGuids.Add(elementGuid);
        }

        /// <summary>
        /// Método used to process and pop parents for elements if or else which need parents elements.
        /// </summary>
        private void ProcessParentByEndClause()
        {
            // Because _lastRuleItemKind is set to End just before this handler runs, this branch
            // is reached only when that assignment is skipped; otherwise every End adds one
            // pending pop.
            if (_lastRuleItemKind == RuleItemKindEnum.Else)
            {
                // Quando é do tipo else (último ítem inserido) remove da lista.
                if (_parentGuids.Count > 0)
                {
                    _parentGuids.RemoveAt(_parentGuids.Count - 1);
                }

                _countOfParentGuidToRemove = 0;
            }
            else
            {
                _countOfParentGuidToRemove++;
            }
        }

        /// <summary>
        /// Obtém a lista de variáveis locais que foram criadas.
        /// </summary>
        /// <param name="ruleContent">Conteúdo da regra que deseja obter as variáveis.</param>
        /// <returns>Retorna lista com as variáveis locais que foram criadas.</returns>
        public List<String> GetLocalVariables(String ruleContent)
        {
            // Scans only lines starting with "#." and never checks the begin marker or the
            // license. A failure on any one line is swallowed, so the list holds whatever names
            // could be read.
            var localVariables = new List<String>();

            // Verifica se há conteúdo na regra.
            if (!String.IsNullOrEmpty(ruleContent))
            {
                var reader = new StringReader(ruleContent);

                String currentLine;

                while ((currentLine = reader.ReadLine()) != null)
                {
                    try
                    {
                        currentLine = currentLine.TrimStart();

                        // Verifica se o conteúdo da regra é válido para validar.
                        if (!String.IsNullOrEmpty(currentLine) && currentLine.StartsWith("#."))
                        {
                            LoadVariableName(currentLine, localVariables);
                        }
                    }
                    catch (Exception) { }
                }
            }

            return localVariables;
        }

        /// <summary>
        /// Processa a linha atual, obtendo a variável criada.
        /// </summary>
        /// <param name="currentLine">Linha atual.</param>
        /// <param name="localVariables">Lista com as variáveis locais.</param>
        private void LoadVariableName(String currentLine, ICollection<String> localVariables)
        {
            if (currentLine.Length > 2)
            {
                // Process variables declared.
                currentLine = currentLine.Remove(0, 2);
                
                // The name ends at the first space, so "#.Teste = 'x'" gives "Teste".
                // "#.Teste='x';" contains no space and does not end with ';' here... it does, so
                // the whole "Teste='x'" is taken as the name.
                int position = currentLine.IndexOf(" ", StringComparison.Ordinal);

                String variableName = String.Empty;

                // Exemplo: #.Teste = 'Logica'
                if (position > -1)
                {
                    variableName = currentLine.Substring(0, position);
                }
                // Variável vazia. Exemplo: #.Teste;
                else if (currentLine.EndsWith(";"))
                {
                    variableName = currentLine.Remove(currentLine.Length - 1);
                }

                // Caso o nome da variável não esteja vazio e não exista na lista de variáveis locais, adiciona nas lista de variáveis
                // locais.
                if (!String.IsNullOrEmpty(variableName) && !localVariables.Contains(variableName))
                {
                    localVariables.Add(variableName);
                }
            }
        }
    }
}
