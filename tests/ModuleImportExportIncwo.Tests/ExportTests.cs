/*
 * Exercises the stock export against a fresh ERP stub and a reset database. Each test inserts rows
 * into export_stock_movements, grouped by their lien column, and into export_serial_lot_movements,
 * then runs Export.exportStockAndLot. It then compares what the stub recorded in StockMovements,
 * SerialLots and Stocks with the rows left in the database and the messages in the logs table.
 * Runs whose error path pauses for minutes go on a background thread, and the test polls with
 * Db.WaitFor instead of waiting for the call to return.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;
using ModuleImportExportStock;
using Stubs;
using Xunit;

namespace ModuleImportExportIncwo.Tests
{
    public class ExportTests : IDisposable
    {
        private readonly ErpStub erp;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from Db.Reset and a
        /// newly started stub, and Dispose closes that stub afterwards.
        /// </summary>
        public ExportTests()
        {
            Db.Reset();
            erp = Erp.Start();
        }

        public void Dispose() => erp.Dispose();

        /// <summary>
        /// Inserts one movement with a fixed moved_at in warehouse 3101, by default a sale of 3
        /// going out, and returns its id as text; MAX(id) picks the row just inserted because
        /// nothing else writes the table while a test sets up.
        /// </summary>
        private static string Movement(int product, int lien, string type = "vente", string direction = "out", string quantity = "3")
        {
            Db.Exec("INSERT INTO export_stock_movements (customer_product_id, direction, quantity, moved_at, origin_warehouse_id, lien, type) VALUES (@p0, @p1, @p2, '2026-12-18 09:30:00', '3101', @p3, @p4)",
                product, direction, quantity, lien, type);
            return Db.Column("SELECT MAX(id) FROM export_stock_movements")[0];
        }

        /// <summary>
        /// Attaches one lot to a movement by the id text that Movement returns; an empty reference
        /// or date is stored as given.
        /// </summary>
        private static void Lot(string movement, string reference, string peremption) =>
            Db.Exec("INSERT INTO export_serial_lot_movements (id_stock_movement, lot_reference, peremption_date) VALUES (@p0, @p1, @p2)", movement, reference, peremption);

        /// <summary>
        /// The table name is concatenated into the SQL, so only the fixed table names used below
        /// are passed.
        /// </summary>
        private static int Count(string table) => int.Parse(Db.Column("SELECT COUNT(*) FROM " + table)[0]);

        /// <summary>Runs the export on a background thread, since its failure path ends in a 5 min pause.</summary>
        private static void ExportInBackground() => new Thread(() => new Export().exportStockAndLot()) { IsBackground = true }.Start();

        /// <summary>
        /// One movement with one lot: the movement is expected to be posted first, then the lot
        /// carrying the id the stub gave that movement, and both source rows deleted.
        /// </summary>
        [Fact]
        public void ExportStockAndLotPostsEachMovementThenItsLotsAndDeletesThem()
        {
            Lot(Movement(41001, 5), "L-2026-01", "2027-06-30");
            new Export().exportStockAndLot();

            XElement posted = Assert.Single(erp.StockMovements);
            // The quantity stays unsigned as "3", with the direction sent separately, and moved_at
            // keeps the inserted text.
            Assert.Equal(("41001", "out", "3", "3101", "2026-12-18 09:30:00"), ((string)posted.Element("customer_product_id"), (string)posted.Element("direction"),
                (string)posted.Element("quantity"), (string)posted.Element("origin_warehouse_id"), (string)posted.Element("moved_at")));
            // Last() skips the lots seed.xml already put in the list; a stock_movement_id equal to
            // the posted id shows the lot was sent after its movement.
            XElement lot = erp.SerialLots.Last();
            Assert.Equal(((string)posted.Element("id"), "L-2026-01", "41001", "3", "3101", "out", "2027-06-30"), ((string)lot.Element("stock_movement_id"), (string)lot.Element("lot_reference"),
                (string)lot.Element("customer_product_id"), (string)lot.Element("quantity"), (string)lot.Element("warehouse_id"), (string)lot.Element("direction"), (string)lot.Element("peremption_date")));
            // For an out movement the stub adds the negated quantity to the stock row of the same
            // product and warehouse, so row 8101 is expected at its seed quantity less 3, that is
            // 117.
            Assert.Equal("117", (string)erp.Stocks.First(s => (string)s.Element("id") == "8101").Element("quantity"));
            Assert.Equal(0, Count("export_stock_movements"));
            Assert.Equal(0, Count("export_serial_lot_movements"));
            // A successful run is expected to leave exactly one log row, the start message.
            Assert.StartsWith("Démarrage du module export des stocks - ", Assert.Single(Db.Logs()));
        }

        /// <summary>
        /// Lien 1 holds a sale and lien 2 an Inventaire row. The first run is expected to send only
        /// the Inventaire movement and keep the sale; the second run sends what is left.
        /// </summary>
        [Fact]
        public void WhileAnInventaireRowExistsOnlyInventaireRowsAreSent()
        {
            Movement(41002, 1);
            Movement(41001, 2, "Inventaire", "in", "4");
            new Export().exportStockAndLot();
            Assert.Equal(new[] { "41002" }, Db.Column("SELECT customer_product_id FROM export_stock_movements"));
            Assert.Equal("41001", (string)Assert.Single(erp.StockMovements).Element("customer_product_id"));

            new Export().exportStockAndLot();
            Assert.Equal(0, Count("export_stock_movements"));
        }

        /// <summary>
        /// Four etiquette rows of product 41003 share lien 6, and one sale of 41001 is lien 5.
        /// Product 41003 is the idIncwoProduct of two compound rows, so its etiquette total is
        /// expected as 4 / 2 = 2, while the single sale totals 1. Titles come from import_products.
        /// </summary>
        [Fact]
        public void PostMouvementSummarisesEachLienAndDividesEtiquettesByCompoundRows()
        {
            Db.Exec("INSERT INTO import_products (idIncwo, nom) VALUES ('41001', 'Thé vert Sencha'), ('41003', 'Coffret découverte')");
            Db.Exec("INSERT INTO import_compound_products (idIncwoCompoundProducts, idIncwoProduct, master_quantity) VALUES ('41001', '41003', '2.5'), ('41002', '41003', '1')");
            Movement(41001, 5);
            for (int i = 0; i < 4; i++) Movement(41003, 6, "etiquette", "out", "1");
            new Export().exportStockAndLot();

            var totals = Db.Rows("SELECT id, titel, etiquette, type, date FROM dluo.totalmouvements ORDER BY id");
            Assert.Equal(new[] { "Coffret découverte", "2", "etiquette" }, totals[0].Skip(1).Take(3));
            Assert.Equal(new[] { "Thé vert Sencha", "1", "vente" }, totals[1].Skip(1).Take(3));
            // The date is expected as day/month/year followed by the time.
            Assert.Matches(@"^\d\d/\d\d/\d{4} \d\d:\d\d:\d\d$", totals[0][4]);
            // These expected dluo.mouvement rows assume the four etiquette movements are posted
            // before the sale. Each row links the stub's id for a posted movement to the total of
            // its lien, with the type and the product.
            var expected = erp.StockMovements.Select((m, i) => new[] { i < 4 ? totals[0][0] : totals[1][0], (string)m.Element("id"), i < 4 ? "etiquette" : "vente", (string)m.Element("customer_product_id") });
            Assert.Equal(expected, Db.Rows("SELECT idTotalMouvements, idMouvementIncwo, nom, idIncwoProduct FROM dluo.mouvement"));
        }

        /// <summary>
        /// The stub answers 422 for the unknown product 99999, so lien 7 fails; the run goes to the
        /// background because that path pauses. Both lien 7 movements and their lots are expected
        /// to be purged, and the lien 8 movement kept. The refusal is expected in the logs, and no
        /// movement in the stub.
        /// </summary>
        [Fact]
        public void AMovementTheServiceRefusesIsPurgedWithItsLienAndTheRestStays()
        {
            Movement(41002, 8);
            Lot(Movement(99999, 7), "L-X", "");
            Lot(Movement(99999, 7), "L-Y", "");
            ExportInBackground();
            Assert.True(Db.WaitFor(() => Count("export_stock_movements") == 1, 30));
            Assert.Equal(new[] { "41002" }, Db.Column("SELECT customer_product_id FROM export_stock_movements"));
            Assert.True(Db.WaitFor(() => Count("export_serial_lot_movements") == 0, 10));
            Assert.Contains("Impossible de faire le mouvement de stock pour le produit : 99999 (le mouvement est donc annulé)", Db.Logs());
            Assert.Empty(erp.StockMovements);
        }

        /// <summary>
        /// The stub accepts the movement but refuses its lot with 422, because lot_reference is
        /// blank. Since the movement now exists in the ERP, it is expected in dluo.mouvement with
        /// the stub's id, and both rows are expected deleted so the movement is not sent again.
        /// </summary>
        [Fact]
        public void AMovementCreatedBeforeALotIsRefusedIsSummarisedAndNotSentAgain()
        {
            Db.Exec("INSERT INTO import_products (idIncwo, nom) VALUES ('41001', 'Thé vert Sencha')");
            Lot(Movement(41001, 5), "", "");
            ExportInBackground();
            Assert.True(Db.WaitFor(() => Count("dluo.mouvement") == 1, 30));
            Assert.Equal((string)Assert.Single(erp.StockMovements).Element("id"), Db.Column("SELECT idMouvementIncwo FROM dluo.mouvement")[0]);
            Assert.Equal(0, Count("export_stock_movements"));
            Assert.Equal(0, Count("export_serial_lot_movements"));
        }

        /// <summary>Waits for the purge, then checks that it left that many movements and stopped querying.</summary>
        private static void AssertThePurgeStopsAndKeeps(int rows)
        {
            // The purge message marks that the run gave up; the 1 s sleep lets statements already
            // under way finish before counting starts.
            Assert.True(Db.WaitFor(() => Db.Logs().Any(m => m.StartsWith("Purge des données")), 30));
            Thread.Sleep(1000);
            // COM_SELECT is the server-wide count of SELECT statements, so it also counts the
            // test's own queries, including each call to Selects.
            long Selects() => long.Parse(Db.Column("SELECT VARIABLE_VALUE FROM information_schema.GLOBAL_STATUS WHERE VARIABLE_NAME = 'COM_SELECT'")[0]);
            long before = Selects();
            Thread.Sleep(2000);
            // At most 5 SELECTs in 2 s shows the export is not querying in a loop; the margin
            // covers the test's own queries.
            Assert.InRange(Selects() - before, 0, 5);
            Assert.Equal(rows, Count("export_stock_movements"));
        }

        /// <summary>
        /// Two cases are tested. The first is a refused movement whose lien is 0. The second, after
        /// Db.Reset, is a movement sent to a listener answering 503. In both cases the test expects
        /// the purge message, no further querying and every row kept, lots included.
        /// </summary>
        [Fact]
        public void APurgeDeletesNothingAndStopsForARowWithoutLienOrAnErrorOtherThanNotFound()
        {
            Movement(99999, 0);
            ExportInBackground();
            AssertThePurgeStopsAndKeeps(1);

            // A service that lists products but answers 503 to everything else.
            Db.Reset();
            // The using declaration closes this listener when the test ends; GetContext then
            // throws, which ends the loop through the empty catch.
            using var unavailable = new HttpListener();
            int port = Erp.FreePort();
            unavailable.Prefixes.Add("http://localhost:" + port + "/");
            unavailable.Start();
            new Thread(() =>
            {
                try
                {
                    // Each request gets an empty body, with status 200 for paths containing
                    // /list/, so those calls succeed with nothing in them, and status 503 for
                    // every other path.
                    for (HttpListenerContext context; (context = unavailable.GetContext()) != null; context.Response.Close())
                        context.Response.StatusCode = context.Request.Url.AbsolutePath.Contains("/list/") ? 200 : 503;
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            // Environment variables are process-wide, so the export started next sends its
            // requests to this listener.
            Environment.SetEnvironmentVariable("INCWO_URL", "http://localhost:" + port);
            Lot(Movement(41001, 5), "L-2026-01", "");
            ExportInBackground();
            AssertThePurgeStopsAndKeeps(1);
            Assert.Equal(1, Count("export_serial_lot_movements"));
        }

        [Fact]
        public void WithTheServiceUnreachableNothingIsPurgedAndTheWaitIsLogged()
        {
            // FreePort gives a port where nothing listens, so every connection is refused; the
            // test expects the connection message to be logged and neither row deleted.
            Environment.SetEnvironmentVariable("INCWO_URL", "http://localhost:" + Erp.FreePort());
            Lot(Movement(41001, 5), "L-2026-01", "");
            ExportInBackground();
            Assert.True(Db.WaitFor(() => Db.Logs().Any(m => m.StartsWith("erreur impossible de se connecter à INCWO")), 30));
            Assert.Equal(1, Count("export_stock_movements"));
            Assert.Equal(1, Count("export_serial_lot_movements"));
        }

        [Fact]
        public void SerializeToXmlWritesTheObjectsXml()
        {
            // SerializeToXml is expected to name the root stock_movement and to write each set
            // property as a child element with its text unchanged.
            XElement xml = XElement.Parse(Export.SerializeToXml(new Stock_movement { Id = "12", Quantity = "2.5" }));
            Assert.Equal(("stock_movement", "12", "2.5"), (xml.Name.LocalName, (string)xml.Element("id"), (string)xml.Element("quantity")));
        }
    }
}
