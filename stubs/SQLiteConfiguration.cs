// Stand-in for database creation in the SQLite EF6 provider, whose services can't create, find or
// delete a database, and whose netstandard connection gives EF no provider factory. Queries and
// commands go on to the provider's own services; tables are made from EF's store model.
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
    public class SQLiteConfiguration : DbConfiguration
    {
        public SQLiteConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderServices("System.Data.SQLite", new SQLiteDatabaseServices());
            SetProviderFactoryResolver(new SQLiteFactoryResolver());
        }
    }

    public class SQLiteFactoryResolver : IDbProviderFactoryResolver
    {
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

        protected override string DbCreateDatabaseScript(string manifestToken, StoreItemCollection store)
        {
            var script = "";
            foreach (var set in store.GetItems<EntityContainer>().SelectMany(c => c.BaseEntitySets.OfType<EntitySet>()))
            {
                    var columns = set.ElementType.Properties.Select(p => "\"" + p.Name + "\" " + (p.IsStoreGeneratedIdentity
                    ? "integer primary key autoincrement" : p.TypeUsage.EdmType.Name + (p.Nullable ? "" : " not null"))).ToList();
                if (!set.ElementType.Properties.Any(p => p.IsStoreGeneratedIdentity))
                    columns.Add("primary key (" + string.Join(", ", set.ElementType.KeyMembers.Select(k => "\"" + k.Name + "\"")) + ")");
                script += "create table \"" + (set.Table ?? set.Name) + "\" (" + string.Join(", ", columns) + ");\n";
            }
            return script;
        }

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection store)
        {
            Run(connection, DbCreateDatabaseScript(null, store), command => command.ExecuteNonQuery());
        }

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection store)
        {
            return Tables(connection).Any();
        }

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection store)
        {
            foreach (var table in Tables(connection))
                Run(connection, "drop table \"" + table + "\"", command => command.ExecuteNonQuery());
        }

        private List<string> Tables(DbConnection connection)
        {
            var tables = new List<string>();
            Run(connection, "select name from sqlite_master where type = 'table' and name not like 'sqlite_%'",
                command => { using (var reader = command.ExecuteReader()) while (reader.Read()) tables.Add(reader.GetString(0)); });
            return tables;
        }

        private static void Run(DbConnection connection, string sql, Action<DbCommand> execute)
        {
            bool opened = connection.State != System.Data.ConnectionState.Open;
            if (opened) connection.Open();
            try
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    execute(command);
                }
            }
            finally
            {
                if (opened) connection.Close();
            }
        }
    }
}
