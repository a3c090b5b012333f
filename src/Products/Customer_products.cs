/*
 * Deserializes a page of customer_products: the root holds a pagination block, a type attribute
 * and a list of product records, each with ids, flags, prices, costs, currency links, stock
 * totals, units, accounting references and a set of data_editor_lines fields. Every value,
 * including flags, amounts and dates, is kept exactly as the XML text, so an empty element becomes
 * an empty string while an absent one leaves the property null. Callers must parse values before
 * computing with them. The Pagination class here is a separate type from the same-named classes in
 * the other namespaces.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
 
namespace Products
{
	/// <summary>
	/// Because this class is declared in Products, a page of products and a page of categories
	/// deserialize into different Pagination types even though their fields match.
	/// </summary>
	[XmlRoot(ElementName="pagination")]
	public class Pagination {
		[XmlElement(ElementName="current_page")]
		public string Current_page { get; set; }
		[XmlElement(ElementName="total_pages")]
		public string Total_pages { get; set; }
		[XmlElement(ElementName="current_page_items_count")]
		public string Current_page_items_count { get; set; }
	}
	/// <summary>
	/// Inside Customer_products the element name comes from the list property; this XmlRoot only
	/// takes effect when a single customer_product is serialized or read by itself.
	/// </summary>
	[XmlRoot(ElementName="customer_product")]
	public class Customer_product {
		[XmlElement(ElementName="id")]
		public string Id { get; set; }
		/// <summary>
		/// Flags such as is_active and is_from_vendor are strings, not bool, so whatever spelling
		/// the XML uses is kept and must be interpreted by the caller.
		/// </summary>
		[XmlElement(ElementName="is_active")]
		public string Is_active { get; set; }
		[XmlElement(ElementName="is_from_vendor")]
		public string Is_from_vendor { get; set; }
		/// <summary>
		/// Currency ids, rates and dates are held as text; nothing in this class links currency_id
		/// to cost_currency_id or converts amounts between them.
		/// </summary>
		[XmlElement(ElementName="currency_id")]
		public string Currency_id { get; set; }
		[XmlElement(ElementName="cost_currency_id")]
		public string Cost_currency_id { get; set; }
		[XmlElement(ElementName="currency_exchange_rate_date")]
		public string Currency_exchange_rate_date { get; set; }
		[XmlElement(ElementName="cost_currency_exchange_rate")]
		public string Cost_currency_exchange_rate { get; set; }
		[XmlElement(ElementName="cost_currency_exchange_rate_date")]
		public string Cost_currency_exchange_rate_date { get; set; }
		[XmlElement(ElementName="product_category_id")]
		public string Product_category_id { get; set; }
		[XmlElement(ElementName="prev_product_category_id")]
		public string Prev_product_category_id { get; set; }
		[XmlElement(ElementName="pos_has_no_quantity")]
		public string Pos_has_no_quantity { get; set; }
		[XmlElement(ElementName="pos_tint_id")]
		public string Pos_tint_id { get; set; }
		[XmlElement(ElementName="variation_parent_id")]
		public string Variation_parent_id { get; set; }
		/// <summary>
		/// Each price comes both plain and in file currency; the two are read independently, and
		/// this class performs no conversion or consistency check between them.
		/// </summary>
		[XmlElement(ElementName="price")]
		public string Price { get; set; }
		[XmlElement(ElementName="price_in_file_currency")]
		public string Price_in_file_currency { get; set; }
		[XmlElement(ElementName="price_distributor")]
		public string Price_distributor { get; set; }
		[XmlElement(ElementName="price_distributor_in_file_currency")]
		public string Price_distributor_in_file_currency { get; set; }
		[XmlElement(ElementName="vat_id")]
		public string Vat_id { get; set; }
		[XmlElement(ElementName="cost_in_file_currency")]
		public string Cost_in_file_currency { get; set; }
		[XmlElement(ElementName="created_at")]
		public string Created_at { get; set; }
		[XmlElement(ElementName="creator_id")]
		public string Creator_id { get; set; }
		[XmlElement(ElementName="modified_at")]
		public string Modified_at { get; set; }
		[XmlElement(ElementName="modifier_id")]
		public string Modifier_id { get; set; }
		[XmlElement(ElementName="vendor_cost_in_file_currency")]
		public string Vendor_cost_in_file_currency { get; set; }
		[XmlElement(ElementName="weight_kg")]
		public string Weight_kg { get; set; }
		[XmlElement(ElementName="weight_kg_unit")]
		public string Weight_kg_unit { get; set; }
		/// <summary>
		/// total_stock and prev_total_stock are separate elements, and this class does not relate
		/// them to each other.
		/// </summary>
		[XmlElement(ElementName="total_stock")]
		public string Total_stock { get; set; }
		[XmlElement(ElementName="prev_total_stock")]
		public string Prev_total_stock { get; set; }
		/// <summary>
		/// These entered_* amounts are read as strings separate from the price fields above, so
		/// nothing here keeps them consistent with price or price_distributor.
		/// </summary>
		[XmlElement(ElementName="enter_prices_in_ttc")]
		public string Enter_prices_in_ttc { get; set; }
		[XmlElement(ElementName="entered_price_in_ttc")]
		public string Entered_price_in_ttc { get; set; }
		[XmlElement(ElementName="entered_price_in_ttc_in_file_currency")]
		public string Entered_price_in_ttc_in_file_currency { get; set; }
		[XmlElement(ElementName="entered_price_distributor_in_ttc")]
		public string Entered_price_distributor_in_ttc { get; set; }
		[XmlElement(ElementName="entered_price_distributor_in_ttc_in_file_currency")]
		public string Entered_price_distributor_in_ttc_in_file_currency { get; set; }
		[XmlElement(ElementName="eco_participation_in_file_currency")]
		public string Eco_participation_in_file_currency { get; set; }
		/// <summary>
		/// The serial and lot switches are plain text too; the Serial_lot records in the SerialLots
		/// namespace refer to a product only through customer_product_id.
		/// </summary>
		[XmlElement(ElementName="manage_serial_lots")]
		public string Manage_serial_lots { get; set; }
		[XmlElement(ElementName="manage_serial_lots_out_order")]
		public string Manage_serial_lots_out_order { get; set; }
		[XmlElement(ElementName="manage_serial_numbers")]
		public string Manage_serial_numbers { get; set; }
		[XmlElement(ElementName="usage_count")]
		public string Usage_count { get; set; }
		[XmlElement(ElementName="dimension_unit")]
		public string Dimension_unit { get; set; }
		[XmlElement(ElementName="duration_unit_id")]
		public string Duration_unit_id { get; set; }
		[XmlElement(ElementName="volume_unit")]
		public string Volume_unit { get; set; }
		[XmlElement(ElementName="has_peremption_date")]
		public string Has_peremption_date { get; set; }
		[XmlElement(ElementName="accounting_ref_world")]
		public string Accounting_ref_world { get; set; }
		[XmlElement(ElementName="accounting_ref_cee")]
		public string Accounting_ref_cee { get; set; }
		[XmlElement(ElementName="code_ean")]
		public string Code_ean { get; set; }
		[XmlElement(ElementName="accounting_ref")]
		public string Accounting_ref { get; set; }
		[XmlElement(ElementName="unit")]
		public string Unit { get; set; }
		[XmlElement(ElementName="activity_classification_choice")]
		public string Activity_classification_choice { get; set; }
		[XmlElement(ElementName="name")]
		public string Name { get; set; }
		[XmlElement(ElementName="reference")]
		public string Reference { get; set; }
		[XmlElement(ElementName="link_to_product")]
		public string Link_to_product { get; set; }
		[XmlElement(ElementName="description")]
		public string Description { get; set; }
		[XmlElement(ElementName="additional_public_infos")]
		public string Additional_public_infos { get; set; }
		/// <summary>
		/// XML names may contain a hyphen but C# identifiers cannot, so each property drops it
		/// while ElementName keeps the exact tag. Matching is by ElementName only, so renaming a
		/// property changes nothing, but changing a tag string stops that element from being read,
		/// and XmlSerializer skips any tag not listed.
		/// </summary>
		[XmlElement(ElementName="data_editor_lines_496396-1041172")]
		public string Data_editor_lines_4963961041172 { get; set; }
		[XmlElement(ElementName="data_editor_lines_496396-1041178")]
		public string Data_editor_lines_4963961041178 { get; set; }
		[XmlElement(ElementName="data_editor_lines_496396-1041181")]
		public string Data_editor_lines_4963961041181 { get; set; }
		[XmlElement(ElementName="data_editor_lines_496396-1041184")]
		public string Data_editor_lines_4963961041184 { get; set; }
		[XmlElement(ElementName="data_editor_lines_496396-1041187")]
		public string Data_editor_lines_4963961041187 { get; set; }
		[XmlElement(ElementName="data_editor_lines_496396-1041139")]
		public string Data_editor_lines_4963961041139 { get; set; }
		[XmlElement(ElementName="data_editor_lines_496396-1041144")]
		public string Data_editor_lines_4963961041144 { get; set; }
		[XmlElement(ElementName="data_editor_lines_496396-1041149")]
		public string Data_editor_lines_4963961041149 { get; set; }
		[XmlElement(ElementName="data_editor_lines_496396-1041134")]
		public string Data_editor_lines_4963961041134 { get; set; }
		[XmlElement(ElementName="data_editor_lines_496396-1041154")]
		public string Data_editor_lines_4963961041154 { get; set; }
		[XmlElement(ElementName="data_editor_lines_496396-1041129")]
		public string Data_editor_lines_4963961041129 { get; set; }
		[XmlElement(ElementName="data_editor_lines_496396-1041124")]
		public string Data_editor_lines_4963961041124 { get; set; }
		[XmlElement(ElementName="data_editor_lines_496396-1041159")]
		public string Data_editor_lines_4963961041159 { get; set; }
		[XmlElement(ElementName="data_editor_lines_496396-1041164")]
		public string Data_editor_lines_4963961041164 { get; set; }
		[XmlElement(ElementName="data_editor_lines_496396-1041169")]
		public string Data_editor_lines_4963961041169 { get; set; }
    }
	/// <summary>
	/// Root of a products response; each customer_product child is appended to the list below in
	/// document order.
	/// </summary>
	[XmlRoot(ElementName="customer_products")]
	public class Customer_products {
		[XmlElement(ElementName="pagination")]
		public Pagination Pagination { get; set; }
		[XmlElement(ElementName="customer_product")]
		public List<Customer_product> Customer_product { get; set; }
		/// <summary>
		/// The type attribute of the root element lands here and is not checked against any
		/// expected value.
		/// </summary>
		[XmlAttribute(AttributeName="type")]
		public string Type { get; set; }
	}
}
