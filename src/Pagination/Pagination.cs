/*
 * Maps the service's pagination element and keeps the current page, the total pages and the item
 * count as raw strings, not integers.
 */
using System.Xml.Serialization;

namespace Pagination
{
    [XmlRoot(ElementName = "pagination")]
    public class Pagination
    {
        [XmlElement(ElementName = "current_page")]
        public string Current_page { get; set; }
        [XmlElement(ElementName = "total_pages")]
        public string Total_pages { get; set; }
        [XmlElement(ElementName = "current_page_items_count")]
        public string Current_page_items_count { get; set; }
    }
}
