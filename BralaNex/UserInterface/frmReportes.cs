/*
 * Each button resets the shared progress bar and has one clsXml instance build a report from
 * database rows and the form's options. It then opens frmReporteVisualizador modally with the
 * matching report name, and that window reads what the call produced. The two date pickers bound
 * the records and incidences reports. The three checkboxes feed only the directory. Nothing is
 * queried until a button is pressed, and any exception shows only its message.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BralaNex.BusinessLogic;
using BralaNex.DataBase;

namespace BralaNex.UserInterface
{
    /// <summary>
    /// Builds the directory, records, incidences and employee reports with clsXml from the
    /// employees in the database and shows each one in frmReporteVisualizador.
    /// </summary>
    public class frmReportes : Form
    {
        /// <summary>
        /// The employees with the columns that XmlDirectorio reads.
        /// </summary>
        private const string sEmpleadosDirectorio = "SELECT p.ID_PERSONA, p.NOMBRE_PERSONA, e.ID_PUESTO, p.ESTATUS_PERSONA, p.FECHA_NACIMIENTO, " +
            "p.DOMICILIO_PERSONA, p.TEL_FIJO, p.TEL_MOVIL, p.ESTADOCIVIL, p.HIJOS FROM tblrhpersonas p INNER JOIN tblrhempleados e ON e.ID_PERSONA = p.ID_PERSONA ORDER BY p.ID_PERSONA";
        /// <summary>
        /// The employees with the columns that XmlIncidencias and XmlTipoIncidencias read.
        /// </summary>
        private const string sEmpleados = "SELECT p.ID_PERSONA, p.NOMBRE_PERSONA, e.ID_PUESTO FROM tblrhpersonas p " +
            "INNER JOIN tblrhempleados e ON e.ID_PERSONA = p.ID_PERSONA ORDER BY p.ID_PERSONA";
        private Label lblDel;
        private Label lblAl;
        private DateTimePicker dtpDel;
        private DateTimePicker dtpAl;
        private CheckBox chkHorario;
        private CheckBox chkFamiliares;
        private CheckBox chkPIV;
        private ProgressBar pbAvance;
        private Button btnDirectorio;
        private Button btnRegistro;
        private Button btnIncidencias;
        private Button btnEmpleados;
        private Button btnSalir;
        private ToolTip toolTip1;
        private clsFuncionesBD dbFunciones = new clsFuncionesBD();
        /// <summary>
        /// The same instance serves all four buttons for the whole life of the form.
        /// </summary>
        private clsXml xml = new clsXml();
        private IContainer components = null;

        public frmReportes()
        {
            InitializeComponent();
        }

        private void btnDirectorio_Click(object sender, EventArgs e)
        {
            try
            {
                ReiniciaBarra();
                // The flags go in the order schedule, family contacts, then
                // permissions/incapacities/vacations.
                xml.XmlDirectorio(chkHorario.Checked, chkFamiliares.Checked, chkPIV.Checked,
                                  dbFunciones.ObtieneDatosParaDataTable(sEmpleadosDirectorio), pbAvance);
                new frmReporteVisualizador("Directorio").ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnRegistro_Click(object sender, EventArgs e)
        {
            try
            {
                ReiniciaBarra();
                // .Date strips the time, so BETWEEN covers both end days in full. Rows come back
                // in date order, then time order.
                DataTable dtRegistros = dbFunciones.ObtieneDatosConParametros(
                    "SELECT r.FECHA, r.HORA, r.ID_PERSONA, e.ID_PUESTO FROM tblrhregistros r INNER JOIN tblrhempleados e ON e.ID_PERSONA = r.ID_PERSONA " +
                    "WHERE r.FECHA BETWEEN ? AND ? ORDER BY r.FECHA, r.HORA", dtpDel.Value.Date, dtpAl.Value.Date);
                // The day count includes both ends: Del on the 1st and Al on the 3rd gives 2 + 1 =
                // 3 days. Al one day before Del gives 0.
                xml.XmlRegistro(dtRegistros, pbAvance, (dtpAl.Value.Date - dtpDel.Value.Date).Days + 1, dtpDel.Value.Date);
                new frmReporteVisualizador("Registro").ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnIncidencias_Click(object sender, EventArgs e)
        {
            try
            {
                ReiniciaBarra();
                // LeeXml runs on the shared instance just before XmlIncidencias, on every press of
                // this button.
                xml.LeeXml();
                // Uses the shorter employee query plus both picker dates, again stripped of their
                // time.
                xml.XmlIncidencias(dbFunciones.ObtieneDatosParaDataTable(sEmpleados), pbAvance, dtpDel.Value.Date, dtpAl.Value.Date);
                new frmReporteVisualizador("Incidencias").ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnEmpleados_Click(object sender, EventArgs e)
        {
            try
            {
                ReiniciaBarra();
                // This report ignores the date pickers and the checkboxes.
                xml.XmlTipoIncidencias(dbFunciones.ObtieneDatosParaDataTable(sEmpleados), pbAvance);
                new frmReporteVisualizador("TipoIncidencias").ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// XmlRegistro lowers Maximum to its own count, which a later report would overrun.
        /// </summary>
        private void ReiniciaBarra()
        {
            // Minimum stays at its default of 0, so Value 0 shows an empty bar.
            pbAvance.Maximum = 100;
            pbAvance.Value = 0;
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
        /// Unlike the other forms, no Load handler is attached.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolTip1 = new ToolTip(components);
            SuspendLayout();
            lblDel = Estilo.Etiqueta("lblDel", "Del:", 22, 24);
            Controls.Add(lblDel);
            lblAl = Estilo.Etiqueta("lblAl", "Al:", 262, 24);
            Controls.Add(lblAl);
            // 
            // dtpDel
            // 
            dtpDel = new DateTimePicker();
            dtpDel.Format = DateTimePickerFormat.Short;
            dtpDel.Location = new Point(72, 24);
            dtpDel.Name = "dtpDel";
            dtpDel.Size = new Size(170, 20);
            Controls.Add(dtpDel);
            // 
            // dtpAl
            // 
            dtpAl = new DateTimePicker();
            dtpAl.Format = DateTimePickerFormat.Short;
            dtpAl.Location = new Point(302, 24);
            dtpAl.Name = "dtpAl";
            dtpAl.Size = new Size(170, 20);
            Controls.Add(dtpAl);
            chkHorario = Estilo.Casilla("chkHorario", "Horario", 22, 64);
            Controls.Add(chkHorario);
            chkFamiliares = Estilo.Casilla("chkFamiliares", "Contactos familiares", 22, 94);
            Controls.Add(chkFamiliares);
            chkPIV = Estilo.Casilla("chkPIV", "Permisos, incapacidades y vacaciones", 22, 124);
            Controls.Add(chkPIV);
            // 
            // pbAvance
            // 
            pbAvance = new ProgressBar();
            pbAvance.Location = new Point(22, 170);
            pbAvance.Name = "pbAvance";
            pbAvance.Size = new Size(472, 23);
            Controls.Add(pbAvance);
            btnDirectorio = Estilo.Boton("btnDirectorio", "Directorio", 22, 220, 112, btnDirectorio_Click);
            Controls.Add(btnDirectorio);
            btnRegistro = Estilo.Boton("btnRegistro", "Registros", 144, 220, 112, btnRegistro_Click);
            Controls.Add(btnRegistro);
            btnIncidencias = Estilo.Boton("btnIncidencias", "Incidencias", 266, 220, 112, btnIncidencias_Click);
            Controls.Add(btnIncidencias);
            btnEmpleados = Estilo.Boton("btnEmpleados", "Empleados", 388, 220, 112, btnEmpleados_Click);
            Controls.Add(btnEmpleados);
            // 
            // btnSalir
            // 
            btnSalir = Estilo.Salir(toolTip1, 22, 295, btnSalir_Click);
            Controls.Add(btnSalir);
            // 
            // frmReportes
            // 
            Estilo.Ventana(this);
            ClientSize = new Size(516, 360);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmReportes";
            Text = "Reportes";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
