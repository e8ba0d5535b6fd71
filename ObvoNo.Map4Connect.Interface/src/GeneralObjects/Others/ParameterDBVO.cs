/*
 * Pairs a boxed value with the System.Data DbType that describes it.
 */
using System.Data;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others
{
    public class ParameterDBVO
    {
        public object Value;
        public DbType DbType;
    }
}
