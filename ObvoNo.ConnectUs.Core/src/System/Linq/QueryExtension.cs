namespace System.Linq
{
    /// <summary>
    /// Criação dos métodos auxiliares das consultas.
    /// </summary>
    public static class QueryExtension
    {
        /// <summary>
        /// Retorna um TOP para a clausula de consulta.
        /// </summary>
        /// <param name="top">Valor do TOP em números inteiros.</param>
        /// <returns>Retorna o TOP para clausula de consulta</returns>
        public static string Top(this string select, int top)
        {
            // Zero or negative top leaves the text unchanged; otherwise "SELECT".Top(10) gives
            // "SELECT Top 10".
            return top <= 0 ? select : select + " Top " + top;
        }

        /// <summary>
        /// Retorna o FROM para clausula de consulta.
        /// </summary>
        /// <param name="table">Tabela para consulta, deve alias caso seja necessário.</param>
        /// <returns>Retorna a clausula FROM para consulta.</returns>
        public static string From(this string query,
            string table)
        {
            // The table text, alias included, is appended as given after " FROM ".
            return query + " FROM " + table;
        }
    }
}
