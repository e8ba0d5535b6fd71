/*
 * Composite format strings whose {0} placeholder takes the identifier of a layout or mapper that
 * was not found.
 */
namespace ObvoNo.ConnectUs.Core.Interface.Constant.API
{
    public class APIConstants
    {
        public const string LayoutNotFound = "O leiaute com identificador: '{0}' não foi encontrado";
        public const string MapperNotFound = "O mapeador com identificador: '{0}' não foi encontrado";
    }
}
