/*
 * Defines the SQLite schema of the program through Entity Framework Core. The DbSet properties
 * name the tables. OnModelCreating adds indexes, delete rules between rows and enum-to-text
 * conversions, then calls SeedData for the rows a fresh database starts with. The Initial
 * migration mirrors this model, so changing the model needs a new migration before an existing
 * database follows it. Three delete rules appear: Cascade removes dependent rows, SetNull empties
 * their foreign key, and Restrict refuses the delete while dependents exist.
 */
using DataBase.Entities;
using Microsoft.EntityFrameworkCore;
using Telbebex.CommonLibrary.Enums;

namespace DataBase
{
    /// <summary>
    /// The program's database (SQLite): nomenclatures, operations with their lines, stock movements,
    /// documents, exports, settings, serialized screen values and the application log.
    /// </summary>
    public class DatabaseContext : DbContext
    {
        /// <summary>
        /// Id of the base item, partner, item group and partner group that can not be deleted.
        /// </summary>
        public const int BaseRecordId = 1;

        /// <summary>
        /// Takes options typed for DbContext rather than DatabaseContext; the design-time factory
        /// builds them the same way, with DbContextOptionsBuilder&lt;DbContext&gt;.
        /// </summary>
        public DatabaseContext(DbContextOptions<DbContext> options) : base(options)
        {
        }

        #region Tables

        /// <summary>
        /// EF names each table after its DbSet property, not the entity class: ItemCode rows live
        /// in a table named ItemsCodes, and Store rows in Stores.
        /// </summary>
        public DbSet<VATGroup> VATGroups { get; set; }
        public DbSet<ItemsGroup> ItemsGroups { get; set; }
        public DbSet<PartnersGroup> PartnersGroups { get; set; }
        public DbSet<Item> Items { get; set; }
        public DbSet<ItemCode> ItemsCodes { get; set; }
        public DbSet<Partner> Partners { get; set; }
        public DbSet<PaymentType> PaymentTypes { get; set; }
        public DbSet<OperationHeader> OperationHeaders { get; set; }
        public DbSet<OperationDetails> OperationDetails { get; set; }
        public DbSet<Store> Stores { get; set; }
        public DbSet<Document> Documents { get; set; }
        public DbSet<Exchange> Exchanges { get; set; }
        public DbSet<Setting> Settings { get; set; }
        public DbSet<Serialization> Serializations { get; set; }
        public DbSet<ApplicationLog> ApplicationLogs { get; set; }

        #endregion

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Item>(e =>
            {
                // Three separate non-unique indexes, so the database itself accepts duplicate
                // codes, barcodes and names.
                e.HasIndex(i => i.Code);
                e.HasIndex(i => i.Barcode);
                e.HasIndex(i => i.Name);
                // Deleting a group leaves its items without a group until SetDefaultGroup moves them.
                e.HasOne(i => i.Group).WithMany().HasForeignKey(i => i.GroupId).OnDelete(DeleteBehavior.SetNull);
                // Restrict: a VAT group that any item uses can not be deleted.
                e.HasOne(i => i.VATGroup).WithMany().HasForeignKey(i => i.VATGroupId).OnDelete(DeleteBehavior.Restrict);
                // Cascade: an item's additional codes are deleted with it.
                e.HasMany(i => i.Codes).WithOne().HasForeignKey(c => c.ItemId).OnDelete(DeleteBehavior.Cascade);
            });
            // Non-unique index over the additional codes, for lookups by code.
            modelBuilder.Entity<ItemCode>().HasIndex(c => c.Code);

            modelBuilder.Entity<Partner>(e =>
            {
                e.HasIndex(p => p.Name);
                e.HasIndex(p => p.TaxNumber);
                e.HasOne(p => p.Group).WithMany().HasForeignKey(p => p.GroupId).OnDelete(DeleteBehavior.SetNull);
            });

            // The Ids are the EPaymentTypes values given in SeedData, so the database must not
            // generate them.
            modelBuilder.Entity<PaymentType>().Property(p => p.Id).ValueGeneratedNever();

            modelBuilder.Entity<OperationHeader>(e =>
            {
                e.HasIndex(o => o.Acct);
                e.HasIndex(o => o.Date);
                // Composite index with USN first; it serves lookups by USN alone or by USN with
                // ReceiptNumber.
                e.HasIndex(o => new { o.USN, o.ReceiptNumber });
                // Restrict keeps a partner while any operation refers to it; the Cascade rule
                // below removes an operation's lines together with it.
                e.HasOne(o => o.Partner).WithMany().HasForeignKey(o => o.PartnerId).OnDelete(DeleteBehavior.Restrict);
                e.HasMany(o => o.Details).WithOne().HasForeignKey(d => d.OperationHeaderId).OnDelete(DeleteBehavior.Cascade);
            });
            // An item that appears on any operation line can not be deleted.
            modelBuilder.Entity<OperationDetails>()
                .HasOne(d => d.Item).WithMany().HasForeignKey(d => d.ItemId).OnDelete(DeleteBehavior.Restrict);

