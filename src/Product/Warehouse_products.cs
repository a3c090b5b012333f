/*
 * Binds a warehouse_products_counts document to objects: each count record pairs a
 * customer_product_id with a warehouse_id and a quantity, all held as strings, and the root
 * gathers the records into a list. Unlike the Stock namespace's class of the same name, this root
 * declares no pagination block or type attribute, so XmlSerializer skips them if they appear.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Product
{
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
	/// Holds every warehouse_products_count element that arrives, one per warehouse.
	/// </summary>
	[XmlRoot(ElementName="warehouse_products_counts")]
	public class Warehouse_products_counts {
		[XmlElement(ElementName="warehouse_products_count")]
		public List<Warehouse_products_count> Warehouse_products_count { get; set; }
	}
}
