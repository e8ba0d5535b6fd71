/*
 * Parses a document against a layout and returns a parser context; byDefaultProcess defaults to
 * true.
 */
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.Interface
{
    public interface IParser
    {
        ParserContextVO ExecuteParser(LayoutVO currentLayout, string document, bool byDefaultProcess = true);
    }
}
