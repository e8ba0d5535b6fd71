using System.Collections;
using System.Collections.Generic;

namespace System.Linq
{
    /// <summary>
    /// Classe para implementação dos métodos de extensão para lista, ou seja, para todas as classes filhas.
    /// </summary>
    public static class List
    {
        /// <summary>
        /// Método utilizado para dividir uma lista em partes, visto que em algumas parte do código há problemas,
        /// por exemlo, com uploads muito grandes.
        /// </summary>
        /// <param name="locations">Lista grande em que se deseja separar em listas menores.</param>
        /// <param name="nSize">Tamanho que será limitado cada sublista.</param>
        /// <returns>Retorna listas de locais nas menonres dimenções possíveis</returns>
        public static IEnumerable<List<T>> Split<T>(this List<T> locations,
            int nSize = 100)
        {
            // Yields consecutive chunks of nSize, the last possibly smaller. E.g. 250 items with
            // nSize 100 give 100, 100 and 50; an empty list yields nothing.
            for (int i = 0; i < locations.Count; i += nSize)
            {
                yield return locations.GetRange(i, Math.Min(nSize, locations.Count - i));
            }
        }
    }
}
