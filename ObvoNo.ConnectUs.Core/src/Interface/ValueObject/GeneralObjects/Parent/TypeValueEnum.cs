/*
 * Value kinds from string to object, including Regex and Enumeration, numbered 0 to 7.
 */
using System;
using System.Xml.Serialization;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public enum TypeValueEnum
    {
        String = 0,

        Integer = 1,

        DateTime = 2,

        Boolean = 3,

        Regex = 4,

        Enumeration = 5,

        Decimal = 6,

        Object = 7
    }
}
