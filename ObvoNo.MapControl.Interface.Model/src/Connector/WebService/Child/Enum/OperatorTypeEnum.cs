namespace ObvoNo.MapControl.Interface.Model.Connector.WebService.Child.Enum
{
    /// <summary>
    /// Comparison of an XPathValidationVO between the value at XPathElement and ValueToVerify.
    /// </summary>
    public enum OperatorTypeEnum
    {
        Equal,
        NotEqual,
        Contains,
        NotContains,
        Exists,
        NotExists
    }
}
