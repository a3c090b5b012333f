/*
 * Runs forever as a scheduler. Each pass reloads settings from the config table and runs the full
 * import. The import runs once per night in the 23h to 03h window, or whenever startImport is set.
 * Each pass then runs the stock and lot export and waits ten seconds. The dataImported flag
 * carries state between passes: a successful night import sets it to false, and hour 05 sets it
 * back to true. Progress and errors go to the logs table through log, which, like every other
 * helper here, builds its own Connexion per call.
 */
using ModuleImportExportIncwo.MODEL;
using ModuleImportExportIncwo.ParseXML;
using ModuleImportExportStock;
using MySql.Data.MySqlClient;
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml.Serialization;

namespace ModuleImportExportIncwo
{
    class Program
    {
        
        static void Main(string[] args)
        {
            ModuleImportExportStock.Import import = new ModuleImportExportStock.Import();
            ModuleImportExportStock.Export export = new ModuleImportExportStock.Export();

            Config config = new Config();

            // True means tonight's import is still due; false means it has finished and waits for
            // hour 05.
            bool dataImported = true;

            log("Lancement du programme - V1.87 - " + DateTime.Now.ToString());


            // i is set back to 0 after each pass, so the condition never fails and the loop ends
            // only when an exception leaves Main or the process stops.
            for (int i = 0; i < 1; i = 0)
            {
                string heureCourante = string.Empty;
                string jourCourant = string.Empty;
                DateTime currentDate = System.DateTime.Now;
                // HH gives the 24-hour hour as two digits, e.g. 00:30 gives "00", which the string
                // comparisons below rely on.
                heureCourante = currentDate.ToString("HH");
                // DayOfWeek.ToString gives the enum name, such as Monday, whatever the current
                // culture.
                jourCourant = currentDate.DayOfWeek.ToString();

                // Reloaded every pass, so a startImport set in the table is picked up within about
                // ten seconds.
                config = getConfig(config);
                //reset dataImported
                if (heureCourante == "05" && dataImported == false)
                {
                    Console.Clear();
                    // Only the first pass in hour 05 finds false. For example, a success at 23:00
                    // makes the passes from 00 to 03 skip the import; hour 05 resets the flag and
                    // the next run starts at 23:00.
                    dataImported = true;
                    log("Import terminé - " + System.DateTime.Now.ToString());
                }


                // Night window is 23h to 03h inclusive. Without the dataImported guard the full
                // import would repeat every pass all night; a manual request runs at once.
                bool importDeNuit = heureCourante=="23" || heureCourante=="00" || heureCourante=="01" || heureCourante=="02" || heureCourante=="03";
                if ((importDeNuit && dataImported == true) || config.startImport)
                {
                    // The stock alert request comes before the import and is sent only on a Monday
                    // run. A failed request is only logged and the import goes on.
                    if (jourCourant =="Monday")
                    {
                        try
                        {
                            HttpWebResponse webResponse = null;
                            HttpWebRequest httpWebRequest = WebRequest.CreateHttp("http://localhost/HT/php/API/sendEmailStockAlert.php");

                            httpWebRequest.Method = "GET";
                            using (webResponse = httpWebRequest.GetResponse() as HttpWebResponse)
                            {
                                // The body is read to the end and discarded; only an exception
                                // changes what happens next.
                                new StreamReader(webResponse.GetResponseStream()).ReadToEnd();
                            }
                        }
                        catch (Exception)
                        {
                            log("Erreur impossible d'envoyer le mail de stock alerte - " + System.DateTime.Now.ToString());
                        }

                    }

                    // Clears startImport and rereads the settings, so one manual request gives one
                    // run instead of a run every pass. Because this comes before the import, even
                    // a failing run clears the request.
                    config = updateConfig(config);
                    log("Démarrage du module import des données - " + System.DateTime.Now.ToString());
                    try
                    {
                        log("Démarrage du module import des produits - " + System.DateTime.Now.ToString());

                        import.importAllProducts();
                        log("Démarrage du module import des composant des produits - " + System.DateTime.Now.ToString());
                        import.compoundProductsAndLatInfosProduct();
                        log("Démarrage du module import des numéros de lots - " + System.DateTime.Now.ToString());
                        import.importAllSerialLots();
                        // With no warehouse id, the stock and stock alert steps are skipped and
                        // the other steps still run.
                        if (!string.IsNullOrWhiteSpace(config.id_warehouse))
                        {
                            log("Démarrage du module import des stock pour : "+getEntrepoName(config.id_warehouse) + " - " + System.DateTime.Now.ToString());
                            import.importAllStock(config);
                        }
                        log("Démarrage du module import des informations fournisseur - " + System.DateTime.Now.ToString());
                        import.importAllVendorPricings();
                        log("Démarrage du module import des catégories produits - " + System.DateTime.Now.ToString());
                        import.importAllProductCategories();
                        if (!string.IsNullOrWhiteSpace(config.id_warehouse))
                        {
                            log("Démarrage du module import des stock alert pour : "+ getEntrepoName(config.id_warehouse) + " - " + System.DateTime.Now.ToString());
                            import.importStockAlert(config);
                        }

                        // Set only after every step of a night run succeeded; on an exception it
                        // stays true, so the import is retried on a later pass, and a manual run
                        // leaves the night's import to come.
                        if (importDeNuit)
                        {
                            dataImported = false;
                        }
                        log("import des données terminé tous est OK - " + System.DateTime.Now.ToString());
                    }
                    catch (Exception e)
                    {
                        log("Erreur dans le module d'import le module ce relance - " + System.DateTime.Now.ToString());
                        log(e.Message);
                        // TimeSpan(1, 0, 10) is one hour and ten seconds. dataImported is still
                        // true, so a night failure at 23:05 is retried on the first pass after
                        // about 00:05.
                        Thread.Sleep(new TimeSpan(1, 0, 10));
                    }
                }
                
                try
                {
                    // Runs on every pass, whether or not an import ran; a failure is logged and
                    // the loop goes on.
                    export.exportStockAndLot();
                }
                catch (Exception e)
                {
                    log("Erreur dans le module d'export - " + System.DateTime.Now.ToString());
                    log(e.Message);
                }
                Thread.Sleep(new TimeSpan(0, 0, 10));
            }
        }

