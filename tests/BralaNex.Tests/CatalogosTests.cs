/*
 * Drives the incidence-type and department catalog screens through the main menu the way a user
 * would, then checks both the grids and the stored rows. Each test registers a handler with
 * dialogos.Al for the form that a menu button opens, and the whole edit session runs inside that
 * handler when the button is clicked. The handler closes its form, and the menu is closed after
 * that. The final assertions expect dialogos.Mensajes to list, in order, which saves succeeded and
 * which were refused. Table contents are compared after the using block, once every dialog has
 * finished.
 */
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BralaNex.UserInterface;
using Xunit;

namespace BralaNex.Tests
{
    public class CatalogosTests
    {
        /// <summary>A click on a grid row, as the mouse gives it.</summary>
        private static void EligeFila(DataGridView grid, int fila)
        {
            // Invokes the grid's protected OnCellClick through reflection so that the form's
            // cell-click handling runs without a real mouse. Column index 1 is passed, and fila is
            // the zero-based row index.
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(1, fila) });
        }

        private static string Contenido(string sql)
        {
            // Flattens a query result into one comparable string: values within a row are joined
            // with ',' and rows with '|'. For example, rows (1,A) and (2,B) give "1,A|2,B", so two
            // snapshots of a table can be compared with one Assert.Equal.
            return string.Join("|", Bd.Consulta(sql).Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)));
        }

        [Fact]
        public void LosTiposDeIncidenciaSeAgreganYActualizanDesdeSuPantalla()
        {
            Bd.Nueva();
            // ORDER BY ID_INCIDENCIA keeps the snapshot order stable, which the comparison at the
            // end depends on.
            const string tabla = "SELECT ID_INCIDENCIA, NOMBRE_INCIDENCIA, TipoIncidencia, INTEGRA_SALARIO_BASE, TIPO FROM tblrhtipoincidencias ORDER BY ID_INCIDENCIA";
            // Filled only after the valid edits, so the final comparison proves that the two
            // refused saves changed nothing.
            string antes = null;
            using (var dialogos = new Dialogos())
            {
                var menu = Pantalla.Abre(new frmMenu());
                dialogos.Al<frmTipoIncidencias>(f =>
                {
                    var grid = Pantalla.Control<DataGridView>(f, "dgvTipos");
                    // A new database is expected to start with three incidence types, so the added
                    // one becomes the fourth row, at index 3.
                    Assert.Equal(3, grid.Rows.Count);
                    Pantalla.Control<TextBox>(f, "txtNombre").Text = "Permiso";
                    Pantalla.Control<TextBox>(f, "txtTipoIncidencia").Text = "P";
                    Pantalla.Control<CheckBox>(f, "chkIntegraSalario").Checked = true;
                    Pantalla.Control<TextBox>(f, "txtTipo").Text = "2";
                    Pantalla.Clic(f, "btnGuardar");
                    Assert.Equal(4, grid.Rows.Count);

                    // Selecting the new row loads it back into the edit fields, which makes the
                    // next save an update of ID 4.
                    EligeFila(grid, 3);
                    Assert.Equal("Permiso", Pantalla.Control<TextBox>(f, "txtNombre").Text);
                    Assert.True(Pantalla.Control<CheckBox>(f, "chkIntegraSalario").Checked);
                    Pantalla.Control<TextBox>(f, "txtNombre").Text = "Permiso con goce";
                    Pantalla.Control<CheckBox>(f, "chkIntegraSalario").Checked = false;
                    Pantalla.Clic(f, "btnGuardar");
                    Assert.Equal("Permiso con goce", grid.Rows[3].Cells["NOMBRE_INCIDENCIA"].Value);

                    antes = Contenido(tabla);
                    EligeFila(grid, 0);
                    // "uno" is not numeric, so this save on row 0 is expected to be refused and to
                    // leave the table as snapshotted.
                    Pantalla.Control<TextBox>(f, "txtTipo").Text = "uno";
                    Pantalla.Clic(f, "btnGuardar");
                    // btnNuevo clears the fields, so the next save would be an insert; "1,5" is
                    // also expected to be refused as not numeric.
                    Pantalla.Clic(f, "btnNuevo");
                    Assert.Equal("", Pantalla.Control<TextBox>(f, "txtNombre").Text);
                    Pantalla.Control<TextBox>(f, "txtNombre").Text = "Otra";
                    Pantalla.Control<TextBox>(f, "txtTipo").Text = "1,5";
                    Pantalla.Clic(f, "btnGuardar");
                    f.Close();
                });
                // The handler registered above runs when this click opens frmTipoIncidencias, so
                // all of its assertions execute inside this call.
                Pantalla.Clic(menu, "btnTipoIncidencias");
                menu.Close();
                Assert.Equal(new[] { "Los datos fueron guardados.", "Los datos fueron actualizados.",
                    "El valor no es numérico.", "El valor no es numérico." }, dialogos.Mensajes);
            }
            Assert.Equal(antes, Contenido(tabla));
            var fila = Bd.Consulta("SELECT NOMBRE_INCIDENCIA, TipoIncidencia, INTEGRA_SALARIO_BASE, TIPO FROM tblrhtipoincidencias WHERE ID_INCIDENCIA=4").Rows[0];
            // Values are compared as strings so that the check does not depend on column types.
            // INTEGRA_SALARIO_BASE reads back as "0" because the box was unchecked before the
            // update.
            Assert.Equal(new object[] { "Permiso con goce", "P", "0", "2" }, fila.ItemArray.Select(v => (object)v.ToString()).ToArray());
        }

        [Fact]
        public void LosDepartamentosSeAgreganConSuIdYSeRenombranDesdeSuPantalla()
        {
            Bd.Nueva();
            const string tabla = "SELECT Id, NOMBRE FROM tblrhdepartamentos ORDER BY Id";
            using (var dialogos = new Dialogos())
            {
                var menu = Pantalla.Abre(new frmMenu());
                dialogos.Al<frmDepartamentos>(f =>
                {
                    var grid = Pantalla.Control<DataGridView>(f, "dgvDepartamentos");
                    // Unlike the incidence types, the department Id is typed in by the user.
                    Pantalla.Control<TextBox>(f, "txtId").Text = "7";
                    Pantalla.Control<TextBox>(f, "txtNombre").Text = "Ventas";
                    Pantalla.Clic(f, "btnGuardar");
                    Assert.Equal(1, grid.Rows.Count);

                    EligeFila(grid, 0);
                    // Selecting row 0 must show Id 7 again, which proves that the entered Id was
                    // stored as given.
                    Assert.Equal("7", Pantalla.Control<TextBox>(f, "txtId").Text);
                    Pantalla.Control<TextBox>(f, "txtNombre").Text = "Ventas y Mercadotecnia";
                    Pantalla.Clic(f, "btnGuardar");
                    Assert.Equal("Ventas y Mercadotecnia", grid.Rows[0].Cells["NOMBRE"].Value);

                    Pantalla.Clic(f, "btnNuevo");
                    // A non-numeric Id is refused, so the table ends with only the renamed
                    // department 7.
                    Pantalla.Control<TextBox>(f, "txtId").Text = "siete";
                    Pantalla.Control<TextBox>(f, "txtNombre").Text = "Compras";
                    Pantalla.Clic(f, "btnGuardar");
                    f.Close();
                });
                Pantalla.Clic(menu, "btnDepartamentos");
                menu.Close();
                Assert.Equal(new[] { "Los datos fueron guardados.", "Los datos fueron actualizados.", "El valor no es numérico." },
                    dialogos.Mensajes);
            }
            Assert.Equal("7,Ventas y Mercadotecnia", Contenido(tabla));
        }
    }
}
