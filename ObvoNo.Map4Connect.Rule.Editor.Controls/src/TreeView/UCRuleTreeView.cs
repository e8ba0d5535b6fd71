/*
 * Hosts a WPF tree editor for one rule. A single root RuleObject is the only entry of the tree's
 * ItemsSource, and every node below it lives in observable collections, so edits show up in the
 * tree through binding. Loading goes through RuleItens, which parses a flat, marker-delimited list
 * of RuleItemVO into nested assignment groups and conditional blocks; RuleContent turns the root
 * back into text through RuleObject.ToString. The context menu handlers act on
 * trvRule.SelectedItem, which is why the right-click handler selects the node under the cursor
 * first. Each node added gets a Parent reference to the collection that holds it, and the remove
 * handlers use that reference to detach it.
 */
namespace ObvoNo.Map4Connect.Rule.Editor.Controls.TreeView
{
    #region References

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;

    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
    using ObvoNo.Map4Connect.Rule.Editor.Controls.TreeView.Rule;
    using ObvoNo.Map4Connect.Rule.Editor.Controls.TreeView.Rule.Enums;

    using Extensions = Z.ExtensionMethods.Object.Extensions;

    #endregion


    /// <summary>
    /// Lógica de interação para UCRuleTreeView.xaml
    /// </summary>
    public partial class UCRuleTreeView
    {
        #region Fields

        /// <summary>
        /// The root's item list, the same collection assigned to _ruleObject.RuleItems. Handlers
        /// that add to it put new blocks at the root, whatever node is selected.
        /// </summary>
        private ObservableCollection<IRuleItem> _ruleItems;

        /// <summary>
        /// Bound as trvRule.ItemsSource. It holds only the root RuleObject, which gives the tree
        /// its single top node.
        /// </summary>
        private ObservableCollection<RuleObject> _listRuleObjects;

        /// <summary>
        /// Per-name pool of RuleVariable instances filled by GetCachedVariableInstance, so equal
        /// variable names resolve to one shared object.
        /// </summary>
        private ObservableCollection<RuleVariable> _variablesInstancesCache;

        /// <summary>
        /// Root of the edited rule. RuleName, RuleContent and RuleItens all read or write through
        /// it.
        /// </summary>
        private RuleObject _ruleObject;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Write-only loader. A null value is ignored and leaves the current tree as it is.
        /// </summary>
        public IEnumerable<RuleItemVO> RuleItens
        {
            set
            {
                if (value != null)
                {
                    // index is passed by reference so the recursive conversion can advance through
                    // nested blocks and report how far it read.
                    var index = 0;
                    // Replaces the root's item collection; _ruleItems keeps pointing at the
                    // root's items after a load.
                    _ruleItems = ConvertRuleItems(value.ToList(), ref index);
                    _ruleObject.RuleItems = _ruleItems;
                }
            }
        }

        public string RuleName
        {
            get
            {
                return this._ruleObject.Name;
            }

            set
            {
                _ruleObject.Name = value;
            }
        }

        /// <summary>
        /// Text of the whole rule as produced by RuleObject.ToString. Because the tree edits the
        /// same collections the root holds, it reflects every edit made in the editor.
        /// </summary>
        public string RuleContent
        {
            get
            {
                return this._ruleObject.ToString();
            }
        }

        public IList<RuleFunctionVO> FunctionsList { get; set; }

        public List<string> RuleInputLayoutXPathsList { get; set; }

        public List<string> RuleTargetLayoutXPathsList { get; set; }

        #endregion Properties

        #region Ctor

        /// <summary>
        /// Builds an empty root holding the shared _ruleItems list before binding, so the tree
        /// shows one empty rule node from the start.
        /// </summary>
        public UCRuleTreeView()
        {
            InitializeComponent();
            this._listRuleObjects = new ObservableCollection<RuleObject>();
            this._ruleItems = new ObservableCollection<IRuleItem>();
            this._variablesInstancesCache = new ObservableCollection<RuleVariable>();
            this._ruleObject = new RuleObject();
            this._ruleObject.Name = "";
            this._ruleObject.RuleItems = this._ruleItems;
            this._listRuleObjects.Add(this._ruleObject);
            this.trvRule.ItemsSource = this._listRuleObjects;
        }

        #endregion Ctor

        #region Methods