        //diagnostique
        public static void log(String log)
        {
            // Each message opens its own connection. A database error is not caught here and
            // reaches the caller, so at the startup message it leaves Main.
            Connexion connexion = new Connexion();
            connexion.connexion.Open();
            MySqlCommand insertCommand = new MySqlCommand("INSERT INTO `logs`(`msg`) VALUES (@msg)", connexion.connexion);
            insertCommand.Parameters.AddWithValue("@msg", log);
            insertCommand.ExecuteReader();
            connexion.connexion.Close();
        }

        public static void clearLog()
        {
            Connexion connexion = new Connexion();
            connexion.connexion.Open();
            // Empties logs and sets its auto-increment back to 1, so the next logged row gets id
            // 1.
            new MySqlCommand("DELETE FROM `logs`; ALTER TABLE `logs` AUTO_INCREMENT =1;", connexion.connexion).ExecuteReader();
            connexion.connexion.Close();
        }


        /// <summary>
        /// Gives a warehouse label for the log lines. It falls back to the id itself when no row
        /// matches, the name is empty or the query throws; e.g. an unknown id 42 returns "42".
        /// </summary>
        public static string getEntrepoName(string entrepoId)
        {
            string entrepoName = "";

            Connexion connexion = new Connexion();
            try
            {
                connexion.connexion.Open();
                MySqlCommand selectCommand = new MySqlCommand("SELECT `name` FROM `import_warehouses` WHERE `idWarehouse` = @idWarehouse;", connexion.connexion);
                selectCommand.Parameters.AddWithValue("@idWarehouse", entrepoId);
                MySqlDataReader reader = selectCommand.ExecuteReader();
                
                if (reader.Read())
                {
                    entrepoName = reader[0].ToString();
                }

                connexion.connexion.Close();
            }
            catch (Exception)
            {
                connexion.connexion.Close();
            }

            if (entrepoName == "")
            {
                return entrepoId;
            }
            else
            {
                return entrepoName;
            }
            
        }

        /// <summary>
        /// Fills and returns the Config it is given. Only the first row of the join is read. If
        /// there is none, every field keeps its earlier value, which on the first pass means null
        /// text and false flags. The inner join drops a config row whose id_warehouse has no
        /// import_warehouses entry.
        /// </summary>
        public static Config getConfig(Config config)
        {
            Connexion connexion = new Connexion();
            connexion.connexion.Open();
            MySqlDataReader reader = new MySqlCommand("SELECT `id_warehouse`, `email_incwo_connexion`, `password_incwo`, iw.entrepo_code, startImport, updateModuleLocal FROM `config` c INNER JOIN import_warehouses iw ON iw.idWarehouse = c.id_warehouse", connexion.connexion).ExecuteReader();
            if(reader.Read())
            {
                // Indexes follow the column order of the SELECT above.
                config.id_warehouse = reader[0].ToString();
                config.email_incwo_connexion = reader[1].ToString();
                config.password_incwo = reader[2].ToString();
                config.entrepo_code = reader[3].ToString();
                bool truefalse;
                // TryParse accepts only True or False text, case-insensitively; any other text
                // gives false. truefalse is reused for the second flag and overwritten there.
                bool.TryParse(reader[4].ToString(), out truefalse);
                config.startImport = truefalse;
                bool.TryParse(reader[5].ToString(), out truefalse);
                config.updateModuleLocal = truefalse;

            }
            connexion.connexion.Close();


            return config;
        }

        public static Config updateConfig(Config config)
        {
            Connexion connexion = new Connexion();
            connexion.connexion.Open();
            // The update has no WHERE clause, so it clears the flag on every config row.
            new MySqlCommand("UPDATE `config` SET `startImport`=0;", connexion.connexion).ExecuteReader();
            connexion.connexion.Close();

            return Program.getConfig(config);
        }

        /// <summary>
        /// Same pattern as updateConfig, applied to the updateModuleLocal flag.
        /// </summary>
        public static Config updateModuleLocal(Config config)
        {
            Connexion connexion = new Connexion();
            connexion.connexion.Open();
            new MySqlCommand("UPDATE `config` SET `updateModuleLocal`=0;", connexion.connexion).ExecuteReader();
            connexion.connexion.Close();

            return Program.getConfig(config);
        }
    }
}
