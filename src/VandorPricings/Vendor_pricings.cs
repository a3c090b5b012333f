/*
 * Reads a page of vendor_pricings: each record gives a supplier_firm_id, supplier_ref, price_ht,
 * prev_price_ht, reduction_percent and min_quantity for one customer_product_id, and the root adds
 * pagination and a type attribute. Values stay as strings, and nothing here applies the reduction
 * to the price.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
 
namespace VandorPricings
{
	/// <summary>
	/// Unlike the other pagination classes, current_page_items_count is declared before
	/// total_pages; XmlSerializer writes elements in declaration order, so serializing this type
	/// emits them in that order.
	/// </summary>
	[XmlRoot(ElementName="pagination")]
	public class Pagination {
		[XmlElement(ElementName="current_page")]
		public string Current_page { get; set; }
		[XmlElement(ElementName="current_page_items_count")]
		public string Current_page_items_count { get; set; }
		[XmlElement(ElementName="total_pages")]
		public string Total_pages { get; set; }
	}
	[XmlRoot(ElementName="vendor_pricing")]
	public class Vendor_pricing {
		[XmlElement(ElementName="comments")]
		public string Comments { get; set; }
		[XmlElement(ElementName="created_at")]
		public string Created_at { get; set; }
		[XmlElement(ElementName="creator_id")]
		public string Creator_id { get; set; }
		[XmlElement(ElementName="customer_product_id")]
		public string Customer_product_id { get; set; }
		[XmlElement(ElementName="id")]
		public string Id { get; set; }
		[XmlElement(ElementName="min_quantity")]
		public string Min_quantity { get; set; }
		[XmlElement(ElementName="min_quantity_unit")]
		public string Min_quantity_unit { get; set; }
		[XmlElement(ElementName="modifier_id")]
		public string Modifier_id { get; set; }
		[XmlElement(ElementName="name")]
		public string Name { get; set; }
		[XmlElement(ElementName="prev_price_ht")]
		public string Prev_price_ht { get; set; }
		[XmlElement(ElementName="price_ht")]
		public string Price_ht { get; set; }
		[XmlElement(ElementName="public_comments")]
		public string Public_comments { get; set; }
		[XmlElement(ElementName="reduction_percent")]
		public string Reduction_percent { get; set; }
		[XmlElement(ElementName="supplier_firm_id")]
		public string Supplier_firm_id { get; set; }
		[XmlElement(ElementName="supplier_ref")]
		public string Supplier_ref { get; set; }
		[XmlElement(ElementName="updated_at")]
		public string Updated_at { get; set; }
		[XmlElement(ElementName="vat_id")]
		public string Vat_id { get; set; }
	}
	[XmlRoot(ElementName="vendor_pricings")]
	public class Vendor_pricings {
		[XmlElement(ElementName="pagination")]
		public Pagination Pagination { get; set; }
		[XmlAttribute(AttributeName="type")]
		public string Type { get; set; }
		/// <summary>
		/// The list is declared after the type attribute, but attributes are always written on the
		/// start tag and matched separately from child elements. This declaration order therefore
		/// does not change how vendor_pricing children are read.
		/// </summary>
		[XmlElement(ElementName="vendor_pricing")]
		public List<Vendor_pricing> Vendor_pricing { get; set; }
	}
}
