/*
 * Maps messages onto the TBMESSAGES table with all three data columns NOT NULL; the context's
 * assembly scan picks it up.
 */
using JalvaTec.REINF.Monitoramento.Domain.Features.Messages;
using System.Data.Entity.ModelConfiguration;

namespace JalvaTec.REINF.Monitoramento.Infra.Data.Features.Messages
{
	public class MessageEntityConfiguration : EntityTypeConfiguration<Message>
	{
		public MessageEntityConfiguration()
		{
			ToTable("TBMESSAGES")
				.HasKey(c => c.Id);

			Property(c => c.Id)
				.HasColumnName("ID");
            // The Content property is stored in a column named MESSAGE.
            Property(c => c.Content)
                .HasColumnName("MESSAGE")
				.IsRequired();
            Property(c => c.Protocol)
                .HasColumnName("PROTOCOL")
                .IsRequired();
            Property(c => c.InsertDate)
                .HasColumnName("INSERTDATE")
                .IsRequired();
        }
	}
}
