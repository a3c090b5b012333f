/*
 * Checks each Import call against the ERP stub filled from seed.xml. Every test resets the
 * database, starts a new stub, calls one method and compares the resulting table rows with the
 * seed data. By default the stub pages its listings two entries at a time, so any listing of more
 * than two entries makes the import follow several pages. The last three tests call the HTTP and
 * insert helpers directly.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using ModuleImportExportStock;
using Stubs;
using Xunit;

namespace ModuleImportExportIncwo.Tests
{
    public class ImportTests : IDisposable
    {
        private readonly ErpStub erp;
        private readonly Import import;

        public ImportTests()
        {
            Db.Reset();
            erp = Erp.Start();
            import = new Import();
        }

        public void Dispose() => erp.Dispose();

        /// <summary>
        /// Builds a Config with only the warehouse id set, the value the stock and alert imports
        /// read in these tests.
        /// </summary>
        private static Config Warehouse(string id) => new Config { id_warehouse = id };

        [Fact]
        public void ImportAllProductsWritesEditorLinesAndARepeatedIdUpdatesItsRow()
        {
            Db.Exec("INSERT INTO import_products (idIncwo, nom) VALUES ('1', 'ancien')");
            import.importAllProducts();
            Assert.Equal(new[] { "1", "2", "3", "4" }, Db.Column("SELECT id FROM import_products ORDER BY id"));
            // The stub drops every data_editor_lines_ element unless the query has
            // include_data_editor_lines=1, so these columns fill only if the import asks for them.
            // Température and Dosage are expected as empty strings.
            Assert.Equal(new[] { "41002", "Rooibos vanille", "RB-VAN", "Rooibos à la vanille", "Afrique du Sud", "5 min", "", "", "3760000410028", "45", "0.25" },
                Db.Rows("SELECT idIncwo, nom, reference, `Nom commercial`, `Origine`, `Temps d’infusion`, `Température`, `Dosage`, Code_ean, Total_stock, weight_kg FROM import_products WHERE idIncwo = '41002'").Single());
            // 41001 is listed twice: the second listing updates the row, nom and reference stay.
            Assert.Equal(new[] { "Thé vert Sencha", "TV-SEN", "Sencha du Japon, récolte 2026", "", "151" },
                Db.Rows("SELECT nom, reference, `Nom commercial`, `label-front`, Total_stock FROM import_products WHERE idIncwo = '41001'").Single());
        }

        [Fact]
        public void CompoundProductsSkipLinesWithoutProductAndWriteQuantitiesWithADot()
        {
            // Under fr-FR the decimal separator is a comma, so expecting 2.5 with a dot checks
            // that the quantity is written regardless of the current culture. The finally block
            // restores the culture for later tests on this thread.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            try { import.compoundProductsAndLatInfosProduct(); }
            finally { CultureInfo.CurrentCulture = culture; }
            Assert.Equal(new[] { new[] { "41001", "41003", "2.5" }, new[] { "41002", "41003", "1" } },
                Db.Rows("SELECT idIncwoCompoundProducts, idIncwoProduct, master_quantity FROM import_compound_products ORDER BY id"));
        }

        [Fact]
        public void ACompoundLineThatCanNotBeWrittenIsLoggedAndTheNextLinesAreStillWritten()
        {
            // This CHECK constraint makes the insert for compound product 41001 fail; the finally
            // block drops it so it does not stay on the table if the call throws.
            Db.Exec("ALTER TABLE import_compound_products ADD CONSTRAINT refuse_41001 CHECK (idIncwoCompoundProducts <> '41001')");
            try { import.compoundProductsAndLatInfosProduct(); }
            finally { Db.Exec("ALTER TABLE import_compound_products DROP CONSTRAINT refuse_41001"); }
            // Only the 41002 line is expected to be written, and the failure is expected as the
            // only log row.
            Assert.Equal(new[] { "41002" }, Db.Column("SELECT idIncwoCompoundProducts FROM import_compound_products"));
            Assert.StartsWith("Impossible de télécharger le composant produit 41001 - ", Assert.Single(Db.Logs()));
        }

        [Fact]
        public void ImportAllSerialLotsReadsEveryPage()
        {
            import.importAllSerialLots();
            // Three lots over pages of two, so both pages must be read; a lot without a peremption
            // date is stored as an empty string.
            Assert.Equal(new[] {
                new[] { "9101", "41001", "L-2026-01", "3101", "120", "2027-06-30" },
                new[] { "9102", "41002", "L-2026-02", "3101", "45", "" },
                new[] { "9103", "41001", "L-2026-03", "3102", "30", "2027-09-30" } },
                Db.Rows("SELECT id_serial_lot, product_id, lot_reference, warehouse_id, quantity_cumul, peremption_date FROM import_serial_lots ORDER BY id"));
        }

        [Fact]
        public void ImportAllStockHoldsOnlyTheConfiguredWarehouse()
        {
            import.importAllStock(Warehouse("3101"));
            import.importAllStock(Warehouse("3102"));
            // After importing warehouse 3101 and then 3102, only the rows of 3102 are expected,
            // with ids again starting at 1, so each call empties the table and restarts its ids.
            Assert.Equal(new[] { new[] { "1", "41001", "3102", "30" }, new[] { "2", "41004", "3102", "200" } },
                Db.Rows("SELECT id, idIncwoProduct, warehouse_id, quantity FROM import_warehouses_stock ORDER BY id"));
        }

        [Fact]
        public void ImportAllVendorPricingsGivesOneRowPerSupplier()
        {
            import.importAllVendorPricings();
            // 41001 has two supplier rows in the seed, so it is expected twice, once per supplier
            // reference.
            Assert.Equal(new[] {
                new[] { "41001", "FRS-SEN-1", "10", "kg", "601" },
                new[] { "41001", "FRS-SEN-2", "5", "kg", "602" },
                new[] { "41002", "FRS-ROO", "1", "kg", "601" } },
                Db.Rows("SELECT idIncwoProduct, supplier_ref, min_quantity, min_quantity_unit, supplier_firm_id FROM import_vendor_pricings ORDER BY id"));
        }

        [Fact]
        public void ImportAllProductCategoriesLinksEveryProductListedUnderEachCategory()
        {
            import.importAllProductCategories();
            Assert.Equal(new[] { new[] { "801", "Thés" }, new[] { "802", "Coffrets" }, new[] { "803", "Accessoires" } },
                Db.Rows("SELECT id_category, name FROM import_product_categories ORDER BY id"));
            // Links are expected for each entry of every category's filtered product listing,
            // duplicates kept; 41001 appears twice under 801 because the seed lists that product
            // twice.
            Assert.Equal(new[] { "801:41001", "801:41002", "801:41001", "802:41003", "802:41004" },
                Db.Column("SELECT CONCAT(id_category, ':', idIncwoProduct) FROM import_product_lien_categories ORDER BY id"));
        }

        [Fact]
        public void ImportStockAlertStoresABlankThresholdAsZero()
        {
            import.importStockAlert(Warehouse("3101"));
            // The seed's blank alert threshold for 41002 is expected to be stored as 0.
            Assert.Equal(new[] { new[] { "41001", "3101", "20" }, new[] { "41002", "3101", "0" } },
                Db.Rows("SELECT idIncwoProduct, warehouse_id, alert_stock FROM import_stock_alert ORDER BY id"));
        }

        [Fact]
        public void GetIncwoListReturnsEveryPageInOrderWithItsQuery()
        {
            string url = Environment.GetEnvironmentVariable("INCWO_URL");
            // With per_page=1, the stub splits the three seed lots into three pages. getIncwoList
            // is expected to return one response body per page, in page order, with lot 910N on
            // page N.
            var pages = import.getIncwoList(url + "/serial_lots/list/496396.xml", "per_page=1");
            Assert.Equal(3, pages.Count);
            for (int page = 1; page <= 3; page++)
            {
                Assert.Contains("<current_page>" + page + "</current_page>", pages[page - 1]);
                Assert.Contains("<id>910" + page + "</id>", pages[page - 1]);
            }
        }

        [Fact]
        public void GetIncwoListGivesNothingWithoutPaginationAndThrowsWhenRefused()
        {
            string url = Environment.GetEnvironmentVariable("INCWO_URL");
            // The show path returns a bare product with no pagination block, for which
            // getIncwoList gives an empty list.
            Assert.Contains("<name>Rooibos vanille</name>", import.getIncwo(url + "/customer_products/show/496396/41002.xml"));
            Assert.Empty(import.getIncwoList(url + "/customer_products/show/496396/41002.xml"));
            // Id 1 matches no product, so the request falls through to the stub's 404, which
            // reaches the caller as a WebException carrying the response.
            var refused = Assert.Throws<WebException>(() => import.getIncwoList(url + "/customer_products/show/496396/1.xml"));
            Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)refused.Response).StatusCode);
        }

        [Fact]
        public void ReturnIdInsertGivesTheLastRowsFirstColumnOrZero()
        {
            // returnIdInsert runs the insert, then the select, and returns the first column of the
            // select's last row, or 0 when there is none. Here the select looks for 'b' before
            // such a row exists, so 0 comes back although the insert of 'a' ran.
            Assert.Equal(0, import.returnIdInsert("INSERT INTO logs (msg) VALUES ('a')", "SELECT id FROM logs WHERE msg = 'b'"));
            // Ordered by id, the last row is the one just inserted, so the result equals MAX(id).
            int id = import.returnIdInsert("INSERT INTO logs (msg) VALUES ('b')", "SELECT id FROM logs ORDER BY id");
            Assert.Equal(Db.Column("SELECT MAX(id) FROM logs")[0], id.ToString());
        }
    }
}
