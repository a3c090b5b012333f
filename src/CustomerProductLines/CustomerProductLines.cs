/*
 * Maps a customer_product_lines XML response: a pagination block, repeated customer_product_line
 * elements, and the root's type attribute and text. Each line carries parent and customer product
 * ids, creator and modifier ids, timestamps and a master quantity. Unlike the string-only
 * Pagination type in the other namespace, the numbers here are typed, so they are parsed while the
 * XML is read.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CustomerProductLines
{
    [XmlRoot(ElementName = "pagination")]
    public class Pagination
    {
        /// <summary>
        /// Declared as int, so an empty or non-numeric current_page makes Deserialize throw instead
        /// of returning a value.
        /// </summary>
        [XmlElement(ElementName = "current_page")]
        public int CurrentPage { get; set; }

        [XmlElement(ElementName = "total_pages")]
        public int TotalPages { get; set; }

        [XmlElement(ElementName = "current_page_items_count")]
        public int CurrentPageItemsCount { get; set; }
    }

    [XmlRoot(ElementName = "customer_product_line")]
    public class CustomerProductLine
    {
        [XmlElement(ElementName = "id")]
        public int Id { get; set; }

        [XmlElement(ElementName = "parent_product_id")]
        public int ParentProductId { get; set; }

        [XmlElement(ElementName = "customer_product_id")]
        public int CustomerProductId { get; set; }

        [XmlElement(ElementName = "created_at")]
        public string CreatedAt { get; set; }

        [XmlElement(ElementName = "updated_at")]
        public string UpdatedAt { get; set; }

        [XmlElement(ElementName = "creator_id")]
        public int CreatorId { get; set; }

        [XmlElement(ElementName = "modifier_id")]
        public int ModifierId { get; set; }

        [XmlElement(ElementName = "master_relation")]
        public string MasterRelation { get; set; }

        [XmlElement(ElementName = "margin_method")]
        public string MarginMethod { get; set; }

        /// <summary>
        /// Read as a double, so fractional quantities such as 0.5 are kept.
        /// </summary>
        [XmlElement(ElementName = "master_quantity")]
        public double MasterQuantity { get; set; }
    }

    [XmlRoot(ElementName = "customer_product_lines")]
    public class CustomerProductLines
    {
        [XmlElement(ElementName = "pagination")]
        public Pagination Pagination { get; set; }
        /// <summary>
        /// With XmlElement on a List, every customer_product_line child directly under the root is
        /// read in document order, without a wrapper element.
        /// </summary>
        [XmlElement(ElementName = "customer_product_line")]
        public List<CustomerProductLine> CustomerProductLine { get; set; }
        [XmlAttribute(AttributeName = "type")]
        public string Type { get; set; }
        [XmlText]
        public string Text { get; set; }
    }
}