        /// <summary>
        /// Walks up the visual tree from startObject and returns the first element assignable to
        /// type, startObject itself included. It returns null when it passes the top of the tree or
        /// when startObject is null.
        /// </summary>
        private static DependencyObject GetDependencyObjectFromVisualTree(DependencyObject startObject, Type type)
        {
            DependencyObject parent = startObject;
            while (parent != null)
            {
                if (type.IsInstanceOfType(parent))
                    break;
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent;
        }

        /// <summary>
        /// Recursive descent over the flat list. Starting at index, it builds the items of one
        /// block level and returns when it reaches the end or an EndIfElseBlock, leaving index on
        /// that marker so the caller's own increment skips it. Consecutive variable or target
        /// assignments are grouped into one RuleExpressionWrapper, and a run of If, ElseIf and Else
        /// blocks is grouped into one RuleConditionalStatementsWrapper. ReceiveFromInput, and kinds
        /// with no case here, produce nothing and are just stepped over.
        /// </summary>
        private ObservableCollection<IRuleItem> ConvertRuleItems(List<RuleItemVO> ruleItemsVO, ref int index)
        {
            var result = new ObservableCollection<IRuleItem>();
            var rule = new RuleItemKindEnumConverter();
            // first makes the next assignment start a new expression wrapper, and every
            // conditional item sets it again. firstStatement does the same for conditional
            // wrappers and is set again by every assignment. Together they make the two kinds of
            // wrapper alternate whenever the input switches between assignments and blocks.
            var first = true;
            var firstStatement = true;

            // An EndIfElseBlock at the top level also stops the loop, so no item after it is
            // converted.
            while (index < ruleItemsVO.Count
                && ruleItemsVO[index].RuleItemKind != RuleItemKindEnum.EndIfElseBlock)
            {
                var ruleItemVO = ruleItemsVO[index];
                switch (ruleItemVO.RuleItemKind)
                {
                    case RuleItemKindEnum.GlobalVariable:
                    case RuleItemKindEnum.LocalVariable:
                    case RuleItemKindEnum.TargetElement:
                        {
                            firstStatement = true;
                            RuleExpressionWrapper wrapper;
                            if (first)
                            {
                                wrapper = new RuleExpressionWrapper();
                                wrapper.Parent = result;
                                result.Add(wrapper);
                                first = false;
                            }
                            else
                            {
                                // Reached only after an assignment in the current run, so the last
                                // expression wrapper in result is the one to extend. The null
                                // branch creates a wrapper if none is found.
                                wrapper = result.LastOrDefault(i => i is RuleExpressionWrapper) as RuleExpressionWrapper;
                                if (wrapper == null)
                                {
                                    wrapper = new RuleExpressionWrapper();
                                    wrapper.Parent = result;
                                    result.Add(wrapper);
                                    first = false;
                                }
                            }

                            var expression = new RuleExpression();
                            // Every new node gets Parent set to the collection it joins. The
                            // remove handlers depend on this link.
                            expression.Parent = wrapper.Expressions;
                            wrapper.Expressions.Add(expression);
                            // The item itself becomes the assigned name, and its first child
                            // element, when present, becomes the assigned value. Further child
                            // elements are not read.
                            expression.Name = this.ConvertRuleExpressionItem(ruleItemVO);
                            var firstOrDefault = ruleItemVO.ChildElements.FirstOrDefault();
                            if (firstOrDefault != null)
                                expression.Value = this.ConvertRuleExpressionItem(firstOrDefault);
                        }

                        break;
                    case RuleItemKindEnum.IfBlockBegin:
                    case RuleItemKindEnum.ElseIfBlockBegin:
                    case RuleItemKindEnum.ElseBlockBegin:
                        {
                            first = true;
                            RuleConditionalStatementsWrapper wrapper;
                            // A new wrapper is started only by an If that opens the level or
                            // follows an assignment. ElseIf and Else, and an If that directly
                            // follows another block's end, are appended to the last conditional
                            // wrapper in result.
                            if (firstStatement && ruleItemVO.RuleItemKind.Equals(RuleItemKindEnum.IfBlockBegin))
                            {
                                wrapper = new RuleConditionalStatementsWrapper();
                                wrapper.Parent = result;
                                result.Add(wrapper);
                                firstStatement = false;
                            }
                            else
                            {
                                wrapper = result.LastOrDefault(i => i is RuleConditionalStatementsWrapper) as RuleConditionalStatementsWrapper;
                                if (wrapper == null)
                                {
                                    wrapper = new RuleConditionalStatementsWrapper();
                                    wrapper.Parent = result;
                                    result.Add(wrapper);
                                    firstStatement = false;
                                }
                            }

                            var conditionalStatement = new RuleConditionalStatement();
                            conditionalStatement.Parent = wrapper.ConditionalStatements;
                            wrapper.ConditionalStatements.Add(conditionalStatement);
                            // The converter maps the begin-marker kind to the statement's If,
                            // ElseIf or Else type.
                            conditionalStatement.Type = rule.ConvertToRuleConditionalStatementType(ruleItemVO.RuleItemKind);
                            // Else carries no conditions, so its Conditions stays unset. If and
                            // ElseIf convert their child elements as condition groups.
                            if (!ruleItemVO.RuleItemKind.Equals(RuleItemKindEnum.ElseBlockBegin))
                            {
                                conditionalStatement.Conditions = this.ConvertRuleConditions(ruleItemVO.ChildElements);
                            }

                            // Steps past the begin marker so the recursive call starts at the
                            // block's first child. The call returns with index on the block's
                            // EndIfElseBlock, which the increment at the end of this loop skips.
                            // Example: for [LocalVariable, IfBlockBegin, TargetElement,
                            // EndIfElseBlock, ElseBlockBegin, GlobalVariable, EndIfElseBlock], the
                            // If at 1 recurses from 2 and returns at 3, and the loop moves to 4.
                            // The Else joins the same wrapper and recurses from 5, giving one
                            // expression wrapper plus one conditional wrapper holding If and Else.
                            index++;
                            conditionalStatement.ChildItems = this.ConvertRuleItems(ruleItemsVO, ref index);
                        }

                        break;
                    case RuleItemKindEnum.ReceiveFromInput:
                        break;
                }

                index++;
            }

            return result;
        }

        /// <summary>
        /// Reads conditions in groups of four: left operand, compare kind, right operand, and the
        /// logical operator joining the condition to the next one. The last group may have three
        /// items, and then its OperatorType is None. For 7 items, the group at 0 takes its operator
        /// from item 3 and the group at 4 gets None. An empty list gives an empty collection. A
        /// count that leaves one or two items in the last group makes the indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private ObservableCollection<RuleCondition> ConvertRuleConditions(List<RuleItemVO> ruleItemsVO)
        {
            var result = new ObservableCollection<RuleCondition>();
            var rule = new RuleItemKindEnumConverter();

            for (var i = 0; i < ruleItemsVO.Count; i += 4)
            {
                var condition1 = ruleItemsVO[i];
                var conditionType = ruleItemsVO[i + 1];
                var condition2 = ruleItemsVO[i + 2];

                var condition = new RuleCondition();
                condition.Parent = result;
                result.Add(condition);
                // Operands keep only the trimmed FullName text, not a typed rule item.
                condition.Condition1 = condition1.FullName.Trim();
                condition.CompareType = rule.ConvertToRuleConditionCompareType(conditionType.RuleItemKind);
                condition.Condition2 = condition2.FullName.Trim();
                if (i + 3 < ruleItemsVO.Count)
                {
                    var conditionOpType = ruleItemsVO[i + 3];
                    condition.OperatorType = rule.ConvertToRuleConditionsOpratorType(conditionOpType.RuleItemKind);
                }
                else
                {
                    condition.OperatorType = RuleConditionsOpratorType.None;
                }
            }

            return result;
        }

        /// <summary>
        /// Target elements get a new RuleVariable on every call. Any other kind looks the name up
        /// in the cache and adds a new entry on a miss, so two calls with the same name return the
        /// same instance.
        /// </summary>
        private RuleVariable GetCachedVariableInstance(RuleItemVO ruleItemVO)
        {
            RuleVariable cachedVariable;
            if (ruleItemVO.RuleItemKind.Equals(RuleItemKindEnum.TargetElement))
            {
                cachedVariable =
                    new RuleVariable()
                        { Name = ruleItemVO.Name };
            }
            else
            {
                cachedVariable = _variablesInstancesCache.FirstOrDefault(v => v.Name == ruleItemVO.Name);
                if (cachedVariable == null)
                {
                    cachedVariable = new RuleVariable();
                    cachedVariable.Name = ruleItemVO.Name;
                    _variablesInstancesCache.Add(cachedVariable);
                }
            }

            return cachedVariable;
        }

        /// <summary>
        /// Maps one value item to its tree node. Function recurses into its parameters, so nested
        /// calls convert to any depth. Kinds not listed return null, and callers in this class
        /// store that null as it is.
        /// </summary>
        private IRuleItem ConvertRuleExpressionItem(RuleItemVO ruleItemVO)
        {
            switch (ruleItemVO.RuleItemKind)
            {
                case RuleItemKindEnum.Const:
                    // Constants keep FullName, while the other kinds keep Name.
                    return new RuleElementInicializer { Value = ruleItemVO.FullName };
                case RuleItemKindEnum.Function:
                    var function = new RuleFunction();
                    function.Name = ruleItemVO.Name;
                    // Parameters are converted in order and appended to the function's own list.
                    ruleItemVO.Parameters.ForEach(p => function.Parameters.Add(ConvertRuleExpressionItem(p)));
                    return function;
                case RuleItemKindEnum.LocalVariable:
                    return new RuleLocalVariable { Name = ruleItemVO.Name };
                case RuleItemKindEnum.GlobalVariable:
                    return new RuleGlobalVariable { Name = ruleItemVO.Name };
                case RuleItemKindEnum.ReceiveFromInput:
                    return new RuleInputElement { XPath = ruleItemVO.Name };
                case RuleItemKindEnum.Numeric:
                    return new RuleNumericValue { Value = ruleItemVO.Name };
                case RuleItemKindEnum.String:
                    // Every single quote is removed, not only the enclosing pair: 'abc' becomes
                    // abc, and a quote inside the text is dropped as well.
                    return new RuleStringValue { Value = ruleItemVO.Name.Replace("'", String.Empty) };
                case RuleItemKindEnum.TargetElement:
                    return new RuleTargetElement { XPath = ruleItemVO.Name };
                default:
                    return null;
            }
        }
        
        #endregion Methods


        #region Eventos

        /// <summary>
        /// Right-clicking does not select a TreeViewItem by itself. Selecting the item under the
        /// cursor here makes the context menu handlers, which all read trvRule.SelectedItem, act on
        /// that node.
        /// </summary>
        private void trvRule_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var treeViewItem = 
                GetDependencyObjectFromVisualTree(e.OriginalSource as DependencyObject, typeof (TreeViewItem)) as TreeViewItem;
            // Clicks outside any item, or on an item with no header, leave the selection
            // unchanged.
            if (Extensions.IsNull(treeViewItem) || Extensions.IsNull(treeViewItem.Header))
            {
                return;
            }

            treeViewItem.IsSelected = true;
        }

