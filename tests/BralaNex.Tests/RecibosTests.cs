/*
 * Tests payroll receipts in frmRecibos: saving, recalculating, stamping, resending and listing,
 * plus how failures are reported without writing rows. Datos seeds one period, one employee and
 * three incidences under the psglobal DSN. Encabezado and Renglones flatten tblRecibosEnc and
 * tblRecibosRen into strings, so a whole header or set of lines is checked with one assertion. The
 * first test runs its steps in order inside a frmRecibos handler opened from the menu, because
 * stamping and resending need a saved receipt and the listing opens frmReporteVisualizador. All
 * messages are then checked together, in order.
 */
using System.Windows.Forms;
using BralaNex.UserInterface;
using Xunit;

namespace BralaNex.Tests
{
    public class RecibosTests
    {
        /// <summary>
        /// A new database with the global DSN psglobal, period 7 (1 to 15 January 2024) and the
        /// employee E1 with a perception of 1000 (300 exempt), an absence (Id 3) of 2 days for 200
        /// and an incapacity of 1 day for 100.
        /// </summary>
        private static void Datos()
        {
            Bd.Nueva("psglobal");
            Bd.Ejecuta("INSERT INTO tblperiodos (ID_PERIODO, FECHA_INICIAL, FECHA_FINAL, FECHA_PAGO) VALUES (?, ?, ?, ?)", 7, "2024-01-01", "2024-01-15", "2024-01-15");
            Bd.Ejecuta("INSERT INTO tblrhpersonas (ID_PERSONA, NOMBRE_PERSONA, ALERGIAS, IMAGEN_PERFIL, MAIL) VALUES (?, ?, '', '', ?)", "E1", "Ana Pérez", "ana@example.com");
            Bd.Ejecuta("INSERT INTO tblrhempleados (ID_PERSONA, ID_PUESTO, TIPO_CONTRATO, SUELDO_DIARIO, SDI, SEMANAS) VALUES (?, ?, ?, ?, ?, ?)", "E1", 2, 1, 300, 315.5, 4);
            // Each array is passed whole as the parameter list, so its order must match the
            // placeholders: Id, Tipo, Importe, Importe_Exento, DIAS.
            foreach (var i in new[] { new object[] { 1, "P", 1000, 300, 0 }, new object[] { 3, "D", 200, 0, 2 }, new object[] { 5, "I", 100, 0, 1 } })
            {
                Bd.Ejecuta("INSERT INTO tblincidencias (Id, Tipo, Persona, Importe, Importe_Exento, DIAS, PERIODO) VALUES (?, ?, 'E1', ?, ?, ?, 7)", i);
            }
        }

        private static string Encabezado()
        {
            // CONCAT_WS joins the header columns with '|' in this order, and the expected strings
            // below follow it.
            return Bd.Valor("SELECT CONCAT_WS('|', DIAS_LABORADOS, TOTAL_PERCEPCIONES, PERCEPCIONES_GRAVADAS, TOTAL_DEDUCCIONES, DEDUCCIONES_GRAVADAS, SALARIO_BASE, SUELDO_DIARIO_INTEGRADO, FOLIO_RECIBO) FROM tblRecibosEnc");
        }

        private static string Renglones()
        {
            // One entry per concept as id:amount:taxed, sorted by concept id and joined with
            // commas.
            return Bd.Valor("SELECT GROUP_CONCAT(ID_CONCEPTO, ':', IMPORTE, ':', IMPORTE_GRAVADO ORDER BY ID_CONCEPTO) FROM tblRecibosRen WHERE ID_PERSONA='E1' AND ID_PERIODO=7");
        }

