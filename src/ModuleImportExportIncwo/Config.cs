/*
 * Holds one row of settings from the config table: warehouse, login details and two flags that
 * request an action.
 */
namespace ModuleImportExportIncwo
{
    class Config
    {
        public string id_warehouse { get; set; }
        public string email_incwo_connexion { get; set; }
        public string password_incwo { get; set; }
        public string entrepo_code { get; set; }
        public bool startImport { get; set; }
        public bool updateModuleLocal { get; set; }
    }
}
