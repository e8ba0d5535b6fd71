namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    /// <summary>
    /// A node of a parsed document kept by the parser contexts (ElementVO.Nodes,
    /// InputContextParserVO.Nodes).
    /// </summary>
    public class Node
    {
    }
}
