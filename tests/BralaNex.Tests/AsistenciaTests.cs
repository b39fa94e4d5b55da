/*
 * Tests license registration on the company form, entry and exit recording on the attendance form,
 * and the incidences that clsFunciones.bGuardaRegistro stores. Each test starts from Bd.Nueva, a
 * fresh database whose settings file sets the tolerances to 10 min late, 30 min overtime and 1 h
 * birthday. The helpers below then insert people and schedules. The UI tests drive the forms
 * through Pantalla, while Dialogos answers message boxes and records their text. The tests end by
 * checking the rows left in the tables.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using BralaNex.BusinessLogic;
using BralaNex.UserInterface;
using Xunit;

namespace BralaNex.Tests
{
    public class AsistenciaTests
    {
        /// <summary>Today's DIA as tblrhhorarios keeps it: Monday 1 ... Sunday 7.</summary>
        private static readonly int Hoy = ((int)DateTime.Today.DayOfWeek + 6) % 7 + 1;

        /// <summary>
        /// Inserts a person with empty ALERGIAS; foto goes to IMAGEN_PERFIL, which the attendance
        /// form shows.
        /// </summary>
        private static void Persona(string id, DateTime nacimiento, string foto = "")
        {
            Bd.Ejecuta("INSERT INTO tblrhpersonas (ID_PERSONA, FECHA_NACIMIENTO, ALERGIAS, IMAGEN_PERFIL) VALUES (?, ?, '', ?)",
                id, nacimiento.ToString("yyyy-MM-dd"), foto);
        }

        /// <summary>
        /// Inserts one day of a schedule with two entry/exit pairs; dia follows the Monday 1 to
        /// Sunday 7 numbering of Hoy.
        /// </summary>
        private static void Horario(string id, int dia, string entrada1, string salida1, string entrada2, string salida2)
        {
            Bd.Ejecuta("INSERT INTO tblrhhorarios (ID_PERSONA, DIA, HORA_ENTRADA1, HORA_SALIDA1, HORA_ENTRADA2, HORA_SALIDA2) VALUES (?, ?, ?, ?, ?, ?)",
                id, dia, entrada1, salida1, entrada2, salida2);
        }

        [Fact]
        public void UnaLicenciaInvalidaNoSeGuardaYLaGuardadaSeLibera()
        {
            Bd.Nueva();
            using (var dialogos = new Dialogos())
            {
                var empresa = Pantalla.Abre(new DatosEmpresa());
                Assert.Empty(dialogos.Mensajes);
                string serie = null;
                // The action must be registered before the click, because the click opens the
                // license dialog modally and blocks until it closes.
                dialogos.Al<frmControlAsistencia>(f =>
                {
                    Assert.Equal("Licencia", f.Text);
                    serie = Pantalla.Control<TextBox>(f, "txtSerie").Text;
                    Pantalla.Control<TextBox>(f, "txtLicencia").Text = "123-456";
                    Pantalla.Clic(f, "btnAceptar");
                });
                Pantalla.Clic(empresa, "button1");
                Assert.Matches("^[0-9]{15}$", serie);
                // The typed values stay in DatosEmpresa's static fields, but the empty table
                // columns checked after the block show that an invalid license is not stored.
                Assert.Equal(serie, DatosEmpresa.serie);
                Assert.Equal("123-456", DatosEmpresa.licencia);
                Assert.Equal("Licencia invalida.", Assert.Single(dialogos.Mensajes));
                empresa.Close();
            }
            var fila = Bd.Consulta("SELECT Licencia, Serie FROM tblempresa").Rows[0];
            Assert.Equal("", fila["Licencia"]);
            Assert.Equal("", fila["Serie"]);

            // With a license already stored, the button offers release instead; answering Yes
            // frees it and empties both columns again.
            Bd.Ejecuta("UPDATE tblempresa SET Licencia=?, Serie=?", "clave", "000000000000001");
            using (var dialogos = new Dialogos { Respuesta = DialogResult.Yes })
            {
                var empresa = Pantalla.Abre(new DatosEmpresa());
                Assert.Equal("Liberar licencia", Pantalla.Control<Button>(empresa, "button1").Text);
                Pantalla.Clic(empresa, "button1");
                Assert.Equal(new[] { "¿Desea liberar la licencia?", "Licencia liberada." }, dialogos.Mensajes);
                Assert.Equal("Registrar licencia", Pantalla.Control<Button>(empresa, "button1").Text);
                empresa.Close();
            }
            fila = Bd.Consulta("SELECT Licencia, Serie FROM tblempresa").Rows[0];
            Assert.Equal("", fila["Licencia"]);
            Assert.Equal("", fila["Serie"]);
        }

        [Fact]
        public void DosRegistrosDanEntradaYSalidaConElDiaYLaFoto()
        {
            Bd.Nueva();
            // Putting the DSN in the file name keeps runs against different test databases from
            // sharing the image.
            var foto = Path.Combine(Path.GetTempPath(), "asistencia_" + Bd.Dsn + ".png");
            using (var bitmap = new Bitmap(4, 4))
            {
                bitmap.Save(foto, ImageFormat.Png);
            }
            // Born yesterday thirty years ago, so today is not a birthday and no extra tolerance
            // applies.
            Persona("7", DateTime.Today.AddDays(-1).AddYears(-30), foto);
            // Both pairs span 00:00 to 23:59, so neither registration can count as late or
            // overtime.
            Horario("7", Hoy, "00:00:00", "23:59:00", "00:00:00", "23:59:00");
            using (var dialogos = new Dialogos())
            {
                // With false as the first argument, the license box is hidden, as the next
                // assertion checks.
                var forma = Pantalla.Abre(new frmControlAsistencia(false, "Control de Asistencia"));
                Assert.Equal("Control de Asistencia", forma.Text);
                Assert.False(Pantalla.Control<TextBox>(forma, "txtLicencia").Visible);

                Pantalla.Clic(forma, "btnRegistrar");
                Assert.Equal("Capture el número de empleado.", Assert.Single(dialogos.Mensajes));

                Pantalla.Control<TextBox>(forma, "txtIdPersona").Text = "7";
                Pantalla.Clic(forma, "btnRegistrar");
                Assert.Equal("Entrada", Pantalla.Control<Label>(forma, "lblTipo").Text);
                var dia = new CultureInfo("es-ES").DateTimeFormat.GetDayName(DateTime.Today.DayOfWeek);
                Assert.Equal(dia, Pantalla.Control<Label>(forma, "lblDia").Text, ignoreCase: true);
                Assert.Equal(foto, Pantalla.Control<PictureBox>(forma, "picFoto").ImageLocation);
                // A second registration of the same person on the same day becomes an exit, TIPO
                // 1.
                Pantalla.Clic(forma, "btnRegistrar");
                Assert.Equal("Salida", Pantalla.Control<Label>(forma, "lblTipo").Text);

                // An id longer than ID_PERSONA's 16 characters is refused by the INSERT.
                Pantalla.Control<TextBox>(forma, "txtIdPersona").Text = new string('9', 17);
                Pantalla.Clic(forma, "btnRegistrar");
                // Index 1, because index 0 holds the message about the empty employee number.
                Assert.Equal("No se pudo guardar el registro.", dialogos.Mensajes[1]);
                forma.Close();
            }
            var registros = Bd.Consulta("SELECT TIPO, DIA FROM tblrhregistros WHERE ID_PERSONA='7' AND FECHA=CURDATE() ORDER BY TIPO");
            Assert.Equal(2, registros.Rows.Count);
            Assert.Equal("0", registros.Rows[0]["TIPO"].ToString());
            Assert.Equal("1", registros.Rows[1]["TIPO"].ToString());
            Assert.Equal(Hoy.ToString(), registros.Rows[0]["DIA"].ToString());
            // A total of two rows shows that the refused 17-character id added nothing.
            Assert.Equal("2", Bd.Valor("SELECT COUNT(*) FROM tblrhregistros"));
        }

        [Fact]
        public void LaIncidenciaSigueLasToleranciasDeRetardoTiempoExtraYCumpleaños()
        {
            Bd.Nueva();
            var hoy = DateTime.Today;
            // Person 1 has no birthday today, while person 2, born exactly 32 years ago, does.
            Persona("1", hoy.AddDays(-1).AddYears(-30));
            Horario("1", Hoy, "09:00:00", "18:00:00", "14:00:00", "19:00:00");
            Persona("2", hoy.AddYears(-32));
            Horario("2", Hoy, "09:00:00", "18:00:00", "14:00:00", "19:00:00");
            Persona("3", hoy.AddDays(-1).AddYears(-30));
            // Hoy % 7 + 1 is tomorrow's DIA; Sunday 7 gives 7 % 7 + 1 = 1, Monday.
            Horario("3", Hoy % 7 + 1, "09:00:00", "18:00:00", "14:00:00", "19:00:00");

            var funciones = new clsFunciones();
            Func<string, string, string> registra = (id, hora) =>
            {
                int tipo;
                Assert.True(funciones.bGuardaRegistro(id, hoy.Add(TimeSpan.Parse(hora)), out tipo));
                // Returns tipo:incidence, reading the stored row by person and exact hour.
                return tipo + ":" + Bd.Valor("SELECT INCIDENCIA FROM tblrhregistros WHERE ID_PERSONA=? AND HORA=?", id, hora);
            };
            // tipo:incidencia. Late 10 min, overtime 30 min, birthday 60 min more on entries and exits.
            Assert.Equal("0:0", registra("1", "09:10:00"));
            // Person 1: 09:10 is 10 min late, within tolerance, so 0; 18:31 is 31 min past 18:00,
            // over 30, so 2; 14:11 is 11 min late, so 1; 19:30 is exactly 30 min, so 0.
            Assert.Equal("1:2", registra("1", "18:31:00"));
            Assert.Equal("0:1", registra("1", "14:11:00"));
            Assert.Equal("1:0", registra("1", "19:30:00"));

            // Person 2's birthday adds 60 min: 10:10 is 70 min late, within 10+60, so 0; 18:40 is
            // 40 min, within 90, so 0; 15:11 is 71 min late, so 1; 19:45 gives 0.
            Assert.Equal("0:0", registra("2", "10:10:00"));
            Assert.Equal("1:0", registra("2", "18:40:00"));
            Assert.Equal("0:1", registra("2", "15:11:00"));
            Assert.Equal("1:0", registra("2", "19:45:00"));

            // Its schedule is for tomorrow only: no schedule today is incidence 2.
            Assert.Equal("0:2", registra("3", "09:00:00"));
        }
    }
}
