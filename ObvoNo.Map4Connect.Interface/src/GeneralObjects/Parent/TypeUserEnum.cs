using System.Security.Cryptography;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent
{
    /// <summary>
    /// This enumerator define permission  to user which will use the middleware
    /// </summary>
    public enum TypeUserEnum
    {
        /// <summary>
        /// Ordered from least to most permission; the default zero value is OnlyRead, the most
        /// restricted level.
        /// </summary>
        OnlyRead,
        ReadAndWrite,
        Administrator
    }
}
