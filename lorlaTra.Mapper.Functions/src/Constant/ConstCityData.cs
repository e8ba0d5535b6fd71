using lorlaTra.Client.Core;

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
