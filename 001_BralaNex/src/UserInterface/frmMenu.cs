using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BralaNex.BusinessLogic;
using BralaNex.DataBase;
using BralaNex.Properties;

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
            bConexion = false;
            try
            {
                var xml = new clsXml();
                if (!xml.bVerificaExistencia())
                {
                    xml.InicializaXml();
                }
                var conexiones = xml.LeeXml();
                dbFunciones.ConexionBD(conexiones.Rows[0]["CONEXION"].ToString(), conexiones.Rows[0]["HISTORIA"].ToString(),
                    conexiones.Rows[0]["CONEXION_GLOBAL"].ToString());
                if (bConexion)
                {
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
                bConexion = false;
                MessageBox.Show(ex.Message);
            }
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

        private Button BotonMenu(string nombre, string texto, int fila, int columna, EventHandler click)
        {
            var boton = new Button();
            boton.BackgroundImage = Resources.botonMetro112Magenta;
            boton.BackgroundImageLayout = ImageLayout.Stretch;
            boton.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            boton.ForeColor = Color.White;
            boton.Location = new Point(26 + columna * 240, 26 + fila * 70);
            boton.Name = nombre;
            boton.Size = new Size(224, 55);
            boton.TabIndex = fila * 2 + columna;
            boton.Text = texto;
            boton.UseVisualStyleBackColor = true;
            boton.Click += click;
            Controls.Add(boton);
            return boton;
        }

        private void InitializeComponent()
        {
            components = new Container();
            toolTip1 = new ToolTip(components);
            SuspendLayout();
            btnEmpresa = BotonMenu("btnEmpresa", "Datos de la Empresa", 0, 0, btnEmpresa_Click);
            btnConfiguracion = BotonMenu("btnConfiguracion", "Configuración", 0, 1, btnConfiguracion_Click);
            btnPuestos = BotonMenu("btnPuestos", "Puestos y Horarios", 1, 0, btnPuestos_Click);
            btnAsistencia = BotonMenu("btnAsistencia", "Control de Asistencia", 1, 1, btnAsistencia_Click);
            btnTipoIncidencias = BotonMenu("btnTipoIncidencias", "Tipos de Incidencia", 2, 0, btnTipoIncidencias_Click);
            btnDepartamentos = BotonMenu("btnDepartamentos", "Departamentos", 2, 1, btnDepartamentos_Click);
            btnReportes = BotonMenu("btnReportes", "Reportes", 3, 0, btnReportes_Click);
            btnRecibos = BotonMenu("btnRecibos", "Recibos", 3, 1, btnRecibos_Click);
            // 
            // btnSalir
            // 
            btnSalir = new Button();
            btnSalir.BackgroundImage = Resources.salirMetro;
            btnSalir.Location = new Point(26, 316);
            btnSalir.Name = "btnSalir";
            btnSalir.Size = new Size(50, 50);
            btnSalir.TabIndex = 8;
            toolTip1.SetToolTip(btnSalir, "Salir");
            btnSalir.UseVisualStyleBackColor = true;
            btnSalir.Click += new EventHandler(btnSalir_Click);
            Controls.Add(btnSalir);
            // 
            // frmMenu
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = Resources.puestosFondo;
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new Size(516, 384);
            MaximizeBox = false;
            Name = "frmMenu";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "BralaNex";
            Load += new EventHandler(frmMenu_Load);
            ResumeLayout(false);
        }
    }
}
