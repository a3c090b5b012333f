/*
 * Runs the whole service through Service and follows its progress through the messages it writes
 * to the logs table. Service takes an optional clock argument: a start time, and with xN a clock
 * running N times faster. Each test resets the database and starts its own ERP stub when it needs
 * one. Waits are upper bounds polled by Db.WaitFor, while the fixed sleeps check that something
 * does not happen a second time. The last tests call Program's config, warehouse-name and log
 * helpers directly.
 */
using System;
using System.Linq;
using Stubs;
using Xunit;

namespace ModuleImportExportIncwo.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Prefix of the message logged when a whole import has ended.
        /// </summary>
        private const string Done = "import des données terminé tous est OK - ";

        public ProgramTests() => Db.Reset();

        /// <summary>
        /// Matches by prefix because each message carries a varying part after its " - ".
        /// </summary>
        private static int Count(string prefix) => Db.Logs().Count(m => m.StartsWith(prefix));

        [Fact]
        public void ServiceLogsItsStartThenExportsOnEveryPass()
        {
            using var erp = Erp.Start();
            using var service = new Service();
            // The start message is expected once, with its version. A movement inserted afterwards
            // must leave the table within 25 s and reach the stub without any import being
            // requested, and the process must still be running.
            Assert.True(Db.WaitFor(() => Count("Lancement du programme - V1.87 - ") == 1, 20));
            Db.Exec("INSERT INTO export_stock_movements (customer_product_id, direction, quantity, moved_at, origin_warehouse_id, lien, type) VALUES (41001, 'out', '1', '2026-12-18', '3101', 1, 'vente')");
            Assert.True(Db.WaitFor(() => Db.Column("SELECT COUNT(*) FROM export_stock_movements")[0] == "0", 25));
            Assert.Single(erp.StockMovements);
            Assert.False(service.HasExited);
        }

        [Fact]
        public void StartImportSetWhileRunningRunsTheWholeImportOnceAndIsReset()
        {
            using var erp = Erp.Start();
            using var service = new Service();
            Assert.True(Db.WaitFor(() => Count("Lancement du programme") == 1, 20));
            // Setting startImport while the service runs is expected to start one full import and
            // then clear the flag in the row.
            Db.Exec("UPDATE config SET startImport = 1");
            Assert.True(Db.WaitFor(() => Count(Done) == 1, 30));
            Assert.Equal("False", Db.Column("SELECT startImport FROM config")[0]);
            // Skip(1) drops the start message, and splitting on " - " keeps each message's text
            // without its trailing part.
            var steps = Db.Logs().Skip(1).Select(m => m.Split(" - ")[0]).ToList();
            Assert.Equal(new[] {
                "Démarrage du module import des données", "Démarrage du module import des produits",
                "Démarrage du module import des composant des produits", "Démarrage du module import des numéros de lots",
                "Démarrage du module import des stock pour : Entrepôt principal", "Démarrage du module import des informations fournisseur",
                "Démarrage du module import des catégories produits", "Démarrage du module import des stock alert pour : Entrepôt principal",
                "import des données terminé tous est OK" }, steps.Take(9));
            Assert.Equal("4", Db.Column("SELECT COUNT(*) FROM import_products")[0]);
            // Three stock rows are expected, those of the configured warehouse 3101 only.
            Assert.Equal("3", Db.Column("SELECT COUNT(*) FROM import_warehouses_stock")[0]);
            // A second end message after 11 s would mean the cleared flag had started another
            // import.
            System.Threading.Thread.Sleep(11000);
            Assert.Equal(1, Count(Done));
        }

        [Fact]
        public void NightImportRunsOnceAndSkipsTheWarehouseStepsWithoutAWarehouse()
        {
            // Without a warehouse, the stock and stock alert steps are expected to be skipped,
            // which leaves import_warehouses_stock empty.
            Db.Exec("UPDATE config SET id_warehouse = NULL");
            using var erp = Erp.Start();
            // The clock starts at night, which is expected to start one import on its own; the 11
            // s sleep checks that it runs only once.
            using var service = new Service("@2026-12-22 23:00:00");
            Assert.True(Db.WaitFor(() => Count(Done) == 1, 30));
            System.Threading.Thread.Sleep(11000);
            Assert.Equal(1, Count(Done));
            Assert.DoesNotContain(Db.Logs(), m => m.Contains("stock pour") || m.Contains("stock alert pour"));
            Assert.Equal("4", Db.Column("SELECT COUNT(*) FROM import_products")[0]);
            Assert.Equal("0", Db.Column("SELECT COUNT(*) FROM import_warehouses_stock")[0]);
        }

        [Fact]
        public void MondayImportAsksTheWebApplicationForTheMailAndDataImportedIsResetAtFive()
        {
            using var erp = Erp.Start();
            // The web application stub answers on port 80, where the Monday mail call is expected
            // once.
            using var webApp = new WebAppStub(80);
            // The clock runs 180 times faster, so the night run reaches 05h within a minute.
            using var service = new Service("@2026-12-21 03:00:00 x180");
            Assert.True(Db.WaitFor(() => Count(Done) == 1, 30));
            Assert.Equal(1, webApp.Calls);
            // At 180 times real speed, the two clock hours from 03:00 to 05:00 take 7200 / 180 =
            // 40 s, well within the 90 s wait; the import itself must not run again.
            Assert.True(Db.WaitFor(() => Count("Import terminé - ") == 1, 90));
            Assert.Equal(1, Count(Done));
        }

        [Fact]
        public void MondayMailFailureIsOnlyLogged()
        {
            Db.Exec("UPDATE config SET startImport = 1");
            using var erp = Erp.Start();
            // No web application stub is started here, so the Monday mail call fails; one error
            // message is expected, and the import still completes.
            using var service = new Service("@2026-12-21 10:00:00");
            Assert.True(Db.WaitFor(() => Count(Done) == 1, 30));
            Assert.Equal(1, Count("Erreur impossible d'envoyer le mail de stock alerte - "));
        }

        [Fact]
        public void ImportFailureIsLoggedAndTheServiceWaitsBeforeTryingAgain()
        {
            Environment.SetEnvironmentVariable("INCWO_URL", "http://localhost:" + Erp.FreePort());
            // With INCWO_URL on a port where nothing listens, the night import fails; the 12 s
            // sleep checks that no second start follows within that time.
            using var service = new Service("@2026-12-22 23:00:00");
            Assert.True(Db.WaitFor(() => Count("Erreur dans le module d'import le module ce relance - ") == 1, 30));
            System.Threading.Thread.Sleep(12000);
            Assert.Equal(1, Count("Démarrage du module import des données"));
            Assert.Equal(0, Count(Done));
        }

        [Fact]
        public void GetConfigReadsTheRowJoinedToItsWarehouseAndKeepsValuesWithoutOne()
        {
            Db.Exec("UPDATE config SET startImport = 1, updateModuleLocal = 1");
            // getConfig reads the config row joined to its warehouse. Once id_warehouse names a
            // warehouse with nothing to join, the same object is expected back with every value
            // unchanged, startImport included, although the row now holds 0.
            Config config = Program.getConfig(new Config());
            Assert.Equal(("3101", "stock@localhost", "stand-in", "EP", true, true),
                (config.id_warehouse, config.email_incwo_connexion, config.password_incwo, config.entrepo_code, config.startImport, config.updateModuleLocal));

            Db.Exec("UPDATE config SET id_warehouse = '9999', startImport = 0");
            Assert.Same(config, Program.getConfig(config));
            Assert.Equal("3101", config.id_warehouse);
            Assert.True(config.startImport);
        }

        [Fact]
        public void UpdateConfigAndUpdateModuleLocalResetTheirFlag()
        {
            Db.Exec("UPDATE config SET startImport = 1, updateModuleLocal = 1");
            // updateConfig is expected to clear only startImport, and updateModuleLocal only its
            // own flag, each in both the row and the returned object; the columns read back as
            // "False".
            Config config = Program.updateConfig(new Config());
            Assert.False(config.startImport);
            Assert.True(config.updateModuleLocal);
            config = Program.updateModuleLocal(config);
            Assert.False(config.updateModuleLocal);
            Assert.Equal(new[] { "False", "False" }, Db.Rows("SELECT startImport, updateModuleLocal FROM config").Single());
        }

        [Fact]
        public void GetEntrepoNameGivesTheNameOrTheIdItself()
        {
            Assert.Equal("Boutique", Program.getEntrepoName("3102"));
            // An id with no known warehouse name comes back unchanged.
            Assert.Equal("4242", Program.getEntrepoName("4242"));
        }

        [Fact]
        public void LogWritesARowAndClearLogRestartsIdsAtOne()
        {
            Program.log("premier");
            // Quotes inside a message are expected to be stored exactly as written.
            Program.log("deuxième d'un 'test'");
            Assert.Equal(new[] { "premier", "deuxième d'un 'test'" }, Db.Logs());
            // clearLog is expected to empty the table and restart its ids, so the next row gets id
            // 1.
            Program.clearLog();
            Assert.Empty(Db.Logs());
            Program.log("après");
            Assert.Equal(new[] { "1", "après" }, Db.Rows("SELECT id, msg FROM logs").Single());
        }
    }
}
