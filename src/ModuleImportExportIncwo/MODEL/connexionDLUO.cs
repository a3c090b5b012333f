/*
 * Builds a MySQL connection to the dluo database in the constructor, tests it, and stores it
 * closed in the public connexion field, replacing the field's initial empty connection.
 */
using System;

namespace ModuleImportExportIncwo.MODEL
{
    class ConnexionDLUO
    {

        public MySql.Data.MySqlClient.MySqlConnection connexion = new MySql.Data.MySqlClient.MySqlConnection();

        public ConnexionDLUO()
        {
            connexion = this.InitializeComponent();
        }
        /// <summary>
        /// Same settings and fallback as Connexion, but against the dluo database.
        /// </summary>
        public MySql.Data.MySqlClient.MySqlConnection InitializeComponent()
        {
            MySql.Data.MySqlClient.MySqlConnection connexionLocal = new MySql.Data.MySqlClient.MySqlConnection();
            try
            {
                connexionLocal = new MySql.Data.MySqlClient.MySqlConnection("Server=localhost;Port=3306;Database=dluo;User Id=" + (Environment.GetEnvironmentVariable("DB_USER") ?? "root") + ";Password=" + Environment.GetEnvironmentVariable("DB_PASSWORD") + ";");
                connexionLocal.Open();
                connexionLocal.Close();
            }
            catch (Exception)
            {
                connexionLocal = new MySql.Data.MySqlClient.MySqlConnection("Server=localhost;Port=3306;Database=dluo;User Id=root;Password=;");
            }

            return connexionLocal;
        }

    }
}
