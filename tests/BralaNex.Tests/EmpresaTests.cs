/*
 * Exercises the company-data form DatosEmpresa in local and global mode, along with the database,
 * encryption, key-filter, connectivity and licence helpers. Each form test first sets or clears
 * tblempresa, opens DatosEmpresa, types into its boxes and clicks btnGuardar, then reads
 * tblempresa back and compares the stored values. In local mode the regimes fill cmbRegimenFiscal.
 * Passing "psglobal" gives global mode, where that combo is hidden and txtRegimenFiscal shows the
 * regime description instead. Expected message texts are checked in order through
 * dialogos.Mensajes.
 */
using System.Linq;
using System.Windows.Forms;
using BralaNex.BusinessLogic;
using BralaNex.DataBase;
using BralaNex.UserInterface;
using Xunit;

namespace BralaNex.Tests
{
    public class EmpresaTests
    {
        /// <summary>
        /// Local mode: regimes from tblregimenfiscal, the stored row shown, saved by UPDATE and
        /// shown again on reopening.
        /// </summary>
        [Fact]
        public void EnModoLocalSeMuestranYGuardanLosDatosDeLaEmpresa()
        {
            Bd.Nueva();
            // The ? placeholders are filled in order by the following arguments; Riesgo_Trabajo is
            // given as decimal 0.5.
            Bd.Ejecuta("UPDATE tblempresa SET Nombre_Empresa=?, Registro_Patronal=?, Riesgo_Trabajo=?, Id_Regimen_Fiscal=?, CURP=?",
                "Ferretería Ruiz", "A12-34567-10-1", 0.5m, 605, "RUMJ800101HDFRRN01");
            using (var dialogos = new Dialogos())
            {
                var forma = Pantalla.Abre(new DatosEmpresa());
                var combo = Pantalla.Control<ComboBox>(forma, "cmbRegimenFiscal");
                // Nineteen regimes are expected, and the stored Id 605 must be preselected
                // together with its description.
                Assert.Equal(19, combo.Items.Count);
                Assert.Equal(605, combo.SelectedValue);
                Assert.Equal("Sueldos y Salarios e Ingresos Asimilados a Salarios", combo.Text);
                Assert.Equal("Ferretería Ruiz", Pantalla.Control<TextBox>(forma, "txtNomEmp").Text);
                Assert.Equal("A12-34567-10-1", Pantalla.Control<TextBox>(forma, "txtRegistro").Text);
                // Risk is displayed with four decimals, so 0.5 shows as "0.5000" and, after
                // saving, 2.75 shows as "2.7500".
                Assert.Equal("0.5000", Pantalla.Control<TextBox>(forma, "txtRiesgo").Text);
                Assert.Equal("RUMJ800101HDFRRN01", Pantalla.Control<TextBox>(forma, "txtCURP").Text);

                // The apostrophe checks that text containing a quote is saved and read back
                // intact.
                Pantalla.Control<TextBox>(forma, "txtNomEmp").Text = "Ferretería O'Hara";
                Pantalla.Control<TextBox>(forma, "txtRegistro").Text = "B98-76543-21-0";
                Pantalla.Control<TextBox>(forma, "txtRiesgo").Text = "2.75";
                Pantalla.Control<TextBox>(forma, "txtCURP").Text = "OAHM900202MDFRRR02";
                // SelectedValue picks the regime by its Id, 612, not by its position in the list.
                combo.SelectedValue = 612;
                Pantalla.Clic(forma, "btnGuardar");
                Assert.Equal("Datos de la empresa guardados.", Assert.Single(dialogos.Mensajes));
                forma.Close();

                var fila = Bd.Consulta("SELECT Nombre_Empresa, Registro_Patronal, Riesgo_Trabajo, Id_Regimen_Fiscal, CURP FROM tblempresa").Rows.Cast<System.Data.DataRow>().Single();
                // ItemArray is compared with typed values: Riesgo_Trabajo comes back as decimal
                // 2.75m and Id_Regimen_Fiscal as int 612.
                Assert.Equal(new object[] { "Ferretería O'Hara", "B98-76543-21-0", 2.75m, 612, "OAHM900202MDFRRR02" }, fila.ItemArray);

                // A new instance of the form must reload the saved values from the table.
                forma = Pantalla.Abre(new DatosEmpresa());
                Assert.Equal("Ferretería O'Hara", Pantalla.Control<TextBox>(forma, "txtNomEmp").Text);
                Assert.Equal("B98-76543-21-0", Pantalla.Control<TextBox>(forma, "txtRegistro").Text);
                Assert.Equal("2.7500", Pantalla.Control<TextBox>(forma, "txtRiesgo").Text);
                Assert.Equal("OAHM900202MDFRRR02", Pantalla.Control<TextBox>(forma, "txtCURP").Text);
                Assert.Equal(612, Pantalla.Control<ComboBox>(forma, "cmbRegimenFiscal").SelectedValue);
                forma.Close();
            }
        }

