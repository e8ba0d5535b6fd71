/*
 * Plain user summary with a long Id, name and email; it has no password.
 */
namespace JalvaTec.REINF.Monitoramento.Application.Features.Users.Queries
{
    public class UserQuery
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
    }
}