        /// <summary>
        /// Adds an empty assignment group to the root. The selection must be the root RuleObject;
        /// with anything else the cast yields null and the next line throws NullReferenceException.
        /// </summary>
        private void mniAddAction_Click(object sender, RoutedEventArgs e)
        {
            var ruleExpressionWrapper = new RuleExpressionWrapper();
            var ruleObject = trvRule.SelectedItem as RuleObject;
            ruleExpressionWrapper.Parent = ruleObject.RuleItems;
            ruleObject.RuleItems.Add(ruleExpressionWrapper);
        }

        /// <summary>
        /// Builds a complete If block, with one placeholder condition 0 equals 0 and an empty child
        /// list, so the new block has no null collections. It then appends the block to the
        /// selected root.
        /// </summary>
        private void mniAddIf_Click(object sender, RoutedEventArgs e)
        {
            var conditionalStatementsWrapper = new RuleConditionalStatementsWrapper();
            // The parent is set to _ruleItems, which is the root's item list the wrapper is
            // added to, so removal through Parent works.
            conditionalStatementsWrapper.Parent = this._ruleItems;
            conditionalStatementsWrapper.ConditionalStatements = new ObservableCollection<RuleConditionalStatement>();

            var condicionalStatement = new RuleConditionalStatement();
            condicionalStatement.Parent = conditionalStatementsWrapper.ConditionalStatements;
            condicionalStatement.Type = RuleConditionalStatementType.If;
            condicionalStatement.Conditions = new ObservableCollection<RuleCondition>();

            var condition = 
                new RuleCondition()
                    {
                        Parent = condicionalStatement.Conditions,
                        CompareType = RuleConditionCompareType.Equals,
                        Condition1 = "0",
                        Condition2 = "0",
                        OperatorType = RuleConditionsOpratorType.None
                    };
            condicionalStatement.Conditions.Add(condition);
            condicionalStatement.ChildItems = new ObservableCollection<IRuleItem>();
            conditionalStatementsWrapper.ConditionalStatements.Add(condicionalStatement);

            (trvRule.SelectedItem as RuleObject).RuleItems.Add(conditionalStatementsWrapper);
        }

