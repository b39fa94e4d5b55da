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
    /// Payroll receipts of a period and a person: save, recalculate, stamp, resend, and the list
    /// of the period's receipts.
    /// </summary>
    public class frmRecibos : Form
    {
        private Label lblPeriodo;
        private Label lblPersona;
        private ComboBox cmbPeriodo;
        private ComboBox cmbPersona;
        private Button btnGuardar;
        private Button btnRecalcular;
        private Button btnTimbrar;
        private Button btnReenviar;
        private Button btnRecibos;
        private Button btnSalir;
        private ProgressBar progressBar1;
        private ToolTip toolTip1;
        private clsFuncionesBD dbFunciones = new clsFuncionesBD();
        private IContainer components = null;

        public frmRecibos()
        {
            InitializeComponent();
        }

        private void frmRecibos_Load(object sender, EventArgs e)
        {
            try
            {
                cmbPeriodo.DataSource = dbFunciones.ObtieneDatosParaDataTable("SELECT ID_PERIODO, CONCAT(ID_PERIODO, ': ', DATE_FORMAT(FECHA_INICIAL, '%d-%m-%Y'), ' al ', DATE_FORMAT(FECHA_FINAL, '%d-%m-%Y')) AS PERIODO FROM tblperiodos ORDER BY ID_PERIODO");
                cmbPeriodo.ValueMember = "ID_PERIODO";
                cmbPeriodo.DisplayMember = "PERIODO";
                cmbPersona.DataSource = dbFunciones.ObtieneDatosParaDataTable("SELECT e.ID_PERSONA, CONCAT(e.ID_PERSONA, ' ', p.NOMBRE_PERSONA) AS NOMBRE FROM tblrhempleados e JOIN tblrhpersonas p ON p.ID_PERSONA = e.ID_PERSONA ORDER BY p.NOMBRE_PERSONA");
                cmbPersona.ValueMember = "ID_PERSONA";
                cmbPersona.DisplayMember = "NOMBRE";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private string Persona()
        {
            return Convert.ToString(cmbPersona.SelectedValue);
        }

        private int Periodo()
        {
            return Convert.ToInt32(cmbPeriodo.SelectedValue);
        }

        private void btnGuardar_Click(object sender, EventArgs e)
        {
            try
            {
                dbFunciones.guardaRecibos(Persona(), Periodo());
                MessageBox.Show("Recibo guardado.", "Mensaje", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnRecalcular_Click(object sender, EventArgs e)
        {
            try
            {
                dbFunciones.guardaRecibosR(Persona(), Periodo());
                MessageBox.Show("Recibo recalculado.", "Mensaje", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnTimbrar_Click(object sender, EventArgs e)
        {
            try
            {
                if (dbFunciones.llamandoDll(Persona(), Periodo()))
                {
                    MessageBox.Show("Recibo timbrado.", "Mensaje", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    MessageBox.Show("No se timbró el recibo.", "Mensaje", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnReenviar_Click(object sender, EventArgs e)
        {
            try
            {
                var recibo = dbFunciones.ObtieneDatosConParametros("SELECT TIMBRE_UUID, FOLIO_RECIBO FROM tblRecibosEnc WHERE ID_PERSONA=? AND ID_PERIODO=?", Persona(), Periodo());
                var mail = dbFunciones.DevuelveUnSoloRegistroConParametros("SELECT MAIL FROM tblrhpersonas WHERE ID_PERSONA=?", Persona());
                if (recibo.Rows.Count > 0 && dbFunciones.reimprimir(recibo.Rows[0]["TIMBRE_UUID"].ToString(), mail, recibo.Rows[0]["FOLIO_RECIBO"].ToString()))
                {
                    MessageBox.Show("Recibo reenviado.", "Mensaje", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    MessageBox.Show("No se reenvió el recibo.", "Mensaje", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnRecibos_Click(object sender, EventArgs e)
        {
            try
            {
                var recibos = dbFunciones.ObtieneDatosConParametros("SELECT * FROM tblRecibosEnc WHERE ID_PERIODO=?", Periodo());
                new clsXml().XmlRecibos(recibos, progressBar1);
                new frmReporteVisualizador("Recibos").ShowDialog();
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

        private Label Etiqueta(string nombre, string texto, int y)
        {
            var etiqueta = new Label();
            etiqueta.AutoSize = true;
            etiqueta.BackColor = Color.Transparent;
            etiqueta.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            etiqueta.ForeColor = Color.White;
            etiqueta.Location = new Point(19, y);
            etiqueta.Name = nombre;
            etiqueta.Text = texto;
            Controls.Add(etiqueta);
            return etiqueta;
        }

        private ComboBox Combo(string nombre, int y, int tabIndex)
        {
            var combo = new ComboBox();
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.Location = new Point(120, y);
            combo.Name = nombre;
            combo.Size = new Size(383, 21);
            combo.TabIndex = tabIndex;
            Controls.Add(combo);
            return combo;
        }

        private Button Boton(string nombre, string texto, int x, int y, int tabIndex, EventHandler click)
        {
            var boton = new Button();
            boton.BackgroundImage = Resources.botonMetro112Magenta;
            boton.BackgroundImageLayout = ImageLayout.Stretch;
            boton.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            boton.ForeColor = Color.White;
            boton.Location = new Point(x, y);
            boton.Name = nombre;
            boton.Size = new Size(155, 55);
            boton.TabIndex = tabIndex;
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
            lblPeriodo = Etiqueta("lblPeriodo", "Periodo:", 30);
            cmbPeriodo = Combo("cmbPeriodo", 30, 0);
            lblPersona = Etiqueta("lblPersona", "Persona:", 70);
            cmbPersona = Combo("cmbPersona", 70, 1);
            btnGuardar = Boton("btnGuardar", "Guardar", 19, 115, 2, btnGuardar_Click);
            btnRecalcular = Boton("btnRecalcular", "Recalcular", 183, 115, 3, btnRecalcular_Click);
            btnTimbrar = Boton("btnTimbrar", "Timbrar", 347, 115, 4, btnTimbrar_Click);
            btnReenviar = Boton("btnReenviar", "Reenviar", 19, 180, 5, btnReenviar_Click);
            btnRecibos = Boton("btnRecibos", "Ver Recibos", 183, 180, 6, btnRecibos_Click);
            // 
            // progressBar1
            // 
            progressBar1 = new ProgressBar();
            progressBar1.Location = new Point(19, 250);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(484, 20);
            progressBar1.TabIndex = 7;
            Controls.Add(progressBar1);
            // 
            // btnSalir
            // 
            btnSalir = new Button();
            btnSalir.BackgroundImage = Resources.salirMetro;
            btnSalir.Location = new Point(19, 285);
            btnSalir.Name = "btnSalir";
            btnSalir.Size = new Size(50, 50);
            btnSalir.TabIndex = 8;
            toolTip1.SetToolTip(btnSalir, "Salir");
            btnSalir.UseVisualStyleBackColor = true;
            btnSalir.Click += new EventHandler(btnSalir_Click);
            Controls.Add(btnSalir);
            // 
            // frmRecibos
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = Resources.puestosFondo;
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new Size(522, 350);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmRecibos";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Recibos";
            Load += new EventHandler(frmRecibos_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
