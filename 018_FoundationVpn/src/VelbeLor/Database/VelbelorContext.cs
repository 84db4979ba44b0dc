namespace Foundation.Vpn.VelbeLor.Database
{
    using System.Data.Entity;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The database context for the velbelor database
    /// </summary>
    public sealed class VelbelorContext : DbContext
    {
        /// <summary>
        /// Gets or sets the labels that classify event types
        /// </summary>
        public DbSet<Label> Labels
        {
            // The DbSet properties are public with setters so that DbContext can find and populate
            // them when it is initialized.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// Gets or sets the event names
        /// </summary>
        public DbSet<Event> Events
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// Gets or sets the navigation rules applied to events
        /// </summary>
        public DbSet<Rule> Rules
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// Removes the table name pluralizing convention from our model
        /// </summary>
        /// <param name="modelBuilder">The model builder to prepare</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // With pluralizing removed, each table takes the entity class name as its name, for
            // example Label rather than Labels. Any existing schema has to use those singular
            // names.
            modelBuilder.Conventions.Remove<System.Data.Entity.ModelConfiguration.Conventions.PluralizingTableNameConvention>();
        }
    }
}
