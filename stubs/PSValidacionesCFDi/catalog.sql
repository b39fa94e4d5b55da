-- Catalog database of the PSValidacionesCFDi stand-in (DSN psvalidaciones): the SAT tax regimes.
CREATE TABLE IF NOT EXISTS c_RegimenFiscal (COD_REGFISCAL int NOT NULL, DES_REGFISCAL varchar(150) NOT NULL, PRIMARY KEY (COD_REGFISCAL));
INSERT IGNORE INTO c_RegimenFiscal (COD_REGFISCAL, DES_REGFISCAL) VALUES
(601, 'General de Ley Personas Morales'),
(603, 'Personas Morales con Fines no Lucrativos'),
(605, 'Sueldos y Salarios e Ingresos Asimilados a Salarios'),
(606, 'Arrendamiento'),
(607, 'Régimen de Enajenación o Adquisición de Bienes'),
(608, 'Demás ingresos'),
(610, 'Residentes en el Extranjero sin Establecimiento Permanente en México'),
(611, 'Ingresos por Dividendos (socios y accionistas)'),
(612, 'Personas Físicas con Actividades Empresariales y Profesionales'),
(614, 'Ingresos por intereses'),
(615, 'Régimen de los ingresos por obtención de premios'),
(616, 'Sin obligaciones fiscales'),
(620, 'Sociedades Cooperativas de Producción que optan por diferir sus ingresos'),
(621, 'Incorporación Fiscal'),
(622, 'Actividades Agrícolas, Ganaderas, Silvícolas y Pesqueras'),
(623, 'Opcional para Grupos de Sociedades'),
(624, 'Coordinados'),
(625, 'Régimen de las Actividades Empresariales con ingresos a través de Plataformas Tecnológicas'),
(626, 'Régimen Simplificado de Confianza');
