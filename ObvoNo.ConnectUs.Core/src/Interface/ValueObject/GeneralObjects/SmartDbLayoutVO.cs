/*
 * Holds a layout's database connection settings and its ordered rule and command lists, and sorts
 * added elements into those lists. AddElement, RemoveElement and Clear are overridden at two
 * levels. The non-generic class handles Rule elements and drops link mappings. The generic class
 * handles the three command element types. Every other element type falls through to LayoutVO. At
 * both levels the preExecution flag chooses between the Pre and Pos list. Clear calls the base
 * Clear first, then Clear on each rule and, in the generic class, on each command.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects
{
   #region SmartDbLayoutVO

   /// <summary>
   /// The rule lists are created in the constructor, so AddElement, RemoveElement and Clear can use
   /// them right away.
   /// </summary>
   public abstract class SmartDbLayoutVO : LayoutVO
   {
      #region Fields

      [XmlElement("ProviderType")]
      public DbProviderTypeEnum ProviderType;

      [XmlElement("ConnectionString")]
      public string ConnectionString;

      [XmlElement("UseTransaction")]
      public bool UseTransaction;

      /// <summary>
      /// AddElement fills this list when preExecution is true; it is serialized as a
      /// PreExecutionRules element holding Rule items.
      /// </summary>
      [XmlArray("PreExecutionRules")]
      [XmlArrayItem("Rule")]
      public List<RuleVO> PreExecutionRules;

      /// <summary>
      /// AddElement fills this list when preExecution is false; it is serialized as
      /// PosExecutionRules with Rule items.
      /// </summary>
      [XmlArray("PosExecutionRules")]
      [XmlArrayItem("Rule")]
      public List<RuleVO> PosExecutionRules;

      #endregion

      #region Constructors

      public SmartDbLayoutVO(LayoutTypeEnum type) : base(type)
      {
         PreExecutionRules = new List<RuleVO>();
         PosExecutionRules = new List<RuleVO>();
      }
      #endregion

      #region Methods

      #region AddElement

      public override void AddElement(ElementVO element, int index, bool preExecution = true)
      {
         switch (element.Type)
         {
            // Link mapping elements are accepted but stored nowhere at this level and are not
            // passed to the base class, so adding one leaves the layout unchanged.
            case ElementTypeEnum.LinkMapping:
            case ElementTypeEnum.XPathLinkMapping:
               {
                  break;
               }
            case ElementTypeEnum.Rule:
            {
               var rule = element as RuleVO;
               // A rule is kept only if it targets this layout, which means TargetElementGuid must
               // equal LayoutGuid by ordinal, case-sensitive comparison. Otherwise the method
               // returns without adding anything, and an element typed Rule that is not a RuleVO
               // is dropped the same way.
               if (rule == null || !rule.TargetElementGuid.Equals(LayoutGuid, System.StringComparison.Ordinal))
                  return;
               if (preExecution)
               {
                  // Contains keeps a rule from being listed twice. Insert needs index between 0
                  // and Count, or List.Insert throws ArgumentOutOfRangeException. Example: with
                  // two rules, index 2 appends and index 0 puts the new rule first.
                  if (!PreExecutionRules.Contains(rule))
                     PreExecutionRules.Insert(index, rule);
               }
               else if (!PosExecutionRules.Contains(rule))
                  PosExecutionRules.Insert(index, rule);

               break;
            }
            default:
               base.AddElement(element, index, preExecution);
               break;
         }
      }

      #endregion

      #region RemoveElement
      public override void RemoveElement(ElementVO element, bool preExecution = true)
      {
         switch (element.Type)
         {
            case ElementTypeEnum.Rule:
               // The flag must match the one used when adding. Removing a rule that is not in the
               // chosen list does nothing, because List.Remove then returns false.
               if (preExecution)
                  PreExecutionRules.Remove(element as RuleVO);
               else PosExecutionRules.Remove(element as RuleVO);
               break;
            default:
               base.RemoveElement(element, preExecution);
               break;
         }
      }
      #endregion

      #region Clear
      public override void Clear()
      {
         base.Clear();
         PreExecutionRules.ForEach(x => x.Clear());
         PosExecutionRules.ForEach(x => x.Clear());
      }
      #endregion

      #endregion
   }
   #endregion

   #region SmartDbLayoutVO<TPreCommand,TPosCommand>
   /// <summary>
   /// Adds two command lists whose element types are set by the concrete layout; rules and other
   /// elements still go through the non-generic level.
   /// </summary>
   public abstract class SmartDbLayoutVO<TPreCommand, TPosCommand> : SmartDbLayoutVO
      where TPreCommand : ElementVO
      where TPosCommand : ElementVO
   {
      #region Fields
      [XmlArray("PreExecutionCommands")]
      [XmlArrayItem("Command")]
      public List<TPreCommand> PreExecutionCommands;

      [XmlArray("PosExecutionCommands")]
      [XmlArrayItem("Command")]
      public List<TPosCommand> PosExecutionCommands;
      #endregion

      #region Constructors
      public SmartDbLayoutVO(LayoutTypeEnum type) : base(type)
      {
         PreExecutionCommands = new List<TPreCommand>();
         PosExecutionCommands = new List<TPosCommand>();
      }
      #endregion

      #region Methods

      #region AddElement
      public override void AddElement(ElementVO element, int index, bool preExecution = true)
      {
         switch (element.Type)
         {
            case ElementTypeEnum.CommandExecution:
            case ElementTypeEnum.PreExecutionCommand:
            case ElementTypeEnum.PosExecutionCommand:
            {
               // PreExecutionCommand always goes to the Pre list, and CommandExecution or
               // PosExecutionCommand go there too unless preExecution is false. Example: a
               // PosExecutionCommand added with the default preExecution=true ends up in
               // PreExecutionCommands.
               if (preExecution || element.Type == ElementTypeEnum.PreExecutionCommand)
               {
                  var commandElement = element as TPreCommand;
                  // Uses the same duplicate check and index bounds as the rule lists.
                  if (!PreExecutionCommands.Contains(commandElement))
                     PreExecutionCommands.Insert(index, commandElement);
               }
               else
               {
                  var commandElement = element as TPosCommand;
                  if (!PosExecutionCommands.Contains(commandElement))
                     PosExecutionCommands.Insert(index, commandElement);
               }
               break;
            }
            default:
               base.AddElement(element, index, preExecution);
               break;
         }
      }

      #endregion

      #region RemoveElement
      public override void RemoveElement(ElementVO element, bool preExecution = true)
      {
         switch (element.Type)
         {
            case ElementTypeEnum.CommandExecution:
            case ElementTypeEnum.PreExecutionCommand:
            case ElementTypeEnum.PosExecutionCommand:
            {
               // Uses the same routing test as AddElement, so passing the same flag looks for the
               // command in the list it was added to.
               if (preExecution || element.Type == ElementTypeEnum.PreExecutionCommand)
                  PreExecutionCommands.Remove(element as TPreCommand);
               else PosExecutionCommands.Remove(element as TPosCommand);
               break;
            }
            default:
               base.RemoveElement(element, preExecution);
               break;
         }
      }
      #endregion

      #region Clear
      public override void Clear()
      {
         // base.Clear clears the layout and every rule before the commands here are cleared.
         base.Clear();
         PreExecutionCommands.ForEach(x => x.Clear());
         PosExecutionCommands.ForEach(x => x.Clear());
      }
      #endregion
      #endregion
   }
   #endregion
}
