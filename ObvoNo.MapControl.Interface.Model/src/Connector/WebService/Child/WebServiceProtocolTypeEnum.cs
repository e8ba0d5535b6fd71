namespace WebService.Dynamic.Helper
{
    /// <summary>
    /// Protocol of a dynamically called web service (DefaultWsCallVO.WebServiceProtocolType).
    /// </summary>
    public enum WebServiceProtocolTypeEnum
    {
        Soap,
        Soap12,
        HttpGet,
        HttpPost
    }
}
