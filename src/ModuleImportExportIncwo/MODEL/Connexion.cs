using System;

namespace ModuleImportExportIncwo.MODEL
{
    class Connexion
    {

        public MySql.Data.MySqlClient.MySqlConnection connexion = new MySql.Data.MySqlClient.MySqlConnection();

        /// <summary>
        /// The first connection string, whose user and password come from the DB_USER and
        /// DB_PASSWORD settings (root and empty when unset), is tried with a test open; if that
        /// fails, the second one is used without being tested.
        /// </summary>
        public Connexion()
        {
            connexion = this.InitializeComponent();
        }
        public MySql.Data.MySqlClient.MySqlConnection InitializeComponent()
        {
            MySql.Data.MySqlClient.MySqlConnection connexionLocal = new MySql.Data.MySqlClient.MySqlConnection();
            try
            {
                    connexionLocal = new MySql.Data.MySqlClient.MySqlConnection("Server=localhost;Port=3306;Database=ht-incwo;User Id=" + (Environment.GetEnvironmentVariable("DB_USER") ?? "root") + ";Password=" + Environment.GetEnvironmentVariable("DB_PASSWORD") + ";");
                    connexionLocal.Open();
                    connexionLocal.Close();
            }
            catch (Exception)
            {
                connexionLocal = new MySql.Data.MySqlClient.MySqlConnection("Server=localhost;Port=3306;Database=ht-incwo;User Id=root;Password=;");
            }

            return connexionLocal;
        }

    }
}
