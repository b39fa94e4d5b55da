using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BralaNex.BusinessLogic;
using BralaNex.Properties;

namespace BralaNex.UserInterface
{
    /// <summary>
    /// Shows a report: the list that clsObjetosDeDatos reads from the report's XML file, or the
    /// receipts table that clsXml.XmlRecibos fills, and below it the report's detail rows (the
    /// records with their times, the incidences of each day, the schedules).
    /// </summary>
    public class frmReporteVisualizador : Form
    {
        /// <summary>
        /// Filled by clsXml.XmlRecibos and shown by the "Recibos" report.
        /// </summary>
        public static DataTable dtRecibos;
        private DataGridView dgvReporte;
        private DataGridView dgvDetalle;
        private Button btnSalir;
        private ToolTip toolTip1;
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
                string archivo = null, detalle = null;
                switch (sReporte)
                {
                    case "Directorio":
                        dgvReporte.DataSource = datos.DatosPersona();
                        archivo = xml.sDirectorio;
                        detalle = "Horario";
                        break;
                    case "Registro":
                        dgvReporte.DataSource = datos.DatosDia();
                        archivo = xml.sRegistro;
                        detalle = "Dia";
                        break;
                    case "Incidencias":
                        dgvReporte.DataSource = datos.DatosIncidencia();
                        archivo = xml.sIncidencia;
                        detalle = "Control";
                        break;
                    case "TipoIncidencias":
                        dgvReporte.DataSource = datos.DatosTipoIncidencia();
                        break;
                    case "Recibos":
                        dgvReporte.DataSource = dtRecibos;
                        break;
                }
                if (archivo != null)
                {
                    var dsDetalle = new DataSet();
                    dsDetalle.ReadXml(archivo);
                    dgvDetalle.DataSource = dsDetalle.Tables[detalle];
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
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
            dgvReporte = new DataGridView();
            dgvDetalle = new DataGridView();
            btnSalir = new Button();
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
            dgvReporte.Size = new Size(876, 250);
            dgvReporte.TabIndex = 0;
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
            btnSalir.BackgroundImage = Resources.salirMetro;
            btnSalir.Location = new Point(12, 532);
            btnSalir.Name = "btnSalir";
            btnSalir.Size = new Size(50, 50);
            btnSalir.TabIndex = 2;
            toolTip1.SetToolTip(btnSalir, "Salir");
            btnSalir.UseVisualStyleBackColor = true;
            btnSalir.Click += new EventHandler(btnSalir_Click);
            // 
            // frmReporteVisualizador
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = Resources.puestosFondo;
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new Size(900, 594);
            Controls.Add(dgvReporte);
            Controls.Add(dgvDetalle);
            Controls.Add(btnSalir);
            MinimizeBox = false;
            Name = "frmReporteVisualizador";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Reporte";
            Load += new EventHandler(frmReporteVisualizador_Load);
            ResumeLayout(false);
        }
    }
}
