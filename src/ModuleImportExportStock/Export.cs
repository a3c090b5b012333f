/*
 * Reads pending rows from export_stock_movements and posts each one to the service as a
 * stock_movement. It then posts that movement's serial_lot rows, using the id the service
 * returned, and deletes both local rows once they are sent. Whenever any Inventaire movement
 * exists, only those are exported in that run. The created movements are passed to postMouvement,
 * which writes grouped summary rows into the second database through ConnexionDLUO. After any
 * failure, pending rows are checked product by product against the service, lien groups whose
 * product lookup returns not found are deleted, and the method pauses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using ModuleImportExportIncwo;
using ModuleImportExportIncwo.MODEL;
using MySql.Data.MySqlClient;
using ModuleImportExportIncwo.ParseXML;
using System.Xml.Serialization;


namespace ModuleImportExportStock
{
    class Export
    {
        #region fields
        /// <summary>
        /// Used as the user:password pair of HTTP Basic authentication; postIncwo and getIncwo
        /// Base64-encode it into every request's Authorization header.
        /// </summary>
        String credentials = "YOUR_INCWO_LOGIN:YOUR_INCWO_PASSWORD";
        /// <summary>
        /// Base address of the service's XML API, taken from the INCWO_URL environment variable
        /// when it is set; every request path is appended to it.
        /// </summary>
        String incwoUrl = Environment.GetEnvironmentVariable("INCWO_URL") ?? "https://ee-syrivel.incwo.example";
        #endregion

        /// <summary>
        /// Ce module permet d'exporter les mouvements de stock vers Incwo puis d'exporter leurs lots
        /// </summary>
        public void exportStockAndLot()
        {
            MySqlConnection connection = new MySql.Data.MySqlClient.MySqlConnection();
            MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand();
            MySqlConnection connection2 = new MySql.Data.MySqlClient.MySqlConnection();
            MySqlCommand cmd2 = new MySql.Data.MySqlClient.MySqlCommand();
            MySqlDataReader dataReader;
            // Two separate connections are needed: connection keeps the movement reader open for
            // the whole loop, while connection2 runs the lot lookups and deletes, since a MySQL
            // connection allows only one open reader at a time.
            connection = new Connexion().connexion;
            connection2 = new Connexion().connexion;
            connection.Open();

            MySqlCommand cmdInventaire = new MySqlCommand("SELECT * FROM `export_stock_movements` WHERE type = 'Inventaire' LIMIT 1", connection);
            dataReader = cmdInventaire.ExecuteReader();
            if (dataReader.Read())
            {
                // The probe's reader is still open, so the connection is closed and reopened
                // before the real query. If rows of type Inventaire and rows of other types both
                // exist, only the Inventaire rows are exported in this run.
                connection.Close();
                connection.Open();
                cmd = new MySql.Data.MySqlClient.MySqlCommand("SELECT id, customer_product_id, direction, quantity, moved_at, origin_warehouse_id, lien, type FROM `export_stock_movements` WHERE type = 'Inventaire' ORDER BY ID DESC", connection);
            }
            else
            {
                connection.Close();
                connection.Open();
                cmd = new MySql.Data.MySqlClient.MySqlCommand("SELECT id, customer_product_id, direction, quantity, moved_at, origin_warehouse_id, lien, type FROM `export_stock_movements` ORDER BY ID DESC", connection);
            }

            dataReader = cmd.ExecuteReader();
            string idMouvement = string.Empty;
            List<Mouvement> mouvements = new List<Mouvement>();
            bool start = true;
            try
            {
                try
                {
                    while (dataReader.Read())
                    {
                        if (start)
                        {
                            this.log("Démarrage du module export des stocks - " + DateTime.Now.ToString());
                            start = false;
                        }
                        Mouvement mouvement = new Mouvement();
                        string xml = string.Empty;
                        // Columns are read by their position in the SELECT list: 0 is the local id, 1
                        // the product, 2 the direction, 3 the quantity, 4 moved_at, 5 the warehouse, 6
                        // lien and 7 the type.
                        xml = @"<stock_movement><customer_product_id>" + dataReader[1] + @"</customer_product_id><direction>" + SecurityElement.Escape(dataReader[2].ToString()) + @"</direction><quantity>" + SecurityElement.Escape(dataReader[3].ToString()) + @"</quantity><moved_at>" + SecurityElement.Escape(dataReader[4].ToString()) + @"</moved_at><origin_warehouse_id>" + SecurityElement.Escape(dataReader[5].ToString()) + @"</origin_warehouse_id></stock_movement>";
                        // An error status from the service surfaces as a WebException and jumps to the
                        // catch block, with this row not yet deleted locally.
                        String rspXML = postIncwo(xml, incwoUrl + "/stock_movements/create_inside.xml");
                        XmlSerializer serializer = new XmlSerializer(typeof(Stock_movement));
                        using (TextReader reader = new StringReader(rspXML))
                        {
                            // The id the service assigned to the new movement, which both the lot
                            // posts and postMouvement need; the local id is never sent.
                            idMouvement = ((Stock_movement)serializer.Deserialize(reader)).Id;
                        }
                        mouvement.Id = idMouvement;
                        mouvement.Customer_product_id = dataReader[1].ToString();
                        mouvement.Lien = dataReader[6].ToString();
                        mouvement.Name = dataReader[7].ToString();
                        mouvements.Add(mouvement);
                        try
                        {
                            connection2.Open();
                            cmd2 = new MySql.Data.MySqlClient.MySqlCommand("SELECT lot_reference, customer_product_id, quantity, origin_warehouse_id, direction, peremption_date FROM export_serial_lot_movements eslm INNER JOIN export_stock_movements esm ON esm.id = eslm.id_stock_movement WHERE esm.id = @id", connection2);
                            // The lot query joins on the movement row, so it must run before that row is
                            // deleted below.
                            cmd2.Parameters.AddWithValue("@id", dataReader[0]);
                            using (MySqlDataReader dataReader2 = cmd2.ExecuteReader())
                            {
                                while (dataReader2.Read())
                                {
                                    xml = @"<serial_lot><lot_reference>" + SecurityElement.Escape(dataReader2[0].ToString()) + @"</lot_reference><stock_movement_id>" + idMouvement + @"</stock_movement_id><customer_product_id>" + dataReader2[1] + @"</customer_product_id><quantity>" + SecurityElement.Escape(dataReader2[2].ToString()) + @"</quantity><warehouse_id>" + SecurityElement.Escape(dataReader2[3].ToString()) + @"</warehouse_id><direction>" + SecurityElement.Escape(dataReader2[4].ToString()) + @"</direction><peremption_date>" + SecurityElement.Escape(dataReader2[5].ToString()) + @"</peremption_date></serial_lot>";
                                    postIncwo(xml, incwoUrl + "/serial_lot/serial_lots.xml");
                                }
                            }
                        }
                        finally
                        {
                            connection2.Close();

                            connection2.Open();
                            // Lots are deleted before their movement. The movement exists on the
                            // service once its post has returned, so both local rows are deleted
                            // even when a lot post fails; else the next run would create it again.
                            cmd2 = new MySqlCommand("DELETE FROM `export_serial_lot_movements` WHERE id_stock_movement = @id", connection2);
                            cmd2.Parameters.AddWithValue("@id", dataReader[0]);
                            cmd2.ExecuteNonQuery();
                            connection2.Close();
                            connection2.Open();
                            cmd2 = new MySqlCommand("DELETE FROM `export_stock_movements` WHERE id = @id", connection2);
                            cmd2.Parameters.AddWithValue("@id", dataReader[0]);
                            cmd2.ExecuteNonQuery();
                            connection2.Close();
                        }

                    }
                }
                finally
                {
                    if (mouvements.Count > 0)
                    {
                        // Also reached when the loop fails, so the movements already sent in
                        // this run are summarised as well.
                        postMouvement(mouvements);
                    }
                }


                connection.Close();
            }
            //On catch une possible erreur de la part d'INCWO, on attend 5min histoire d'être sûr est certain que ce ne soit pas le serveur qui soit down.
            catch (Exception e)
            {
                int id = 0;
                int idpro = 0;
                bool stopPurge = false;

                try
                {
                    // Serves as a reachability test: a WebException here sets stopPurge, which skips
                    // the purge entirely and goes straight to the pause.
                    getIncwo(incwoUrl + "/customer_products/list/496396.xml");

                    this.log("erreur du module export des stocks une attente de 5min est lancée pour continuer (Une purge des erreurs est lancée) " + DateTime.Now.ToString());
                    this.log(e.Message);
                    // on purge les données déjà envoyer/ou qui ont été envoyé
                    this.log("Purge des données " + DateTime.Now.ToString());
                }
                catch (WebException)
                {
                    this.log("erreur impossible de se connecter à INCWO une attente de 1h est lancée avant de retenter " + DateTime.Now.ToString());
                    this.log(e.Message);
                    stopPurge = true;
                }

                // Repeats until one full pass over the remaining rows finds every product on the
                // service; each pass whose lookup returns not found deletes one lien group and
                // starts again with a fresh query. Any other failure ends the purge.
                while (!stopPurge)
                {
                    // Reset on every pass, so a failure before any row is read, while id is still
                    // 0, deletes nothing.
                    id = 0;
                    try
                    {
                        connection.Close();
                        connection.Open();
                        cmd = new MySql.Data.MySqlClient.MySqlCommand("SELECT id, customer_product_id, direction, quantity, moved_at, origin_warehouse_id, lien, type FROM `export_stock_movements` ORDER BY ID DESC", connection);
                        dataReader = cmd.ExecuteReader();
                        while (dataReader.Read())
                        {
                            // id holds the row's lien, not its own id, so a failed lookup removes
                            // every movement that shares it. Example: rows 41 and 42 both have
                            // lien 9 for product 1200; a 404 for product 1200 deletes both rows
                            // and their lots.
                            id = Int32.Parse(dataReader[6].ToString());
                            idpro = Int32.Parse(dataReader[1].ToString());
                            getIncwo(incwoUrl + "/customer_products/show/496396/" + dataReader[1] + ".xml");
                        }
                        stopPurge = true; //pour ne pas boucler si secnd passage pour le pb est toujours en einte la boucle qui nous sors par un false ne se fait pas car pas capté le BDD remplie
                    }
                    catch (WebException ex)
                    {
                        // A lookup that fails without a not found answer, or a row without lien,
                        // deletes nothing, so the purge stops instead of repeating the same pass.
                        // Only not found tells that the service does not know the product; a
                        // transient error status such as 500 or 503 deletes nothing.
                        bool notFound = (ex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound;
                        stopPurge = id == 0 || !notFound;
                        if (id != 0)
                        {
                            if (notFound)
                            {

                                connection.Close();
                                connection.Open();
                                // The local ids are collected before the movement rows are
                                // deleted, because the lot rows are matched on those ids
                                // afterwards.
                                cmd = new MySql.Data.MySqlClient.MySqlCommand("SELECT id FROM `export_stock_movements` WHERE `lien` = " + id, connection);
                                dataReader = cmd.ExecuteReader();
                                List<string> ids = new List<string>();
                                while (dataReader.Read())
                                {
                                    ids.Add(dataReader[0].ToString());
                                }
                                connection.Close();
                                connection.Open();
                                this.log("Impossible de faire le mouvement de stock pour le produit : " + idpro.ToString() + " (le mouvement est donc annulé)");
                                cmd = new MySql.Data.MySqlClient.MySqlCommand("DELETE FROM `export_stock_movements` WHERE lien = " + id, connection);
                                dataReader = cmd.ExecuteReader();
                                foreach (string idStockMovement in ids)
                                {
                                    connection.Close();
                                    connection.Open();
                                    cmd = new MySql.Data.MySqlClient.MySqlCommand("DELETE FROM `export_serial_lot_movements` WHERE `id_stock_movement` = @id", connection);
                                    cmd.Parameters.AddWithValue("@id", idStockMovement);
                                    dataReader = cmd.ExecuteReader();
                                }
                            }
                        }
                    }
                }
                connection.Close();
                connection2.Close();
                // A pause of five minutes and ten seconds follows every failure, whether or not
                // the purge ran, before the method returns.
                Thread.Sleep(new TimeSpan(0, 5, 10));
            }
        }


        /// <summary>
        /// Writes one totalmouvements summary row for each run of consecutive movements that share
        /// a lien, then one mouvement row per movement pointing at that summary's id. mouvements[0]
        /// is read first, so the list must not be empty; exportStockAndLot calls this only when it
        /// has items.
        /// </summary>
        public void postMouvement(List<Mouvement> mouvements)
        {
            string lien = mouvements[0].Lien;
            string name = string.Empty;
            string id = string.Empty;
            Connexion connection = new Connexion();
            Connexion connection2 = new Connexion();
            ConnexionDLUO connectionDLUO = new ConnexionDLUO();
            ConnexionDLUO connectionDLUO2 = new ConnexionDLUO();
            MySqlCommand cmd = new MySqlCommand();
            MySqlCommand cmd2 = new MySqlCommand();
            foreach (Mouvement mouvement in mouvements)
            {
                // A new summary starts for the first movement, while id is still empty, or when
                // the lien changes; otherwise the movement reuses the current summary id.
                if (id == string.Empty || lien != mouvement.Lien)
                {
                    connection.connexion.Open();
                    cmd = new MySqlCommand("SELECT nom FROM `import_products` WHERE idIncwo = @idIncwo", connection.connexion);
                    cmd.Parameters.AddWithValue("@idIncwo", mouvement.Customer_product_id);
                    using (MySqlDataReader dataReader = cmd.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            // number counts the movements with this lien across the whole list,
                            // not only the current run of them. Example: if 6 movements share a
                            // lien, number starts at 6.
                            int number = 0;
                            foreach (Mouvement movement in mouvements)
                            {
                                if (mouvement.Lien == movement.Lien)
                                {
                                    number++;
                                }
                            }
                            if (mouvement.Name == "etiquette")
                            {
                                // For type etiquette the count is divided by the product's
                                // import_compound_products rows. A count of 0, or a failed
                                // TryParse, becomes 1, and a query error leaves 1 and closes the
                                // connection, so the divisor is never 0.
                                int repeat = 1;
                                try
                                {
                                    connection2.connexion.Open();
                                    cmd2 = new MySqlCommand("SELECT COUNT(id) FROM `import_compound_products` WHERE `idIncwoProduct` = @idIncwoProduct", connection2.connexion);
                                    cmd2.Parameters.AddWithValue("@idIncwoProduct", mouvement.Customer_product_id);
                                    using (MySqlDataReader dataReader1 = cmd2.ExecuteReader())
                                    {
                                        while (dataReader1.Read())
                                        {
                                            Int32.TryParse(dataReader1[0].ToString(), out repeat);
                                            if (repeat == 0)
                                            {
                                                repeat = 1;
                                            }
                                        }
                                    }
                                    connection2.connexion.Close();
                                }
                                catch (Exception ex)
                                {
                                    connection2.connexion.Close();
                                    this.log("Erreur dans copy des mouvements - " + DateTime.Now.ToString());
                                }
                                // Integer division drops the remainder: 6 movements over 3
                                // compound rows give 2, and 7 over 3 also give 2.
                                number = number / repeat;
                            }
                            connectionDLUO.connexion.Open();
                            // The last_insert_id in the same command returns the new summary's
                            // generated id, which becomes id for this movement and the rest of its
                            // group.
                            cmd2 = new MySqlCommand("INSERT INTO `totalmouvements`(`titel`, `etiquette`, `date`, `type`) VALUES (@titel, @etiquette, @date, @type);select last_insert_id()", connectionDLUO.connexion);
                            cmd2.Parameters.AddWithValue("@titel", dataReader[0].ToString());
                            cmd2.Parameters.AddWithValue("@etiquette", number.ToString());
                            cmd2.Parameters.AddWithValue("@date", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
                            cmd2.Parameters.AddWithValue("@type", mouvement.Name);
                            using (MySqlDataReader dataReader1 = cmd2.ExecuteReader())
                            {
                                while (dataReader1.Read())
                                {
                                    id = dataReader1[0].ToString();
                                }
                            }
                            connectionDLUO.connexion.Close();
                            // lien is updated only when the product's name was found, so a group
                            // whose product has no import_products row is looked up again on its
                            // next movement.
                            lien = mouvement.Lien;
                        }
                    }
                    connection.connexion.Close();
                }

                connectionDLUO2.connexion.Open();
                // Runs for every movement and links the service's movement id and the product id
                // to the current summary id.
                cmd = new MySqlCommand("INSERT INTO `mouvement`(`idTotalMouvements`, `idMouvementIncwo`, `nom`, `idIncwoProduct`) VALUES (@idTotalMouvements, @idMouvementIncwo, @nom, @idIncwoProduct)", connectionDLUO2.connexion);
                cmd.Parameters.AddWithValue("@idTotalMouvements", id);
                cmd.Parameters.AddWithValue("@idMouvementIncwo", mouvement.Id);
                cmd.Parameters.AddWithValue("@nom", mouvement.Name);
                cmd.Parameters.AddWithValue("@idIncwoProduct", mouvement.Customer_product_id);
                cmd.ExecuteReader();
                connectionDLUO2.connexion.Close();
            }
        }

        /// <summary>
        /// Méthode permettant de serialiser un objet en XML
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="anyobject"></param>
        /// <returns></returns>
        public static string SerializeToXml<T>(T anyobject)
        {
            // The serializer is built from the runtime type rather than T, so a derived object is
            // written with its own members; a null argument throws at GetType.
            XmlSerializer serializer = new XmlSerializer(anyobject.GetType());
            using (StringWriter textWriter = new StringWriter())
            {
                serializer.Serialize(textWriter, anyobject);
                return textWriter.ToString();
            }
        }
        /// <summary>
        /// Méthode permettant de réaliser un POST vers Incwo pour importer des produits
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="URL"></param>
        /// <returns></returns>
        public string postIncwo(string xml, string URL)
        {
            string responseXml = string.Empty;
            HttpWebRequest httpRequest = WebRequest.CreateHttp(URL);

            httpRequest.Method = "POST";
            // The body is UTF-8, and its byte length, not the string length, goes into
            // ContentLength, which must be set before the request stream is opened.
            byte[] bytes = Encoding.UTF8.GetBytes(xml);
            httpRequest.ContentType = "text/xml";
            httpRequest.ContentLength = bytes.Length;
            // Encoding.Default is the system ANSI code page, so how non-ASCII characters in the
            // credentials are encoded depends on the machine.
            httpRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(credentials));
            Stream stream = httpRequest.GetRequestStream();
            stream.Write(bytes, 0, bytes.Length);
            stream.Close();
            // GetResponse throws a WebException for error statuses, so only a success body is ever
            // returned to the caller for deserializing.
            using (Stream stream2 = httpRequest.GetResponse().GetResponseStream())
            {
                responseXml = new StreamReader(stream2).ReadToEnd();
            }
            return responseXml;
        }
        /// <summary>
        /// Méthode permettant de réaliser un GET vers Incwo pour obtenir des produits
        /// </summary>
        /// <param name="URL"></param>
        /// <returns></returns>
        public void getIncwo(string URL)
        {
            HttpWebRequest httpRequest = WebRequest.CreateHttp(URL);

            httpRequest.Method = "GET";
            httpRequest.ContentType = "text/xml";
            httpRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(credentials));
            // The response is disposed unread; the call matters only because it throws a
            // WebException when the request fails or returns an error status.
            using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpRequest.GetResponse())
            {
            }
        }
        /// <summary>
        /// Méthode permettant d'ajouter un LOG dans la table logs de la base de données
        /// </summary>
        /// <param name="log"></param>
        public void log(string log)
        {
            MySqlConnection connexion = new MySql.Data.MySqlClient.MySqlConnection();
            MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand();
            // Each message gets its own connection, so logging works while the caller's
            // connections hold open readers; a database error here propagates to the caller.
            connexion = new Connexion().connexion;
            connexion.Open();
            cmd = new MySqlCommand("INSERT INTO `logs`(`msg`) VALUES (@msg)", connexion);
            cmd.Parameters.AddWithValue("@msg", log);
            cmd.ExecuteReader();
            connexion.Close();
        }
    }
}
