using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbOutput.Element
{
   /// <summary>
   /// Column of a database output layout.
   /// </summary>
   public class ColumnElementVO : ValuedElementVO
   {
      #region Fields

      [XmlElement("OutputParameters")]
      public bool OutputParameters; //Checks if the column is designated as Output/Input Parameter in a SP

      [XmlElement("GlobalVariableName")]
      public string GlobalVariableName; //Works with the ReadWriteGlobal, which stores a value to a variable

      /// <summary>
      /// Not serialized; starts empty in the constructor, keyed by an int with a list of strings
      /// each.
      /// </summary>
      [XmlIgnore]
      public Dictionary<int, List<string>> ValuesWithOccurrences;
      #endregion

      #region Constructors
      public ColumnElementVO() : base(ElementTypeEnum.Column)
      {
         ValuesWithOccurrences = new Dictionary<int, List<string>>();
      }
      #endregion
   }
}
