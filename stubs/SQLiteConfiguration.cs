// Stand-in for database creation in the SQLite EF6 provider, which can't create, find or delete a
// database and gives EF no provider factory; queries go on to the provider's own services.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Linq;

namespace StartToBike.DAL
{
    public class SQLiteConfiguration : DbConfiguration, IDbProviderFactoryResolver
    {
        public SQLiteConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderServices("System.Data.SQLite", new SQLiteDatabaseServices());
            SetProviderFactoryResolver(this);
        }

        public DbProviderFactory ResolveProviderFactory(DbConnection connection)
        {
            return connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
        }
    }

    public class SQLiteDatabaseServices : DbProviderServices
    {
        private readonly DbProviderServices inner = (DbProviderServices)((IServiceProvider)
            System.Data.SQLite.EF6.SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest manifest, DbCommandTree tree)
        {
            return inner.CreateCommandDefinition(manifest, tree);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return inner.GetProviderManifestToken(connection);
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return inner.GetProviderManifest(manifestToken);
        }

        /// <summary>
        /// The SQLite EF6 provider gives no creation script. This one writes only create table
        /// statements, using EDM type names as column types and an autoincrement integer key for
        /// store-generated identities. It adds no foreign keys or indexes and ignores
        /// manifestToken.
        /// </summary>
        protected override string DbCreateDatabaseScript(string manifestToken, StoreItemCollection store)
        {
            var script = "";
            foreach (var set in store.GetItems<EntityContainer>().SelectMany(c => c.BaseEntitySets.OfType<EntitySet>()))
            {
                var type = set.ElementType;
                var columns = type.Properties.Select(p => "\"" + p.Name + "\" " + (p.IsStoreGeneratedIdentity
                    ? "integer primary key autoincrement" : p.TypeUsage.EdmType.Name + (p.Nullable ? "" : " not null"))).ToList();
                if (!type.Properties.Any(p => p.IsStoreGeneratedIdentity))
                    columns.Add("primary key (\"" + string.Join("\", \"", type.KeyMembers.Select(k => k.Name)) + "\")");
                script += "create table \"" + (set.Table ?? set.Name) + "\" (" + string.Join(", ", columns) + ");\n";
            }
            return script;
        }

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection store)
        {
            Run(connection, DbCreateDatabaseScript(null, store));
        }

        /// <summary>
        /// The database counts as existing only when it holds a non-system table, so a file with no
        /// tables is treated as missing. Delete drops those tables and leaves the file.
        /// </summary>
        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection store)
        {
            return Run(connection, Tables).Any();
        }

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection store)
        {
            Run(connection, string.Concat(Run(connection, Tables).Select(t => "drop table \"" + t + "\";")));
        }

        private const string Tables = "select name from sqlite_master where type = 'table' and name not like 'sqlite_%'";

        private static List<string> Run(DbConnection connection, string sql)
        {
            var rows = new List<string>();
            bool opened = connection.State != System.Data.ConnectionState.Open;
            if (opened) connection.Open();
            try
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    using (var reader = command.ExecuteReader())
                        while (reader.Read()) rows.Add(reader.GetString(0));
                }
            }
            finally
            {
                if (opened) connection.Close();
            }
            return rows;
        }
    }
}
