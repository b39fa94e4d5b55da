/*
 * Builds both control sets every time and lets the constructor flag decide which set is visible.
 * In licence mode, the load event reads the serial through Licencia, and Aceptar copies the serial
 * and the typed key into static fields before closing. In attendance mode, Registrar stamps the
 * current time, stores it for the typed number and then shows the result: entry or exit, the day
 * text and the person's photo when its file exists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BralaNex.BusinessLogic;
using PS_Licencia;

namespace BralaNex.UserInterface
{
    /// <summary>
    /// Attendance-control form with two uses. With bLicencia it shows this machine's serial, takes
    /// the licence key and hands both to DatosEmpresa. Otherwise it registers a person's entry or
    /// exit through clsFunciones.bGuardaRegistro.
    /// </summary>
    public class frmControlAsistencia : Form
    {
        private Label lblSerie;
        private TextBox txtSerie;
        private Label lblLicencia;
        private TextBox txtLicencia;
        private Button btnAceptar;
        private Label lblIdPersona;
        private TextBox txtIdPersona;
        private Label lblDia;
        private DateTimePicker dtpFecha;
        private Label lblTipo;
        private PictureBox picFoto;
        private Button btnRegistrar;
        private Button btnSalir;
        private ToolTip toolTip1;
        private clsFunciones funciones = new clsFunciones();
        private bool bLicencia;
        private IContainer components = null;

        public frmControlAsistencia(bool bLicencia, string sTitulo)
        {
            InitializeComponent();
            this.bLicencia = bLicencia;
            Text = sTitulo;
            // The two sets overlap on screen: txtSerie and txtIdPersona both sit at 216,35, and
            // Aceptar and Registrar both sit at 391,242. Exactly one set must therefore be
            // visible.
            lblSerie.Visible = txtSerie.Visible = lblLicencia.Visible = txtLicencia.Visible = btnAceptar.Visible = bLicencia;
            lblIdPersona.Visible = txtIdPersona.Visible = lblDia.Visible = dtpFecha.Visible = lblTipo.Visible =
                picFoto.Visible = btnRegistrar.Visible = !bLicencia;
        }

        private void frmControlAsistencia_Load(object sender, EventArgs e)
        {
            if (bLicencia)
            {
                try
                {
                    // If this throws, the message is shown and the serial box stays empty while
                    // the form stays open.
                    txtSerie.Text = new Licencia().FindHardDiskSerialNumber("");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            // The typed values leave only through these static fields; the form sets no
            // DialogResult.
            DatosEmpresa.serie = txtSerie.Text;
            DatosEmpresa.licencia = txtLicencia.Text;
            Close();
        }

        private void btnRegistrar_Click(object sender, EventArgs e)
        {
            // Only an empty number is refused here. Any other text is passed on to bGuardaRegistro
            // exactly as typed.
            if (txtIdPersona.Text.Length == 0)
            {
                MessageBox.Show("Capture el número de empleado.", "Mensaje", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            try
            {
                int iTipo;
                // The disabled picker is set to the current time before saving, so the stored time
                // and the day shown come from the same value.
                dtpFecha.Value = DateTime.Now;
                if (funciones.bGuardaRegistro(txtIdPersona.Text, dtpFecha.Value, out iTipo))
                {
                    // bGuardaRegistro fills iTipo: 0 shows Entrada, and any other value shows
                    // Salida.
                    lblTipo.Text = iTipo == 0 ? "Entrada" : "Salida";
                    lblDia.Text = funciones.sDia(dtpFecha);
                    var sRuta = funciones.sRutaFoto(txtIdPersona.Text);
                    // When no photo file exists the location is cleared, so the previous person's
                    // picture does not remain. WaitOnLoad makes the image load before the handler
                    // continues.
                    picFoto.ImageLocation = File.Exists(sRuta) ? sRuta : null;
                }
                else
                {
                    MessageBox.Show("No se pudo guardar el registro.", "Mensaje", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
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
            toolTip1 = new ToolTip(components);
            SuspendLayout();
            // 
            // Licencia
            // 
            lblSerie = Estilo.Etiqueta("lblSerie", "Número de serie:", 19, 33);
            txtSerie = new TextBox();
            txtSerie.Location = new Point(216, 35);
            txtSerie.Name = "txtSerie";
            txtSerie.ReadOnly = true;
            txtSerie.Size = new Size(287, 20);
            txtSerie.TabIndex = 0;
            lblLicencia = Estilo.Etiqueta("lblLicencia", "Licencia:", 19, 75);
            txtLicencia = new TextBox();
            txtLicencia.Location = new Point(216, 75);
            txtLicencia.Name = "txtLicencia";
            txtLicencia.Size = new Size(287, 20);
            txtLicencia.TabIndex = 1;
            btnAceptar = Estilo.Boton("btnAceptar", "Aceptar", 391, 242, 112, btnAceptar_Click);
            btnAceptar.TabIndex = 2;
            // 
            // Control de asistencia
            // 
            lblIdPersona = Estilo.Etiqueta("lblIdPersona", "Número de empleado:", 19, 33);
            txtIdPersona = new TextBox();
            txtIdPersona.Location = new Point(216, 35);
            txtIdPersona.Name = "txtIdPersona";
            txtIdPersona.Size = new Size(150, 20);
            txtIdPersona.TabIndex = 3;
            lblDia = Estilo.Etiqueta("lblDia", "", 19, 75);
            dtpFecha = new DateTimePicker();
            dtpFecha.Enabled = false;
            dtpFecha.Location = new Point(150, 75);
            dtpFecha.Name = "dtpFecha";
            dtpFecha.Size = new Size(216, 20);
            lblTipo = Estilo.Etiqueta("lblTipo", "", 19, 115);
            picFoto = new PictureBox();
            picFoto.BackColor = Color.Transparent;
            picFoto.Location = new Point(391, 35);
            picFoto.Name = "picFoto";
            picFoto.Size = new Size(112, 190);
            picFoto.SizeMode = PictureBoxSizeMode.Zoom;
            picFoto.WaitOnLoad = true;
            btnRegistrar = Estilo.Boton("btnRegistrar", "Registrar", 391, 242, 112, btnRegistrar_Click);
            btnRegistrar.TabIndex = 4;
            // 
            // btnSalir
            // 
            btnSalir = Estilo.Salir(toolTip1, 26, 245, btnSalir_Click);
            btnSalir.TabIndex = 5;
            // 
            // frmControlAsistencia
            // 
            Estilo.Ventana(this);
            ClientSize = new Size(516, 311);
            Controls.Add(lblSerie);
            Controls.Add(txtSerie);
            Controls.Add(lblLicencia);
            Controls.Add(txtLicencia);
            Controls.Add(btnAceptar);
            Controls.Add(lblIdPersona);
            Controls.Add(txtIdPersona);
            Controls.Add(lblDia);
            Controls.Add(dtpFecha);
            Controls.Add(lblTipo);
            Controls.Add(picFoto);
            Controls.Add(btnRegistrar);
            Controls.Add(btnSalir);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmControlAsistencia";
            Load += new EventHandler(frmControlAsistencia_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
