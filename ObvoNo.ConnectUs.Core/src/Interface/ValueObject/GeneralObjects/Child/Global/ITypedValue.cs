/*
 * Value holder bound to a data type by guid; DataType resolves that type from the DataTypeVO array
 * passed in, beside static and sequential flags.
 */
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global
{
    public interface ITypedValue : IValues
    {
        string DataTypeGuid { get; }

        void SetDataType(string dataType);

        bool IsStaticValue { get; }

        bool IsSequential { get; }

        DataTypeVO DataType(DataTypeVO[] dataTypes);
    }
}
