/*
 * Maps monitoring documents onto the TBDOCUMENTS table, naming each column and setting which
 * columns are NOT NULL. Entity Framework finds this class through the context's assembly scan, so
 * the mapping takes effect without being registered anywhere else.
 */
using JalvaTec.REINF.Monitoramento.Domain.Features.MonitoringDocuments;
using System.Data.Entity.ModelConfiguration;

namespace JalvaTec.REINF.Monitoramento.Infra.Data.Features.Documents
{
	public class MonitoringDocumentEntityConfiguration : EntityTypeConfiguration<MonitoringDocument>
	{
		public MonitoringDocumentEntityConfiguration()
		{
			ToTable("TBDOCUMENTS")
				.HasKey(c => c.Id);

			// No key generation is set, so EF's convention for a single integer key makes Id a
			// database-generated identity.
			Property(c => c.Id)
				.HasColumnName("ID");
            Property(c => c.OriginalDocument)
                .HasColumnName("ORIGINALDOCUMENT")
                .IsRequired();
            Property(c => c.XmlSent)
                .HasColumnName("XMLSENT")
                .IsOptional();
            Property(c => c.XmlResponse)
                .HasColumnName("XMLRESPONSE")
                .IsOptional();
            Property(c => c.Protocol)
                .HasColumnName("PROTOCOL")
                .IsRequired();
            Property(c => c.Kind)
                .HasColumnName("KIND")
				.IsRequired();
            Property(c => c.DocId)
                .HasColumnName("DOCID")
                .IsRequired();
            Property(c => c.ReinfProtocol)
                .HasColumnName("REINF_PROTOCOL")
                .IsOptional();
            Property(c => c.OwnerID)
                .HasColumnName("OWNERID")
                .IsRequired();
            Property(c => c.OwnerName)
                .HasColumnName("OWNERNAME")
                .IsRequired();
            // Length 14 fits a CNPJ as bare digits only; the punctuated form has 18 characters and
            // would not fit.
            Property(c => c.OwnerCNPJ)
                .HasColumnName("OWNERCNPJ")
                .IsRequired()
                .HasMaxLength(14);
            Property(c => c.InsertDate)
                .HasColumnName("INSERTDATE")
                .IsRequired();
			Property(c => c.Status)
				.HasColumnName("STATUS")
				.IsRequired();
			Property(c => c.IntegrationDocument)
				.HasColumnName("INTEGRATIONDOCUMENT")
				.IsOptional();
            // Taker and provider CNPJs share the 14-character limit but, unlike OwnerCNPJ, may be
            // null.
            Property(c => c.TakerCNPJ)
                .HasColumnName("TAKERCNPJ")
                .IsOptional()
                .HasMaxLength(14);
            Property(c => c.ProviderCNPJ)
                .HasColumnName("PROVIDERCNPJ")
                .IsOptional()
                .HasMaxLength(14);
            Property(c => c.LastMessage)
                .HasColumnName("LASTMESSAGE")
                .IsOptional();
        }
	}
}
