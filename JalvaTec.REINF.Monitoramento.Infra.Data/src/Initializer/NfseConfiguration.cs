namespace JalvaTec.REINF.Monitoramento.Infra.Data.Initializer
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class NfseConfiguration : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(NfseConfiguration));
        
        string IMigrationMetadata.Id
        {
            get { return "201806062349507_NfseConfiguration"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            CreateTable(
                "dbo.NfseConfigurations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        IdMunicipio = c.Int(nullable: false),
                        AliquotaIss = c.Decimal(nullable: false, precision: 5, scale: 2),
                        RegimeTributario = c.String(maxLength: 5),
                        Username = c.String(maxLength: 20),
                        Password = c.String(maxLength: 20),
                        Modelo = c.String(maxLength: 9),
                        CompanyId = c.Long(nullable: false),
                        AtualizarAliquota = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Companies", t => t.CompanyId, cascadeDelete: true)
                .Index(t => t.CompanyId);
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.NfseConfigurations", "CompanyId", "dbo.Companies");
            DropIndex("dbo.NfseConfigurations", new[] { "CompanyId" });
            DropTable("dbo.NfseConfigurations");
        }
    }
}
