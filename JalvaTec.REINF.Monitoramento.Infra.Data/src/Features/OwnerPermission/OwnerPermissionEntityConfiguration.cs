/*
 * Maps owner permissions onto TBOWNERPERMISSIONS, pairing a required 14-character owner CNPJ with
 * a required user id.
 */
using JalvaTec.REINF.Monitoramento.Domain.Features.OwnerPermissions;
using System.Data.Entity.ModelConfiguration;

namespace JalvaTec.REINF.Monitoramento.Infra.Data.Features.OwnerPermission
{
    /// <summary>
    /// The type is fully qualified because, inside this namespace, the bare name OwnerPermission
    /// refers to the namespace itself.
    /// </summary>
    public class OwnerPermissionEntityConfiguration : EntityTypeConfiguration<Domain.Features.OwnerPermissions.OwnerPermission>
	{
        public OwnerPermissionEntityConfiguration()
        {
            ToTable("TBOWNERPERMISSIONS")
                .HasKey(c => c.Id);
            Property(c => c.Id)
                .HasColumnName("ID");
            Property(c => c.OwnerCnpj)
                .HasColumnName("OWNERCNPJ")
                .IsRequired()
                .HasMaxLength(14);
            Property(c => c.UserId)
                .HasColumnName("USERID")
                .IsRequired();
        }
    }
}
