/*
 * Holds a page of customer_product elements, read as repeated direct children rather than inside a
 * wrapper element, together with pagination data and a type attribute on the root.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Stock
{
    [XmlRoot(ElementName = "customer_products")]
    public class Customer_products
    {
        [XmlElement(ElementName = "pagination")]
        public Pagination Pagination { get; set; }
        [XmlElement(ElementName = "customer_product")]
        public List<Customer_product> Customer_product { get; set; }
        [XmlAttribute(AttributeName = "type")]
        public string Type { get; set; }
    }
}
