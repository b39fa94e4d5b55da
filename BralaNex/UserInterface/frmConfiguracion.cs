/*
 * Loads and saves the settings. On load, each of the three DSN combo boxes is first filled with
 * the available DSNs, and then CargaDatosXmlAControles puts the stored values into all eleven
 * controls. Guardar passes every field to clsXml.GuardaDatosXml, in that method's parameter order.
 * The form sets its dialog result only when that call returns true. The three numeric fields share
 * one KeyPress filter, SoloNumeros.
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
    /// Settings screen for PSRHConfig.xml: the three DSNs, the tolerances and the other values of
    /// the file. Closes with DialogResult.OK after a save, so the menu reconnects.
    /// </summary>
    public class frmConfiguracion : Form
    {
        private ComboBox cmbConexionBD;
        private ComboBox cmbConexionGlobal;
        private ComboBox cmbHistoricoBD;
        private TextBox txtToleranciaRetardo;
        private TextBox txtToleranciaTiempoExtra;
        private TextBox txtTiempoLibreCumpleaños;
        private TextBox txtContraseñaAdministrador;
        private TextBox txtLogo;
        private TextBox txtSucursal;
        private TextBox txtContraseñaRecibos;
        private TextBox txtRuta;
        private Button btnGuardar;
        private Button btnSalir;
        private ToolTip toolTip1;
        private clsControles controles = new clsControles();
        private IContainer components = null;

        public frmConfiguracion()
        {
            InitializeComponent();
        }

        private void frmConfiguracion_Load(object sender, EventArgs e)
        {
            controles.ComboBoxLlenaDsn(cmbConexionBD);
            controles.ComboBoxLlenaDsn(cmbConexionGlobal);
            controles.ComboBoxLlenaDsn(cmbHistoricoBD);
            controles.CargaDatosXmlAControles(cmbConexionBD, cmbConexionGlobal, cmbHistoricoBD, txtToleranciaRetardo,
                txtToleranciaTiempoExtra, txtTiempoLibreCumpleaños, txtContraseñaAdministrador, txtLogo, txtSucursal,
                txtContraseñaRecibos, txtRuta);
        }

        private void Tolerancia_KeyPress(object sender, KeyPressEventArgs e)
        {
            controles.SoloNumeros(e);
        }

        private void btnGuardar_Click(object sender, EventArgs e)
        {
            // sNombreBD is not edited on this screen. Its current value is passed through, with
            // null turned into an empty string.
            if (new clsXml().GuardaDatosXml(cmbConexionBD.Text, cmbConexionGlobal.Text, clsFuncionesBD.sNombreBD ?? "",
                txtToleranciaRetardo.Text, txtToleranciaTiempoExtra.Text, txtTiempoLibreCumpleaños.Text,
                txtContraseñaAdministrador.Text, txtLogo.Text, txtSucursal.Text, cmbHistoricoBD.Text,
                txtContraseñaRecibos.Text, txtRuta.Text))
            {
                MessageBox.Show("Configuración guardada.", "MENSAJE", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Setting DialogResult closes a modal form. A failed save sets nothing, so the
                // form stays open with the typed values.
                DialogResult = DialogResult.OK;
            }
        }

        private void btnSalir_Click(object sender, EventArgs e)
        {
            // Closing here leaves the result as Cancel, so the caller's reconnect does not run.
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
        /// Adds a caption in column one and its control in column two of the given row.
        /// </summary>
        private T Campo<T>(T control, string nombre, string etiqueta, int fila) where T : Control
        {
            control.Location = new Point(300, 22 + fila * 32);
            control.Name = nombre;
            control.Size = new Size(300, 20);
            // Rows are 32 pixels apart starting at y = 22: row 3 sits at 22 + 96 = 118. The row
            // number is also the tab order, so tabbing runs from row 0 to row 10, then to Guardar
            // (11) and Salir (12).
            control.TabIndex = fila;
            Controls.Add(control);
            // The caption has an empty name and keeps its default tab index; it only labels the
            // row.
            Controls.Add(Estilo.Etiqueta("", etiqueta, 19, 22 + fila * 32));
            return control;
        }

        private void InitializeComponent()
        {
            components = new Container();
            toolTip1 = new ToolTip(components);
            SuspendLayout();
            cmbConexionBD = Campo(new ComboBox(), "cmbConexionBD", "Conexión (DSN):", 0);
            cmbConexionGlobal = Campo(new ComboBox(), "cmbConexionGlobal", "Conexión global (DSN):", 1);
            cmbHistoricoBD = Campo(new ComboBox(), "cmbHistoricoBD", "Histórico (DSN):", 2);
            txtToleranciaRetardo = Campo(new TextBox(), "txtToleranciaRetardo", "Tolerancia retardo (min):", 3);
            txtToleranciaTiempoExtra = Campo(new TextBox(), "txtToleranciaTiempoExtra", "Tolerancia tiempo extra (min):", 4);
            txtTiempoLibreCumpleaños = Campo(new TextBox(), "txtTiempoLibreCumpleaños", "Tiempo libre cumpleaños (h):", 5);
            txtContraseñaAdministrador = Campo(new TextBox(), "txtContraseñaAdministrador", "Contraseña administrador:", 6);
            txtLogo = Campo(new TextBox(), "txtLogo", "Logo:", 7);
            txtSucursal = Campo(new TextBox(), "txtSucursal", "Sucursal:", 8);
            txtContraseñaRecibos = Campo(new TextBox(), "txtContraseñaRecibos", "Contraseña recibos:", 9);
            txtRuta = Campo(new TextBox(), "txtRuta", "Ruta de recibos:", 10);
            txtContraseñaAdministrador.UseSystemPasswordChar = true;
            txtContraseñaRecibos.UseSystemPasswordChar = true;
            txtToleranciaRetardo.KeyPress += new KeyPressEventHandler(Tolerancia_KeyPress);
            txtToleranciaTiempoExtra.KeyPress += new KeyPressEventHandler(Tolerancia_KeyPress);
            txtTiempoLibreCumpleaños.KeyPress += new KeyPressEventHandler(Tolerancia_KeyPress);
            btnGuardar = Estilo.Boton("btnGuardar", "Guardar", 488, 380, 112, btnGuardar_Click);
            btnGuardar.TabIndex = 11;
            btnSalir = Estilo.Salir(toolTip1, 26, 383, btnSalir_Click);
            btnSalir.TabIndex = 12;
            // 
            // frmConfiguracion
            // 
            Estilo.Ventana(this);
            ClientSize = new Size(620, 450);
            Controls.Add(btnGuardar);
            Controls.Add(btnSalir);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmConfiguracion";
            Text = "Configuración";
            Load += new EventHandler(frmConfiguracion_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
