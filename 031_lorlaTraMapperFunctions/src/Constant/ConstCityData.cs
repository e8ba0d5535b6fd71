using ObvoNo.Map4Connect.Interface.Data;
using lorlaTra.Client.Core.Exceptions;
using lorlaTra.Client.Core;
using lorlaTra.Client.Interface.Core.Enumerations;

namespace lorlaTra.Mapper.Functions.Constant
{
    public partial class ConstCityData
    {
        //constructor
        public ConstCityData()
        {
        }
    }
}