        /// <summary>
        /// Same shape as the If block, plus an Else statement appended after the If. The Else gets
        /// null Conditions, which is why mniAddConditions checks the statement type.
        /// </summary>
        private void MniAddIfElse_OnClick(object sender, RoutedEventArgs e)
        {
            var conditionalStatementsWrapper = new RuleConditionalStatementsWrapper();
            conditionalStatementsWrapper.Parent = this._ruleItems;
            conditionalStatementsWrapper.ConditionalStatements = new ObservableCollection<RuleConditionalStatement>();

            var ifStatement = new RuleConditionalStatement();
            ifStatement.Parent = conditionalStatementsWrapper.ConditionalStatements;
            ifStatement.Type = RuleConditionalStatementType.If;
            ifStatement.Conditions = new ObservableCollection<RuleCondition>();
            ifStatement.Conditions.Add(
                      new RuleCondition()
                      {
                          Parent = ifStatement.Conditions,
                          CompareType = RuleConditionCompareType.Equals,
                          Condition1 = "0",
                          Condition2 = "0",
                          OperatorType = RuleConditionsOpratorType.None
                      });
            ifStatement.ChildItems = new ObservableCollection<IRuleItem>();
            conditionalStatementsWrapper.ConditionalStatements.Add(ifStatement);

            var elseStatement = new RuleConditionalStatement();
            elseStatement.Parent = conditionalStatementsWrapper.ConditionalStatements;
            elseStatement.Type = RuleConditionalStatementType.Else;
            elseStatement.Conditions = null;
            elseStatement.ChildItems = new ObservableCollection<IRuleItem>();
            conditionalStatementsWrapper.ConditionalStatements.Add(elseStatement);
            

            (trvRule.SelectedItem as RuleObject).RuleItems.Add(conditionalStatementsWrapper);
        }
        /// <summary>
        /// Like MniAddIfElse_OnClick, but the second statement is an ElseIf with its own
        /// placeholder condition, so the block has no Else.
        /// </summary>
        private void MniAddIfElseIf_OnClick(object sender, RoutedEventArgs e)
        {
            var conditionalStatementsWrapper = new RuleConditionalStatementsWrapper();
            conditionalStatementsWrapper.Parent = this._ruleItems;
            conditionalStatementsWrapper.ConditionalStatements = new ObservableCollection<RuleConditionalStatement>();

            var ifStatement = new RuleConditionalStatement();
            ifStatement.Parent = conditionalStatementsWrapper.ConditionalStatements;
            ifStatement.Type = RuleConditionalStatementType.If;
            ifStatement.Conditions = new ObservableCollection<RuleCondition>();
            ifStatement.Conditions.Add(
                      new RuleCondition()
                      {
                          Parent = ifStatement.Conditions,
                          CompareType = RuleConditionCompareType.Equals,
                          Condition1 = "0",
                          Condition2 = "0",
                          OperatorType = RuleConditionsOpratorType.None
                      });
            ifStatement.ChildItems = new ObservableCollection<IRuleItem>();
            conditionalStatementsWrapper.ConditionalStatements.Add(ifStatement);

            var elseIfStatement = new RuleConditionalStatement();
            elseIfStatement.Parent = conditionalStatementsWrapper.ConditionalStatements;
            elseIfStatement.Type = RuleConditionalStatementType.ElseIf;
            elseIfStatement.Conditions = new ObservableCollection<RuleCondition>();
            elseIfStatement.Conditions.Add(
                      new RuleCondition()
                      {
                          Parent = elseIfStatement.Conditions,
                          CompareType = RuleConditionCompareType.Equals,
                          Condition1 = "0",
                          Condition2 = "0",
                          OperatorType = RuleConditionsOpratorType.None
                      });
            elseIfStatement.ChildItems = new ObservableCollection<IRuleItem>();
            conditionalStatementsWrapper.ConditionalStatements.Add(elseIfStatement);

            (trvRule.SelectedItem as RuleObject).RuleItems.Add(conditionalStatementsWrapper);
        }

