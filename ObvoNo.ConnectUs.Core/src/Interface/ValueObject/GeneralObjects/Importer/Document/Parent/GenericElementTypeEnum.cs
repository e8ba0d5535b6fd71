/*
 * Kinds of document element, from attribute to tag, numbered from 0.
 */
using System;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Importer.Document.Parent
{
    public enum GenericElementTypeEnum
    {
        Attribute = 0,

        Field = 1,

        GroupTag = 2,

        Line = 3,

        Tag = 4
    }
}