            modelBuilder.Entity<Store>(e =>
            {
                e.HasIndex(s => s.ItemId);
                e.HasOne(s => s.Item).WithMany().HasForeignKey(s => s.ItemId).OnDelete(DeleteBehavior.Restrict);
                // Deleting an operation line keeps its stock movements and only clears their
                // SourceId.
                e.HasOne(s => s.Source).WithMany().HasForeignKey(s => s.SourceId).OnDelete(DeleteBehavior.SetNull);
            });

            modelBuilder.Entity<Document>(e =>
            {
                e.HasIndex(d => new { d.DocumentType, d.DocumentNumber });
                // Documents are deleted together with their operation header.
                e.HasOne(d => d.OperationHeader).WithMany().HasForeignKey(d => d.OperationHeaderId).OnDelete(DeleteBehavior.Cascade);
            });

            modelBuilder.Entity<Setting>(e =>
            {
                // Stored by name, so that the values stay right when the enums grow.
                e.Property(s => s.Group).HasConversion<string>();
                e.Property(s => s.Key).HasConversion<string>();
                // Unique, so each group holds a key at most once; a second insert of the same pair
                // fails.
                e.HasIndex(s => new { s.Group, s.Key }).IsUnique();
            });
            // Serialized values get the same uniqueness; their Group and Key are plain strings, so
            // no conversion is needed.
            modelBuilder.Entity<Serialization>().HasIndex(s => new { s.Group, s.Key }).IsUnique();
            modelBuilder.Entity<ApplicationLog>().HasIndex(l => l.Date);

            // HasData rows become InsertData calls in migrations, so changing a seed value here
            // needs a new migration to reach an existing database.
            SeedData(modelBuilder);
        }

        /// <summary>
        /// The rows a first start needs before any user could enter them: the VAT groups of the fiscal
        /// devices (Bulgaria: А 0 %, Б 20 %, В 20 %, Г 9 %), the base item and partner groups, the base
        /// partner and item, and the payment types.
        /// </summary>
        private static void SeedData(ModelBuilder modelBuilder)
        {
            // HasData needs explicit key values; the Ids 1 to 4 fixed here are what the base
            // item's VATGroupId 2 refers to.
            modelBuilder.Entity<VATGroup>().HasData(
                new VATGroup("ДДС А", "А", 0M) { Id = 1 },
                new VATGroup("ДДС Б", "Б", 20M) { Id = 2 },
                new VATGroup("ДДС В", "В", 20M) { Id = 3 },
                new VATGroup("ДДС Г", "Г", 9M) { Id = 4 });

            // Both group tables get a row with Id BaseRecordId, and the base partner and the base
            // item point to it.
            modelBuilder.Entity<ItemsGroup>().HasData(
                new ItemsGroup { Id = BaseRecordId, Name = "Base group", Path = "-1-", Discount = 0 });
            modelBuilder.Entity<PartnersGroup>().HasData(
                new PartnersGroup { Id = BaseRecordId, Name = "Base group", Path = "-1-", Discount = 0 });

            modelBuilder.Entity<Partner>().HasData(
                new Partner { Id = BaseRecordId, Name = "Retail customer", GroupId = BaseRecordId });
            // The barcode is empty, not null; VATGroupId 2 selects the 20 % group seeded above.
            modelBuilder.Entity<Item>().HasData(
                new Item { Id = BaseRecordId, Code = "1", Barcode = string.Empty, Name = "Common item", Measure = "pcs.", GroupId = BaseRecordId, VATGroupId = 2 });

            // Each Id is the enum value and each Name is the enum member name, so the rows can be
            // read back as EPaymentTypes.
            modelBuilder.Entity<PaymentType>().HasData(
                new PaymentType { Id = (int)EPaymentTypes.Cash, Name = nameof(EPaymentTypes.Cash) },
                new PaymentType { Id = (int)EPaymentTypes.Card, Name = nameof(EPaymentTypes.Card) },
                new PaymentType { Id = (int)EPaymentTypes.Check, Name = nameof(EPaymentTypes.Check) },
                new PaymentType { Id = (int)EPaymentTypes.Coupon, Name = nameof(EPaymentTypes.Coupon) },
                new PaymentType { Id = (int)EPaymentTypes.OnCredit, Name = nameof(EPaymentTypes.OnCredit) },
                new PaymentType { Id = (int)EPaymentTypes.BankTransfer, Name = nameof(EPaymentTypes.BankTransfer) },
                new PaymentType { Id = (int)EPaymentTypes.PayingCash, Name = nameof(EPaymentTypes.PayingCash) },
                new PaymentType { Id = (int)EPaymentTypes.Extern, Name = nameof(EPaymentTypes.Extern) },
                new PaymentType { Id = (int)EPaymentTypes.OwnAccountTransfer, Name = nameof(EPaymentTypes.OwnAccountTransfer) });
        }
    }
}
