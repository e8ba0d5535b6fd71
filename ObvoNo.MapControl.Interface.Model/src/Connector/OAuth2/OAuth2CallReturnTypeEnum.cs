namespace ObvoNo.MapControl.Interface.Model.Connector.OAuth2
{
    /// <summary>
    /// Format of the response of an OAuth2 call (see IsToConvertJsonResponseToXml).
    /// </summary>
    public enum OAuth2CallReturnTypeEnum
    {
        Json,
        Xml,
        Text
    }
}
