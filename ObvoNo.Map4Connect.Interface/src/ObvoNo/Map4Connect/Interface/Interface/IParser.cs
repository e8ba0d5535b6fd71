/*
 * Contract for parsers: ExecuteParser takes a layout and the document text and returns a parser
 * context describing the result.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.Interface
{
    public interface IParser
    {
        ParserContextVO ExecuteParser(LayoutVO currentLayout,
                                      string document);
    }
}
