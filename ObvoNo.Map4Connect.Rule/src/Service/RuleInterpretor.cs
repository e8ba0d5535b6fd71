  /*
   * Interprets the line-based rule script in a rule's ContentValue and stores the values it
   * assigns, keyed by target name, in the rule's TargetElements. Process saves the call's context
   * in fields; SweepRuleContent and GetBlocks nest the trimmed lines into a CodeBlock tree by
   * begin/end pairs; and SweepLineElements walks that tree. The walk runs if-blocks, "$." global
   * and "#." local assignments, "T." target assignments and bare function calls. GetValuedElement
   * resolves every operand: input values, variables, literals, "&new&" instance markers, or
   * functions run by RuleFunctionExtraction. Globals persist across Process calls, while locals
   * and created-instance numbers are rebuilt for each call.
   */
  using System;

  using System.Collections.Generic;

  using System.Linq;


  using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;

  using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element;

  using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element;

  using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

  using ObvoNo.Map4Connect.Logger.Service;

  using ObvoNo.Map4Connect.Rule.Controller;

  using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;

  using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

  using System.IO;

  using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Layout;

  using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;

  using ObvoNo.Map4Connect.Helper.General;



  namespace ObvoNo.Map4Connect.Rule.Service

  {

      /// <summary>

      /// Rule Interpretor

      /// </summary>

      public class RuleInterpretor : IDisposable

      {

          #region Variables



          /// <summary>
          /// Cached Type objects that RuleFunctionExtraction compares with the runtime type of each
          /// function result. The match decides whether the result object or its Value is spliced
          /// back into the enclosing expression.
          /// </summary>
          private Type _stringType = typeof(string);

          private Type _intType = typeof(int);

          private Type _boolType = typeof(bool);

          private Type _dateType = typeof(DateTime);



          /// <summary>
          /// Values of "$." variables by name. The dictionary is created once in the constructor
          /// and is not reset by Process, so a global assigned while running one rule can be read
          /// by later rules on the same instance until Dispose sets it to null.
          /// </summary>
          private Dictionary<string, List<ElementXPathValueVO>> _globalVariables;

          /// <summary>
          /// Mapper of the current Process call. Its TargetElements are searched by GUID and its
          /// InputElements by FullXPath, and its InputLayout decides whether the XML or the text
          /// input lookup is used.
          /// </summary>
          private MapperVO _currentMapper;

          /// <summary>
          /// Per-run table of instances created by "&amp;new&amp;": the outer key is a target path,
          /// the inner key a name, and the value the list of sequence numbers handed out so far.
          /// Process replaces it with an empty table on each run; for example, two "&amp;new&amp;"
          /// assignments for path P and name N leave {P: {N: [2, 3]}}.
          /// </summary>
          private Dictionary<string, Dictionary<string, List<int>>> _dictionaryOfCreateInstances;

          /// <summary>
          /// Target element whose ElementGuid equals the rule's TargetElementGuid, or null when
          /// none matches. Its FullXPath is the outer key used to read created instance numbers,
          /// and CreateCurrentInstanceNumber returns an empty dictionary while it is null.
          /// </summary>
          private ElementVO _currentTargetElementGuid;

          /// <summary>
          /// Receives the message of any ErrorMessageRuleExceptionVO returned by a rule function.
          /// </summary>
          private Interface.Class.ResultMessageHelper _resultMessageHelper;

          /// <summary>
          /// Path of the parent item being mapped. GetParent intersects it with "I." paths so that
          /// only values under the same parent are kept, and the built-in GetCurrentParentXPath
          /// returns it.
          /// </summary>
          private string _parentXPath;

          /// <summary>
          /// Returned unchanged by the built-in GetOriginalDocument function.
          /// </summary>
          private string _inputDocument;

          /// <summary>
          /// Returned by GetTargetFileName when it is not null or empty.
          /// </summary>
          private string _targetFileName;

          /// <summary>
          /// Lookup table for GetValueFromContext. It may be null, in which case the function falls
          /// back to its second parameter.
          /// </summary>
          private Dictionary<string, object> _dictionaryOfValues;

          /// <summary>
          /// Set to true only by a StopOfMappingParentItem call in the script. Process never resets
          /// it, so it stays true until Clear is called, and callers can read it after Process
          /// returns.
          /// </summary>
          public bool StopOfMapping;



          #region Control If

          // Dictionary Child Key = If or Else If(), Value = Valid Next Block

          private Dictionary<string, string[]> _validBlocks = new Dictionary<string, string[]>()

          {

              { "if(", new string[] { "else", "else if(" } },

              { "else if(", new string[] { "else", "else if(" } }

          };

          #endregion



          /// <summary>
          /// Passed to RuleContext.Instance to look up registered functions, and assigned to each
          /// function object's Log before that function runs.
          /// </summary>
          private LogFactory _logFactory;

          #endregion



          #region Classes



          /// <summary>

          /// Code Block

          /// </summary>

          public class CodeBlock

          {

              /// <summary>
              /// The trimmed source line. For a block, this is the header line that precedes
              /// "begin", such as "if(...)", "else if(...)" or "else".
              /// </summary>
              public string Code;

              /// <summary>
              /// True only when the line was directly followed by a "begin" line. The root built by
              /// GetBlocks and every plain statement are false.
              /// </summary>
              public bool IsBlock;

              /// <summary>
              /// Nested statements in source order. An "else" or "else if(" header that follows a
              /// block's "end" is parsed as the last child of that block, which is where
              /// SweepLineForIfCondition looks for it.
              /// </summary>
              public List<CodeBlock> Children;



              public CodeBlock(bool isBlock)

              {

                  // Children starts as an empty list, so parsing can add to it without a null
                  // check.
                  Children = new List<CodeBlock>();

                  IsBlock = isBlock;

              }

          }



          #endregion



          /// <summary>

          /// Rule Interpretor

          /// </summary>

          /// <param name="logFactory">Log Factory</param>

          public RuleInterpretor(LogFactory logFactory)

          {

              // Globals are created only here, not per Process call, which is what lets them
              // outlive a single rule run.
              _globalVariables = new Dictionary<string, List<ElementXPathValueVO>>();

              _logFactory = logFactory;

          }



          #region Public Methods



          /// <summary>

          /// Process Rule Interpretor

          /// </summary>

          /// <param name="currentRule">Current Rule</param>

          /// <returns>True: Success, False: Fail</returns>

          public bool Process(MapperVO currentMapper, RuleVO currentRule, string parentXPath, string inputDocument, string targetFileName, Dictionary<string, object> dictionaryOfValues, Interface.Class.ResultMessageHelper resultMessageHelper)

          {

              // Any exception thrown while setting up or sweeping is swallowed and the call
              // returns false. SweepRuleContent itself catches only FormatException, so other
              // failures surface here.
              try

              {

                  // When the license check returns false, nothing is stored or cleared and the
                  // method returns false.
                  if (LicenseController.Instance.VerifyIsLicensed())

                  {

                      // These fields are read deep inside the sweep (input lookups, built-in
                      // functions, error messages) and keep their values after Process returns.
                      this._currentMapper = currentMapper;

                      this._parentXPath = parentXPath;

                      this._inputDocument = inputDocument;

                      this._targetFileName = targetFileName;

                      this._resultMessageHelper = resultMessageHelper;

                      this._dictionaryOfValues = dictionaryOfValues;



                      // Fresh result dictionary; it is assigned to the rule only when the sweep
                      // succeeds.
                      Dictionary<string, List<ElementXPathValueVO>> targetResults =

                          new Dictionary<string, List<ElementXPathValueVO>>();



                      // Created-instance numbers restart for every rule run, so "&new&" sequences
                      // begin again at 2.
                      this._dictionaryOfCreateInstances = new Dictionary<string, Dictionary<string, List<int>>>();



                      // Cleared before any check, so a rule with empty content or a failed sweep
                      // ends with no target elements rather than those of an earlier run.
                      currentRule.TargetElements.Clear();



                      // Must run before the sweep, because instance numbering reads this element's
                      // FullXPath. A GUID that matches nothing leaves the field null.
                      this._currentTargetElementGuid = GetCurrentTargetElementByGuid(currentRule.TargetElementGuid);

                      // Whitespace-only content returns false after the fields have already been
                      // replaced.
                      if (string.IsNullOrWhiteSpace(currentRule.ContentValue))

                      {

                          return false;

                      }

                      else if (SweepRuleContent(currentRule, targetResults))

                      {

                          // The whole dictionary is replaced, so keys from a previous run never
                          // survive.
                          currentRule.TargetElements = targetResults;

                          return true;

                      }

                  }

              }

              catch (Exception ex)

              {

              }

              // Reached on a failed license check, empty content, a sweep that returns false, or a
              // caught exception.
              return false;

          }



          #region Get Lines



          /// <summary>

          /// Get Current Target Element

          /// </summary>

          /// <param name="elementGuid">Element Guid</param>

          /// <param name="targetElements">Target Elements</param>

          /// <returns>Current Target Element</returns>

          private ElementVO GetCurrentTargetElementByGuid(string elementGuid, List<ElementVO> targetElements = null)

          {

              // Only the top-level call reads the mapper; recursive calls pass a child list. The
              // top-level list is a new list holding the same element objects.
              if (targetElements == null)

              {

                  targetElements = new List<ElementVO>(this._currentMapper.TargetElements);

              }



              int currentTargetElementsLenght = targetElements.Count;

              for (int i = 0; i < currentTargetElementsLenght; i++)

              {

                  ElementVO currentElement = targetElements[i];

                  // Each element is compared before its children are searched, so the first match
                  // in depth-first order wins. The GUID comparison is ordinal and case-sensitive.
                  if (currentElement.ElementGuid.Equals(elementGuid, StringComparison.Ordinal))

                  {

                      return currentElement;

                  }



                  // Valued elements are descended into only when they are TagElementVO or
                  // CharacterIgnoreGroupElementVO; any other valued element is treated as a leaf.
                  if (currentElement is ValuedElementVO) // Catch Value Children (Linha, Campo, Grupo Tag)

                  {

                      TagElementVO currentTagElement = currentElement as TagElementVO;

                      if (currentTagElement != null)

                      {

                          // Verifica se pertence ao Grupo Tag

                          ElementVO valuedElement = GetCurrentTargetElementByGuid(elementGuid, currentTagElement.Elements);

                          if (valuedElement != null)

                          {

                              return valuedElement;

                          }

                      }

                      else

                      {

                          CharacterIgnoreGroupElementVO characterIgnoreGroupElementVO = currentElement as CharacterIgnoreGroupElementVO;

                          if (characterIgnoreGroupElementVO != null)

                          {

                              // Verifica se pertence ao Grupo Tag

                              ElementVO valuedElement = GetCurrentTargetElementByGuid(elementGuid, characterIgnoreGroupElementVO.Elements);

                              if (valuedElement != null)

                              {

                                  return valuedElement;

                              }

                          }

                      }

                  }

                  else // Catch Children

                  {

                      // Non-valued elements are searched only when they expose child Elements
                      // through WithChildrenElementVO.
                      WithChildrenElementVO currentTagElement = currentElement as WithChildrenElementVO;

                      if (currentTagElement != null)

                      {

                          // Verifica se pertence ao Grupo Tag

                          ElementVO valuedElement = GetCurrentTargetElementByGuid(elementGuid, currentTagElement.Elements);

                          if (valuedElement != null)

                          {

                              return valuedElement;

                          }

                      }

                  }

              }



              // Null when no element in the whole tree carries the GUID.
              return null;

          }



          /// <summary>

          /// Sweep Rule Content

          /// </summary>

          /// <param name="currentRule">Current Rule</param>

          /// <param name="targetResults">Target Results</param>

          /// <returns>True: Success, False: Fail</returns>

          private bool SweepRuleContent(RuleVO currentRule, Dictionary<string, List<ElementXPathValueVO>> targetResults)

          {

              // Only FormatException is caught here; SweepLineForIfCondition throws it for a
              // header not ending in ")". Any other exception propagates to Process.
              try

              {

                  // Lines arrive trimmed and without blanks, so "begin", "end" and the markers are
                  // recognised regardless of indentation.
                  string[] contentLines = GetLines(currentRule).ToArray();

                  // The first non-blank line must start with "%beginRuleContent;"; otherwise
                  // nothing runs and the method returns false. An empty array fails the Any check
                  // first.
                  if (contentLines.Any() && contentLines.First().StartsWith("%beginRuleContent;", StringComparison.Ordinal))

                  {

                      // The whole tree is built before anything is evaluated, so parsing of later
                      // lines never depends on values computed by earlier ones.
                      CodeBlock ruleContent = GetBlocks(contentLines);



                      // Locals are scoped to this one sweep and shared by every block, including
                      // nested if-branches, so a variable set inside a branch is still visible
                      // after it.
                      Dictionary<string, List<ElementXPathValueVO>> localVariables =

                          new Dictionary<string, List<ElementXPathValueVO>>();



                      // Top-level statements run in source order, and each one can read the
                      // variables and targets written by the statements before it.
                      int codeBlocksCount = ruleContent.Children.Count;

                      for (int codeBlocksIndex = 0; codeBlocksIndex < codeBlocksCount; codeBlocksIndex++)

                      {

                          SweepLineElements(ruleContent.Children[codeBlocksIndex], localVariables, targetResults);

                      }

                      // True once every block has been swept, even if no line produced a value.
                      return true;

                  }

              }

              catch (FormatException ex)

              {

              }

              return false;

          }

          #endregion



          #region Get Lines



          /// <summary>

          /// Get Lines

          /// </summary>

          /// <param name="currentRule">Current Rule</param>

          /// <returns>List Of Lines</returns>

          private IEnumerable<string> GetLines(RuleVO currentRule)

          {

              // Lazy iterator over ContentValue; SweepRuleContent forces it with ToArray.
              StringReader strReader = new StringReader(currentRule.ContentValue);

              string currentLine = strReader.ReadLine();

              while (currentLine != null)

              {

                  // Blank and whitespace-only lines are dropped entirely, so they never count as
                  // the line after a header.
                  if (!string.IsNullOrWhiteSpace(currentLine))

                  {

                      // Both ends are trimmed, which is what makes the parser's StartsWith prefix
                      // tests independent of indentation.
                      yield return currentLine.Trim();

                  }



                  currentLine = strReader.ReadLine();

              }

          }

          #endregion



          #endregion



          #region Private Methods



          #region Get Blocks



      #region Get Blocks

      /// <summary>

          /// Converte um vetor de linhas em uma estrutura de codeBlocks

          /// </summary>

          /// <param name="lines"></param>

          /// <returns>Bloco de códigos com todoo o conteúdo</returns>

          private CodeBlock GetBlocks(string[] lines)

          {

              // The root has IsBlock false and no Code; only its Children are swept.
              CodeBlock root = new CodeBlock(false);



              // SetBlockChildren moves i forward by ref over every line a block consumes, so the
              // loop's own i++ lands on the line after that block. Example: for
              // ["%beginRuleContent;", "#.a = 1;", "if(#.a == 1)", "begin", "T.x = 'y';", "end",
              // "%endRuleContent;"], index 0 adds nothing and index 1 becomes a leaf. Index 2
              // becomes a block whose body ends at index 5, and index 6 sets i to 7 and stops.
              for (int i = 0; i < lines.Length; i++)

              {

                  var line = lines[i];



                  SetBlockChildren(root, lines, line, ref i); // Processa todos os filhos

              }



              return root;

          }



          /// <summary>
          /// Parses currentLine into parent. It returns false when a block closed with an "end"
          /// that no else follows, or when the end marker was reached, and true otherwise.
          /// currentIndex is left on the last line consumed.
          /// </summary>
          private bool SetBlockChildren(CodeBlock parent, string[] lines, string currentLine, ref int currentIndex)

          {

              // The start marker line adds nothing to the tree.
              if (currentLine.StartsWith("%beginRuleContent;", StringComparison.Ordinal))

              {

                  return true;

              }

              else if (currentLine.StartsWith("%endRuleContent;", StringComparison.Ordinal))

              {

                  // Pushing the index to the end stops the caller's for or while loop, so lines
                  // after "%endRuleContent;" are never parsed.
                  currentIndex = lines.Length;

                  return false;

              }



              // A line becomes a block header only when the very next line starts with "begin";
              // any other line is a plain statement.
              if (NextLine(lines, currentIndex).StartsWith("begin", StringComparison.Ordinal))

              {

                  //Adiciona filho que será em seguida preenchido com o conteúdo do begin

                  CodeBlock current = new CodeBlock(true) { Code = currentLine };

                  // The block is added to its parent before its body is parsed, keeping the
                  // parent's children in source order.
                  parent.Children.Add(current);



                  //Passa para a proxima linha precisa pular duas
                  currentIndex++;

                  currentIndex++;



                  //Faz o loop até o final de todo conteúdo da condição de cada [begin ... end]

                  while (currentIndex < lines.Length)

                  {

                      // Each body line is either an "end" or something parsed recursively as a
                      // child of this block.
                      string lineInBlock = lines[currentIndex];

                      // Any line starting with "end" closes the block unless the next line
                      // continues an if-chain. In that case scanning goes on, so the else header
                      // is parsed as a child of this block.
                      if (lineInBlock.StartsWith("end", StringComparison.Ordinal))

                      {

                          if (!IsStartChildBlock(currentLine, NextLine(lines, currentIndex)))

                          {

                              return false;

                          }

                      }

                      else

                      {

                          // Nested lines recurse with the same index, which the callee advances
                          // past its own body.
                          bool isValidBlock =

                              SetBlockChildren(current, lines, lineInBlock, ref currentIndex);

                          // A false return paired with an else header means the chained else block
                          // has just closed, which also closes this block.
                          if (!isValidBlock && IsStartChildBlock(currentLine, lineInBlock))

                          {

                              break;

                          }

                      }



                      // Moves past the current line; the loop ends when the index passes the last
                      // line.
                      currentIndex++;

                  }

              }

              else

              {

                  // Plain statements become leaves holding the trimmed line.
                  CodeBlock current = new CodeBlock(false) { Code = currentLine };

                  // Adding children

                  parent.Children.Add(current);

              }



              return true;

          }

          #endregion



          #region Rule Instruction Handlers



          /// <summary>
          /// True when currentLine is an "if(" or "else if(" header and nextLine starts with "else"
          /// or "else if(". For example, ("if(#.a == 1)", "else") gives true, while ("else",
          /// "else") gives false because "else" starts with neither key, so a plain else always
          /// ends the chain.
          /// </summary>
          private bool IsStartChildBlock(string currentLine, string nextLine)

          {

              return _validBlocks.Any(x =>

                     currentLine.StartsWith(x.Key, StringComparison.Ordinal) &&

                     x.Value.Any(y => nextLine.StartsWith(y, StringComparison.Ordinal)));

          }



          /// <summary>
          /// Returns an empty string only when currentIndex is at or past the array length;
          /// otherwise it returns lines[currentIndex + 1].
          /// </summary>
          private string NextLine(string[] lines, int currentIndex)

          {

              if (lines.Length <= currentIndex)

                  return String.Empty;

              else

                  return lines[currentIndex + 1];

          }

          #endregion Fim Metodos para tratar linhas do begin ... end

          #endregion



          #region Sweep Lines



          /// <summary>

          /// Sweep Line Elements

          /// </summary>

          /// <param name="currentBlock">Current Block</param>

          /// <param name="localVariables">Local Variables</param>

          /// <param name="targetResults">Target Results</param>

          private void SweepLineElements(CodeBlock currentBlock, Dictionary<string, List<ElementXPathValueVO>> localVariables, Dictionary<string, List<ElementXPathValueVO>> targetResults)

          {

              // Dispatches on the line's prefix; a line that matches none of the cases below is
              // skipped without error.
              if (currentBlock.IsBlock)

              {

                  // Only blocks whose header starts with "if(" are evaluated as conditions. Any
                  // other block, such as an "else" reached from SweepLineForIfCondition, runs all
                  // of its children.
                  if (currentBlock.Code.StartsWith("if(", StringComparison.Ordinal))

                  {

                      SweepLineForIfCondition(currentBlock, localVariables, targetResults);

                  }

                  else

                  {

                      int codeBlocksLength = currentBlock.Children.Count;

                      for (int codeBlocksIndex = 0; codeBlocksIndex < codeBlocksLength; codeBlocksIndex++)

                      {

                          SweepLineElements(currentBlock.Children[codeBlocksIndex], localVariables, targetResults);

                      }

                  }

              }

              else if (currentBlock.Code.StartsWith("$.", StringComparison.Ordinal) ||

                  currentBlock.Code.StartsWith("#.", StringComparison.Ordinal))

              {

                  // Both variable kinds share one handler, which picks the dictionary from the
                  // prefix.
                  SweepLineForGlobalAndLocalVariable(currentBlock.Code, localVariables);

              }

              else if (currentBlock.Code.StartsWith("T.", StringComparison.Ordinal))

              {

                  // "T." lines write into targetResults, the dictionary that Process assigns to
                  // the rule.
                  SweepLineForTargetElement(currentBlock.Code, localVariables, targetResults);

              }

              else if (currentBlock.Code.TrimStart().StartsWith("SetErrorMessage(", StringComparison.Ordinal))

              {

                  // Evaluated only for side effects, such as an error message written by
                  // VerifyAndProcessMessageRuleException; the returned values are discarded.
                  GetValuedElement(currentBlock.Code, string.Empty, localVariables);

              }

              else if (currentBlock.Code.TrimStart().StartsWith("Log(", StringComparison.Ordinal))

              {

                  GetValuedElement(currentBlock.Code, string.Empty, localVariables);

              }

              else if (currentBlock.Code.TrimStart().StartsWith("StopOfMappingParentItem(", StringComparison.Ordinal))

              {

                  // The built-in StopOfMappingParentItem sets StopOfMapping inside
                  // RuleFunctionExtraction; the values from this call are discarded.
                  GetValuedElement(currentBlock.Code, string.Empty, localVariables);

              }

          }



          /// <summary>

          /// Sweep Line For If Condition

          /// </summary>

          /// <param name="currentBlock">Current Block</param>

          /// <param name="localVariables">Local Variables</param>

          /// <param name="targetResults">Target Results</param>

          private void SweepLineForIfCondition(CodeBlock currentBlock, Dictionary<string, List<ElementXPathValueVO>> localVariables, Dictionary<string, List<ElementXPathValueVO>> targetResults)

          {

              // Combined result of all comparisons in the header, updated clause by clause from
              // left to right.
              bool resultFullCondition = false;

              string blockCode = currentBlock.Code;

              // A header not ending in ")" throws FormatException, which SweepRuleContent turns
              // into a false result.
              if (blockCode.EndsWith(")", StringComparison.Ordinal))

              {

                  // Each pass evaluates one comparison and returns the unread rest of the header.
                  // Example: "if(#.a == 1 && #.b == 2)" first yields the result of "#.a == 1" and
                  // the rest " && #.b == 2". The second pass combines "#.b == 2" with "&&" and
                  // returns an empty string, which ends the loop.
                  while (!string.IsNullOrEmpty(blockCode.Trim()))

                  {

                      blockCode = ProcessCurrentLineCondition(blockCode, localVariables, ref resultFullCondition);

                  }



                  // Else and else-if headers are parsed as the last child of the if block, so only
                  // the last child is inspected for them.
                  CodeBlock elseConditionBlock = currentBlock.Children.LastOrDefault();

                  bool isElseIfCondition = elseConditionBlock != null && elseConditionBlock.Code.StartsWith("else if(",

                      StringComparison.Ordinal);

                  // "else if(" also starts with "else", so isElseCondition is true for both forms.
                  // The else-if test below runs first and so takes precedence.
                  bool isElseCondition = elseConditionBlock != null && elseConditionBlock.Code.StartsWith("else",

                      StringComparison.Ordinal);

                  // The clauses combine strictly left to right with no precedence, so "A || B &&
                  // C" is evaluated as (A || B) && C.
                  if (resultFullCondition)

                  {

                      // The trailing else or else-if child is excluded from the true branch.
                      // Example: children [T.x, T.y, else] run T.x and T.y only.
                      int lenthOfChildrenForIfCondition = isElseIfCondition || isElseCondition ? currentBlock.Children.Count - 1 : currentBlock.Children.Count;

                      for (int childrenIndex = 0; childrenIndex < lenthOfChildrenForIfCondition; childrenIndex++)

                      {

                          SweepLineElements(currentBlock.Children[childrenIndex], localVariables, targetResults);

                      }

                  }

                  else if (isElseIfCondition)

                  {

                      // An else-if block is evaluated as a condition in its own right, and its own
                      // last child may be the next else in the chain.
                      SweepLineForIfCondition(elseConditionBlock, localVariables, targetResults);

                  }

                  else if (isElseCondition)

                  {

                      // A plain else block does not start with "if(", so SweepLineElements runs
                      // all of its children.
                      SweepLineElements(elseConditionBlock, localVariables, targetResults);

                  }

              }

              else

              {

                  throw new FormatException("Invalid Code");

              }

          }



          /// <summary>

          /// Sweep Line For Global And Local Variable

          /// </summary>

          /// <param name="currentLine">Current Line</param>

          /// <param name="localVariables">Local Variables</param>

          private void SweepLineForGlobalAndLocalVariable(string currentLine, Dictionary<string, List<ElementXPathValueVO>> localVariables)

          {

              // Lines not ending in ";" are ignored without error.
              if (currentLine.EndsWith(";", StringComparison.Ordinal))

              {

                  // With "=", the line assigns; without it, the line declares the variable or
                  // empties it.
                  if (currentLine.Contains("="))

                  {

                      // Splits at every "="; GetValueOfInstruction joins the extra pieces again,
                      // so a value containing "=" is kept whole.
                      List<string> contentSpllited = currentLine.Split(Convert.ToChar("=")).ToList();



                      // The name is the text between the two-character prefix and the first "=",
                      // trimmed; "#.total = 5;" gives "total".
                      string variableName = contentSpllited[0].Substring(2, contentSpllited[0].Length - 2).Trim();

                      string valueToHandle = GetValueOfInstruction(contentSpllited);



                      // The variable name is passed as the name under which instance numbers are
                      // created for the resolved values.
                      List<ElementXPathValueVO> currentValue = GetValuedElement(valueToHandle, variableName, localVariables);

                      // A right-hand side that resolves to nothing leaves the existing variable
                      // unchanged.
                      if (currentValue.Count > 0)

                      {

                          // The first value clears the variable's old list and later ones append,
                          // so the variable ends up holding exactly the new values, in order.
                          bool isToReset = true;

                          if (currentLine.StartsWith("$.", StringComparison.Ordinal))

                          {

                              for (int elementIndex = 0, elementLength = currentValue.Count; elementIndex < elementLength; elementIndex++)

                              {

                                  var element = currentValue[elementIndex];

                                  // Instance numbers are replaced by an empty dictionary before
                                  // storing, so a value carries no instance numbers at the moment
                                  // it is stored in a variable.
                                  element.SequenceInstanceNumber = new Dictionary<string, Dictionary<string, List<int>>>();

                                  this.AddOrUpdateVariableElement(_globalVariables, variableName, isToReset, element);

                                  isToReset = false;

                              }

                          }

                          else

                          {

                              // Same as the global branch, but writes into this sweep's local
                              // dictionary.
                              for (int elementIndex = 0, elementLength = currentValue.Count; elementIndex < elementLength; elementIndex++)

                              {

                                  var element = currentValue[elementIndex];

                                  element.SequenceInstanceNumber = new Dictionary<string, Dictionary<string, List<int>>>();

                                  this.AddOrUpdateVariableElement(localVariables, variableName, isToReset, element);

                                  isToReset = false;

                              }

                          }

                      }

                  }

                  else

                  {

                      // Without "=", the prefix and the trailing ";" are cut off: "$.items;" gives
                      // "items", which is then created empty or emptied.
                      string removeLast = currentLine.Substring(2, currentLine.Length - 3);

                      if (currentLine.StartsWith("$.", StringComparison.Ordinal))

                      {

                          this.AddOrUpdateVariableElement(_globalVariables, removeLast, true);

                      }

                      else

                      {

                          this.AddOrUpdateVariableElement(localVariables, removeLast, true);

                      }

                  }

              }

          }



          /// <summary>

          /// Add Or Update Variable Element

          /// </summary>

          /// <param name="dictionaryList">Dicitonary List</param>

          /// <param name="name">Name</param>

          /// <param name="isToReset">IsToReset</param>

          /// <param name="elementXPathValue">Element XPath Value</param>

          private void AddOrUpdateVariableElement(Dictionary<string, List<ElementXPathValueVO>> dictionaryList, string name, bool isToReset, ElementXPathValueVO elementXPathValue = null)

          {

              // A null dictionary makes the call a no-op.
              if (dictionaryList != null)

              {

                  // With an element, it is appended to the named list, after that list is cleared
                  // when isToReset is true. Without one, the named list is emptied or created
                  // empty.
                  if (elementXPathValue != null)

                  {

                      if (dictionaryList.ContainsKey(name))

                      {

                          if (isToReset)

                          {

                              dictionaryList[name].Clear();

                          }



                          dictionaryList[name].Add(elementXPathValue);

                      }

                      else

                      {

                          dictionaryList.Add(

                              name,

                              new List<ElementXPathValueVO>() { elementXPathValue });

                      }

                  }

                  else

                  {

                      if (dictionaryList.ContainsKey(name))

                      {

                          dictionaryList[name].Clear();

                      }

                      else

                      {

                          dictionaryList.Add(

                              name,

                              new List<ElementXPathValueVO>());

                      }

                  }

              }

          }



          /// <summary>

          /// Sweep Line For Target Element

          /// </summary>

          /// <param name="currentLine">Current Line</param>

          /// <param name="localVariables">Local Variables</param>

          /// <param name="targetResults">Target Results</param>

          private void SweepLineForTargetElement(string currentLine, Dictionary<string, List<ElementXPathValueVO>> localVariables, Dictionary<string, List<ElementXPathValueVO>> targetResults)

          {

              // Unlike variable lines, "T." lines are not required to end in ";" or to contain
              // "=".
              List<string> contentSpllited = currentLine.Split(Convert.ToChar("=")).ToList();



              // The target name follows "T." up to the first "="; "T.Amount = I./doc/amount;"
              // gives "Amount".
              string variableName = contentSpllited[0].Substring(2, contentSpllited[0].Length - 2).Trim();

              string valueToHandle = GetValueOfInstruction(contentSpllited);



              // The name is passed twice: as the instance-number name, and as currentXPath, which
              // "&new&" uses as the created-instance path key.
              List<ElementXPathValueVO> currentValue = GetValuedElement(valueToHandle, variableName, localVariables, variableName);

              if (currentValue.Count > 0)

              {

                  bool isAlreadyAdded = false;

                  // Values taken from a variable had their instance numbers emptied when stored.
                  // They are renumbered here, and the returned flag tells AddOrUpdateTargetElement
                  // not to number them again.
                  if (valueToHandle.StartsWith("#.", StringComparison.Ordinal) || valueToHandle.StartsWith("$.", StringComparison.Ordinal))

                  {

                      isAlreadyAdded = AdjustCurrentSequenceInstanceNumber(variableName, currentValue);

                  }



                  // Each value is merged separately under the target name.
                  for (int elementIndex = 0, elementLength = currentValue.Count; elementIndex < elementLength; elementIndex++)

                  {

                      var element = currentValue[elementIndex];

                      AddOrUpdateTargetElement(targetResults, variableName, element, isAlreadyAdded);

                  }

              }

          }

          #endregion



          #region Get Value Of Instruction



          /// <summary>

          /// Get Value Of Instruction

          /// </summary>

          /// <param name="contentSpllited">Content Spllited</param>

          /// <returns>Value Of Instruction</returns>

          private static string GetValueOfInstruction(List<string> contentSpllited)

          {

              // Returns an empty string when the right-hand side is missing or the substring
              // bounds fail; the exception is swallowed.
              var result = string.Empty;



              try

              {

                  // With exactly one "=", the first character after it (normally the space) is
                  // dropped and the rest is kept, including a trailing ";": " 'x';" gives "'x';".
                  if (contentSpllited.Count == 2)

                  {

                      // Get Current Value

                      result = contentSpllited[1].Substring(1, contentSpllited[1].Length - 1);

                  }

                  else

                  {

                      // With more pieces, the caller's list loses its first piece, the remaining
                      // pieces are joined with "=", and the first and last characters are cut. For
                      // example, "#.s = 'a=b';" gives " 'a=b';" and then "'a=b'".
                      contentSpllited.RemoveAt(0);

                      result = string.Join("=", contentSpllited);

                      result = result.Substring(1, result.Length - 2);

                  }

              }

              catch (Exception ex)

              {

              }



              return result;

          }

          #endregion



          #region Add Or Update Target Element



          /// <summary>

          /// Add Or Update Target Element

          /// </summary>

          /// <param name="dictionaryList">Dicitonary List</param>

          /// <param name="name">Name</param>

          /// <param name="elementXPathValue">Element XPath Value</param>

          /// <param name="isAlreadyAdded">Is Already Adeed</param>

          private void AddOrUpdateTargetElement(Dictionary<string, List<ElementXPathValueVO>> dictionaryList, string name, ElementXPathValueVO elementXPathValue, bool isAlreadyAdded)

          {

              // A null dictionary makes the call a no-op.
              if (dictionaryList != null)

              {

                  List<ElementXPathValueVO> valuesInTheTarget;

                  // The first value for a name creates its list.
                  if (!dictionaryList.TryGetValue(name, out valuesInTheTarget))

                  {

                      valuesInTheTarget = new List<ElementXPathValueVO>();

                      dictionaryList.Add(name, valuesInTheTarget);

                  }



                  // Stays true unless an existing entry has the same non-empty FullXPath and the
                  // same XPath. In that case the existing entry's instance numbers are updated
                  // instead of a new entry being appended.
                  bool verifyIfCanAddDefaultValue = true;



                  int numberOfElementsForTheSameName = valuesInTheTarget.Count;

                  for (int targetIndex = 0; targetIndex < numberOfElementsForTheSameName; targetIndex++)

                  {

                      var currentTargetValue = valuesInTheTarget[targetIndex];

                      // FullXPath must be non-empty and equal. XPath equality uses string.Equals,
                      // so two null XPaths also count as equal.
                      if (!string.IsNullOrEmpty(currentTargetValue.FullXPath) &&

                          currentTargetValue.FullXPath.Equals(elementXPathValue.FullXPath, StringComparison.Ordinal) &&

                          string.Equals(currentTargetValue.XPath, elementXPathValue.XPath, StringComparison.Ordinal))

                      {

                          verifyIfCanAddDefaultValue = false;

                          // Makes sure the existing entry has a dictionary under the name before
                          // numbers are read or appended.
                          if (!currentTargetValue.SequenceInstanceNumber.ContainsKey(name))

                          {

                              currentTargetValue.SequenceInstanceNumber.Add(name, new Dictionary<string, List<int>>());

                          }



                          // Atualizando consome instancias

                          if (_dictionaryOfCreateInstances.ContainsKey(_currentTargetElementGuid.FullXPath) &&

                              _dictionaryOfCreateInstances[_currentTargetElementGuid.FullXPath].ContainsKey(name))

                          {

                              // Reached when "&new&" has created an instance for the current
                              // target path under this name. The newest created number is compared
                              // with the newest number on the existing entry.
                              if (_dictionaryOfCreateInstances[_currentTargetElementGuid.FullXPath].ContainsKey(name))

                              {

                                  // Adiciona

                                  int consomeInstancia =

                                      _dictionaryOfCreateInstances[_currentTargetElementGuid.FullXPath][name][

                                          _dictionaryOfCreateInstances[_currentTargetElementGuid.FullXPath][name].Count -

                                          1];



                                  // Reads the last number recorded on the existing entry under
                                  // name, then name.
                                  int ultimaInstanciaAdicionada =

                                      currentTargetValue.SequenceInstanceNumber[name][name][

                                          currentTargetValue.SequenceInstanceNumber[name][name].Count - 1];



                                  // The number is appended only when it is newer, so repeated
                                  // assignments within one created instance record it once.
                                  // Example: created [2, 3] with entry [2] appends 3, while entry
                                  // [3] is left unchanged.
                                  if (consomeInstancia > ultimaInstanciaAdicionada)

                                  {

                                      if (currentTargetValue.SequenceInstanceNumber[name].ContainsKey(name))

                                      {

                                          currentTargetValue.SequenceInstanceNumber[name][name].Add(consomeInstancia);

                                      }

                                      else

                                      {

                                          currentTargetValue.SequenceInstanceNumber[name].Add(name,

                                              new List<int>() { consomeInstancia });

                                      }

                                  }

                              }

                              // Only the first matching entry is updated.
                              break;

                          }

                          else if (isAlreadyAdded)

                          {

                              // Numbers were already applied by
                              // AdjustCurrentSequenceInstanceNumber, so nothing is added.
                              break;

                          }

                          else // Incrementa instancias

                          {

                              // Without a matching created instance, the number defaults to 1.
                              int sequenceInstanceNumber = 1;

                              if (this._dictionaryOfCreateInstances.Count > 0)

                              {

                                  // Looks for a created-instance path contained in the name, in
                                  // reverse enumeration order. It takes the last number stored
                                  // under the inner key that equals that path.
                                  foreach (var createInstance in this._dictionaryOfCreateInstances.Reverse().ToArray())

                                  {

                                      if (name.Contains(createInstance.Key))

                                      {

                                          sequenceInstanceNumber = createInstance.Value[createInstance.Key].Last();

                                          break;

                                      }

                                  }

                              }



                              // Appends the chosen number to the existing entry, creating the
                              // inner list when needed.
                              if (currentTargetValue.SequenceInstanceNumber[name].ContainsKey(name))

                              {

                                  currentTargetValue.SequenceInstanceNumber[name][name].Add(sequenceInstanceNumber);

                              }

                              else

                              {

                                  currentTargetValue.SequenceInstanceNumber[name].Add(name,

                                      new List<int>() { sequenceInstanceNumber });

                              }



                              break;

                          }

                      }

                  }



                  // No entry with the same FullXPath and XPath existed, so the value is added as a
                  // new entry.
                  if (verifyIfCanAddDefaultValue)

                  {

                      dictionaryList[name].Add(elementXPathValue);

                  }

              }

          }

          #endregion



          #region Process Current Line Condition



          /// <summary>

          /// Process Current Line COndition

          /// </summary>

          /// <param name="currentLine">Current Line</param>

          /// <param name="localVariables">Local Variables</param>

          /// <param name="blockResultCodition">Block Result Condition</param>

          private string ProcessCurrentLineCondition(string currentLine, Dictionary<string, List<ElementXPathValueVO>> localVariables, ref bool blockResultCodition)

          {

              // The prefix length is 3 for "if(" and otherwise 8, the length of "else if(". It is
              // used only when the text does not start with "&&" or "||", and it is measured
              // before TrimStart, so a continuation such as " && ..." never uses it.
              int numberOfLengthPrefix = currentLine.StartsWith("if(", StringComparison.Ordinal) ? 3 : 8; // "if(" or "else if("

              bool resultCondition = false;



              // Remove o espaco antes

              currentLine = currentLine.TrimStart();



              // Set by ValidateLogicalOperators when the clause is joined to the previous one by
              // "&&" or "||".
              bool isContainsOperatorAndOr = false;

              string currentOperatorAndOr = null;

              currentLine = ValidateLogicalOperators(currentLine, numberOfLengthPrefix, out isContainsOperatorAndOr, out currentOperatorAndOr);



              // resultCondition starts false and is passed by ref, so a comparison that makes no
              // pairings stays false.
              currentLine = ProcessCondition(currentLine, localVariables, ref resultCondition);



              // Apos processar todas as condicoes analisar o resultado

              if (isContainsOperatorAndOr)

              {

                  // Later clauses combine with the running result.
                  SetFinalResultCondition(currentOperatorAndOr, resultCondition, ref blockResultCodition);

              }

              else

              {

                  // The first clause replaces the running result outright.
                  blockResultCodition = resultCondition;

              }



              // The unread rest of the header, starting at the space before the next "&&" or "||",
              // or empty.
              return currentLine;

          }

          #endregion



          #region Validate Logical Operators



          /// <summary>

          /// Validate Logical Operators

          /// </summary>

          /// <param name="currentLine">Current Line</param>

          /// <param name="numberOfLengthPrefix">Number Of Length Prefix</param>

          /// <param name="isContainsOperatorAndOr">Is Contains Operator And Or</param>

          /// <param name="currentOperatorAndOr">Current Operator And Or</param>

          /// <returns>Process Current Line</returns>

          private string ValidateLogicalOperators(string currentLine, int numberOfLengthPrefix, out bool isContainsOperatorAndOr, out string currentOperatorAndOr)

          {

              // Both outputs are reset first, so a first clause reports no operator.
              currentOperatorAndOr = null;

              isContainsOperatorAndOr = false;

              // A leading "&&" or "||" is stripped together with the spaces after it.
              if (currentLine.StartsWith("&&", StringComparison.Ordinal))

              {

                  isContainsOperatorAndOr = true;

                  currentOperatorAndOr = "&&";

                  currentLine = currentLine.Remove(0, 2).TrimStart();

              }

              else if (currentLine.StartsWith("||", StringComparison.Ordinal))

              {

                  isContainsOperatorAndOr = true;

                  currentOperatorAndOr = "||";

                  currentLine = currentLine.Remove(0, 2).TrimStart();

              }

              else

              {

                  // Remove o if( e )

                  currentLine = currentLine.Substring(numberOfLengthPrefix);

                  // The header prefix and the closing parenthesis are removed: "if(#.a == 1)"
                  // gives "#.a == 1".
                  currentLine = currentLine.Substring(0, currentLine.Length - 1);

              }



              return currentLine;

          }

          #endregion



          #region Process Condition



          /// <summary>

          /// Process Condition

          /// </summary>

          /// <param name="currentLine">Current Line</param>

          /// <param name="localVariables">Local Variables</param>

          /// <param name="resultCondition">Result Condition</param>

          /// <returns>Current Line</returns>

          private string ProcessCondition(string currentLine, Dictionary<string, List<ElementXPathValueVO>> localVariables, ref bool resultCondition)

          {

              // Tokenises by single spaces: the first space ends the left operand, the second ends
              // the operator, and a third, if any, ends the right operand. Operands therefore must
              // not contain spaces.
              int initialFirstValue = currentLine.IndexOf(' ');

              int initialSecondValue = currentLine.IndexOf(' ', initialFirstValue + 1);



              // The operator keeps its leading space; ProcessComparisonOperators trims it.
              string opertator = currentLine.Substring(initialFirstValue, initialSecondValue - initialFirstValue);

              string firstExtractedValue = currentLine.Substring(0, initialFirstValue).TrimEnd();

              // The left operand may resolve to several values, for example repeated input
              // occurrences.
              List<ElementXPathValueVO> currentFirstValue = GetValuedElement(firstExtractedValue, string.Empty, localVariables);



              // Example: "#.a == 1 && #.b == 2" has spaces at 3, 6 and 8, so the operator is "
              // ==", the left operand "#.a", the right " 1", and the rest " && #.b == 2".
              int andOrIndex = currentLine.IndexOf(' ', initialSecondValue + 1);

              string secondExtractedValue = null;

              if (andOrIndex > -1)

              {

                  secondExtractedValue = currentLine.Substring(initialSecondValue, andOrIndex - initialSecondValue);

                  currentLine = currentLine.Remove(0, andOrIndex);

              }

              else

              {

                  // With no further space, the right operand runs to the end and nothing remains.
                  secondExtractedValue = currentLine.Substring(initialSecondValue);

                  currentLine = string.Empty;

              }



              // Every left value is compared with every right value, and the result is true only
              // if all comparisons are true; the first false stops both loops. Example: left [1,
              // 2] and right [1] with "==" give true, then false, so the clause is false.
              int numberOfValues = currentFirstValue.Count;

              if (numberOfValues > 0)

              {

                  for (int firstValuesIndex = 0; firstValuesIndex < numberOfValues; firstValuesIndex++)

                  {

                      var firstElement = currentFirstValue[firstValuesIndex];



                      // The right operand is resolved again for each left value.
                      List<ElementXPathValueVO> extractedSecondValue = GetValuedElement(secondExtractedValue, string.Empty, localVariables);

                      int extractedSecondValueCount = extractedSecondValue.Count;

                      for (int secondValuesIndex = 0; secondValuesIndex < extractedSecondValueCount; secondValuesIndex++)

                      {

                          var secondElement = extractedSecondValue[secondValuesIndex];



                          resultCondition = ProcessComparisonOperators(opertator, false, firstElement, secondElement);



                          if (resultCondition == false)

                          {

                              break;

                          }

                      }



                      if (resultCondition == false)

                      {

                          break;

                      }

                  }

              }

              else

              {

                  // A left operand that resolves to nothing makes the clause false.
                  resultCondition = false;

              }



              return currentLine;

          }

          #endregion



          #region Set Final Result Condition



          /// <summary>

          /// Set Final Result Condition

          /// </summary>

          /// <param name="currentOperatorAndOr">Current Operator AND OR</param>

          /// <param name="resultCondition">ResultCondition</param>

          /// <param name="blockResultCodition">BlockResultCodition</param>

          private void SetFinalResultCondition(string currentOperatorAndOr, bool resultCondition, ref bool blockResultCodition)

          {

              // An operator string other than "&&" or "||" leaves the running result unchanged.
              switch (currentOperatorAndOr)

              {

                  case "&&":

                      {

                          // "&&" keeps true only when both the running result and this clause are
                          // true.
                          if (blockResultCodition && resultCondition)

                          {



                          }

                          else

                          {

                              blockResultCodition = false;

                          }

                          break;

                      }

                  case "||":

                      {

                          // "||" sets true when either side is true and otherwise leaves the
                          // result false.
                          if (blockResultCodition || resultCondition)

                          {

                              blockResultCodition = true;

                          }

                          break;

                      }

              }

          }

          #endregion



          #region Process Comparison Operators



          /// <summary>

          /// Process Comparison Operators

          /// </summary>

          /// <param name="currentOperator">Current Operator</param>

          /// <param name="resultCondition">Result Condition</param>

          /// <param name="firstValue">First Value</param>

          /// <param name="secondValue">Second Value</param>

          /// <returns>Result Condition</returns>

          private bool ProcessComparisonOperators(string currentOperator, bool resultCondition, ElementXPathValueVO firstValue, ElementXPathValueVO secondValue)

          {

              // Any exception, such as a failed integer conversion, makes the comparison false. An
              // operator not listed returns the incoming resultCondition, which callers pass as
              // false.
              try

              {

                  switch (currentOperator.Trim())

                  {

                      case "==":

                          {

                              // Only a left value that is an actual bool takes this path. The
                              // right side is parsed with Boolean.TryParse, so "true" or "False"
                              // work and anything else gives false.
                              if (firstValue.Value is Boolean)

                              {

                                  bool dataValue;

                                  if (Boolean.TryParse(secondValue.Value.ToString(), out dataValue))

                                  {

                                      resultCondition = Convert.ToBoolean(firstValue.Value) == dataValue;

                                  }

                                  else

                                  {

                                      resultCondition = false;

                                  }

                              }

                              else

                              {

                                  // Otherwise both sides are compared as strings, ordinal and
                                  // case-sensitive; two null values compare equal.
                                  resultCondition = string.Equals(firstValue.Value?.ToString(), secondValue.Value?.ToString(), StringComparison.Ordinal);

                              }



                              break;

                          }

                      case "!=":

                          {

                              if (firstValue.Value is Boolean)

                              {

                                  bool dataValue;

                                  if (Boolean.TryParse(secondValue.Value.ToString(), out dataValue))

                                  {

                                      resultCondition = Convert.ToBoolean(firstValue.Value) != dataValue;

                                  }

                                  else

                                  {

                                      resultCondition = false;

                                  }

                              }

                              else

                              {

                                  // "!=" on non-bool values calls ToString without a null check,
                                  // so a null Value on either side throws and the comparison
                                  // becomes false.
                                  resultCondition = firstValue.Value.ToString() != secondValue.Value.ToString();

                              }



                              break;

                          }

                      case ">":

                          {

                              // Relational operators convert both sides with Convert.ToInt32, so
                              // both must be whole numbers; text such as "1.5" fails to convert
                              // and the comparison becomes false.
                              resultCondition =

                                  Convert.ToInt32(firstValue.Value) > Convert.ToInt32(secondValue.Value);

                              break;

                          }

                      case ">=":

                          {

                              resultCondition =

                                  Convert.ToInt32(firstValue.Value) >= Convert.ToInt32(secondValue.Value);

                              break;

                          }

                      case "<":

                          {

                              resultCondition =

                                  Convert.ToInt32(firstValue.Value) < Convert.ToInt32(secondValue.Value);

                              break;

                          }

                      case "<=":

                          {

                              resultCondition =

                                  Convert.ToInt32(firstValue.Value) <= Convert.ToInt32(secondValue.Value);

                              break;

                          }

                  }

              }

              catch (Exception ex)

              {

                  resultCondition = false;

              }



              return resultCondition;

          }

          #endregion



          /// <summary>

          /// Get Parent

          /// </summary>

          /// <param name="parent">Parent</param>

          /// <param name="path">Path</param>

          /// <param name="startsWith"></param>

          /// <returns>Parent</returns>

          private string GetParent(string parent, string path, bool startsWith = false)

          {

              // Returns the leading segments both paths share. Example with startsWith true:
              // parent "/doc/item[2]/line" and path "/doc/item/price" share "", "doc" and
              // "item[2]" (which starts with "item"). "line" then differs from "price", so
              // "/doc/item[2]" is returned.
              var parentChilds = parent.Split('/');

              var pathChilds = path.Split('/');

              // Only as many segments as the shorter path has are compared.
              int numberInteraction = parentChilds.Length > pathChilds.Length

                  ? pathChilds.Length

                  : parentChilds.Length;



              // The first segment is taken unchecked; for paths starting with "/", it is empty.
              string newParent = parentChilds[0];

              for (int i = 1; i < numberInteraction; i++)

              {

                  // With startsWith, a parent segment such as "item[2]" matches the path segment
                  // "item".
                  if (startsWith)

                  {

                      if (!parentChilds[i].StartsWith(pathChilds[i], StringComparison.Ordinal))

                      {

                          return newParent;

                      }

                  }

                  else

                  {

                      if (!parentChilds[i].Equals(pathChilds[i], StringComparison.Ordinal))

                      {

                          return newParent;

                      }

                  }



                  // Only matched segments are appended, so the result always comes from the parent
                  // path.
                  newParent += '/' + parentChilds[i];

              }



              return newParent;

          }



          /// <summary>

          /// Get Value Element

          /// </summary>

          /// <param name="extractedValue">Extracted Value</param>

          /// <param name="localVariables">Local Variables</param>

          /// <param name="name">Name</param>

          /// <param name="currentXPath">Current XPath</param>

          /// <returns>Value Element</returns>

          private List<ElementXPathValueVO> GetValuedElement(string extractedValue, string name, Dictionary<string, List<ElementXPathValueVO>> localVariables = null, string currentXPath = "")

          {

              // The operand is trimmed, then classified by its first characters: "I.", "#.", "$.",
              // a digit, a single quote, "&new&", or else a function call. Every branch that finds
              // nothing ends in an empty list.
              extractedValue = extractedValue.Trim();

              if (extractedValue.StartsWith("I.", StringComparison.Ordinal))

              {

                  // Strips the "I." prefix and an optional trailing ";" to leave the input
                  // element's FullXPath.
                  extractedValue = extractedValue.Remove(0, 2);

                  if (extractedValue.EndsWith(";", StringComparison.Ordinal))

                  {

                      extractedValue = extractedValue.Remove(extractedValue.Length - 1, 1);

                  }



                  // The element is found by exact FullXPath among the input elements, and its
                  // current values are read.
                  ElementVO currentElement = GetCurrentInputElement(extractedValue);

                  // Null when the path matches no element or the element is not a valued,
                  // group-tag or line element.
                  List<ElementXPathValueVO> currentMapValues = LoadCurrentValuesFromObjects(currentElement);

                  if (currentMapValues != null)

                  {

                      List<ElementXPathValueVO> currentValueElement = new List<ElementXPathValueVO>();



                      // Keeps only values under the part of the current parent path that the input
                      // path shares, so a rule running for one repeated item reads that item's
                      // values. With parent "/doc/item[2]/line" and path "/doc/item/price", only
                      // values whose XPath starts with "/doc/item[2]" are kept.
                      string currentParentXPath = this.GetParent(this._parentXPath, extractedValue, true);

                      for (int currentMapValueIndex = 0, currentMapeValueLength = currentMapValues.Count; currentMapValueIndex < currentMapeValueLength; currentMapValueIndex++)

                      {

                          var mapValue = currentMapValues[currentMapValueIndex];

                          if (mapValue.XPath.StartsWith(currentParentXPath, StringComparison.Ordinal))

                          {

                              // Each kept value gets a fresh instance-number dictionary built for
                              // the receiving name.
                              mapValue.SequenceInstanceNumber = this.CreateCurrentInstanceNumber(name);



                              currentValueElement.Add(mapValue);

                          }

                      }



                      return currentValueElement;

                  }

              }

              else if (extractedValue.StartsWith("#.", StringComparison.Ordinal))

              {

                  // "#." names are looked up in this sweep's locals; an unknown name gives an
                  // empty list.
                  extractedValue = extractedValue.Remove(0, 2);

                  if (extractedValue.EndsWith(";", StringComparison.Ordinal))

                  {

                      extractedValue = extractedValue.Remove(extractedValue.Length - 1, 1);

                  }



                  List<ElementXPathValueVO> localValue;

                  // The stored list itself is returned, not a copy.
                  if (localVariables != null && localVariables.TryGetValue(extractedValue, out localValue))

                  {

                      return localValue;

                  }

              }

              else if (extractedValue.StartsWith("$.", StringComparison.Ordinal))

              {

                  // "$." names are looked up in the instance-wide globals.
                  extractedValue = extractedValue.Remove(0, 2);

                  if (extractedValue.EndsWith(";", StringComparison.Ordinal))

                  {

                      extractedValue = extractedValue.Remove(extractedValue.Length - 1, 1);

                  }



                  List<ElementXPathValueVO> globalValue;

                  if (_globalVariables != null && _globalVariables.TryGetValue(extractedValue, out globalValue))

                  {

                      // New value objects are built from the stored fields, but their
                      // SequenceInstanceNumber dictionaries are the same objects as the stored
                      // ones.
                      return (from x in globalValue

                              select new ElementXPathValueVO()

                              {

                                  FullXPath = x.FullXPath,

                                  XPath = x.XPath,

                                  IsInstanceForThis = x.IsInstanceForThis,

                                  SequenceInstanceNumber = x.SequenceInstanceNumber,

                                  Value = x.Value,

                                  Values = x.Values

                              }).ToList();

                  }

              }

              else if (char.IsDigit(extractedValue[0]))

              {

                  // Only the first character is tested, so anything starting with a digit is taken
                  // as a literal string; "42;" gives "42".
                  if (extractedValue.EndsWith(";", StringComparison.Ordinal))

                  {

                      extractedValue = extractedValue.Remove(extractedValue.Length - 1, 1);

                  }



                  // Literal values are numbered like any other value assigned to the name.
                  Dictionary<string, Dictionary<string, List<int>>> sequenceInstanceNumber = this.CreateCurrentInstanceNumber(name);

                  return new List<ElementXPathValueVO>()

                  {

                      new ElementXPathValueVO()

                      {

                          Value = extractedValue,

                          SequenceInstanceNumber = sequenceInstanceNumber

                      }

                  };

              }

              else if (extractedValue.StartsWith("'", StringComparison.Ordinal))

              {

                  // After the opening quote is removed, a trailing "';" loses two characters and a
                  // trailing "'" loses one, so "'abc';" and "'abc'" both give "abc".
                  extractedValue = extractedValue.Remove(0, 1);

                  if (extractedValue.EndsWith(";", StringComparison.Ordinal))

                  {

                      extractedValue = extractedValue.Remove(extractedValue.Length - 2, 2);

                  }

                  else

                  {

                      extractedValue = extractedValue.Remove(extractedValue.Length - 1, 1);

                  }



                  Dictionary<string, Dictionary<string, List<int>>> sequenceInstanceNumber = this.CreateCurrentInstanceNumber(name);

                  return new List<ElementXPathValueVO>()

                  {

                      new ElementXPathValueVO()

                      {

                          Value = extractedValue,

                          SequenceInstanceNumber = sequenceInstanceNumber

                      }

                  };

              }



              else if (extractedValue.StartsWith("&new&", StringComparison.Ordinal))

              {



                  // Registers a new created instance for currentXPath and name. For "T." lines,
                  // currentXPath is the target name; for variable lines, it is the empty string.
                  this.CreateOrIncrementParentInstanceNumber(currentXPath, name);



                  // The whole per-path dictionary of created numbers is attached under name, as
                  // the same object that is stored in the table.
                  Dictionary<string, List<int>> sequenceInstanceNumber = this._dictionaryOfCreateInstances[currentXPath];



                  List<ElementXPathValueVO> result = new List<ElementXPathValueVO>();



                  // One empty value flagged IsInstanceForThis stands for the newly created
                  // instance.
                  var newInstanceValue = new ElementXPathValueVO()

                  {

                      Value = "",

                      IsInstanceForThis = true,

                      SequenceInstanceNumber = new Dictionary<string, Dictionary<string, List<int>>>(),

                      FullXPath = currentXPath

                  };



                  newInstanceValue.SequenceInstanceNumber.Add(name, sequenceInstanceNumber);

                  result.Add(newInstanceValue);



                  return result;

              }

              else

              {

                  // Anything else is treated as a function call expression.
                  var internalFunction = RuleFunctionExtraction(extractedValue, localVariables);

                  if (internalFunction.ResultValues != null && internalFunction.ResultValues.Count > 0)

                  {

                      // One numbering dictionary is built, and the same object is assigned to
                      // every result value.
                      var defaultSequenceNumber = this.CreateCurrentInstanceNumber(name);

                      ElementXPathValueVO[] resultValues = new ElementXPathValueVO[internalFunction.ResultValues.Count];



                      int numberOfInternalFunctiondResults = internalFunction.ResultValues.Count;

                      for (int resultIndex = 0; resultIndex < numberOfInternalFunctiondResults; resultIndex++)

                      {

                          var result = internalFunction.ResultValues[resultIndex];

                          result.SequenceInstanceNumber = defaultSequenceNumber;

                          resultValues[resultIndex] = result;

                      }



                      return new List<ElementXPathValueVO>(resultValues);

                  }

              }



              // An empty list means no value: callers then skip the assignment, and conditions
              // become false.
              return new List<ElementXPathValueVO>();

          }



          /// <summary>

          /// Load Current Values From Objects

          /// </summary>

          /// <param name="currentElement">Current Element</param>

          /// <returns>List Of Element XPath Value</returns>

          private List<ElementXPathValueVO> LoadCurrentValuesFromObjects(ElementVO currentElement)

          {

              // The checks run in this order, so an element that is a ValuedElementVO is read
              // through that type first.
              if (currentElement is ValuedElementVO)

              {

                  return (currentElement as ValuedElementVO).CurrentValues;

              }

              else if (currentElement is GroupTagElementVO)

              {

                  return (currentElement as GroupTagElementVO).CurrentValues;

              }

              else if (currentElement is LineElementVO)

              {

                  return (currentElement as LineElementVO).CurrentValues;

              }



              // Null for any other element kind, including a null element.
              return null;

          }



          /// <summary>

          /// Create Or Increment Parent Instance Number

          /// </summary>

          /// <param name="currentXPath">Current XPath</param>

          /// <param name="name">Name</param>

          private void CreateOrIncrementParentInstanceNumber(string currentXPath, string name)

          {

              // The first creation for a path and name records 2, while 1 is the default used
              // elsewhere when nothing was created. Each later call appends the last number plus
              // one. Example: [2], then [2, 3], then [2, 3, 4].
              if (!this._dictionaryOfCreateInstances.ContainsKey(currentXPath))

              {

                  this._dictionaryOfCreateInstances.Add(

                      currentXPath, new Dictionary<string, List<int>>()

                      {

                          { name, new List<int>() { 2 } }

                      });



                  // Already added first sequence number

              }

              else

              {

                  // A known path with a new name starts that name at 2.
                  if (!this._dictionaryOfCreateInstances[currentXPath].ContainsKey(name))

                  {

                      this._dictionaryOfCreateInstances[currentXPath].Add(name, new List<int>() { 2 });

                  }

                  else

                  {

                      // Adds a new sequence number and increments it

                      int newSequenceNumber =

                          this._dictionaryOfCreateInstances[currentXPath][name][

                              this._dictionaryOfCreateInstances[currentXPath][name].Count - 1] + 1;

                      int lastSequenceNumberAdded =

                          this._dictionaryOfCreateInstances[currentXPath][name][

                              this._dictionaryOfCreateInstances[currentXPath][name].Count - 1];



                      if (newSequenceNumber > lastSequenceNumberAdded)

                      {

                          this._dictionaryOfCreateInstances[currentXPath][name].Add(newSequenceNumber);

                      }

                  }

              }

          }



          /// <summary>

          /// Create Current Instance Number

          /// </summary>

          /// <param name="name">Name</param>

          /// <returns>Current Instance Number</returns>

          private Dictionary<string, Dictionary<string, List<int>>> CreateCurrentInstanceNumber(string name)

          {

              // Builds name → name → [number]. The number is the newest created one for the
              // current target path and this name when such a number exists, and otherwise a
              // default.
              Dictionary<string, Dictionary<string, List<int>>> sequenceInstanceNumber = new Dictionary<string, Dictionary<string, List<int>>>();



              // Without a current target element, no numbers are attached.
              if (this._currentTargetElementGuid == null)

              {

                  return sequenceInstanceNumber;

              }



              // Verify if it needs to override with the current value executed by the create line rule

              if (this._dictionaryOfCreateInstances.ContainsKey(this._currentTargetElementGuid.FullXPath))

              {

                  if (this._dictionaryOfCreateInstances[this._currentTargetElementGuid.FullXPath].ContainsKey(name))

                  {

                      // Takes the last number created for the current target path under this name.
                      int currentSequence = this._dictionaryOfCreateInstances[this._currentTargetElementGuid.FullXPath][name][this._dictionaryOfCreateInstances[this._currentTargetElementGuid.FullXPath][name].Count - 1];



                      if (!sequenceInstanceNumber.ContainsKey(name))

                      {

                          sequenceInstanceNumber.Add(name, new Dictionary<string, List<int>>());

                      }



                      if (sequenceInstanceNumber[name].ContainsKey(name))

                      {

                          sequenceInstanceNumber[name][name].Add(currentSequence);

                      }

                      else

                      {

                          sequenceInstanceNumber[name].Add(name, new List<int>() { currentSequence });

                      }

                  }

              }



              // True whenever the branch above added nothing for name.
              if (this._dictionaryOfCreateInstances.Count == 0 || sequenceInstanceNumber.Count == 0 ||

                  !sequenceInstanceNumber.ContainsKey(name))

              {

                  // Create column key default

                  sequenceInstanceNumber.Add(name, new Dictionary<string, List<int>>());



                  // No dictionary for value, create default and set current sequence


                  int sequenceNumber = 1;

                  // The default is 1, unless the current target path has created numbers under an
                  // inner key equal to the path itself, in which case the last of those is used.
                  if(this._dictionaryOfCreateInstances.ContainsKey(this._currentTargetElementGuid.FullXPath) && this._dictionaryOfCreateInstances[this._currentTargetElementGuid.FullXPath].ContainsKey(this._currentTargetElementGuid.FullXPath))

                  {
                      sequenceNumber = this._dictionaryOfCreateInstances[this._currentTargetElementGuid.FullXPath][this._currentTargetElementGuid.FullXPath][this._dictionaryOfCreateInstances[this._currentTargetElementGuid.FullXPath][this._currentTargetElementGuid.FullXPath].Count - 1];
                  }

                  // Example: with a current target element and before any "&new&", the result for
                  // the name "Amount" is {Amount: {Amount: [1]}}.
                  sequenceInstanceNumber[name].Add(name, new List<int>(){sequenceNumber});



              }



              return sequenceInstanceNumber;

          }



          /// <summary>

          /// Adjust Current Sequence Instance Number

          /// </summary>

          /// <param name="currentXPath">Current XPath</param>

          /// <param name="currentValue">Current Value</param>

          private bool AdjustCurrentSequenceInstanceNumber(string currentXPath, List<ElementXPathValueVO> currentValue)

          {

              // Called for "T." lines whose value comes from a variable; currentXPath here is the
              // target name. It returns true when it numbered the values, which stops
              // AddOrUpdateTargetElement from numbering them again.
              bool isAlreadyAdded = false;

              // When instances were created in this run, the numbers come from them; otherwise
              // each value gets 1.
              if (this._dictionaryOfCreateInstances.Count > 0)

              {

                  // Visits created-instance paths in reverse enumeration order, and every path
                  // contained in the name numbers the values.
                  foreach (var createInstance in this._dictionaryOfCreateInstances.Reverse().ToArray())

                  {

                      if (currentXPath.Contains(createInstance.Key))

                      {

                          isAlreadyAdded = true;



                          // Found instance, then override sequence instance number with created number

                          for (int valueIndex = 0, numberOfValues = currentValue.Count; valueIndex < numberOfValues;

                              valueIndex++)

                          {

                              var value = currentValue[valueIndex];

                              // Uses the name's own list under that path when present; otherwise
                              // it uses the list stored under the path itself as inner key.
                              if (createInstance.Value.ContainsKey(currentXPath))

                              {

                                  // The newest created number for the name under this path.
                                  int overrideNumberInstance =

                                      createInstance.Value[currentXPath][createInstance.Value[currentXPath].Count - 1];



                                  // Values read from variables arrive with empty numbering, so the
                                  // name → name list is created here on first use.
                                  if (!value.SequenceInstanceNumber.ContainsKey(currentXPath))

                                  {

                                      value.SequenceInstanceNumber.Add(currentXPath, new Dictionary<string, List<int>>());

                                  }



                                  if (!value.SequenceInstanceNumber[currentXPath].ContainsKey(currentXPath))

                                  {

                                      value.SequenceInstanceNumber[currentXPath].Add(currentXPath, new List<int>() { overrideNumberInstance });

                                  }

                                  else

                                  {

                                      value.SequenceInstanceNumber[currentXPath][currentXPath].Add(overrideNumberInstance);

                                  }

                              }

                              else

                              {

                                  // Falls back to the newest number stored under the path's own
                                  // key.
                                  int overrideNumberInstance =

                                          createInstance.Value[createInstance.Key][createInstance.Value[createInstance.Key].Count - 1];



                                  if (value.SequenceInstanceNumber.Count == 0 || !value.SequenceInstanceNumber.ContainsKey(currentXPath))

                                  {

                                      value.SequenceInstanceNumber.Add(currentXPath, new Dictionary<string, List<int>>());

                                  }



                                  if (value.SequenceInstanceNumber[currentXPath].ContainsKey(currentXPath))

                                  {

                                      value.SequenceInstanceNumber[currentXPath][currentXPath].Add(overrideNumberInstance);

                                  }

                                  else

                                  {

                                      value.SequenceInstanceNumber[currentXPath].Add(currentXPath, new List<int>() { overrideNumberInstance });

                                  }

                              }

                          }

                      }

                  }

              }

              else

              {

                  // Found instance, then override sequence instance number with created number

                  for (int valueIndex = 0, numberOfValues = currentValue.Count; valueIndex < numberOfValues; valueIndex++)

                  {

                      // No instances were created, so any non-empty name marks the values as
                      // numbered.
                      var value = currentValue[valueIndex];

                      if (!string.IsNullOrEmpty(currentXPath))

                      {

                          isAlreadyAdded = true;

                          if (value.SequenceInstanceNumber.ContainsKey(currentXPath))

                          {

                              if (!value.SequenceInstanceNumber[currentXPath].ContainsKey(currentXPath))

                              {

                                  // Appends 1, the default instance, under name → name. Example:
                                  // "T.Total = #.sum;" with no "&new&" gives each value {Total:
                                  // {Total: [1]}}.
                                  value.SequenceInstanceNumber[currentXPath].Add(currentXPath, new List<int>() { 1 });

                              }

                              else

                              {

                                  value.SequenceInstanceNumber[currentXPath][currentXPath].Add(1);

                              }

                          }

                          else

                          {

                              value.SequenceInstanceNumber.Add(currentXPath, new Dictionary<string, List<int>>());

                              value.SequenceInstanceNumber[currentXPath].Add(currentXPath, new List<int>() { 1 });

                          }

                      }

                  }

              }



              // False when created instances exist but none of their paths occurs in the name, or
              // when none exist and the name is empty.
              return isAlreadyAdded;

          }

          #endregion



          #region Get RuleFunctionExtraction



          /// <summary>

          /// Get Current Input Element

          /// </summary>

          /// <param name="currentFullXPath">Current Full XPath</param>

          /// <param name="inputElements">Input Elements</param>

          /// <returns>Element VO</returns>

          private ElementVO GetCurrentInputElement(string currentFullXPath, List<ElementVO> inputElements = null)

          {

              // Same depth-first walk as the target search, but over input elements, matching
              // FullXPath instead of the GUID.
              if (inputElements == null)

              {

                  inputElements = new List<ElementVO>(this._currentMapper.InputElements);

              }



              int inputElementsLenght = inputElements.Count;

              for (int inputIndex = 0; inputIndex < inputElementsLenght; inputIndex++)

              {

                  ElementVO currentElement = inputElements[inputIndex];

                  // An exact ordinal FullXPath match returns immediately, before any children are
                  // searched.
                  if (currentElement.FullXPath.Equals(currentFullXPath, StringComparison.Ordinal))

                  {

                      return currentElement;

                  }

                  else if (currentElement is ValuedElementVO)

                  {

                      // Valued elements are descended into only when they are tag elements or
                      // character-ignore groups.
                      TagElementVO tagElement = currentElement as TagElementVO;

                      if (tagElement != null)

                      {

                          // Verify if it belongs to Tag Group

                          ElementVO valuedElement = GetCurrentInputElement(currentFullXPath, tagElement.Elements);

                          if (valuedElement != null)

                          {

                              return valuedElement;

                          }

                      }

                      else

                      {

                          CharacterIgnoreGroupElementVO characterIgnoreGroupElementVO = currentElement as CharacterIgnoreGroupElementVO;

                          if (characterIgnoreGroupElementVO != null)

                          {

                              // Verify if it belongs to Tag Group

                              ElementVO valuedElement = GetCurrentInputElement(currentFullXPath, characterIgnoreGroupElementVO.Elements);

                              if (valuedElement != null)

                              {

                                  return valuedElement;

                              }

                          }

                      }

                  }

                  else

                  {

                      // Other elements are descended into only when they have child Elements.
                      WithChildrenElementVO currentTagElement = currentElement as WithChildrenElementVO;

                      if (currentTagElement != null)

                      {

                          // Verify if it belongs to Tag Group

                          ElementVO valuedElement = GetCurrentInputElement(currentFullXPath, currentTagElement.Elements);

                          if (valuedElement != null)

                          {

                              return valuedElement;

                          }

                      }

                  }

              }



              // Null when no input element has that FullXPath.
              return null;

          }



          /// <summary>

          /// Rule Function Extraction

          /// </summary>

          /// <param name="extractedValue">Extracted Value</param>

          /// <param name="localVariables">Local Variables</param>

          /// <returns>VO Of InternalFunctionVO</returns>

          private InternalFunctionVO RuleFunctionExtraction(string extractedValue, Dictionary<string, List<ElementXPathValueVO>> localVariables)

          {

              // Returns the call's name, resolved parameters and result values. When nothing is
              // recognised, the result carries no values, which GetValuedElement treats as empty.
              InternalFunctionVO result = new InternalFunctionVO();

              // The last "(" belongs to the innermost, rightmost call, so nested calls are
              // evaluated from the inside out.
              int indexFirstParenthesis = extractedValue.LastIndexOf('(');

              

              if (indexFirstParenthesis > -1)

              {

                  int indexToRemoveName = 0;

                  string functionName;

                  string functionParameters;

                  // More than one "(" means the call at indexFirstParenthesis is nested inside
                  // another call.
                  if (extractedValue.IndexOf('(') != indexFirstParenthesis)

                  {

                      indexFirstParenthesis--;

                      // Walks left from the name's last character until a "(" or "," marks where
                      // the inner name starts.
                      for (int i = indexFirstParenthesis, l = extractedValue.Length; i < l; i--)

                      {

                          char currentChar = extractedValue[i];

                          if (currentChar.Equals('(') || currentChar.Equals(','))

                          {

                              indexToRemoveName = i + 1;

                              break;

                          }

                      }



                      // Example: "F(G('a'));" has its last "(" at 3, the name "G" spanning 2 to 2,
                      // and the parameters "'a')" before the closing parenthesis is trimmed below.
                      functionName = extractedValue.Substring(indexToRemoveName, indexFirstParenthesis - indexToRemoveName + 1);

                      int nextParenthesis = extractedValue.IndexOf(')', indexFirstParenthesis);

                      functionParameters = extractedValue.Substring(indexFirstParenthesis + 2, nextParenthesis - indexFirstParenthesis - 1);

                  }

                  else

                  {

                      // For a single call, the name is everything before "(" and the parameters
                      // are everything after it.
                      functionName = extractedValue.Substring(indexToRemoveName, indexFirstParenthesis);

                      functionParameters = extractedValue.Remove(indexToRemoveName, indexFirstParenthesis - indexToRemoveName + 1);

                  }



                  result.Name = functionName;



                  // A trailing ";" means ");" is cut, otherwise just ")"; "'a', 2);" gives "'a',
                  // 2".
                  if (functionParameters[functionParameters.Length - 1] == ';')

                  {

                      functionParameters = functionParameters.Remove(functionParameters.Length - 2);

                  }

                  else

                  {

                      functionParameters = functionParameters.Remove(functionParameters.Length - 1);

                  }



                  // An empty parameter list adds no entries, so ParametersValue stays empty.
                  if (!string.IsNullOrEmpty(functionParameters))

                  {

                      // Commas inside single-quoted text do not split parameters.
                      List<string> splittedParameters = GetSplittedParameters(functionParameters);



                      // Parameters are numbered from 1 in source order; ExecuteRuleFunction and
                      // the built-ins index by these keys.
                      int parameterIndex = 1;

                      int numberOfParameters = splittedParameters.Count;

                      for (int i = 0; i < numberOfParameters; i++)

                      {

                          var parameter = splittedParameters[i];

                          // Each parameter is resolved like any operand, so it can be a literal, a
                          // variable, an input path or another call.
                          var valuedParameters = this.GetValuedElement(parameter.TrimStart(), string.Empty, localVariables);

                          int numberOfValuedParameters = valuedParameters.Count;

                          // All values of a multi-valued parameter go into the same numbered list.
                          if (numberOfValuedParameters > 0)

                          {

                              for (int j = 0; j < numberOfValuedParameters; j++)

                              {

                                  var valuedParameter = valuedParameters[j];

                                  if (!result.ParametersValue.ContainsKey(parameterIndex))

                                  {

                                      result.ParametersValue.Add(parameterIndex,

                                          new List<ElementXPathValueVO>() { valuedParameter });

                                  }

                                  else

                                  {

                                      result.ParametersValue[parameterIndex].Add(valuedParameter);

                                  }

                              }

                          }

                          else

                          {

                              // A parameter that resolves to nothing still takes its position,
                              // holding a single null.
                              result.ParametersValue.Add(parameterIndex,

                                      new List<ElementXPathValueVO>() { null });

                          }



                          parameterIndex++;

                      }

                  }



                  // Removes the evaluated call's text. For "F(G('a'));" this leaves "F();". A lone
                  // "G('a');" leaves ";", which is cleared, so no outer call is processed.
                  int secondParenthesis = extractedValue.IndexOf(')', indexToRemoveName);

                  extractedValue = extractedValue.Remove(indexToRemoveName, secondParenthesis - indexToRemoveName + 1);

                  if (";".Equals(extractedValue, StringComparison.Ordinal))

                  {

                      extractedValue = string.Empty;

                  }



                  // Functions registered in RuleContext are tried first; the built-in names are
                  // used only when no registered function has the name.
                  var func = RuleContext.Instance(this._logFactory).GetFunctionRuleByName(result.Name);

                  var existsNativeRule = func != null;



                  if (!existsNativeRule)

                  {

                      // These built-in names are handled directly by this class; any other
                      // unregistered name produces no result values.
                      existsNativeRule = result.Name.Equals("GetOriginalDocument", StringComparison.Ordinal) ||

                          result.Name.Equals("GetSumElementValues", StringComparison.Ordinal) ||

                          result.Name.Equals("GetTargetFileName", StringComparison.Ordinal) ||

                          result.Name.Equals("GetValueFromContext", StringComparison.Ordinal) ||

                          result.Name.Equals("GetDictionaryValuesFromElement", StringComparison.Ordinal) ||

                          result.Name.Equals("GetCurrentParentXPath", StringComparison.Ordinal) ||

                          result.Name.Equals("StopOfMappingParentItem", StringComparison.Ordinal);

                  }



                  if (existsNativeRule)

                  {

                      List<object> valuesToAdd = null;

                      if (func != null)

                      {

                          // Registered functions run through ExecuteRuleFunction, once or several
                          // times depending on multi-valued parameters.
                          valuesToAdd = this.ExecuteRuleFunction(func, result);

                      }

                      else if (result.Name.Equals("GetOriginalDocument", StringComparison.Ordinal))

                      {

                          valuesToAdd = new List<object>() { _inputDocument };

                      }

                      else if (result.Name.Equals("GetTargetFileName", StringComparison.Ordinal))

                      {

                          // An empty target file name yields no values, so the empty-string
                          // default below is used.
                          valuesToAdd = string.IsNullOrEmpty(_targetFileName) ? null : new List<object>() { _targetFileName };

                      }

                      else if (result.Name.Equals("GetValueFromContext", StringComparison.Ordinal))

                      {

                          valuesToAdd = ExecuteGetValueFromContext(result);

                      }

                      else if (result.Name.Equals("GetCurrentParentXPath", StringComparison.Ordinal))

                      {

                          valuesToAdd = new List<object>() { _parentXPath };

                      }

                      else if (result.Name.Equals("GetDictionaryValuesFromElement", StringComparison.Ordinal))

                      {

                          valuesToAdd = ExecuteGetDictionaryValuesFromElement(result);

                      }

                      else if (result.Name.Equals("StopOfMappingParentItem", StringComparison.Ordinal))

                      {

                          // Only sets the flag. No values are produced, so the result becomes a
                          // single empty string.
                          this.StopOfMapping = true;

                      }

                      else

                      {

                          // The only name left at this point is GetSumElementValues.
                          valuesToAdd = ExecuteGetSumElementValuesFunction(result);

                      }



                      // A recognised function always yields at least one value; with none, it
                      // yields one empty string.
                      if (valuesToAdd?.Count > 0)

                      {

                          result.ResultValues = valuesToAdd.Select(x => new ElementXPathValueVO() { Value = x }).ToList();

                      }

                      else

                      {

                          result.ResultValues = new List<ElementXPathValueVO>() { new ElementXPathValueVO() { Value = string.Empty } };

                      }



                      // Check if it need to recursively process



                      if (!string.IsNullOrEmpty(extractedValue) && result.ResultValues != null)

                      {

                          // Outer text remains, so each result is spliced back in as a quoted
                          // literal and the outer call is evaluated again.
                          int lengthResultValues = result.ResultValues.Count;

                          if (lengthResultValues > 0)

                          {

                              string currentExtractedValue = extractedValue;

                              for (int resultValueIndex = 0; resultValueIndex < lengthResultValues; resultValueIndex++)

                              {

                                  var resultValue = result.ResultValues[resultValueIndex];

                                  // Each pass starts from the saved outer text, so the results of
                                  // earlier passes are not carried into later ones.
                                  extractedValue = currentExtractedValue;



                                  // The type test uses the runtime type of the result object; only
                                  // in the final branch is its Value inserted instead of the
                                  // object itself.
                                  Type currentType = resultValue.GetType();

                                  if (currentType.Equals(_stringType) || currentType.Equals(_intType) ||

                                      currentType.Equals(_boolType))

                                  {

                                      extractedValue =

                                           this.AdjustExtractedValue(extractedValue, indexToRemoveName, resultValue);

                                  }

                                  else if (currentType.Equals(_dateType))

                                  {

                                      extractedValue =

                                          this.AdjustExtractedValue(extractedValue, indexToRemoveName, resultValue);

                                  }

                                  else

                                  {

                                      extractedValue =

                                           this.AdjustExtractedValue(extractedValue, indexToRemoveName, resultValue.Value);

                                  }



                                  // result is replaced on each pass, so the value returned comes
                                  // from the pass for the last inner result. Example: "F();" with
                                  // the inner result R becomes "F('R');", which this recursion
                                  // evaluates as a single call.
                                  result =

                                      this.RuleFunctionExtraction(extractedValue, localVariables);

                              }

                          }

                      }

                  }

              }



              return result;

          }



          /// <summary>

          /// Execute Get Value From Context Function

          /// </summary>

          /// <param name="internalFunction">Internal Function</param>

          /// <returns>List Of Object</returns>

          private List<object> ExecuteGetValueFromContext(InternalFunctionVO internalFunction)

          {

              // Returns the context value for the key in parameter 1, or the text of parameter 2
              // when the key or the table is missing. Any exception yields null.
              List<object> valuesToAdd = null;



              try

              {

                  // Only the first value of parameter 1 is used as the key, converted with
                  // ToString.
                  if (this._dictionaryOfValues != null && internalFunction.ParametersValue.ContainsKey(1))

                  {

                      var parameterValues = internalFunction.ParametersValue[1];

                      if (parameterValues != null && parameterValues[0].Value != null)

                      {

                          var key = parameterValues[0].Value.ToString();

                          if (this._dictionaryOfValues.ContainsKey(key))

                          {

                              var value = this._dictionaryOfValues[key];

                              valuesToAdd = new List<object>() { value };

                          }

                      }

                  }



                  // The default is used only when the lookup produced nothing. Example:
                  // GetValueFromContext('k', 'none') with no entry "k" returns "none".
                  if (valuesToAdd == null)

                  {

                      valuesToAdd = this.LoadDefaultValueFromContext(internalFunction);

                  }

              }

              catch (Exception ex)

              {

              }



              return valuesToAdd;

          }



          /// <summary>

          /// Execute Get Dictionary Values From Element

          /// </summary>

          /// <param name="internalFunction">Internal Function</param>

          /// <returns>List Of Object</returns>

          private List<object> ExecuteGetDictionaryValuesFromElement(InternalFunctionVO internalFunction)

          {

              // Without parameters, the function yields an empty list, which becomes one empty
              // string.
              if (internalFunction.ParametersValue.Count == 0)

              {

                  return new List<object>();

              }



              // Parameter 1 is the element path; the optional parameter 2 is a prefix that filters
              // its values' XPaths.
              var parameter1 = internalFunction.ParametersValue[1].FirstOrDefault();

              string currentElementXPath = parameter1?.Value == null ? null : parameter1.Value.ToString();



              string parentXPath = null;

              if (internalFunction.ParametersValue.Count > 1)

              {

                  var parameter2 = internalFunction.ParametersValue[2].FirstOrDefault();

                  parentXPath = parameter2?.Value == null ? null : parameter2.Value.ToString();

              }



              // The element is found through the layout-specific search in GetCurrentElement.
              var currentElement = GetCurrentElement(currentElementXPath);

              if (currentElement == null)

              {

                  return new List<object>();

              }



              List<object> valuesToAdd = new List<object>();



              // One dictionary from each value's XPath to its Value is returned as a single
              // object. Duplicate XPaths make ToDictionary throw an ArgumentException, which is
              // not caught here.
              if (string.IsNullOrEmpty(parentXPath))

              {

                  valuesToAdd.Add(currentElement.CurrentValues.ToDictionary(x => x.XPath,

                      x => x.Value));

              }

              else

              {

                  // With a prefix, only values whose XPath starts with it are included.
                  valuesToAdd.Add(currentElement.CurrentValues.Where(x => x.XPath != null && x.XPath.StartsWith(parentXPath, StringComparison.Ordinal)).ToDictionary(x => x.XPath,

                      x => x.Value));

              }



              return valuesToAdd;

          }



          /// <summary>

          /// Load Default Value From Context

          /// </summary>

          /// <param name="internalFunction">Internal Function</param>

          /// <returns>List Of Object</returns>

          private List<object> LoadDefaultValueFromContext(InternalFunctionVO internalFunction)

          {

              // Returns parameter 2's first value as text, or null when parameter 2 is missing.
              List<object> valuesToAdd = null;

              if (internalFunction.ParametersValue.ContainsKey(2))

              {

                  var parameterValues = internalFunction.ParametersValue[2];

                  if (parameterValues != null && parameterValues[0].Value != null)

                  {

                      var key = parameterValues[0].Value.ToString();

                      valuesToAdd = new List<object>() { key };

                  }

              }



              return valuesToAdd;

          }



          /// <summary>

          /// Get Splitted Parameters

          /// </summary>

          /// <param name="contentToHandle">Content To Handle</param>

          /// <param name="splittedParameters">Splitted Parameters</param>

          /// <returns>List Of String</returns>

          private List<string> GetSplittedParameters(string contentToHandle, List<string> splittedParameters = null)

          {

              // Splits a parameter list at commas that are not inside single quotes; parameters
              // after the first lose their leading whitespace. Example: "'a,b', 2" gives "'a,b'"
              // and "2".
              if (splittedParameters == null)

              {

                  splittedParameters = new List<string>();

              }



              // With no comma at all, the whole text stays one parameter.
              int indexOfNextComma = contentToHandle.IndexOf(",", StringComparison.Ordinal);



              while (indexOfNextComma > -1)

              {

                  // Quote positions are recomputed on each pass, because the text shrinks as
                  // parameters are cut off.
                  var indexesOfMark = this.AllIndexesOf(contentToHandle, "'");

                  indexOfNextComma = ProcessAndContinueExtractionOfParameters(ref contentToHandle, splittedParameters, indexesOfMark, indexOfNextComma);

              }



              // Whatever remains after the last comma is the final parameter.
              if (!string.IsNullOrEmpty(contentToHandle))

              {

                  splittedParameters.Add(contentToHandle);

              }



              return splittedParameters;

          }



          /// <summary>

          /// Process And Continue Extraction Of Parameters

          /// </summary>

          /// <param name="contentToHandle">Content To Handle</param>

          /// <param name="splittedParameters">Splitted Parameters</param>

          /// <param name="indexesOfMark">Indexes Of Mark</param>

          /// <param name="indexOfNextComma">Index Of Next Comma</param>

          /// <returns>Index Of Next Comma</returns>

          private int ProcessAndContinueExtractionOfParameters(ref string contentToHandle, List<string> splittedParameters, List<int> indexesOfMark, int indexOfNextComma)

          {

              // An even number of quotes before the comma means it lies outside quoted text. In
              // "'a,b', 2", the comma at 2 has one quote before it and is skipped, while the comma
              // at 5 has two and splits.
              int numberOfMarks = indexesOfMark.Where(index => index < indexOfNextComma).ToList().Count;

              if (numberOfMarks % 2 == 0)

              {

                  string currentParameterValue = contentToHandle.Substring(0, indexOfNextComma);

                  // Found Parameter without "'"

                  splittedParameters.Add(currentParameterValue);

                  // Cuts the parameter and its comma off the text; the next comma index is then
                  // relative to the shortened text.
                  contentToHandle = contentToHandle.Remove(0, indexOfNextComma + 1).TrimStart();

                  indexOfNextComma = contentToHandle.IndexOf(",", StringComparison.Ordinal);

              }

              else

              {

                  // An odd count means the comma is quoted, so the next comma is tried. When none
                  // is left, -1 ends the caller's loop and the rest becomes one parameter.
                  indexOfNextComma = contentToHandle.IndexOf(",", indexOfNextComma + 1, StringComparison.Ordinal);

                  if (indexOfNextComma > -1)

                  {

                      indexOfNextComma = this.ProcessAndContinueExtractionOfParameters(ref contentToHandle, splittedParameters, indexesOfMark, indexOfNextComma);

                  }

              }



              return indexOfNextComma;

          }



          /// <summary>

          /// All Indexes Of

          /// </summary>

          /// <param name="stringValue">String Value</param>

          /// <param name="valueToFind">Value To Find</param>

          /// <returns>List Of int</returns>

          private List<int> AllIndexesOf(string stringValue, string valueToFind)

          {

              // Positions of every non-overlapping occurrence, in increasing order; an empty
              // search string gives an empty list.
              List<int> indexesFound = new List<int>();

              if (!string.IsNullOrEmpty(valueToFind))

              {

                  int index = 0;

                  while (true)

                  {

                      index = stringValue.IndexOf(valueToFind, index, StringComparison.Ordinal);

                      if (index == -1)

                      {

                          return indexesFound;

                      }



                      indexesFound.Add(index);

                      // Searching resumes after the match, so occurrences never overlap.
                      index += valueToFind.Length;

                  }

              }



              return indexesFound;

          }

          #endregion



          #region Execute Get Sum Element Function



          /// <summary>

          /// Execute Get Sum Element Function

          /// </summary>

          /// <param name="internalFunction">Internal Function</param>

          /// <returns>List Of Object</returns>

          private List<object> ExecuteGetSumElementValuesFunction(InternalFunctionVO internalFunction)

          {

              // Sums the numeric current values of the input element named in parameter 1 and
              // formats the total. Parameter 2 (true for a comma separator) and parameter 3
              // (decimal digits) control the format. Returns null when parameter 1 is missing or
              // an exception occurs.
              List<object> valuesToAdd = null;



              try

              {

                  // Stays "0" when the element is not found or is not a valued element.
                  string sumValue = "0";

                  decimal sumCurrentValue = 0;



                  List<ElementXPathValueVO> currentParameter;

                  if (internalFunction.ParametersValue.TryGetValue(1, out currentParameter) && currentParameter.Count > 0)

                  {

                      // The element path is parameter 1's first value.
                      var currentElement = GetCurrentElement(currentParameter[0].Value.ToString());

                      if (currentElement != null)

                      {

                          if (currentElement is ValuedElementVO)

                          {

                              int currentValueCount = (currentElement as ValuedElementVO).CurrentValues.Count;

                              if (currentValueCount > 0)

                              {

                                  for (int valueIndex = 0; valueIndex < currentValueCount; valueIndex++)

                                  {

                                      string currentValueToSum = (currentElement as ValuedElementVO).CurrentValues[valueIndex].Value.ToString();



                                      decimal currentCalculatedValue;

                                      // Parsing uses the current culture; values that do not parse
                                      // are skipped.
                                      if (decimal.TryParse(currentValueToSum, out currentCalculatedValue))

                                      {

                                          char? currentDecimalSplit = null;

                                          // Notes which separator the text used, so the parse can
                                          // be checked below.
                                          if (currentValueToSum.Contains(','))

                                          {

                                              currentDecimalSplit = ',';

                                          }

                                          else if (currentValueToSum.Contains('.'))

                                          {

                                              currentDecimalSplit = '.';

                                          }



                                          // The parse is accepted when the text has no separator,
                                          // or when the parsed decimal prints with the same
                                          // separator, meaning it was read as the decimal point.
                                          // Under a culture whose decimal separator is ".", "1,5"
                                          // parses as 15 because the comma is read as a group
                                          // separator, so it fails this check.
                                          if (!currentDecimalSplit.HasValue ||

                                              currentCalculatedValue.ToString().Contains(currentDecimalSplit.Value))

                                          {

                                              sumCurrentValue += currentCalculatedValue;

                                          }

                                          else // Tentando corrigir o valor de acordo com a divisão ? , .

                                          {

                                              // The separator is swapped and the text is parsed
                                              // again: "1,5" becomes "1.5", which parses as 1.5
                                              // and is added. A value that fails both tries is
                                              // skipped.
                                              if (currentDecimalSplit.Equals(','))

                                              {

                                                  currentValueToSum = currentValueToSum.Replace(',', '.');

                                                  currentDecimalSplit = '.';

                                              }

                                              else

                                              {

                                                  currentValueToSum = currentValueToSum.Replace('.', ',');

                                                  currentDecimalSplit = ',';

                                              }



                                              if (decimal.TryParse(currentValueToSum, out currentCalculatedValue) && currentCalculatedValue.ToString().Contains(currentDecimalSplit.Value))

                                              {

                                                  sumCurrentValue += currentCalculatedValue;

                                              }

                                          }



                                      }

                                  }

                              }



                              // Parameter 2 is read with bool.TryParse; a missing or unparsable
                              // value leaves false, meaning ".".
                              bool usingCommaForDivision = false;

                              if (internalFunction.ParametersValue.ContainsKey(2) &&

                                  internalFunction.ParametersValue[2].Count > 0)

                              {

                                  bool.TryParse(internalFunction.ParametersValue[2][0].Value.ToString(), out usingCommaForDivision);

                              }



                              // Parameter 3 is read with int.TryParse; a missing or unparsable
                              // value leaves 0, meaning no padding or truncation.
                              int quantityOfDecimalDigits = 0;

                              if (internalFunction.ParametersValue.ContainsKey(3) &&

                                  internalFunction.ParametersValue[3].Count > 0
                                  )

                              {
                                  int.TryParse(internalFunction.ParametersValue[3][0].Value.ToString(), out quantityOfDecimalDigits);

                              }



                              if (quantityOfDecimalDigits > 0)

                              {

                                  // When a field length is set, padding is applied only when the
                                  // digit count plus two is at most that length. Example: 2 digits
                                  // and LengthField 3 give 4 > 3, so the total only receives the
                                  // chosen separator.
                                  if (((currentElement as ValuedElementVO).LengthField > 0))

                                  {

                                      if ((quantityOfDecimalDigits + 1 + 1) > (currentElement as ValuedElementVO).LengthField)
                                      {
                                          sumValue = usingCommaForDivision

                                              ? sumCurrentValue.ToString().Replace(".", ",")

                                              : sumCurrentValue.ToString().Replace(",", ".");
                                      }
                                      else
                                      {
                                          // Pads or truncates the fractional part to the requested
                                          // number of digits.
                                          sumValue = this.AdjustDecimalValue(sumCurrentValue.ToString(),
                                              usingCommaForDivision ? "," : ".", quantityOfDecimalDigits);
                                      }

                                  }

                                  else

                                  {

                                      sumValue = this.AdjustDecimalValue(sumCurrentValue.ToString(),

                                          usingCommaForDivision ? "," : ".", quantityOfDecimalDigits);

                                  }

                              }

                              else

                              {

                                  // With no digit count, the total's separator is only replaced,
                                  // in either direction.
                                  sumValue = usingCommaForDivision

                                      ? sumCurrentValue.ToString().Replace(".", ",")

                                      : sumCurrentValue.ToString().Replace(",", ".");

                              }

                          }

                      }



                      // A single string is produced whenever parameter 1 existed, even when the
                      // element was missing.
                      valuesToAdd = new List<object>() { sumValue };

                  }

              }

              catch (Exception ex)

              {

              }



              return valuesToAdd;

          }



          /// <summary>

          /// Adjust Decimal Value

          /// </summary>

          /// <param name="sumValue">Sum Value</param>

          /// <param name="currentCharacter">Current Character</param>

          /// <param name="numberOfSecondDecimalCharacters">Number Of Second Decimal Characters</param>

          /// <returns>Sum Value</returns>

          private string AdjustDecimalValue(string sumValue, string currentCharacter,

              int numberOfSecondDecimalCharacters)

          {

              // Finds which separator the text uses.
              var decimalCharacter = string.Empty;

              if (sumValue.Contains(","))

              {

                  decimalCharacter = ",";

              }

              else if (sumValue.Contains("."))

              {

                  decimalCharacter = ".";

              }



              // A whole number gets the separator plus zeros: ("3", ",", 2) gives "3,00".
              if (string.IsNullOrEmpty(decimalCharacter))

              {

                  var padRignt = string.Empty.PadRight(numberOfSecondDecimalCharacters, '0');

                  sumValue = sumValue + currentCharacter + padRignt;

              }

              else

              {

                  // Splits into integer and fraction at the separator.
                  var isClean = sumValue.Split(Convert.ToChar(decimalCharacter));

                  var firstValue = isClean[0];

                  var secondValue = isClean[1];

                  // The fraction is padded with zeros or cut without rounding: ("12.5", ",", 2)
                  // gives "12,50" and ("1.2345", ".", 2) gives "1.23".
                  if (secondValue.Length < numberOfSecondDecimalCharacters)

                  {

                      secondValue = secondValue.PadRight(numberOfSecondDecimalCharacters, '0');

                  }

                  else if (secondValue.Length > numberOfSecondDecimalCharacters)

                  {

                      secondValue = secondValue.Remove(numberOfSecondDecimalCharacters);

                  }

                  // The requested separator replaces whichever one the text had.
                  sumValue = firstValue + currentCharacter + secondValue;

              }



              return sumValue;

          }



          /// <summary>

          /// Get Current Element

          /// </summary>

          /// <param name="xpathElementValue">XPath Element Value</param>

          /// <returns>Element VO</returns>

          private ElementVO GetCurrentElement(string xpathElementValue)

          {

              // The layout decides the search; any other layout, including none, gives null.
              ElementVO result = null;



              if (this._currentMapper.InputLayout is XmlLayoutVO)

              {

                  result = this.GetXmlInputElement(xpathElementValue);

              }

              else if (this._currentMapper.InputLayout is TextLayoutVO)

              {

                  result = this.GetTextInputElement(xpathElementValue);

              }



              return result;

          }



          /// <summary>

          /// Get Xml Input Element

          /// </summary>

          /// <param name="xpathElementValue">XPath Element Value</param>

          /// <param name="inputElements">Input Elements</param>

          /// <returns>Element VO</returns>

          private ElementVO GetXmlInputElement(string xpathElementValue, List<ElementVO> inputElements = null)

          {

              // Searches XML input elements by FullXPath, returning only tag or attribute
              // elements, and descends into group tags, elements with children and tags.
              ElementVO result = null;



              if (inputElements == null)

              {

                  inputElements = new List<ElementVO>(this._currentMapper.InputElements);

              }



              int inputElementsLenght = inputElements.Count;

              for (int inputIndex = 0; inputIndex < inputElementsLenght; inputIndex++)

              {

                  ElementVO currentElement = inputElements[inputIndex];

                  // A path match that is neither tag nor attribute but has children is searched
                  // again, for the same path, among its children.
                  if (currentElement.FullXPath.Equals(xpathElementValue, StringComparison.Ordinal))

                  {

                      // Only TagElementVO and AttributeElementVO count as results here.
                      if (currentElement is TagElementVO || currentElement is AttributeElementVO)

                      {

                          result = currentElement;

                          break;

                      }

                      else if (currentElement is WithChildrenElementVO)

                      {

                          WithChildrenElementVO withChildrenElementVO = currentElement as WithChildrenElementVO;

                          result = this.GetXmlInputElement(xpathElementValue, withChildrenElementVO.Elements);

                      }

                  }

                  else if (currentElement is GroupTagElementVO)

                  {

                      // Group tags are tested before the general child-holding type, then plain
                      // tags.
                      GroupTagElementVO groupTagElementVO = currentElement as GroupTagElementVO;

                      result = this.GetXmlInputElement(xpathElementValue, groupTagElementVO.Elements);

                  }

                  else if (currentElement is WithChildrenElementVO)

                  {

                      WithChildrenElementVO withChildrenElementVO = currentElement as WithChildrenElementVO;

                      result = this.GetXmlInputElement(xpathElementValue, withChildrenElementVO.Elements);

                  }

                  else if (currentElement is TagElementVO)

                  {

                      TagElementVO tagElementVO = currentElement as TagElementVO;

                      result = this.GetXmlInputElement(xpathElementValue, tagElementVO.Elements);

                  }



                  // The first non-null result ends the search.
                  if (result != null)

                  {

                      break;

                  }

              }



              return result;

          }



          /// <summary>

          /// Get Text Input Element

          /// </summary>

          /// <param name="xpathElementValue">XPath Element Value</param>

          /// <param name="inputElements">Input Elements</param>

          /// <returns>Element VO</returns>

          private ElementVO GetTextInputElement(string xpathElementValue, List<ElementVO> inputElements = null)

          {

              // Text-layout counterpart: it returns only FieldElementVO results and descends into
              // lines, elements with children and character-ignore groups.
              ElementVO result = null;



              if (inputElements == null)

              {

                  inputElements = new List<ElementVO>(this._currentMapper.InputElements);

              }



              int inputElementsLenght = inputElements.Count;

              for (int inputIndex = 0; inputIndex < inputElementsLenght; inputIndex++)

              {

                  ElementVO currentElement = inputElements[inputIndex];

                  // A matching path that is not a field is searched again, for the same path,
                  // among its children.
                  if (currentElement.FullXPath.Equals(xpathElementValue, StringComparison.Ordinal))

                  {

                      if (currentElement is FieldElementVO)

                      {

                          result = currentElement;

                          break;

                      }

                      else if (currentElement is WithChildrenElementVO)

                      {

                          WithChildrenElementVO withChildrenElementVO = currentElement as WithChildrenElementVO;

                          result = this.GetTextInputElement(xpathElementValue, withChildrenElementVO.Elements);

                      }

                  }

                  else if (currentElement is LineElementVO)

                  {

                      LineElementVO lineElementVO = currentElement as LineElementVO;

                      result = this.GetTextInputElement(xpathElementValue, lineElementVO.Elements);

                  }

                  else if (currentElement is WithChildrenElementVO)

                  {

                      WithChildrenElementVO withChildrenElementVO = currentElement as WithChildrenElementVO;

                      result = this.GetTextInputElement(xpathElementValue, withChildrenElementVO.Elements);

                  }

                  else if (currentElement is CharacterIgnoreGroupElementVO)

                  {

                      CharacterIgnoreGroupElementVO characterIgnoreGroupElementVO = currentElement as CharacterIgnoreGroupElementVO;

                      result = this.GetTextInputElement(xpathElementValue, characterIgnoreGroupElementVO.Elements);

                  }



                  if (result != null)

                  {

                      break;

                  }

              }



              return result;

          }

          #endregion



          #region Get Valid Functions For Rule



          /// <summary>

          /// Execute Rule Function

          /// </summary>

          /// <param name="ruleFunction">Rule Function</param>

          /// <param name="internalFunction">Internal Function</param>

          /// <returns>List Of Object</returns>

          private List<object> ExecuteRuleFunction(RuleFunctionVO ruleFunction, InternalFunctionVO internalFunction)

          {

              // Runs a registered function once per argument set built from the numbered
              // parameters, collecting the non-null results.
              var returnValues = new List<object>();



              // Setar o controlador de log atual na função IRuleFunction

              ruleFunction.ObjectToExecute.Log = _logFactory;



              // One argument slot per parameter; slot i-1 is filled from parameter i, so the keys
              // are expected to run from 1 to the count.
              var arrayParametersValue = new object[internalFunction.ParametersValue.Count];



              // Per-parameter cursor into its value list, all starting at 0.
              Dictionary<int, int> parameterLength = new Dictionary<int, int>();

              for (int i = 1; i <= arrayParametersValue.Length; i++)

              {

                  parameterLength.Add(i, 0);

              }



              bool canBreak = false;

              // Each pass fills one argument set. A parameter with several values supplies its
              // next value on each pass, so when all parameters are multi-valued the function runs
              // once per position until the shortest list ends: {1:[a,b], 2:[c,d,e]} gives the
              // calls (a,c) and (b,d).
              while (true)

              {

                  for (int parameterIndex = 1; parameterIndex <= arrayParametersValue.Length; parameterIndex++)

                  {

                      // A parameter with exactly one value supplies it on the first pass only. Its
                      // cursor then reaches 1 and the next pass stops the loop, so any function
                      // with such a parameter runs once.
                      if (internalFunction.ParametersValue[parameterIndex].Count == 1)

                      {

                          var currentIndex = parameterLength[parameterIndex];

                          if (internalFunction.ParametersValue[parameterIndex].Count > currentIndex)

                          {

                              var argumentType = internalFunction.ParametersValue[parameterIndex][0];



                              if (argumentType != null && argumentType.Value != null)

                              {

                                  // A null entry leaves the slot as it is, which is null on every
                                  // pass because the slots are cleared after each call.
                                  arrayParametersValue[parameterIndex - 1] = argumentType.Value;

                              }



                              // A one-parameter function with one value is executed here, its
                              // object is disposed, and the loop ends after this single call.
                              if (arrayParametersValue.Length == 1)

                              {

                                  object singleResult = null;

                                  try

                                  {

                                      singleResult = ruleFunction.ObjectToExecute.Execute(arrayParametersValue);



                                      singleResult = this.VerifyAndProcessMessageRuleException(singleResult);

                                  }

                                  catch (Exception ex)

                                  {

                                  }



                                  if (singleResult != null)

                                  {

                                      returnValues.Add(singleResult);

                                  }



                                  ruleFunction.ObjectToExecute.Dispose();

                                  parameterLength[parameterIndex]++;

                                  canBreak = true;

                                  break;

                              }

                              else

                              {

                                  // More parameters follow, so this one only supplies its value.
                                  parameterLength[parameterIndex]++;

                                  continue;

                              }

                          }

                          else

                          {

                              // The single value was used on an earlier pass, so the loop ends.
                              canBreak = true;

                              break;

                          }

                      }

                      else

                      {

                          // Multi-valued parameters advance their own cursor on every pass.
                          var currentIndex = parameterLength[parameterIndex];

                          if (internalFunction.ParametersValue[parameterIndex].Count > currentIndex)

                          {

                              var argumentType = internalFunction.ParametersValue[parameterIndex][currentIndex];

                              arrayParametersValue[parameterIndex - 1] = argumentType.Value;

                              parameterLength[parameterIndex]++;

                          }

                          else

                          {

                              // This parameter's values are used up, which ends the loop.
                              canBreak = true;

                              break;

                          }

                      }

                  }



                  // Stops before executing when any parameter ran out during this pass.
                  if (canBreak)

                  {

                      break;

                  }



                  object uniqueResult = null;

                  try

                  {

                      // Exceptions from the function are swallowed, so a failing call just adds no
                      // result.
                      uniqueResult = ruleFunction.ObjectToExecute.Execute(arrayParametersValue);



                      // Error-message results are reported and dropped.
                      uniqueResult = this.VerifyAndProcessMessageRuleException(uniqueResult);

                  }

                  catch (Exception ex)

                  {

                  }



                  if (uniqueResult != null)

                  {

                      returnValues.Add(uniqueResult);

                  }



                  // A function without parameters runs exactly once.
                  if (arrayParametersValue.Length == 0)

                  {

                      canBreak = true;

                  }

                  else

                  {

                      for (int arrayParameterIndex = 0;

                          arrayParameterIndex < arrayParametersValue.Length;

                          arrayParameterIndex++)

                      {

                          // Slots are cleared after each call, so no value leaks into the next
                          // argument set.
                          arrayParametersValue[arrayParameterIndex] = null;

                      }

                  }

              }



              // Results in call order; empty when every call failed or returned null.
              return returnValues;

          }

          #endregion



          /// <summary>

          /// Verify And Process Message Rule Exception

          /// </summary>

          /// <param name="uniqueResult">Unique Result</param>

          /// <returns>Unique Result</returns>

          private object VerifyAndProcessMessageRuleException(object uniqueResult)

          {

              // Any result that is not an error message is passed through unchanged.
              ErrorMessageRuleExceptionVO errorMessageRuleException = uniqueResult as ErrorMessageRuleExceptionVO;

              if (errorMessageRuleException != null)

              {

                  // A non-empty message is written as an UndefinedVariablesInTheRule error; an
                  // empty one is dropped silently.
                  if (!string.IsNullOrEmpty(errorMessageRuleException.Message))

                  {

                      this._resultMessageHelper.WriteErrorMessage(

                          Interface.ValueObject.GeneralObjects.Others.ValidationKindErrorEnum

                          .UndefinedVariablesInTheRule,

                          errorMessageRuleException.Message);

                  }



                  // Returning null keeps the error object out of the function's results.
                  uniqueResult = null;

              }



              return uniqueResult;

          }



          /// <summary>

          /// Adjust Extracted Value

          /// </summary>

          /// <param name="extractedValue">Extracted Value</param>

          /// <param name="indexToSearch">Index To Search</param>

          /// <param name="value">Value</param>

          /// <returns>Extracted Value</returns>

          private string AdjustExtractedValue(string extractedValue, int indexToSearch, object value)

          {

              // Wraps the value in single quotes and inserts it at indexToSearch, so it parses as
              // a quoted literal: ("F();", 2, "R") gives "F('R');".
              extractedValue =

                   extractedValue

                    .Insert(indexToSearch, "'")

                    .Insert(indexToSearch + 1, value.ToString())

                    .Insert(indexToSearch + 1 + value.ToString().Length, "'");

              return extractedValue;

          }



          /// <summary>

          /// Termina o fluxo interno do processamento de mapas

          /// </summary>

          public void Clear()

          {

              // Resets only the stop flag; the globals and the mapper context stay as they are.
              this.StopOfMapping = false;

          }

          /// <summary>

          /// Realiza limpeza na memória

          /// </summary>

          public void Dispose()

          {

              // After this, a later "$." assignment is ignored and a "$." read yields an empty
              // list, because both check for a null dictionary.
              _globalVariables?.Clear();

              _globalVariables = null;



              _dictionaryOfCreateInstances?.Clear();

              _dictionaryOfCreateInstances = null;



              _currentMapper = null;



              _resultMessageHelper = null;



              _inputDocument = null;



              // Disposes the target element found in the mapper's tree, which is the same object
              // the mapper holds, not a copy.
              _currentTargetElementGuid?.Dispose();

              _currentTargetElementGuid = null;



              _logFactory = null;



          }

      }

  }
