/*
 * Maps a customer_product_lines XML document onto plain objects for XmlSerializer: the root class
 * holds a list of line records, and every field, including dates, quantities and costs, is kept as
 * raw text, so parsing or arithmetic on them must happen wherever the values are used.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
 
namespace Product
{
	[XmlRoot(ElementName="customer_product_line")]
	public class Customer_product_line {
		[XmlElement(ElementName="id")]
		public string Id { get; set; }
		[XmlElement(ElementName="parent_product_id")]
		public string Parent_product_id { get; set; }
		[XmlElement(ElementName="customer_product_id")]
		public string Customer_product_id { get; set; }
		[XmlElement(ElementName="created_at")]
		public string Created_at { get; set; }
		[XmlElement(ElementName="updated_at")]
		public string Updated_at { get; set; }
		[XmlElement(ElementName="creator_id")]
		public string Creator_id { get; set; }
		[XmlElement(ElementName="modifier_id")]
		public string Modifier_id { get; set; }
		[XmlElement(ElementName="master_relation")]
		public string Master_relation { get; set; }
		[XmlElement(ElementName="margin_method")]
		public string Margin_method { get; set; }
		[XmlElement(ElementName="master_quantity")]
		public string Master_quantity { get; set; }
		[XmlElement(ElementName="line_cost_ht")]
		public string Line_cost_ht { get; set; }
		[XmlElement(ElementName="name")]
		public string Name { get; set; }
		[XmlElement(ElementName="comments")]
		public string Comments { get; set; }
	}
	[XmlRoot(ElementName="customer_product_lines")]
	public class Customer_product_lines {
		/// <summary>
		/// XmlElement on a list means each customer_product_line child sits directly under the root
		/// with no wrapping element; the XmlRoot on the item class only applies when that class is
		/// serialized on its own.
		/// </summary>
		[XmlElement(ElementName="customer_product_line")]
		public List<Customer_product_line> Customer_product_line { get; set; }
	}
}
