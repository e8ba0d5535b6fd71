/*
 * Concrete database output layout that uses CommandExecutionVO for both the Pre and Pos command
 * lists and fixes its layout type to SmartDbOutput. Its Clear runs the inherited clearing and then
 * calls Clear on each command.
 */
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbOutput.Layout
{
   public class SmartDbOutputLayoutVO : SmartDbLayoutVO<CommandExecutionVO,CommandExecutionVO>
   {
      #region Constructors
      public SmartDbOutputLayoutVO() : base(LayoutTypeEnum.SmartDbOutput){}
      #endregion

      #region Methods

      #region Clear
      public override void Clear()
      {
         base.Clear();
         PreExecutionCommands.ForEach(x => x.Clear());
         PosExecutionCommands.ForEach(x => x.Clear());
      }
      #endregion
      #endregion
   }
}
