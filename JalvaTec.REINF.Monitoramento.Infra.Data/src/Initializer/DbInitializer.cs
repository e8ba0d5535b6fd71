using System.Data.Entity;
using JalvaTec.REINF.Monitoramento.Infra.Data.Contexts;

namespace JalvaTec.REINF.Monitoramento.Infra.Data.Initializer
{
    /// <summary>
    /// Seeds the admin user on the first use of the context; the tables come from Scripts/ (no migrations).
    /// </summary>
    public class DbInitializer : IDatabaseInitializer<JallaTecDbContext>
    {
        public void InitializeDatabase(JallaTecDbContext context)
        {
            new MigrationConfiguration().CallSeed(context);
        }
    }
}
