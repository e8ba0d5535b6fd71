/*
 * Defines the Entity Framework 6 context shared by all four repositories, exposing users, owner
 * permissions, monitoring documents and messages as sets. The parameterless constructor decrypts
 * the configured connection string and builds a provider-specific connection, which the context
 * does not dispose. When the model is first built, an optional default schema is applied and each
 * entity configuration class in this assembly is registered.
 */
using JalvaTec.REINF.Monitoramento.Infra.Crypto;
using JalvaTec.REINF.Monitoramento.Domain.Users;
using JalvaTec.REINF.Monitoramento.Domain.Features.OwnerPermissions;
using System;
using System.Configuration;
using System.Data.Common;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using JalvaTec.REINF.Monitoramento.Domain.Features.MonitoringDocuments;
using JalvaTec.REINF.Monitoramento.Domain.Features.Messages;

namespace JalvaTec.REINF.Monitoramento.Infra.Data.Contexts
{
	/// <summary>
	/// Classe base de datasource.
	/// </summary>
	public class JallaTecDbContext : DbContext
	{
		/// <summary>
		/// Construtor padrão
		/// </summary>
		public JallaTecDbContext() : base(ReadConnectionString(), false) { }

		/// <summary>
		/// The "Name=" form makes EF read the named config entry as stored, without the decryption
		/// done by the parameterless constructor.
		/// </summary>
		public JallaTecDbContext(string connection = "Name=JallaTecDBContext")
			: base(connection)
		{
			Configuration.LazyLoadingEnabled = true;
		}

		/// <summary>
		/// Passing true gives the context ownership of the connection, so disposing the context
		/// also disposes it.
		/// </summary>
		protected JallaTecDbContext(DbConnection connection)
			: base(connection, true)
        {
		}

        public DbSet<User> Users { get; set; }
        public DbSet<OwnerPermission> OwnerPermission { get; set; }
        public DbSet<MonitoringDocument> Documents { get; set; }
        public DbSet<Message> Messages { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
		{
			// When the DbDefaultSchema setting is missing or empty, the provider's default schema
			// is kept.
			if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["DbDefaultSchema"]))
				modelBuilder.HasDefaultSchema(ConfigurationManager.AppSettings["DbDefaultSchema"]);

			// Registers each EntityTypeConfiguration class in this assembly, such as the document,
			// message and owner permission mappings.
			modelBuilder.Configurations.AddFromAssembly(Assembly.GetExecutingAssembly());

			base.OnModelCreating(modelBuilder);
		}

        /// <summary>
        /// The provider is chosen by substring of ProviderName, checked in order, so the first
        /// match wins; for example "System.Data.SqlClient" yields a SqlConnection.
        /// </summary>
        private static DbConnection ReadConnectionString()
        {
            var cryptography = new CryptographyHelper2();

            // If the JallaTecDBContext entry is absent, the indexer returns null and this line
            // throws before any provider check.
            var connString = cryptography.Decrypt(ConfigurationManager.
                ConnectionStrings["JallaTecDBContext"].ConnectionString, null);

            var provider = ConfigurationManager.
                ConnectionStrings["JallaTecDBContext"].ProviderName;

            if (provider.Contains("SqlClient"))
                return new SqlConnection(connString);
            if (provider.Contains("Oracle"))
                return new Oracle.ManagedDataAccess.Client.OracleConnection(connString);
            if (provider.Contains("SQLite"))
                return new System.Data.SQLite.SQLiteConnection(connString);

            // A provider name matching none of the three substrings makes the parameterless
            // constructor fail.
            throw new ArgumentException("Não foi possível identificar o 'providerName' configurado.");
        }
    }
}
