/*
 * Moves data between Windows Forms controls and the program's data sources, and filters keystrokes
 * typed into text boxes. Combo boxes are filled from the DSN list returned by `funciones` or bound
 * to a DataTable. The settings controls are loaded from the table that `xml` reads, plus one
 * database query. A DataGridView is filled either as a fixed seven-row weekly schedule or as a
 * growing list of positions. The methods share only the two helper instances and need no call
 * order, but the schedule mode expects its grid rows to exist already.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;

namespace BralaNex.BusinessLogic
{
    class clsControles
    {
        /// <summary>
        /// Each clsControles builds its own helpers: `funciones` is used only for the DSN list, and
        /// `xml` only when loading settings.
        /// </summary>
        clsFunciones funciones = new clsFunciones();
        clsXml xml = new clsXml();
        /// <summary>
        /// Only the keys of the sorted list are added, in key order; its values are ignored. Items
        /// are appended, so calling this twice on the same combo lists every DSN twice.
        /// </summary>
        public void ComboBoxLlenaDsn(ComboBox Combo)
        {
            SortedList LosDNSs = funciones.ObtieneDSNs();

            for (int i = 0; i < LosDNSs.Count; i++)
            {
                Combo.Items.Add(LosDNSs.GetKey(i));
            }
        }

        /// <summary>
        /// For a KeyPress handler: letters, punctuation, whitespace and symbols set Handled to
        /// true, so the control drops them, while digits leave it false. Characters in none of
        /// these groups keep whatever Handled already held; backspace is one of them, so it still
        /// edits the text. Enter is whitespace and is dropped.
        /// </summary>
        public void SoloNumeros(KeyPressEventArgs e)
        {
            if (Char.IsNumber(e.KeyChar))
            {
                e.Handled = false;
            }
            if (Char.IsLetter(e.KeyChar))
            {
                e.Handled = true;
            }
            if (Char.IsPunctuation(e.KeyChar))
            {
                e.Handled = true;
            }
            if (Char.IsWhiteSpace(e.KeyChar))
            {
                e.Handled = true;
            }
            if (Char.IsSymbol(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Works like SoloNumeros, except that '.' is spared from the punctuation check. '-' counts
        /// as punctuation and '+' as a symbol, so '.' is the only non-digit that gets through.
        /// </summary>
        public void SoloNumerosYSignos(KeyPressEventArgs e)
        {
            if (Char.IsNumber(e.KeyChar))
            {
                e.Handled = false;
            }
            if (e.KeyChar != '.')
            {
                if (Char.IsPunctuation(e.KeyChar))
                {
                    e.Handled = true;
                }
            }
            if (Char.IsLetter(e.KeyChar))
            {
                e.Handled = true;
            }
            if (Char.IsWhiteSpace(e.KeyChar))
            {
                e.Handled = true;
            }
            if (Char.IsSymbol(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Fills the controls from row 0 of the XML table, one column per control, in the order
        /// written. If any step throws, for example on an empty table or a missing column, the
        /// message box shows the error. Controls set before the failing step keep their new text,
        /// and the rest stay as they were.
        /// </summary>
        public void CargaDatosXmlAControles(ComboBox cmbConexionBD, ComboBox cmbConexionGlobal, ComboBox cmbHistoricoBD, TextBox txtToleranciaRetardo, TextBox txtToleranciaTiempoExtra, TextBox txtTiempoLibreCumpleaños, TextBox txtContraseñaAdministrador, TextBox txtLogo, TextBox txtSucursal, TextBox txtContraseñaRecibos, TextBox txtRuta)
        {
            DataBase.clsFuncionesBD funcionesBD = new DataBase.clsFuncionesBD();

            // LeeXml runs outside the try, so an exception from it goes to the caller and no
            // message box appears.
            DataTable dtDatos = xml.LeeXml();
            try
            {
                cmbConexionBD.Text = dtDatos.Rows[0]["CONEXION"].ToString();
                cmbConexionGlobal.Text = dtDatos.Rows[0]["CONEXION_GLOBAL"].ToString();
                txtToleranciaRetardo.Text = dtDatos.Rows[0]["TOL_RETARDO"].ToString();
                txtToleranciaTiempoExtra.Text = dtDatos.Rows[0]["TOL_EXTRA"].ToString();
                txtTiempoLibreCumpleaños.Text = dtDatos.Rows[0]["TOL_CUMPLE"].ToString();
                txtContraseñaAdministrador.Text = dtDatos.Rows[0]["CONTRASEÑA"].ToString();
                txtLogo.Text = dtDatos.Rows[0]["LOGO"].ToString();
                txtSucursal.Text = dtDatos.Rows[0]["SUCURSAL"].ToString();
                cmbHistoricoBD.Text = dtDatos.Rows[0]["HISTORIA"].ToString();
                txtContraseñaRecibos.Text = dtDatos.Rows[0]["CONTRASEÑA_RECIBOS"].ToString();
                string Ruta = "";
                
                // Any failure of the query counts as "no path configured", so the fallback below
                // is used instead.
                try
                {
                    Ruta = funcionesBD.DevuelveUnSoloRegistro("SELECT RUTA_RECIBOS FROM tblempresa;");
                }
                catch
                {
                    Ruta = "";
                }
                if (Ruta.Length > 0)
                {
                    txtRuta.Text = Ruta;
                }
                else
                {
                    txtRuta.Text = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase).Substring(6);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// With Dias true, the grid must already hold at least seven rows. Each table row's DIA
        /// from 1 to 7 writes to grid row DIA-1, and any other DIA value is skipped. A repeated DIA
        /// overwrites the earlier one. Each time keeps its first five characters, so "08:30:00"
        /// becomes "08:30", and a shorter string throws. With Dias false, one grid row is added per
        /// table row. Writing at index i hits the new row only when the grid started empty.
        /// </summary>
        public void LlenaGridPuestos(DataGridView Datos, DataTable TablaDeDatos, bool Dias)
        {
            if(Dias)
            {
                for (int i = 0; i < TablaDeDatos.Rows.Count; i++)
                {                   
                    // A null DIA turns into "", and Convert.ToInt32 throws on that.
                    switch (Convert.ToInt32(TablaDeDatos.Rows[i]["DIA"].ToString()))
                    {
                        case 1:
                            Datos.Rows[0].Cells["C2"].Value = TablaDeDatos.Rows[i]["HORA_ENTRADA1"].ToString().Substring(0, 5);
                            Datos.Rows[0].Cells["C3"].Value = TablaDeDatos.Rows[i]["HORA_SALIDA1"].ToString().Substring(0, 5);
                            Datos.Rows[0].Cells["C4"].Value = TablaDeDatos.Rows[i]["HORA_ENTRADA2"].ToString().Substring(0, 5);
                            Datos.Rows[0].Cells["C5"].Value = TablaDeDatos.Rows[i]["HORA_SALIDA2"].ToString().Substring(0, 5);
                            break;
                        case 2:
                            Datos.Rows[1].Cells["C2"].Value = TablaDeDatos.Rows[i]["HORA_ENTRADA1"].ToString().Substring(0, 5);
                            Datos.Rows[1].Cells["C3"].Value = TablaDeDatos.Rows[i]["HORA_SALIDA1"].ToString().Substring(0, 5);
                            Datos.Rows[1].Cells["C4"].Value = TablaDeDatos.Rows[i]["HORA_ENTRADA2"].ToString().Substring(0, 5);
                            Datos.Rows[1].Cells["C5"].Value = TablaDeDatos.Rows[i]["HORA_SALIDA2"].ToString().Substring(0, 5);
                            break;
                        case 3:
                            Datos.Rows[2].Cells["C2"].Value = TablaDeDatos.Rows[i]["HORA_ENTRADA1"].ToString().Substring(0, 5);
                            Datos.Rows[2].Cells["C3"].Value = TablaDeDatos.Rows[i]["HORA_SALIDA1"].ToString().Substring(0, 5);
                            Datos.Rows[2].Cells["C4"].Value = TablaDeDatos.Rows[i]["HORA_ENTRADA2"].ToString().Substring(0, 5);
                            Datos.Rows[2].Cells["C5"].Value = TablaDeDatos.Rows[i]["HORA_SALIDA2"].ToString().Substring(0, 5);
                            break;
                        case 4:
                            Datos.Rows[3].Cells["C2"].Value = TablaDeDatos.Rows[i]["HORA_ENTRADA1"].ToString().Substring(0, 5);
                            Datos.Rows[3].Cells["C3"].Value = TablaDeDatos.Rows[i]["HORA_SALIDA1"].ToString().Substring(0, 5);
                            Datos.Rows[3].Cells["C4"].Value = TablaDeDatos.Rows[i]["HORA_ENTRADA2"].ToString().Substring(0, 5);
                            Datos.Rows[3].Cells["C5"].Value = TablaDeDatos.Rows[i]["HORA_SALIDA2"].ToString().Substring(0, 5);
                            break;
                        case 5:
                            Datos.Rows[4].Cells["C2"].Value = TablaDeDatos.Rows[i]["HORA_ENTRADA1"].ToString().Substring(0, 5);
                            Datos.Rows[4].Cells["C3"].Value = TablaDeDatos.Rows[i]["HORA_SALIDA1"].ToString().Substring(0, 5);
                            Datos.Rows[4].Cells["C4"].Value = TablaDeDatos.Rows[i]["HORA_ENTRADA2"].ToString().Substring(0, 5);
                            Datos.Rows[4].Cells["C5"].Value = TablaDeDatos.Rows[i]["HORA_SALIDA2"].ToString().Substring(0, 5);
                            break;
                        case 6:
                            Datos.Rows[5].Cells["C2"].Value = TablaDeDatos.Rows[i]["HORA_ENTRADA1"].ToString().Substring(0, 5);
                            Datos.Rows[5].Cells["C3"].Value = TablaDeDatos.Rows[i]["HORA_SALIDA1"].ToString().Substring(0, 5);
                            Datos.Rows[5].Cells["C4"].Value = TablaDeDatos.Rows[i]["HORA_ENTRADA2"].ToString().Substring(0, 5);
                            Datos.Rows[5].Cells["C5"].Value = TablaDeDatos.Rows[i]["HORA_SALIDA2"].ToString().Substring(0, 5);
                            break;
                        case 7:
                            Datos.Rows[6].Cells["C2"].Value = TablaDeDatos.Rows[i]["HORA_ENTRADA1"].ToString().Substring(0, 5);
                            Datos.Rows[6].Cells["C3"].Value = TablaDeDatos.Rows[i]["HORA_SALIDA1"].ToString().Substring(0, 5);
                            Datos.Rows[6].Cells["C4"].Value = TablaDeDatos.Rows[i]["HORA_ENTRADA2"].ToString().Substring(0, 5);
                            Datos.Rows[6].Cells["C5"].Value = TablaDeDatos.Rows[i]["HORA_SALIDA2"].ToString().Substring(0, 5);
                            break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < TablaDeDatos.Rows.Count; i++)
                {
                    Datos.Rows.Add();
                    Datos.Rows[i].Cells["C1"].Value = TablaDeDatos.Rows[i]["ID_PUESTO"].ToString();
                    Datos.Rows[i].Cells["C2"].Value = TablaDeDatos.Rows[i]["NOMBRE_PUESTO"].ToString();
                    // This static field is overwritten on every pass, so it ends up holding the
                    // last row's key. On an empty table it is left untouched.
                    BralaNex.UserInterface.frmPuestos.iIdRiesgo = TablaDeDatos.Rows[i]["CLAVE_RIESGO"].ToString();                                   
                }
            }
        }

        public void LlenaCombo(ComboBox Datos, DataTable TablaDeDatos, string Filtro,string id)
        {
            // Bound to the table: each item shows the Filtro column of its row, and SelectedValue
            // gives that row's id column. As before, nothing is picked at first.
            Datos.DisplayMember = Filtro;
            Datos.ValueMember = id;
            Datos.DataSource = TablaDeDatos;
            // This must come after DataSource is set, because binding a non-empty table selects
            // its first item. Setting DisplayMember and ValueMember before binding lets the
            // binding pick up both members at once.
            Datos.SelectedIndex = -1;
        }


    }
}
