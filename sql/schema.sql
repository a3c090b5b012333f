-- Schema of the two databases that the service opens: ht-incwo (Connexion) and dluo (ConnexionDLUO).
-- Safe to load again: nothing that exists is dropped.
CREATE DATABASE IF NOT EXISTS `ht-incwo` CHARACTER SET utf8mb4 COLLATE utf8mb4_unicode_ci;
CREATE DATABASE IF NOT EXISTS `dluo` CHARACTER SET utf8mb4 COLLATE utf8mb4_unicode_ci;

USE `ht-incwo`;

CREATE TABLE IF NOT EXISTS `logs` (
  `id` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `msg` TEXT
);

CREATE TABLE IF NOT EXISTS `config` (
  `id_warehouse` VARCHAR(255),
  `email_incwo_connexion` VARCHAR(255),
  `password_incwo` VARCHAR(255),
  `startImport` TINYINT(1) NOT NULL DEFAULT 0,
  `updateModuleLocal` TINYINT(1) NOT NULL DEFAULT 0
);
INSERT INTO `config` (`startImport`, `updateModuleLocal`) SELECT 0, 0 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM `config`);

CREATE TABLE IF NOT EXISTS `import_warehouses` (
  `idWarehouse` VARCHAR(255),
  `name` VARCHAR(255),
  `entrepo_code` VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS `import_products` (
  `id` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `idIncwo` VARCHAR(255),
  `nom` VARCHAR(255),
  `reference` VARCHAR(255),
  `Nom commercial` TEXT,
  `Dénomination commerciale` TEXT,
  `Dénomination légale` TEXT,
  `Origine` TEXT,
  `Ref fournisseur` TEXT,
  `Ingrédients` TEXT,
  `Produit bio` TEXT,
  `Dosage` TEXT,
  `Temps d’infusion` TEXT,
  `Température` TEXT,
  `label-front` TEXT,
  `label-back` TEXT,
  `DDMMois` TEXT,
  `couleur` TEXT,
  `Code_ean` VARCHAR(255),
  `Total_stock` VARCHAR(255),
  `weight_kg` VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS `import_compound_products` (
  `id` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `idIncwoCompoundProducts` VARCHAR(255),
  `idIncwoProduct` VARCHAR(255),
  `master_quantity` VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS `import_serial_lots` (
  `id` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `id_serial_lot` VARCHAR(255),
  `product_id` VARCHAR(255),
  `lot_reference` VARCHAR(255),
  `warehouse_id` VARCHAR(255),
  `quantity_cumul` VARCHAR(255),
  `peremption_date` VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS `import_warehouses_stock` (
  `id` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `idIncwoProduct` VARCHAR(255),
  `warehouse_id` VARCHAR(255),
  `quantity` VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS `import_vendor_pricings` (
  `id` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `idIncwoProduct` VARCHAR(255),
  `supplier_ref` VARCHAR(255),
  `min_quantity` VARCHAR(255),
  `min_quantity_unit` VARCHAR(255),
  `supplier_firm_id` VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS `import_product_categories` (
  `id` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `id_category` VARCHAR(255),
  `name` VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS `import_product_lien_categories` (
  `id` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `id_category` VARCHAR(255),
  `idIncwoProduct` VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS `import_stock_alert` (
  `id` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `idIncwoProduct` VARCHAR(255),
  `warehouse_id` VARCHAR(255),
  `alert_stock` VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS `export_stock_movements` (
  `id` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `customer_product_id` INT NOT NULL,
  `direction` VARCHAR(255),
  `quantity` VARCHAR(255),
  `moved_at` VARCHAR(255),
  `origin_warehouse_id` VARCHAR(255),
  `lien` INT NOT NULL,
  `type` VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS `export_serial_lot_movements` (
  `id` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `id_stock_movement` INT NOT NULL,
  `lot_reference` VARCHAR(255),
  `peremption_date` VARCHAR(255)
);

USE `dluo`;

CREATE TABLE IF NOT EXISTS `totalmouvements` (
  `id` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `titel` VARCHAR(255),
  `etiquette` VARCHAR(255),
  `date` VARCHAR(255),
  `type` VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS `mouvement` (
  `idTotalMouvements` VARCHAR(255),
  `idMouvementIncwo` VARCHAR(255),
  `nom` VARCHAR(255),
  `idIncwoProduct` VARCHAR(255)
);
