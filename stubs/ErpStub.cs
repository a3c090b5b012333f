// STAND-IN for the ERP web service's XML API, which can't be reached from here. It is not that
// service: it serves only the calls that Import.cs and Export.cs make, computed from an in-memory
// store that seed.xml fills at start. Listings are paged by per_page (default DefaultPageSize);
// a request without a Basic Authorization header gets 401.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Stubs
{
    public class ErpStub : IDisposable
    {
        public const int DefaultPageSize = 2;

        // The store: one list of elements per collection, as seed.xml gives them.
        public readonly List<XElement> Products, ProductLines, Categories, SerialLots, Stocks, Alerts, VendorPricings;
        public readonly List<XElement> StockMovements = new List<XElement>();
        private readonly HttpListener listener = new HttpListener();
        private readonly object gate = new object();
        private int nextId = 900000;

        public ErpStub(string seedPath, int port)
        {
            XElement seed = XElement.Load(seedPath);
            List<XElement> Section(string name) => seed.Element(name).Elements().ToList();
            Products = Section("customer_products");
            ProductLines = Section("customer_product_lines");
            Categories = Section("customer_product_categories");
            SerialLots = Section("serial_lots");
            Stocks = Section("warehouse_products_counts");
            Alerts = Section("stock_alerts");
            VendorPricings = Section("vendor_pricings");
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try { context = listener.EndGetContext(result); } catch (Exception) { return; }
            listener.BeginGetContext(OnRequest, null);
            int status = 200;
            string body;
            try
            {
                lock (gate) { body = Answer(context.Request, ref status); }
            }
            catch (Exception e)
            {
                status = 500;
                body = "<error>" + Escape(e.Message) + "</error>";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/xml; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static string Escape(string text) => new XText(text).ToString();

        private string Answer(HttpListenerRequest request, ref int status)
        {
            // Only the presence of a header starting with "Basic " is checked here, so any user
            // name and password are accepted, whereas the real ERP service authenticates the
            // credentials and would refuse wrong ones.
            string auth = request.Headers["Authorization"];
            if (auth == null || !auth.StartsWith("Basic "))
            {
                status = 401;
                return "<error>Authorization Basic required</error>";
            }
            string path = request.Url.AbsolutePath;
            var query = request.QueryString;
            Match match;
            if (request.HttpMethod == "POST")
            {
                XElement posted = XElement.Load(request.InputStream);
                if (path == "/stock_movements/create_inside.xml") return CreateMovement(posted, ref status);
                if (path == "/serial_lot/serial_lots.xml") return CreateLot(posted, ref status);
            }
            else if (path == "/customer_products/list/496396.xml")
            {
                IEnumerable<XElement> products = Products;
                if (query["product_category_id"] != null)
                    products = products.Where(p => (string)p.Element("product_category_id") == query["product_category_id"]);
                if (query["include_data_editor_lines"] != "1")
                    products = products.Select(p => new XElement(p.Name, p.Elements().Where(e => !e.Name.LocalName.StartsWith("data_editor_lines_"))));
                return Page("customer_products", products, query);
            }
            else if ((match = Regex.Match(path, @"^/customer_products/show/496396/(\w+)\.xml$")).Success)
            {
                XElement product = FindProduct(match.Groups[1].Value);
                if (product != null) return product.ToString();
            }
            else if (path == "/customer_product_lines/index/496396.xml") return Page("customer_product_lines", ProductLines, query);
            else if (path == "/serial_lots/list/496396.xml") return Page("serial_lots", SerialLots, query);
            else if (path == "/vendor_pricings/list/496396.xml") return Page("vendor_pricings", VendorPricings, query);
            else if (path == "/customer_product_categories/list/496396.xml") return Page("customer_product_categories", Categories, query);
            else if ((match = Regex.Match(path, @"^/warehouses/(stocks|alerts)/496396/(\w+)\.xml$")).Success)
            {
                bool stocks = match.Groups[1].Value == "stocks";
                string warehouse = match.Groups[2].Value;
                return Page(stocks ? "warehouse_products_counts" : "stock_alerts",
                    (stocks ? Stocks : Alerts).Where(e => (string)e.Element("warehouse_id") == warehouse), query);
            }
            status = 404;
            return "<error>Not found</error>";
        }

        private XElement FindProduct(string id) => Products.FirstOrDefault(p => (string)p.Element("id") == id);

        /// <summary>One page of a listing: its pagination block, then that page's elements.</summary>
        private static string Page(string root, IEnumerable<XElement> items, System.Collections.Specialized.NameValueCollection query)
        {
            List<XElement> all = items.ToList();
            int perPage = int.TryParse(query["per_page"], out int p) && p > 0 ? p : DefaultPageSize;
            int page = int.TryParse(query["page"], out int n) && n > 0 ? n : 1;
            int totalPages = Math.Max(1, (all.Count + perPage - 1) / perPage);
            List<XElement> onPage = all.Skip((page - 1) * perPage).Take(perPage).ToList();
            var document = new XElement(root, new XAttribute("type", "array"),
                new XElement("pagination",
                    new XElement("current_page", page),
                    new XElement("total_pages", totalPages),
                    new XElement("current_page_items_count", onPage.Count)),
                onPage);
            return new XDeclaration("1.0", "UTF-8", null) + document.ToString();
        }

        private string CreateMovement(XElement posted, ref int status)
        {
            string product = (string)posted.Element("customer_product_id");
            if (FindProduct(product) == null)
            {
                status = 422;
                return "<errors><error>Unknown customer_product_id " + Escape(product) + "</error></errors>";
            }
            string warehouse = (string)posted.Element("origin_warehouse_id");
            decimal quantity = decimal.Parse((string)posted.Element("quantity"), System.Globalization.CultureInfo.InvariantCulture);
            if ((string)posted.Element("direction") == "out") quantity = -quantity;
            XElement stock = Stocks.FirstOrDefault(s => (string)s.Element("customer_product_id") == product && (string)s.Element("warehouse_id") == warehouse);
            if (stock == null)
            {
                stock = new XElement("warehouse_products_count", new XElement("id", ++nextId),
                    new XElement("customer_product_id", product), new XElement("warehouse_id", warehouse), new XElement("quantity", 0));
                Stocks.Add(stock);
            }
            stock.SetElementValue("quantity", decimal.Parse((string)stock.Element("quantity"), System.Globalization.CultureInfo.InvariantCulture) + quantity);
            var movement = new XElement(posted);
            movement.AddFirst(new XElement("id", ++nextId));
            StockMovements.Add(movement);
            return movement.ToString();
        }

        private string CreateLot(XElement posted, ref int status)
        {
            if (string.IsNullOrWhiteSpace((string)posted.Element("lot_reference")))
            {
                status = 422;
                return "<errors><error>lot_reference can't be blank</error></errors>";
            }
            var lot = new XElement(posted);
            lot.AddFirst(new XElement("id", ++nextId));
            SerialLots.Add(lot);
            return lot.ToString();
        }

        public void Dispose() => listener.Close();
    }
}
