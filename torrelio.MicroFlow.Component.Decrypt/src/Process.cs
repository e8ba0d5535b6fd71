/*
 * Decrypts either the incoming process document or named bag parameters, as set by a DecryptVO
 * read from the component's XML data. Execute deserializes that config, copies the input document
 * to a new output process, then walks the entries in order and calls Decrypt for each one. Decrypt
 * Base64-decodes the text, runs it through the shared Rijndael decryptor via Operation and reads
 * the bytes as UTF-8. A parameter changed or added by one entry is seen by later entries, and any
 * exception is stored on the bag instead of being thrown.
 */
using torrelio.MicroFlow.Util;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using torrelio.MicroFlow.Component.Decrypt.Model;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;

namespace torrelio.MicroFlow.Component.Decrypt
{
    public class Process : IComponent
    {
        /// <summary>
        /// Shared by all calls; each Decrypt builds its own decryptor from it with the default mode
        /// and padding, which the encrypting side must match.
        /// </summary>
        private static readonly SymmetricAlgorithm _symmetricAlgorithm = new RijndaelManaged();

        /// <summary>
        /// Returns a config template that shows the three ways an entry can be written.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public string GetComponentSample()
        {
            return $"<DecryptVO>" +
                $"\r\n\t                    <DecryptInfo>" +
                $"\r\n\t\t                    <Rule>Quando quiser descriptografar o documento de entrada no component Decrypt utilize a Rule: INPUTDOCUMENT</Rule>" +
                $"\r\n\t\t                    <Key>Informar a chave da criptografia</Key>" +
                $"\r\n\t                    </DecryptInfo>" +
                $"\r\n\t                    <DecryptInfo>" +
                $"\r\n\t\t                    <Rule>Quando quiser descriptografar um parametro do Bag utilize a Rule: BAGPARAMETER</Rule>" +
                $"\r\n\t\t                    <BagParameterName>Informar o nome da variavel que está no Bag</BagParameterName>" +
                $"\r\n\t\t                    <ReplaceBagParameterValue>Informe 'true' se quiser substituir o valor do parametro na Bag</ReplaceBagParameterValue>" +
                $"\r\n\t\t                    <Key>Informar a chave da criptografia</Key>" +
                $"\r\n\t                    </DecryptInfo>" +
                $"\r\n                        <DecryptInfo>" +
                $"\r\n\t\t                    <Rule>Quando quiser descriptografar um parametro do Bag utilize a Rule: BAGPARAMETER</Rule>" +
                $"\r\n\t\t                    <BagParameterName>Informar o nome da variavel que está no Bag</BagParameterName>" +
                $"\r\n\t\t                    <ReplaceBagParameterValue>Informe 'false' se quiser criar um novo valor na Bag</ReplaceBagParameterValue>" +
                $"\r\n                            <NewBagParameterName>Informar o nome do novo parametro que será adiciionado na Bag com o valor descriptografado</NewBagParameterName>" +
                $"\r\n\t\t                    <Key>Informar a chave da criptografia</Key>" +
                $"\r\n\t                    </DecryptInfo>" +
                $"\r\n                    </DecryptVO>";
        }

        [ExcludeFromCodeCoverage]
        public string GetComponentName()
        {
            return "DECRYPT";
        }

        public void Execute(ComponentBag bag)
        {
            try
            {
                var decryptVO = bag.ComponentConfig.ComponentData.ToString().XmlDeserialize<DecryptVO>();
                bag.OutputProcess = new MicroFlowProcess();
                // Output starts as the unchanged input, so with no INPUTDOCUMENT entry the
                // document passes through as is.
                bag.OutputProcess.Document = bag.InputProcess.Document;
                foreach (var decryptInfo in decryptVO.DecryptInfo)
                {
                    switch (decryptInfo.Rule)
                    {
                        case DecryptRuleEnum.InputDocument:
                            // Reads the original input rather than the current output, so with
                            // several INPUTDOCUMENT entries only the last one's result is kept.
                            bag.OutputProcess.Document = Decrypt(bag.InputProcess.Document, decryptInfo.Key);
                            break;
                        case DecryptRuleEnum.BagParameter:

                            // Find returns the first parameter with this exact, case-sensitive
                            // name; if none exists it returns null, the Value access throws, and
                            // the loop ends in the catch below.
                            var bagParameterValue = Decrypt(
                                        bag.Parameters.Find(x => x.Name.Equals(decryptInfo.BagParameterName)).Value
                                        , decryptInfo.Key);

                            if (decryptInfo.ReplaceBagParameterValue)
                            {
                                bag.Parameters.Find(x => x.Name.Equals(decryptInfo.BagParameterName)).Value = bagParameterValue;
                            }
                            else
                            {
                                // Added even when NewBagParameterName already exists, and later
                                // lookups by that name still find the older parameter first.
                                bag.Parameters.Add(new BagParameter()
                                {
                                    Name = decryptInfo.NewBagParameterName,
                                    Value = bagParameterValue
                                });
                            }
                            break;
                    }
                    
                }
               
            }
            catch (Exception ex)
            {
                // Entries handled before the failure keep their effects on the bag and the output.
                bag.HasErrors = true;
                bag.Exception = ex;
            }

        }
        public static string Decrypt(string value, string key)
        {

            // Its UTF-8 bytes must equal the 16-byte block size and match the IV used to encrypt.
            var IV = "C#&UjO){QwzFcsPs";
            // The key's UTF-8 length must be 16, 24 or 32 bytes or CreateDecryptor throws; for
            // example, a 16-character ASCII key gives a 128-bit key.
            var cryptoTransform = _symmetricAlgorithm.CreateDecryptor(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(IV));
            // Null or malformed Base64 throws here; when the call comes from Execute, that
            // exception is caught there.
            var contentToBytes = Convert.FromBase64String(value);
            var contentCryptographed = Operation(cryptoTransform, contentToBytes);
            var returnContent = new UTF8Encoding().GetString(contentCryptographed);

            return returnContent;
        }

        /// <summary>
        /// Close flushes the final block and strips the padding, so ToArray is read only after it;
        /// a wrong key usually fails there with a padding error.
        /// </summary>
        private static byte[] Operation(ICryptoTransform op, byte[] input)
        {
            var ms = new MemoryStream();
            var cs = new CryptoStream(ms, op, CryptoStreamMode.Write);
            cs.Write(input, 0, input.Length);
            cs.Close();
            return ms.ToArray();
        }
    }
}
