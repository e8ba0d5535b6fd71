/*
 * Maps the User entity onto the TBUSERS table for Entity Framework, keyed on Id and with
 * upper-case column names.
 */
using JalvaTec.REINF.Monitoramento.Domain.Users;
using System.Data.Entity.ModelConfiguration;

namespace JalvaTec.REINF.Monitoramento.Infra.Data.Features.Users
{
    public class UserEntityConfiguration :
        EntityTypeConfiguration<User>
    {
        public UserEntityConfiguration() :
            base()
        {
            ToTable("TBUSERS")
                .HasKey(c => c.Id);

            Property(c => c.Id).HasColumnName("ID");
            // IsRequired makes Email, Name and Password non-nullable, so EF validation rejects
            // saving a user with any of them null.
            Property(c => c.Email).IsRequired().HasColumnName("EMAIL");
            Property(c => c.Name).IsRequired().HasColumnName("NAME");
            Property(c => c.Password).IsRequired().HasColumnName("PASSWORD");
            Property(c => c.Active).HasColumnName("ACTIVE");
        }
    }
}
