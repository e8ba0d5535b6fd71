/*
 * Repeating group of child elements whose minimum and maximum occurrence counts are serialized. It
 * also carries XmlIgnore runtime state: a current values dictionary and a NumberOfFields total.
 * Clear adds up the field lengths of its children before clearing. DataCopy gives each copy its
 * own empty values dictionary.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbOutput.Element
{
   public class RepeaterGroupElementVO : WithChildrenElementVO, IValues, IRepetionElement
   {
      #region Constructors
      public RepeaterGroupElementVO() : base(ElementTypeEnum.RepeaterGroup)
      {
         CurrentValues = new Dictionary<string, object>();
      }
      #endregion

      #region Properties
      [XmlIgnore]
      public Dictionary<string, object> CurrentValues;

      [XmlIgnore]
      public int NumberOfFields;

      [XmlElement("MinimalOccurrence")]
      public int MinimalOccurrence { get; set; }

      [XmlElement("MaximumOccurrence")]
      public int MaximumOccurrence { get; set; }
      #endregion

      #region Methods

      #region Clear
      public override void Clear()
      {
         // Adds LengthField of each direct FieldElementVO child to NumberOfFields; other child
         // types and nested children are not counted. Example: fields of length 10 and 5 add 15.
         foreach (ElementVO element in Elements)
         {
            var fieldElement = element as FieldElementVO;
            if (fieldElement != null)
               NumberOfFields += fieldElement.LengthField;
         }

         base.Clear();
         CurrentValues.Clear();
      }
      #endregion

      #region DataCopy
      public override ElementVO DataCopy()
      {
         // The base copy is cast to this type, and CurrentValues is replaced so the copy never
         // shares the original's dictionary.
         var returnValue = (RepeaterGroupElementVO)base.DataCopy();
         returnValue.CurrentValues = new Dictionary<string, object>();
         return returnValue;
      }
      #endregion

      #region GetCurrentValues
      public Dictionary<string, object> GetCurrentValues()
      {
         return CurrentValues;
      }
      #endregion

      #region SetCurrentValues
      public void SetCurrentValues(Dictionary<string, object> values)
      {
         CurrentValues = values;
      }
      #endregion

      #region WithOccurrence
      /// <summary>Must be overridden in all elements that are able to have more than one of the same kind in a layout</summary>
      public override bool WithOccurrence()
      {
         return true;
      }
      #endregion

      #endregion
   }
}
