/*
 * Keeps the program's settings in an XML file beside the assembly and builds report XML files
 * about employees from database queries. LeeXml reads the settings into a one-row DataTable. As a
 * side effect it loads the static lateness, overtime and birthday tolerances and the logo path,
 * and XmlIncidencias later reads those tolerances, so it depends on LeeXml having run first; until
 * then they hold their initial zero. Each report method first writes a file holding only an empty
 * root element, reloads it as an XmlDocument, appends blocks built from the supplied DataTable and
 * from lookups through bdfunciones, saves it and drives the given ProgressBar. XmlRecibos instead
 * collects its rows in a static table of frmReporteVisualizador.
 */
using System;
using System.Text;
using System.IO;

using System.Xml;
using System.Xml.Linq;
using System.Data;
using System.Windows.Forms;
using System.Reflection;

namespace BralaNex.BusinessLogic
{
    /// <summary>
    /// Each instance builds its own paths and helper objects, while the tolerances and the logo are
    /// static and so shared by every instance.
    /// </summary>
    class clsXml
    {
        /// <summary>
        /// Maps the numeric DIA column of schedules to a weekday name, from Lunes = 1 to Domingo =
        /// 7, so DIA 3 is written as Miercoles.
        /// </summary>
        enum eDias : int
        {
            Lunes = 1, Martes, Miercoles, Jueves, Viernes, Sabado, Domingo

        }
        /// <summary>
        /// Names written for ESTADOCIVIL: 1 Casado, 2 Soltero, 3 Otro; a number outside these gives
        /// null from Enum.GetName.
        /// </summary>
        enum eEstadoCivil : int
        {
            Casado = 1, Soltero, Otro
        }
        enum eEstatus : int
        {
            Inactivo = 0, Activo, Baja, Todos
        }
        /// <summary>
        /// Absence types used both by the PIV nodes and by absence days in XmlIncidencias: 1
        /// Permiso, 2 Incapacidad, 3 Vacaciones.
        /// </summary>
        enum eJustificacion : int
        {
            Permiso = 1, Incapacidad, Vacaciones
        }
        /// <summary>
        /// Relationship of a personal reference, read from PARENTESCO, running from Cónyuge = 1 up
        /// to Ninguno = 9.
        /// </summary>
        enum eParentesco : int
        {
            Cónyuge = 1, Padre, Madre, Hermano, Hermana, Hijo, Hija, Otro, Ninguno
        }
        //Variables de nombres de ruta de archivos XML
        String archivo = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase).Substring(6) + Path.DirectorySeparatorChar + "PSRHConfig.xml";
        /// <summary>
        /// Every path, including the settings path kept in archivo, is the assembly directory taken
        /// from CodeBase with its first six characters removed, plus a file name. The settings and
        /// all report files therefore share one directory, and each report method overwrites its
        /// own file on every call.
        /// </summary>
        internal String sDirectorio = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase).Substring(6) + Path.DirectorySeparatorChar + "Directorio.xml";
        /// <summary>
        /// Target of XmlRegistro.
        /// </summary>
        internal String sRegistro = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase).Substring(6) + Path.DirectorySeparatorChar + "Registro.xml";
        /// <summary>
        /// Target of XmlIncidencias.
        /// </summary>
        internal String sIncidencia = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase).Substring(6) + Path.DirectorySeparatorChar + "Incidencia.xml";
        /// <summary>
        /// Target of XmlTipoIncidencias.
        /// </summary>
        internal String sTipoIncidencia = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase).Substring(6) + Path.DirectorySeparatorChar + "TipoIncidencia.xml";
        /// <summary>
        /// Reset by XmlRecibos to an empty Recibos root and then loaded into
        /// BralaNex.Reports.Recibo.XML.
        /// </summary>
        internal String sRecibos = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase).Substring(6) + Path.DirectorySeparatorChar + "Recibos.xml";

        //Variables de tolerancias
        internal static int iRetardo=0, iTiempoExtra=0, iCumpleaños=0;
        //Logo
        internal static string sLogo="";

        /// <summary>
        /// Helper used by XmlIncidencias for the birthday test and for the day number that is
        /// matched against the DIA column of schedules.
        /// </summary>
        clsFunciones funciones= new clsFunciones();
        /// <summary>
        /// Database helper. DevuelveUnSoloRegistro returns one value as a string, which callers
        /// here compare with "" and "0", and ObtieneDatosParaDataTable returns rows as a DataTable.
        /// Every query is built by concatenating values taken from the input rows.
        /// </summary>
        BralaNex.DataBase.clsFuncionesBD bdfunciones = new BralaNex.DataBase.clsFuncionesBD();

        /// <summary>
        /// Only checks that the settings file exists, not that it is complete; a false result means
        /// the Load in LeeXml would throw.
        /// </summary>
        public bool bVerificaExistencia()
        {
            if (File.Exists(archivo))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Writes the settings file with default values and replaces any existing file. The TOL_*
        /// values are "0" so that LeeXml can convert them to numbers, and the element names and
        /// order match those that GuardaDatosXml writes and LeeXml reads.
        /// </summary>
        public void InicializaXml()
        {
            XDocument xdoc = new XDocument(
            new XDeclaration("1.0", "utf-8", "yes"),
            new XComment("Datos de Configuración"),

            new XElement("Datos",
                         new XElement("IDBD", "_PSRHV102012"),
                         new XElement("CONEXION",""),
                         new XElement("CONEXION_GLOBAL", ""),
                         new XElement("MOTORBD", "4"),
                         new XElement("NOMBREBD", ""),
                         new XElement("TOL_RETARDO", "0"),
                         new XElement("TOL_EXTRA", "0"),
                         new XElement("TOL_CUMPLE", "0"),
                         new XElement("LOGO",""),
                         new XElement("CONTRASEÑA","ADMIN"),
                         new XElement("SUCURSAL",""),
                         new XElement("HISTORIA",""),
                         new XElement("CONTRASEÑA_RECIBOS", "ADMIN"),
                         new XElement("RUTA_RECIBOS", "")
                          )
            );
            // Save creates or overwrites the file at archivo; an I/O failure is not caught here.
            xdoc.Save(archivo);
        }
        /// <summary>
        /// Rebuilds the whole settings file from the given strings instead of editing single
        /// elements, so every value must be passed even when it is unchanged; IDBD and MOTORBD are
        /// always written with fixed values. Tolerances are stored exactly as given, and LeeXml
        /// converts them with Convert.ToInt32, so non-numeric text saved here makes the next read
        /// throw.
        /// </summary>
        public bool GuardaDatosXml(string sConexion, string sConexionGlobal, string sNombrebd, string sTol_Retardo,
                                string sTol_Extra, string sTol_Cumple, string sContrasena, string sLogo, string sSucursal, string sHistorico,
                                string sContrasenaRecibos, string sRutaRecibos)
        {
            try
            {
                XDocument xdoc = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),
                new XComment("Datos de Configuración"),

                new XElement("Datos",
                  new XElement("IDBD", "_PSRHV102012"),
                  new XElement("CONEXION", sConexion),
                  new XElement("CONEXION_GLOBAL", sConexionGlobal),
                  new XElement("MOTORBD", "4"),
                  new XElement("NOMBREBD", sNombrebd),
                  new XElement("TOL_RETARDO", sTol_Retardo),
                  new XElement("TOL_EXTRA", sTol_Extra),
                  new XElement("TOL_CUMPLE", sTol_Cumple),
                  new XElement("LOGO", sLogo),
                  new XElement("CONTRASEÑA", sContrasena),
                  new XElement("SUCURSAL", sSucursal),
                  new XElement("HISTORIA", sHistorico),
                  new XElement("CONTRASEÑA_RECIBOS", sContrasenaRecibos),
                  new XElement("RUTA_RECIBOS", sRutaRecibos)
                  )
                );
                xdoc.Save(archivo);
                return true;
            }
            catch
            {
                // Any failure, such as a write error, is shown to the user and turned into a false
                // result.
                MessageBox.Show("No se pudo grabar la configuración", "Notificación", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

        }
        /// <summary>
        /// Loads the settings file with XmlDocument and returns its values as one DataTable row
        /// whose column names match the element names, while also refreshing the static tolerances
        /// and logo. A missing file makes Load throw. A missing element leaves its node list empty,
        /// so the indexer yields null and reading InnerText throws.
        /// </summary>
        public DataTable LeeXml()
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(archivo);



            // All Datos elements in the file; the files written by this class hold exactly one,
            // the root.
            XmlNodeList xdatos = xdoc.GetElementsByTagName("Datos");

            // The column order differs from the element order (CONTRASEÑA comes before LOGO),
            // which does no harm because every value is set by column name.
            DataTable dt = new DataTable();
            dt.Columns.Add("IDBD"); dt.Columns.Add("CONEXION"); dt.Columns.Add("CONEXION_GLOBAL");
            dt.Columns.Add("MOTORBD"); dt.Columns.Add("NOMBREBD"); dt.Columns.Add("TOL_RETARDO");
            dt.Columns.Add("TOL_EXTRA"); dt.Columns.Add("TOL_CUMPLE"); dt.Columns.Add("CONTRASEÑA"); dt.Columns.Add("LOGO");
            dt.Columns.Add("SUCURSAL");
            dt.Columns.Add("HISTORIA");
            dt.Columns.Add("CONTRASEÑA_RECIBOS");
            dt.Columns.Add("RUTA_RECIBOS");


            // A single row is created before the loop, and adding the same DataRow twice throws,
            // so the loop works only for one Datos element.
            DataRow dr = dt.NewRow();

            foreach (XmlElement xdatotemp in xdatos)
            {
                // Index 0 takes the first matching element of each name inside Datos.
                int i = 0;
                XmlNodeList nlIDBD = xdatotemp.GetElementsByTagName("IDBD");
                XmlNodeList nlCONEXION = xdatotemp.GetElementsByTagName("CONEXION");
                XmlNodeList nlCONEXION_GLOBAL = xdatotemp.GetElementsByTagName("CONEXION_GLOBAL");
                XmlNodeList nlMOTORBD = xdatotemp.GetElementsByTagName("MOTORBD");
                XmlNodeList nlNOMBREBD = xdatotemp.GetElementsByTagName("NOMBREBD");
                XmlNodeList nlTOL_RETARDO = xdatotemp.GetElementsByTagName("TOL_RETARDO");
                XmlNodeList nlTOL_EXTRA = xdatotemp.GetElementsByTagName("TOL_EXTRA");
                XmlNodeList nlTOL_CUMPLE = xdatotemp.GetElementsByTagName("TOL_CUMPLE");
                XmlNodeList nlCONTRASENA = xdatotemp.GetElementsByTagName("CONTRASEÑA");

                XmlNodeList nlLogo = xdatotemp.GetElementsByTagName("LOGO");
                XmlNodeList nlSucursal = xdatotemp.GetElementsByTagName("SUCURSAL");

                XmlNodeList xnlHistorico = xdatotemp.GetElementsByTagName("HISTORIA");

                XmlNodeList nlContraReporte = xdatotemp.GetElementsByTagName("CONTRASEÑA_RECIBOS");
                XmlNodeList nlRutaRecibo = xdatotemp.GetElementsByTagName("RUTA_RECIBOS");

                dr["IDBD"] = nlIDBD[i].InnerText;
                dr["CONEXION"] = nlCONEXION[i].InnerText;
                dr["CONEXION_GLOBAL"] = nlCONEXION_GLOBAL[i].InnerText;
                dr["MOTORBD"] = nlMOTORBD[i].InnerText;
                dr["NOMBREBD"] = nlNOMBREBD[i].InnerText;
                dr["TOL_RETARDO"] = nlTOL_RETARDO[i].InnerText;
                dr["TOL_EXTRA"] = nlTOL_EXTRA[i].InnerText;
                dr["TOL_CUMPLE"] = nlTOL_CUMPLE[i].InnerText;
                dr["CONTRASEÑA"] = nlCONTRASENA[i].InnerText;

                dr["LOGO"] = nlLogo[i].InnerText;
                dr["SUCURSAL"] = nlSucursal[i].InnerText;

                dr["HISTORIA"] = xnlHistorico[i].InnerText;
                dr["CONTRASEÑA_RECIBOS"] = nlContraReporte[i].InnerText;
                dr["RUTA_RECIBOS"] = nlRutaRecibo[i].InnerText;


                dt.Rows.Add(dr);

               
                
                    // Tolerances are parsed after the row has been added. An empty or non-numeric
                    // value makes Convert.ToInt32 throw out of the method, and the table is not
                    // returned. For example, TOL_CUMPLE "2" gives iCumpleaños 120.
                    iRetardo = Convert.ToInt32(nlTOL_RETARDO[i].InnerText);
                    iTiempoExtra = Convert.ToInt32(nlTOL_EXTRA[i].InnerText);
                    iCumpleaños = Convert.ToInt32(nlTOL_CUMPLE[i].InnerText) * 60; //CONVERTIDO A MINUTOS
                
                    // Static, so the logo path read here can be reached through clsXml.sLogo
                    // without a reference to this instance.
                    sLogo = nlLogo[i].InnerText;
                    
                
                    
            }
            
            return dt;
        }
        /// <summary>
        /// Writes Directorio.xml with one DatosPersona block for each row of dtEmpleados. Each
        /// block holds a Persona element and, when the matching flag is true, Horario, Contacto and
        /// PIV elements built from further queries per employee. The bar runs from 10 to 100.
        /// </summary>
        public void XmlDirectorio(bool bHorario, bool bFamiliares, bool bPIV, DataTable dtEmpleados, ProgressBar barra)
        {
            // The bar starts at 10, and the remaining 90 points are spread over the employees.
            int progressInicio=10;
            //Se crea el archivo xml
            XmlTextWriter tWrite = new XmlTextWriter(sDirectorio, System.Text.Encoding.UTF8);
            // The writer only creates the file with the declaration and the Directorio root. All
            // content is added through the XmlDocument loaded next, and the writer is closed
            // before Load opens the same file.
            tWrite.Formatting = Formatting.Indented;
            // A processing instruction named xml is the XML declaration at the top of the file.
            tWrite.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
            tWrite.WriteStartElement("Directorio");
            tWrite.Close();
            XmlDocument doc = new XmlDocument();
            doc.Load(sDirectorio);
            // DocumentElement is the Directorio root that each DatosPersona is appended to.
            XmlNode xmlRaiz = doc.DocumentElement;

            barra.Value = progressInicio;
            barra.Refresh();
            // With no employee rows the loop is skipped and the file keeps an empty root.
            for (int i = 0; i < dtEmpleados.Rows.Count; i++)
            {
               
                // Elements are attached before their text is set; the AppendChild calls decide the
                // child order in the output, not the order of the InnerText assignments.
                XmlElement xmlDatosPersona = doc.CreateElement("DatosPersona");
                xmlRaiz.AppendChild(xmlDatosPersona);

                XmlElement xmlPersona = doc.CreateElement("Persona");
                xmlDatosPersona.AppendChild(xmlPersona);

                XmlElement ID = doc.CreateElement("ID");
                XmlElement NOMBRE = doc.CreateElement("NOMBRE");
                XmlElement PUESTO = doc.CreateElement("PUESTO");
                XmlElement ESTATUS = doc.CreateElement("ESTATUS");
                XmlElement NACIMIENTO = doc.CreateElement("FECHANACIMIENTO");
                XmlElement EDAD = doc.CreateElement("EDAD");
                XmlElement DIRECCION_PERSONA = doc.CreateElement("DIRECCION");
                XmlElement TEL_FIJO = doc.CreateElement("TELEFONO");
                XmlElement TEL_MOVIL = doc.CreateElement("MOVIL");
                XmlElement ESTADO_CIVIL = doc.CreateElement("ESTADOCIVIL");
                XmlElement HIJOS = doc.CreateElement("HIJOS");

                xmlPersona.AppendChild(ID);
                xmlPersona.AppendChild(NOMBRE);
                xmlPersona.AppendChild(PUESTO);
                xmlPersona.AppendChild(ESTATUS);
                xmlPersona.AppendChild(NACIMIENTO);
                xmlPersona.AppendChild(EDAD);
                xmlPersona.AppendChild(DIRECCION_PERSONA);
                xmlPersona.AppendChild(TEL_FIJO);
                xmlPersona.AppendChild(TEL_MOVIL);
                xmlPersona.AppendChild(ESTADO_CIVIL);
                xmlPersona.AppendChild(HIJOS);

                ID.InnerText = dtEmpleados.Rows[i]["ID_PERSONA"].ToString();
                NOMBRE.InnerText = dtEmpleados.Rows[i]["NOMBRE_PERSONA"].ToString();
                // The position name comes from a query on the numeric ID_PUESTO, concatenated
                // without quotes.
                PUESTO.InnerText = bdfunciones.DevuelveUnSoloRegistro("SELECT NOMBRE_PUESTO FROM tblRHPuestos WHERE ID_PUESTO=" + dtEmpleados.Rows[i]["ID_PUESTO"].ToString());
                // The stored status number is mapped through eEstatus, for example 2 gives Baja.
                ESTATUS.InnerText = Enum.GetName(typeof(eEstatus), dtEmpleados.Rows[i]["ESTATUS_PERSONA"]);
                DateTime dtNac = Convert.ToDateTime(dtEmpleados.Rows[i]["FECHA_NACIMIENTO"]);
                // The date is written as day-month-year, for example 7 March 1990 becomes
                // 07-03-1990.
                NACIMIENTO.InnerText = dtNac.ToString("dd-MM-yyyy");
                // Age in whole years: one less while this year's birthday has not come yet.
                EDAD.InnerText = (DateTime.Now.Year - dtNac.Year - (DateTime.Today < dtNac.AddYears(DateTime.Now.Year - dtNac.Year) ? 1 : 0)).ToString();
                // The address lookup uses DOMICILIO_PERSONA. Rows[0] needs the query to return at
                // least one row; otherwise the exception stops the whole export before the file is
                // saved.
                DataTable dtDomicilio = bdfunciones.ObtieneDatosParaDataTable("SELECT * FROM tblRHDomicilios WHERE ID_DOMICILIO=" + dtEmpleados.Rows[i]["DOMICILIO_PERSONA"].ToString());
                // The address text joins street, '#', exterior number, colony and postal code with
                // spaces and ends with a trailing space, as in "Roble # 12 Centro 45000 ".
                DIRECCION_PERSONA.InnerText = dtDomicilio.Rows[0]["CALLE"].ToString() + " # " + dtDomicilio.Rows[0]["NUMERO_EXT"].ToString()
                                               + " " + dtDomicilio.Rows[0]["COLONIA"].ToString() + " " + dtDomicilio.Rows[0]["CODIGOPOSTAL"].ToString() + " ";

                TEL_FIJO.InnerText = dtEmpleados.Rows[i]["TEL_FIJO"].ToString();
                TEL_MOVIL.InnerText = dtEmpleados.Rows[i]["TEL_MOVIL"].ToString();
                // ESTADOCIVIL is mapped through eEstadoCivil, for example 1 gives Casado.
                ESTADO_CIVIL.InnerText = Enum.GetName(typeof(eEstadoCivil), dtEmpleados.Rows[i]["ESTADOCIVIL"]);
                HIJOS.InnerText = dtEmpleados.Rows[i]["HIJOS"].ToString();

                #region se agregan los nodos del horario
                // Each enabled flag adds one more query for every employee.
                if (bHorario)
                {
                    // ID_PERSONA is quoted as text in this query, while ID_PUESTO above is not.
                    DataTable dtHorario = bdfunciones.ObtieneDatosParaDataTable("SELECT * FROM tblRHHorarios WHERE ID_PERSONA='" + dtEmpleados.Rows[i]["ID_PERSONA"].ToString() + "'");
                    if (dtHorario.Rows.Count > 0)
                    {
                        for (int j = 0; j < dtHorario.Rows.Count; j++)
                        {

                            // Horario elements are siblings of Persona under DatosPersona, one for
                            // each schedule row, in query order.
                            XmlElement xmlHorario = doc.CreateElement("Horario");
                            xmlDatosPersona.AppendChild(xmlHorario);

                            XmlElement DIA = doc.CreateElement("DIA");
                            XmlElement IDDIA = doc.CreateElement("IDDIA");
                            XmlElement ENTRADA1 = doc.CreateElement("ENTRADA1");
                            XmlElement ENTRADA2 = doc.CreateElement("ENTRADA2");
                            XmlElement SALIDA1 = doc.CreateElement("SALIDA1");
                            XmlElement SALIDA2 = doc.CreateElement("SALIDA2");
                            XmlElement IDPERSONA = doc.CreateElement("IDPERSONA");

                            xmlHorario.AppendChild(DIA);
                            xmlHorario.AppendChild(IDDIA);
                            xmlHorario.AppendChild(ENTRADA1);
                            xmlHorario.AppendChild(ENTRADA2);
                            xmlHorario.AppendChild(SALIDA1);
                            xmlHorario.AppendChild(SALIDA2);
                            xmlHorario.AppendChild(IDPERSONA);
                            // DIA is written twice: as a weekday name through eDias and as the raw
                            // number in IDDIA.
                            DIA.InnerText = Enum.GetName(typeof(eDias), dtHorario.Rows[j]["DIA"]);
                            IDDIA.InnerText = dtHorario.Rows[j]["DIA"].ToString();
                            // Times keep only their first five characters, so 08:30:00 is written
                            // as 08:30; a value shorter than five characters makes Substring
                            // throw.
                            ENTRADA1.InnerText = dtHorario.Rows[j]["HORA_ENTRADA1"].ToString().Substring(0, 5);
                            ENTRADA2.InnerText = dtHorario.Rows[j]["HORA_ENTRADA2"].ToString().Substring(0, 5);
                            SALIDA1.InnerText = dtHorario.Rows[j]["HORA_SALIDA1"].ToString().Substring(0, 5);
                            SALIDA2.InnerText = dtHorario.Rows[j]["HORA_SALIDA2"].ToString().Substring(0, 5);
                            // Each Horario repeats the employee ID taken from the outer row.
                            IDPERSONA.InnerText = dtEmpleados.Rows[i]["ID_PERSONA"].ToString();
                        }

                    }
                }
                #endregion
                #region se agregan los nodos de la referencia
                if (bFamiliares)
                {
                    // References are fetched by ID_PERSONA and appended as Contacto elements after
                    // any Horario elements.
                    DataTable dtFamiliar = bdfunciones.ObtieneDatosParaDataTable("SELECT * FROM tblRHReferenciaspersonales WHERE ID_PERSONA='" + dtEmpleados.Rows[i]["ID_PERSONA"].ToString() + "'");
                    if (dtFamiliar.Rows.Count > 0)
                    {
                        for (int j = 0; j < dtFamiliar.Rows.Count; j++)
                        {

                            XmlElement xmlFamiliares = doc.CreateElement("Contacto");
                            xmlDatosPersona.AppendChild(xmlFamiliares);

                            XmlElement NOMBRE_CONTACTO = doc.CreateElement("NOMBRE_CONTACTO");
                            XmlElement RELACION_CONTACTO = doc.CreateElement("RELACION");
                            XmlElement TELEFONO_CONTACTO = doc.CreateElement("TELEFONO_CONTACTO");
                            XmlElement ID_PERSONA = doc.CreateElement("ID_PERSONA");


                            xmlFamiliares.AppendChild(NOMBRE_CONTACTO);
                            xmlFamiliares.AppendChild(RELACION_CONTACTO);
                            xmlFamiliares.AppendChild(TELEFONO_CONTACTO);
                            xmlFamiliares.AppendChild(ID_PERSONA);

                            NOMBRE_CONTACTO.InnerText = dtFamiliar.Rows[j]["NOMBRE_CONTACTO"].ToString();
                            // PARENTESCO is mapped through eParentesco, for example 6 gives Hijo.
                            RELACION_CONTACTO.InnerText = Enum.GetName(typeof(eParentesco), dtFamiliar.Rows[j]["PARENTESCO"]);
                            TELEFONO_CONTACTO.InnerText = dtFamiliar.Rows[j]["TEL_CONTACTO"].ToString();
                            ID_PERSONA.InnerText = dtEmpleados.Rows[i]["ID_PERSONA"].ToString();
                        }

                    }
                }
                #endregion
                #region se agregan los nodos del PIV
                if (bPIV)
                {
                    // Absence records are matched on ID_EMPLEADO using the employee's ID_PERSONA.
                    DataTable dtPIV = bdfunciones.ObtieneDatosParaDataTable("SELECT * FROM tblRHJustificaciones WHERE ID_EMPLEADO='" + dtEmpleados.Rows[i]["ID_PERSONA"].ToString() + "'");

                    if (dtPIV.Rows.Count > 0)
                    {
                        for (int j = 0; j < dtPIV.Rows.Count; j++)
                        {

                            // PIV elements come last under DatosPersona, after Horario and
                            // Contacto.
                            XmlElement xmlPIV = doc.CreateElement("PIV");
                            xmlDatosPersona.AppendChild(xmlPIV);

                            XmlElement PIV_TIPO = doc.CreateElement("TIPO");
                            XmlElement DEL_PIV = doc.CreateElement("DEL");
                            XmlElement AL_PIV = doc.CreateElement("AL");
                            XmlElement MOTIVO_PIV = doc.CreateElement("MOTIVO");

                            XmlElement NOMBRE_PIV = doc.CreateElement("NOMBRE_MOTIVO");
                            XmlElement IDPERSONA_PIV = doc.CreateElement("ID_PERSONA");


                            xmlPIV.AppendChild(PIV_TIPO);
                            xmlPIV.AppendChild(DEL_PIV);
                            xmlPIV.AppendChild(AL_PIV);
                            xmlPIV.AppendChild(MOTIVO_PIV);
                            xmlPIV.AppendChild(NOMBRE_PIV);
                            xmlPIV.AppendChild(IDPERSONA_PIV);

                            // TIPO keeps the raw absence number, and NOMBRE_MOTIVO holds its
                            // eJustificacion name, for example 3 gives Vacaciones.
                            PIV_TIPO.InnerText = dtPIV.Rows[j]["TIPO_AUSENCIA"].ToString();
                            // Only the first ten characters of the start and end values are kept,
                            // the leading part of their string form, which depends on the column
                            // type and the current culture.
                            DEL_PIV.InnerText = dtPIV.Rows[j]["INICIO_AUSENCIA"].ToString().Substring(0,10);
                            AL_PIV.InnerText = dtPIV.Rows[j]["FIN_AUSENCIA"].ToString().Substring(0,10);
                            MOTIVO_PIV.InnerText = dtPIV.Rows[j]["MOTIVO_AUSENCIA"].ToString();
                            NOMBRE_PIV.InnerText = Enum.GetName(typeof(eJustificacion), dtPIV.Rows[j]["TIPO_AUSENCIA"]);
                            IDPERSONA_PIV.InnerText = dtEmpleados.Rows[i]["ID_PERSONA"].ToString();
                        }

                    }
                }
                #endregion
                // Integer progress after each employee is 10 plus that employee's share of 90.
                // With 4 employees the bar reads 32, 55, 77 and 100, so the last employee lands on
                // 100, and the division only runs when there is at least one row.
                barra.Value = progressInicio + ((i + 1) * 90 / dtEmpleados.Rows.Count);
                barra.Refresh();
            }

            // The file is written only here, after every employee; an exception earlier leaves the
            // file holding just the empty root.
            doc.Save(sDirectorio);

            // Sets 100 even when there were no employees.
            barra.Value = 100;
            barra.Refresh();
        }
        /// <summary>
        /// Writes Registro.xml with one DatosRegistro block per day, starting at del and running
        /// for dias days. For each day it scans every row of dtEmpleados, which needs FECHA, HORA,
        /// ID_PERSONA and ID_PUESTO, and adds a Dia element for each row on that date. A day with
        /// no rows gets one Dia with only FECHA filled in, and the work grows with days times rows.
        /// </summary>
        public void XmlRegistro(DataTable dtEmpleados,ProgressBar barra, int dias, DateTime del)
        {
            int progressinicio = 10;
            // Set when the current day received at least one Dia, and reset at the start of each
            // day.
            bool bnodoFecha =false;
            String fechaActual;
            // Cursor day, moved forward by one after each day.
            DateTime dteFechaActual = del;

            //Se crea el archivo xml
            XmlTextWriter tWrite = new XmlTextWriter(sRegistro, System.Text.Encoding.UTF8);
            tWrite.Formatting = Formatting.Indented;
            tWrite.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
            tWrite.WriteStartElement("Registro");
            tWrite.Close();
            XmlDocument doc = new XmlDocument();
            doc.Load(sRegistro);
            XmlNode xmlRaiz = doc.DocumentElement;
            barra.Value = progressinicio;
            // PerformStep moves the bar by its Step after the value has been set to 10.
            barra.PerformStep();


            // A dias of zero or less leaves an empty root.
            for (int g = 0; g < dias; g++)
            {
                XmlElement xmlBodyinformacion = doc.CreateElement("DatosRegistro");
                xmlRaiz.AppendChild(xmlBodyinformacion);


                bnodoFecha = false;
                for (int i = 0; i < dtEmpleados.Rows.Count; i++)
                {
                    // Row dates and the cursor are compared as dd-MM-yyyy text, so only the
                    // calendar day counts and the time of day is ignored. FECHA must parse with
                    // Convert.ToDateTime.
                    fechaActual = Convert.ToDateTime(dtEmpleados.Rows[i]["FECHA"].ToString()).ToString("dd-MM-yyyy");

                    if (dteFechaActual.ToString("dd-MM-yyyy")==fechaActual)
                    {

                      
                        XmlElement xmlInformacion = doc.CreateElement("Dia");
                        xmlBodyinformacion.AppendChild(xmlInformacion);


                        XmlElement FECHA = doc.CreateElement("FECHA");
                        XmlElement HORA = doc.CreateElement("HORA");
                        XmlElement ID = doc.CreateElement("ID");
                        XmlElement NOMBRE = doc.CreateElement("NOMBRE");
                        XmlElement PUESTO = doc.CreateElement("PUESTO");

                        xmlInformacion.AppendChild(FECHA);
                        xmlInformacion.AppendChild(HORA);
                        xmlInformacion.AppendChild(ID);
                        xmlInformacion.AppendChild(NOMBRE);
                        xmlInformacion.AppendChild(PUESTO);
                        // FECHA is the cursor day, which the test above has shown to equal the
                        // row's date.
                        FECHA.InnerText = dteFechaActual.ToString("dd-MM-yyyy");
                        HORA.InnerText = dtEmpleados.Rows[i]["HORA"].ToString();

                        ID.InnerText = dtEmpleados.Rows[i]["ID_PERSONA"].ToString();
                        // Name and position are looked up for each matching row, so every entry
                        // costs two queries.
                        NOMBRE.InnerText = bdfunciones.DevuelveUnSoloRegistro("SELECT NOMBRE_PERSONA FROM tblRHPersonas WHERE ID_PERSONA='" + dtEmpleados.Rows[i]["ID_PERSONA"].ToString() + "'");

                        PUESTO.InnerText = bdfunciones.DevuelveUnSoloRegistro("SELECT NOMBRE_PUESTO FROM tblRHPuestos WHERE ID_PUESTO= " + dtEmpleados.Rows[i]["ID_PUESTO"].ToString());
                        bnodoFecha = true;
                      
                    }
                    
                    
                }
                // A placeholder Dia keeps every day in the output; its HORA, ID, NOMBRE and PUESTO
                // elements exist but stay empty.
                if (bnodoFecha == false)
                {
                    XmlElement xmlInformacion = doc.CreateElement("Dia");
                    xmlBodyinformacion.AppendChild(xmlInformacion);


                    XmlElement FECHA = doc.CreateElement("FECHA");
                    XmlElement HORA = doc.CreateElement("HORA");
                    XmlElement ID = doc.CreateElement("ID");
                    XmlElement NOMBRE = doc.CreateElement("NOMBRE");
                    XmlElement PUESTO = doc.CreateElement("PUESTO");

                    xmlInformacion.AppendChild(FECHA);
                    xmlInformacion.AppendChild(HORA);
                    xmlInformacion.AppendChild(ID);
                    xmlInformacion.AppendChild(NOMBRE);
                    xmlInformacion.AppendChild(PUESTO);
                    FECHA.InnerText = dteFechaActual.ToString("dd-MM-yyyy");
                }
                dteFechaActual = dteFechaActual.AddDays(1);
                // Maximum is set to the new value each day, one point per day, so the bar reads
                // full after every day; with 5 days it ends with Maximum and Value at 15.
                progressinicio++;
                barra.Maximum = progressinicio;
                barra.Value = progressinicio;
                barra.Refresh();
            }
            doc.Save(sRegistro);
            // Value already equals Maximum here, and PerformStep does not move past Maximum.
            barra.Value = barra.Maximum;
            barra.PerformStep();
        }
        /// <summary>
        /// Writes Incidencia.xml by comparing each employee's clock records with that employee's
        /// schedule for every day from del to al. For each employee and day it queries the records
        /// ordered by HORA and reads them in pairs, entry then exit. Days without records are
        /// labelled as birthday, absence type, unjustified absence or rest. Lateness uses the
        /// static iRetardo and iCumpleaños read by LeeXml.
        /// </summary>
        public void XmlIncidencias(DataTable dtEmpleados, ProgressBar barra, DateTime del, DateTime al)
        {
            int progressinicio = 10;
            // Number of days, worked out again for every employee from the same dates.
            double dias = 0;
            DateTime afecharegistro,horario;
            // Starts empty and is replaced by each day's query.
            DataTable dtDatos = new DataTable();

            //Se crea el archivo xml
            XmlTextWriter tWrite = new XmlTextWriter(sIncidencia, System.Text.Encoding.UTF8);
            tWrite.Formatting = Formatting.Indented;
            tWrite.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
            tWrite.WriteStartElement("Incidencia");
            tWrite.Close();
            XmlDocument doc = new XmlDocument();
            doc.Load(sIncidencia);
            XmlNode xmlRaiz = doc.DocumentElement;
            barra.Value = progressinicio;
            barra.PerformStep();
           
            for (int i = 0; i < dtEmpleados.Rows.Count; i++)
            {
                // An inclusive count in which both ends are days: del on the 1st and al on the 3rd
                // give a span of 2 and 3 days written. The loop runs while dia < dias, so a span
                // with a time part rounds up.
                dias = (al - del).TotalDays;
                if (dias == 0)
                    dias = 1;
                else
                    dias++;

                if (dtDatos.Rows.Count >= 0)
                {
                    // Each employee starts again at del.
                    afecharegistro = del;
                    for (int dia = 0; dia < dias; dia++)
                    {

                        // FECHA is compared in yyyy-MM-dd form, and rows are ordered by HORA. The
                        // pairing below relies on this order: the first row is the entry, the
                        // second the exit, and so on.
                        dtDatos = bdfunciones.ObtieneDatosParaDataTable("SELECT * FROM tblRHregistros WHERE ID_PERSONA='" + dtEmpleados.Rows[i]["ID_PERSONA"].ToString() +
                                                        "' AND FECHA='" + afecharegistro.ToString("yyyy-MM-dd") + "' ORDER BY HORA");
                        // One DatosControl for each employee and day, even when there are no
                        // records.
                        XmlElement xmlControlinformacion = doc.CreateElement("DatosControl");
                        xmlRaiz.AppendChild(xmlControlinformacion);


                        if (dtDatos.Rows.Count > 0)
                        {
                            // a steps by two, with a as the entry row and a+1 as its exit. a=0 is
                            // checked against HORA_ENTRADA1 and HORA_SALIDA1, a=2 against
                            // HORA_ENTRADA2 and HORA_SALIDA2, and from a=4 on the times are
                            // written as --:--.
                            for (int a = 0; a < dtDatos.Rows.Count; a=a+2)
                            {
                                
                                XmlElement xmlControl = doc.CreateElement("Control");
                                xmlControlinformacion.AppendChild(xmlControl);


                                XmlElement ID = doc.CreateElement("ID");
                                XmlElement NOMBRE = doc.CreateElement("NOMBRE");
                                XmlElement PUESTO = doc.CreateElement("PUESTO");
                                XmlElement FECHA = doc.CreateElement("FECHA");
                                XmlElement ENTRADA = doc.CreateElement("ENTRADA");
                                XmlElement SALIDA = doc.CreateElement("SALIDA");
                                XmlElement INCIDENCIAENTRADA = doc.CreateElement("INCIDENCIAENTRADA");
                                XmlElement INCIDENCIASALIDA = doc.CreateElement("INCIDENCIASALIDA");
                                XmlElement TIEMPOENTRADA = doc.CreateElement("TIEMPOENTRADA");
                                XmlElement TIEMPOSALIDA = doc.CreateElement("TIEMPOSALIDA");

                                xmlControl.AppendChild(ID);
                                xmlControl.AppendChild(NOMBRE);
                                xmlControl.AppendChild(PUESTO);
                                xmlControl.AppendChild(FECHA);
                                xmlControl.AppendChild(ENTRADA);
                                xmlControl.AppendChild(SALIDA);
                                xmlControl.AppendChild(INCIDENCIAENTRADA);
                                xmlControl.AppendChild(INCIDENCIASALIDA);
                                xmlControl.AppendChild(TIEMPOENTRADA);
                                xmlControl.AppendChild(TIEMPOSALIDA);
                                ID.InnerText = dtEmpleados.Rows[i]["ID_PERSONA"].ToString();
                                NOMBRE.InnerText = bdfunciones.DevuelveUnSoloRegistro("SELECT NOMBRE_PERSONA FROM tblRHPersonas WHERE ID_PERSONA='" + dtEmpleados.Rows[i]["ID_PERSONA"].ToString() + "'");

                                PUESTO.InnerText = bdfunciones.DevuelveUnSoloRegistro("SELECT NOMBRE_PUESTO FROM tblRHPuestos WHERE ID_PUESTO= " + dtEmpleados.Rows[i]["ID_PUESTO"].ToString());
                                FECHA.InnerText = afecharegistro.ToString("dd-MM-yyyy");
                                //Agregacion de datos al xml

                                //EVALUACION DE ENTRADA
                                try
                                {
                                    // Any exception in this block, from the lookups or the time
                                    // conversions, makes the catch replace all three entry fields
                                    // with the no-entry values.
                                    ENTRADA.InnerText= dtDatos.Rows[a]["HORA"].ToString();
                                    //EVALUACION DE CUMPLEAÑOS
                                    if(funciones.bCumpleaños(dtEmpleados.Rows[i]["ID_PERSONA"].ToString(), afecharegistro))
                                    {
                                        // A birthday label takes the place of the record's
                                        // incidence name.
                                        INCIDENCIAENTRADA.InnerText = "Cumpleaños";
                                    }
                                    else
                                    {
                                        // Without a birthday, the incidence name is looked up from
                                        // the record's INCIDENCIA number.
                                        INCIDENCIAENTRADA.InnerText = bdfunciones.DevuelveUnSoloRegistro("SELECT NOMBRE_INCIDENCIA FROM tblRHTipoincidencias WHERE ID_INCIDENCIA=" + dtDatos.Rows[a]["INCIDENCIA"].ToString());                      
                                    }
                                    //EVALUACION DE TIEMPO
                                     string horaEntrada="";
                                    // The slot is chosen by the pair index, not by the time of
                                    // day.
                                    switch (a)
                                    {
                                        case 0:
                                            horaEntrada = bdfunciones.DevuelveUnSoloRegistro("SELECT HORA_ENTRADA1 FROM tblRHhorarios WHERE ID_PERSONA='" +
                                                          dtEmpleados.Rows[i]["ID_PERSONA"].ToString() + "' AND DIA=" + dtDatos.Rows[a]["DIA"].ToString());
                                            // A schedule value of exactly "00:00:00", or none
                                            // when the day has no schedule row, means there is no
                                            // time for this slot, so no lateness is computed. A
                                            // schedule at midnight therefore cannot be evaluated.
                                            if (horaEntrada != "00:00:00" && horaEntrada != "")
                                            {
                                                // Convert.ToDateTime on a time-only string gives
                                                // that time on today's date, and the record's HORA
                                                // below is converted the same way, so their
                                                // difference is a pure time-of-day difference.
                                                horario = Convert.ToDateTime(horaEntrada);
                                                if(funciones.bCumpleaños(dtEmpleados.Rows[i]["ID_PERSONA"].ToString(), afecharegistro))
                                                {
                                                    // On a birthday the allowed arrival moves later by
                                                    // both tolerances: with schedule 09:00, iRetardo 10
                                                    // and iCumpleaños 60 (TOL_CUMPLE 1) the limit is
                                                    // 10:10.
                                                    horario = horario.AddMinutes(iRetardo+iCumpleaños);
                                                }
                                                else
                                                {
                                                    horario = horario.AddMinutes(iRetardo);
                                                }
                                                
                                                // A TimeSpan of arrival minus the limit: positive
                                                // means later than allowed and negative means
                                                // earlier. With a limit of 09:10, arrival 09:15
                                                // gives 00:05:00 and 09:00 gives -00:10:00.
                                                TIEMPOENTRADA.InnerText = Convert.ToDateTime(dtDatos.Rows[a]["HORA"].ToString()).Subtract(horario).ToString();
                                            }
                                            else
                                                TIEMPOENTRADA.InnerText = "--:--";
                                            break;
                                        case 2:
                                            // Same calculation for the second entry of a split
                                            // shift.
                                            string horaEntrada2 = bdfunciones.DevuelveUnSoloRegistro("SELECT HORA_ENTRADA2 FROM tblRHhorarios WHERE ID_PERSONA='" +
                                                            dtEmpleados.Rows[i]["ID_PERSONA"].ToString() + "' AND DIA=" + dtDatos.Rows[a]["DIA"].ToString());
                                            if (horaEntrada2 != "00:00:00" && horaEntrada2 != "")
                                            {
                                                horario = Convert.ToDateTime(horaEntrada2);
                                                if (funciones.bCumpleaños(dtEmpleados.Rows[i]["ID_PERSONA"].ToString(), afecharegistro))
                                                {
                                                    horario = horario.AddMinutes(iRetardo+iCumpleaños);
                                                }
                                                else
                                                {
                                                    horario = horario.AddMinutes(iRetardo);
                                                }
                                
                                                TIEMPOENTRADA.InnerText = Convert.ToDateTime(dtDatos.Rows[a]["HORA"].ToString()).Subtract(horario).ToString();
                                            }
                                            else
                                                TIEMPOENTRADA.InnerText = "--:--";
                                            break;
                                        default:

                                            // Third and later entries in a day have no schedule
                                            // time to compare with.
                                            TIEMPOENTRADA.InnerText = "--:--";
                                            break;
                                    }
                                }
                                catch(Exception ex)
                                {
                                    // These values are set for any exception in the entry block,
                                    // not only for a missing record.
                                    ENTRADA.InnerText = "--:--";
                                    INCIDENCIAENTRADA.InnerText = "No hay registro de entrada";
                                    TIEMPOENTRADA.InnerText = "--:--";
                                }
                                //EVALUACION DE SALIDA
                                try
                                {
                                    // Rows[a + 1] throws when the day has an odd number of
                                    // records, so the last entry has no exit and the catch below
                                    // marks it.
                                    SALIDA.InnerText = dtDatos.Rows[a + 1]["HORA"].ToString();
                                    INCIDENCIASALIDA.InnerText = bdfunciones.DevuelveUnSoloRegistro("SELECT NOMBRE_INCIDENCIA FROM tblRHTipoincidencias WHERE ID_INCIDENCIA=" + dtDatos.Rows[a+1]["INCIDENCIA"].ToString());
                                    //EVALUACION DE TIEMPO
                                    string horaSalida1 = "";
                                    string horaSalida2="";
                                    switch (a)
                                    {
                                        case 0:
                                            horaSalida1 = bdfunciones.DevuelveUnSoloRegistro("SELECT HORA_SALIDA1 FROM tblRHhorarios WHERE ID_PERSONA='" +
                                                          dtEmpleados.Rows[i]["ID_PERSONA"].ToString() + "' AND DIA=" + dtDatos.Rows[a+1]["DIA"].ToString());
                                            if (horaSalida1 != "00:00:00" && horaSalida1 != "")
                                            {
                                                horario = Convert.ToDateTime(horaSalida1);
                                                if (funciones.bCumpleaños(dtEmpleados.Rows[i]["ID_PERSONA"].ToString(), afecharegistro))
                                                {
                                                    // On a birthday the exit reference moves earlier by
                                                    // iCumpleaños and later by iRetardo. A schedule of
                                                    // 18:00 with 10 and 60 gives 17:10, so leaving at
                                                    // 18:00 yields 00:50:00.
                                                    horario = horario.AddMinutes(iRetardo-iCumpleaños);
                                                }
                                                else
                                                {
                                                    // Without a birthday the exit reference is the
                                                    // schedule plus iRetardo.
                                                    horario = horario.AddMinutes(iRetardo);
                                                }
                                                
                                                // Exit time minus the reference; a positive value
                                                // means leaving after it.
                                                TIEMPOSALIDA.InnerText = Convert.ToDateTime(dtDatos.Rows[a+1]["HORA"].ToString()).Subtract(horario).ToString();
                                            }
                                            else
                                                TIEMPOSALIDA.InnerText = "--:--";
                                            break;
                                        case 2:
                                            // Second exit of a split shift, following the same
                                            // rules as the first.
                                            horaSalida2 = bdfunciones.DevuelveUnSoloRegistro("SELECT HORA_SALIDA2 FROM tblRHhorarios WHERE ID_PERSONA='" +
                                                            dtEmpleados.Rows[i]["ID_PERSONA"].ToString() + "' AND DIA=" + dtDatos.Rows[a+1]["DIA"].ToString());
                                            if (horaSalida2 != "00:00:00" && horaSalida2 != "")
                                            {
                                                horario = Convert.ToDateTime(horaSalida2);
                                                if (funciones.bCumpleaños(dtEmpleados.Rows[i]["ID_PERSONA"].ToString(), afecharegistro))
                                                {
                                                    horario = horario.AddMinutes(iRetardo-iCumpleaños);
                                                }
                                                else
                                                {
                                                    horario = horario.AddMinutes(iRetardo);
                                                }
                                                
                                                TIEMPOSALIDA.InnerText = Convert.ToDateTime(dtDatos.Rows[a+1]["HORA"].ToString()).Subtract(horario).ToString();
                                            }
                                            else
                                                TIEMPOSALIDA.InnerText = "--:--";
                                            break;
                                        default:

                                            TIEMPOSALIDA.InnerText = "--:--";
                                            break;


                                    }
                                }
                                catch(Exception ex)
                                {
                                    // Any failure in the exit block, including an odd record
                                    // count, gives the no-exit values.
                                    SALIDA.InnerText = "--:--";
                                    INCIDENCIASALIDA.InnerText = "No hay registro de salida";
                                    TIEMPOSALIDA.InnerText = "--:--";
                                }

                               
                            }
                            
                        }
                        else
                        {   
                            // With no records for the day, a single Control is written with every
                            // time as --:-- and a label decided below.
                            XmlElement xmlControl = doc.CreateElement("Control");
                            xmlControlinformacion.AppendChild(xmlControl);


                            XmlElement ID = doc.CreateElement("ID");
                            XmlElement NOMBRE = doc.CreateElement("NOMBRE");
                            XmlElement PUESTO = doc.CreateElement("PUESTO");
                            XmlElement FECHA = doc.CreateElement("FECHA");
                            XmlElement ENTRADA = doc.CreateElement("ENTRADA");
                            XmlElement SALIDA = doc.CreateElement("SALIDA");
                            XmlElement INCIDENCIAENTRADA = doc.CreateElement("INCIDENCIAENTRADA");
                            XmlElement INCIDENCIASALIDA = doc.CreateElement("INCIDENCIASALIDA");
                            XmlElement TIEMPOENTRADA = doc.CreateElement("TIEMPOENTRADA");
                            XmlElement TIEMPOSALIDA = doc.CreateElement("TIEMPOSALIDA");

                            xmlControl.AppendChild(ID);
                            xmlControl.AppendChild(NOMBRE);
                            xmlControl.AppendChild(PUESTO);
                            xmlControl.AppendChild(FECHA);
                            xmlControl.AppendChild(ENTRADA);
                            xmlControl.AppendChild(SALIDA);
                            xmlControl.AppendChild(INCIDENCIAENTRADA);
                            xmlControl.AppendChild(INCIDENCIASALIDA);
                            xmlControl.AppendChild(TIEMPOENTRADA);
                            xmlControl.AppendChild(TIEMPOSALIDA);
                            ID.InnerText = dtEmpleados.Rows[i]["ID_PERSONA"].ToString();
                            NOMBRE.InnerText = bdfunciones.DevuelveUnSoloRegistro("SELECT NOMBRE_PERSONA FROM tblRHPersonas WHERE ID_PERSONA='" + dtEmpleados.Rows[i]["ID_PERSONA"].ToString() + "'");

                            PUESTO.InnerText = bdfunciones.DevuelveUnSoloRegistro("SELECT NOMBRE_PUESTO FROM tblRHPuestos WHERE ID_PUESTO= " + dtEmpleados.Rows[i]["ID_PUESTO"].ToString());
                            FECHA.InnerText = afecharegistro.ToString("dd-MM-yyyy");
                            ENTRADA.InnerText = "--:--";
                            SALIDA.InnerText = "--:--";
                            TIEMPOENTRADA.InnerText = "--:--";
                            TIEMPOSALIDA.InnerText = "--:--";

                            // A birthday takes priority over the schedule and any absence.
                            if (funciones.bCumpleaños(dtEmpleados.Rows[i]["ID_PERSONA"].ToString(), afecharegistro))
                            {
                                INCIDENCIAENTRADA.InnerText = "Cumpleaños";
                                INCIDENCIASALIDA.InnerText = "Cumpleaños";
                            }
                            else
                            {
                                // A day counts as a workday when the schedule has a row whose DIA
                                // equals funciones.Dia for this date. The count comes back as
                                // text, so only the string "0" means there is no schedule.
                                if (bdfunciones.DevuelveUnSoloRegistro("SELECT COUNT(ID_PERSONA) FROM tblrhhorarios WHERE ID_PERSONA='" + dtEmpleados.Rows[i]["ID_PERSONA"].ToString() +
                                                               "' AND DIA=" + funciones.Dia(afecharegistro)) != "0")
                                {
                                    // Looks for an absence whose inclusive range covers the date,
                                    // comparing dates as yyyy-MM-dd text in the query.
                                    string sTipoJustificacion = bdfunciones.DevuelveUnSoloRegistro("SELECT TIPO_AUSENCIA FROM tblRHJustificaciones WHERE ID_EMPLEADO='" +
                                                                dtEmpleados.Rows[i]["ID_PERSONA"].ToString() + "' AND INICIO_AUSENCIA<='" + afecharegistro.ToString("yyyy-MM-dd") +
                                                               "' AND FIN_AUSENCIA>='" + afecharegistro.ToString("yyyy-MM-dd") + "'");
                                    int iTipoJustificacion;
                                    // An empty result means a scheduled day with no record and no
                                    // justification.
                                    if (sTipoJustificacion == "")
                                    {
                                        INCIDENCIAENTRADA.InnerText = "FALTA INJUSTIFICADA";
                                        INCIDENCIASALIDA.InnerText = "FALTA INJUSTIFICADA";
                                    }
                                    else if (int.TryParse(sTipoJustificacion, out iTipoJustificacion))
                                    {
                                        // A numeric type is shown through eJustificacion, for
                                        // example 1 gives Permiso.
                                        INCIDENCIAENTRADA.InnerText = Enum.GetName(typeof(eJustificacion), iTipoJustificacion);
                                        INCIDENCIASALIDA.InnerText = Enum.GetName(typeof(eJustificacion), iTipoJustificacion);
                                    }
                                    else
                                    {
                                        // A non-numeric value is written exactly as returned.
                                        INCIDENCIAENTRADA.InnerText = sTipoJustificacion;
                                        INCIDENCIASALIDA.InnerText = sTipoJustificacion;
                                    }

                                }
                                else
                                {
                                    // No schedule row exists for this weekday, so the day counts
                                    // as rest.
                                    INCIDENCIAENTRADA.InnerText = "DESCANSO";
                                    INCIDENCIASALIDA.InnerText = "DESCANSO";
                                }
                               
                            }
                            
                            }
                        // The date advances after both branches, so each day of the range is
                        // visited once per employee.
                        afecharegistro = afecharegistro.AddDays(1);
                    }
                }
                // Integer share of 80 points per employee. With 3 employees each adds 26, giving
                // 36, 62 and 88; with more than 80 employees the share is 0 and the bar stays near
                // 10 until the end.
                progressinicio = progressinicio + 80 / dtEmpleados.Rows.Count;
                barra.Value = progressinicio;
                barra.PerformStep();
            }

            // Written only after all employees; a failure outside the inner try blocks leaves just
            // the empty root.
            doc.Save(sIncidencia);
            // Forced to full at the end, whatever the integer shares added up to.
            barra.Value = barra.Maximum;
            barra.PerformStep();
        }
        /// <summary>
        /// Writes TipoIncidencia.xml with one Control element per employee, holding only ID and
        /// NOMBRE taken straight from dtEmpleados without any database lookup.
        /// </summary>
        public void XmlTipoIncidencias(DataTable dtEmpleados, ProgressBar barra)
        {
            int progressinicio = 10;

            //Se crea el archivo xml
            XmlTextWriter tWrite = new XmlTextWriter(sTipoIncidencia, System.Text.Encoding.UTF8);
            tWrite.Formatting = Formatting.Indented;
            tWrite.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
            tWrite.WriteStartElement("TipoIncidencia");
            tWrite.Close();
            XmlDocument doc = new XmlDocument();
            doc.Load(sTipoIncidencia);
            XmlNode xmlRaiz = doc.DocumentElement;
            barra.Value = progressinicio;
            barra.PerformStep();

            for (int i = 0; i < dtEmpleados.Rows.Count; i++)
            {
                XmlElement xmlControlinformacion = doc.CreateElement("Control");
                xmlRaiz.AppendChild(xmlControlinformacion);

                XmlElement ID = doc.CreateElement("ID");
                XmlElement NOMBRE = doc.CreateElement("NOMBRE");
                xmlControlinformacion.AppendChild(ID);
                xmlControlinformacion.AppendChild(NOMBRE);

                ID.InnerText = dtEmpleados.Rows[i]["ID_PERSONA"].ToString();
                NOMBRE.InnerText = dtEmpleados.Rows[i]["NOMBRE_PERSONA"].ToString();

                // Same 80-point integer progress as XmlIncidencias.
                progressinicio = progressinicio + 80 / dtEmpleados.Rows.Count;
                barra.Value = progressinicio;
                barra.PerformStep();
            }

            doc.Save(sTipoIncidencia);
            barra.Value = barra.Maximum;
            barra.PerformStep();
        }
        /// <summary>
        /// Builds the receipt list for the report viewer. The XML file and the static
        /// BralaNex.Reports.Recibo.XML document are reset to an empty Recibos root, and each row of
        /// dtEmpleados becomes one string-only row of the static frmReporteVisualizador.dtRecibos
        /// table.
        /// </summary>
        public void XmlRecibos(DataTable dtEmpleados, ProgressBar barra)
        {
            int progressinicio = 10;
            // A new document replaces whatever the static field held before the file is rewritten
            // and loaded into it.
            BralaNex.Reports.Recibo.XML = new XmlDocument();

            //Se crea el archivo xml
            XmlTextWriter tWrite = new XmlTextWriter(sRecibos, System.Text.Encoding.UTF8);
            tWrite.Formatting = Formatting.Indented;
            tWrite.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
            tWrite.WriteStartElement("Recibos");
            tWrite.Close();
            // Loads the file just written, so the static document holds only the Recibos root.
            BralaNex.Reports.Recibo.XML.Load(sRecibos);
            barra.Value = progressinicio;
            barra.PerformStep();

            // Replaced on every call, so receipts from an earlier call are dropped; the column
            // order must match the order of values passed to Rows.Add below.
            BralaNex.UserInterface.frmReporteVisualizador.dtRecibos = new DataTable();
            BralaNex.UserInterface.frmReporteVisualizador.dtRecibos.Columns.Add("ID", typeof(string));
            BralaNex.UserInterface.frmReporteVisualizador.dtRecibos.Columns.Add("NOMBRE", typeof(string));
            BralaNex.UserInterface.frmReporteVisualizador.dtRecibos.Columns.Add("FOLIO", typeof(string));
            BralaNex.UserInterface.frmReporteVisualizador.dtRecibos.Columns.Add("FECHA", typeof(string));
            BralaNex.UserInterface.frmReporteVisualizador.dtRecibos.Columns.Add("ESTATUS", typeof(string));
            BralaNex.UserInterface.frmReporteVisualizador.dtRecibos.Columns.Add("MENSAJE", typeof(string));
            BralaNex.UserInterface.frmReporteVisualizador.dtRecibos.Columns.Add("NETO", typeof(string));


            for (int i = 0; i < dtEmpleados.Rows.Count; i++)
            {
                string sID="";
                string sNombre="";
                string sFolio = "";
                string sFecha="";
                string sEstatus="";
                string sMensaje="";
                string sNeto = "";

                decimal Percepcion = 0;
                decimal Deduccion = 0;

                sID = dtEmpleados.Rows[i]["ID_PERSONA"].ToString();
                // The name is looked up by ID instead of being read from the input row.
                sNombre = bdfunciones.DevuelveUnSoloRegistro("SELECT NOMBRE_PERSONA FROM tblRHPersonas WHERE ID_PERSONA='" + dtEmpleados.Rows[i]["ID_PERSONA"].ToString() + "'");
                sFolio = dtEmpleados.Rows[i]["FOLIO_RECIBO"].ToString();
                // FECHA_PAGO is cut to its first ten characters, parsed and rewritten as
                // dd-MM-yyyy; if those characters are not a date, the conversion throws.
                sFecha = Convert.ToDateTime(dtEmpleados.Rows[i]["FECHA_PAGO"].ToString().Substring(0,10)).ToString("dd-MM-yyyy");
                // Only the text "1" gives Si; any other value, including an empty one, gives No.
                sEstatus = dtEmpleados.Rows[i]["ESTATUS_CFDI"].ToString() == "1"? "Si" : "No";
                // Totals are parsed with Convert.ToDecimal using the current culture.
                Percepcion = Convert.ToDecimal(dtEmpleados.Rows[i]["TOTAL_PERCEPCIONES"].ToString());
                Deduccion = Convert.ToDecimal(dtEmpleados.Rows[i]["TOTAL_DEDUCCIONES"].ToString());
                // Net pay is percepciones minus deducciones formatted as currency in the current
                // culture, so 1500.00 minus 250.50 gives 1249.50 with the culture's symbol.
                sNeto = (Percepcion - Deduccion).ToString("c");
                
                string[] regmensaje;
                try
                {
                    // Keeps the text after the last colon, so "a:b:c" becomes "c", while text
                    // without a colon is kept whole.
                    regmensaje = dtEmpleados.Rows[i]["MENSAJE"].ToString().Split(':');
                    sMensaje = regmensaje[regmensaje.Length-1];
                }
                catch
                {
                    sMensaje = "";
                }
                

                BralaNex.UserInterface.frmReporteVisualizador.dtRecibos.Rows.Add(sID, sNombre, sFolio, sFecha, sEstatus, sMensaje, sNeto);
                // Same 80-point integer progress as the other exports.
                progressinicio = progressinicio + 80 / dtEmpleados.Rows.Count;
                barra.Value = progressinicio;
                barra.PerformStep();
            }

            // Nothing is saved here; the XML file keeps the empty root written above.
            barra.Value = barra.Maximum;
            barra.PerformStep();
        }
    }
}
