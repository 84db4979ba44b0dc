using System.Data;
using System.Data.Entity;

namespace Velbelor.Windows.Logic.Database
{
    /// <summary>
    /// Entity Framework context exposing the label, event, rule and gprEvent sets.
    /// </summary>
    public sealed class VelbelorContext : DbContext
    {
        public DbSet<Label> Labels { get; set; }
        public DbSet<Event> Events { get; set; }
        public DbSet<Rule> Rules { get; set; }
        public DbSet<DbGprEvent> DbGprEvents { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without pluralization, convention-derived table names match class names. Each entity
            // here also names its table explicitly through a Table attribute.
            modelBuilder.Conventions.Remove<System.Data.Entity.ModelConfiguration.Conventions.PluralizingTableNameConvention>();
        }
    }
}
