using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using lorlaTra.Client.Core.Util;
using ICSharpCode.SharpZipLib.BZip2;

namespace lorlaTra.Mapper.Functions
{
    /// <summary>
    /// Turns a hex string into bytes, expands them as BZip2 and reads the result as UTF-8 text.
    /// </summary>
    public class DecompressBinNFSe : FunctionMember
    {
        /// <summary>
        /// Nome da função
        /// </summary>
        public override string Name
        {
            get { return "DecompressBinNFSe"; }
        }

        /// <summary>
        /// As funções do map4connect são divididas em categorias que auxiliam o
        /// mapeador a visualizar melhor quais funções ele pode e deve utilizar.
        /// </summary>
        public override string Category
        {
            get { return "SpecificFunctions"; }
        }

        /// <summary>
        /// Nome do fornecedor da biblioteca, também utilizado pelo mapeador.
        /// </summary>
        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }


        public override void MakeSignature()
        {
            SignatureFunction function = new SignatureFunction()
            {
                Description = "Função que descompacta dados de NFSe",
                ReturnDescription = "Retorna um valor descompactado",
                ReturnType = ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child.TypeEnum.CapturedValue
            };

            function.AddParameter(new RuleParameterFunctionVO() { Name = "Valor1", Description = "Parâmetro com o conteúdo a ser descompactado", Type = TypeEnum.CapturedValue });

            AddNewSignature(function);
        }


        /// <summary>
        /// Este método será utilizado quando a função for executada pelo motor.
        /// </summary>
        /// <param name="pars">
        /// Array de parâmetros que terá a mesma ordem que foi inserida na chamada da função.
        /// </param>
        /// <returns></returns>
        public override object Execute(object[] pars)
        {


            // The decompression runs before the empty check, but an empty input yields zero bytes,
            // which DeCompressData already returns empty for.
            byte[] bytes = GetBytes(pars[0].ToString());
            string result = DeCompressData(bytes);
            
            if (String.IsNullOrEmpty(pars[0].ToString()))
                return string.Empty;
             
            else
                return result;
        }


        /// <summary>
        /// Este método será utilizado para realizar a liberação de memória alocada na execução da função
        /// </summary>
        public override void Dispose()
        {

        }

        public string DeCompressData(byte[] data)
        {
            if (data == null || data.Length == 0)
                return string.Empty;
         

            // Reads in 4096-byte chunks until Read returns 0, which marks the end of the BZip2
            // stream.
            var buffer = new byte[4096];
            byte[] array = null;

            using (Stream input = new BZip2InputStream(new MemoryStream(data)))
            {
                using (var ms = new MemoryStream())
                {
                    while (true)
                    {
                        int size = input.Read(buffer, 0, buffer.Length);
                        if (size > 0)
                        {
                            ms.Write(buffer, 0, size);
                        }
                        else
                        {
                            break;
                        }
                    }

                    array = ms.ToArray();


                }
            }

            // The expanded bytes are assumed to be UTF-8.
            string returnValue = Encoding.UTF8.GetString(array);
            array = null;

            return returnValue;
        }

        /// <summary>
        /// Every two characters are one hex byte, e.g. "4A2F" gives 0x4A, 0x2F; an odd trailing
        /// character is dropped and a non-hex pair throws FormatException.
        /// </summary>
        public byte[] GetBytes(string content)
        {
            byte[] bytes = new byte[content.Length / 2];

            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(content.Substring(i * 2, 2), 16);
            }

            return bytes;
        }
    }
}
