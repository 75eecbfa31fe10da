/*
 * Entity Framework context with one table set for each model class; the base constructor gets the
 * name DatabaseContext, which Entity Framework resolves as a connection string name or, failing
 * that, as a database name.
 */
using StartToBike.Models;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace StartToBike.DAL
{
    public class DatabaseContext : DbContext
    {

        public DatabaseContext()
            : base("DatabaseContext")
        {
        }
        public DbSet<Chat> Chats { get; set; }
        public DbSet<Invite> Invites { get; set; }
        public DbSet<Review> Reviews { get; set; }
        public DbSet<Ride> Rides { get; set; }
        public DbSet<Route> Routes { get; set; }
        public DbSet<Tour> Tours { get; set; }
        public DbSet<User> Users { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without this removal, table names would be pluralized; with it, Tour maps to a table
            // named Tour, not Tours.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
        }

    }
}