        /// <summary>
        /// Adds a block holding only an ElseIf directly to the root list, whatever node is
        /// selected.
        /// </summary>
        private void MniAddElseIf_OnClick(object sender, RoutedEventArgs e)
        {
            var elseIfWrapper =
                new RuleConditionalStatementsWrapper()
                    {
                        Parent = this._ruleItems,
                        ConditionalStatements = new ObservableCollection<RuleConditionalStatement>
                          {
                              new RuleConditionalStatement()
                              {
                                  Type = RuleConditionalStatementType.ElseIf,
                                  Conditions = new ObservableCollection<RuleCondition>
                                      {
                                          new RuleCondition()
                                              {
                                                  CompareType = RuleConditionCompareType.Equals,
                                                  Condition1 = "0",
                                                  Condition2 = "0",
                                                  OperatorType = RuleConditionsOpratorType.None
                                              }
                                      },
                                  ChildItems = new ObservableCollection<IRuleItem>()
                              }
                          }
                    };
            // An object initializer cannot refer to the collection it is building, so the Parent
            // links of the statement and of its condition are set after construction.
            var elseIfStatement = elseIfWrapper.ConditionalStatements[0];
            elseIfStatement.Parent = elseIfWrapper.ConditionalStatements;
            elseIfStatement.Conditions[0].Parent = elseIfStatement.Conditions;
            this._ruleItems.Add(elseIfWrapper);
        }

        /// <summary>
        /// Adds a block holding only an Else statement, with null Conditions, to the root list
        /// regardless of selection.
        /// </summary>
        private void MniAddElse_OnClick(object sender, RoutedEventArgs e)
        {
            var elseWrapper =
                new RuleConditionalStatementsWrapper()
                {
                    Parent = this._ruleItems,
                    ConditionalStatements = new ObservableCollection<RuleConditionalStatement>
                          {
                              new RuleConditionalStatement()
                              {
                                  Type = RuleConditionalStatementType.Else,
                                  Conditions = null,
                                  ChildItems = new ObservableCollection<IRuleItem>()
                              }
                          }
                };
            // The Parent link is set after construction for the same reason as in
            // MniAddElseIf_OnClick.
            elseWrapper.ConditionalStatements[0].Parent = elseWrapper.ConditionalStatements;
            this._ruleItems.Add(elseWrapper);
        }

        /// <summary>
        /// Adds the new expression to the selected wrapper. Its Parent points to that wrapper's
        /// list.
        /// </summary>
        private void mniAddLocalVar_Click(object sender, RoutedEventArgs e)
        {
            // The selection must be a RuleExpressionWrapper; otherwise wrapper is null and the
            // first access to Expressions throws NullReferenceException.
            var wrapper = trvRule.SelectedItem as RuleExpressionWrapper;
            var expression = new RuleExpression();
            expression.Parent = wrapper.Expressions;
            var localVariable = new RuleLocalVariable();
            localVariable.Name = "VariavelLocal";
            expression.Name = localVariable;
            expression.Value = new RuleStringValue { Value = "0" };
            wrapper.Expressions.Add(expression);
        }

