using System;
using System.Globalization;
using System.Linq;

namespace JalvaTec.REINF.Monitoramento.Domain.Features.Cnpj
{
    using System;
    using System.Globalization;
    using System.Linq;


    public class Cnpj
    {
        /// <summary>
        /// Validador de CNPJ usando o padrão de 14 caracteres, sendo os 2 últimos dígitos verificadores.
        /// </summary>
        public static bool IsValid(string cnpj)
        {
            // Padrão CNPJ: 12 caracteres base + 2 dígitos verificadores (xxxxxxxxxxxxyz)
            if (string.IsNullOrEmpty(cnpj) || cnpj.Length != 14) return false;
            // Verifica se todos os dígitos são iguais (caso inválido comum)
            if (cnpj.All(c => c == cnpj[0])) return false;
            // Verifica se os dígitos verificadores são dígitos numéricos
            if (!char.IsDigit(cnpj[12]) || !char.IsDigit(cnpj[13])) return false;

            // The first twelve characters are the base; only the last two must be digits, so base
            // characters go through CharToValue instead.
            string baseCnpj = cnpj.Substring(0, 12);

            // The second check digit is computed over the base plus the first computed digit, so
            // this order is required.
            int dv1 = CalculateDigit(baseCnpj, PesosPrimeiroDV);
            int dv2 = CalculateDigit(baseCnpj + dv1.ToString(CultureInfo.InvariantCulture), PesosSegundoDV);

            // Converter dígitos verificadores extraídos para int
            int dv1Extraido = cnpj[12] - '0';
            int dv2Extraido = cnpj[13] - '0';

            // Both computed digits must match the last two characters.
            return dv1 == dv1Extraido && dv2 == dv2Extraido;
        }

        /// <summary>
        /// Twelve weights for the first digit; the second set has thirteen to cover the appended
        /// first digit.
        /// </summary>
        private static readonly int[] PesosPrimeiroDV = { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
        private static readonly int[] PesosSegundoDV = { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };

        /// <summary>
        /// Calcula o dígito verificador para uma string de entrada e um array de pesos.
        /// </summary>
        private static int CalculateDigit(string input, int[] weights)
        {
            if (input == null)
                throw new ArgumentNullException(nameof(input));
            if (weights == null)
                throw new ArgumentNullException(nameof(weights));
            if (input.Length != weights.Length)
                throw new ArgumentException("Tamanho da entrada deve ser igual ao tamanho dos pesos.");

            // Long keeps the sum from overflowing when base characters have large codes.
            long soma = 0;
            for (int i = 0; i < input.Length; i++)
            {
                // A base character above '9' yields a value over 9; only characters below '0' are
                // rejected.
                soma += CharToValue(input[i]) * weights[i];
            }

            int resto = (int)(soma % 11);
            // Remainders 0 and 1 map to digit 0, so the result is always 0 to 9; remainder 3 gives
            // 11 - 3 = 8.
            if (resto == 0 || resto == 1)
                return 0;
            else
                return 11 - resto;
        }

        /// <summary>
        /// Converte um caractere para seu valor numérico (código menos '0'), rejeitando valores negativos.
        /// </summary>
        private static int CharToValue(char c)
        {
            // Example: '7' gives 7.
            int val = c - '0';
            if (val < 0)
                throw new ArgumentException($"Caractere inválido para cálculo: {c}");
            return val;
        }
    }
}
