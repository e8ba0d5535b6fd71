/*
 * Element kinds for importer layouts, with the same members and values as the document-side enum.
 */
using System;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Layout.Parent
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
