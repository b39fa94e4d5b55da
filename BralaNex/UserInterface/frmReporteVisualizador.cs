/*
 * Chooses the main grid's data and, for the three XML-backed reports, a detail file, based on the
 * report name given to the constructor. Load reads that file into a DataSet and lists in
 * cboDetalle only the expected table names the file actually contains. Choosing an item binds that
 * table to the lower grid. "TipoIncidencias" and "Recibos" have no detail file, so the lower grid
 * stays empty, and an unknown name leaves both grids empty. Errors show only their message.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BralaNex.BusinessLogic;

namespace BralaNex.UserInterface
{
    /// <summary>
    /// Shows a report: the list that clsObjetosDeDatos reads from the report's XML file, or the
    /// receipts table that clsXml.XmlRecibos fills, and below it the report's detail rows (the
    /// records with their times, the incidences of each day, the schedules; for the directory,
    /// cboDetalle chooses among its schedules, contacts and absences).
    /// </summary>
    public class frmReporteVisualizador : Form
    {
        /// <summary>
        /// Filled by clsXml.XmlRecibos and shown by the "Recibos" report.
        /// </summary>
        public static DataTable dtRecibos;
        private DataGridView dgvReporte;
        private DataGridView dgvDetalle;
        private ComboBox cboDetalle;
        /// <summary>
        /// Kept for the life of the form so cboDetalle_SelectedIndexChanged can switch tables
        /// without reading the file again.
        /// </summary>
        private DataSet dsDetalle;
        private Button btnSalir;
        private ToolTip toolTip1;
        /// <summary>
        /// Set once before InitializeComponent and read only by the Load switch.
        /// </summary>
        private readonly string sReporte;
        private IContainer components = null;

        /// <summary>
        /// sReporte is one of "Directorio", "Registro", "Incidencias", "TipoIncidencias" and
        /// "Recibos".
        /// </summary>
        public frmReporteVisualizador(string sReporte)
        {
            this.sReporte = sReporte;
            InitializeComponent();
        }

        private void frmReporteVisualizador_Load(object sender, EventArgs e)
        {
            try
            {
                var datos = new clsObjetosDeDatos();
                var xml = new clsXml();
                string archivo = null;
                // Defaults (archivo null, no detail names) let the "TipoIncidencias" and "Recibos"
                // cases skip the whole detail block below.
                string[] detalles = { };
                switch (sReporte)
                {
                    case "Directorio":
                        dgvReporte.DataSource = datos.DatosPersona();
                        archivo = xml.sDirectorio;
                        detalles = new[] { "Horario", "Contacto", "PIV" };
                        break;
                    case "Registro":
                        dgvReporte.DataSource = datos.DatosDia();
                        archivo = xml.sRegistro;
                        detalles = new[] { "Dia" };
                        break;
                    case "Incidencias":
                        dgvReporte.DataSource = datos.DatosIncidencia();
                        archivo = xml.sIncidencia;
                        detalles = new[] { "Control" };
                        break;
                    case "TipoIncidencias":
                        dgvReporte.DataSource = datos.DatosTipoIncidencia();
                        break;
                    case "Recibos":
                        // Shows whatever the static table currently holds. If it was never set,
                        // the grid is bound to null and stays empty.
                        dgvReporte.DataSource = dtRecibos;
                        break;
                }
                // The main grid is already bound at this point, so a failure reading the file
                // still leaves the list visible behind the error message.
                if (archivo != null)
                {
                    dsDetalle = new DataSet();
                    // The path comes from the matching clsXml field. A missing or malformed file
                    // throws, and the catch shows the error.
                    dsDetalle.ReadXml(archivo);
                    foreach (var tabla in detalles)
                    {
                        // Names absent from the file are left out of the combo, so a directory
                        // file holding only "Contacto" offers just that one.
                        if (dsDetalle.Tables.Contains(tabla))
                        {
                            cboDetalle.Items.Add(tabla);
                        }
                    }
                    // If the file has none of the expected tables, the combo stays hidden and the
                    // lower grid stays empty.
                    if (cboDetalle.Items.Count > 0)
                    {
                        // Only the directory has detail tables to choose among.
                        cboDetalle.Visible = detalles.Length > 1;
                        // Setting SelectedIndex raises SelectedIndexChanged, which binds the first
                        // table. This is how single-detail reports fill the lower grid while the
                        // combo stays hidden.
                        cboDetalle.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void cboDetalle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Items are only added after dsDetalle is created, so this handler never runs while it
            // is null. Each item is a table name string.
            dgvDetalle.DataSource = dsDetalle.Tables[(string)cboDetalle.SelectedItem];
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
            dgvReporte = new DataGridView();
            dgvDetalle = new DataGridView();
            cboDetalle = new ComboBox();
            toolTip1 = new ToolTip(components);
            SuspendLayout();
            // 
            // dgvReporte
            // 
            dgvReporte.AllowUserToAddRows = false;
            dgvReporte.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dgvReporte.Location = new Point(12, 12);
            dgvReporte.Name = "dgvReporte";
            dgvReporte.ReadOnly = true;
            dgvReporte.Size = new Size(876, 219);
            dgvReporte.TabIndex = 0;
            // 
            // cboDetalle
            // 
            cboDetalle.DropDownStyle = ComboBoxStyle.DropDownList;
            cboDetalle.Location = new Point(12, 241);
            cboDetalle.Name = "cboDetalle";
            cboDetalle.Size = new Size(200, 21);
            cboDetalle.TabIndex = 3;
            cboDetalle.Visible = false;
            cboDetalle.SelectedIndexChanged += new EventHandler(cboDetalle_SelectedIndexChanged);
            // 
            // dgvDetalle
            // 
            dgvDetalle.AllowUserToAddRows = false;
            dgvDetalle.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dgvDetalle.Location = new Point(12, 272);
            dgvDetalle.Name = "dgvDetalle";
            dgvDetalle.ReadOnly = true;
            dgvDetalle.Size = new Size(876, 250);
            dgvDetalle.TabIndex = 1;
            // 
            // btnSalir
            // 
            btnSalir = Estilo.Salir(toolTip1, 12, 532, btnSalir_Click);
            btnSalir.TabIndex = 2;
            // 
            // frmReporteVisualizador
            // 
            Estilo.Ventana(this);
            ClientSize = new Size(900, 594);
            Controls.Add(dgvReporte);
            Controls.Add(dgvDetalle);
            Controls.Add(cboDetalle);
            Controls.Add(btnSalir);
            MinimizeBox = false;
            Name = "frmReporteVisualizador";
            Text = "Reporte";
            Load += new EventHandler(frmReporteVisualizador_Load);
            ResumeLayout(false);
        }
    }
}
