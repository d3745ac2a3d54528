/*
 * Checks that a serialization service stores one value per screen and per column. The subclass
 * builds one element per screen with a default text. The test changes that element and saves it
 * with Update. A second service over the same database file then reads the value back. Switching
 * that second service to another screen still gives the default, so stored values are keyed by
 * screen as well as by column.
 */
using System.Collections.Generic;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.Serialization;
using DataBase.Repositories;
using Infrastructure.Services.Serialization;
using Xunit;

namespace Infrastructure.Tests
{
    public class SerializationServiceTests
    {
        private enum EScreens { Sale, Report }

        private enum EColumns { NameWidth }

        /// <summary>A screen service like the programs' ones: one key per screen with its first width.</summary>
        private class ScreenSerialization : AbstractSerializationService<EScreens, EColumns>
        {
            public ScreenSerialization(ISerializationRepository storage) : base(storage)
            {
            }

            /// <summary>
            /// Each call replaces the whole element map, so the indexer afterwards serves only the
            /// screen passed here. The text "90" is what the element holds until a value has been
            /// stored for that screen.
            /// </summary>
            public override void InitSerializationData(EScreens group)
            {
                serializationData = new Dictionary<EColumns, ISerializationElement>
                {
                    { EColumns.NameWidth, new SerializationElement<EScreens, EColumns>(storage, EColumns.NameWidth, group, "90") }
                };
            }
        }

        [Fact]
        public void ColumnWidthIsStoredPerScreenAndReadBack()
        {
            using var db = new TempDatabase();
            var service = new ScreenSerialization(new SerializationRepository(db.Options));
            service.InitSerializationData(EScreens.Sale);
            Assert.Equal(90d, service[EColumns.NameWidth].ParseTo<double>());

            service[EColumns.NameWidth].SetValue<double>(123.5);
            service.Update();

            var reread = new ScreenSerialization(new SerializationRepository(db.Options));
            reread.InitSerializationData(EScreens.Sale);
            Assert.Equal(123.5, reread[EColumns.NameWidth].ParseTo<double>());
            reread.InitSerializationData(EScreens.Report);
            Assert.Equal(90d, reread[EColumns.NameWidth].ParseTo<double>());
        }
    }
}
