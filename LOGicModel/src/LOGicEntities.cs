/*
 * Entity Framework 6 context exposing nine tables as DbSets. The parameterless constructor reads
 * the connection named LOGicEntities from configuration. Bands and Modes use the string
 * constructor and pass it the text built by GetConnectionString.DataSource.
 */
#pragma warning disable CS1591
#pragma warning disable CS8618

using System.Data.Entity;

#nullable enable

namespace LOGicModel
{
    public class LOGicEntities : DbContext
    {

        public LOGicEntities()
            : base("name=LOGicEntities")
        {
        }

        /// <summary>
        /// From https://www.connectionstrings.com/vfoxpro-oledb/
        /// </summary>
        /// <param name="initializerParm">the connection string or connection name for the context</param>
        public LOGicEntities(string initializerParm)
            : base(initializerParm)
        {
        }


        /// <summary>
        /// Left empty, so no model configuration is added in code.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }

        public virtual DbSet<Bandmstr> Bandmstrs { get; set; }
        public virtual DbSet<Mode> Modes { get; set; }
        public virtual DbSet<Pfxndx> Pfxndxes { get; set; }
        public virtual DbSet<Prefix> Prefixes { get; set; }
        public virtual DbSet<Membership> Memberships { get; set; }
        public virtual DbSet<Qslman> Qslmen { get; set; }
        public virtual DbSet<List> Lists { get; set; }
        public virtual DbSet<Logfield> Logfields { get; set; }
        public virtual DbSet<Radiomem> Radiomems { get; set; }
    }
}
