/*
 * Value types for the database input side: text, numbers, dates and boolean, with extra Date2 and
 * DateTime2 members and -1 meaning none.
 */
using System;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others
{
    public enum SmartDbInputTypeValueEnum
    {
        None = -1,

        Text = 0,

        Decimal = 1,

        Date = 2,

        Date2 = 3,

        DateTime = 4,

        DateTime2 = 5,

        Int = 6,

        Long = 7,

        Short = 8,

        Boolean = 9,

        NText = 10
    }
}
