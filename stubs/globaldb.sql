-- Stand-in for the global database of the invoicing system (DSN psglobal): the company's tax
-- regimes that DatosEmpresa reads in global mode, and the payroll stamps that the
-- PS_FacturaElectronica stand-in records.
CREATE TABLE IF NOT EXISTS tblRegimenEmpresa (COD_REGIMEN int NOT NULL, CFDI_REGIMEN int NOT NULL, ACTIVO tinyint(1) NOT NULL DEFAULT 0, PRIMARY KEY (COD_REGIMEN));
INSERT IGNORE INTO tblRegimenEmpresa (COD_REGIMEN, CFDI_REGIMEN, ACTIVO) VALUES (1, 601, 1);
CREATE TABLE IF NOT EXISTS tblNominaTimbrada (FOLIO_RECIBO int NOT NULL, TIMBRE_UUID varchar(50) NOT NULL, MAIL varchar(60) NOT NULL DEFAULT '', FECHA timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP);
