/*
 * Tests the job screen frmPuestos: saving a job with its weekly schedule, updating it, and saving
 * a schedule for one person instead of a job. dgvHorario has one row per weekday, Monday at index
 * 0, with columns C2 to C5 for first entry, first exit, second entry and second exit as "HH:mm"
 * text. In tblrhhorarios, DIA counts from 1, and times read back with seconds. A day left at all
 * "00:00" is expected to have no stored row. A day with only the second pair filled is stored in
 * the first pair. Selecting a row in dgvPuestos loads that job and its schedule into the edit
 * controls.
 */
using System.Windows.Forms;
using BralaNex.UserInterface;
using Xunit;

namespace BralaNex.Tests
{
    public class PuestosTests
    {
        /// <summary>
        /// Writes the four times of one weekday row. fila is zero-based, so 0 is Monday and 5 is
        /// Saturday, which is stored as DIA 6.
        /// </summary>
        private static void Horas(DataGridView horario, int fila, string e1, string s1, string e2, string s2)
        {
            horario.Rows[fila].Cells["C2"].Value = e1;
            horario.Rows[fila].Cells["C3"].Value = s1;
            horario.Rows[fila].Cells["C4"].Value = e2;
            horario.Rows[fila].Cells["C5"].Value = s2;
        }

        private static void Elige(Form forma, int fila)
        {
            var puestos = Pantalla.Control<DataGridView>(forma, "dgvPuestos");
            // Selection is made by setting CurrentCell, which changes the current row the way the
            // keyboard would.
            puestos.CurrentCell = puestos.Rows[fila].Cells["C1"];
        }

        [Fact]
        public void UnPuestoNuevoSeGuardaConSuSemanaYSeVuelveAMostrar()
        {
            Bd.Nueva();
            // One job already exists, so the new job is expected to get ID_PUESTO 2.
            Bd.Ejecuta("INSERT INTO tblrhpuestos (NOMBRE_PUESTO, CLAVE_RIESGO) VALUES (?, ?)", "Chofer", 4);
            using (var dialogos = new Dialogos())
            {
                var forma = Pantalla.Abre(new frmPuestos());
                Pantalla.Clic(forma, "btnNuevo");
                // Saving with an empty name is refused with a single message.
                Pantalla.Clic(forma, "btnGuardar");
                Assert.Equal(new[] { "Falta Información" }, dialogos.Mensajes);

                Pantalla.Control<TextBox>(forma, "txtNombre").Text = "Cajero";
                Pantalla.Control<ComboBox>(forma, "cmbRiesgo").SelectedIndex = 2;
                // The picked risk class gives its ClaveDeRiesgo back.
                Assert.Equal(3, Pantalla.Control<ComboBox>(forma, "cmbRiesgo").SelectedValue);
                var horario = Pantalla.Control<DataGridView>(forma, "dgvHorario");
                Assert.Equal("Lunes", horario.Rows[0].Cells["C1"].Value);
                // Sunday (row 6) also starts at "00:00", so a new job begins with every time
                // empty.
                Assert.Equal("00:00", horario.Rows[6].Cells["C5"].Value);
                Horas(horario, 0, "08:00", "14:00", "15:00", "18:00");
                // Only the second entry and exit filled: saved in the first slots.
                Horas(horario, 5, "00:00", "00:00", "09:00", "13:00");
                Pantalla.Clic(forma, "btnGuardar");
                Assert.Equal("Los datos fueron guardados.", dialogos.Mensajes[1]);
                forma.Close();

                var puesto = Bd.Consulta("SELECT ID_PUESTO, CLAVE_RIESGO FROM tblrhpuestos WHERE NOMBRE_PUESTO='Cajero'");
                // Only Monday and Saturday are stored; the five all-zero days get no row.
                Assert.Equal("2", puesto.Rows[0]["ID_PUESTO"].ToString());
                Assert.Equal("3", puesto.Rows[0]["CLAVE_RIESGO"].ToString());
                var dias = Bd.Consulta("SELECT DIA, ID_PERSONA, HORA_ENTRADA1, HORA_SALIDA1, HORA_ENTRADA2, HORA_SALIDA2 FROM tblrhhorarios WHERE ID_PUESTO=2 ORDER BY DIA");
                Assert.Equal(2, dias.Rows.Count);
                Assert.Equal("2", Bd.Valor("SELECT COUNT(*) FROM tblrhhorarios"));
                // ID_PERSONA is empty for a job's schedule, and "08:00" reads back as "08:00:00".
                Assert.Equal(new object[] { "1", "", "08:00:00", "14:00:00", "15:00:00", "18:00:00" }, Fila(dias.Rows[0]));
                // Saturday's 09:00 to 13:00, entered in the second pair, is stored in the first
                // pair, and the second pair becomes 00:00:00.
                Assert.Equal(new object[] { "6", "", "09:00:00", "13:00:00", "00:00:00", "00:00:00" }, Fila(dias.Rows[1]));

                forma = Pantalla.Abre(new frmPuestos());
                // Row 1 is Cajero, because Chofer was inserted first.
                Elige(forma, 1);
                Assert.Equal("Cajero", Pantalla.Control<TextBox>(forma, "txtNombre").Text);
                Assert.Equal("Clase III", Pantalla.Control<ComboBox>(forma, "cmbRiesgo").Text);
                horario = Pantalla.Control<DataGridView>(forma, "dgvHorario");
                Assert.Equal("15:00", horario.Rows[0].Cells["C4"].Value);
                Assert.Equal("09:00", horario.Rows[5].Cells["C2"].Value);
                // A day without a stored row shows "00:00" again.
                Assert.Equal("00:00", horario.Rows[1].Cells["C2"].Value);
                forma.Close();
            }
        }

