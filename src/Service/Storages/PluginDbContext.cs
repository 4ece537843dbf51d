using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Models;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Service.Storages
{
    /// <summary>
    /// Invoices in invoices.db of the host's data directory. The SQLite provider creates no tables,
    /// so the schema runs once per file. The attribute spares EF a scan for the configuration,
    /// which fails on this assembly's WPF types under Mono.
    /// </summary>
    [DbConfigurationType(typeof(PluginDbConfiguration))]
    internal sealed class PluginDbContext : DbContext
    {
        private const string Schema =
            "CREATE TABLE IF NOT EXISTS Invoices (Id INTEGER PRIMARY KEY AUTOINCREMENT, Number TEXT, OrderNumber TEXT, OrganizationName TEXT, " +
            "Address TEXT, Account TEXT, SellerNip TEXT, Document TEXT, Type INTEGER NOT NULL, Date DATETIME NOT NULL);" +
            "CREATE TABLE IF NOT EXISTS InvoiceLines (Id INTEGER PRIMARY KEY AUTOINCREMENT, ItemName TEXT, Quantity DECIMAL NOT NULL, " +
            "Price DECIMAL NOT NULL, InvoiceId INTEGER NOT NULL REFERENCES Invoices (Id) ON DELETE CASCADE);" +
            "CREATE INDEX IF NOT EXISTS IX_Invoice_Date ON Invoices (Date);";

        private static readonly HashSet<string> _createdFiles = [];

        static PluginDbContext()
        {
            Database.SetInitializer<PluginDbContext>(null);
        }

        public PluginDbContext()
            : base(new SQLiteConnection("Data Source=" + DatabasePath), true)
        {
            lock (_createdFiles)
            {
                if (_createdFiles.Add(DatabasePath))
                {
                    Database.ExecuteSqlCommand(Schema);
                }
            }
        }

        public DbSet<Invoice> Invoices { get; set; }

        private static string DatabasePath => Path.Combine(PluginContext.Integration.GetDataStorageDirectoryPath(), "invoices.db");
    }

    /// <summary>
    /// Registers the SQLite provider in code: a plug-in has no app.config.
    /// </summary>
    public sealed class PluginDbConfiguration : DbConfiguration, IDbProviderFactoryResolver
    {
        public PluginDbConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            SetProviderFactoryResolver(this);
        }

        // The netstandard build of SQLiteConnection reports no provider factory of its own.
        public DbProviderFactory ResolveProviderFactory(DbConnection connection) =>
            connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
    }
}
