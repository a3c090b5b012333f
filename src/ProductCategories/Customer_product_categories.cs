/*
 * Reads one page of customer_product_categories from XML: the root carries a pagination block, a
 * list of category records and a type attribute, and each category holds its name, editor and
 * creator ids and several accounting reference codes as raw strings.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
 
namespace ProductCategories
{
	/// <summary>
	/// Page counters arrive as text, so they must be parsed before comparing: as strings, ordinal
	/// comparison puts page "10" before page "2".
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
	[XmlRoot(ElementName="customer_product_category")]
	public class Customer_product_category {
		[XmlElement(ElementName="id")]
		public string Id { get; set; }
		[XmlElement(ElementName="created_at")]
		public string Created_at { get; set; }
		[XmlElement(ElementName="updated_at")]
		public string Updated_at { get; set; }
		[XmlElement(ElementName="editor_id")]
		public string Editor_id { get; set; }
		[XmlElement(ElementName="name")]
		public string Name { get; set; }
		[XmlElement(ElementName="accounting_ref")]
		public string Accounting_ref { get; set; }
		[XmlElement(ElementName="accounting_default_ref")]
		public string Accounting_default_ref { get; set; }
		[XmlElement(ElementName="accounting_ref_vendor")]
		public string Accounting_ref_vendor { get; set; }
		[XmlElement(ElementName="accounting_ref_cee")]
		public string Accounting_ref_cee { get; set; }
		[XmlElement(ElementName="accounting_ref_world")]
		public string Accounting_ref_world { get; set; }
		[XmlElement(ElementName="creator_id")]
		public string Creator_id { get; set; }
	}
	[XmlRoot(ElementName="customer_product_categories")]
	public class Customer_product_categories {
		[XmlElement(ElementName="pagination")]
		public Pagination Pagination { get; set; }
		[XmlElement(ElementName="customer_product_category")]
		public List<Customer_product_category> Customer_product_category { get; set; }
		/// <summary>
		/// Filled from the type attribute on the root element rather than from a child element, and
		/// it stays null when that attribute is absent.
		/// </summary>
		[XmlAttribute(AttributeName="type")]
		public string Type { get; set; }
	}
}
