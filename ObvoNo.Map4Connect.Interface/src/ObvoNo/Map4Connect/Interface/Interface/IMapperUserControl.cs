/*
 * Contract for a control that receives a mapper table and then saves it.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.Interface
{
    public interface IMapperUserControl
    {
        void SetCurrentMapperTable(MapperTableVO currentMapperTable);
        void Save();
    }
}