        /// <summary>
        /// Same steps as mniAddLocalVar_Click, but the assigned name is a global variable.
        /// </summary>
        private void mniAddGlobalVar_Click(object sender, RoutedEventArgs e)
        {
            var wrapper = trvRule.SelectedItem as RuleExpressionWrapper;
            var expression = new RuleExpression();
            expression.Parent = wrapper.Expressions;
            var globalVariable = new RuleGlobalVariable();
            globalVariable.Name = "VariavelGlobal";
            expression.Name = globalVariable;
            expression.Value = new RuleStringValue() { Value = "0" };
            wrapper.Expressions.Add(expression);
        }

        /// <summary>
        /// Same steps again, with a target element whose XPath starts as a placeholder.
        /// </summary>
        private void mniAddTargetElement_Click(object sender, RoutedEventArgs e)
        {
            var wrapper = trvRule.SelectedItem as RuleExpressionWrapper;
            var expression = new RuleExpression();
            expression.Parent = wrapper.Expressions;
            var targetElement = new RuleTargetElement();
            targetElement.XPath = "Elemento";
            expression.Name = targetElement;
            expression.Value = new RuleStringValue() { Value = "0" };
            wrapper.Expressions.Add(expression);
        }

        /// <summary>
        /// Inserts the new If just before the last existing If. For [If, ElseIf, Else] the last If
        /// is at 0, so the list becomes [new If, If, ElseIf, Else].
        /// </summary>
        private void MniCondicionalAddIf_OnClick(object sender, RoutedEventArgs e)
        {
            var conditionalStatementsWrapper = trvRule.SelectedItem as RuleConditionalStatementsWrapper;
            var index = conditionalStatementsWrapper.ConditionalStatements.IndexOf(
                conditionalStatementsWrapper.ConditionalStatements.LastOrDefault(
                    x => x.Type == RuleConditionalStatementType.If));
            // With no If, LastOrDefault gives null and IndexOf returns -1. The clamp then puts the
            // new If first.
            index = index < 0 ? 0 : index;

            var ifStatement = new RuleConditionalStatement();
            ifStatement.Type = RuleConditionalStatementType.If;
            ifStatement.Conditions = new ObservableCollection<RuleCondition>();
            ifStatement.Conditions.Add(
                new RuleCondition()
                    {
                        Parent = ifStatement.Conditions,
                        CompareType = RuleConditionCompareType.Equals,
                        Condition1 = "0",
                        Condition2 = "0",
                        OperatorType = RuleConditionsOpratorType.None
                    });
            ifStatement.ChildItems = new ObservableCollection<IRuleItem>();
            
            conditionalStatementsWrapper.ConditionalStatements.Insert(index, ifStatement);
            // Parent is set after the insert; the removal handler needs it to find this list.
            ifStatement.Parent = conditionalStatementsWrapper.ConditionalStatements;
        }

        /// <summary>
        /// Acts only when the selected group has an If. The new ElseIf goes right before the last
        /// Else when one exists, otherwise right after the last If. So [If, ElseIf, Else] becomes
        /// [If, ElseIf, new, Else], and [If, ElseIf] becomes [If, new, ElseIf].
        /// </summary>
        private void MniCondicionalAddElseIf_OnClick(object sender, RoutedEventArgs e)
        {
            var conditionalStatementsWrapper = trvRule.SelectedItem as RuleConditionalStatementsWrapper;
            if (conditionalStatementsWrapper.ConditionalStatements.Any(x => x.Type == RuleConditionalStatementType.If))
            {
                var index = 0;
                index = conditionalStatementsWrapper.ConditionalStatements.IndexOf(
                    conditionalStatementsWrapper.ConditionalStatements.LastOrDefault(
                        x => x.Type == RuleConditionalStatementType.Else));

                // IndexOf(null) gives -1 when LastOrDefault finds no Else, and that selects the
                // position after the last If.
                if (index == -1)
                {
                    index =
                        conditionalStatementsWrapper.ConditionalStatements.IndexOf(
                            conditionalStatementsWrapper.ConditionalStatements.LastOrDefault(
                                x => x.Type == RuleConditionalStatementType.If));
                    index++;
                }
                // Clamps the position to the start of the list. For a one-statement list it moves
                // position 0 to 1, so the new ElseIf goes after that statement.
                index = index < 0 ? 0 : index;
                if (index == 0 && conditionalStatementsWrapper.ConditionalStatements.Count == 1)
                {
                    index++;
                }

                var elseIfStatement = new RuleConditionalStatement();
                elseIfStatement.Type = RuleConditionalStatementType.ElseIf;
                elseIfStatement.Conditions = new ObservableCollection<RuleCondition>();
                elseIfStatement.Conditions.Add(
                    new RuleCondition()
                    {
                        Parent = elseIfStatement.Conditions,
                        CompareType = RuleConditionCompareType.Equals,
                        Condition1 = "0",
                        Condition2 = "0",
                        OperatorType = RuleConditionsOpratorType.None
                    });

                elseIfStatement.ChildItems = new ObservableCollection<IRuleItem>();
                conditionalStatementsWrapper.ConditionalStatements.Insert(index, elseIfStatement);
                elseIfStatement.Parent = conditionalStatementsWrapper.ConditionalStatements;
            }
        }

