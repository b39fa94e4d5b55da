/*
 * Calls Conecta on load and again whenever the settings dialog returns OK. The static bConexion
 * flag is the only link between the connection attempt and the menu state: ConexionBD sets it,
 * Conecta reads it to decide whether to create the tables, and seven buttons are enabled from it.
 * Configuración and Salir are never disabled. Every other button opens its screen as a modal
 * dialog.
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
    /// Main menu. On load it reads or creates PSRHConfig.xml, connects to the configured DSNs and,
    /// once connected, creates and upgrades the tables. Without a connection only the settings
    /// screen can be opened.
    /// </summary>
    public class frmMenu : Form
    {
        /// <summary>
        /// Set by clsFuncionesBD.ConexionBD when the trial open of the main DSN succeeds.
        /// </summary>
        public static bool bConexion;
        private Button btnEmpresa;
        private Button btnConfiguracion;
        private Button btnPuestos;
        private Button btnAsistencia;
        private Button btnTipoIncidencias;
        private Button btnDepartamentos;
        private Button btnReportes;
        private Button btnRecibos;
        private Button btnSalir;
        private ToolTip toolTip1;
        private clsFuncionesBD dbFunciones = new clsFuncionesBD();
        private IContainer components = null;

        public frmMenu()
        {
            InitializeComponent();
        }

        private void frmMenu_Load(object sender, EventArgs e)
        {
            Conecta();
        }

        /// <summary>
        /// Connects with the DSNs of the settings file and prepares the schema. Only the settings
        /// button and exit stay enabled while there is no connection.
        /// </summary>
        private void Conecta()
        {
            // The flag is reset first. Otherwise a failed reconnect after a settings change would
            // keep an earlier true value and leave the buttons enabled.
            bConexion = false;
            try
            {
                var xml = new clsXml();
                if (!xml.bVerificaExistencia())
                {
                    xml.InicializaXml();
                }
                var conexiones = xml.LeeXml();
                // Only row 0 of the table from LeeXml is used. A table with no rows throws here,
                // and the catch then treats it as no connection.
                dbFunciones.ConexionBD(conexiones.Rows[0]["CONEXION"].ToString(), conexiones.Rows[0]["HISTORIA"].ToString(),
                    conexiones.Rows[0]["CONEXION_GLOBAL"].ToString());
                if (bConexion)
                {
                    // Schema creation runs only after a successful connection, and it runs on
                    // every reconnect.
                    dbFunciones.CreaTablas();
                }
                else
                {
                    MessageBox.Show("No hay conexión con la base de datos. Configure la conexión.", "Conexión",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                // Any exception counts as no connection, including one from CreaTablas after
                // ConexionBD has already set the flag.
                bConexion = false;
                MessageBox.Show(ex.Message);
            }
            // This runs after the try block in both outcomes, so the buttons match the final flag.
            // btnConfiguracion and btnSalir are not in this list.
            foreach (var boton in new[] { btnEmpresa, btnPuestos, btnAsistencia, btnTipoIncidencias, btnDepartamentos, btnReportes, btnRecibos })
            {
                boton.Enabled = bConexion;
            }
        }

        private void btnEmpresa_Click(object sender, EventArgs e)
        {
            new DatosEmpresa().ShowDialog();
        }

        private void btnConfiguracion_Click(object sender, EventArgs e)
        {
            // Only the OK result that frmConfiguracion sets after a successful save triggers a
            // reconnect. Closing that screen without saving keeps the current state.
            if (new frmConfiguracion().ShowDialog() == DialogResult.OK)
            {
                Conecta();
            }
        }

        private void btnPuestos_Click(object sender, EventArgs e)
        {
            new frmPuestos().ShowDialog();
        }

        private void btnAsistencia_Click(object sender, EventArgs e)
        {
            // false selects the attendance mode of the shared form, and the string becomes its
            // title.
            new frmControlAsistencia(false, "Control de Asistencia").ShowDialog();
        }

        private void btnTipoIncidencias_Click(object sender, EventArgs e)
        {
            new frmTipoIncidencias().ShowDialog();
        }

        private void btnDepartamentos_Click(object sender, EventArgs e)
        {
            new frmDepartamentos().ShowDialog();
        }

        private void btnReportes_Click(object sender, EventArgs e)
        {
            new frmReportes().ShowDialog();
        }

        private void btnRecibos_Click(object sender, EventArgs e)
        {
            new frmRecibos().ShowDialog();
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
            btnEmpresa = Estilo.Boton("btnEmpresa", "Datos de la Empresa", 26, 26, 224, btnEmpresa_Click);
            btnConfiguracion = Estilo.Boton("btnConfiguracion", "Configuración", 266, 26, 224, btnConfiguracion_Click);
            btnPuestos = Estilo.Boton("btnPuestos", "Puestos y Horarios", 26, 96, 224, btnPuestos_Click);
            btnAsistencia = Estilo.Boton("btnAsistencia", "Control de Asistencia", 266, 96, 224, btnAsistencia_Click);
            btnTipoIncidencias = Estilo.Boton("btnTipoIncidencias", "Tipos de Incidencia", 26, 166, 224, btnTipoIncidencias_Click);
            btnDepartamentos = Estilo.Boton("btnDepartamentos", "Departamentos", 266, 166, 224, btnDepartamentos_Click);
            btnReportes = Estilo.Boton("btnReportes", "Reportes", 26, 236, 224, btnReportes_Click);
            btnRecibos = Estilo.Boton("btnRecibos", "Recibos", 266, 236, 224, btnRecibos_Click);
            btnSalir = Estilo.Salir(toolTip1, 26, 316, btnSalir_Click);
            var botones = new[] { btnEmpresa, btnConfiguracion, btnPuestos, btnAsistencia, btnTipoIncidencias, btnDepartamentos, btnReportes, btnRecibos, btnSalir };
            for (var i = 0; i < botones.Length; i++)
            {
                botones[i].TabIndex = i;
                Controls.Add(botones[i]);
            }
            // 
            // frmMenu
            // 
            Estilo.Ventana(this);
            ClientSize = new Size(516, 384);
            MaximizeBox = false;
            Name = "frmMenu";
            Text = "BralaNex";
            Load += new EventHandler(frmMenu_Load);
            ResumeLayout(false);
        }
    }
}