        [Fact]
        public void ElReciboSeGuardaRecalculaTimbraReenviaYLista()
        {
            Datos();
            using (var dialogos = new Dialogos())
            {
                var menu = Pantalla.Abre(new frmMenu());
                dialogos.Al<frmReporteVisualizador>(v =>
                {
                    Assert.Equal(1, Pantalla.Control<DataGridView>(v, "dgvReporte").Rows.Count);
                    v.Close();
                });
                dialogos.Al<frmRecibos>(f =>
                {
                    Pantalla.Control<ComboBox>(f, "cmbPeriodo").SelectedValue = 7;
                    Pantalla.Control<ComboBox>(f, "cmbPersona").SelectedValue = "E1";

                    // 15 days - 2 absent - 1 incapacity; perceptions 1000 (700 taxed); deductions
                    // 200 + 100, all taxed; folio 1, and tblempresa moves on to 2.
                    Pantalla.Clic(f, "btnGuardar");
                    Assert.Equal("12|1000.0000|700.0000|300.0000|300.0000|300.0000|315.5000|1", Encabezado());
                    Assert.Equal("2", Bd.Valor("SELECT FOLIO_RECIBO FROM tblempresa"));
                    Assert.Equal("1:1000.0000:700.0000,3:200.0000:200.0000,5:100.0000:100.0000", Renglones());

                    // The perception is raised to 1500 directly in the table. Recalculating must
                    // rebuild the lines with a taxed amount of 1500 - 300 = 1200 and keep folio 1,
                    // without taking a new folio from tblempresa.
                    Bd.Ejecuta("UPDATE tblincidencias SET Importe=? WHERE Id=1", 1500);
                    Pantalla.Clic(f, "btnRecalcular");
                    Assert.Equal("12|1500.0000|1200.0000|300.0000|300.0000|300.0000|315.5000|1", Encabezado());
                    Assert.Equal("1:1500.0000:1200.0000,3:200.0000:200.0000,5:100.0000:100.0000", Renglones());
                    Assert.Equal("2", Bd.Valor("SELECT FOLIO_RECIBO FROM tblempresa"));

                    // Stamping sets ESTATUS_CFDI to 1 and stores a 36-character UUID.
                    Pantalla.Clic(f, "btnTimbrar");
                    Assert.Equal("1", Bd.Valor("SELECT ESTATUS_CFDI FROM tblRecibosEnc"));
                    Assert.Equal(36, Bd.Valor("SELECT TIMBRE_UUID FROM tblRecibosEnc").Length);

                    // The first resend, with the stored UUID, succeeds. After the UUID is
                    // replaced, the second resend fails, and then the real UUID is restored for
                    // the listing.
                    Pantalla.Clic(f, "btnReenviar");
                    var uuid = Bd.Valor("SELECT TIMBRE_UUID FROM tblRecibosEnc");
                    Bd.Ejecuta("UPDATE tblRecibosEnc SET TIMBRE_UUID=?", "OTRO-UUID");
                    Pantalla.Clic(f, "btnReenviar");
                    Bd.Ejecuta("UPDATE tblRecibosEnc SET TIMBRE_UUID=?", uuid);

                    // btnRecibos opens frmReporteVisualizador, whose handler expects exactly one
                    // listed receipt.
                    Pantalla.Clic(f, "btnRecibos");
                    f.Close();
                });
                Pantalla.Clic(menu, "btnRecibos");
                menu.Close();
                Assert.Equal(new[] { "Recibo guardado.", "Recibo recalculado.", "Recibo timbrado.", "Recibo reenviado.", "No se reenvió el recibo." }, dialogos.Mensajes);
            }
            var recibo = frmReporteVisualizador.dtRecibos.Rows[0];
            // The listed row holds the person's id, the name, folio 1, the payment date as
            // dd-MM-yyyy, a stamped flag, the status text and 1200 in the current culture's
            // currency format.
            Assert.Equal(new object[] { "E1", "Ana Pérez", "1", "15-01-2024", "Si", " timbrado correcto", 1200m.ToString("c") }, recibo.ItemArray);
        }

        [Fact]
        public void LasFallasSeMuestranSinGuardarNiTimbrar()
        {
            Datos();
            using (var dialogos = new Dialogos())
            {
                // The form is opened directly, without going through the menu.
                var recibos = Pantalla.Abre(new frmRecibos());
                // A header that the database refuses (a column it does not fill) is not saved,
                // and the next calls still reach the database.
                Bd.Ejecuta("ALTER TABLE tblRecibosEnc ADD OTRO int NOT NULL");
                Pantalla.Clic(recibos, "btnGuardar");
                Bd.Ejecuta("ALTER TABLE tblRecibosEnc DROP OTRO");
                // Without a saved receipt there is nothing to stamp or to resend.
                Pantalla.Clic(recibos, "btnTimbrar");
                Pantalla.Clic(recibos, "btnReenviar");
                // Without the company row guardaRecibos has no folio and throws before inserting.
                Bd.Ejecuta("DELETE FROM tblempresa");
                Pantalla.Clic(recibos, "btnGuardar");
                recibos.Close();
                // Four messages are expected: the database error naming OTRO, the two refusals,
                // and a non-success message for the save without a folio.
                Assert.Equal(4, dialogos.Mensajes.Count);
                Assert.Contains("OTRO", dialogos.Mensajes[0]);
                Assert.Equal("No se timbró el recibo.", dialogos.Mensajes[1]);
                Assert.Equal("No se reenvió el recibo.", dialogos.Mensajes[2]);
                Assert.NotEqual("Recibo guardado.", dialogos.Mensajes[3]);
            }
            // Neither failed save left a header or any receipt line.
            Assert.Equal("0", Bd.Valor("SELECT COUNT(*) FROM tblRecibosEnc"));
            Assert.Equal("0", Bd.Valor("SELECT COUNT(*) FROM tblRecibosRen"));
        }
    }
}
