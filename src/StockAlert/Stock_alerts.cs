/*
 * Deserializes a page of stock_alerts: each alert ties a customer_product_id and a warehouse_id to
 * an alert_stock value and a business_file_id, and the root adds pagination and a type attribute.
 * All fields are strings exactly as they appear in the XML.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
 
namespace StockAlert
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
	[XmlRoot(ElementName="stock_alert")]
	public class Stock_alert {
		[XmlElement(ElementName="id")]
		public string Id { get; set; }
		[XmlElement(ElementName="business_file_id")]
		public string Business_file_id { get; set; }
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
		/// <summary>
		/// alert_stock is text, so comparing it with a warehouse quantity means parsing both;
		/// compared as strings, "9" orders after "10".
		/// </summary>
		[XmlElement(ElementName="alert_stock")]
		public string Alert_stock { get; set; }
	}
	[XmlRoot(ElementName="stock_alerts")]
	public class Stock_alerts {
		[XmlElement(ElementName="pagination")]
		public Pagination Pagination { get; set; }
		[XmlElement(ElementName="stock_alert")]
		public List<Stock_alert> Stock_alert { get; set; }
		[XmlAttribute(AttributeName="type")]
		public string Type { get; set; }
	}
}
