/*
 * Computes a modulo-11 check digit over a string of digits for the CT-e and NF-e access key
 * builders, returning -1 if any step throws.
 */
using System;
using System.Globalization;

namespace ObvoNo.Map4Connect.Functions.Controller
{
    public class FunctionHelper
    {
        public static int CalculateVerifierDigit(string accessKey)
        {
            try
            {
                // The weight for each character is picked by its index from the left, so a key
                // longer than 43 characters or one holding a non-digit throws and gives -1.
                int[] w = new int[] { 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
                int soma = 0;

                for (int i = 0; i < accessKey.Length; i++)
                {
                    int calc = Convert.ToInt32(accessKey[i].ToString(CultureInfo.InvariantCulture)) * w[i];
                    soma = soma + calc;
                }

                int resto = soma % 11;

                int dv;
                // Remainders 0 and 1 give 0, and any other remainder r gives 11 - r. For example,
                // a sum of 101 leaves 2 and gives 9.
                if (resto > 1)
                {
                    dv = 11 - resto;
                }
                else
                {
                    dv = 0;
                }

                return dv;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
