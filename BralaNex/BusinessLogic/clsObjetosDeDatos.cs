/*
 * Reads four XML files (a staff directory, daily attendance records, incidents and incident types)
 * into lists of entity objects for data binding. Each select method loads its file from a path
 * held by clsXml, walks each record element and copies child element text into a new entity. As a
 * side effect, each method replaces one static DataTable on clsFunciones with the same values, so
 * code reading those tables sees the result of the latest call. The methods share no state with
 * each other and can be called in any order.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Xml;
using BralaNex.DataBase;

namespace BralaNex.BusinessLogic
{
    /// <summary>
    /// DataObject and DataObjectMethod let designer tools such as ObjectDataSource list this class
    /// and its select methods as bindable sources.
    /// </summary>
    [DataObject]
    public class clsObjetosDeDatos
    {
        private static string direccion = @"D:\LansaNix\Controlsistencia\BralaNex\ControlAsistencia\BralaNex\bin\Release\Directorio.xml";
        private static string registro =  @"D:\LansaNix\Controlsistencia\BralaNex\ControlAsistencia\BralaNex\bin\Release\Registro.xml";
        private static string incidencia = @"D:\LansaNix\Controlsistencia\BralaNex\ControlAsistencia\BralaNex\bin\Release\Incidencia.xml";
        /// <summary>
        /// Source of the file paths that every select method loads from.
        /// </summary>
        private clsXml Xml = new clsXml();
        public clsObjetosDeDatos()
        {
        }

        /// <summary>
        /// Builds one directory entity per Persona element under each DatosPersona element, and
        /// mirrors each ID into a one-column table.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public List<clsEnityDirectorio> DatosPersona()
        {
            // A new table is created on each call, so earlier rows are dropped; code holding the
            // previous table reference keeps the old rows.
            clsFunciones.dtID = new DataTable();
            clsFunciones.dtID.Columns.Add("ID");
           
            XmlDocument XmlDireccion = new XmlDocument();
            XmlDireccion.Load(Xml.sDirectorio);
            XmlNodeList lis;
            XmlNodeList XmlDirectorio = XmlDireccion.GetElementsByTagName("DatosPersona");
            List<clsEnityDirectorio> L = new List<clsEnityDirectorio>();
            for (int i = 0; i < XmlDirectorio.Count; i++)
            {
                // GetElementsByTagName searches all descendants, so a Persona nested deeper inside
                // another Persona would be read as its own record.
                lis = ((XmlElement)XmlDirectorio[i]).GetElementsByTagName("Persona");
                foreach (XmlElement listas in lis)
                {
                    XmlNodeList lisId = listas.GetElementsByTagName("ID");
                    XmlNodeList lisNombre = listas.GetElementsByTagName("NOMBRE");
                    XmlNodeList lisPuesto = listas.GetElementsByTagName("PUESTO");
                    XmlNodeList lisEstatus = listas.GetElementsByTagName("ESTATUS");
                    XmlNodeList lisFecha = listas.GetElementsByTagName("FECHANACIMIENTO");
                    XmlNodeList lisEdad = listas.GetElementsByTagName("EDAD");
                    XmlNodeList lisDireccion = listas.GetElementsByTagName("DIRECCION");
                    XmlNodeList lisTel = listas.GetElementsByTagName("TELEFONO");
                    XmlNodeList lisMovil = listas.GetElementsByTagName("MOVIL");
                    XmlNodeList lisEstado = listas.GetElementsByTagName("ESTADOCIVIL");
                    XmlNodeList lisHijos = listas.GetElementsByTagName("HIJOS");
                    // Each field takes the first matching element in document order; if a tag is
                    // missing, the indexer returns null and reading InnerText throws, ending the
                    // whole load.
                    L.Add(new clsEnityDirectorio()
                    {
                        Id = lisId[0].InnerText,
                        Nombre = lisNombre[0].InnerText,
                        Puesto = lisPuesto[0].InnerText,
                        Estatus = lisEstatus[0].InnerText,
                        FechaNacimiento = lisFecha[0].InnerText,
                        Edad = lisEdad[0].InnerText,
                        Direccion = lisDireccion[0].InnerText,
                        Telefono = lisTel[0].InnerText,
                        Celular = lisMovil[0].InnerText,
                        EstadoCivil = lisEstado[0].InnerText,
                        Hijos = lisHijos[0].InnerText
                    });
                    // Rows are added in the same order as the list, so row n of dtID matches item
                    // n of the returned list.
                    DataRow rowe = clsFunciones.dtID.NewRow();
                    rowe[0] = lisId[0].InnerText;
                    clsFunciones.dtID.Rows.Add(rowe);
                }
            }
            return L;
        }

        /// <summary>
        /// Lists the dates found in Dia elements under each DatosRegistro element, and mirrors them
        /// into the FECHA table.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public List<clsEnityRegistro1> DatosDia()
        {
            // This table is also rebuilt on each call, replacing the previous one.
            clsFunciones.dtFECHA = new DataTable();
            clsFunciones.dtFECHA.Columns.Add("FECHA");
           
            // Holds only the last date added, so only repeats that come right after each other are
            // dropped.
            string val = "";
            XmlDocument XmlDireccion = new XmlDocument();
            XmlDireccion.Load(Xml.sRegistro);
            XmlNodeList lis;
            XmlNodeList XmlDatosRegistro = XmlDireccion.GetElementsByTagName("DatosRegistro");
            List<clsEnityRegistro1> L = new List<clsEnityRegistro1>();
            for (int i = 0; i < XmlDatosRegistro.Count; i++)
            {
                lis = ((XmlElement)XmlDatosRegistro[i]).GetElementsByTagName("Dia");
                foreach (XmlElement listas in lis)
                {
                    XmlNodeList lisFecha = listas.GetElementsByTagName("FECHA");
                    // With dates A, A, B, A the result is A, B, A: the second A matches val and is
                    // skipped, but the last A follows B and is added again.
                    if (val != lisFecha[0].InnerText)
                    {
                        L.Add(new clsEnityRegistro1()
                        {
                            Fecha = lisFecha[0].InnerText
                        });
                        val = lisFecha[0].InnerText;
                        DataRow row = clsFunciones.dtFECHA.NewRow();
                        row[0] = val;
                        clsFunciones.dtFECHA.Rows.Add(row);
                    }
                }
            }
            return L;
        }

        /// <summary>
        /// Lists ID, NOMBRE and PUESTO from each Control element under the DatosControl elements,
        /// and mirrors them into a three-column table.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public List<clsEnityIncidencia1> DatosIncidencia()
        {
            // Columns are later filled by position, so their order here must match the order of
            // the row assignments below.
            clsFunciones.dtIncidencia = new DataTable();
            clsFunciones.dtIncidencia.Columns.Add("ID");
            clsFunciones.dtIncidencia.Columns.Add("NOMBRE");
            clsFunciones.dtIncidencia.Columns.Add("PUESTO");
           
            string val = "";
            XmlDocument XmlDireccion = new XmlDocument();
            XmlDireccion.Load(Xml.sIncidencia);
            XmlNodeList lis;
            XmlNodeList XmlDatosControl = XmlDireccion.GetElementsByTagName("DatosControl");
            List<clsEnityIncidencia1> L = new List<clsEnityIncidencia1>();
            for (int i = 0; i < XmlDatosControl.Count; i++)
            {
                lis = ((XmlElement)XmlDatosControl[i]).GetElementsByTagName("Control");
                foreach (XmlElement listas in lis)
                {
                    XmlNodeList lisId = listas.GetElementsByTagName("ID");
                    XmlNodeList lisNombre = listas.GetElementsByTagName("NOMBRE");
                    XmlNodeList lisPuesto = listas.GetElementsByTagName("PUESTO");

                    // As with dates, only a repeat of the ID right before it is skipped, so
                    // records must be grouped by ID for each ID to appear once.
                    if (val != lisId[0].InnerText)
                    {
                        L.Add(new clsEnityIncidencia1()
                        {
                            Id = lisId[0].InnerText,
                            Nombre = lisNombre[0].InnerText,
                            Puesto = lisPuesto[0].InnerText
                        });
                        val = lisId[0].InnerText;
                        // Uses the same values as the list entry, so table and list stay aligned
                        // row for row.
                        DataRow row = clsFunciones.dtIncidencia.NewRow();
                        row[0] = val;
                        row[1] = lisNombre[0].InnerText;
                        row[2] = lisPuesto[0].InnerText;
                        clsFunciones.dtIncidencia.Rows.Add(row);
                    }
                }
            }
            return L;
        }
        /// <summary>
        /// Lists incident types as ID and NOMBRE pairs from the Control elements under
        /// TipoIncidencia elements, and mirrors them into a two-column table.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public List<clsTipoIncidencia> DatosTipoIncidencia()
        {
            // Rebuilt on each call, like the other shared tables.
            clsFunciones.dtTiposIncidencia = new DataTable();
            clsFunciones.dtTiposIncidencia.Columns.Add("ID");
            clsFunciones.dtTiposIncidencia.Columns.Add("NOMBRE");


            string val = "";
            XmlDocument XmlDireccion = new XmlDocument();
            XmlDireccion.Load(Xml.sTipoIncidencia);
            XmlNodeList lis;
            XmlNodeList XmlTiposIncidencia = XmlDireccion.GetElementsByTagName("TipoIncidencia");
            List<clsTipoIncidencia> L = new List<clsTipoIncidencia>();
            for (int i = 0; i < XmlTiposIncidencia.Count; i++)
            {
                // Uses the same Control tag as the incident file but reads it from the document at
                // sTipoIncidencia.
                lis = ((XmlElement)XmlTiposIncidencia[i]).GetElementsByTagName("Control");
                foreach (XmlElement listas in lis)
                {
                    XmlNodeList lisId = listas.GetElementsByTagName("ID");
                    XmlNodeList lisNombre = listas.GetElementsByTagName("NOMBRE");

                    // Only a repeat of the ID right before it is skipped; a type ID that appears
                    // again after a different ID is added a second time.
                    if (val != lisId[0].InnerText)
                    {
                        L.Add(new clsTipoIncidencia()
                        {
                            Id = lisId[0].InnerText,
                            Nombre = lisNombre[0].InnerText
                        });
                        val = lisId[0].InnerText;
                        DataRow row = clsFunciones.dtTiposIncidencia.NewRow();
                        row[0] = val;
                        row[1] = lisNombre[0].InnerText;
                        clsFunciones.dtTiposIncidencia.Rows.Add(row);
                    }
                }
            }
            return L;
        }
    }

}