        [Fact]
        public void AlActualizarUnPuestoUnDiaVacioSeBorra()
        {
            Bd.Nueva();
            // Almacén (ID 1, risk 2) gets Monday and Tuesday at 08:00 to 16:00; Chofer (ID 2) gets
            // no schedule.
            Bd.Ejecuta("INSERT INTO tblrhpuestos (NOMBRE_PUESTO, CLAVE_RIESGO) VALUES (?, ?), (?, ?)", "Almacén", 2, "Chofer", 4);
            Bd.Ejecuta("INSERT INTO tblrhhorarios (ID_PUESTO, DIA, HORA_ENTRADA1, HORA_SALIDA1) VALUES (1, 1, '08:00', '16:00'), (1, 2, '08:00', '16:00')");
            using (var dialogos = new Dialogos())
            {
                var forma = Pantalla.Abre(new frmPuestos());
                // Moving to row 1 and then back to row 0 makes job 1 load after another job has
                // been shown.
                Elige(forma, 1);
                Elige(forma, 0);
                // The first job, not the last one listed, gives the risk class.
                Assert.Equal("Clase II", Pantalla.Control<ComboBox>(forma, "cmbRiesgo").Text);
                var horario = Pantalla.Control<DataGridView>(forma, "dgvHorario");
                Assert.Equal("16:00", horario.Rows[1].Cells["C3"].Value);
                Pantalla.Control<TextBox>(forma, "txtNombre").Text = "Bodega";
                Pantalla.Control<ComboBox>(forma, "cmbRiesgo").SelectedIndex = 0;
                // Monday changes to 07:00 to 15:00 and Tuesday is zeroed, so the update must
                // delete Tuesday's row.
                Horas(horario, 0, "07:00", "15:00", "00:00", "00:00");
                Horas(horario, 1, "00:00", "00:00", "00:00", "00:00");
                Pantalla.Clic(forma, "btnGuardar");
                Assert.Equal(new[] { "Los datos fueron actualizados." }, dialogos.Mensajes);
                forma.Close();
            }
            Assert.Equal("Bodega", Bd.Valor("SELECT NOMBRE_PUESTO FROM tblrhpuestos WHERE ID_PUESTO=1"));
            // SelectedIndex 0 stores CLAVE_RIESGO 1.
            Assert.Equal("1", Bd.Valor("SELECT CLAVE_RIESGO FROM tblrhpuestos WHERE ID_PUESTO=1"));
            var dias = Bd.Consulta("SELECT DIA, HORA_ENTRADA1 FROM tblrhhorarios");
            Assert.Equal(1, dias.Rows.Count);
            Assert.Equal("1", dias.Rows[0]["DIA"].ToString());
            Assert.Equal("07:00:00", dias.Rows[0]["HORA_ENTRADA1"].ToString());
        }

