/*
 * Lets the user pick a period and an employee from two drop-down lists filled from the database
 * when the form loads, then runs one clsFuncionesBD call for that pair and reports the result in a
 * message box. Persona and Periodo read the combos' selected values at click time, so each button
 * acts on whatever is selected when it is pressed. Ver Recibos fetches every receipt header of the
 * period, passes them with the form's progress bar to clsXml.XmlRecibos, and then opens
 * frmReporteVisualizador for "Recibos". Every handler catches any exception and shows only its
 * message.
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
        /// <summary>
        /// One instance serves the load queries and every button handler.
        /// </summary>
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
                // The value of each item is ID_PERIODO. The text is the id, a colon, then the
                // start and end dates in day-month-year form joined by " al ".
                cmbPeriodo.DataSource = dbFunciones.ObtieneDatosParaDataTable("SELECT ID_PERIODO, CONCAT(ID_PERIODO, ': ', DATE_FORMAT(FECHA_INICIAL, '%d-%m-%Y'), ' al ', DATE_FORMAT(FECHA_FINAL, '%d-%m-%Y')) AS PERIODO FROM tblperiodos ORDER BY ID_PERIODO");
                // Periodo() relies on ValueMember being ID_PERIODO, so SelectedValue is the period
                // id and not the whole row.
                cmbPeriodo.ValueMember = "ID_PERIODO";
                cmbPeriodo.DisplayMember = "PERIODO";
                // The inner join lists only persons who also have an employee row. They are sorted
                // by name and shown as the id, a space, then the name.
                cmbPersona.DataSource = dbFunciones.ObtieneDatosParaDataTable("SELECT e.ID_PERSONA, CONCAT(e.ID_PERSONA, ' ', p.NOMBRE_PERSONA) AS NOMBRE FROM tblrhempleados e JOIN tblrhpersonas p ON p.ID_PERSONA = e.ID_PERSONA ORDER BY p.NOMBRE_PERSONA");
                cmbPersona.ValueMember = "ID_PERSONA";
                cmbPersona.DisplayMember = "NOMBRE";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// With no selection, SelectedValue is null and Convert.ToString returns an empty string.
        /// That empty id is then passed on as is.
        /// </summary>
        private string Persona()
        {
            return Convert.ToString(cmbPersona.SelectedValue);
        }

        /// <summary>
        /// With no selection, Convert.ToInt32 of null gives 0, which the handlers pass on as the
        /// period id.
        /// </summary>
        private int Periodo()
        {
            return Convert.ToInt32(cmbPeriodo.SelectedValue);
        }

        private void btnGuardar_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception from the save skips the confirmation and goes to the catch.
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
                // Takes the same two arguments as Guardar but calls guardaRecibosR.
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
                // A false return shows a warning. An exception shows its own message instead.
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
                // Looks up the receipt header for the selected pair. Only the first row returned
                // is used below.
                var recibo = dbFunciones.ObtieneDatosConParametros("SELECT TIMBRE_UUID, FOLIO_RECIBO FROM tblRecibosEnc WHERE ID_PERSONA=? AND ID_PERIODO=?", Persona(), Periodo());
                var mail = dbFunciones.DevuelveUnSoloRegistroConParametros("SELECT MAIL FROM tblrhpersonas WHERE ID_PERSONA=?", Persona());
                // The && short-circuits: with no header row, reimprimir is never called and the
                // "not resent" warning appears. Otherwise the UUID, the person's mail and the
                // folio go to reimprimir, and its bool result picks the message.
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
                // Selects all headers of the period for every person, not only the selected one.
                var recibos = dbFunciones.ObtieneDatosConParametros("SELECT * FROM tblRecibosEnc WHERE ID_PERIODO=?", Periodo());
                new clsXml().XmlRecibos(recibos, progressBar1);
                // ShowDialog keeps this form blocked until the report window closes.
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

        /// <summary>
        /// Builds a DropDownList combo at x = 120 and height y, and adds it to Controls itself, so
        /// callers must not add it again. DropDownList lets the user choose only listed items.
        /// </summary>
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

        /// <summary>
        /// The controls are built in code with the Estilo helpers. The Load handler is attached
        /// last, so the two combo queries run only when the form is first shown.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolTip1 = new ToolTip(components);
            SuspendLayout();
            lblPeriodo = Estilo.Etiqueta("lblPeriodo", "Periodo:", 19, 30);
            Controls.Add(lblPeriodo);
            cmbPeriodo = Combo("cmbPeriodo", 30, 0);
            lblPersona = Estilo.Etiqueta("lblPersona", "Persona:", 19, 70);
            Controls.Add(lblPersona);
            cmbPersona = Combo("cmbPersona", 70, 1);
            btnGuardar = Estilo.Boton("btnGuardar", "Guardar", 19, 115, 155, btnGuardar_Click);
            btnGuardar.TabIndex = 2;
            Controls.Add(btnGuardar);
            btnRecalcular = Estilo.Boton("btnRecalcular", "Recalcular", 183, 115, 155, btnRecalcular_Click);
            btnRecalcular.TabIndex = 3;
            Controls.Add(btnRecalcular);
            btnTimbrar = Estilo.Boton("btnTimbrar", "Timbrar", 347, 115, 155, btnTimbrar_Click);
            btnTimbrar.TabIndex = 4;
            Controls.Add(btnTimbrar);
            btnReenviar = Estilo.Boton("btnReenviar", "Reenviar", 19, 180, 155, btnReenviar_Click);
            btnReenviar.TabIndex = 5;
            Controls.Add(btnReenviar);
            btnRecibos = Estilo.Boton("btnRecibos", "Ver Recibos", 183, 180, 155, btnRecibos_Click);
            btnRecibos.TabIndex = 6;
            Controls.Add(btnRecibos);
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
            btnSalir = Estilo.Salir(toolTip1, 19, 285, btnSalir_Click);
            btnSalir.TabIndex = 8;
            Controls.Add(btnSalir);
            // 
            // frmRecibos
            // 
            Estilo.Ventana(this);
            ClientSize = new Size(522, 350);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmRecibos";
            Text = "Recibos";
            Load += new EventHandler(frmRecibos_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
