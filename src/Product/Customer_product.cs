/*
 * Maps one customer_product XML element onto a plain object for XmlSerializer, with one public
 * string property per child element and two nested objects for the product's lines and
 * per-warehouse counts. Deserializing a response with a serializer built for this type fills each
 * property from the element named in its attribute. Child elements with no matching property are
 * skipped, and absent ones leave the property null. Every scalar is a string, so dates, amounts,
 * flags and ids pass through exactly as the service wrote them, and any conversion is left to
 * whoever reads the object.
 */
using System.Xml;
using System.Xml.Serialization;


namespace Product
{
    /// <summary>
    /// XmlSerializer matches element names case-sensitively and only through the ElementName
    /// strings, so renaming a C# property is harmless, while a changed ElementName quietly leaves
    /// that property null.
    /// </summary>
    [XmlRoot(ElementName = "customer_product")]
    public class Customer_product
    {
        [XmlElement(ElementName = "id")]
        public string Id { get; set; }
        [XmlElement(ElementName = "is_active")]
        public string Is_active { get; set; }
        [XmlElement(ElementName = "is_from_vendor")]
        public string Is_from_vendor { get; set; }
        [XmlElement(ElementName = "currency_id")]
        public string Currency_id { get; set; }
        [XmlElement(ElementName = "cost_currency_id")]
        public string Cost_currency_id { get; set; }
        [XmlElement(ElementName = "currency_exchange_rate_date")]
        public string Currency_exchange_rate_date { get; set; }
        [XmlElement(ElementName = "cost_currency_exchange_rate")]
        public string Cost_currency_exchange_rate { get; set; }
        [XmlElement(ElementName = "cost_currency_exchange_rate_date")]
        public string Cost_currency_exchange_rate_date { get; set; }
        [XmlElement(ElementName = "product_category_id")]
        public string Product_category_id { get; set; }
        [XmlElement(ElementName = "prev_product_category_id")]
        public string Prev_product_category_id { get; set; }
        [XmlElement(ElementName = "pos_has_no_quantity")]
        public string Pos_has_no_quantity { get; set; }
        [XmlElement(ElementName = "pos_tint_id")]
        public string Pos_tint_id { get; set; }
        /// <summary>
        /// Amounts come in pairs: the plain element and its _in_file_currency twin are read
        /// separately, and nothing here keeps them consistent, so a caller must pick the property
        /// that matches the currency it wants.
        /// </summary>
        [XmlElement(ElementName = "price")]
        public string Price { get; set; }
        [XmlElement(ElementName = "price_in_file_currency")]
        public string Price_in_file_currency { get; set; }
        [XmlElement(ElementName = "price_distributor")]
        public string Price_distributor { get; set; }
        [XmlElement(ElementName = "price_distributor_in_file_currency")]
        public string Price_distributor_in_file_currency { get; set; }
        [XmlElement(ElementName = "vat_id")]
        public string Vat_id { get; set; }
        [XmlElement(ElementName = "cost")]
        public string Cost { get; set; }
        /// <summary>
        /// The prev_ elements are read next to their current values as separate strings; nothing in
        /// this class compares or updates them.
        /// </summary>
        [XmlElement(ElementName = "prev_cost")]
        public string Prev_cost { get; set; }
        [XmlElement(ElementName = "cost_in_file_currency")]
        public string Cost_in_file_currency { get; set; }
        /// <summary>
        /// Timestamps stay strings, so deserialization applies no time zone or culture conversion
        /// to them.
        /// </summary>
        [XmlElement(ElementName = "created_at")]
        public string Created_at { get; set; }
        [XmlElement(ElementName = "creator_id")]
        public string Creator_id { get; set; }
        [XmlElement(ElementName = "modified_at")]
        public string Modified_at { get; set; }
        [XmlElement(ElementName = "modifier_id")]
        public string Modifier_id { get; set; }
        [XmlElement(ElementName = "vendor_cost_in_file_currency")]
        public string Vendor_cost_in_file_currency { get; set; }
        [XmlElement(ElementName = "weight_kg")]
        public string Weight_kg { get; set; }
        [XmlElement(ElementName = "weight_kg_unit")]
        public string Weight_kg_unit { get; set; }
        /// <summary>
        /// Because the stock is kept as text, a fractional quantity such as 12.5 survives
        /// unchanged; turning it into a number is left to the reader and must match the service's
        /// number format.
        /// </summary>
        [XmlElement(ElementName = "total_stock")]
        public string Total_stock { get; set; }
        [XmlElement(ElementName = "prev_total_stock")]
        public string Prev_total_stock { get; set; }
        [XmlElement(ElementName = "enter_prices_in_ttc")]
        public string Enter_prices_in_ttc { get; set; }
        [XmlElement(ElementName = "entered_price_in_ttc")]
        public string Entered_price_in_ttc { get; set; }
        [XmlElement(ElementName = "entered_price_in_ttc_in_file_currency")]
        public string Entered_price_in_ttc_in_file_currency { get; set; }
        [XmlElement(ElementName = "entered_price_distributor_in_ttc")]
        public string Entered_price_distributor_in_ttc { get; set; }
        [XmlElement(ElementName = "entered_price_distributor_in_ttc_in_file_currency")]
        public string Entered_price_distributor_in_ttc_in_file_currency { get; set; }
        [XmlElement(ElementName = "compound_product")]
        public string Compound_product { get; set; }
        [XmlElement(ElementName = "compound_product_stock_method_assembly")]
        public string Compound_product_stock_method_assembly { get; set; }
        [XmlElement(ElementName = "eco_participation_in_file_currency")]
        public string Eco_participation_in_file_currency { get; set; }
        /// <summary>
        /// Flags such as manage_serial_lots and has_peremption_date arrive as text, so code testing
        /// them has to compare the string the service returns rather than rely on a bool.
        /// </summary>
        [XmlElement(ElementName = "manage_serial_lots")]
        public string Manage_serial_lots { get; set; }
        [XmlElement(ElementName = "manage_serial_lots_out_order")]
        public string Manage_serial_lots_out_order { get; set; }
        [XmlElement(ElementName = "manage_serial_numbers")]
        public string Manage_serial_numbers { get; set; }
        [XmlElement(ElementName = "usage_count")]
        public string Usage_count { get; set; }
        [XmlElement(ElementName = "dimension_unit")]
        public string Dimension_unit { get; set; }
        [XmlElement(ElementName = "duration_unit_id")]
        public string Duration_unit_id { get; set; }
        [XmlElement(ElementName = "volume_unit")]
        public string Volume_unit { get; set; }
        [XmlElement(ElementName = "has_peremption_date")]
        public string Has_peremption_date { get; set; }
        [XmlElement(ElementName = "accounting_ref_world")]
        public string Accounting_ref_world { get; set; }
        [XmlElement(ElementName = "accounting_ref_cee")]
        public string Accounting_ref_cee { get; set; }
        [XmlElement(ElementName = "accounting_ref")]
        public string Accounting_ref { get; set; }
        [XmlElement(ElementName = "unit")]
        public string Unit { get; set; }
        [XmlElement(ElementName = "activity_classification_choice")]
        public string Activity_classification_choice { get; set; }
        [XmlElement(ElementName = "name")]
        public string Name { get; set; }
        [XmlElement(ElementName = "reference")]
        public string Reference { get; set; }
        [XmlElement(ElementName = "link_to_product")]
        public string Link_to_product { get; set; }
        [XmlElement(ElementName = "description")]
        public string Description { get; set; }
        [XmlElement(ElementName = "additional_public_infos")]
        public string Additional_public_infos { get; set; }
        /// <summary>
        /// These element names contain a hyphen, which a C# identifier cannot, so each property
        /// name drops it; only the ElementName string decides which element fills the property.
        /// </summary>
        [XmlElement(ElementName = "data_editor_lines_496396-1041139")]
        public string Data_editor_lines_4963961041139 { get; set; }
        [XmlElement(ElementName = "data_editor_lines_496396-1041144")]
        public string Data_editor_lines_4963961041144 { get; set; }
        [XmlElement(ElementName = "data_editor_lines_496396-1041149")]
        public string Data_editor_lines_4963961041149 { get; set; }
        [XmlElement(ElementName = "data_editor_lines_496396-1041134")]
        public string Data_editor_lines_4963961041134 { get; set; }
        [XmlElement(ElementName = "data_editor_lines_496396-1041154")]
        public string Data_editor_lines_4963961041154 { get; set; }
        [XmlElement(ElementName = "data_editor_lines_496396-1041129")]
        public string Data_editor_lines_4963961041129 { get; set; }
        [XmlElement(ElementName = "data_editor_lines_496396-1041124")]
        public string Data_editor_lines_4963961041124 { get; set; }
        [XmlElement(ElementName = "data_editor_lines_496396-1041159")]
        public string Data_editor_lines_4963961041159 { get; set; }
        [XmlElement(ElementName = "data_editor_lines_496396-1041164")]
        public string Data_editor_lines_4963961041164 { get; set; }
        [XmlElement(ElementName = "data_editor_lines_496396-1041169")]
        public string Data_editor_lines_4963961041169 { get; set; }
        /// <summary>
        /// Read as a nested object graph rather than a string, and null when the response has no
        /// customer_product_lines element.
        /// </summary>
        [XmlElement(ElementName = "customer_product_lines")]
        public Customer_product_lines Customer_product_lines { get; set; }
        /// <summary>
        /// The same applies to warehouse_products_counts: it is null when absent and is otherwise
        /// built through the Warehouse_products_counts mapping.
        /// </summary>
        [XmlElement(ElementName = "warehouse_products_counts")]
        public Warehouse_products_counts Warehouse_products_counts { get; set; }
        [XmlElement(ElementName = "code_ean")]
        public string Code_ean { get; set; }
    }
}