        /// <summary>
        /// Allows at most one Else per group. The Else is appended at the end only when the group
        /// has none; a second request does nothing.
        /// </summary>
        private void MniCondicionalAddElse_OnClick(object sender, RoutedEventArgs e)
        {
            var conditionalStatementsWrapper = trvRule.SelectedItem as RuleConditionalStatementsWrapper;
            if (!conditionalStatementsWrapper.ConditionalStatements.AsQueryable().Any(i => i.Type == RuleConditionalStatementType.Else))
            {
                var elseStatement = new RuleConditionalStatement();
                elseStatement.Type = RuleConditionalStatementType.Else;
                elseStatement.Conditions = null;
                elseStatement.ChildItems = new ObservableCollection<IRuleItem>();
                conditionalStatementsWrapper.ConditionalStatements.Add(elseStatement);
                elseStatement.Parent = conditionalStatementsWrapper.ConditionalStatements;
            }
        }

        /// <summary>
        /// Adds an empty variable group to the selected statement's children, creating the child
        /// list first when it is null.
        /// </summary>
        private void MniCondicionalAction_OnClick(object sender, RoutedEventArgs e)
        {
            var conditionalStatement = trvRule.SelectedItem as RuleConditionalStatement;
            conditionalStatement.ChildItems = conditionalStatement.ChildItems ?? new ObservableCollection<IRuleItem>();
            var wrapper = new RuleVariableWrapper
                  {
                      Variables = new ObservableCollection<RuleVariable>()
                  };
            wrapper.Parent = conditionalStatement.ChildItems;
            conditionalStatement.ChildItems.Add(wrapper);
        }

        /// <summary>
        /// Nests a new conditional group, with one If and a placeholder condition, inside the
        /// selected statement's children. The selection must be a RuleConditionalStatement whose
        /// ChildItems is not null.
        /// </summary>
        private void MniCondicionalCondicao_OnClick(object sender, RoutedEventArgs e)
        {
            var conditionalStatement = trvRule.SelectedItem as RuleConditionalStatement;
            var conditionalStatementsWrapper = new RuleConditionalStatementsWrapper();
            conditionalStatementsWrapper.ConditionalStatements = new ObservableCollection<RuleConditionalStatement>();
            var ifStatement = new RuleConditionalStatement();
            ifStatement.Type = RuleConditionalStatementType.If;
            ifStatement.Conditions = new ObservableCollection<RuleCondition>();
            var condition = new RuleCondition();
            condition.Parent = ifStatement.Conditions;
            condition.CompareType = RuleConditionCompareType.Equals;
            condition.Condition1 = "0";
            condition.Condition2 = "0";
            condition.OperatorType = RuleConditionsOpratorType.None;
            ifStatement.Conditions.Add(condition);
            ifStatement.Parent = conditionalStatementsWrapper.ConditionalStatements;
            conditionalStatementsWrapper.ConditionalStatements.Add(ifStatement);
            conditionalStatement.ChildItems.Add(conditionalStatementsWrapper);
            conditionalStatementsWrapper.Parent = conditionalStatement.ChildItems;
        }

        /// <summary>
        /// Removes the selected assignment group from the Parent list recorded when it was
        /// inserted. A selection of another type leaves the variable null, and the call throws
        /// NullReferenceException.
        /// </summary>
        private void mniRemoveRuleVariableWrapper_Click(object sender, RoutedEventArgs e)
        {
            var ruleVariableWrapper = trvRule.SelectedItem as RuleExpressionWrapper;
            ruleVariableWrapper.Parent.Remove(ruleVariableWrapper);
        }

        /// <summary>
        /// Removes the whole conditional group, with all its statements, from the list that holds
        /// it.
        /// </summary>
        private void mniRemoveConditional_Click(object sender, RoutedEventArgs e)
        {
            var ruleVariableWrapper = trvRule.SelectedItem as RuleConditionalStatementsWrapper;
            ruleVariableWrapper.Parent.Remove(ruleVariableWrapper);
        }

        /// <summary>
        /// Removes one statement of a group. The group itself stays in the tree even if this leaves
        /// it empty.
        /// </summary>
        private void mniRemoveConditionalCondicao_Click(object sender, RoutedEventArgs e)
        {
            var ruleVariableWrapper = trvRule.SelectedItem as RuleConditionalStatement;
            ruleVariableWrapper.Parent.Remove(ruleVariableWrapper);
        }

