/*
 * Value types from primitives to collections, plus Null; members have no explicit values, so each
 * number follows declaration order and reordering them renumbers them.
 */
using System;
using System.Text;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.Rule.Child
{
    public enum TypeEnum
    {
        String,

        Object,

        Boolean,

        Char,

        ByteArray,

        Int16,

        UInt16,

        Int32,

        UInt32,

        Int64,

        UInt64,

        Double,

        Decimal,

        DateTime,

        Dictionary,

        StringBuilder,

        List,

        Message,

        Guid,

        Null
    }
}
