namespace ObvoNo.Map4Connect.Helper.General
{
    /// <summary>
    /// Encrypts and decrypts the stored values ("M4C" content, passwords, project file) through
    /// WriteCryptographyToTextFile.CryptographyHelper (004, its assembly).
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

    public static class CryptographyExtensions
    {
        /// <summary>
        /// Extension form of <see cref="UtilHelper.DecryptValue"/>.
        /// </summary>
        public static string DecryptValue(this string value)
        {
            return UtilHelper.DecryptValue(value);
        }
    }
}