        /// <summary>
        /// Local mode with no tblempresa row: saving inserts the first one with the regime shown.
        /// </summary>
        [Fact]
        public void EnModoLocalSinEmpresaSeGuardaLaPrimera()
        {
            Bd.Nueva();
            // Removing the company row makes the form open empty and report "No hay datos a
            // desplegar".
            Bd.Ejecuta("DELETE FROM tblempresa");
            using (var dialogos = new Dialogos())
            {
                var forma = Pantalla.Abre(new DatosEmpresa());
                Assert.Equal("No hay datos a desplegar", Assert.Single(dialogos.Mensajes));
                Pantalla.Control<TextBox>(forma, "txtNomEmp").Text = "Nueva";
                Pantalla.Control<TextBox>(forma, "txtRegistro").Text = "C11";
                Pantalla.Clic(forma, "btnGuardar");
                forma.Close();
                // The save message is at index 1 because the empty-load message came first.
                Assert.Equal("Datos de la empresa guardados.", dialogos.Mensajes[1]);
            }
            var fila = Bd.Consulta("SELECT Nombre_Empresa, Registro_Patronal, Riesgo_Trabajo, Id_Regimen_Fiscal, Licencia FROM tblempresa").Rows.Cast<System.Data.DataRow>().Single();
            // Fields the user did not fill get defaults: risk 0, regime 601 as shown in the combo,
            // and an empty Licencia.
            Assert.Equal(new object[] { "Nueva", "C11", 0m, 601, "" }, fila.ItemArray);
        }

        [Fact]
        public void UnCampoObligatorioVacioNoCambiaNada()
        {
            Bd.Nueva();
            using (var dialogos = new Dialogos())
            {
                var forma = Pantalla.Abre(new DatosEmpresa());
                // Each pass fills all three required boxes and then blanks exactly one, so every
                // field's check is tried on its own.
                foreach (var vacio in new[] { "txtNomEmp", "txtRegistro", "txtRiesgo" })
                {
                    Pantalla.Control<TextBox>(forma, "txtNomEmp").Text = "Nueva";
                    Pantalla.Control<TextBox>(forma, "txtRegistro").Text = "C11";
                    Pantalla.Control<TextBox>(forma, "txtRiesgo").Text = "1.5";
                    Pantalla.Control<TextBox>(forma, vacio).Text = "";
                    Pantalla.Clic(forma, "btnGuardar");
                }
                forma.Close();
                // Three refusals are expected, one for each blank field.
                Assert.Equal(new[] { "Falta Información", "Falta Información", "Falta Información" }, dialogos.Mensajes);
            }
            var fila = Bd.Consulta("SELECT Nombre_Empresa, Registro_Patronal, Riesgo_Trabajo FROM tblempresa").Rows[0];
            // The row keeps its empty name, empty registry and zero risk, so none of the three
            // attempts wrote anything.
            Assert.Equal(new object[] { "", "", 0m }, fila.ItemArray);
        }

