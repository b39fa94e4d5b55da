/*
 * Exercises the reports screen end to end. Each test fills the tables with fixed rows and opens
 * frmReportes over 4–6 March 2024. Before each click on a report button, it registers a handler
 * for the next frmReporteVisualizador. The handler checks the viewer's main list and detail grid,
 * counts itself and closes the viewer, so the counter afterwards shows how many viewers opened.
 * The first test covers the directory, punch and employee reports, plus a directory failure shown
 * as a message. The second checks the incidence report and the Control entries found afterwards in
 * the XML file named by clsXml().sIncidencia.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using BralaNex.BusinessLogic;
using BralaNex.UserInterface;
using Xunit;

namespace BralaNex.Tests
{
    public class ReportesTests
    {
        /// <summary>
        /// One employee (puesto 7 "Cajero", address 3) scheduled Monday and Tuesday 08:00-17:00,
        /// with an entry at 08:25 (incidence 1, "Retardo") and an exit at 17:05 on Monday
        /// 2024-03-04.
        /// </summary>
        private static void Datos()
        {
            Bd.Nueva();
            // Ids are fixed so later rows and assertions can refer to puesto 7, address 3 and
            // person E01.
            Bd.Ejecuta("INSERT INTO tblrhpuestos (ID_PUESTO, NOMBRE_PUESTO) VALUES (?, ?)", 7, "Cajero");
            Bd.Ejecuta("INSERT INTO tblrhdomicilios (ID_DOMICILIO, CALLE, NUMERO_EXT, COLONIA, CODIGOPOSTAL) VALUES (?, ?, ?, ?, ?)",
                       3, "Juárez", "12", "Centro", "64000");
            // Status 1 and marital status 2 are the codes the first test expects to read back as
            // Activo and Soltero; that test overwrites the birth date.
            Bd.Ejecuta("INSERT INTO tblrhpersonas (ID_PERSONA, NOMBRE_PERSONA, ESTATUS_PERSONA, DOMICILIO_PERSONA, TEL_FIJO, FECHA_NACIMIENTO, " +
                       "ALERGIAS, ESTADOCIVIL, IMAGEN_PERFIL, HIJOS) VALUES (?, ?, ?, ?, ?, ?, '', ?, '', ?)",
                       "E01", "Ana Pérez", 1, 3, "8181234567", "1990-07-15", 2, 1);
            Bd.Ejecuta("INSERT INTO tblrhempleados (ID_PERSONA, ID_PUESTO) VALUES (?, ?)", "E01", 7);
            // Days 1 and 2 give schedules for Monday and Tuesday only, so Wednesday 6 March in the
            // report range has none.
            foreach (var dia in new[] { 1, 2 })
            {
                Bd.Ejecuta("INSERT INTO tblrhhorarios (ID_PUESTO, ID_PERSONA, DIA, HORA_ENTRADA1, HORA_SALIDA1) VALUES (?, ?, ?, ?, ?)",
                           7, "E01", dia, "08:00:00", "17:00:00");
            }
            // Both punches fall on day 1. In this data TIPO 0 is the entry and TIPO 1 the exit,
            // matching the ENTRADA and SALIDA values checked later.
            Bd.Ejecuta("INSERT INTO tblrhregistros (ID_PERSONA, FECHA, DIA, HORA, TIPO, INCIDENCIA) VALUES (?, ?, 1, ?, ?, ?), (?, ?, 1, ?, ?, ?)",
                       "E01", "2024-03-04", "08:25:00", 0, 1, "E01", "2024-03-04", "17:05:00", 1, 0);
        }

        /// <summary>
        /// Sets the range from Monday 4 to Wednesday 6 March 2024 inclusive, which is three dates,
        /// as the punch report's assertion shows.
        /// </summary>
        private static frmReportes Abre()
        {
            var reportes = Pantalla.Abre(new frmReportes());
            Pantalla.Control<DateTimePicker>(reportes, "dtpDel").Value = new DateTime(2024, 3, 4);
            Pantalla.Control<DateTimePicker>(reportes, "dtpAl").Value = new DateTime(2024, 3, 6);
            return reportes;
        }

        /// <summary>
        /// Returns the main grid's DataSource untyped; each caller casts it to the list type its
        /// report binds.
        /// </summary>
        private static object Lista(Form visor)
        {
            return Pantalla.Control<DataGridView>(visor, "dgvReporte").DataSource;
        }

        private static DataGridView Detalle(Form visor)
        {
            return Pantalla.Control<DataGridView>(visor, "dgvDetalle");
        }

        [Fact]
        public void CadaReporteMuestraLasPersonasYFechasGuardadas()
        {
            Datos();
            // Her 30th birthday is tomorrow.
            var nacimiento = DateTime.Today.AddDays(1).AddYears(-30);
            // Tomorrow's date thirty years back means the birthday hasn't come yet, so the
            // expected age is 29, not 30. The UPDATE has no WHERE, so it sets every person row,
            // which here is only E01.
            Bd.Ejecuta("UPDATE tblrhpersonas SET FECHA_NACIMIENTO=?", nacimiento.ToString("yyyy-MM-dd"));
            // Parentesco 2 is expected to show as Padre in the contact table.
            Bd.Ejecuta("INSERT INTO tblrhreferenciaspersonales (ID_PERSONA, NOMBRE_CONTACTO, TEL_CONTACTO, PARENTESCO) VALUES (?, ?, ?, ?)",
                       "E01", "Luis Pérez", "8187654321", 2);
            // Absence type 2 spanning 5–6 March is expected in the PIV table with the label
            // Incapacidad.
            Bd.Ejecuta("INSERT INTO tblrhjustificaciones (ID_EMPLEADO, TIPO_AUSENCIA, INICIO_AUSENCIA, FIN_AUSENCIA, MOTIVO_AUSENCIA) VALUES (?, ?, ?, ?, ?)",
                       "E01", 2, "2024-03-05", "2024-03-06", "Gripe");
            using (var dialogos = new Dialogos())
            {
                var reportes = Abre();
                var visores = 0;
                // Registered before the click that opens the viewer; the viewer arrives as f and
                // is closed at the end so later reports can open their own.
                dialogos.Al<frmReporteVisualizador>(f =>
                {
                    visores++;
                    var persona = Assert.Single((List<clsEnityDirectorio>)Lista(f));
                    Assert.Equal("Ana Pérez", persona.Nombre);
                    Assert.Equal("Cajero", persona.Puesto);
                    Assert.Equal("Activo", persona.Estatus);
                    Assert.Equal(nacimiento.ToString("dd-MM-yyyy"), persona.FechaNacimiento);
                    Assert.Equal("29", persona.Edad);
                    // The expected address keeps a trailing space after the postal code.
                    Assert.Equal("Juárez # 12 Centro 64000 ", persona.Direccion);
                    Assert.Equal("Soltero", persona.EstadoCivil);
                    // Two detail rows, one per scheduled day, with Monday first.
                    Assert.Equal(2, Detalle(f).Rows.Count);
                    Assert.Equal("Lunes", Detalle(f).Rows[0].Cells["DIA"].Value);
                    // The contact and the absence are chosen above the same grid.
                    var tablas = Pantalla.Control<ComboBox>(f, "cboDetalle");
                    // Each selection replaces the detail grid's contents, so each table is read
                    // right after it is chosen.
                    tablas.SelectedItem = "Contacto";
                    Assert.Equal("Luis Pérez", Assert.Single(Detalle(f).Rows.Cast<DataGridViewRow>()).Cells["NOMBRE_CONTACTO"].Value);
                    Assert.Equal("Padre", Detalle(f).Rows[0].Cells["RELACION"].Value);
                    tablas.SelectedItem = "PIV";
                    Assert.Equal("Gripe", Assert.Single(Detalle(f).Rows.Cast<DataGridViewRow>()).Cells["MOTIVO"].Value);
                    Assert.Equal("Incapacidad", Detalle(f).Rows[0].Cells["NOMBRE_MOTIVO"].Value);
                    f.Close();
                });
                // These three boxes are checked before the click, and the handler above reads the
                // schedule, contact and PIV tables they go with.
                foreach (var casilla in new[] { "chkHorario", "chkFamiliares", "chkPIV" })
                {
                    Pantalla.Control<CheckBox>(reportes, casilla).Checked = true;
                }
                Pantalla.Clic(reportes, "btnDirectorio");

                dialogos.Al<frmReporteVisualizador>(f =>
                {
                    visores++;
                    // Every date in the range is listed, including the two without punches, in
                    // dd-MM-yyyy form.
                    Assert.Equal(new[] { "04-03-2024", "05-03-2024", "06-03-2024" },
                                 ((List<clsEnityRegistro1>)Lista(f)).Select(r => r.Fecha));
                    // Detail rows are filtered to E01 and expected in order: entry, then exit.
                    var horas = Detalle(f).Rows.Cast<DataGridViewRow>().Where(r => r.Cells["ID"].Value.ToString() == "E01")
                                          .Select(r => r.Cells["HORA"].Value.ToString());
                    Assert.Equal(new[] { "08:25:00", "17:05:00" }, horas);
                    f.Close();
                });
                Pantalla.Clic(reportes, "btnRegistro");

                dialogos.Al<frmReporteVisualizador>(f =>
                {
                    visores++;
                    var empleado = Assert.Single((List<clsTipoIncidencia>)Lista(f));
                    Assert.Equal("E01", empleado.Id);
                    Assert.Equal("Ana Pérez", empleado.Nombre);
                    f.Close();
                });
                Pantalla.Clic(reportes, "btnEmpleados");
                // One viewer per report opened, and no message was shown.
                Assert.Equal(3, visores);
                Assert.Empty(dialogos.Mensajes);

                // Without its address the directory fails: the failure is shown, no viewer opens.
                Bd.Ejecuta("DELETE FROM tblrhdomicilios");
                Pantalla.Clic(reportes, "btnDirectorio");
                Assert.Equal(3, visores);
                Assert.Single(dialogos.Mensajes);
                reportes.Close();
            }
        }

        [Fact]
        public void LasIncidenciasMarcanRetardoFaltaYDescanso()
        {
            Datos();
            // E02 has her birthday on Monday 4 March and a schedule on Mondays only, and punches
            // on Monday and Tuesday.
            Bd.Ejecuta("INSERT INTO tblrhpersonas (ID_PERSONA, NOMBRE_PERSONA, FECHA_NACIMIENTO, ALERGIAS, IMAGEN_PERFIL) VALUES (?, ?, ?, '', '')",
                       "E02", "Eva Ruiz", "1985-03-04");
            Bd.Ejecuta("INSERT INTO tblrhempleados (ID_PERSONA, ID_PUESTO) VALUES (?, ?)", "E02", 7);
            // E02's only schedule row is DIA 1, so her Tuesday punches have no schedule to compare
            // against.
            Bd.Ejecuta("INSERT INTO tblrhhorarios (ID_PERSONA, DIA, HORA_ENTRADA1, HORA_SALIDA1) VALUES (?, 1, ?, ?)", "E02", "08:00:00", "17:00:00");
            Bd.Ejecuta("INSERT INTO tblrhregistros (ID_PERSONA, FECHA, DIA, HORA, TIPO, INCIDENCIA) VALUES ('E02', '2024-03-04', 1, '08:25:00', 0, 1), " +
                       "('E02', '2024-03-04', 1, '17:05:00', 1, 0), ('E02', '2024-03-05', 2, '09:00:00', 0, 0), ('E02', '2024-03-05', 2, '18:00:00', 1, 0)");
            // The report must load the 10-minute tolerance from the settings itself.
            clsXml.iRetardo = 0;
            using (var dialogos = new Dialogos())
            {
                var reportes = Abre();
                var visores = 0;
                dialogos.Al<frmReporteVisualizador>(f =>
                {
                    visores++;
                    var personas = (List<clsEnityIncidencia1>)Lista(f);
                    // Both employees are listed, Ana first, even though E02 has no puesto row of
                    // her own in the schedule.
                    Assert.Equal(new[] { "Ana Pérez", "Eva Ruiz" }, personas.Select(p => p.Nombre));
                    Assert.Equal("Cajero", personas[0].Puesto);
                    // Six detail rows: two persons times three days.
                    Assert.Equal(6, Detalle(f).Rows.Count);
                    f.Close();
                });
                Pantalla.Clic(reportes, "btnIncidencias");
                Assert.Equal(1, visores);
                Assert.Empty(dialogos.Mensajes);
                reportes.Close();
            }

            // Keys join ID and FECHA. ToDictionary throws on a repeated key, so six distinct keys
            // mean one entry per person per day.
            var controles = XDocument.Load("/" + new clsXml().sIncidencia).Descendants("Control")
                                     .ToDictionary(c => (string)c.Element("ID") + " " + (string)c.Element("FECHA"));
            Assert.Equal(6, controles.Count);
            var lunes = controles["E01 04-03-2024"];
            Assert.Equal("08:25:00", (string)lunes.Element("ENTRADA"));
            Assert.Equal("Retardo", (string)lunes.Element("INCIDENCIAENTRADA"));
            // 08:25 minus the 08:10 limit (08:00 plus the 10-minute tolerance) gives 15 minutes
            // late.
            Assert.Equal("00:15:00", (string)lunes.Element("TIEMPOENTRADA"));
            Assert.Equal("17:05:00", (string)lunes.Element("SALIDA"));
            // Tuesday is scheduled for E01 but has no punches.
            Assert.Equal("FALTA INJUSTIFICADA", (string)controles["E01 05-03-2024"].Element("INCIDENCIAENTRADA"));
            // Wednesday has no schedule row for E01.
            Assert.Equal("DESCANSO", (string)controles["E01 06-03-2024"].Element("INCIDENCIAENTRADA"));
            // On the punch's date, not today's, E02 has 60 more minutes: entry limit 09:10,
            // exit reference 16:10.
            var cumpleaños = controles["E02 04-03-2024"];
            // The stored incidence is 1, the same as E01's Retardo, yet the entry is expected to
            // read Cumpleaños.
            Assert.Equal("Cumpleaños", (string)cumpleaños.Element("INCIDENCIAENTRADA"));
            // 08:25 minus 09:10 gives a negative 45 minutes, since the entry is inside the
            // extended limit.
            Assert.Equal("-00:45:00", (string)cumpleaños.Element("TIEMPOENTRADA"));
            // 17:05 minus 16:10 gives 55 minutes.
            Assert.Equal("00:55:00", (string)cumpleaños.Element("TIEMPOSALIDA"));
            // Without a schedule that day the punches stay, with no time to compare.
            var martes = controles["E02 05-03-2024"];
            // Both punch times are kept, and --:-- fills both comparison fields.
            Assert.Equal(new[] { "09:00:00", "18:00:00", "--:--", "--:--" },
                         new[] { "ENTRADA", "SALIDA", "TIEMPOENTRADA", "TIEMPOSALIDA" }.Select(e => (string)martes.Element(e)));
        }
    }
}
