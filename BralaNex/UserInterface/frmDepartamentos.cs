/*
 * Shows a grid of departments and one edit pair, Id and Nombre. bActualiza tells
 * clsFunciones.bGuardaDepartamentos whether to update or insert. A grid click copies the row into
 * the boxes and switches to update; Nuevo empties the boxes and switches back to insert. After a
 * save that returns true, the grid is reloaded from the table and the boxes are reset through
 * Nuevo's handler.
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
    /// Catalog of departments (tblrhdepartamentos). The id is typed by the user for a new one; a
    /// row picked in the grid is loaded for update, with its id locked since the update keeps it.
    /// </summary>
    public class frmDepartamentos : Form
    {
        private DataGridView dgvDepartamentos;
        private Label lblId;
        private Label lblNombre;
        private TextBox txtId;
        private TextBox txtNombre;
        private Button btnNuevo;
        private Button btnGuardar;
        private Button btnSalir;
        private ToolTip toolTip1;
        private clsFuncionesBD dbFunciones = new clsFuncionesBD();
        private clsFunciones funciones = new clsFunciones();
        private bool bActualiza;
        private IContainer components = null;

        public frmDepartamentos()
        {
            InitializeComponent();
        }

        private void frmDepartamentos_Load(object sender, EventArgs e)
        {
            CargaDepartamentos();
        }

        private void CargaDepartamentos()
        {
            try
            {
                // The query's column names Id and NOMBRE become the grid's column names, and the
                // cell-click handler looks cells up by those names.
                dgvDepartamentos.DataSource = dbFunciones.ObtieneDatosParaDataTable("SELECT Id, NOMBRE FROM tblrhdepartamentos ORDER BY Id");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvDepartamentos_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A header click has RowIndex -1 and no row to load.
            if (e.RowIndex < 0)
            {
                return;
            }
            var fila = dgvDepartamentos.Rows[e.RowIndex];
            txtId.Text = fila.Cells["Id"].Value.ToString();
            txtNombre.Text = fila.Cells["NOMBRE"].Value.ToString();
            txtId.ReadOnly = true;
            bActualiza = true;
        }

        private void btnNuevo_Click(object sender, EventArgs e)
        {
            txtId.Text = string.Empty;
            txtNombre.Text = string.Empty;
            txtId.ReadOnly = false;
            bActualiza = false;
        }

        private void btnGuardar_Click(object sender, EventArgs e)
        {
            if (funciones.bGuardaDepartamentos(bActualiza, txtId.Text, txtNombre.Text))
            {
                CargaDepartamentos();
                // Reusing Nuevo's handler empties the boxes, unlocks the id and returns to insert
                // mode for the next entry.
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

        private void InitializeComponent()
        {
            components = new Container();
            toolTip1 = new ToolTip(components);
            SuspendLayout();
            // 
            // dgvDepartamentos
            // 
            dgvDepartamentos = new DataGridView();
            dgvDepartamentos.AllowUserToAddRows = false;
            dgvDepartamentos.AllowUserToDeleteRows = false;
            dgvDepartamentos.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvDepartamentos.Location = new Point(23, 20);
            dgvDepartamentos.Name = "dgvDepartamentos";
            dgvDepartamentos.ReadOnly = true;
            dgvDepartamentos.RowHeadersVisible = false;
            dgvDepartamentos.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvDepartamentos.Size = new Size(454, 180);
            dgvDepartamentos.TabIndex = 0;
            dgvDepartamentos.CellClick += new DataGridViewCellEventHandler(dgvDepartamentos_CellClick);
            // 
            // campos
            // 
            lblId = Estilo.Etiqueta("", "Id:", 19, 220);
            lblNombre = Estilo.Etiqueta("", "Nombre:", 19, 255);
            txtId = new TextBox();
            txtId.Location = new Point(120, 220);
            txtId.Name = "txtId";
            txtId.Size = new Size(80, 20);
            txtId.TabIndex = 1;
            txtNombre = new TextBox();
            txtNombre.Location = new Point(120, 255);
            txtNombre.MaxLength = 40;
            txtNombre.Name = "txtNombre";
            txtNombre.Size = new Size(357, 20);
            txtNombre.TabIndex = 2;
            // 
            // botones
            // 
            btnNuevo = Estilo.Boton("btnNuevo", "Nuevo", 245, 320, 112, btnNuevo_Click);
            btnNuevo.TabIndex = 3;
            btnGuardar = Estilo.Boton("btnGuardar", "Guardar", 365, 320, 112, btnGuardar_Click);
            btnGuardar.TabIndex = 4;
            btnSalir = Estilo.Salir(toolTip1, 26, 323, btnSalir_Click);
            btnSalir.TabIndex = 5;
            // 
            // frmDepartamentos
            // 
            Estilo.Ventana(this);
            ClientSize = new Size(500, 390);
            Controls.Add(dgvDepartamentos);
            Controls.Add(txtId);
            Controls.Add(txtNombre);
            Controls.Add(lblId);
            Controls.Add(lblNombre);
            Controls.Add(btnNuevo);
            Controls.Add(btnGuardar);
            Controls.Add(btnSalir);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmDepartamentos";
            Text = "Departamentos";
            Load += new EventHandler(frmDepartamentos_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
