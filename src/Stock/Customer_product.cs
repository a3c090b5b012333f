/*
 * Maps one customer_product XML element onto a plain object through XmlSerializer, with one string
 * property per child element and no parsing, validation or link between fields. Every value stays
 * as raw text, so the caller converts numbers, flags and dates itself. A missing child leaves its
 * property null, while an empty child such as <price/> gives an empty string, so later code must
 * tell these two cases apart.
 */
using System.Xml.Serialization;

namespace Stock
{
    /// <summary>
    /// The root name applies only when this type is the document root. Inside customer_products,
    /// the list's own element name sets the tag, and here that name is the same.
    /// </summary>
    [XmlRoot(ElementName = "customer_product")]
    public class Customer_product
    {
        /// <summary>
        /// XmlSerializer needs a public getter and setter on each mapped property. When writing, it
        /// skips any property that is still null, so an unset Id produces no id element at all.
        /// </summary>
        [XmlElement(ElementName = "id")]
        public string Id { get; set; }
        /// <summary>
        /// Flag fields like this one are strings, not bool, so the feed's literal is kept exactly
        /// as sent. A bool property would make deserialization fail on any value other than the XML
        /// Schema forms true, false, 1 and 0.
        /// </summary>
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
        /// Prices, costs and rates are kept as strings, so no culture rules apply while reading. A
        /// caller converting "12.50" should parse with an invariant culture, because a culture that
        /// uses a comma as the decimal separator would read it differently or fail.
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
        /// <summary>
        /// Cost and Prev_cost are separate elements, and nothing here keeps one in step with the
        /// other when either is set.
        /// </summary>
        [XmlElement(ElementName = "cost")]
        public string Cost { get; set; }
        [XmlElement(ElementName = "prev_cost")]
        public string Prev_cost { get; set; }
        [XmlElement(ElementName = "cost_in_file_currency")]
        public string Cost_in_file_currency { get; set; }
        /// <summary>
        /// Timestamps are not converted to DateTime, so the text keeps whatever format and offset
        /// the source wrote.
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
        /// Stock figures also arrive as text. A value such as "3.5" is kept here but would fail a
        /// later int parse.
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
        /// <summary>
        /// Compound-product settings are read like any other field, and the class enforces no rule
        /// between this field and Compound_product_stock_method_assembly.
        /// </summary>
        [XmlElement(ElementName = "compound_product")]
        public string Compound_product { get; set; }
        [XmlElement(ElementName = "compound_product_stock_method_assembly")]
        public string Compound_product_stock_method_assembly { get; set; }
        [XmlElement(ElementName = "eco_participation_in_file_currency")]
        public string Eco_participation_in_file_currency { get; set; }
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
        /// <summary>
        /// Code_ean stays a string, which keeps the leading zeros that a numeric type would drop.
        /// </summary>
        [XmlElement(ElementName = "code_ean")]
        public string Code_ean { get; set; }
        [XmlElement(ElementName = "accounting_ref")]
        public string Accounting_ref { get; set; }
        [XmlElement(ElementName = "unit")]
        public string Unit { get; set; }
        [XmlElement(ElementName = "activity_classification_choice")]
        public string Activity_classification_choice { get; set; }
        [XmlElement(ElementName = "name_vendor")]
        public string Name_vendor { get; set; }
        /// <summary>
        /// Element names match case-sensitively, so a child written as Name instead of name is not
        /// bound and this property stays null.
        /// </summary>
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
        [XmlElement(ElementName = "alert_stock")]
        public string Alert_stock { get; set; }
        [XmlElement(ElementName = "type_of_product_id")]
        public string Type_of_product_id { get; set; }
        /// <summary>
        /// XmlSerializer skips child elements that have no matching property instead of failing the
        /// whole read.
        /// </summary>
        [XmlElement(ElementName = "additional_public_infos_vendor")]
        public string Additional_public_infos_vendor { get; set; }

    }
}