        [Fact]
        public void ElHorarioDeUnaPersonaSeGuardaPorSuId()
        {
            Bd.Nueva();
            Bd.Ejecuta("INSERT INTO tblrhpuestos (NOMBRE_PUESTO) VALUES (?)", "Chofer");
            Bd.Ejecuta("INSERT INTO tblrhhorarios (ID_PUESTO, DIA, HORA_ENTRADA1) VALUES (1, 3, '06:00')");
            using (var dialogos = new Dialogos())
            {
                var forma = Pantalla.Abre(new frmPuestos());
                // btnPersona with an empty txtPersona is refused.
                Pantalla.Clic(forma, "btnPersona");
                Assert.Equal(new[] { "Falta Información" }, dialogos.Mensajes);
                Pantalla.Control<TextBox>(forma, "txtPersona").Text = "E001";
                Pantalla.Clic(forma, "btnPersona");
                var horario = Pantalla.Control<DataGridView>(forma, "dgvHorario");
                // E001 has no schedule yet, so Wednesday (row 2) shows "00:00", even though job 1
                // has 06:00 on that day.
                Assert.Equal("00:00", horario.Rows[2].Cells["C2"].Value);
                Horas(horario, 2, "07:00", "15:00", "00:00", "00:00");
                Pantalla.Clic(forma, "btnGuardar");
                Assert.Equal("Los datos fueron guardados.", dialogos.Mensajes[1]);

                // btnNuevo followed by btnPersona with the same id reloads the person's saved
                // schedule, which makes the next save an update.
                Pantalla.Clic(forma, "btnNuevo");
                Pantalla.Clic(forma, "btnPersona");
                Assert.Equal("07:00", horario.Rows[2].Cells["C2"].Value);
                horario.Rows[2].Cells["C2"].Value = "08:00";
                Pantalla.Clic(forma, "btnGuardar");
                Assert.Equal("Los datos fueron actualizados.", dialogos.Mensajes[2]);

                // "no" is not a time, so this save fails with its own message and the stored 08:00
                // is kept.
                horario.Rows[2].Cells["C2"].Value = "no";
                Pantalla.Clic(forma, "btnGuardar");
                Assert.Equal("No se pudo guardar el horario.", dialogos.Mensajes[3]);
                forma.Close();
            }
            var dias = Bd.Consulta("SELECT ID_PUESTO, DIA, HORA_ENTRADA1 FROM tblrhhorarios WHERE ID_PERSONA='E001'");
            Assert.Equal(1, dias.Rows.Count);
            // The person's schedule is stored with ID_PUESTO 0, and the job's own schedule keeps
            // its 06:00.
            Assert.Equal(new object[] { "0", "3", "08:00:00" }, Fila(dias.Rows[0]));
            Assert.Equal("1", Bd.Valor("SELECT COUNT(*) FROM tblrhpuestos"));
            Assert.Equal("06:00:00", Bd.Valor("SELECT HORA_ENTRADA1 FROM tblrhhorarios WHERE ID_PUESTO=1"));
        }

        /// <summary>
        /// Converts each value with ToString so that rows mixing time, number and text columns
        /// compare as plain strings. A DBNull becomes "", which is why ID_PERSONA compares as "".
        /// </summary>
        private static object[] Fila(System.Data.DataRow fila)
        {
            var valores = new object[fila.ItemArray.Length];
            for (var i = 0; i < valores.Length; i++)
            {
                valores[i] = fila[i].ToString();
            }
            return valores;
        }
    }
}
