/*
 * Gives Entity Framework design-time tools a context built through the parameterless constructor
 * and its encrypted configuration path.
 */
using System.Data.Entity.Infrastructure;

namespace JalvaTec.REINF.Monitoramento.Infra.Data.Contexts
{
    public class DbContextFactory : IDbContextFactory<JallaTecDbContext>
	{
		public JallaTecDbContext Create()
		{
			return new JallaTecDbContext();
		}
	}
}
