namespace ObvoNo.ConnectUs.Core.Interface.Interface
{
    /// <summary>
    /// Common base of the input and output parsers of a layout.
    /// </summary>
    public interface ILayoutParser
    {
    }
}
