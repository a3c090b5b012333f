/*
 * Maps a stock_movement XML element to an object for XmlSerializer; each property binds to the
 * child element named in its attribute. Every value is kept as text, so dates, amounts and ids are
 * not parsed or checked during deserialization.
 */
using System.Xml.Serialization;

namespace ModuleImportExportIncwo
{
    /// <summary>
    /// XmlSerializer works only with public types, so this class is public.
    /// </summary>
    [XmlRoot(ElementName = "stock_movement")]
    public class Stock_movement
    {
        [XmlElement(ElementName = "saved")]
        public string Saved { get; set; }
        [XmlElement(ElementName = "id")]
        public string Id { get; set; }
        [XmlElement(ElementName = "created_at")]
        public string Created_at { get; set; }
        [XmlElement(ElementName = "updated_at")]
        public string Updated_at { get; set; }
        [XmlElement(ElementName = "creator_id")]
        public string Creator_id { get; set; }
        [XmlElement(ElementName = "modifier_id")]
        public string Modifier_id { get; set; }
        [XmlElement(ElementName = "customer_product_id")]
        public string Customer_product_id { get; set; }
        [XmlElement(ElementName = "origin_warehouse_id")]
        public string Origin_warehouse_id { get; set; }
        /// <summary>
        /// Held as text, so an empty or non-numeric quantity still deserializes without error; a
        /// missing element leaves the property null.
        /// </summary>
        [XmlElement(ElementName = "quantity")]
        public string Quantity { get; set; }
        [XmlElement(ElementName = "quantity_of_parent_or_me")]
        public string Quantity_of_parent_or_me { get; set; }
        [XmlElement(ElementName = "cash_value")]
        public string Cash_value { get; set; }
        [XmlElement(ElementName = "cash_value_on_sale")]
        public string Cash_value_on_sale { get; set; }
        [XmlElement(ElementName = "cash_value_on_purchase")]
        public string Cash_value_on_purchase { get; set; }
        [XmlElement(ElementName = "direction")]
        public string Direction { get; set; }
        [XmlElement(ElementName = "moved_at")]
        public string Moved_at { get; set; }
    }
}