        /// <summary>
        /// Unlike the removal handlers above, this one does nothing when the selection is not a
        /// RuleVariable.
        /// </summary>
        private void mniRemoveVariable_Click(object sender, RoutedEventArgs e)
        {
            var ruleVariableWrapper = trvRule.SelectedItem as RuleVariable;
            if (ruleVariableWrapper != null) 
                ruleVariableWrapper.Parent.Remove(ruleVariableWrapper);
        }

        /// <summary>
        /// Appends a placeholder condition to the selected If or ElseIf. Else statements hold null
        /// Conditions and are skipped by the Type check.
        /// </summary>
        private void mniAddConditions_Click(object sender, RoutedEventArgs e)
        {
            var conditionalStatementsWrapper = trvRule.SelectedItem as RuleConditionalStatement;
            if (conditionalStatementsWrapper != null && conditionalStatementsWrapper.Type != RuleConditionalStatementType.Else)
            {
                var condition = new RuleCondition();
                condition.Parent = conditionalStatementsWrapper.Conditions;
                condition.CompareType = RuleConditionCompareType.Equals;
                condition.Condition1 = "0";
                condition.Condition2 = "0";
                condition.OperatorType = RuleConditionsOpratorType.None;
                conditionalStatementsWrapper.Conditions.Add(condition);
            }
        }

        /// <summary>
        /// Removes the selected condition from the list it was added to. Nothing happens if the
        /// selection is not a RuleCondition.
        /// </summary>
        private void mniRemoveConditionalfinal_Click(object sender, RoutedEventArgs e)
        {
            var condition = trvRule.SelectedItem as RuleCondition;
            if (condition != null) 
                condition.Parent.Remove(condition);
        }

        /// <summary>
        /// Only containers the generator has already created are visited. ContainerFromItem returns
        /// null for the rest, and their subtrees are skipped.
        /// </summary>
        private void MniExpandAll_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (var item in trvRule.Items)
            {
                var containerFromItem = trvRule.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                if (containerFromItem != null)
                {
                    this.ExpandOrColapseAll(containerFromItem, true);
                }
                containerFromItem.IsExpanded = true;
            }
        }
        private void MniColapseAll_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (var item in trvRule.Items)
            {
                var containerFromItem = trvRule.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                if (containerFromItem != null)
                {
                    this.ExpandOrColapseAll(containerFromItem, false);
                }
                containerFromItem.IsExpanded = false;
            }
        }

        /// <summary>
        /// Recurses depth first into each realized child container before setting its IsExpanded,
        /// so descendants change before their parent.
        /// </summary>
        private void ExpandOrColapseAll(ItemsControl items, bool expand)
        {
            foreach (var item in items.Items)
            {
                var child = items.ItemContainerGenerator.ContainerFromItem(item) as ItemsControl;
                if (child != null)
                {
                    this.ExpandOrColapseAll(child, expand);
                }
                var containerFromItem = child as TreeViewItem;
                // Only TreeViewItem containers carry IsExpanded. Other ItemsControl containers are
                // recursed into but not changed.
                if (containerFromItem != null) 
                    containerFromItem.IsExpanded = expand;
            }
        }

        /// <summary>
        /// ExpandSubtree opens the selected node and all its descendants in one call.
        /// </summary>
        private void MniExpandAllConditional_OnClick(object sender, RoutedEventArgs e)
        {
            if (trvRule.SelectedItem == null)
            {
                return;
            }

            var expandedItem = GetTreeViewItem(trvRule, trvRule.SelectedItem);
            if (expandedItem != null)
            {
                expandedItem.ExpandSubtree();
            }
       }

        /// <summary>
        /// Collapses every realized descendant of the selected node, then the node itself.
        /// </summary>
        private void MniMinimizeAllConditional_OnClick(object sender, RoutedEventArgs e)
        {
            if (trvRule.SelectedItem == null)
            {
                return;
            }

            var expandedItem = GetTreeViewItem(trvRule, trvRule.SelectedItem);
            if (expandedItem != null)
            {
                this.ExpandOrColapseAll(expandedItem, false);
                expandedItem.IsExpanded = false;
            }
        }

        /// <summary>
        /// Depth-first search for the container of item. Only generated containers are searched, so
        /// an item under a node never expanded is not found. The first hit is kept.
        /// </summary>
        private TreeViewItem GetTreeViewItem(ItemsControl parent, object item)
        {
            // A direct child container is returned at once, without searching deeper.
            var itemCollection = parent.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
            if (itemCollection == null)
            {
                foreach (var item2 in parent.Items)
                {
                    var itemsControl = parent.ItemContainerGenerator.ContainerFromItem(item2) as TreeViewItem;

                    if (itemsControl != null && itemCollection == null)
                    {
                        itemCollection = this.GetTreeViewItem(itemsControl, item);
                    }
                }
            }
            return itemCollection;
        }

        #endregion Eventos

    }
}
