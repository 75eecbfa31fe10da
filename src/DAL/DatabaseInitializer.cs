/*
 * Initializer that drops and recreates the database whenever the model no longer matches it, and
 * seeds no data.
 */
using StartToBike.Models;
using System.Data.Entity;

namespace StartToBike.DAL
{
    public class DatabaseInitializer : DropCreateDatabaseIfModelChanges<DatabaseContext>
    {
    }
}
