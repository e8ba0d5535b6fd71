namespace ObvoNo.ConnectUs.Core.Helper.General
{
    /// <summary>
    /// Encrypts and decrypts the stored values ("M4C" content, passwords, project file) through
    /// WriteCryptographyToTextFile.CryptographyHelper (004, its assembly), as the Map4Connect
    /// helpers (046) do, so content stored by either reads in both.
    /// </summary>
    public static class CryptographyHelper
    {
        public static string Encrypt(string value)
        {
            return new WriteCryptographyToTextFile.CryptographyHelper().Encrypt(value);
        }

        /// <summary>
        /// Returns the value unchanged when it can't be decrypted.
        /// </summary>
        public static string Decrypt(string value)
        {
            return new WriteCryptographyToTextFile.CryptographyHelper().Decrypt(value);
        }
    }
}
