/*
 * Query element with command text that keeps its Column children ahead of all other children. Its
 * XmlIgnore runtime state holds per-occurrence register counts, two cursor indexes and the current
 * row values, and none of it is written to XML. Both constructors create the dictionaries, so they
 * start empty rather than null. CurrentValues is read and replaced through the IValues pair, and
 * IsValue returns false.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbOutput.Element
{
   public class QueryElementVO : WithChildrenElementVO, IValues
   {
      #region Fields

      [XmlElement("CommandText")]
      public string CommandText;

      [XmlIgnore]
      public Dictionary<int, int> NumberOfRegistersWithOccurrences;

      [XmlIgnore]
      public int CurrentIndex;

      [XmlIgnore]
      public int XPathCurrentIndex;

      [XmlIgnore]
      public Dictionary<string, object> CurrentValues;
      #endregion

      #region Constructors

      /// <summary>
      /// Lets derived element types reuse this state under their own ElementTypeEnum; the
      /// parameterless constructor fixes the type to Query.
      /// </summary>
      public QueryElementVO(ElementTypeEnum elementTypeEnum) : base(elementTypeEnum)
      {
         NumberOfRegistersWithOccurrences = new Dictionary<int, int>();
         CurrentValues = new Dictionary<string, object>();
      }

      public QueryElementVO() : base(ElementTypeEnum.Query)
      {
         NumberOfRegistersWithOccurrences = new Dictionary<int, int>();
         CurrentValues = new Dictionary<string, object>();
      }
      #endregion

      #region Methods

      #region IsValue
      public override bool IsValue()
      {
         return false;
      }
      #endregion

      #region GetCurrentValues
      public Dictionary<string, object> GetCurrentValues()
      {
         return CurrentValues;
      }
      #endregion

      #region SetCurrentValues
      /// <summary>
      /// Replaces the dictionary reference rather than copying its contents.
      /// </summary>
      public void SetCurrentValues(Dictionary<string, object> values)
      {
         CurrentValues = values;
      }
      #endregion

      #region WithOccurrence
      /// <summary>Multiple Child Columns are allowed. Necessary since GroupElements are included in the list of children.</summary>
      public override bool WithOccurrence()
      {
         return true;
      }
      #endregion

      #region InsertChild
      public override int InsertChild(ElementVO element, int index)
      {
         // For any non-Column element, the index is shifted by the number of Column children.
         // Example: with 3 columns, inserting a group at index 1 uses index 4, while a Column
         // keeps its index. The index actually used is returned.
         if (element.Type != ElementTypeEnum.Column)
            index = Elements.Count(x => x.Type == ElementTypeEnum.Column) + index; //Sums the number of column elements so that Elements will be inserted after these elements
         element.Insert(index, this);
         return index;
      }
      #endregion

      #endregion
   }
}