        /// <summary>
        /// Global mode: the regime comes from psglobal and its description from the web service;
        /// saving writes that regime.
        /// </summary>
        [Fact]
        public void EnModoGlobalElRegimenVieneDelServicioYSeGuarda()
        {
            Bd.Nueva("psglobal");
            using (var dialogos = new Dialogos())
            {
                var forma = Pantalla.Abre(new DatosEmpresa());
                // In global mode the combo is hidden, and the regime description appears as text
                // in txtRegimenFiscal.
                Assert.False(Pantalla.Control<ComboBox>(forma, "cmbRegimenFiscal").Visible);
                Assert.Equal("General de Ley Personas Morales", Pantalla.Control<TextBox>(forma, "txtRegimenFiscal").Text);

                Pantalla.Control<TextBox>(forma, "txtNomEmp").Text = "Nueva";
                Pantalla.Control<TextBox>(forma, "txtRegistro").Text = "C11";
                Pantalla.Control<TextBox>(forma, "txtRiesgo").Text = "1.5";
                Pantalla.Clic(forma, "btnGuardar");
                forma.Close();
                Assert.Equal("Datos de la empresa guardados.", Assert.Single(dialogos.Mensajes));
            }
            var fila = Bd.Consulta("SELECT Nombre_Empresa, Registro_Patronal, Riesgo_Trabajo, Id_Regimen_Fiscal, CURP, Licencia FROM tblempresa").Rows.Cast<System.Data.DataRow>().Single();
            // The stored regime is 601, while CURP and Licencia stay empty.
            Assert.Equal(new object[] { "Nueva", "C11", 1.5m, 601, "", "" }, fila.ItemArray);
        }

        /// <summary>
        /// The web-service calls against the stand-in's catalog, the history DSN,
        /// encryption, the numeric key filter, the internet check and the OEM serial.
        /// </summary>
        [Fact]
        public void LasLlamadasRestantesFuncionan()
        {
            Bd.Nueva();
            var bd = new clsFuncionesBD();
            // stringSQL returns the single value of a one-cell query.
            Assert.Equal("Coordinados", bd.stringSQL("SELECT DES_REGFISCAL FROM c_RegimenFiscal WHERE COD_REGFISCAL=624;"));
            var tabla = bd.datatableBDSQlServer("SELECT COD_REGFISCAL, DES_REGFISCAL FROM c_RegimenFiscal ORDER BY COD_REGFISCAL;");
            Assert.Equal(19, tabla.Rows.Count);
            // Ordered by code, the fourth row (index 3) is expected to be "Arrendamiento".
            Assert.Equal("Arrendamiento", tabla.Rows[3]["DES_REGFISCAL"]);
            // An UPDATE that sets a column to itself still reports success.
            Assert.True(bd.ejecutaSQL("UPDATE c_RegimenFiscal SET DES_REGFISCAL=DES_REGFISCAL WHERE COD_REGFISCAL=601;"));
            Assert.True(bd.FunicionEjecucionHist("SELECT 1;"));

            // Round trip with a non-ASCII character: the ciphertext differs from the input and
            // decrypts back to it exactly.
            var cifrado = bd.Encrypt("Licencia ñ 123");
            Assert.NotEqual("Licencia ñ 123", cifrado);
            Assert.Equal("Licencia ñ 123", bd.Decrypt(cifrado));
            // Decrypt is expected to return an empty string, rather than throwing, both for text
            // that is not Base64 and for a short Base64 input.
            Assert.Equal("", bd.Decrypt("no es base64!"));
            Assert.Equal("", bd.Decrypt("AAAA"));

            var controles = new clsControles();
            // SoloNumerosYSignos lets a digit and the point through (Handled stays false) but
            // blocks a letter, a comma and a minus sign (Handled becomes true).
            foreach (var tecla in "7.")
            {
                var e = new KeyPressEventArgs(tecla);
                controles.SoloNumerosYSignos(e);
                Assert.False(e.Handled, "tecla " + tecla);
            }
            foreach (var tecla in "a,-")
            {
                var e = new KeyPressEventArgs(tecla);
                controles.SoloNumerosYSignos(e);
                Assert.True(e.Handled, "tecla " + tecla);
            }

            using (var dialogos = new Dialogos())
            {
                // AccesoInternet is expected to return false here and to show exactly one warning.
                Assert.False(new clsFunciones().AccesoInternet());
                Assert.Equal("Verifique su conexion a initernet.", Assert.Single(dialogos.Mensajes));
            }

            var licencia = new PS_Licencia.Licencia();
            // SerieOEM turns a 25-character string into an 8-digit serial; these two fixed inputs
            // pin its output.
            Assert.Equal("79697758", licencia.SerieOEM("2000500000000000000000008"));
            Assert.Equal("79697734", licencia.SerieOEM("1000000003000000000400000"));
        }
    }
}
