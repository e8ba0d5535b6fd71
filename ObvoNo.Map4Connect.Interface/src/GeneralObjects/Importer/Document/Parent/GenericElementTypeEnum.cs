/*
 * Element kinds of an imported document: attribute, field, group tag, line and tag.
 */
using System;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Document.Parent
{
    public enum GenericElementTypeEnum
    {
        Attribute = 0,
        Field     = 1,
        GroupTag  = 2,
        Line      = 3,
        Tag       = 4
    }
}
