/*
 * Configures code-first migrations for JallaTecDbContext and seeds one administrator user, matched
 * by e-mail. Seed calls AddUser, which inserts the user with a hashed default password or updates
 * the existing row, then saves. CallSeed exposes the protected Seed so other code can run the
 * seeding directly.
 */
using JalvaTec.REINF.Monitoramento.Domain.Users;
using JalvaTec.REINF.Monitoramento.Infra.Crypto;
using System.Linq;
using JalvaTec.REINF.Monitoramento.Domain;
using JalvaTec.REINF.Monitoramento.Infra.Data.Contexts;

namespace JalvaTec.REINF.Monitoramento.Infra.Data.Initializer
{
    public class MigrationConfiguration : System.Data.Entity.Migrations.DbMigrationsConfiguration<JallaTecDbContext>
    {
        public MigrationConfiguration()
        {
            // With automatic migrations off, schema changes reach the database only through
            // explicit migration classes.
            AutomaticMigrationsEnabled = false;
        }

        public void CallSeed(JallaTecDbContext context)
        {
            Seed(context);
        }

        protected override void Seed(JallaTecDbContext context)
        {
            AddUser(context);
        }

        private void AddUser(JallaTecDbContext context)
        {
            string defaultPassword = "321";
            var _user =
            new User()
            {
                Id = 1,
                Name = "Admin",
                Email = "admin@admin.com",
                Password = defaultPassword.GenerateHash(),
                Active = true
            };

            // Looking the admin up by Email lets the seed run repeatedly and leave one row, not
            // insert a duplicate each time.
            var alreadyExists =
                context.Users.Where(u => u.Email == _user.Email).FirstOrDefault();

            // On an existing row, SetValues copies the scalars, resetting the name to the default
            // while keeping the row's key and password hash.
            if (alreadyExists == null)
                context.Users.Add(_user);
            else
            {
                _user.Id = alreadyExists.Id;
                _user.Password = alreadyExists.Password;
                context.Entry(alreadyExists).CurrentValues.SetValues(_user);
            }
            context.SaveChanges();
        }
    }
}
