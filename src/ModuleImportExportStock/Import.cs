/*
 * Refills local MySQL staging tables from paged XML listings. Each public import method first
 * empties its table and resets the auto-increment counter. It then calls getIncwoList, which
 * returns every result page as raw XML text, deserializes each page with XmlSerializer into a page
 * object, and writes one row per element through parameterized commands built by addParameter.
 * Every database step opens a Connexion, runs one command and closes it again, so no connection
 * stays open across HTTP calls. Failures in the compound-product and stock-alert imports go
 * through log into the logs table and the loop carries on; elsewhere an exception ends the method.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Serialization;
using MySql.Data.MySqlClient;

namespace ModuleImportExportStock
{
	/// <summary>
	/// Holds the import routines and the credentials string they share. Each import method writes
	/// only its own staging tables, so the methods can be called in any order.
	/// importAllProductCategories downloads product listings itself rather than reading
	/// import_products.
	/// </summary>
	internal class Import
	{

		/// <summary>
		/// Downloads products with editor lines, 50 per page, and rebuilds import_products. Because
		/// the table is emptied before the loop, the lookup below finds a row only when the same Id
		/// appears more than once across the pages. In that case the later occurrence overwrites
		/// everything except nom and reference.
		/// </summary>
		public void  importAllProducts()
		{
			// The download happens before the DELETE, so a failed request throws while the
			// previous table contents are still in place.
			List<string> incwoList = this.getIncwoList(this.incwoUrl + "/customer_products/list/496396.xml", "include_data_editor_lines=1&per_page=50");
			// connexion carries the per-product commands, while connexion2 is used only for the
			// two cleanup statements.
			ModuleImportExportIncwo.MODEL.Connexion connexion = new ModuleImportExportIncwo.MODEL.Connexion();
			ModuleImportExportIncwo.MODEL.Connexion connexion2 = new ModuleImportExportIncwo.MODEL.Connexion();
			// ExecuteReader leaves an open reader on the connection, and MySql.Data refuses a
			// second command while it is open. Closing after each statement is what lets the next
			// one run.
			connexion2.connexion.Open();

			new MySqlCommand("DELETE FROM `import_products`", connexion2.connexion).ExecuteReader();
			connexion2.connexion.Close();
			connexion2.connexion.Open();
			// Resetting AUTO_INCREMENT makes the local id column count from 1 again for this run.
			new MySqlCommand("ALTER TABLE import_products AUTO_INCREMENT =1;", connexion2.connexion).ExecuteReader();
			connexion2.connexion.Close();
			List<Products.Customer_products> list = new List<Products.Customer_products>();
			// One serializer is reused for every page, because each page string is a separate
			// complete XML document of the same shape.
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(Products.Customer_products));
			foreach (string page in incwoList)
			{
				using (TextReader textReader = new StringReader(page))
				{
					Products.Customer_products item = (Products.Customer_products)xmlSerializer.Deserialize(textReader);
					list.Add(item);
				}
			}
			// The outer loop walks the pages in download order and the inner loop walks the
			// product elements of each page.
			foreach (Products.Customer_products Customer_products in list)
			{
				foreach (Products.Customer_product Customer_product in Customer_products.Customer_product)
				{
					connexion.connexion.Open();
					// ExecuteScalar returns the id of the first matching row, or null when none
					// matches. obj alone decides between insert and update.
					MySqlCommand selectCommand = new MySqlCommand("SELECT id FROM `import_products` WHERE idIncwo = @idIncwo", connexion.connexion);
					this.addParameter(selectCommand, "@idIncwo", Customer_product.Id);
					object obj = selectCommand.ExecuteScalar();
					connexion.connexion.Close();
					// Null or whitespace-only text fields are stored as empty strings. For
					// example, a Name of "   " is saved as "".
					Customer_product.Name = ((string.IsNullOrWhiteSpace(Customer_product.Name)) ? "" : Customer_product.Name);
					Customer_product.Reference = ((string.IsNullOrWhiteSpace(Customer_product.Reference)) ? "" : Customer_product.Reference);
					Customer_product.Data_editor_lines_4963961041139 = ((string.IsNullOrWhiteSpace(Customer_product.Data_editor_lines_4963961041139)) ? "" : Customer_product.Data_editor_lines_4963961041139);
					Customer_product.Data_editor_lines_4963961041144 = ((string.IsNullOrWhiteSpace(Customer_product.Data_editor_lines_4963961041144)) ? "" : Customer_product.Data_editor_lines_4963961041144);
					Customer_product.Data_editor_lines_4963961041149 = ((string.IsNullOrWhiteSpace(Customer_product.Data_editor_lines_4963961041149)) ? "" : Customer_product.Data_editor_lines_4963961041149);
					Customer_product.Data_editor_lines_4963961041134 = ((string.IsNullOrWhiteSpace(Customer_product.Data_editor_lines_4963961041134)) ? "" : Customer_product.Data_editor_lines_4963961041134);
					Customer_product.Data_editor_lines_4963961041154 = ((string.IsNullOrWhiteSpace(Customer_product.Data_editor_lines_4963961041154)) ? "" : Customer_product.Data_editor_lines_4963961041154);
					Customer_product.Data_editor_lines_4963961041129 = ((string.IsNullOrWhiteSpace(Customer_product.Data_editor_lines_4963961041129)) ? "" : Customer_product.Data_editor_lines_4963961041129);
					Customer_product.Data_editor_lines_4963961041124 = ((string.IsNullOrWhiteSpace(Customer_product.Data_editor_lines_4963961041124)) ? "" : Customer_product.Data_editor_lines_4963961041124);
					Customer_product.Data_editor_lines_4963961041159 = ((string.IsNullOrWhiteSpace(Customer_product.Data_editor_lines_4963961041159)) ? "" : Customer_product.Data_editor_lines_4963961041159);
					Customer_product.Data_editor_lines_4963961041164 = ((string.IsNullOrWhiteSpace(Customer_product.Data_editor_lines_4963961041164)) ? "" : Customer_product.Data_editor_lines_4963961041164);
					Customer_product.Data_editor_lines_4963961041169 = ((string.IsNullOrWhiteSpace(Customer_product.Data_editor_lines_4963961041169)) ? "" : Customer_product.Data_editor_lines_4963961041169);
					Customer_product.Data_editor_lines_4963961041178 = ((string.IsNullOrWhiteSpace(Customer_product.Data_editor_lines_4963961041178)) ? "" : Customer_product.Data_editor_lines_4963961041178);
					Customer_product.Data_editor_lines_4963961041181 = ((string.IsNullOrWhiteSpace(Customer_product.Data_editor_lines_4963961041181)) ? "" : Customer_product.Data_editor_lines_4963961041181);
					Customer_product.Data_editor_lines_4963961041184 = ((string.IsNullOrWhiteSpace(Customer_product.Data_editor_lines_4963961041184)) ? "" : Customer_product.Data_editor_lines_4963961041184);
					Customer_product.Data_editor_lines_4963961041187 = ((string.IsNullOrWhiteSpace(Customer_product.Data_editor_lines_4963961041187)) ? "" : Customer_product.Data_editor_lines_4963961041187);
					Customer_product.Code_ean = ((string.IsNullOrWhiteSpace(Customer_product.Code_ean)) ? "" : Customer_product.Code_ean);
					Customer_product.Total_stock = ((string.IsNullOrWhiteSpace(Customer_product.Total_stock)) ? "" : Customer_product.Total_stock);
					Customer_product.Weight_kg = ((string.IsNullOrWhiteSpace(Customer_product.Weight_kg)) ? "" : Customer_product.Weight_kg);

					if (obj == null)
					{
						connexion.connexion.Open();
						// Column names containing spaces, accents or hyphens must stay backquoted.
						// The VALUES list matches the column list position by position, and a new
						// column needs an entry in both as well as its own addParameter call.
						MySqlCommand insertCommand = new MySqlCommand("INSERT INTO `import_products`"+
							"(`idIncwo`, `nom`, `reference`, `Nom commercial`, `Dénomination commerciale`, `Dénomination légale`" +
							", `Origine`, `Ref fournisseur`, `Ingrédients`, `Produit bio`, `Dosage`, `Temps d’infusion`, `Température`" +
							", `label-front`, `label-back`, `DDMMois`, `couleur`, `Code_ean`, `Total_stock`, `weight_kg`)"+
							" VALUES (@idIncwo, @nom, @reference, @nomCommercial, @denominationCommerciale, @denominationLegale" +
							", @origine, @refFournisseur, @ingredients, @produitBio, @dosage, @tempsInfusion, @temperature" +
							", @labelFront, @labelBack, @ddmMois, @couleur, @codeEan, @totalStock, @weightKg)", connexion.connexion);
						this.addParameter(insertCommand, "@idIncwo", Customer_product.Id);
						this.addParameter(insertCommand, "@nom", Customer_product.Name);
						this.addParameter(insertCommand, "@reference", Customer_product.Reference);
						this.addParameter(insertCommand, "@nomCommercial", Customer_product.Data_editor_lines_4963961041139);
						this.addParameter(insertCommand, "@denominationCommerciale", Customer_product.Data_editor_lines_4963961041144);
						this.addParameter(insertCommand, "@denominationLegale", Customer_product.Data_editor_lines_4963961041149);
						this.addParameter(insertCommand, "@origine", Customer_product.Data_editor_lines_4963961041134);
						this.addParameter(insertCommand, "@refFournisseur", Customer_product.Data_editor_lines_4963961041154);
						this.addParameter(insertCommand, "@ingredients", Customer_product.Data_editor_lines_4963961041129);
						this.addParameter(insertCommand, "@produitBio", Customer_product.Data_editor_lines_4963961041124);
						this.addParameter(insertCommand, "@dosage", Customer_product.Data_editor_lines_4963961041159);
						this.addParameter(insertCommand, "@tempsInfusion", Customer_product.Data_editor_lines_4963961041164);
						this.addParameter(insertCommand, "@temperature", Customer_product.Data_editor_lines_4963961041169);
						this.addParameter(insertCommand, "@labelFront", Customer_product.Data_editor_lines_4963961041178);
						this.addParameter(insertCommand, "@labelBack", Customer_product.Data_editor_lines_4963961041181);
						this.addParameter(insertCommand, "@ddmMois", Customer_product.Data_editor_lines_4963961041184);
						this.addParameter(insertCommand, "@couleur", Customer_product.Data_editor_lines_4963961041187);
						this.addParameter(insertCommand, "@codeEan", Customer_product.Code_ean);
						this.addParameter(insertCommand, "@totalStock", Customer_product.Total_stock);
						this.addParameter(insertCommand, "@weightKg", Customer_product.Weight_kg);
						// The reader returned here is never read. Closing the connection on the
						// next line releases it.
						insertCommand.ExecuteReader();
						connexion.connexion.Close();
					}
					if (obj != null)
					{
						connexion.connexion.Open();
						// nom and reference are absent from the SET list, so a repeated Id keeps
						// the name and reference of its first occurrence.
						MySqlCommand updateCommand = new MySqlCommand("UPDATE `import_products` SET `Nom commercial`=@nomCommercial " +
							",`Dénomination commerciale`=@denominationCommerciale " +
							",`Dénomination légale`=@denominationLegale " +
							",`Origine`=@origine " +
							",`Ref fournisseur`=@refFournisseur " +
							",`Ingrédients`=@ingredients " +
							",`Produit bio`=@produitBio ," +
							"`Dosage`=@dosage ," +
							"`Temps d’infusion`=@tempsInfusion ," +
							"`Température`=@temperature ," +
							"`label-front`=@labelFront ," +
							"`label-back`=@labelBack ," +
							"`DDMMois`=@ddmMois ," +
							"`couleur`=@couleur ," +
							"`Code_ean`=@codeEan " +
							",`Total_stock`=@totalStock ," +
							"`weight_kg`=@weightKg " +
							"WHERE idIncwo=@idIncwo", connexion.connexion);
						this.addParameter(updateCommand, "@nomCommercial", Customer_product.Data_editor_lines_4963961041139);
						this.addParameter(updateCommand, "@denominationCommerciale", Customer_product.Data_editor_lines_4963961041144);
						this.addParameter(updateCommand, "@denominationLegale", Customer_product.Data_editor_lines_4963961041149);
						this.addParameter(updateCommand, "@origine", Customer_product.Data_editor_lines_4963961041134);
						this.addParameter(updateCommand, "@refFournisseur", Customer_product.Data_editor_lines_4963961041154);
						this.addParameter(updateCommand, "@ingredients", Customer_product.Data_editor_lines_4963961041129);
						this.addParameter(updateCommand, "@produitBio", Customer_product.Data_editor_lines_4963961041124);
						this.addParameter(updateCommand, "@dosage", Customer_product.Data_editor_lines_4963961041159);
						this.addParameter(updateCommand, "@tempsInfusion", Customer_product.Data_editor_lines_4963961041164);
						this.addParameter(updateCommand, "@temperature", Customer_product.Data_editor_lines_4963961041169);
						this.addParameter(updateCommand, "@labelFront", Customer_product.Data_editor_lines_4963961041178);
						this.addParameter(updateCommand, "@labelBack", Customer_product.Data_editor_lines_4963961041181);
						this.addParameter(updateCommand, "@ddmMois", Customer_product.Data_editor_lines_4963961041184);
						this.addParameter(updateCommand, "@couleur", Customer_product.Data_editor_lines_4963961041187);
						this.addParameter(updateCommand, "@codeEan", Customer_product.Code_ean);
						this.addParameter(updateCommand, "@totalStock", Customer_product.Total_stock);
						this.addParameter(updateCommand, "@weightKg", Customer_product.Weight_kg);
						// MySqlCommand matches parameters by name, so adding @idIncwo last does
						// not affect the WHERE clause.
						this.addParameter(updateCommand, "@idIncwo", Customer_product.Id);
						updateCommand.ExecuteReader();
						connexion.connexion.Close();
					}
				}
			}
		}


		/// <summary>
		/// Rebuilds import_compound_products from the product-lines listing. Each line becomes one
		/// row holding CustomerProductId as idIncwoCompoundProducts, ParentProductId as
		/// idIncwoProduct, and MasterQuantity as master_quantity.
		/// </summary>
		public void compoundProductsAndLatInfosProduct()
		{
			ModuleImportExportIncwo.MODEL.Connexion connexion = new ModuleImportExportIncwo.MODEL.Connexion();
			connexion.connexion.Open();
			// Here the table is emptied before the download, so a failed request leaves
			// import_compound_products empty.
			new MySqlCommand("DELETE FROM `import_compound_products`", connexion.connexion).ExecuteReader();
			connexion.connexion.Close();
			connexion.connexion.Open();
			new MySqlCommand("ALTER TABLE import_compound_products AUTO_INCREMENT =1;", connexion.connexion).ExecuteReader();
			connexion.connexion.Close();
			// No extra query parameters are passed, so later pages are requested with only
			// ?page=N.
			List<string> incwoList = this.getIncwoList(this.incwoUrl + "/customer_product_lines/index/496396.xml", "");
			List<CustomerProductLines.CustomerProductLines> list = new List<CustomerProductLines.CustomerProductLines>();
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(CustomerProductLines.CustomerProductLines));
			foreach (string page in incwoList)
			{
				using (TextReader textReader = new StringReader(page))
				{
					CustomerProductLines.CustomerProductLines item = (CustomerProductLines.CustomerProductLines)xmlSerializer.Deserialize(textReader);
					list.Add(item);
				}
			}
			foreach (CustomerProductLines.CustomerProductLines CustomerProductLines in list)
			{
				foreach (CustomerProductLines.CustomerProductLine CustomerProductLine in CustomerProductLines.CustomerProductLine)
				{
					string customerProductId = CustomerProductLine.CustomerProductId.ToString();
					string parentProductId = CustomerProductLine.ParentProductId.ToString();
					// Under a culture that writes decimals with a comma, ToString gives for
					// example "2,5". The Replace turns that into "2.5", the dot form MySQL parses.
					string masterQuantity = CustomerProductLine.MasterQuantity.ToString().Replace(",", ".");
					// A failure on one line is logged and the loop continues with the next line.
					try
					{
						// Lines whose CustomerProductId renders as "0" produce no row and no log
						// entry.
						if (customerProductId != "0")
						{
							connexion.connexion.Open();
							MySqlCommand insertCommand = new MySqlCommand("INSERT INTO `import_compound_products`(`idIncwoCompoundProducts`, `idIncwoProduct`, `master_quantity`) VALUES (@idIncwoCompoundProducts, @idIncwoProduct, @masterQuantity)", connexion.connexion);
							this.addParameter(insertCommand, "@idIncwoCompoundProducts", customerProductId);
							this.addParameter(insertCommand, "@idIncwoProduct", parentProductId);
							this.addParameter(insertCommand, "@masterQuantity", masterQuantity);
							insertCommand.ExecuteReader();
							connexion.connexion.Close();
						}
					}
					catch (Exception)
					{
						// The connection is closed so that the next line can open it again. The
						// log message carries the compound id and the local time of the failure.
						connexion.connexion.Close();
						this.log("Impossible de télécharger le composant produit " + customerProductId + " - " + DateTime.Now.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds import_serial_lots with one row per lot: its id, product, lot reference,
		/// warehouse, cumulative quantity and expiry date. With no try around the inserts, the
		/// first failing row ends the method and leaves the table partly filled.
		/// </summary>
		public void importAllSerialLots()
		{
			ModuleImportExportIncwo.MODEL.Connexion connexion = new ModuleImportExportIncwo.MODEL.Connexion();
			connexion.connexion.Open();
			new MySqlCommand("DELETE FROM `import_serial_lots`", connexion.connexion).ExecuteReader();
			connexion.connexion.Close();
			connexion.connexion.Open();
			new MySqlCommand("ALTER TABLE import_serial_lots AUTO_INCREMENT =1;", connexion.connexion).ExecuteReader();
			connexion.connexion.Close();
			List<SerialLots.Serial_lots> list = new List<SerialLots.Serial_lots>();
			// No query parameters are passed, so every lot page is requested.
			List<string> incwoList = this.getIncwoList(this.incwoUrl + "/serial_lots/list/496396.xml", "");
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(SerialLots.Serial_lots));
			foreach (string page in incwoList)
			{
				using (TextReader textReader = new StringReader(page))
				{
					SerialLots.Serial_lots item = (SerialLots.Serial_lots)xmlSerializer.Deserialize(textReader);
					list.Add(item);
				}
			}
			foreach (SerialLots.Serial_lots Serial_lots in list)
			{
				foreach (SerialLots.Serial_lot Serial_lot in Serial_lots.Serial_lot)
				{
					connexion.connexion.Open();
					MySqlCommand insertCommand = new MySqlCommand("INSERT INTO `import_serial_lots`(`id_serial_lot`, `product_id`, `lot_reference`, `warehouse_id`, `quantity_cumul`, `peremption_date`) VALUES (@idSerialLot, @productId, @lotReference, @warehouseId, @quantityCumul, @peremptionDate)", connexion.connexion);
					// Every value, dates included, is bound as text by addParameter, which leaves
					// conversion to the column types to the server.
					this.addParameter(insertCommand, "@idSerialLot", Serial_lot.Id);
					this.addParameter(insertCommand, "@productId", Serial_lot.Customer_product_id);
					this.addParameter(insertCommand, "@lotReference", Serial_lot.Lot_reference);
					this.addParameter(insertCommand, "@warehouseId", Serial_lot.Warehouse_id);
					this.addParameter(insertCommand, "@quantityCumul", Serial_lot.Quantity_cumul);
					this.addParameter(insertCommand, "@peremptionDate", Serial_lot.Peremption_date);
					insertCommand.ExecuteReader();
					connexion.connexion.Close();
				}
			}
		}

		/// <summary>
		/// Rebuilds import_warehouses_stock for the single warehouse config.id_warehouse. That id
		/// is part of the request path and is also written into every row's warehouse_id, rather
		/// than taken from the XML.
		/// </summary>
		public void importAllStock(ModuleImportExportIncwo.Config config)
		{
			ModuleImportExportIncwo.MODEL.Connexion connexion = new ModuleImportExportIncwo.MODEL.Connexion();
			connexion.connexion.Open();
			new MySqlCommand("DELETE FROM `import_warehouses_stock`", connexion.connexion).ExecuteReader();
			connexion.connexion.Close();
			connexion.connexion.Open();
			new MySqlCommand("ALTER TABLE import_warehouses_stock AUTO_INCREMENT =1;", connexion.connexion).ExecuteReader();
			connexion.connexion.Close();
			List<Stock.Warehouse_products_counts> list = new List<Stock.Warehouse_products_counts>();
			// The warehouse id is concatenated as the last path segment before the .xml suffix.
			List<string> incwoList = this.getIncwoList(this.incwoUrl + "/warehouses/stocks/496396/" + config.id_warehouse + ".xml", "");
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(Stock.Warehouse_products_counts));
			foreach (string page in incwoList)
			{
				using (TextReader textReader = new StringReader(page))
				{
					Stock.Warehouse_products_counts item = (Stock.Warehouse_products_counts)xmlSerializer.Deserialize(textReader);
					list.Add(item);
				}
			}
			foreach (Stock.Warehouse_products_counts Warehouse_products_counts in list)
			{
				foreach (Stock.Warehouse_products_count Warehouse_products_count in Warehouse_products_counts.Warehouse_products_count)
				{
					connexion.connexion.Open();
					MySqlCommand insertCommand = new MySqlCommand("INSERT INTO `import_warehouses_stock`(`idIncwoProduct`, `warehouse_id`, `quantity`) VALUES (@idIncwoProduct, @warehouseId, @quantity)", connexion.connexion);
					this.addParameter(insertCommand, "@idIncwoProduct", Warehouse_products_count.Customer_product_id);
					// All rows of this run share the configured warehouse id, so the table only
					// ever holds one warehouse at a time.
					this.addParameter(insertCommand, "@warehouseId", config.id_warehouse);
					this.addParameter(insertCommand, "@quantity", Warehouse_products_count.Quantity);
					insertCommand.ExecuteReader();
					connexion.connexion.Close();
				}
			}
		}

		/// <summary>
		/// Rebuilds import_vendor_pricings with one row per supplier pricing. Each row stores the
		/// product id, supplier reference, minimum quantity with its unit, and the supplier firm
		/// id.
		/// </summary>
		public void importAllVendorPricings()
		{
			ModuleImportExportIncwo.MODEL.Connexion connexion = new ModuleImportExportIncwo.MODEL.Connexion();
			connexion.connexion.Open();
			new MySqlCommand("DELETE FROM `import_vendor_pricings`", connexion.connexion).ExecuteReader();
			connexion.connexion.Close();
			connexion.connexion.Open();
			new MySqlCommand("ALTER TABLE import_vendor_pricings AUTO_INCREMENT =1;", connexion.connexion).ExecuteReader();
			connexion.connexion.Close();
			List<VandorPricings.Vendor_pricings> list = new List<VandorPricings.Vendor_pricings>();
			List<string> incwoList = this.getIncwoList(this.incwoUrl + "/vendor_pricings/list/496396.xml", "");
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(VandorPricings.Vendor_pricings));
			foreach (string page in incwoList)
			{
				using (TextReader textReader = new StringReader(page))
				{
					VandorPricings.Vendor_pricings item = (VandorPricings.Vendor_pricings)xmlSerializer.Deserialize(textReader);
					list.Add(item);
				}
			}
			foreach (VandorPricings.Vendor_pricings Vendor_pricings in list)
			{
				// Pricings are inserted as they come, with no duplicate check, so a product with
				// several suppliers gets several rows.
				foreach (VandorPricings.Vendor_pricing Vendor_pricing in Vendor_pricings.Vendor_pricing)
				{
					connexion.connexion.Open();
					MySqlCommand insertCommand = new MySqlCommand("INSERT INTO `import_vendor_pricings`(`idIncwoProduct`, `supplier_ref`, `min_quantity`, `min_quantity_unit`, `supplier_firm_id`) VALUES (@idIncwoProduct, @supplierRef, @minQuantity, @minQuantityUnit, @supplierFirmId)", connexion.connexion);
					this.addParameter(insertCommand, "@idIncwoProduct", Vendor_pricing.Customer_product_id);
					this.addParameter(insertCommand, "@supplierRef", Vendor_pricing.Supplier_ref);
					this.addParameter(insertCommand, "@minQuantity", Vendor_pricing.Min_quantity);
					this.addParameter(insertCommand, "@minQuantityUnit", Vendor_pricing.Min_quantity_unit);
					this.addParameter(insertCommand, "@supplierFirmId", Vendor_pricing.Supplier_firm_id);
					insertCommand.ExecuteReader();
					connexion.connexion.Close();
				}
			}
		}

		/// <summary>
		/// Rebuilds both import_product_categories and the link table
		/// import_product_lien_categories. Each category is inserted, then the product listing
		/// filtered by that category is downloaded, and one link row is written per product
		/// returned. Each category adds at least one paged download, so run time grows with the
		/// number of categories.
		/// </summary>
		public void importAllProductCategories()
		{
			ModuleImportExportIncwo.MODEL.Connexion connexion = new ModuleImportExportIncwo.MODEL.Connexion();
			connexion.connexion.Open();
			// Both tables are cleared in one command text. MySql.Data sends the
			// semicolon-separated statements as a batch.
			new MySqlCommand("DELETE FROM `import_product_categories`; DELETE FROM `import_product_lien_categories`;", connexion.connexion).ExecuteReader();
			connexion.connexion.Close();
			connexion.connexion.Open();
			new MySqlCommand("ALTER TABLE import_product_categories AUTO_INCREMENT =1; ALTER TABLE import_product_lien_categories AUTO_INCREMENT =1;", connexion.connexion).ExecuteReader();
			connexion.connexion.Close();
			List<ProductCategories.Customer_product_categories> list = new List<ProductCategories.Customer_product_categories>();
			List<string> incwoList = this.getIncwoList(this.incwoUrl + "/customer_product_categories/list/496396.xml", "");
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(ProductCategories.Customer_product_categories));
			foreach (string page in incwoList)
			{
				using (TextReader textReader = new StringReader(page))
				{
					ProductCategories.Customer_product_categories item = (ProductCategories.Customer_product_categories)xmlSerializer.Deserialize(textReader);
					list.Add(item);
				}
			}
			foreach (ProductCategories.Customer_product_categories Customer_product_categories in list)
			{
				foreach (ProductCategories.Customer_product_category Customer_product_category in Customer_product_categories.Customer_product_category)
				{
					connexion.connexion.Open();
					MySqlCommand categoryCommand = new MySqlCommand("INSERT INTO `import_product_categories`(`id_category`, `name`) VALUES (@idCategory, @name)", connexion.connexion);
					this.addParameter(categoryCommand, "@idCategory", Customer_product_category.Id);
					this.addParameter(categoryCommand, "@name", Customer_product_category.Name);
					categoryCommand.ExecuteReader();
					connexion.connexion.Close();
					// The product pages for this category are downloaded and parsed here, while
					// the outer category loop is still running.
					List<Products.Customer_products> list2 = new List<Products.Customer_products>();
					// The category id becomes the query string, for example
					// product_category_id=12. On later pages it follows page=N after an ampersand.
					List<string> incwoList2 = this.getIncwoList(this.incwoUrl + "/customer_products/list/496396.xml", "product_category_id=" + Customer_product_category.Id);
					// This serializer is separate because product pages have a different root
					// element from category pages.
					XmlSerializer xmlSerializer2 = new XmlSerializer(typeof(Products.Customer_products));
					foreach (string productPage in incwoList2)
					{
						using (TextReader textReader2 = new StringReader(productPage))
						{
							Products.Customer_products item2 = (Products.Customer_products)xmlSerializer2.Deserialize(textReader2);
							list2.Add(item2);
						}
					}
					foreach (Products.Customer_products Customer_products2 in list2)
					{
						foreach (Products.Customer_product Customer_product in Customer_products2.Customer_product)
						{
							connexion.connexion.Open();
							MySqlCommand linkCommand = new MySqlCommand("INSERT INTO `import_product_lien_categories`(`id_category`, `idIncwoProduct`) VALUES (@idCategory, @idIncwoProduct)", connexion.connexion);
							// A product listed under several categories gets one link row per
							// category.
							this.addParameter(linkCommand, "@idCategory", Customer_product_category.Id);
							this.addParameter(linkCommand, "@idIncwoProduct", Customer_product.Id);
							linkCommand.ExecuteReader();
							connexion.connexion.Close();
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds import_stock_alert for config.id_warehouse. Each alert is inserted inside its
		/// own try, so a failing row is logged and skipped instead of ending the run.
		/// </summary>
		public void importStockAlert(ModuleImportExportIncwo.Config config)
		{
			ModuleImportExportIncwo.MODEL.Connexion connexion = new ModuleImportExportIncwo.MODEL.Connexion();
			connexion.connexion.Open();
			new MySqlCommand("DELETE FROM `import_stock_alert`", connexion.connexion).ExecuteReader();
			connexion.connexion.Close();
			connexion.connexion.Open();
			new MySqlCommand("ALTER TABLE import_stock_alert AUTO_INCREMENT =1;", connexion.connexion).ExecuteReader();
			connexion.connexion.Close();
			List<StockAlert.Stock_alerts> list = new List<StockAlert.Stock_alerts>();
			List<string> incwoList = this.getIncwoList(this.incwoUrl + "/warehouses/alerts/496396/" + config.id_warehouse + ".xml", "");
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(StockAlert.Stock_alerts));
			foreach (string page in incwoList)
			{
				using (TextReader textReader = new StringReader(page))
				{
					StockAlert.Stock_alerts item = (StockAlert.Stock_alerts)xmlSerializer.Deserialize(textReader);
					list.Add(item);
				}
			}
			foreach (StockAlert.Stock_alerts Stock_alerts in list)
			{
				foreach (StockAlert.Stock_alert Stock_alert in Stock_alerts.Stock_alert)
				{
					// Every alert opens a fresh Connexion rather than reusing the one created
					// for the cleanup statements.
					ModuleImportExportIncwo.MODEL.Connexion connexion2 = new ModuleImportExportIncwo.MODEL.Connexion();
					try
					{
						// A blank Alert_stock is stored as "0" while blank ids are stored as "".
						// For example, an alert without a threshold gets alert_stock 0.
						Stock_alert.Alert_stock = ((string.IsNullOrWhiteSpace(Stock_alert.Alert_stock)) ? "0" : Stock_alert.Alert_stock);
						Stock_alert.Warehouse_id = ((string.IsNullOrWhiteSpace(Stock_alert.Warehouse_id)) ? "" : Stock_alert.Warehouse_id);
						Stock_alert.Customer_product_id = ((string.IsNullOrWhiteSpace(Stock_alert.Customer_product_id)) ? "" : Stock_alert.Customer_product_id);
						connexion2.connexion.Open();
						MySqlCommand insertCommand = new MySqlCommand("INSERT INTO `import_stock_alert`(`idIncwoProduct`, `warehouse_id`, `alert_stock`) VALUES (@idIncwoProduct, @warehouseId, @alertStock)", connexion2.connexion);
						this.addParameter(insertCommand, "@idIncwoProduct", Stock_alert.Customer_product_id);
						this.addParameter(insertCommand, "@warehouseId", Stock_alert.Warehouse_id);
						this.addParameter(insertCommand, "@alertStock", Stock_alert.Alert_stock);
						insertCommand.ExecuteReader();
						connexion2.connexion.Close();
					}
					catch (Exception ex)
					{
						connexion2.connexion.Close();
						// Two log rows are written: a timestamped marker, then the exception
						// message. If log itself throws here, that exception leaves the method.
						this.log("Erreur dans le module d'import stock alert - " + DateTime.Now.ToString());
						this.log(ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// Requests a single URL with Basic authentication and returns the whole body as one
		/// string. It applies no paging and uses the default request timeout.
		/// </summary>
		public string getIncwo(string URL)
		{
			string result = string.Empty;
			HttpWebResponse httpWebResponse = null;
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(URL);
			httpWebRequest.Method = "GET";
			// The header value is the base64 of the credentials string encoded with
			// Encoding.Default, the machine's ANSI code page, so any non-ASCII character in it
			// depends on that code page.
			httpWebRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(this.credentials));
			// HttpWebRequest.GetResponse throws a WebException for error statuses, so such
			// failures reach the caller as exceptions rather than as an empty result.
			using (httpWebResponse = (httpWebRequest.GetResponse() as HttpWebResponse))
			{
				result = new StreamReader(httpWebResponse.GetResponseStream()).ReadToEnd();
			}
			return result;
		}

		/// <summary>
		/// Returns one XML string per result page. Page 1 is requested as URL?param; its pagination
		/// block gives Total_pages; then pages 2 through Total_pages are requested as
		/// URL?page=N&amp;param. If page 1 has no pagination block, an empty list comes back and
		/// callers insert nothing.
		/// </summary>
		public List<string> getIncwoList(string URL, string param = "")
		{
			List<string> list = new List<string>();
			Pagination.Pagination pagination = new Pagination.Pagination();
			HttpWebResponse httpWebResponse = null;
			// The loop body runs once: success sets firstPageRead and continue jumps to the exit
			// test, while any other outcome throws out of the method.
			bool firstPageRead = false;
			while (!firstPageRead)
			{
				string firstPageUrl = URL;
				// With an empty param, the first request carries no query string at all.
				if (param != "")
				{
					firstPageUrl = firstPageUrl + "?" + param;
				}
				HttpWebRequest httpWebRequest = WebRequest.CreateHttp(firstPageUrl);
				httpWebRequest.Method = "GET";
				httpWebRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(this.credentials));
				// Timeout is in milliseconds, so 10,000,000 allows about 2.8 hours per page.
				httpWebRequest.Timeout = 10000000;
				// The finally block disposes the response whether the body is read or an exception
				// is thrown.
				httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				try
				{
					// The page is accepted when the status description is "OK" or the code is 200
					// or 202. Anything else throws with the description in the message.
					if (httpWebResponse.StatusDescription == "OK" || httpWebResponse.StatusCode == HttpStatusCode.OK || httpWebResponse.StatusCode == HttpStatusCode.Accepted)
					{
						// The reader is not disposed itself; disposing the response in the finally
						// block releases the underlying stream.
						StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream());
						list.Add(streamReader.ReadToEnd());
						firstPageRead = true;
						continue;
					}
					throw new Exception("Status retouné par incwo : " + httpWebResponse.StatusDescription);
				}
				finally
				{
					if (httpWebResponse != null)
					{
						httpWebResponse.Dispose();
					}
				}
			}
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(Pagination.Pagination));
			// Only the first page is searched for the pagination block, since it carries the page
			// count for the whole listing.
			int paginationStart = list[0].IndexOf("<pagination>");
			int paginationEnd = list[0].IndexOf("</pagination>");
			if (paginationStart == -1 || paginationEnd == -1)
			{
				return new List<string>();
			}
			// 13 is the length of "</pagination>", so the substring runs from the opening tag
			// through the end of the closing tag. With tags at 100 and 180 this is Substring(100,
			// 93).
			using (TextReader textReader = new StringReader(list[0].Substring(paginationStart, paginationEnd - paginationStart + 13)))
			{
				pagination = (Pagination.Pagination)xmlSerializer.Deserialize(textReader);
			}
			// If Total_pages is missing or not a number, TryParse leaves totalPages at 0, the loop
			// below never runs, and only page 1 is returned.
			int.TryParse(pagination.Total_pages, out int totalPages);
			// Pages run from 2 to totalPages inclusive, so totalPages = 3 fetches pages 2 and 3 and
			// the list ends with three strings.
			for (int i = 2; i < totalPages + 1; i++)
			{
				// On later pages, page comes first and param follows an ampersand. For example,
				// the products call yields ?page=2&include_data_editor_lines=1&per_page=50.
				string pageUrl = URL + "?page=" + i.ToString();
				if (param != "")
				{
					pageUrl = pageUrl + "&" + param;
				}
				HttpWebRequest httpWebRequest2 = WebRequest.CreateHttp(pageUrl);
				httpWebRequest2.Method = "GET";
				httpWebRequest2.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(this.credentials));
				httpWebRequest2.Timeout = 10000000;
				// Later pages have no status check, so an error appears only if GetResponse
				// throws.
				httpWebResponse = httpWebRequest2.GetResponse() as HttpWebResponse;
				try
				{
					StreamReader streamReader2 = new StreamReader(httpWebResponse.GetResponseStream());
					list.Add(streamReader2.ReadToEnd());
				}
				finally
				{
					if (httpWebResponse != null)
					{
						httpWebResponse.Dispose();
					}
				}
			}
			// Pages are returned in request order, first page first, which is the order callers
			// deserialize and insert them.
			return list;
		}

		/// <summary>
		/// Writes one row into logs on its own connection. The message is bound as a parameter, so
		/// quotes inside exception text cannot break the SQL.
		/// </summary>
		public void log(string log)
		{
			ModuleImportExportIncwo.MODEL.Connexion connexion = new ModuleImportExportIncwo.MODEL.Connexion();
			connexion.connexion.Open();
			MySqlCommand logCommand = new MySqlCommand("INSERT INTO `logs`(`msg`) VALUES (@msg)", connexion.connexion);
			this.addParameter(logCommand, "@msg", log);
			logCommand.ExecuteReader();
			connexion.connexion.Close();
		}

		/// <summary>
		/// Runs sql, then runs search on a reopened connection and returns the first column of the
		/// last row read, as an int. It returns 0 when search yields no rows or when that last
		/// value isn't an integer.
		/// </summary>
		public int returnIdInsert(string sql, string search)
		{
			ModuleImportExportIncwo.MODEL.Connexion connexion = new ModuleImportExportIncwo.MODEL.Connexion();
			int result = 0;
			connexion.connexion.Open();
			using (MySqlCommand mySqlCommand = new MySqlCommand(sql, connexion.connexion))
			{
				mySqlCommand.ExecuteReader();
			}
			// The reader from the first command was never read or closed, so the connection must
			// be closed before the second command can run on it.
			connexion.connexion.Close();
			connexion.connexion.Open();
			using (MySqlCommand mySqlCommand2 = new MySqlCommand(search, connexion.connexion))
			{
				MySqlDataReader reader = mySqlCommand2.ExecuteReader();
				while (reader.Read())
				{
					// Every row overwrites result, and a failed TryParse sets it to 0, so only the
					// last row counts.
					int.TryParse(reader[0].ToString(), out result);
				}
			}
			connexion.connexion.Close();
			return result;
		}

		/// <summary>
		/// Binds every value as a string through Convert.ToString. Numbers and dates therefore
		/// reach MySQL as text for the server to convert, and a null value becomes an empty string.
		/// </summary>
		private void addParameter(MySqlCommand command, string name, object value)
		{
			command.Parameters.AddWithValue(name, Convert.ToString(value));
		}

		/// <summary>
		/// Credentials in user:password form. getIncwo and getIncwoList encode them into the Basic
		/// Authorization header of every request.
		/// </summary>
		private string credentials = "<INCWO_USER>:<INCWO_PASSWORD>";

		/// <summary>
		/// Base address of the service's XML API, taken from the INCWO_URL environment variable
		/// when it is set; every request path is appended to it.
		/// </summary>
		private string incwoUrl = Environment.GetEnvironmentVariable("INCWO_URL") ?? "https://erp-account.example";
	}
}
