using System.Data;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others
{
    /// <summary>
    /// Parametro de Entrada de Dados de Banco.
    /// </summary>
    public class ParameterDBVO
    {
        /// <summary>
        /// Objeto do valor.
        /// </summary>
        public object Value;

        /// <summary>
        /// Tipo do parametro de entrada.
        /// </summary>
        public SmartDbInputTypeValueEnum ParamType;

        /// <summary>
        /// Tipo que será apresentado o valor da variável no banco de dados.
        /// </summary>
        public DbType DbType;

        /// <summary>
        /// Se é somenta de saida.
        /// </summary>
        public bool Output;
    }
}
