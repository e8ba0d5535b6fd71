/*
 * Contract that takes a mapper table together with its parent TreeNode, plus a Save method.
 */
using System.Windows.Forms;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.Interface
{
    public interface IMapperUserControl
    {
        void SetCurrentMapperTable(MapperTableVO currentMapperTable, TreeNode parentTreeNode);

        void Save();
    }
}
