namespace torrelio.Map4Connect.Functions.Helpers
{
    /// <summary>File name from a pattern ({date}, {guid}, {xpath|expr|}, ...), through the client's FileNamePatternHelper with no source file.</summary>
    public static class FileNamePatternHelper
    {
        public static string GetNameFilePattern(string namePattern, string content)
        {
            return lorlaTra.Client.Core.Util.FileNamePatternHelper.GetNameFilePattern(null, namePattern, content);
        }
    }
}
