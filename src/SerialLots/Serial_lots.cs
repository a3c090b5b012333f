/*
 * Reads a page of serial_lots: the root carries pagination, a type attribute and a list of lot
 * records. Each record ties a lot_reference to a customer_product_id, a warehouse_id and a
 * stock_movement_id, with a quantity, a quantity_cumul and a moved_at time. All values stay as
 * strings, so sorting by moved_at or summing quantities needs parsing first.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
 
namespace SerialLots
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
	[XmlRoot(ElementName="serial_lot")]
	public class Serial_lot {
		[XmlElement(ElementName="id")]
		public string Id { get; set; }
		[XmlElement(ElementName="is_last")]
		public string Is_last { get; set; }
		[XmlElement(ElementName="lot_reference")]
		public string Lot_reference { get; set; }
		[XmlElement(ElementName="stock_movement_id")]
		public string Stock_movement_id { get; set; }
		[XmlElement(ElementName="customer_product_id")]
		public string Customer_product_id { get; set; }
		[XmlElement(ElementName="warehouse_id")]
		public string Warehouse_id { get; set; }
		[XmlElement(ElementName="quantity")]
		public string Quantity { get; set; }
		/// <summary>
		/// quantity and quantity_cumul are separate elements taken as given; nothing here
		/// recomputes the cumulative value from the per-record quantities.
		/// </summary>
		[XmlElement(ElementName="quantity_cumul")]
		public string Quantity_cumul { get; set; }
		[XmlElement(ElementName="moved_at")]
		public string Moved_at { get; set; }
		[XmlElement(ElementName="created_at")]
		public string Created_at { get; set; }
		[XmlElement(ElementName="updated_at")]
		public string Updated_at { get; set; }
		[XmlElement(ElementName="creator_id")]
		public string Creator_id { get; set; }
		[XmlElement(ElementName="peremption_date")]
		public string Peremption_date { get; set; }
		[XmlElement(ElementName="modifier_id")]
		public string Modifier_id { get; set; }
		/// <summary>
		/// origin_line_zname and origin_line_id are read as a pair of plain strings; the class does
		/// not resolve which record they point to.
		/// </summary>
		[XmlElement(ElementName="origin_line_zname")]
		public string Origin_line_zname { get; set; }
		[XmlElement(ElementName="origin_line_id")]
		public string Origin_line_id { get; set; }
	}
	[XmlRoot(ElementName="serial_lots")]
	public class Serial_lots {
		[XmlElement(ElementName="pagination")]
		public Pagination Pagination { get; set; }
		[XmlElement(ElementName="serial_lot")]
		public List<Serial_lot> Serial_lot { get; set; }
		[XmlAttribute(AttributeName="type")]
		public string Type { get; set; }
	}
}
