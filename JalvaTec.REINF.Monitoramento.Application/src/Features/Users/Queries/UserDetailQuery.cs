/*
 * User read model returned by UsersService.GetById and ChangePassword, with no password field.
 */
namespace JalvaTec.REINF.Monitoramento.Application.Features.Users.Queries
{
    public class UserDetailQuery
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public bool Active { get; set; }
    }
}
