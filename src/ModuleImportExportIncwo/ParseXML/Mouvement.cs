/*
 * Holds four text values, Name, Lien, Customer_product_id and Id, each behind a property that only
 * reads or writes its own private field.
 */
using System.Xml.Serialization;

namespace ModuleImportExportIncwo.ParseXML
{
    class Mouvement
    {
        private string name;
        private string lien;
        private string customer_product_id;
        private string id;

        public string Name { get => name; set => name = value; }
        public string Lien { get => lien; set => lien = value; }
        public string Customer_product_id { get => customer_product_id; set => customer_product_id = value; }
        public string Id { get => id; set => id = value; }
    }
}
