/*
 * Creates the whole schema of DatabaseContext in one step and removes it again. Up first creates
 * the tables that have no foreign keys, then the tables that refer to them, then inserts the seed
 * rows in the same dependency order, and adds the indexes last. Down drops dependent tables before
 * the tables they refer to. Column types follow the SQLite provider: int, long and enums become
 * INTEGER, double becomes REAL, and string, DateTime and decimal become TEXT. The inserted values
 * match those of DatabaseContext.SeedData.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace DataBase.Migrations
{
    /// <inheritdoc />
    public partial class Initial : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Event holds the enum's integer value; Message is the only nullable column, because
            // the entity declares it string?.
            migrationBuilder.CreateTable(
                name: "ApplicationLogs",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Date = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Event = table.Column<int>(type: "INTEGER", nullable: false),
                    Message = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // The Autoincrement annotation on Id makes SQLite never reuse an Id, even
                    // after the highest row is deleted.
                    table.PrimaryKey("PK_ApplicationLogs", x => x.Id);
                });

            // AcctFrom and AcctTo are INTEGER, like OperationHeaders.Acct, so the range can be
            // compared with that column directly.
            migrationBuilder.CreateTable(
                name: "Exchanges",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ExchangeType = table.Column<int>(type: "INTEGER", nullable: false),
                    Date = table.Column<DateTime>(type: "TEXT", nullable: false),
                    DateFrom = table.Column<DateTime>(type: "TEXT", nullable: false),
                    DateTo = table.Column<DateTime>(type: "TEXT", nullable: false),
                    AcctFrom = table.Column<long>(type: "INTEGER", nullable: false),
                    AcctTo = table.Column<long>(type: "INTEGER", nullable: false),
                    AppName = table.Column<string>(type: "TEXT", nullable: true),
                    AppKey = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Exchanges", x => x.Id);
                });

            // Discount is REAL because the entity uses double, unlike the decimal money columns
            // elsewhere, which are stored as TEXT.
            migrationBuilder.CreateTable(
                name: "ItemsGroups",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Path = table.Column<string>(type: "TEXT", nullable: true),
                    Discount = table.Column<double>(type: "REAL", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ItemsGroups", x => x.Id);
                });

            // Same shape as ItemsGroups but a separate table, so item groups and partner groups
            // have separate Id sequences and each table can hold a row with Id 1.
            migrationBuilder.CreateTable(
                name: "PartnersGroups",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Path = table.Column<string>(type: "TEXT", nullable: true),
                    Discount = table.Column<double>(type: "REAL", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PartnersGroups", x => x.Id);
                });

            // Id has no Autoincrement annotation because the context sets ValueGeneratedNever; the
            // rows take their Ids from EPaymentTypes, as the seed below shows.
            migrationBuilder.CreateTable(
                name: "PaymentTypes",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PaymentTypes", x => x.Id);
                });

            // Group and Key are plain strings here, whereas in Settings they are enum names
            // converted by the context; both pairs get a unique index at the end of Up.
            migrationBuilder.CreateTable(
                name: "Serializations",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Group = table.Column<string>(type: "TEXT", nullable: false),
                    Key = table.Column<string>(type: "TEXT", nullable: false),
                    Value = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Serializations", x => x.Id);
                });

            // Group and Key are TEXT, not INTEGER, because HasConversion<string> in the context
            // writes the enum member names; the unique index over them compares these texts.
            migrationBuilder.CreateTable(
                name: "Settings",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Group = table.Column<string>(type: "TEXT", nullable: false),
                    Key = table.Column<string>(type: "TEXT", nullable: false),
                    Value = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Settings", x => x.Id);
                });

            // Value is a decimal percentage stored as TEXT; 20 percent is written as 20, not 0.2,
            // as the seed rows show.
            migrationBuilder.CreateTable(
                name: "VATGroups",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Value = table.Column<decimal>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_VATGroups", x => x.Id);
                });

            // Created after PartnersGroups because its GroupId foreign key points there.
            migrationBuilder.CreateTable(
                name: "Partners",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Principal = table.Column<string>(type: "TEXT", nullable: true),
                    City = table.Column<string>(type: "TEXT", nullable: true),
                    Address = table.Column<string>(type: "TEXT", nullable: true),
                    Phone = table.Column<string>(type: "TEXT", nullable: true),
                    Email = table.Column<string>(type: "TEXT", nullable: true),
                    TaxNumber = table.Column<string>(type: "TEXT", nullable: true),
                    VATNumber = table.Column<string>(type: "TEXT", nullable: true),
                    BankName = table.Column<string>(type: "TEXT", nullable: true),
                    BankBIC = table.Column<string>(type: "TEXT", nullable: true),
                    IBAN = table.Column<string>(type: "TEXT", nullable: true),
                    DiscountCard = table.Column<string>(type: "TEXT", nullable: true),
                    Status = table.Column<int>(type: "INTEGER", nullable: false),
                    GroupId = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Partners", x => x.Id);
                    // SetNull: deleting a partner group clears GroupId on its partners instead of
                    // deleting them or failing.
                    table.ForeignKey(
                        name: "FK_Partners_PartnersGroups_GroupId",
                        column: x => x.GroupId,
                        principalTable: "PartnersGroups",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                });

            // Created after ItemsGroups and VATGroups, the two tables its foreign keys point to;
            // Code and Barcode are nullable, and Name is required.
            migrationBuilder.CreateTable(
                name: "Items",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Code = table.Column<string>(type: "TEXT", nullable: true),
                    Barcode = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Measure = table.Column<string>(type: "TEXT", nullable: true),
                    Status = table.Column<int>(type: "INTEGER", nullable: false),
                    GroupId = table.Column<int>(type: "INTEGER", nullable: true),
                    VATGroupId = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Items", x => x.Id);
                    // SetNull here too: the items of a deleted group stay, with no group.
                    table.ForeignKey(
                        name: "FK_Items_ItemsGroups_GroupId",
                        column: x => x.GroupId,
                        principalTable: "ItemsGroups",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                    // Restrict: a VAT group can not be deleted while an item uses it, even though
                    // VATGroupId itself may be null.
                    table.ForeignKey(
                        name: "FK_Items_VATGroups_VATGroupId",
                        column: x => x.VATGroupId,
                        principalTable: "VATGroups",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Amount is a decimal stored as TEXT; USN is nullable TEXT and ReceiptNumber is
            // INTEGER, and the two are indexed together below.
            migrationBuilder.CreateTable(
                name: "OperationHeaders",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    OperType = table.Column<int>(type: "INTEGER", nullable: false),
                    Acct = table.Column<long>(type: "INTEGER", nullable: false),
                    Date = table.Column<DateTime>(type: "TEXT", nullable: false),
                    PartnerId = table.Column<int>(type: "INTEGER", nullable: true),
                    PaymentType = table.Column<int>(type: "INTEGER", nullable: false),
                    Amount = table.Column<decimal>(type: "TEXT", nullable: false),
                    USN = table.Column<string>(type: "TEXT", nullable: true),
                    ReceiptNumber = table.Column<long>(type: "INTEGER", nullable: false),
                    FiscalMemoryNumber = table.Column<string>(type: "TEXT", nullable: true),
                    FiscalDeviceSerialNumber = table.Column<string>(type: "TEXT", nullable: true),
                    Note = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OperationHeaders", x => x.Id);
                    // Restrict: a partner with operations can not be deleted, which keeps the
                    // seeded retail customer in place once any operation refers to it.
                    table.ForeignKey(
                        name: "FK_OperationHeaders_Partners_PartnerId",
                        column: x => x.PartnerId,
                        principalTable: "Partners",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Multiplier is REAL (double). ItemId is required, so each additional code belongs to
            // exactly one item.
            migrationBuilder.CreateTable(
                name: "ItemsCodes",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ItemId = table.Column<int>(type: "INTEGER", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Measure = table.Column<string>(type: "TEXT", nullable: true),
                    Multiplier = table.Column<double>(type: "REAL", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ItemsCodes", x => x.Id);
                    // Cascade: deleting an item deletes its additional codes with it.
                    table.ForeignKey(
                        name: "FK_ItemsCodes_Items_ItemId",
                        column: x => x.ItemId,
                        principalTable: "Items",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // DocumentNumber is required TEXT, while SourceDocumentNumber is optional; all three
            // date columns are NOT NULL, so an unset DateTime is saved as its default value rather
            // than as null.
            migrationBuilder.CreateTable(
                name: "Documents",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    OperationHeaderId = table.Column<int>(type: "INTEGER", nullable: false),
                    DocumentType = table.Column<int>(type: "INTEGER", nullable: false),
                    DocumentNumber = table.Column<string>(type: "TEXT", nullable: false),
                    DocumentDate = table.Column<DateTime>(type: "TEXT", nullable: false),
                    SourceDocumentNumber = table.Column<string>(type: "TEXT", nullable: true),
                    SourceDocumentDate = table.Column<DateTime>(type: "TEXT", nullable: false),
                    TaxDate = table.Column<DateTime>(type: "TEXT", nullable: false),
                    DealPlace = table.Column<string>(type: "TEXT", nullable: true),
                    DealDescription = table.Column<string>(type: "TEXT", nullable: true),
                    Note = table.Column<string>(type: "TEXT", nullable: true),
                    RecipientName = table.Column<string>(type: "TEXT", nullable: true),
                    CreatorName = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Documents", x => x.Id);
                    // Cascade: deleting an operation header deletes its documents.
                    table.ForeignKey(
                        name: "FK_Documents_OperationHeaders_OperationHeaderId",
                        column: x => x.OperationHeaderId,
                        principalTable: "OperationHeaders",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Created after Items and OperationHeaders, both of which it refers to; all seven
            // quantity and money columns are decimals stored as TEXT.
            migrationBuilder.CreateTable(
                name: "OperationDetails",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    OperationHeaderId = table.Column<int>(type: "INTEGER", nullable: false),
                    ItemId = table.Column<int>(type: "INTEGER", nullable: false),
                    Qty = table.Column<decimal>(type: "TEXT", nullable: false),
                    Sign = table.Column<int>(type: "INTEGER", nullable: false),
                    BalancePrice = table.Column<decimal>(type: "TEXT", nullable: false),
                    Price = table.Column<decimal>(type: "TEXT", nullable: false),
                    BalanceVAT = table.Column<decimal>(type: "TEXT", nullable: false),
                    VAT = table.Column<decimal>(type: "TEXT", nullable: false),
                    Discount = table.Column<decimal>(type: "TEXT", nullable: false),
                    Amount = table.Column<decimal>(type: "TEXT", nullable: false),
                    Note = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OperationDetails", x => x.Id);
                    // Restrict: an item that appears on any operation line can not be deleted.
                    table.ForeignKey(
                        name: "FK_OperationDetails_Items_ItemId",
                        column: x => x.ItemId,
                        principalTable: "Items",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Cascade: deleting the header deletes its lines, and that in turn clears
                    // SourceId on their stock movements through the SetNull rule of Stores.
                    table.ForeignKey(
                        name: "FK_OperationDetails_OperationHeaders_OperationHeaderId",
                        column: x => x.OperationHeaderId,
                        principalTable: "OperationHeaders",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Created last among the tables because it refers to OperationDetails as well as to
            // Items.
            migrationBuilder.CreateTable(
                name: "Stores",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    OperType = table.Column<int>(type: "INTEGER", nullable: false),
                    SourceId = table.Column<int>(type: "INTEGER", nullable: true),
                    ItemId = table.Column<int>(type: "INTEGER", nullable: false),
                    Qty = table.Column<decimal>(type: "TEXT", nullable: false),
                    Price = table.Column<decimal>(type: "TEXT", nullable: false),
                    Date = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Stores", x => x.Id);
                    // Restrict: an item with stock movements can not be deleted.
                    table.ForeignKey(
                        name: "FK_Stores_Items_ItemId",
                        column: x => x.ItemId,
                        principalTable: "Items",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // SetNull: a movement outlives its source line; once the line is gone,
                    // SourceId is null.
                    table.ForeignKey(
                        name: "FK_Stores_OperationDetails_SourceId",
                        column: x => x.SourceId,
                        principalTable: "OperationDetails",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                });

            // The seed rows start here, after every table exists. The group rows come before Items
            // and Partners because those seed rows point to GroupId 1.
            migrationBuilder.InsertData(
                table: "ItemsGroups",
                columns: new[] { "Id", "Discount", "Name", "Path" },
                values: new object[] { 1, 0.0, "Base group", "-1-" });

            // Partner group 1 is the row that the retail customer's GroupId refers to.
            migrationBuilder.InsertData(
                table: "PartnersGroups",
                columns: new[] { "Id", "Discount", "Name", "Path" },
                values: new object[] { 1, 0.0, "Base group", "-1-" });

            // Ids 1 to 9 are the EPaymentTypes values cast to int in SeedData, and each Name is
            // the member name, so Cash is 1 and OwnAccountTransfer is 9.
            migrationBuilder.InsertData(
                table: "PaymentTypes",
                columns: new[] { "Id", "Name" },
                values: new object[,]
                {
                    { 1, "Cash" },
                    { 2, "Card" },
                    { 3, "Check" },
                    { 4, "Coupon" },
                    { 5, "OnCredit" },
                    { 6, "BankTransfer" },
                    { 7, "PayingCash" },
                    { 8, "Extern" },
                    { 9, "OwnAccountTransfer" }
                });

            // Inserted before Items because the base item's VATGroupId 2 must already exist; the
            // Code letters are the ones SeedData passes to the VATGroup constructor.
            migrationBuilder.InsertData(
                table: "VATGroups",
                columns: new[] { "Id", "Code", "Name", "Value" },
                values: new object[,]
                {
                    { 1, "А", "ДДС А", 0m },
                    { 2, "Б", "ДДС Б", 20m },
                    { 3, "В", "ДДС В", 20m },
                    { 4, "Г", "ДДС Г", 9m }
                });

            // The base item: GroupId 1, VATGroupId 2 (the 20 percent group), Status 0 as the
            // enum's default value, and an empty, not null, barcode.
            migrationBuilder.InsertData(
                table: "Items",
                columns: new[] { "Id", "Barcode", "Code", "GroupId", "Measure", "Name", "Status", "VATGroupId" },
                values: new object[] { 1, "", "1", 1, "pcs.", "Common item", 0, 2 });

            // The base partner: every optional column is null, with GroupId 1 and Status 0, the
            // defaults for the properties that SeedData leaves unset.
            migrationBuilder.InsertData(
                table: "Partners",
                columns: new[] { "Id", "Address", "BankBIC", "BankName", "City", "DiscountCard", "Email", "GroupId", "IBAN", "Name", "Phone", "Principal", "Status", "TaxNumber", "VATNumber" },
                values: new object[] { 1, null, null, null, null, null, null, 1, null, "Retail customer", null, null, 0, null, null });

            // The indexes come last; this one and those below mirror the HasIndex calls and the
            // foreign keys of the context.
            migrationBuilder.CreateIndex(
                name: "IX_ApplicationLogs_Date",
                table: "ApplicationLogs",
                column: "Date");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_DocumentType_DocumentNumber",
                table: "Documents",
                columns: new[] { "DocumentType", "DocumentNumber" });

            // Not declared with HasIndex in the context; EF adds an index for each foreign key
            // column, as it does for the GroupId, VATGroupId, PartnerId and SourceId indexes
            // below.
            migrationBuilder.CreateIndex(
                name: "IX_Documents_OperationHeaderId",
                table: "Documents",
                column: "OperationHeaderId");

            // Non-unique, like IX_Items_Code: as far as the database is concerned, two items may
            // share a barcode or a code.
            migrationBuilder.CreateIndex(
                name: "IX_Items_Barcode",
                table: "Items",
                column: "Barcode");

            migrationBuilder.CreateIndex(
                name: "IX_Items_Code",
                table: "Items",
                column: "Code");

            migrationBuilder.CreateIndex(
                name: "IX_Items_GroupId",
                table: "Items",
                column: "GroupId");

            migrationBuilder.CreateIndex(
                name: "IX_Items_Name",
                table: "Items",
                column: "Name");

            migrationBuilder.CreateIndex(
                name: "IX_Items_VATGroupId",
                table: "Items",
                column: "VATGroupId");

            // Lets a code be found in ItemsCodes without reading every row; it is not unique
            // either.
            migrationBuilder.CreateIndex(
                name: "IX_ItemsCodes_Code",
                table: "ItemsCodes",
                column: "Code");

            migrationBuilder.CreateIndex(
                name: "IX_ItemsCodes_ItemId",
                table: "ItemsCodes",
                column: "ItemId");

            migrationBuilder.CreateIndex(
                name: "IX_OperationDetails_ItemId",
                table: "OperationDetails",
                column: "ItemId");

            migrationBuilder.CreateIndex(
                name: "IX_OperationDetails_OperationHeaderId",
                table: "OperationDetails",
                column: "OperationHeaderId");

            migrationBuilder.CreateIndex(
                name: "IX_OperationHeaders_Acct",
                table: "OperationHeaders",
                column: "Acct");

            migrationBuilder.CreateIndex(
                name: "IX_OperationHeaders_Date",
                table: "OperationHeaders",
                column: "Date");

            migrationBuilder.CreateIndex(
                name: "IX_OperationHeaders_PartnerId",
                table: "OperationHeaders",
                column: "PartnerId");

            // USN comes first, so this index serves lookups by USN alone or by USN and
            // ReceiptNumber, but not by ReceiptNumber alone.
            migrationBuilder.CreateIndex(
                name: "IX_OperationHeaders_USN_ReceiptNumber",
                table: "OperationHeaders",
                columns: new[] { "USN", "ReceiptNumber" });

            migrationBuilder.CreateIndex(
                name: "IX_Partners_GroupId",
                table: "Partners",
                column: "GroupId");

            migrationBuilder.CreateIndex(
                name: "IX_Partners_Name",
                table: "Partners",
                column: "Name");

            // For lookups by tax number; it is not unique, so duplicates are not rejected here.
            migrationBuilder.CreateIndex(
                name: "IX_Partners_TaxNumber",
                table: "Partners",
                column: "TaxNumber");

            // Unique: inserting a second row with the same Group and Key fails, so code must
            // update the existing row instead.
            migrationBuilder.CreateIndex(
                name: "IX_Serializations_Group_Key",
                table: "Serializations",
                columns: new[] { "Group", "Key" },
                unique: true);

            // The same rule for Settings: one row per group name and key name.
            migrationBuilder.CreateIndex(
                name: "IX_Settings_Group_Key",
                table: "Settings",
                columns: new[] { "Group", "Key" },
                unique: true);

            // Declared by HasIndex and also implied by the foreign key, yet only this one index
            // results.
            migrationBuilder.CreateIndex(
                name: "IX_Stores_ItemId",
                table: "Stores",
                column: "ItemId");

            migrationBuilder.CreateIndex(
                name: "IX_Stores_SourceId",
                table: "Stores",
                column: "SourceId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops the tables in an order where no table is dropped while another remaining
            // table still refers to it; the tables without dependents go first.
            migrationBuilder.DropTable(
                name: "ApplicationLogs");

            migrationBuilder.DropTable(
                name: "Documents");

            migrationBuilder.DropTable(
                name: "Exchanges");

            migrationBuilder.DropTable(
                name: "ItemsCodes");

            migrationBuilder.DropTable(
                name: "PaymentTypes");

            migrationBuilder.DropTable(
                name: "Serializations");

            migrationBuilder.DropTable(
                name: "Settings");

            // Stores goes before OperationDetails, because its SourceId refers to
            // OperationDetails.
            migrationBuilder.DropTable(
                name: "Stores");

            // OperationDetails goes before both Items and OperationHeaders, which it refers to.
            migrationBuilder.DropTable(
                name: "OperationDetails");

            migrationBuilder.DropTable(
                name: "Items");

            // OperationHeaders goes before Partners, and Partners goes before PartnersGroups.
            migrationBuilder.DropTable(
                name: "OperationHeaders");

            // ItemsGroups and VATGroups go after Items, the only table that refers to them.
            migrationBuilder.DropTable(
                name: "ItemsGroups");

            migrationBuilder.DropTable(
                name: "VATGroups");

            migrationBuilder.DropTable(
                name: "Partners");

            // PartnersGroups is dropped last, after Partners, the only table that refers to it.
            migrationBuilder.DropTable(
                name: "PartnersGroups");
        }
    }
}
