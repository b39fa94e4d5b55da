/*
 * Sets up and uses the program's ODBC database connections, builds and upgrades the payroll
 * schema, and stores pay receipts, along with a few helpers that call an electronic-invoicing
 * component and a web service. ConexionBD has to run first, because it fills the static
 * connections that every query method here uses. Each of those methods opens the connection it
 * needs, runs one statement, and closes it again, so calls can follow one another on the same
 * shared connection. CreaTablas creates the tables, calls ActualizaTablas to add newer columns,
 * and then seeds the catalog tables. guardaRecibos writes a receipt header and its lines from a
 * period's incidences, and guardaRecibosR recomputes an existing one.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;

namespace BralaNex.DataBase
{
    /// <summary>
    /// The static connection fields are shared by every instance, so a new clsFuncionesBD can be
    /// created wherever it is needed without connecting again; only dtDatosActualiza and mensaje
    /// belong to the instance.
    /// </summary>
    class clsFuncionesBD
    {
        /// <summary>
        /// The main company database connection. ConexionBD assigns it, and every unqualified query
        /// method opens and closes it around a single statement.
        /// </summary>
        internal static DbConnection dbConexion;
        /// <summary>
        /// Connection to the historical database. It is created only when ConexionBD gets a
        /// non-empty historico name, and FunicionEjecucionHist is its only user.
        /// </summary>
        internal static DbConnection dbConexionHist;
        /// <summary>
        /// Connection used by DevuelveUnSoloRegistroGlobal. It is created only when ConexionBD gets
        /// a non-empty global name.
        /// </summary>
        internal static DbConnection dbGlobal;
        /// <summary>
        /// Database name reported by the driver after the test open in ConexionBD succeeds. It
        /// keeps its earlier value if that open fails.
        /// </summary>
        internal static String sNombreBD;
        /// <summary>
        /// The column-upgrade list that ActualizaTablas rebuilds from scratch on each call.
        /// </summary>
        System.Data.DataTable dtDatosActualiza;
        string mensaje;

        //ODBC
        public void ConexionBD(String conexion, String historico, String global)
        {
            // The arguments are ODBC data source names, not full connection strings, so each one
            // is wrapped as "DSN=name".
            String conexionString = "DSN=" + conexion;
            dbConexion = null;
            // Looks up the ODBC provider by its invariant name. GetFactory throws when that
            // provider is not registered, and in that case no connection field is replaced.
            DbProviderFactory factory = DbProviderFactories.GetFactory("System.Data.Odbc");
            dbConexion = factory.CreateConnection();
            dbConexion.ConnectionString = conexionString;
            // With an empty historico or global name the matching static connection is left as it
            // was, which is null if ConexionBD never created it.
            if (historico.Length > 0)
            {
                dbConexionHist = factory.CreateConnection();
                dbConexionHist.ConnectionString = "DSN=" + historico;
            }
            if (global.Length > 0)
            {
                dbGlobal = factory.CreateConnection();
                dbGlobal.ConnectionString = "DSN=" + global;
            }
            // The open here only tests the connection and reads the database name; it is closed
            // straight away, and the query methods reopen it when they need it.
            try
            {
                dbConexion.Open();
                sNombreBD = dbConexion.Database;
                dbConexion.Close();
                // The menu's connection flag is set only after a successful open, so callers can
                // read it to tell whether ConexionBD worked.
                BralaNex.UserInterface.frmMenu.bConexion = true;
            }
            catch (Exception)
            {
                // The exception is swallowed here. bConexion and sNombreBD stay unchanged, and the
                // connection objects stay assigned even though they could not connect.
                dbConexion.Close();
            }
        }

        /// <summary>
        /// Runs a statement on the historical connection. An empty string returns false without
        /// touching the database. Otherwise it returns true once the statement has run, and if
        /// execution throws, the exception propagates after the connection is closed.
        /// </summary>
        public bool FunicionEjecucionHist(String cadena)
        {
            bool ejecuta = false;
            if (cadena != "")
            {
                DbCommand cmd = dbConexionHist.CreateCommand();
                cmd.CommandText = cadena;
                dbConexionHist.Open();
                try
                {
                    // The statement is run with ExecuteReader and any rows it returns are ignored.
                    cmd.ExecuteReader();
                }
                finally
                {
                    dbConexionHist.Close();
                }
                ejecuta = true;
            }
            return ejecuta;
        }

        /// <summary>
        /// Runs a non-query statement on the main connection. An empty string returns false and
        /// executes nothing. True means only that no exception occurred, not that any rows were
        /// affected.
        /// </summary>
        public bool FunicionEjecucion(String cadena)
        {
            bool ejecuta = false;
            if (cadena != "")
            {
                DbCommand cmd = dbConexion.CreateCommand();
                cmd.CommandText = cadena;
                // Open comes before the try block, so a failed open throws without reaching Close.
                // Once open, the finally block closes the connection even when the statement
                // fails.
                dbConexion.Open();
                try
                {
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    dbConexion.Close();
                }
                ejecuta = true;
            }
            return ejecuta;
        }

        /// <summary>
        /// Returns every row of a query on the main connection as a new DataTable. The statement
        /// text is sent exactly as given.
        /// </summary>
        public System.Data.DataTable ObtieneDatosParaDataTable(string sentencia)
        {
            DbDataAdapter dataAdapter;
            DataTable dtTabla;
            DbProviderFactory factory = DbProviderFactories.GetFactory("System.Data.Odbc");
            DbCommand cmd = factory.CreateCommand();
            cmd.CommandText = sentencia;
            cmd.Connection = dbConexion;
            dataAdapter = factory.CreateDataAdapter();
            dataAdapter.SelectCommand = cmd;
            dtTabla = new DataTable();
            // DataAdapter.Fill opens a closed connection itself and closes it again afterwards, so
            // this method needs no Open or Close of its own.
            dataAdapter.Fill(dtTabla);
            return dtTabla;
        }

        /// <summary>
        /// Builds a main-connection command with one unnamed parameter per array element, in array
        /// order. ODBC binds parameters by position to the "?" markers, so element 0 fills the
        /// first "?". For example, ("...WHERE ID_PERSONA=?;", "E01") binds "E01" to the single
        /// marker.
        /// </summary>
        private DbCommand CreaComandoConParametros(string sentencia, object[] parametros)
        {
            DbCommand cmd = dbConexion.CreateCommand();
            cmd.CommandText = sentencia;
            foreach (object valor in parametros)
            {
                DbParameter parametro = cmd.CreateParameter();
                // A null element is sent as DBNull.Value, which the database receives as SQL NULL.
                parametro.Value = valor ?? DBNull.Value;
                cmd.Parameters.Add(parametro);
            }
            return cmd;
        }

        /// <summary>
        /// The parameterized form of ObtieneDatosParaDataTable. The params array lets callers pass
        /// values directly, such as ObtieneDatosConParametros(sql, idPersona).
        /// </summary>
        internal System.Data.DataTable ObtieneDatosConParametros(string sentencia, params object[] parametros)
        {
            DbProviderFactory factory = DbProviderFactories.GetFactory("System.Data.Odbc");
            DbDataAdapter dataAdapter = factory.CreateDataAdapter();
            dataAdapter.SelectCommand = CreaComandoConParametros(sentencia, parametros);
            DataTable dtTabla = new DataTable();
            dataAdapter.Fill(dtTabla);
            return dtTabla;
        }

        /// <summary>
        /// Runs a parameterized non-query on the main connection. It returns true whenever no
        /// exception was thrown, and it closes the connection in finally when execution fails.
        /// </summary>
        private bool EjecucionConParametros(string sentencia, params object[] parametros)
        {
            DbCommand cmd = CreaComandoConParametros(sentencia, parametros);
            dbConexion.Open();
            try
            {
                cmd.ExecuteNonQuery();
            }
            finally
            {
                dbConexion.Close();
            }
            return true;
        }

        /// <summary>
        /// Parameterized form of DevuelveUnSoloRegistro, with the same last-row rule and the same
        /// "" result when no row comes back.
        /// </summary>
        internal string DevuelveUnSoloRegistroConParametros(string sentencia, params object[] parametros)
        {
            string valor = "";
            DbCommand cmd = CreaComandoConParametros(sentencia, parametros);
            dbConexion.Open();
            try
            {
                DbDataReader dr = cmd.ExecuteReader();
                // Every row is read and each one overwrites valor, so the result is the first
                // column of the last row. With no rows the method returns "", and a NULL value
                // also becomes "", because DBNull.ToString() is empty.
                while (dr.Read())
                {
                    valor = dr.GetValue(0).ToString();
                }
            }
            finally
            {
                dbConexion.Close();
            }
            return valor;
        }

        /// <summary>
        /// Returns one value as text from the main connection. CreaTablas relies on it by comparing
        /// a COUNT result with the string "0".
        /// </summary>
        public string DevuelveUnSoloRegistro(string sentencia)
        {
            string valor = "";
            DbCommand cmd = dbConexion.CreateCommand();
            cmd.CommandText = sentencia;
            dbConexion.Open();
            try
            {
                DbDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    valor = dr.GetValue(0).ToString();
                }
            }
            finally
            {
                dbConexion.Close();
            }
            return valor;
        }

        /// <summary>
        /// Same as DevuelveUnSoloRegistro but on dbGlobal. It needs ConexionBD to have been called
        /// with a non-empty global name.
        /// </summary>
        public string DevuelveUnSoloRegistroGlobal(string sentencia)
        {
            string valor = "";
            DbCommand cmd = dbGlobal.CreateCommand();
            cmd.CommandText = sentencia;
            dbGlobal.Open();
            try
            {
                DbDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    valor = dr.GetValue(0).ToString();
                }
            }
            finally
            {
                dbGlobal.Close();
            }
            return valor;
        }

        /// <summary>
        /// Builds the schema and seed data on the main connection. It can be run repeatedly,
        /// because each table is created only when missing and each catalog is filled only when its
        /// COUNT comes back as "0".
        /// </summary>
        public void CreaTablas()
        {
            String tblrhDomicilios = "CREATE TABLE IF NOT EXISTS tblrhdomicilios (ID_DOMICILIO int(11) NOT NULL AUTO_INCREMENT, CALLE varchar(40) NOT NULL DEFAULT '', NUMERO_INT varchar(7) NOT NULL DEFAULT '', NUMERO_EXT varchar(7) NOT NULL DEFAULT '', COLONIA varchar(30) NOT NULL DEFAULT '', CODIGOPOSTAL varchar(7) NOT NULL DEFAULT '', PRIMARY KEY (ID_DOMICILIO));";
            // The date defaults are built into the DDL text from DateTime.Now when CreaTablas
            // runs, so a new table's default date is the day it was created, not the day a row is
            // inserted.
            String tblrhEmpleados = "CREATE TABLE IF NOT EXISTS tblrhempleados (ID_PERSONA varchar(16) NOT NULL DEFAULT '', ID_PUESTO int(11) NOT NULL DEFAULT '0', ID_HORARIO int(11) NOT NULL DEFAULT '0', FECHA_ALTA date NOT NULL DEFAULT '" + DateTime.Now.ToString("yyyy-MM-dd") + "', CURP varchar(18) NOT NULL DEFAULT '', TIPO_REGIMEN int(11) NOT NULL DEFAULT '0', NUM_IMSS varchar(15) NOT NULL DEFAULT '', BANCO int(11) NOT NULL DEFAULT '0', CLABE varchar(18) NOT NULL DEFAULT '', FECHA_INICIO_LABORAL date NOT NULL DEFAULT '" + DateTime.Now.ToString("yyyy-MM-dd") + "', TIPO_JORNADA int(11) NOT NULL DEFAULT '0', PERIODICIDAD int(11) NOT NULL DEFAULT '0', SUELDO_DIARIO decimal(13,4) DEFAULT '0.0000', ID_DEPARTAMENTO int(11) NOT NULL DEFAULT '0', TIPO_CONTRATO int(11) NOT NULL DEFAULT '0', SDI decimal(13,4) DEFAULT '0.0000', SEMANAS decimal(13,4) DEFAULT '0');";
            String tblrhHorarios = "CREATE TABLE IF NOT EXISTS tblrhhorarios (ID_HORARIO int(11) NOT NULL AUTO_INCREMENT, ID_PUESTO int(11) NOT NULL DEFAULT '0', ID_PERSONA varchar(16) NOT NULL DEFAULT '', DIA tinyint(1) NOT NULL DEFAULT '0', HORA_ENTRADA1 time NOT NULL DEFAULT '00:00:00', HORA_SALIDA1 time NOT NULL DEFAULT '00:00:00', HORA_ENTRADA2 time NOT NULL DEFAULT '00:00:00', HORA_SALIDA2 time NOT NULL DEFAULT '00:00:00', PRIMARY KEY (ID_HORARIO));";
            String tblrhHuella = "CREATE TABLE IF NOT EXISTS tblrhhuella (ID_PERSONA varchar(100) NOT NULL DEFAULT '', CODIGO text NOT NULL, NUMERO_DEDO varchar(100) NOT NULL DEFAULT '', CODIGO_DEDOS varchar(100) NOT NULL DEFAULT '');";
            String tblrhJustifiaciones = "CREATE TABLE IF NOT EXISTS tblrhjustificaciones (ID_EMPLEADO varchar(16) NOT NULL DEFAULT '', TIPO_AUSENCIA int(11) NOT NULL DEFAULT '0', INICIO_AUSENCIA date NOT NULL DEFAULT '" + DateTime.Now.ToString("yyyy-MM-dd") + "', FIN_AUSENCIA date NOT NULL DEFAULT '" + DateTime.Now.ToString("yyyy-MM-dd") + "', MOTIVO_AUSENCIA varchar(30) NOT NULL DEFAULT '');";
            String tblrhpersonas = "CREATE TABLE IF NOT EXISTS tblrhpersonas (ID_PERSONA varchar(16) NOT NULL DEFAULT '', NOMBRE_PERSONA varchar(60) NOT NULL DEFAULT '', ESTATUS_PERSONA tinyint(4) NOT NULL DEFAULT '0', DOMICILIO_PERSONA int(11) NOT NULL DEFAULT '0', SEXO tinyint(4) NOT NULL DEFAULT '0', TEL_FIJO varchar(16) NOT NULL DEFAULT '', TEL_MOVIL varchar(16) NOT NULL DEFAULT '', FECHA_NACIMIENTO date NOT NULL DEFAULT '" + DateTime.Now.ToString("yyyy-MM-dd") + "', TIPO_DE_SANGRE varchar(5) NOT NULL DEFAULT '', ALERGIAS text NOT NULL, ESTADOCIVIL tinyint(4) NOT NULL DEFAULT '0', IMAGEN_PERFIL longtext NOT NULL, HIJOS int(11) NOT NULL DEFAULT '0', MAIL varchar(60) NOT NULL DEFAULT '', PRIMARY KEY (ID_PERSONA));";
            String tblrhpuestos = "CREATE TABLE IF NOT EXISTS tblrhpuestos (ID_PUESTO int(11) NOT NULL AUTO_INCREMENT, NOMBRE_PUESTO varchar(40) NOT NULL DEFAULT '', CLAVE_RIESGO int(11) NOT NULL DEFAULT '0', PRIMARY KEY (ID_PUESTO));";
            String tblrhreferenciaspersonales = "CREATE TABLE IF NOT EXISTS tblrhreferenciaspersonales (ID_PERSONA varchar(16) NOT NULL DEFAULT '', NOMBRE_CONTACTO varchar(60) NOT NULL DEFAULT '', TEL_CONTACTO varchar(16) NOT NULL DEFAULT '', PARENTESCO tinyint(4) NOT NULL DEFAULT '0');";
            String tblrhregistros = "CREATE TABLE IF NOT EXISTS tblrhregistros (ID_PERSONA varchar(16) NOT NULL DEFAULT '', FECHA date NOT NULL DEFAULT '" + DateTime.Now.ToString("yyyy-MM-dd") + "', DIA tinyint(4) NOT NULL DEFAULT '0', HORA time NOT NULL DEFAULT '00:00:00', TIPO tinyint(4) NOT NULL DEFAULT '0', INCIDENCIA int(11) NOT NULL DEFAULT '0');";
            String tblrhtipoincidencias = "CREATE TABLE IF NOT EXISTS tblrhtipoincidencias (ID_INCIDENCIA int(11) NOT NULL AUTO_INCREMENT, NOMBRE_INCIDENCIA varchar(20) NOT NULL DEFAULT '', TipoIncidencia varchar(1) NOT NULL DEFAULT '', INTEGRA_SALARIO_BASE tinyint(1) NOT NULL DEFAULT '0', TIPO int(11) NOT NULL DEFAULT '0', PRIMARY KEY (`ID_INCIDENCIA`));";
            String tblIncidencias = "CREATE TABLE IF NOT EXISTS tblIncidencias (Id int(11) NOT NULL, Tipo varchar(1), Persona varchar(16), fecha datetime, Importe decimal(13,4) DEFAULT '0.0000', Hora int(11), IdIncidencia int(11) NOT NULL AUTO_INCREMENT, Importe_Exento  decimal(13,4) DEFAULT '0.0000', DIAS int(11) NOT NULL DEFAULT '0', PERIODO int(11) NOT NULL DEFAULT '0', ADICIONAL1 varchar(30) NOT NULL DEFAULT '', PRIMARY KEY (`IdIncidencia`))";
            String tblPeriodos = "CREATE TABLE IF NOT EXISTS tblPeriodos (ID_PERIODO int(11) NOT NULL , PERIODICIDAD_PAGO int(11) NOT NULL DEFAULT '0', NUMERO_DIAS int(11) NOT NULL DEFAULT '0', FECHA_INICIAL date NOT NULL DEFAULT '" + DateTime.Now.ToString("yyyy-MM-dd") + "', FECHA_FINAL date NOT NULL DEFAULT '" + DateTime.Now.ToString("yyyy-MM-dd") + "', FECHA_PAGO date NOT NULL DEFAULT '" + DateTime.Now.ToString("yyyy-MM-dd") + "', CFDI tinyint(1) NOT NULL DEFAULT '0');";
            String tblRelacionLaboral = "CREATE TABLE IF NOT EXISTS tblRelacionLaboral (TIPO varchar(16) NOT NULL DEFAULT '', ID_PERSONA varchar(16) NOT NULL DEFAULT '', FECHA  date NOT NULL DEFAULT '" + DateTime.Now.ToString("yyyy-MM-dd") + "', SEMANAS decimal(13,4) DEFAULT '0.0000', TIPO_DE_CAMBIO  int(11) NOT NULL DEFAULT '0', SUELDO_BASE decimal(13,4) DEFAULT '0.0000', PUESTO int(11) NOT NULL DEFAULT '0');";
            String tblEmpresa = "CREATE TABLE IF NOT EXISTS tblEmpresa (Registro_Patronal text NOT NULL, Integracion_Salario decimal(13,4) DEFAULT '0.0000', Riesgo_Trabajo decimal(13,4) DEFAULT '0.0000', Nombre_Empresa varchar(70) NOT NULL DEFAULT '', RUTA_RECIBOS TEXT, FOLIO_RECIBO int(11) NOT NULL DEFAULT '1');";
            // Each drp statement is run just before its CREATE. These catalogs are rebuilt empty
            // on every run, so their COUNT checks below find 0 and reseed them each time.
            String drpTipoRegimen = "DROP TABLE IF EXISTS tblTipoRegimen;";
            String tblTipoRegimen = "CREATE TABLE IF NOT EXISTS tblTipoRegimen (Id int(11) NOT NULL AUTO_INCREMENT, Descripcion varchar(40), PRIMARY KEY (`Id`));";
            String drpBancos = "DROP TABLE IF EXISTS tblBancos;";
            String tblBancos = "CREATE TABLE IF NOT EXISTS tblBancos (Id int(11) NOT NULL DEFAULT 0, Descripcion varchar(250), PRIMARY KEY (`Id`));";
            String tblTipoContrato = "CREATE TABLE IF NOT EXISTS tblTipoContrato (Id int(11) NOT NULL AUTO_INCREMENT, Descripcion varchar(40), PRIMARY KEY (`Id`));";
            String tblTipoJornada = "CREATE TABLE IF NOT EXISTS tblTipoJornada (Id int(11) NOT NULL AUTO_INCREMENT, Descripcion varchar(40), PRIMARY KEY (`Id`));";
            String tblPeriodicidadPago = "CREATE TABLE IF NOT EXISTS tblPeriodicidadPago (Id int(11) NOT NULL AUTO_INCREMENT, Descripcion varchar(40), PRIMARY KEY (`Id`));";
            String drpRiesgosPuestos = "DROP TABLE IF EXISTS tblRiesgosPuestos;";
            String tblRiesgosPuestos = "CREATE TABLE IF NOT EXISTS tblRiesgosPuestos (Id int(11) NOT NULL AUTO_INCREMENT, ClaveDeRiesgo int(11), Descripcion varchar(40), PRIMARY KEY (`Id`));";
            String drpTiposPercepciones = "DROP TABLE IF EXISTS tblTiposPercepciones;";
            String tblTiposPercepciones = "CREATE TABLE IF NOT EXISTS tblTiposPercepciones (Id int(11) NOT NULL DEFAULT 0, Descripcion varchar(250), PRIMARY KEY (`Id`));";
            String drpTiposDeducciones = "DROP TABLE IF EXISTS tblTiposDeducciones;";
            String tblTiposDeducciones = "CREATE TABLE IF NOT EXISTS tblTiposDeducciones (Id int(11) NOT NULL DEFAULT 0, Descripcion varchar(250), PRIMARY KEY (`Id`));";
            String tblDepartamentos = "CREATE TABLE IF NOT EXISTS tblrhdepartamentos (Id int(11) NOT NULL AUTO_INCREMENT, NOMBRE varchar(40), PRIMARY KEY (`Id`));";
            String drpTiposIncapacidad = "DROP TABLE IF EXISTS tblTiposIncapacidad;";
            String tblTiposIncapacidad = "CREATE TABLE IF NOT EXISTS tblTiposIncapacidad (Id int(11) NOT NULL AUTO_INCREMENT, Descripcion varchar(40), PRIMARY KEY (`Id`));";
            String tblRegimenFiscal = "CREATE TABLE IF NOT EXISTS tblRegimenFiscal (Id int(11) NOT NULL DEFAULT 0, Descripcion varchar(150), PRIMARY KEY (`Id`));";
            String tblrhRecibosEnc = "CREATE TABLE IF NOT EXISTS tblRecibosEnc (ID_PERSONA varchar(100) NOT NULL DEFAULT '', ID_PERIODO int(11) NOT NULL DEFAULT 0, FECHA_PAGO date NOT NULL DEFAULT '" + DateTime.Now.ToString("yyyy-MM-dd") + "', DIAS_LABORADOS int(11) NOT NULL DEFAULT '0', SEMANAS decimal(13,4) DEFAULT '0', PUESTO int(11) NOT NULL DEFAULT '0', TIPO_CONTRATO int(11) NOT NULL DEFAULT '0', SALARIO_BASE decimal(13,4) DEFAULT '0.0000', SUELDO_DIARIO_INTEGRADO decimal(13,4) DEFAULT '0.0000', TOTAL_PERCEPCIONES decimal(13,4) DEFAULT '0.0000', PERCEPCIONES_GRAVADAS decimal(13,4) DEFAULT '0.0000', TOTAL_DEDUCCIONES decimal(13,4) DEFAULT '0.0000', DEDUCCIONES_GRAVADAS decimal(13,4) DEFAULT '0.0000', FOLIO_FISCAL varchar(17) NOT NULL DEFAULT '', FECHA_TIMBRADO varchar(19) NOT NULL DEFAULT '', NO_CERTIFICADO varchar(25) NOT NULL DEFAULT '', TIMBRE_UUID varchar(50) NOT NULL DEFAULT '', SELLO_SAT TEXT NOT NULL, CERTIFICADO_SAT varchar(25) NOT NULL DEFAULT '', ESTATUS_CFDI int(11) NOT NULL DEFAULT '0', MENSAJE TEXT NOT NULL, FOLIO_RECIBO int(11) NOT NULL DEFAULT '0');";
            String tblrhRecibosRen = "CREATE TABLE IF NOT EXISTS tblRecibosRen (ID_PERSONA varchar(100) NOT NULL DEFAULT '', ID_PERIODO int(11) NOT NULL DEFAULT 0, ID_CONCEPTO int(11) NOT NULL DEFAULT 0, IMPORTE decimal(13,4) DEFAULT '0.0000', IMPORTE_GRAVADO decimal(13,4) DEFAULT '0.0000');";

            String insertTiposIncidencia = "INSERT INTO tblrhtipoincidencias (ID_INCIDENCIA, NOMBRE_INCIDENCIA, TipoIncidencia, Tipo) VALUES (1, 'Retardo', 'D', 1),(2, 'Horas extra', 'P', 1),(3, 'Falta', 'D', 1);";
            // This insert names Licencia and Serie, which the tblEmpresa CREATE does not define.
            // ActualizaTablas adds them, so this insert has to run after it.
            String insertEmpresa = "INSERT INTO tblEmpresa (Registro_Patronal, Integracion_Salario, Riesgo_Trabajo, Nombre_Empresa, Licencia, Serie) VALUES ('', 0.0000, 0.0000, '','','');";
            // The zero-padded Ids are ordinary numeric literals, so 001 is stored as 1 and 021 as
            // 21.
            String insertTiposDeducciones = "INSERT INTO tblTiposDeducciones  (Id, Descripcion) VALUES (001, 'Seguridad social'),(002, 'ISR'),(003, 'Aportaciones a retiro cesantía en edad avanzada y vejez.'),(004, 'Otros'),(005, 'Aportaciones a Fondo de vivienda'),(006, 'Descuento por incapacidad'),(007, 'Pensión alimenticia'),(008, 'Renta'),(009, 'Préstamos provenientes del Fondo Nacional de la Vivienda para los Trabajadores'),(010, 'Pago por crédito de vivienda'),(011, 'Pago de abonos INFONACOT'),(012, 'Anticipo de salarios'),(013, 'Pagos hechos con exceso al trabajador'),(014, 'Errores'),(015, 'Pérdidas'),(016, 'Averías'),(017, 'Adquisición de artículos producidos por la empresa o establecimiento'),(018, 'Cuotas para la constitución y fomento de sociedades cooperativas y de cajas de ahorro'),(019, 'Cuotas sindicales'),(020, 'Ausencia (Ausentismo)'),(021, 'Cuotas obrero patronales');";
            String insertTiposPercepciones = "INSERT INTO tblTiposPercepciones (Id, Descripcion) VALUES (001, 'Sueldos, Salarios Rayas y Jornales'),(002, 'Gratificación Anual (Aguinaldo)'),(003, 'Participación de los Trabajadores en las Utilidades PTU'),(004, 'Reembolso de Gastos Médicos Dentales y Hospitalarios'),(005, 'Fondo de Ahorro'),(006, 'Caja de ahorro'),(007, 'Vales'),(008, 'Ayudas'),(009, 'Contribuciones a Cargo del Trabajador Pagadas por el Patrón'),(010, 'Premios por puntualidad'),(011, 'Prima de Seguro de vida'),(012, 'Seguro de Gastos Medicos Mayores'),(013, 'Cuotas Sindicales Pagadas por el Patrón'),(014, 'Subsidios por incapacidad'),(015, 'Becas para trabajadores y/o hijos'),(016, 'Otros'),(017, 'Subsidio para el empleo'),(018, 'Fomento al primer empleo'),(019, 'Horas extra'),(020, 'Prima dominical'),(021, 'Prima vacacional'),(022, 'Prima por antigüedad'),(023, 'Pagos por separación'),(024, 'Seguro de retiro'),(025, 'Indeminizaciones'),(026, 'Reembolso por funeral'),(027, 'Cuotas de seguridad social pagadas por el patrón'),(028, 'Comisiones');";
            // These catalogs have AUTO_INCREMENT Ids and are inserted without Ids. After the drop
            // and recreate, the rows get Ids 1, 2, 3 and so on, in the order they are listed.
            String insertTiposIncapacidad = "INSERT INTO tblTiposIncapacidad (Descripcion) VALUES ('RIESGO DE TRABAJO'),('ENFERMEDAD EN GENERAL'),('MATERNIDAD');";
            String insertPeriodicidadPago = "INSERT INTO tblperiodicidadpago  (Descripcion) VALUES ('DIARIO'),('SEMANAL'),('CATORCENAL'),('QUINCENAL'), ('MENSUAL'),('BIMESTRAL'),('COMISION'),('UNIDAD DE OBRA'),('PRECIO ALZADO');";
            String insertTipoJornada = "INSERT INTO tblTipoJornada (Descripcion) VALUES ('DIURNA'),('NOCTURNA'),('MIXTA'),('POR HORA'),('REDUCIDA'),('CONTINUADA'),('PARTIDA'),('POR TURNOS');";
            String insertTipoContrato = "INSERT INTO tblTipoContrato (Descripcion) VALUES ('Asimilados a salarios'),('Sueldos y salarios'),('Jubilados'),('Pensionados');";
            String insertBancos = "INSERT INTO tblBancos (Id, Descripcion) VALUES (002,'BANAMEX'),(006,'BANCOMEXT'),(009,'BANOBRAS'),(012,'BBVA BANCOMER'),(014,'SANTANDER'),(019,'BANJERCITO'),(021,'HSBC'),(030,'BAJIO'),(032,'BAJIO'),(036,'INBURSA'),(037,'INTERACCIONES'),(042,'MIFEL'),(044,'SCOTIABANK'),(058,'BANREGIO'),(059,'INVEX'),(060,'BANSI'),(062,'AFIRME'),(072,'BANORTE'),(102,'THE ROYAL BANK'),(103,'AMERICAN EXPRESS'),(106,'BAMSA'),(108,'TOKYO'),(110,'JP MORGAN'),(112,'BMONEX'),(113,'VE POR MAS'),(116,'ING'),(124,'DEUTSCHE'),(126,'CREDIT SUISSE'),(127,'AZTECA'),(128,'AUTOFIN'),(129,'BARCLAYS'),(130,'COMPARTAMOS'),(131,'BANCO FAMSA'),(132,'BMULTIVA'),(133,'ACTINVER'),(134,'WAL-MART'),(135,'NAFIN'),(136,'INTERBANCO'),(137,'BANCOPPEL'),(138,'ABC CAPITAL'),(139,'UBS BANK'),(140,'CONSUBANCO'),(141,'VOLKSWAGEN'),(143,'CIBANCO'),(145,'BBASE'),(166,'BANSEFI'),(168,'HIPOTECARIA FEDERAL'),(600,'MONEXCB'),(601,'GBM'),(602,'MASARI'),(605,'BARCLAYS'),(606,'ESTRUCTURADORES'),(607,'TIBER'),(608,'VECTOR'),(610,'B&B'),(614,'ACCIVAL'),(615,'MERRILL LYNCH'),(616,'FINAMEX'),(617,'VALMEX'),(618,'UNICA'),(619,'MAPFRE'),(620,'PROFUTURO'),(621,'CB ACTINVER'),(622,'OACTIN'),(623,'SKANDIA'),(626,'CBDEUTSCHE'),(627,'ZURICH'),(628,'ZURICHVI'),(629,'SU CASITA'),(630,'CB INTERCAM'),(631,'CI BOLSA'),(632,'BULLTICK CB'),(633,'STERLING'),(634,'FINCOMUN'),(636,'HDI SEGUROS'),(637,'ORDER'),(638,'AKALA'),(640,'CB JPMORGAN'),(642,'REFORMA'),(646,'STP'),(647,'TELECOMM'),(648,'EVERCORE'),(649,'SKANDIA'),(651,'SEGMTY'),(652,'ASEA'),(653,'KUSPIT'),(655,'SOFIEXPRESS'),(656,'UNAGRA'),(659,'OPCIONES EMPRESARIALES DEL NOROESTE'),(901,'CLS'),(902,'INDEVAL'),(670,'LIBERTAD');";
            String insertRiesgosPuestos = "INSERT INTO tblRiesgosPuestos (Descripcion, ClaveDeRiesgo) VALUES ('Clase I', 1),('Clase II', 2),('Clase III', 3),('Clase IV', 4),('Clase V', 5);";
            String insertTipoRegimen = "INSERT INTO tblTipoRegimen (Descripcion) VALUES ('Asimilados a salarios'),('Sueldos y salarios'),('Jubilados'),('Pensionados');";
            // The Ids are the SAT tax-regime codes, which tblempresa.Id_Regimen_Fiscal stores.
            String insertRegimenFiscal = "INSERT INTO tblRegimenFiscal (Id, Descripcion) VALUES (601, 'General de Ley Personas Morales'),(603, 'Personas Morales con Fines no Lucrativos'),(605, 'Sueldos y Salarios e Ingresos Asimilados a Salarios'),(606, 'Arrendamiento'),(607, 'Régimen de Enajenación o Adquisición de Bienes'),(608, 'Demás ingresos'),(610, 'Residentes en el Extranjero sin Establecimiento Permanente en México'),(611, 'Ingresos por Dividendos (socios y accionistas)'),(612, 'Personas Físicas con Actividades Empresariales y Profesionales'),(614, 'Ingresos por intereses'),(615, 'Régimen de los ingresos por obtención de premios'),(616, 'Sin obligaciones fiscales'),(620, 'Sociedades Cooperativas de Producción que optan por diferir sus ingresos'),(621, 'Incorporación Fiscal'),(622, 'Actividades Agrícolas, Ganaderas, Silvícolas y Pesqueras'),(623, 'Opcional para Grupos de Sociedades'),(624, 'Coordinados'),(625, 'Régimen de las Actividades Empresariales con ingresos a través de Plataformas Tecnológicas'),(626, 'Régimen Simplificado de Confianza');";

            // Each DDL call opens and closes the main connection on its own. A statement that
            // fails throws out of CreaTablas, and the later statements are not run.
            FunicionEjecucion(tblrhDomicilios);
            FunicionEjecucion(tblrhEmpleados);
            FunicionEjecucion(tblrhHorarios);
            FunicionEjecucion(tblrhHuella);
            FunicionEjecucion(tblrhJustifiaciones);
            FunicionEjecucion(tblrhpersonas);
            FunicionEjecucion(tblrhpuestos);
            FunicionEjecucion(tblrhreferenciaspersonales);
            FunicionEjecucion(tblrhregistros);
            FunicionEjecucion(tblrhtipoincidencias);
            FunicionEjecucion(tblIncidencias);
            FunicionEjecucion(tblPeriodos);
            // This table is created without a drop, so it is seeded only once. The 'Falta' row it
            // gets, Id 3, is the Id that guardaRecibos counts as missed days.
            if (DevuelveUnSoloRegistro("SELECT COUNT(ID_INCIDENCIA) FROM tblrhtipoincidencias;") == "0")
            {
                FunicionEjecucion(insertTiposIncidencia);
            }
            FunicionEjecucion(tblEmpresa);
            // Drop and create must stay in this order, since a create alone would keep the old
            // rows and the COUNT check would then skip the reseed.
            FunicionEjecucion(drpTipoRegimen);
            FunicionEjecucion(tblTipoRegimen);
            FunicionEjecucion(drpBancos);
            FunicionEjecucion(tblBancos);
            FunicionEjecucion(tblTipoContrato);
            FunicionEjecucion(tblTipoJornada);
            FunicionEjecucion(tblPeriodicidadPago);
            FunicionEjecucion(drpRiesgosPuestos);
            FunicionEjecucion(tblRiesgosPuestos);
            FunicionEjecucion(drpTiposPercepciones);
            FunicionEjecucion(tblTiposPercepciones);
            FunicionEjecucion(drpTiposDeducciones);
            FunicionEjecucion(tblTiposDeducciones);
            FunicionEjecucion(tblDepartamentos);
            FunicionEjecucion(tblRelacionLaboral);
            FunicionEjecucion(drpTiposIncapacidad);
            FunicionEjecucion(tblTiposIncapacidad);
            FunicionEjecucion(tblRegimenFiscal);
            FunicionEjecucion(tblrhRecibosEnc);
            FunicionEjecucion(tblrhRecibosRen);
            // Runs after all the CREATEs, because it reads each table with SHOW COLUMNS, and
            // before the tblEmpresa insert, which needs the Licencia and Serie columns it adds.
            ActualizaTablas();
            // Seeds one blank company row only when tblEmpresa is empty. FOLIO_RECIBO then takes
            // its default of 1, which guardaRecibos later reads and increments.
            if (DevuelveUnSoloRegistro("SELECT COUNT(Integracion_Salario) FROM tblEmpresa;") == "0")
            {
                FunicionEjecucion(insertEmpresa);
            }
            // COUNT comes back as text, so the comparison is with the string "0". Any other
            // result, including "", skips the insert.
            if (DevuelveUnSoloRegistro("SELECT COUNT(Descripcion) FROM tblTiposPercepciones;") == "0")
            {
                FunicionEjecucion(insertTiposPercepciones);
            }
            if (DevuelveUnSoloRegistro("SELECT COUNT(Descripcion) FROM tblTiposDeducciones;") == "0")
            {
                FunicionEjecucion(insertTiposDeducciones);
            }
            if (DevuelveUnSoloRegistro("SELECT COUNT(Descripcion) FROM tblTiposIncapacidad;") == "0")
            {
                FunicionEjecucion(insertTiposIncapacidad);
            }
            if (DevuelveUnSoloRegistro("SELECT COUNT(Descripcion) FROM tblTipoJornada;") == "0")
            {
                FunicionEjecucion(insertTipoJornada);
            }
            if (DevuelveUnSoloRegistro("SELECT COUNT(Descripcion) FROM tblperiodicidadpago;") == "0")
            {
                FunicionEjecucion(insertPeriodicidadPago);
            }
            if (DevuelveUnSoloRegistro("SELECT COUNT(Descripcion) FROM tblTipoContrato;") == "0")
            {
                FunicionEjecucion(insertTipoContrato);
            }
            // tblBancos is dropped above, so on each run this check finds 0 and the bank list is
            // inserted again.
            if (DevuelveUnSoloRegistro("SELECT COUNT(Descripcion) FROM tblBancos;") == "0")
            {
                FunicionEjecucion(insertBancos);
            }
            if (DevuelveUnSoloRegistro("SELECT COUNT(Descripcion) FROM tblRiesgosPuestos;") == "0")
            {
                FunicionEjecucion(insertRiesgosPuestos);
            }
            // tblTipoRegimen is also dropped and recreated, so its four rows are inserted again
            // with Ids 1 to 4.
            if (DevuelveUnSoloRegistro("SELECT COUNT(Descripcion) FROM tblTipoRegimen;") == "0")
            {
                FunicionEjecucion(insertTipoRegimen);
            }
            if (DevuelveUnSoloRegistro("SELECT COUNT(Descripcion) FROM tblRegimenFiscal;") == "0")
            {
                FunicionEjecucion(insertRegimenFiscal);
            }
        }

        /// <summary>
        /// Upgrades older databases in place. For each (columna, tabla, Tipo) row, it adds the
        /// column when SHOW COLUMNS does not list it. A column that already exists is left as it
        /// is, so changing its Tipo here has no effect on existing databases. RFC, LOCALIDAD,
        /// MUNICIPIO, ESTADO, PAIS, Licencia, Serie, Id_Regimen_Fiscal and the tblempresa CURP exist only
        /// through this list.
        /// </summary>
        public void ActualizaTablas()
        {
            // The list lives in a DataTable with columna, tabla and Tipo string columns, and each
            // row becomes one check-and-alter step below.
            dtDatosActualiza = new DataTable();
            dtDatosActualiza.Columns.Add("columna", typeof(string));
            dtDatosActualiza.Columns.Add("tabla", typeof(string));
            dtDatosActualiza.Columns.Add("Tipo", typeof(string));

            dtDatosActualiza.Rows.Add("IdIncidencia", "tblincidencias", "INT PRIMARY KEY AUTO_INCREMENT");
            dtDatosActualiza.Rows.Add("Importe_Exento", "tblincidencias", "decimal(13,4) DEFAULT '0'");
            dtDatosActualiza.Rows.Add("DIAS", "tblincidencias", "int(11) NOT NULL DEFAULT '0'");
            dtDatosActualiza.Rows.Add("PERIODO", "tblincidencias", "int(11) NOT NULL DEFAULT '0'");
            dtDatosActualiza.Rows.Add("ADICIONAL1", "tblincidencias", "varchar(30) NOT NULL DEFAULT ''");

            dtDatosActualiza.Rows.Add("TIPO_CONTRATO", "tblrhempleados", "int(11) NOT NULL DEFAULT '0'");
            dtDatosActualiza.Rows.Add("SEMANAS", "tblrhempleados", "decimal(13,4) DEFAULT '0'");
            // The default date is taken from DateTime.Now at the moment the upgrade runs, and
            // existing rows get that date when the column is added.
            dtDatosActualiza.Rows.Add("FECHA_ALTA", "tblrhempleados", "date NOT NULL DEFAULT '" + DateTime.Now.ToString("yyyy-MM-dd") + "'");
            dtDatosActualiza.Rows.Add("CURP", "tblrhempleados", "varchar(18) NOT NULL DEFAULT ''");
            dtDatosActualiza.Rows.Add("TIPO_REGIMEN", "tblrhempleados", "int(11) NOT NULL DEFAULT '0'");
            dtDatosActualiza.Rows.Add("NUM_IMSS", "tblrhempleados", "varchar(15) NOT NULL DEFAULT ''");
            dtDatosActualiza.Rows.Add("BANCO", "tblrhempleados", "int(11) NOT NULL DEFAULT '0'");
            dtDatosActualiza.Rows.Add("CLABE", "tblrhempleados", "varchar(18) NOT NULL DEFAULT ''");
            dtDatosActualiza.Rows.Add("FECHA_INICIO_LABORAL", "tblrhempleados", "date NOT NULL DEFAULT '" + DateTime.Now.ToString("yyyy-MM-dd") + "'");
            dtDatosActualiza.Rows.Add("TIPO_JORNADA", "tblrhempleados", "int(11) NOT NULL DEFAULT '0'");
            dtDatosActualiza.Rows.Add("PERIODICIDAD", "tblrhempleados", "int(11) NOT NULL DEFAULT '0'");
            dtDatosActualiza.Rows.Add("SUELDO_DIARIO", "tblrhempleados", "decimal(13,4) DEFAULT '0'");
            dtDatosActualiza.Rows.Add("SDI", "tblrhempleados", "decimal(13,4) DEFAULT '0'");
            dtDatosActualiza.Rows.Add("ID_DEPARTAMENTO", "tblrhempleados", "int(11) NOT NULL DEFAULT '0'");
            dtDatosActualiza.Rows.Add("RFC", "tblrhempleados", "varchar(20) NOT NULL DEFAULT ''");

            dtDatosActualiza.Rows.Add("MAIL", "tblrhpersonas", "varchar(60) NOT NULL DEFAULT ''");

            dtDatosActualiza.Rows.Add("LOCALIDAD", "tblrhdomicilios", "varchar(30) NOT NULL DEFAULT ''");
            dtDatosActualiza.Rows.Add("MUNICIPIO", "tblrhdomicilios", "varchar(30) NOT NULL DEFAULT ''");
            dtDatosActualiza.Rows.Add("ESTADO", "tblrhdomicilios", "varchar(30) NOT NULL DEFAULT ''");
            // Addresses in rows that exist before this column is added take the 'MEXICO' default.
            dtDatosActualiza.Rows.Add("PAIS", "tblrhdomicilios", "varchar(30) NOT NULL DEFAULT 'MEXICO'");

            dtDatosActualiza.Rows.Add("CLAVE_RIESGO", "tblrhpuestos", "int(11) NOT NULL DEFAULT '0'");

            dtDatosActualiza.Rows.Add("INTEGRA_SALARIO_BASE", "tblrhtipoincidencias", "tinyint(1) NOT NULL DEFAULT '0'");
            dtDatosActualiza.Rows.Add("TIPO", "tblrhtipoincidencias", "int(11) NOT NULL DEFAULT '0'");
            dtDatosActualiza.Rows.Add("TipoIncidencia", "tblrhtipoincidencias", "char(1) NOT NULL DEFAULT '0'");

            dtDatosActualiza.Rows.Add("Licencia", "tblempresa", "text NOT NULL");
            dtDatosActualiza.Rows.Add("Serie", "tblempresa", "text NOT NULL");
            dtDatosActualiza.Rows.Add("Id_Regimen_Fiscal", "tblempresa", "int(11) NOT NULL DEFAULT '0'");
            dtDatosActualiza.Rows.Add("CURP", "tblempresa", "varchar(18) NOT NULL DEFAULT ''");

            String sentencia = "";
            int encontro = 0;
            string dbname;
            // The connection is opened only to read the database name and is closed before the
            // loop, because ObtieneDatosParaDataTable and FunicionEjecucion manage the connection
            // themselves.
            dbConexion.Open();
            dbname = dbConexion.Database;
            dbConexion.Close();
            foreach (System.Data.DataRow rw in dtDatosActualiza.Rows)
            {
                // One SHOW COLUMNS query runs per list row, so a table that appears in several
                // rows is queried once for each of them.
                sentencia = "SHOW COLUMNS FROM " + rw["tabla"].ToString() + ";";
                encontro = 0;
                DataTable dtDatos = ObtieneDatosParaDataTable(sentencia);
                foreach (System.Data.DataRow rwD in dtDatos.Rows)
                {
                    // SHOW COLUMNS returns the column name in its Field column. The comparison is
                    // an exact, case-sensitive string match against columna.
                    if (rwD["Field"].ToString() == rw["columna"].ToString())
                    {
                        encontro = 1;
                        break;
                    }
                }
                if (encontro == 0)
                {
                    // Runs only when no match was found. For example, a tblrhdomicilios without
                    // PAIS gets "ALTER TABLE tblrhdomicilios ADD column PAIS varchar(30) NOT NULL
                    // DEFAULT 'MEXICO';".
                    sentencia = "ALTER TABLE " + rw["tabla"].ToString() + " ADD column " + rw["columna"].ToString() + " " + rw["Tipo"].ToString() + ";";
                    FunicionEjecucion(sentencia);
                }
            }
        }

        /// <summary>
        /// Writes a new receipt for one person and period: a tblRecibosEnc header with day counts
        /// and totals from that period's incidences, followed by one tblRecibosRen line per
        /// incidence. It also takes the next receipt number from tblempresa and advances it.
        /// </summary>
        public void guardaRecibos(String idPersona, int idPeriodo)
        {
            // The period row supplies the pay date and the date range. Rows[0] throws
            // IndexOutOfRangeException when no period has this Id.
            System.Data.DataTable dtPeriodos = ObtieneDatosParaDataTable("SELECT * FROM tblperiodos WHERE ID_PERIODO=" + idPeriodo + ";");
            String sentencia = "SELECT * FROM tblincidencias WHERE PERIODO=" + idPeriodo + " AND Persona=?;";
            // idPersona is bound to the single "?" marker, while idPeriodo, an int, is
            // concatenated into the text.
            System.Data.DataTable dtIncidencias = ObtieneDatosConParametros(sentencia, idPersona);
            sentencia = "SELECT * FROM tblrhempleados WHERE ID_PERSONA=?;";
            System.Data.DataTable dtEmpleados = ObtieneDatosConParametros(sentencia, idPersona);
            sentencia = "SELECT * FROM tblperiodos WHERE ID_PERIODO=" + idPeriodo + ";";
            System.Data.DataTable dtPeriodo = ObtieneDatosParaDataTable(sentencia);
            // Convert.ToDateTime parses the text form of each date using the current culture.
            String fechaPago = dtPeriodos.Rows[0]["FECHA_PAGO"].ToString();
            DateTime fechaPagoLocal = Convert.ToDateTime(fechaPago);
            DateTime fechaFinal = Convert.ToDateTime(dtPeriodos.Rows[0]["FECHA_FINAL"].ToString());
            DateTime fechaInicial = Convert.ToDateTime(dtPeriodos.Rows[0]["FECHA_INICIAL"].ToString());
            // Both ends of the range are counted. An initial date on the 1st and a final date on
            // the 15th give a difference of 14 days, plus 1, which is 15.
            int periodoDias = (fechaFinal - fechaInicial).Days + 1;
            int diasFaltados = 0;
            int diasIncapacidad = 0;
            decimal totalPercepciones = 0, percepcionesGravadas = 0, totalDeducciones = 0, deduccionesGravadas = 0;


            // The four checks are independent, so a single incidence can feed more than one total.
            foreach (System.Data.DataRow rw in dtIncidencias.Rows)
            {
                // Incidences with Id 3 add their DIAS to the missed days whatever their Tipo.
                if (rw["Id"].ToString() == "3")
                {
                    diasFaltados = diasFaltados + Convert.ToInt32(rw["DIAS"].ToString());
                }
                if (rw["Tipo"].ToString() == "I")
                {
                    diasIncapacidad = diasIncapacidad + Convert.ToInt32(rw["DIAS"].ToString());
                }
                // Tipo P or O is a perception. The taxed part is the amount minus the exempt
                // amount: Importe 500 with Importe_Exento 200 adds 500 to the total and 300 to the
                // taxed total. The "IMPORTE" spelling still finds the Importe column, because
                // DataRow column lookup falls back to a case-insensitive match.
                if (rw["Tipo"].ToString() == "P" || rw["Tipo"].ToString() == "O")
                {
                    totalPercepciones = totalPercepciones + Convert.ToDecimal(rw["IMPORTE"].ToString());
                    percepcionesGravadas = percepcionesGravadas + (Convert.ToDecimal(rw["IMPORTE"].ToString()) - Convert.ToDecimal(rw["IMPORTE_EXENTO"].ToString()));
                }
                if (rw["Tipo"].ToString() == "D" || rw["Tipo"].ToString() == "I")
                {
                    totalDeducciones = totalDeducciones + Convert.ToDecimal(rw["IMPORTE"].ToString());
                    deduccionesGravadas = deduccionesGravadas + (Convert.ToDecimal(rw["IMPORTE"].ToString()) - Convert.ToDecimal(rw["IMPORTE_EXENTO"].ToString()));
                }
            }

            String rw_colFechaPago = fechaPagoLocal.ToString("yyyy-MM-dd");
            // For example, a 15-day period with 2 missed days and 3 incapacity days records 10
            // days worked.
            int rw_colDiasLaborados = periodoDias - diasFaltados - diasIncapacidad;
            decimal rw_colSemanas = Convert.ToDecimal(dtEmpleados.Rows[0]["SEMANAS"].ToString());
            int rw_colPuesto = Convert.ToInt32(dtEmpleados.Rows[0]["ID_PUESTO"].ToString());
            int rw_colTipoContrato = Convert.ToInt32(dtEmpleados.Rows[0]["TIPO_CONTRATO"].ToString());
            decimal rw_colSueldoDiario = Convert.ToDecimal(dtEmpleados.Rows[0]["SUELDO_DIARIO"].ToString());
            decimal rw_colSDI = Convert.ToDecimal(dtEmpleados.Rows[0]["SDI"].ToString());
            int estatus_CFDI = 0;
            String mensaje = "";
            // Reads the company's current receipt number. DevuelveUnSoloRegistro returns the last
            // row's value, and Convert.ToInt32 throws when that value is not numeric.
            int folioRecibo = Convert.ToInt32(DevuelveUnSoloRegistro("SELECT FOLIO_RECIBO FROM tblempresa"));

            // New headers start with ESTATUS_CFDI 0 and an empty MENSAJE, and all stamp fields are
            // blank. Everything except the person Id is concatenated into the statement text.
            sentencia = "INSERT INTO tblRecibosEnc(ID_PERSONA, ID_PERIODO, FECHA_PAGO, DIAS_LABORADOS, SEMANAS, PUESTO, TIPO_CONTRATO, SALARIO_BASE, SUELDO_DIARIO_INTEGRADO, TOTAL_PERCEPCIONES, PERCEPCIONES_GRAVADAS, TOTAL_DEDUCCIONES, DEDUCCIONES_GRAVADAS, ESTATUS_CFDI, MENSAJE, FOLIO_FISCAL, FECHA_TIMBRADO, NO_CERTIFICADO, TIMBRE_UUID, SELLO_SAT, CERTIFICADO_SAT, FOLIO_RECIBO) VALUES (?, " + idPeriodo + ", '" + rw_colFechaPago + "', " + rw_colDiasLaborados + ", " + rw_colSemanas + ", " + rw_colPuesto + ", " + rw_colTipoContrato + ", " + rw_colSueldoDiario + ", " + rw_colSDI + ", " + totalPercepciones + ", " + percepcionesGravadas + ", " + totalDeducciones + ", " + deduccionesGravadas + ", " + estatus_CFDI + ", '" + mensaje + "', '', '', '', '', '', '', " + folioRecibo + ");";
            // The one parameter fills the ID_PERSONA "?" at the start of the VALUES list.
            EjecucionConParametros(sentencia, idPersona);
            // The UPDATE has no WHERE clause, so every tblempresa row gets the next number: a
            // receipt stored with folio 41 leaves tblempresa at 42.
            sentencia = "UPDATE tblempresa SET FOLIO_RECIBO=" + (folioRecibo + 1);
            FunicionEjecucion(sentencia);

            // Each incidence becomes one detail line, with its Id stored as ID_CONCEPTO.
            foreach (System.Data.DataRow rw in dtIncidencias.Rows)
            {
                int rw_colConcepto = Convert.ToInt32(rw["Id"].ToString());
                decimal rw_colImporte = Convert.ToDecimal(rw["Importe"].ToString());
                // The taxed amount is computed the same way as in the totals above: Importe minus
                // Importe_Exento.
                decimal rw_colImporteGravado = Convert.ToDecimal(rw["Importe"].ToString()) - Convert.ToDecimal(rw["Importe_Exento"].ToString());
                sentencia = "INSERT INTO tblRecibosRen(ID_PERSONA, ID_PERIODO, ID_CONCEPTO, IMPORTE, IMPORTE_GRAVADO) VALUES (?, " + idPeriodo + ", " + rw_colConcepto + ", " + rw_colImporte + ", " + rw_colImporteGravado + ");";
                EjecucionConParametros(sentencia, idPersona);
            }
        }

        /// <summary>
        /// Recomputes the receipt for a person and period that already has a header. Only SEMANAS
        /// and the four totals in the header are updated, and the detail lines are replaced with
        /// new ones built from the current incidences.
        /// </summary>
        public void guardaRecibosR(String idPersona, int idPeriodo)
        {
            System.Data.DataTable dtPeriodos = ObtieneDatosParaDataTable("SELECT * FROM tblperiodos WHERE ID_PERIODO=" + idPeriodo + ";");
            String sentencia = "SELECT * FROM tblincidencias WHERE PERIODO=" + idPeriodo + " AND Persona=?;";
            System.Data.DataTable dtIncidencias = ObtieneDatosConParametros(sentencia, idPersona);
            sentencia = "SELECT * FROM tblrhempleados WHERE ID_PERSONA=?;";
            System.Data.DataTable dtEmpleados = ObtieneDatosConParametros(sentencia, idPersona);
            sentencia = "SELECT * FROM tblperiodos WHERE ID_PERIODO=" + idPeriodo + ";";
            System.Data.DataTable dtPeriodo = ObtieneDatosParaDataTable(sentencia);
            String fechaPago = dtPeriodos.Rows[0]["FECHA_PAGO"].ToString();
            DateTime fechaPagoLocal = Convert.ToDateTime(fechaPago);
            DateTime fechaFinal = Convert.ToDateTime(dtPeriodos.Rows[0]["FECHA_FINAL"].ToString());
            DateTime fechaInicial = Convert.ToDateTime(dtPeriodos.Rows[0]["FECHA_INICIAL"].ToString());
            int periodoDias = (fechaFinal - fechaInicial).Days + 1;
            int diasFaltados = 0;
            int diasIncapacidad = 0;
            decimal totalPercepciones = 0, percepcionesGravadas = 0, totalDeducciones = 0, deduccionesGravadas = 0;

            foreach (System.Data.DataRow rw in dtIncidencias.Rows)
            {
                if (rw["Id"].ToString() == "3")
                {
                    diasFaltados = diasFaltados + Convert.ToInt32(rw["DIAS"].ToString());
                }
                if (rw["Tipo"].ToString() == "I")
                {
                    diasIncapacidad = diasIncapacidad + Convert.ToInt32(rw["DIAS"].ToString());
                }
                if (rw["Tipo"].ToString() == "P" || rw["Tipo"].ToString() == "O")
                {
                    totalPercepciones = totalPercepciones + Convert.ToDecimal(rw["IMPORTE"].ToString());
                    percepcionesGravadas = percepcionesGravadas + (Convert.ToDecimal(rw["IMPORTE"].ToString()) - Convert.ToDecimal(rw["IMPORTE_EXENTO"].ToString()));
                }
                if (rw["Tipo"].ToString() == "D" || rw["Tipo"].ToString() == "I")
                {
                    totalDeducciones = totalDeducciones + Convert.ToDecimal(rw["IMPORTE"].ToString());
                    deduccionesGravadas = deduccionesGravadas + (Convert.ToDecimal(rw["IMPORTE"].ToString()) - Convert.ToDecimal(rw["IMPORTE_EXENTO"].ToString()));
                }
            }

            String rw_colFechaPago = fechaPagoLocal.ToString("yyyy-MM-dd");
            int rw_colDiasLaborados = periodoDias - diasFaltados - diasIncapacidad;
            decimal rw_colSemanas = Convert.ToDecimal(dtEmpleados.Rows[0]["SEMANAS"].ToString());
            int rw_colPuesto = Convert.ToInt32(dtEmpleados.Rows[0]["ID_PUESTO"].ToString());
            int rw_colTipoContrato = Convert.ToInt32(dtEmpleados.Rows[0]["TIPO_CONTRATO"].ToString());
            decimal rw_colSueldoDiario = Convert.ToDecimal(dtEmpleados.Rows[0]["SUELDO_DIARIO"].ToString());
            decimal rw_colSDI = Convert.ToDecimal(dtEmpleados.Rows[0]["SDI"].ToString());
            int folioRecibo = Convert.ToInt32(DevuelveUnSoloRegistro("SELECT FOLIO_RECIBO FROM tblempresa"));
            // When no header exists for this person and period, the UPDATE changes no rows and
            // throws no error, and the detail lines are still rewritten below.
            sentencia = "UPDATE tblRecibosEnc SET SEMANAS=" + rw_colSemanas + ", TOTAL_PERCEPCIONES=" + totalPercepciones + ", PERCEPCIONES_GRAVADAS=" + percepcionesGravadas + ", TOTAL_DEDUCCIONES=" + totalDeducciones + ", DEDUCCIONES_GRAVADAS=" + deduccionesGravadas + " WHERE ID_PERSONA=? AND ID_PERIODO=" + idPeriodo + ";";
            EjecucionConParametros(sentencia, idPersona);

            // All existing lines for this person and period are deleted before the insert loop, so
            // running the method twice leaves the same set of lines.
            sentencia = "DELETE FROM tblRecibosRen WHERE ID_PERSONA=? AND ID_PERIODO=" + idPeriodo + ";";
            EjecucionConParametros(sentencia, idPersona);

            // Builds the lines exactly as guardaRecibos does, one per incidence.
            foreach (System.Data.DataRow rw in dtIncidencias.Rows)
            {
                int rw_colConcepto = Convert.ToInt32(rw["Id"].ToString());
                decimal rw_colImporte = Convert.ToDecimal(rw["Importe"].ToString());
                decimal rw_colImporteGravado = Convert.ToDecimal(rw["Importe"].ToString()) - Convert.ToDecimal(rw["Importe_Exento"].ToString());
                sentencia = "INSERT INTO tblRecibosRen(ID_PERSONA, ID_PERIODO, ID_CONCEPTO, IMPORTE, IMPORTE_GRAVADO) VALUES (?, " + idPeriodo + ", " + rw_colConcepto + ", " + rw_colImporte + ", " + rw_colImporteGravado + ");";
                EjecucionConParametros(sentencia, idPersona);
            }
        }

        /// <summary>
        /// Generates the electronic payroll document for a person and period through
        /// FacturaElectronica8, and returns the boolean that GeneraNomina reports.
        /// </summary>
        public Boolean llamandoDll(String idPersona, int idPeriodo)
        {
            BralaNex.BusinessLogic.clsXml cXml = new BusinessLogic.clsXml();
            // The DSN names come from the first row of the DataTable returned by clsXml.LeeXml,
            // which must have CONEXION and CONEXION_GLOBAL columns.
            DataTable dtRutas = cXml.LeeXml();

            // Looks up the person's email. When the person has no row, mail is "".
            String mail = DevuelveUnSoloRegistroConParametros("SELECT MAIL FROM tblrhpersonas WHERE ID_PERSONA=?;", idPersona);

            String conexion = "DSN=" + dtRutas.Rows[0]["CONEXION"].ToString();
            string conexionGlobal = "DSN=" + dtRutas.Rows[0]["CONEXION_GLOBAL"].ToString();

            // The global DSN is passed first and the company DSN second. Both are rebuilt here
            // from the XML settings, not taken from the open static connections.
            PS_FacturaElectronica.FacturaElectronica8 fe = new PS_FacturaElectronica.FacturaElectronica8(conexionGlobal, conexion);
            return fe.GeneraNomina("v3", idPersona, idPeriodo.ToString(), mail);

        }

        /// <summary>
        /// Resends an already generated document by email through FacturaElectronica8, and returns
        /// whatever ReEnviarFacturaEmail reports.
        /// </summary>
        public Boolean reimprimir(String iuud, String mail, String folioInterno)
        {
            BralaNex.BusinessLogic.clsXml cXml = new BusinessLogic.clsXml();
            DataTable dtRutas = cXml.LeeXml();

            String conexionGlobal = "DSN=" + dtRutas.Rows[0]["CONEXION_GLOBAL"].ToString();

            // Only the global DSN is supplied here; the company connection argument is passed as
            // "".
            PS_FacturaElectronica.FacturaElectronica8 fe = new PS_FacturaElectronica.FacturaElectronica8(conexionGlobal, "");
            return fe.ReEnviarFacturaEmail(folioInterno, iuud, mail);
        }

        /// <summary>
        /// Encrypts text with Windows DPAPI under the current user's scope, so only the same
        /// Windows user account can call Decrypt on the result. The text is encoded as UTF-16 and
        /// the output is Base64.
        /// </summary>
        internal String Encrypt(String plainText)
        {
            if (plainText == null) throw new ArgumentNullException("plainText");
            try
            {
                byte[] plainBytes = Encoding.Unicode.GetBytes(plainText);
                // No extra entropy is supplied, so the current user's key is all that Decrypt
                // needs.
                byte[] encryptedBytes = System.Security.Cryptography.ProtectedData.Protect(plainBytes, null, System.Security.Cryptography.DataProtectionScope.CurrentUser);
                return Convert.ToBase64String(encryptedBytes);
            }
            catch
            {
                // Any failure returns "", which a caller cannot tell apart from encrypting an
                // empty string.
                return "";
            }
        }

        /// <summary>
        /// Reverses Encrypt: Base64 decode, DPAPI unprotect for the current user, then a UTF-16
        /// decode. A null argument throws, but any other failure, such as bad Base64 or a different
        /// user, returns "".
        /// </summary>
        internal String Decrypt(String cipher)
        {
            if (cipher == null) throw new ArgumentNullException("cipher");
            try
            {
                byte[] cipherBytes = Convert.FromBase64String(cipher);
                byte[] plainBytes = System.Security.Cryptography.ProtectedData.Unprotect(cipherBytes, null, System.Security.Cryptography.DataProtectionScope.CurrentUser);
                return Encoding.Unicode.GetString(plainBytes);
            }
            catch
            {
                return "";
            }
        }

        internal static String conxPV = "";

        private System.Data.SqlClient.SqlConnection conexionMSSQL = new System.Data.SqlClient.SqlConnection("Server=tcp:sqlserver.example,1433;Database=PS-Clientes;User ID=<USER_ID>;Password=<PASSWORD>;Trusted_Connection=False;Encrypt=True;Connection Timeout=30;");

        /// <summary>
        /// Passes the statement to the busqueda service client's eSQL operation and returns the
        /// boolean it sends back.
        /// </summary>
        public Boolean ejecutaSQL(String cadena)
        {
            BralaNex.busqueda.PSValidacionesCFDiClient ws = new busqueda.PSValidacionesCFDiClient();
            return ws.eSQL(cadena);
        }

        /// <summary>
        /// Runs a query through the service's GetTabla operation and returns the Table from its
        /// result. A client with raised size limits and a longer timeout is used, so that large
        /// results can come back.
        /// </summary>
        public System.Data.DataTable datatableBDSQlServer(string sentencia)
        {
            BralaNex.busqueda.PSValidacionesCFDiClient ws = new busqueda.PSValidacionesCFDiClient();
            // The message and string-content limits are raised to 1,000,000,000 bytes each. Any
            // other binding setting takes the BasicHttpBinding default, not the configured one.
            System.ServiceModel.BasicHttpBinding enlace = new System.ServiceModel.BasicHttpBinding();
            enlace.MaxReceivedMessageSize = 1000000000;
            enlace.ReaderQuotas.MaxStringContentLength = 1000000000;
            // The first client is used only to read the configured endpoint address, and the call
            // itself goes through the new client with the custom binding.
            System.ServiceModel.EndpointAddress direccion = new System.ServiceModel.EndpointAddress(ws.Endpoint.Address + "");
            ws = new busqueda.PSValidacionesCFDiClient(enlace, direccion);
            // A single call may run for up to three minutes before the client times out.
            ws.InnerChannel.OperationTimeout = new TimeSpan(0, 3, 0);
            return ws.GetTabla(sentencia).Table;
        }

        /// <summary>
        /// Passes the statement to the service's sSQL operation and returns the string it sends
        /// back.
        /// </summary>
        public string stringSQL(string sentencia)
        {
            BralaNex.busqueda.PSValidacionesCFDiClient ws = new busqueda.PSValidacionesCFDiClient();
            return ws.sSQL(sentencia);
        }

        /// <summary>
        /// Opens the given SqlConnection and then checks its state every 500 ms until it reads
        /// Open. Open is synchronous and throws on failure, so the loop normally ends at once.
        /// </summary>
        private void abreConexion(System.Data.SqlClient.SqlConnection conexionMSSQL1)
        {
            conexionMSSQL1.Open();
            while (conexionMSSQL1.State != System.Data.ConnectionState.Open)
            {
                System.Threading.Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Closes the connection and then checks its state every 500 ms until it reads Closed.
        /// </summary>
        private void cerrarConexion(System.Data.SqlClient.SqlConnection conexionMSSQL1)
        {
            conexionMSSQL1.Close();
            while (conexionMSSQL1.State != System.Data.ConnectionState.Closed)
            {
                System.Threading.Thread.Sleep(500);
            }
        }
    }
}
