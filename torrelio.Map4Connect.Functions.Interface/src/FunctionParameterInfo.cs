namespace torrelio.Map4Connect.Functions.Interface
{
    /// <summary>
    /// One parameter of a FunctionMemberImpl, as the rule editor shows it.
    /// </summary>
    public class FunctionParameterInfo
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public bool Required { get; set; }
    }
}
