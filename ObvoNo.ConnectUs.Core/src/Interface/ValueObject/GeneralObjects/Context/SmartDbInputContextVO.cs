/*
 * Context for reading SmartDb input, holding global variables as lists of typed values, command
 * parameters, the input document and the current node number. VariableInfoVO pairs a text value
 * with a type taken from the runtime type of a value. Only GlobalVariables is created in the
 * constructor, so CommandParameters stays null until it is set.
 */
using System.Collections.Generic;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context
{
    public class SmartDbInputContextVO
    {
        public IDictionary<string, List<VariableInfoVO>> GlobalVariables;

        public Dictionary<string, ParameterDBVO> CommandParameters;
        public string InputDocument;
        public int CurrentNodeNumber;
        
        public SmartDbInputContextVO()
        {
            this.GlobalVariables = new Dictionary<string, List<VariableInfoVO>>();
        }
    }

    public class VariableInfoVO
    {
        public string Value;
        public SmartDbInputTypeValueEnum TypeValue;

        /// <summary>
        /// For example, a short or uint gives Int, a ulong gives Long and a DateTimeOffset gives
        /// DateTime; any other value, including null, a string or a float, gives Text, because
        /// every type test fails for it.
        /// </summary>
        public static SmartDbInputTypeValueEnum GetDataType(object value)
        {
            if (value is short || value is ushort)
                return SmartDbInputTypeValueEnum.Int;

            if (value is int || value is uint)
                return SmartDbInputTypeValueEnum.Int;

            // double is grouped with decimal as Decimal, not with the 64-bit integer types.
            if (value is long || value is ulong)
                return SmartDbInputTypeValueEnum.Long;

            if (value is decimal || value is double)
                return SmartDbInputTypeValueEnum.Decimal;

            if (value is bool)
                return SmartDbInputTypeValueEnum.Boolean;

            if (value is System.DateTime || value is System.DateTimeOffset)
                return SmartDbInputTypeValueEnum.DateTime;

            return SmartDbInputTypeValueEnum.Text;
        }
    }
}
