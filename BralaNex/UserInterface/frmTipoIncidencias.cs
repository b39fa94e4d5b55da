/*
 * Shows the incident types in a grid, loaded when the form loads and again after each successful
 * save. Clicking a row copies its columns into the edit fields, stores its id in sId and sets
 * bActualiza. Nuevo clears the fields and both of those values. Guardar passes the fields and the
 * flag to clsFunciones.bGuardaTipoIncidencia. If that returns true, the grid reloads and the
 * fields are cleared; otherwise everything stays as typed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BralaNex.BusinessLogic;
using BralaNex.DataBase;

namespace BralaNex.UserInterface
{
    /// <summary>
    /// Catalog of incident types (tblrhtipoincidencias). A row picked in the grid is loaded for
    /// update; Nuevo clears the fields for a new type.
    /// </summary>
    public class frmTipoIncidencias : Form
    {
        private DataGridView dgvTipos;
        private Label lblNombre;
        private Label lblTipoIncidencia;
        private Label lblTipo;
        private TextBox txtNombre;
        private TextBox txtTipoIncidencia;
        private TextBox txtTipo;
        private CheckBox chkIntegraSalario;
        private Button btnNuevo;
        private Button btnGuardar;
        private Button btnSalir;
        private ToolTip toolTip1;
        private clsFuncionesBD dbFunciones = new clsFuncionesBD();
        private clsFunciones funciones = new clsFunciones();
        /// <summary>
        /// Passed as the first argument of bGuardaTipoIncidencia. It is true only after a row click
        /// and false after Nuevo or a successful save.
        /// </summary>
        private bool bActualiza;
        /// <summary>
        /// Empty while entering a new type. After a row click it holds that row's ID_INCIDENCIA as
        /// text.
        /// </summary>
        private string sId = string.Empty;
        private IContainer components = null;

        public frmTipoIncidencias()
        {
            InitializeComponent();
        }

        private void frmTipoIncidencias_Load(object sender, EventArgs e)
        {
            CargaTipos();
        }

        private void CargaTipos()
        {
            try
            {
                dgvTipos.DataSource = dbFunciones.ObtieneDatosParaDataTable(
                    "SELECT ID_INCIDENCIA, NOMBRE_INCIDENCIA, TipoIncidencia, INTEGRA_SALARIO_BASE, TIPO FROM tblrhtipoincidencias ORDER BY ID_INCIDENCIA");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvTipos_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click on the column header row gives RowIndex -1, which has no data row.
            if (e.RowIndex < 0)
            {
                return;
            }
            var fila = dgvTipos.Rows[e.RowIndex];
            // The cell names must match the column names of the SELECT in CargaTipos.
            sId = fila.Cells["ID_INCIDENCIA"].Value.ToString();
            txtNombre.Text = fila.Cells["NOMBRE_INCIDENCIA"].Value.ToString();
            txtTipoIncidencia.Text = fila.Cells["TipoIncidencia"].Value.ToString();
            chkIntegraSalario.Checked = Convert.ToBoolean(fila.Cells["INTEGRA_SALARIO_BASE"].Value);
            txtTipo.Text = fila.Cells["TIPO"].Value.ToString();
            bActualiza = true;
        }

        private void btnNuevo_Click(object sender, EventArgs e)
        {
            sId = string.Empty;
            txtNombre.Text = string.Empty;
            txtTipoIncidencia.Text = string.Empty;
            chkIntegraSalario.Checked = false;
            txtTipo.Text = string.Empty;
            bActualiza = false;
        }

        private void btnGuardar_Click(object sender, EventArgs e)
        {
            if (funciones.bGuardaTipoIncidencia(bActualiza, txtNombre.Text, txtTipoIncidencia.Text, sId,
                chkIntegraSalario.Checked.ToString(), txtTipo.Text))
            {
                CargaTipos();
                // Reuses the Nuevo handler to clear the fields and return to new-entry mode.
                btnNuevo_Click(sender, e);
            }
        }

        private void btnSalir_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The type letter box takes one character, upper-cased as it is typed. The label lists
        /// P/D/O/I, but the control does not limit input to those letters.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolTip1 = new ToolTip(components);
            SuspendLayout();
            // 
            // dgvTipos
            // 
            dgvTipos = new DataGridView();
            dgvTipos.AllowUserToAddRows = false;
            dgvTipos.AllowUserToDeleteRows = false;
            dgvTipos.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvTipos.Location = new Point(23, 20);
            dgvTipos.Name = "dgvTipos";
            dgvTipos.ReadOnly = true;
            dgvTipos.RowHeadersVisible = false;
            dgvTipos.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvTipos.Size = new Size(574, 180);
            dgvTipos.TabIndex = 0;
            dgvTipos.CellClick += new DataGridViewCellEventHandler(dgvTipos_CellClick);
            // 
            // campos
            // 
            lblNombre = Estilo.Etiqueta("", "Nombre:", 19, 220);
            lblTipoIncidencia = Estilo.Etiqueta("", "Tipo de incidencia (P/D/O/I):", 19, 255);
            lblTipo = Estilo.Etiqueta("", "Número de tipo:", 19, 290);
            txtNombre = new TextBox();
            txtNombre.Location = new Point(300, 220);
            txtNombre.MaxLength = 20;
            txtNombre.Name = "txtNombre";
            txtNombre.Size = new Size(297, 20);
            txtNombre.TabIndex = 1;
            txtTipoIncidencia = new TextBox();
            txtTipoIncidencia.CharacterCasing = CharacterCasing.Upper;
            txtTipoIncidencia.Location = new Point(300, 255);
            txtTipoIncidencia.MaxLength = 1;
            txtTipoIncidencia.Name = "txtTipoIncidencia";
            txtTipoIncidencia.Size = new Size(40, 20);
            txtTipoIncidencia.TabIndex = 2;
            txtTipo = new TextBox();
            txtTipo.Location = new Point(300, 290);
            txtTipo.Name = "txtTipo";
            txtTipo.Size = new Size(80, 20);
            txtTipo.TabIndex = 3;
            chkIntegraSalario = Estilo.Casilla("chkIntegraSalario", "Integra salario base", 23, 325);
            chkIntegraSalario.TabIndex = 4;
            chkIntegraSalario.UseVisualStyleBackColor = false;
            // 
            // botones
            // 
            btnNuevo = Estilo.Boton("btnNuevo", "Nuevo", 365, 380, 112, btnNuevo_Click);
            btnNuevo.TabIndex = 5;
            btnGuardar = Estilo.Boton("btnGuardar", "Guardar", 485, 380, 112, btnGuardar_Click);
            btnGuardar.TabIndex = 6;
            btnSalir = Estilo.Salir(toolTip1, 26, 383, btnSalir_Click);
            btnSalir.TabIndex = 7;
            // 
            // frmTipoIncidencias
            // 
            Estilo.Ventana(this);
            ClientSize = new Size(620, 450);
            Controls.Add(dgvTipos);
            Controls.Add(txtNombre);
            Controls.Add(txtTipoIncidencia);
            Controls.Add(txtTipo);
            Controls.Add(chkIntegraSalario);
            Controls.Add(lblNombre);
            Controls.Add(lblTipoIncidencia);
            Controls.Add(lblTipo);
            Controls.Add(btnNuevo);
            Controls.Add(btnGuardar);
            Controls.Add(btnSalir);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmTipoIncidencias";
            Text = "Tipos de Incidencia";
            Load += new EventHandler(frmTipoIncidencias_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
