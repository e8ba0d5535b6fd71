namespace JalvaTec.REINF.Monitoramento.Infra.Crypto
{
    /// <summary>
    /// The name the REINF code uses for 004's CryptographyHelper (same key, IV and API).
    /// </summary>
    public class CryptographyHelper2 : WriteCryptographyToTextFile.CryptographyHelper
    {
    }
}
