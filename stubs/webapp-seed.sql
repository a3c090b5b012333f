-- STAND-IN for the rows that the web application keeps in the shared database: the two
-- warehouses that the ERP stand-in's seed.xml knows, and the config row pointing at the first.
-- Safe to load again.
USE `ht-incwo`;
DELETE FROM `import_warehouses` WHERE `idWarehouse` IN ('3101', '3102');
INSERT INTO `import_warehouses` (`idWarehouse`, `name`, `entrepo_code`) VALUES
  ('3101', 'Entrepôt principal', 'EP'),
  ('3102', 'Boutique', 'BQ');
UPDATE `config` SET `id_warehouse` = '3101', `email_incwo_connexion` = 'stock@localhost', `password_incwo` = 'stand-in';
