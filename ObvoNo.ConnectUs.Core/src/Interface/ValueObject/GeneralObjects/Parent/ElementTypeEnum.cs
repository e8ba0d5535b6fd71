/*
 * Gives each kind of element a fixed integer code, running without gaps from 0 to 33, with None
 * set apart at 99.
 */
using System;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public enum ElementTypeEnum
    {
        /// <summary>
        /// Because its value is 0, Attribute is what an unassigned field of this type holds by
        /// default, not None.
        /// </summary>
        Attribute = 0,

        Choice = 1,

        Query = 2,

        Column = 3,

        CommandExecution = 4,

        GroupTag = 5,

        GroupWithoutOrder = 6,

        Tag = 7,

        Line = 8,

        Field = 9,

        Sequence = 10,

        CharacterIgnoreGroup = 11,

        LinkMapping = 12,

        Rule = 13,

        XPathLinkMapping = 14,

        StaticValueMapping = 15,

        RepeaterGroup = 16,

        CommandList = 17,

        CommandItem = 18,

        PreExecutionCommand = 19,

        PosExecutionCommand = 20,

        Parameters = 21,

        Parameter = 22,

        SubCommands = 23,

        Columns = 24,

        SubQueries = 25,

        JsonValue = 26,

        JsonObject = 27,

        Grouper = 28,

        PreActions = 29,

        PosActions = 30,

        PreRules = 31,

        PosRules = 32,

        /// <summary>
        /// Global closes the gapless run at 33, so casting any integer from 0 to 33 gives a named
        /// member.
        /// </summary>
        Global = 33,

        /// <summary>
        /// None uses 99 to stay clear of the contiguous element codes.
        /// </summary>
        None = 99
    }
}
