/*
 * Binds a paged warehouse_products_counts response: each record holds a customer_product_id, a
 * warehouse_id and a quantity as strings, and the root adds pagination and a type attribute.
 * Because it lives in the Stock namespace, its Warehouse_products_count is a different type from
 * the Product one even though the element names and fields match. Records therefore cannot be
 * passed between the two without copying.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
 
namespace Stock
{
	[XmlRoot(ElementName="pagination")]
	public class Pagination {
		[XmlElement(ElementName="current_page")]
		public string Current_page { get; set; }
		[XmlElement(ElementName="total_pages")]
		public string Total_pages { get; set; }
		[XmlElement(ElementName="current_page_items_count")]
		public string Current_page_items_count { get; set; }
	}
	[XmlRoot(ElementName="warehouse_products_count")]
	public class Warehouse_products_count {
		[XmlElement(ElementName="id")]
		public string Id { get; set; }
		[XmlElement(ElementName="created_at")]
		public string Created_at { get; set; }
		[XmlElement(ElementName="updated_at")]
		public string Updated_at { get; set; }
		[XmlElement(ElementName="creator_id")]
		public string Creator_id { get; set; }
		[XmlElement(ElementName="modifier_id")]
		public string Modifier_id { get; set; }
		[XmlElement(ElementName="customer_product_id")]
		public string Customer_product_id { get; set; }
		[XmlElement(ElementName="warehouse_id")]
		public string Warehouse_id { get; set; }
		[XmlElement(ElementName="quantity")]
		public string Quantity { get; set; }
	}
	/// <summary>
	/// Like the Product version, this root holds a list, and it also reads the paging block.
	/// </summary>
	[XmlRoot(ElementName="warehouse_products_counts")]
	public class Warehouse_products_counts {
		/// <summary>
		/// When a response has no pagination element this property stays null, so it must be
		/// checked before the counters are read.
		/// </summary>
		[XmlElement(ElementName="pagination")]
		public Pagination Pagination { get; set; }
		[XmlElement(ElementName="warehouse_products_count")]
		public List<Warehouse_products_count> Warehouse_products_count { get; set; }
		[XmlAttribute(AttributeName="type")]
		public string Type { get; set; }
	}
}
