/*
 * Hosts an AvalonEdit editor for rule text and converts between the stored rule format and the
 * brace form the user edits. Setting RuleContent removes the marker lines and turns leading
 * begin/end keywords into braces; reading it reverses that and wraps the text in the markers
 * again. The constructor registers highlighting, folding, indentation and search, then starts a
 * timer that keeps the foldings current. Typing a dot after a trigger character opens a completion
 * window. It is filled from the caller's function and XPath lists, from snippets, or from '#.'
 * variables declared up to the caret line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using ICSharpCode.AvalonEdit.Indentation;
using ICSharpCode.AvalonEdit.Search;
using ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.CodeSnippets;
using ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.CompletationData;
using ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.Indentation.CSharp;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using Z.ExtensionMethods;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor
{
    /// <summary>
    /// Interaction logic for UCRuleCodeEditor.xaml
    /// </summary>
    public partial class UCRuleCodeEditor : UserControl
    {
        #region Constants

        /// <summary>
        /// These marker lines wrap the stored rule text. ReplaceRuleTextToBegin blanks any line
        /// that starts with one of them, and ReplaceRuleTextToEnd adds them back as the first and
        /// last lines.
        /// </summary>
        private const string BeginRule = "%beginRuleContent;";
        private const string EndRule = "%endRuleContent;";

        /// <summary>
        /// These are the block keywords of the stored form. In the editor, a line that starts with
        /// one of them shows the matching brace from the pair below instead.
        /// </summary>
        private const string BeginCommandMap4Connect = "begin";
        private const string EndCommandMap4Connect = "end";

        private const string BeginCommandController = "{";
        private const string EndCommandController = "}";

        #endregion Constants


        #region Local Variables

        /// <summary>
        /// Installed once on the text area by RegisterFolding, and passed to the strategy on every
        /// refresh by UpdateFoldings.
        /// </summary>
        private FoldingManager _foldingManager;
        private BraceFoldingStrategy _foldingStrategy;
        /// <summary>
        /// Holds the window that is currently open, or null. TextEntering commits completions only
        /// while it is set, and the Closed handler clears it.
        /// </summary>
        private CompletionWindow _completionWindow;

        #endregion Local Variables

        #region Properties

        /// <summary>
        /// 
        /// </summary>
        public string RuleContent
        {
            // Each read rebuilds the string from the current editor text by converting braces back
            // to keywords. See ReplaceRuleTextToEnd for a traced example.
            get { return ReplaceRuleTextToEnd(avaRuleCodeEditor.Text); }
            // Writing null or whitespace leaves the editor empty, because ReplaceRuleTextToBegin
            // returns an empty string for such input.
            set { avaRuleCodeEditor.Text = ReplaceRuleTextToBegin(value); }
        }

        /// <summary>
        /// 
        /// </summary>
        public IList<RuleFunctionVO> FunctionsList { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public List<String> RuleInputLayoutXPathsList { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public List<String> RuleTargetLayoutXPathsList { get; set; }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// 
        /// </summary>
        public UCRuleCodeEditor()
        {
            // Highlighting is registered before InitializeComponent, so the "Map4Connect"
            // definition is already in HighlightingManager when the markup loads. The
            // registrations that follow use avaRuleCodeEditor, so they must come after it.
            RegisterHighLight();
            InitializeComponent();
            RegisterFolding();
            RegisterIdentation();
            RegisterFind();

            avaRuleCodeEditor.TextArea.TextEntering += avaRuleCodeEditor_TextArea_TextEntering;

            avaRuleCodeEditor.TextArea.TextEntered += avaRuleCodeEditor_TextArea_TextEntered;

            //lo timer é necessario para que o foldingStrategy seja estabelecido com o texto ja carregado para o avaRuleCodeEditor
            var foldingUpdateTimer = new DispatcherTimer();
            // The DispatcherTimer ticks on the UI thread every two seconds for as long as it runs.
            // Foldings therefore follow both the loaded text and later edits, without any
            // keystroke handler having to recompute them.
            foldingUpdateTimer.Interval = TimeSpan.FromSeconds(2);
            foldingUpdateTimer.Tick += delegate { UpdateFoldings(); };
            foldingUpdateTimer.Start();
        }

        #endregion Constructor

        #region PublicMethods

        /// <summary>
        /// 
        /// </summary>
        public void RegisterFind()
        {
            // Adds AvalonEdit's search panel to the text area so that find works inside the
            // editor.
            SearchPanel.Install(avaRuleCodeEditor.TextArea);
        }

        #endregion PublicMethods

        #region PrivateMethods

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ruleText"></param>
        /// <returns></returns>
        private string ReplaceRuleTextToBegin(string ruleText)
        {
            // Null or whitespace input yields an empty editor, with no markers and no braces.
            if (ruleText.IsNullOrWhiteSpace())
            {
                return string.Empty;
            }

            // Splitting on "\n" alone keeps any "\r" at the ends of lines. The checks below use
            // TrimStart, so only leading whitespace affects matching.
            var arrLinesText = ruleText.Split(new[] { "\n" }, StringSplitOptions.None);
            for (var i = 0; i < arrLinesText.Length; i++)
            {
                if (!arrLinesText[i].IsNullOrWhiteSpace())
                {
                    // Marker lines become empty lines rather than being removed. The final Trim
                    // then drops the blank lines this leaves at the start and end.
                    if (arrLinesText[i].TrimStart().StartsWith(BeginRule))
                    {
                        arrLinesText[i] = string.Empty;
                    }
                    if (arrLinesText[i].TrimStart().StartsWith(EndRule))
                    {
                        arrLinesText[i] = string.Empty;
                    }
                    // The checks run one after another on the line as already updated, so a line
                    // just turned into "{..." cannot also match the end check. Any trimmed text
                    // that starts with "begin" matches, so "beginX" becomes "{X".
                    if (arrLinesText[i].TrimStart().StartsWith(BeginCommandMap4Connect))
                    {
                        // Only the leading keyword is swapped; the rest of the line is kept.
                        var beginIndex = arrLinesText[i].IndexOf(BeginCommandMap4Connect, StringComparison.Ordinal);
                        // IndexOf finds the first occurrence, which is the leading keyword because
                        // the trimmed line starts with it. For example, "  begin" gives index 2
                        // and becomes "  {".
                        arrLinesText[i] = arrLinesText[i].Remove(beginIndex, BeginCommandMap4Connect.Length).Insert(beginIndex, BeginCommandController);
                    }
                    if (arrLinesText[i].TrimStart().StartsWith(EndCommandMap4Connect))
                    {
                        var endIndex = arrLinesText[i].IndexOf(EndCommandMap4Connect, StringComparison.Ordinal);
                        arrLinesText[i] = arrLinesText[i].Remove(endIndex, EndCommandMap4Connect.Length).Insert(endIndex, EndCommandController);
                    }
                }
            }
            // Example: "%beginRuleContent;\n  begin\n    x;\n  end\n%endRuleContent;" becomes the
            // lines "", "  {", "    x;", "  }", "". The Trim then leaves "{\n    x;\n  }".
            return string.Join("\n", arrLinesText).Trim();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ruleText"></param>
        /// <returns></returns>
        private string ReplaceRuleTextToEnd(string ruleText)
        {
            // An empty editor reads back as an empty string, not as a pair of markers around
            // nothing.
            if (ruleText.IsNullOrWhiteSpace())
            {
                return string.Empty;
            }

            var resultRuleText = ruleText;

            var arrLinesText = resultRuleText.Split(new[] { "\n" }, StringSplitOptions.None);

            for (var i = 0; i < arrLinesText.Length; i++)
            {
                // TrimSpecific trims only lines that hold a brace, which also strips a trailing
                // "\r" so that "  {\r" is recognised. The original line, not the trimmed copy, is
                // the one edited, so its indentation survives.
                var line = TrimSpecific(arrLinesText[i]);
                if (!line.IsNullOrWhiteSpace())
                {
                    // Example: "  {" trims to "{", IndexOf gives 2, and the line becomes "
                    // begin". A line that opens with "}" becomes "end" in the same way.
                    if (line.StartsWith(BeginCommandController))
                    {
                        var beginIndex = arrLinesText[i].IndexOf(BeginCommandController, StringComparison.Ordinal);
                        arrLinesText[i] = arrLinesText[i].Remove(beginIndex, BeginCommandController.Length).Insert(beginIndex, BeginCommandMap4Connect);
                    }
                    if (line.StartsWith(EndCommandController))
                    {
                        var endIndex = arrLinesText[i].IndexOf(EndCommandController, StringComparison.Ordinal);
                        arrLinesText[i] = arrLinesText[i].Remove(endIndex, EndCommandController.Length).Insert(endIndex, EndCommandMap4Connect);
                    }
                }
            }
            // Continuing the earlier example, "{\n    x;\n  }" reads back as
            // "%beginRuleContent;\nbegin\n    x;\n  end\n%endRuleContent;". The first line's
            // original indent was removed by the Trim on the way in.
            resultRuleText = string.Join("\n", arrLinesText);
            resultRuleText = BeginRule + "\n" + resultRuleText;
            resultRuleText = resultRuleText + "\n" + EndRule;

            return resultRuleText;
        }

        /// <summary>
        /// 
        /// </summary>
        private void RegisterFolding()
        {
            // A new strategy is created for each instance, and the manager is installed only if
            // none exists yet. The first update runs before any text has been set through
            // RuleContent, which is why the constructor's timer keeps refreshing afterwards.
            _foldingStrategy = new BraceFoldingStrategy();
            if (_foldingStrategy != null)
            {
                if (_foldingManager == null)
                {
                    _foldingManager = FoldingManager.Install(avaRuleCodeEditor.TextArea);
                }
                UpdateFoldings();
            }
            else
            {
                if (_foldingManager != null)
                {
                    FoldingManager.Uninstall(_foldingManager);
                    _foldingManager = null;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void UpdateFoldings()
        {
            if (_foldingStrategy != null)
            {
                // Uses the manager installed in RegisterFolding and the editor's current document,
                // so each timer tick reflects the text as it stands at that moment.
                _foldingStrategy.UpdateFoldings(_foldingManager, avaRuleCodeEditor.Document);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private static void RegisterHighLight()
        {
            // Static because it touches only the assembly resource and the global
            // HighlightingManager. It runs on each construction and registers the definition under
            // the same name and extension each time.
            IHighlightingDefinition customHighlighting;
            // The name must match the embedded .xshd resource exactly. A mismatch returns null and
            // leads to the exception below, which makes the control's constructor fail.
            using (var s = typeof(UCRuleCodeEditor).Assembly.GetManifestResourceStream("ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.CustomHighlighting.xshd"))
            {
                if (s == null)
                {
                    throw new InvalidOperationException("Could not find embedded resource");
                }
                using (XmlReader reader = new XmlTextReader(s))
                {
                    // HighlightingLoader parses the XSHD markup into a definition, resolving
                    // references to other definitions through HighlightingManager.Instance.
                    customHighlighting = HighlightingLoader.Load(reader, HighlightingManager.Instance);
                }
            }
            HighlightingManager.Instance.RegisterHighlighting("Map4Connect", new[] { ".cool" }, customHighlighting);
        }

        /// <summary>
        /// 
        /// </summary>
        private void RegisterIdentation()
        {
            // Replaces the text area's indentation strategy, which AvalonEdit consults when a new
            // line is started. The new strategy is built from the editor's Options.
            avaRuleCodeEditor.TextArea.IndentationStrategy = new CSharpIndentationStrategy(avaRuleCodeEditor.Options);
        }

        /// <summary>
        /// These characters may be typed while the completion window is open without committing the
        /// selected entry. TextEntering also allows letters and digits, so '(' keeps filtering
        /// while '.' or ';' inserts the selection first.
        /// </summary>
        private readonly char[] AllowedChars = new[] { '/', '_', '(', ')', ',', ' ' };

        private bool isAllowedChar(char c)
        {
            return AllowedChars.Contains(c);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="specificLetterCompletionWindow"></param>
        /// <returns></returns>
        private CompletionWindow GetCompletionWindow(string specificLetterCompletionWindow)
        {
            // Upper-casing makes "n." and "N." open the same list. The upper-cased letter is also
            // what ElementCompletionData receives.
            var letter = specificLetterCompletionWindow.ToUpper();

            // A new window is created and stored on every call, so an empty window is still
            // returned when the chosen source has nothing to offer.
            _completionWindow = new CompletionWindow(avaRuleCodeEditor.TextArea)
            {
                SizeToContent = SizeToContent.WidthAndHeight
            };

            var data = _completionWindow.CompletionList.CompletionData;
            data.Clear();

            switch (letter)
            {
                case "N":
                    {
                        if (RuleTargetLayoutXPathsList.IsNullOrEmpty())
                        {
                            return _completionWindow;
                        }

                        // Sort orders the caller's own list in place. The list read back through
                        // the property, or through the host, is therefore sorted afterwards as
                        // well.
                        RuleTargetLayoutXPathsList.Sort();
                        foreach (var item in RuleTargetLayoutXPathsList)
                        {
                            data.Add(new OperatorInitializerCompletionData(item));
                        }
                    }
                    break;

                case "T":
                    {
                        if (RuleTargetLayoutXPathsList.IsNullOrEmpty())
                        {
                            return _completionWindow;
                        }

                        RuleTargetLayoutXPathsList.Sort();
                        foreach (var item in RuleTargetLayoutXPathsList)
                        {
                            data.Add(new ElementCompletionData(letter, item));
                        }
                    }
                    break;

                case "I":
                    {
                        if (RuleInputLayoutXPathsList.IsNullOrEmpty())
                        {
                            return _completionWindow;
                        }

                        RuleInputLayoutXPathsList.Sort();
                        foreach (var item in RuleInputLayoutXPathsList)
                        {
                            data.Add(new ElementCompletionData(letter, item));
                        }
                    }
                    break;

                case "F":
                    {
                        if (FunctionsList.IsNullOrEmpty())
                        {
                            return _completionWindow;
                        }

                        // Unlike the XPath lists, functions are sorted by Name into a new list,
                        // and that new list replaces the property value.
                        FunctionsList = FunctionsList.OrderBy(i => i.Name).ToList();
                        foreach (var item in FunctionsList)
                        {
                            data.Add(new FunctionCompletionData(item));
                        }
                    }
                    break;

                case "S":
                    {
                        var snippetInfo = new SnippetInfo();
                        // Adds one entry per SnippetEnum value, each described by
                        // SnippetInfo.GetSnippetInfo.
                        foreach (SnippetEnum item in Enum.GetValues(typeof(SnippetEnum)))
                        {
                            data.Add(new SnippetCompletionData(snippetInfo.GetSnippetInfo(item)));
                        }
                    }
                    break;

                case "#":
                    {
                        // Variables are read from RuleContent, the stored form with the markers,
                        // and only lines up to the caret line are scanned; see GetLocalVariables.
                        var varList = GetLocalVariables(RuleContent);
                        if (varList.IsNullOrEmpty())
                        {
                            return _completionWindow;
                        }

                        varList.Sort();
                        foreach (var item in varList)
                        {
                            data.Add(new ElementCompletionData(letter, item));
                        }
                    }
                    break;

                default:
                    // Any other letter gets an empty window. This includes "$", which TextEntered
                    // lets through.
                    return _completionWindow;
            }

            return _completionWindow;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public string TrimSpecific(string line)
        {
            // Null or whitespace lines come back as an empty string, so callers can test the
            // result with IsNullOrWhiteSpace.
            if (line.IsNullOrWhiteSpace())
            {
                return string.Empty;
            }

            // Only lines that hold a brace are trimmed. All other lines are returned unchanged,
            // including any trailing "\r".
            if (line.Contains(BeginCommandController) || line.Contains(EndCommandController))
            {
                line = line.Trim();
                line = line.TrimStart('\r', '\n');
            }

            return line;
        }

        /// <summary>
        /// 
        /// </summary>
        public void ClearMessageError()
        {
            // Collapses the output expander and empties its text. ShowMessageError calls this
            // before writing a new message.
            expOutput.IsExpanded = false;
            txtOutput.Text = string.Empty;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="lineNumber"></param>
        /// <param name="message"></param>
        public void ShowMessageError(int lineNumber, string message)
        {
            ClearMessageError();
            expOutput.IsExpanded = true;
            txtOutput.Text = String.Format("\r\nErro na linha: {0}, mensagem: {1}.", lineNumber, message);

            // GetOffset takes a 1-based line and column, so the caret moves to the start of the
            // reported line. lineNumber is read as a line of the editor's document, not of the
            // marker-wrapped RuleContent.
            var offset = avaRuleCodeEditor.Document.GetOffset(lineNumber, 1);
            avaRuleCodeEditor.CaretOffset = offset;
        }

        /// <summary>
        /// Obtém as declarações das variáveis locais da regra.
        /// </summary>
        /// <param name="ruleContent"></param>
        /// <returns></returns>
        private List<String> GetLocalVariables(string ruleContent)
        {
            //Pega a linha atual do cursor.
            var lineAtual = avaRuleCodeEditor.TextArea.Caret.Line;

            // Returns an empty list for empty content. Otherwise it returns names in the order
            // first seen, with no duplicates.
            var localVariables = new List<String>();
            if (!String.IsNullOrEmpty(ruleContent))
            {
                //Obtém o número da linha.
                var lineNumber = 1;

                //Obtém o número de cada linha do texto do editor.
                using (var reader = new StringReader(ruleContent))
                {
                    while (true)
                    {
                        //  Lê a cada linha.
                        var currentLine = reader.ReadLine();
                        if (currentLine == null)
                        {
                            break;
                        }

                        //Obtém a linha do label do editor.
                        if (lineNumber <= lineAtual)
                        {
                            try
                            {
                                currentLine = currentLine.TrimStart();
                                if (!String.IsNullOrEmpty(currentLine))
                                {
                                    // Only lines whose trimmed text starts with "#." count as
                                    // declarations; LoadVariableName extracts the name from them.
                                    if (currentLine.StartsWith("#."))
                                    {
                                        LoadVariableName(currentLine, localVariables);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }

                        // Desvia para a próxima linha.
                        lineNumber++;
                    }
                }

            }
            return localVariables;
        }

        /// <summary>
        /// Carrega a variável da linha.
        /// </summary>
        /// <param name="currentLine"></param>
        /// <param name="localVariables"></param>
        private void LoadVariableName(string currentLine, ICollection<String> localVariables)
        {
            // A line that is just "#." holds no name and is skipped.
            if (currentLine.Length > 2)
            {
                currentLine = currentLine.Remove(0, 2);
                // The name ends at the first space, so "#.total = 0;" gives "total". With no
                // space, a trailing ';' is dropped, so "#.count;" gives "count". "#.x", which has
                // neither, gives no name.
                var endIndexVarName = currentLine.IndexOf(" ", StringComparison.Ordinal);
                var varName = string.Empty;

                if (endIndexVarName > -1)
                {
                    varName = currentLine.Substring(0, endIndexVarName);
                }
                else if (currentLine.EndsWith(";"))
                {
                    varName = currentLine.Remove(currentLine.Length - 1);
                }

                // Only the first declaration is kept, so a name declared twice appears once in the
                // list.
                if (!String.IsNullOrEmpty(varName) && !localVariables.Contains(varName))
                {
                    localVariables.Add(varName);
                }
            }
        }

        #endregion PrivateMethods

        #region Events Methods

        /// <summary>
        /// 
        /// </summary>
        private void avaRuleCodeEditor_TextArea_TextEntered(object sender, TextCompositionEventArgs e)
        {
            // Completion opens only on a typed dot. TextEntered fires after the dot is already in
            // the document.
            if (e.Text == ".")
            {
                var textArea = sender as TextArea;
                if (textArea != null)
                {
                    // open code completion after the user has pressed dot:
                    var currentLocation = textArea.Document.GetOffset(textArea.Caret.Position.Location.Line, textArea.Caret.Position.Location.Column);
                    // The caret sits just after the dot, so the offset minus 2 is the character
                    // before it. For example, with "I" at offset 4 and the dot at 5, the caret is
                    // at 6, and 6 - 2 = 4. The clamp to 0 covers a dot typed at the start of the
                    // document.
                    var lastLocation = currentLocation - 2 < 0 ? 0 : currentLocation - 2;
                    var specificLetter = textArea.Document.GetText(lastLocation, 1);

                    // A space or line break before the dot opens nothing.
                    if (specificLetter.IsNullOrWhiteSpace())
                    {
                        return;
                    }

                    //Verifica se o caractere digitado é uma das letras específcas.
                    if (specificLetter.ToUpper().NotIn("N", "T", "I", "F", "S", "#", "$"))
                    {
                        return;
                    }

                    // The window is built and stored before Show is called, so TextEntering sees
                    // it while it is open.
                    _completionWindow = GetCompletionWindow(specificLetter);
                }

                _completionWindow.Show();

                // Clearing the field on close stops TextEntering from committing into a window
                // that no longer exists.
                _completionWindow.Closed += delegate { _completionWindow = null; };
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void avaRuleCodeEditor_TextArea_TextEntering(object sender, TextCompositionEventArgs e)
        {
            // _completionWindow is null when no window is open, so ordinary typing passes straight
            // through.
            if (e.Text.Length > 0 && _completionWindow != null)
            {
                if (!isAllowedChar(e.Text[0]) && !Char.IsLetterOrDigit(e.Text[0]))
                {
                    // Whenever a non-letter is typed while the completion window is open,
                    // insert the currently selected element.
                    _completionWindow.CompletionList.RequestInsertion(e);
                }
            }
            // Do not set e.Handled=true.
            // We still want to insert the character that was typed.
        }

        #endregion Events Methods
    }
}
