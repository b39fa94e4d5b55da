/*
 * Shows and saves the employer record kept in tblempresa, and manages a licence tied to its
 * employer number. On load the form reads the table and the connection settings from clsXml. An
 * empty CONEXION_GLOBAL selects a combo bound to local regimes; otherwise a read-only text box is
 * filled from the global database. Saving inserts a row when the table is empty and otherwise
 * updates it, using idRegFiscal as set by load or by the combo. The licence button switches
 * between registering and releasing through the liberar flag, which load sets, so load must run
 * before either button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BralaNex.BusinessLogic;
using BralaNex.DataBase;
using BralaNex.Properties;
using BralaNex.UserInterface;
using PS_Licencia;

namespace BralaNex.UserInterface
{
    /// <summary>
    /// Settings form for the employer record in tblempresa. Only the first row is read, and saving
    /// rewrites every row.
    /// </summary>
    public class DatosEmpresa : Form
    {
        /// <summary>
        /// button1_Click reads this right after the licence dialog closes. It is static, so code
        /// outside this form instance can set it.
        /// </summary>
        public static string licencia;
        /// <summary>
        /// Read together with licencia after the licence dialog closes. It is an input to
        /// LicenciaGenerada and is written to the Serie column with quotes doubled; a null value is
        /// stored as empty text.
        /// </summary>
        public static string serie;
        private Label lblNomEmp;
        private Label lblRiesgo;
        private Label lblRegistro;
        private TextBox txtRiesgo;
        private TextBox txtNomEmp;
        private TextBox txtRegistro;
        private Button btnGuardar;
        private Button btnSalirEmpresa;
        private ToolTip toolTip1;
        private Button button1;
        private Label lblRegimenFiscal;
        private TextBox txtCURP;
        private Label lblCURP;
        private TextBox txtRegimenFiscal;
        private ComboBox cmbRegimenFiscal;
        /// <summary>
        /// Runs every query and statement on this form, including the global-database lookups at
        /// load, which go through it and not through databaseInterno.
        /// </summary>
        private clsFuncionesBD dbFuncines = new clsFuncionesBD();
        /// <summary>
        /// Produces the expected key in button1_Click from the serial and the normalized employer
        /// number.
        /// </summary>
        private Licencia licencias = new Licencia();
        /// <summary>
        /// True while a licence is stored. It decides whether button1 releases or registers.
        /// </summary>
        private bool liberar;
        /// <summary>
        /// Holds the regime read at load, or in local mode the one picked in the combo when
        /// saving. Both INSERT and UPDATE write this value unquoted.
        /// </summary>
        private string idRegFiscal = string.Empty;
        /// <summary>
        /// Owns toolTip1, so Dispose releases it with the form.
        /// </summary>
        private IContainer components = null;

        public DatosEmpresa()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the form from the first tblempresa row and sets up the regime control for the
        /// current mode. Any exception shows only its message and leaves the form partly filled.
        /// </summary>
        private void DatosEmpresa_Load(object sender, EventArgs e)
        {
            try
            {
                // Read before the mode check because both the combo selection and the field
                // filling below use its first row.
                var dataTable = dbFuncines.ObtieneDatosParaDataTable("SELECT * FROM tblempresa");
                var clsXml = new clsXml();
                // Only the first settings row is used; with no rows, Rows[0] throws and the catch
                // shows the message.
                var conexiones = clsXml.LeeXml();

                // An empty CONEXION_GLOBAL means local mode, where regimes come from the local
                // table and the combo is used. Otherwise the regime is read from the global
                // database and shown read-only.
                if (conexiones.Rows[0]["CONEXION_GLOBAL"].ToString().Length == 0)
                {
                    var regimenFiscales = dbFuncines.ObtieneDatosParaDataTable("SELECT Id, Descripcion FROM tblregimenfiscal");

                    // The Int32 selection below matches items through ValueMember naming the Id
                    // column.
                    cmbRegimenFiscal.DataSource = regimenFiscales;
                    cmbRegimenFiscal.ValueMember = "Id";
                    cmbRegimenFiscal.DisplayMember = "Descripcion";

                    // With no stored row no selection is set here, and idRegFiscal stays empty
                    // until BtnGuardarClick reads the combo.
                    if (dataTable.Rows.Count > 0)
                    {
                        // Kept as text for the SQL built at save time; a stored value that is not
                        // an integer makes the conversion below throw.
                        idRegFiscal = dataTable.Rows[0]["Id_Regimen_Fiscal"].ToString();

                        // Converted to Int32 so the value compares equal to the bound Id values; a
                        // string would select nothing.
                        cmbRegimenFiscal.SelectedValue = Convert.ToInt32(dataTable.Rows[0]["Id_Regimen_Fiscal"].ToString());
                    }
                }
                else {

                    var databaseInterno = new clsFuncionesBD();

                    // Passes the CONEXION, HISTORIA and CONEXION_GLOBAL values from the settings
                    // row to a second helper instance.
                    databaseInterno.ConexionBD(conexiones.Rows[0]["CONEXION"].ToString(),
                        conexiones.Rows[0]["HISTORIA"].ToString(), conexiones.Rows[0]["CONEXION_GLOBAL"].ToString());

                    // The combo and txtRegimenFiscal sit at the same spot. The combo was added
                    // first and is on top, so sending it back lets the text box show.
                    cmbRegimenFiscal.SendToBack();
                    // The combo gets no data source in this mode, so its SelectedValue stays null
                    // and BtnGuardarClick keeps the idRegFiscal set below.
                    cmbRegimenFiscal.Visible = false;

                    var codRegimen = dbFuncines.DevuelveUnSoloRegistroGlobal("SELECT COD_REGIMEN FROM tblRegimenEmpresa WHERE ACTIVO <> 0;");
                    var regimenFiscal = string.Empty;

                    // Without an active regime, the record with code 1 is used.
                    if (codRegimen.Length > 0)
                    {
                        // The CFDI code found here is later saved as Id_Regimen_Fiscal and also
                        // keys the description lookup below.
                        idRegFiscal = dbFuncines.DevuelveUnSoloRegistroGlobal("SELECT CFDI_REGIMEN FROM tblRegimenEmpresa WHERE COD_REGIMEN=" + codRegimen + ";");
                    }
                    else {

                        idRegFiscal = dbFuncines.DevuelveUnSoloRegistroGlobal("SELECT CFDI_REGIMEN FROM tblRegimenEmpresa WHERE COD_REGIMEN=1;");
                    }

                    regimenFiscal = dbFuncines.stringSQL("SELECT DES_REGFISCAL FROM c_RegimenFiscal WHERE COD_REGFISCAL=" + idRegFiscal + ";");

                    // An empty lookup shows a fixed notice instead of a blank box; idRegFiscal is
                    // kept and still saved.
                    if (regimenFiscal.Length == 0)
                    {
                        regimenFiscal = "No existe régimen fiscal.";
                    }

                    txtRegimenFiscal.Text = regimenFiscal;
                }

                // Applies in both modes; every text field comes from the first row only.
                if (dataTable.Rows.Count > 0)
                {
                    txtNomEmp.Text = dataTable.Rows[0]["Nombre_Empresa"].ToString();
                    txtRegistro.Text = dataTable.Rows[0]["Registro_Patronal"].ToString();
                    txtRiesgo.Text = dataTable.Rows[0]["Riesgo_Trabajo"].ToString();                    

                    if (dataTable.Rows[0]["CURP"].ToString().Length > 0)
                        txtCURP.Text = dataTable.Rows[0]["CURP"].ToString();                    

                    // A stored licence is tied to the employer number, so the number is locked
                    // until the licence is released.
                    if (dataTable.Rows[0]["Licencia"].ToString().Length > 0)
                    {
                        liberar = true;
                        button1.Text = "Liberar licencia";
                        txtRegistro.Enabled = false;
                    }
                    else
                    {
                        liberar = false;
                        txtRegistro.Enabled = true;
                    }
                }
                else
                {
                    // With no row the risk defaults to 0, so a first save passes the
                    // required-field check and parses to 0.
                    txtRiesgo.Text = "0";
                    MessageBox.Show("No hay datos a desplegar", "No hay datos", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing column or settings row, ends loading with only
                // this message.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Validates the three required boxes, then writes the record. The table is read again
        /// here, so the insert-or-update choice follows the row count at save time, not the one
        /// seen at load.
        /// </summary>
        private void BtnGuardarClick(object sender, EventArgs e)
        {
            // Name, registration and risk are required. CURP may be empty.
            if (txtRegistro.Text.Length > 0 && txtRiesgo.Text.Length > 0 && txtNomEmp.Text != "")
            {
                var dataTable = dbFuncines.ObtieneDatosParaDataTable("SELECT * FROM tblempresa");
                // In local mode the combo is bound and gives the regime picked.
                if (cmbRegimenFiscal.SelectedValue != null)
                {
                    // Replaces the value from load with the current pick; for example, choosing
                    // the item whose Id is 612 saves 612.
                    idRegFiscal = cmbRegimenFiscal.SelectedValue.ToString();
                }

                // With no row the record is inserted. Otherwise the UPDATE has no WHERE and sets
                // the same values on every row.
                if (dataTable.Rows.Count == 0)
                {
                    try
                    {
                        // Doubling single quotes keeps names like O'Hara inside the SQL literal.
                        // The risk is parsed with a period as the decimal separator whatever the
                        // Windows locale, so "0.5" is read as one half; unparsable text throws and
                        // is shown by the catch.
                        dbFuncines.FunicionEjecucion(
                            "INSERT INTO tblempresa (Nombre_Empresa, Registro_Patronal, Integracion_Salario, Riesgo_Trabajo, Id_Regimen_Fiscal, CURP, Licencia, Serie) " +
                            "VALUES ('" + txtNomEmp.Text.Replace("'", "''") + "', '" + txtRegistro.Text.Replace("'", "''") + "', 0, " +
                            decimal.Parse(txtRiesgo.Text, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + ", " +
                            "" + idRegFiscal + ", '" + txtCURP.Text.Replace("'", "''") + "', '', '');");
                        MessageBox.Show("Datos de la empresa guardados.", "MENSAJE", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                else
                {
                    try
                    {
                        // Uses the same quoting and parsing as the INSERT. Licencia and Serie are
                        // not in the SET list, so a registered licence survives a save.
                        dbFuncines.FunicionEjecucion("UPDATE tblempresa SET Nombre_Empresa='" + txtNomEmp.Text.Replace("'", "''") +
                                                     "',  Registro_Patronal ='" + txtRegistro.Text.Replace("'", "''") +
                                                     "',  Integracion_Salario = 0 , Riesgo_Trabajo= " +
                                                     decimal.Parse(txtRiesgo.Text, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + "" +
                                                     ", Id_Regimen_Fiscal=" + idRegFiscal +
                                                     ", CURP='" + txtCURP.Text.Replace("'", "''") + "';");
                        MessageBox.Show("Datos de la empresa guardados.", "MENSAJE", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            else
            {
                MessageBox.Show("Falta Información", "Todos los Campos son Obligatorios", MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
            }
        }

        private void btnSalirEmpresa_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The hover handlers swap each button between its normal and Over image; leaving restores
        /// the image assigned in InitializeComponent.
        /// </summary>
        private void btnSalirEmpresa_MouseEnter(object sender, EventArgs e)
        {
            btnSalirEmpresa.BackgroundImage = Resources.salirMetroOver;
        }

        private void btnSalirEmpresa_MouseLeave(object sender, EventArgs e)
        {
            btnSalirEmpresa.BackgroundImage = Resources.salirMetro;
        }

        private void btnGuardar_MouseEnter(object sender, EventArgs e)
        {
            btnGuardar.BackgroundImage = Resources.botonMetroOver112Magenta;
        }

        private void btnGuardar_MouseLeave(object sender, EventArgs e)
        {
            btnGuardar.BackgroundImage = Resources.botonMetro112Magenta;
        }

        private void button1_MouseEnter(object sender, EventArgs e)
        {
            button1.BackgroundImage = Resources.botonMetroOver112Magenta;
        }

        private void button1_MouseLeave(object sender, EventArgs e)
        {
            button1.BackgroundImage = Resources.botonMetro112Magenta;
        }

        /// <summary>
        /// Toggles the licence state. The button text, the txtRegistro lock and liberar change only
        /// on the paths that also set sqlLicencia, which keeps them in step with the stored
        /// Licencia column.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // The dialog is built on both paths but only shown when registering.
            var frmControlAsistencia = new frmControlAsistencia(true, "Licencia");
            var sqlLicencia = "";
            var mensaje = "";
            if (liberar == true)
            {
                var l = MessageBox.Show("¿Desea liberar la licencia?", "Mensaje", MessageBoxButtons.YesNo);
                if (l == DialogResult.Yes)
                {
                    sqlLicencia = "UPDATE tblempresa SET Licencia='', Serie='';";
                    mensaje = "Licencia liberada.";
                    button1.Text = "Registrar licencia";
                    txtRegistro.Enabled = true;
                    liberar = false;
                }
            }
            else
            {
                frmControlAsistencia.ShowDialog();
                // Normalized after the dialog closes, so the number as currently typed is used;
                // for example, "Y12-345" gives "8912345".
                var e2 = numeroPatronal(txtRegistro.Text);
                // The typed key must equal the key generated from the serial and the normalized
                // employer number.
                if (licencia == licencias.LicenciaGenerada(serie, e2))
                {
                    // The licence is stored encrypted, not as typed.
                    licencia = dbFuncines.Encrypt(licencia);
                    licencia.Reverse();
                    // Serie has its quotes doubled and a null treated as empty, and the encrypted
                    // licence is inserted as Encrypt returned it.
                    sqlLicencia = "UPDATE tblempresa SET Licencia='" + licencia + "', Serie='" + (serie ?? string.Empty).Replace("'", "''") + "';";
                    mensaje = "Licencia registrada.";
                    button1.Text = "Liberar licencia";
                    liberar = true;
                    txtRegistro.Enabled = false;
                }
                else
                {
                    // Nothing else changes on a failed check, so the user can try again with the
                    // number still editable.
                    mensaje = "Licencia invalida.";
                }
            }
            // The SQL runs only when a branch set it, so declining the release or an invalid key
            // writes nothing.
            if (sqlLicencia.Length > 0)
            {
                dbFuncines.FunicionEjecucion(sqlLicencia);
            }
            // Shown on every path; after a declined release mensaje is still empty, so the box
            // appears with no text.
            MessageBox.Show(mensaje, "Mensaje", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        //VALIDACIÓN DEL NÚMERO PATRONAL QUITANDO LOS GUIONES
        private string numeroPatronal(string numero)
        {
            // Splitting on dashes and joining the pieces makes "A-1" and "A1" normalize alike
            // before the letter pass.
            var split = "";
            var l = "";
            var stringSplit = numero.Split('-');
            for (var i = 0; i < stringSplit.Length; i++)
            {
                split += stringSplit[i];
            }
            // Each letter becomes its decimal character code and digits stay as they are. For
            // example, "A12-34" becomes "651234" and "a" becomes "97".
            foreach (var c in split)
            {
                if (char.IsLetter(c))
                {
                    // Converting a char gives its UTF-16 code, so accented letters turn into
                    // larger numbers, such as 'Ñ' into 209; spaces and other non-letters are
                    // copied unchanged.
                    var ascii = Convert.ToInt32(c);
                    l += ascii;
                }
                else
                {
                    l += c.ToString();
                }
            }
            return l;
        }

        /// <summary>
        /// Disposes the component container, which holds toolTip1, before the base form disposes
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the click, hover and Load handlers, which are the only entry
        /// points into the form's logic. txtRiesgo starts at "0" and txtRegistro accepts at most 20
        /// characters, which bounds what numeroPatronal receives.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(DatosEmpresa));
            lblNomEmp = new Label();
            lblRiesgo = new Label();
            lblRegistro = new Label();
            txtRiesgo = new TextBox();
            txtNomEmp = new TextBox();
            txtRegistro = new TextBox();
            btnGuardar = new Button();
            btnSalirEmpresa = new Button();
            toolTip1 = new ToolTip(components);
            button1 = new Button();
            lblRegimenFiscal = new Label();
            txtCURP = new TextBox();
            lblCURP = new Label();
            txtRegimenFiscal = new TextBox();
            cmbRegimenFiscal = new ComboBox();
            SuspendLayout();
            // 
            // lblNomEmp
            // 
            lblNomEmp.AutoSize = true;
            lblNomEmp.BackColor = Color.Transparent;
            lblNomEmp.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblNomEmp.ForeColor = Color.White;
            lblNomEmp.Location = new Point(22, 33);
            lblNomEmp.Margin = new Padding(4, 0, 4, 0);
            lblNomEmp.Name = "lblNomEmp";
            lblNomEmp.Size = new Size(196, 20);
            lblNomEmp.TabIndex = 0;
            lblNomEmp.Text = "Nombre de la Empresa:";
            // 
            // lblRiesgo
            // 
            lblRiesgo.AutoSize = true;
            lblRiesgo.BackColor = Color.Transparent;
            lblRiesgo.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblRiesgo.ForeColor = Color.White;
            lblRiesgo.Location = new Point(19, 151);
            lblRiesgo.Margin = new Padding(4, 0, 4, 0);
            lblRiesgo.Name = "lblRiesgo";
            lblRiesgo.Size = new Size(160, 20);
            lblRiesgo.TabIndex = 4;
            lblRiesgo.Text = "Riesgo de Trabajo:";
            // 
            // lblRegistro
            // 
            lblRegistro.AutoSize = true;
            lblRegistro.BackColor = Color.Transparent;
            lblRegistro.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblRegistro.ForeColor = Color.White;
            lblRegistro.Location = new Point(19, 112);
            lblRegistro.Margin = new Padding(4, 0, 4, 0);
            lblRegistro.Name = "lblRegistro";
            lblRegistro.Size = new Size(154, 20);
            lblRegistro.TabIndex = 2;
            lblRegistro.Text = "Registro Patronal:";
            // 
            // txtRiesgo
            // 
            txtRiesgo.Location = new Point(216, 151);
            txtRiesgo.Margin = new Padding(4, 5, 4, 5);
            txtRiesgo.Name = "txtRiesgo";
            txtRiesgo.RightToLeft = RightToLeft.Yes;
            txtRiesgo.Size = new Size(287, 20);
            txtRiesgo.TabIndex = 5;
            txtRiesgo.Text = "0";
            // 
            // txtNomEmp
            // 
            txtNomEmp.Location = new Point(216, 35);
            txtNomEmp.Margin = new Padding(4, 5, 4, 5);
            txtNomEmp.Name = "txtNomEmp";
            txtNomEmp.RightToLeft = RightToLeft.No;
            txtNomEmp.Size = new Size(287, 20);
            txtNomEmp.TabIndex = 1;
            txtNomEmp.TextAlign = HorizontalAlignment.Right;
            // 
            // txtRegistro
            // 
            txtRegistro.Location = new Point(216, 112);
            txtRegistro.Margin = new Padding(4, 5, 4, 5);
            txtRegistro.MaxLength = 20;
            txtRegistro.Name = "txtRegistro";
            txtRegistro.RightToLeft = RightToLeft.No;
            txtRegistro.Size = new Size(287, 20);
            txtRegistro.TabIndex = 3;
            txtRegistro.TextAlign = HorizontalAlignment.Right;
            // 
            // btnGuardar
            // 
            btnGuardar.BackgroundImage = Resources.botonMetro112Magenta;
            btnGuardar.BackgroundImageLayout = ImageLayout.Stretch;
            btnGuardar.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnGuardar.ForeColor = Color.White;
            btnGuardar.Location = new Point(391, 242);
            btnGuardar.Margin = new Padding(4, 5, 4, 5);
            btnGuardar.Name = "btnGuardar";
            btnGuardar.Size = new Size(112, 55);
            btnGuardar.TabIndex = 6;
            btnGuardar.Text = "Guardar";
            btnGuardar.UseVisualStyleBackColor = true;
            btnGuardar.Click += new EventHandler(BtnGuardarClick);
            btnGuardar.MouseEnter += new EventHandler(btnGuardar_MouseEnter);
            btnGuardar.MouseLeave += new EventHandler(btnGuardar_MouseLeave);
            // 
            // btnSalirEmpresa
            // 
            btnSalirEmpresa.BackgroundImage = Resources.salirMetro;
            btnSalirEmpresa.Location = new Point(26, 245);
            btnSalirEmpresa.Name = "btnSalirEmpresa";
            btnSalirEmpresa.Size = new Size(50, 50);
            btnSalirEmpresa.TabIndex = 7;
            toolTip1.SetToolTip(btnSalirEmpresa, "Salir");
            btnSalirEmpresa.UseVisualStyleBackColor = true;
            btnSalirEmpresa.Click += new EventHandler(btnSalirEmpresa_Click);
            btnSalirEmpresa.MouseEnter += new EventHandler(btnSalirEmpresa_MouseEnter);
            btnSalirEmpresa.MouseLeave += new EventHandler(btnSalirEmpresa_MouseLeave);
            // 
            // button1
            // 
            button1.BackgroundImage = Resources.botonMetro112Magenta;
            button1.BackgroundImageLayout = ImageLayout.Stretch;
            button1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            button1.ForeColor = Color.White;
            button1.Location = new Point(270, 242);
            button1.Margin = new Padding(4, 5, 4, 5);
            button1.Name = "button1";
            button1.Size = new Size(113, 55);
            button1.TabIndex = 8;
            button1.Text = "Registrar licencia";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(button1_Click);
            button1.MouseEnter += new EventHandler(button1_MouseEnter);
            button1.MouseLeave += new EventHandler(button1_MouseLeave);
            // 
            // lblRegimenFiscal
            // 
            lblRegimenFiscal.AutoSize = true;
            lblRegimenFiscal.BackColor = Color.Transparent;
            lblRegimenFiscal.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblRegimenFiscal.ForeColor = Color.White;
            lblRegimenFiscal.Location = new Point(19, 71);
            lblRegimenFiscal.Margin = new Padding(4, 0, 4, 0);
            lblRegimenFiscal.Name = "lblRegimenFiscal";
            lblRegimenFiscal.Size = new Size(137, 20);
            lblRegimenFiscal.TabIndex = 9;
            lblRegimenFiscal.Text = "Régimen Fiscal:";
            // 
            // txtCURP
            // 
            txtCURP.Location = new Point(216, 189);
            txtCURP.Margin = new Padding(4, 5, 4, 5);
            txtCURP.Name = "txtCURP";
            txtCURP.RightToLeft = RightToLeft.Yes;
            txtCURP.Size = new Size(287, 20);
            txtCURP.TabIndex = 12;
            // 
            // lblCURP
            // 
            lblCURP.AutoSize = true;
            lblCURP.BackColor = Color.Transparent;
            lblCURP.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblCURP.ForeColor = Color.White;
            lblCURP.Location = new Point(19, 189);
            lblCURP.Margin = new Padding(4, 0, 4, 0);
            lblCURP.Name = "lblCURP";
            lblCURP.Size = new Size(68, 20);
            lblCURP.TabIndex = 11;
            lblCURP.Text = "CURP :";
            // 
            // txtRegimenFiscal
            // 
            txtRegimenFiscal.Enabled = false;
            txtRegimenFiscal.Location = new Point(156, 71);
            txtRegimenFiscal.Margin = new Padding(4, 5, 4, 5);
            txtRegimenFiscal.Name = "txtRegimenFiscal";
            txtRegimenFiscal.RightToLeft = RightToLeft.No;
            txtRegimenFiscal.Size = new Size(347, 20);
            txtRegimenFiscal.TabIndex = 13;
            txtRegimenFiscal.TextAlign = HorizontalAlignment.Right;
            // 
            // cmbRegimenFiscal
            // 
            cmbRegimenFiscal.FormattingEnabled = true;
            cmbRegimenFiscal.Location = new Point(156, 72);
            cmbRegimenFiscal.Name = "cmbRegimenFiscal";
            cmbRegimenFiscal.Size = new Size(348, 21);
            cmbRegimenFiscal.TabIndex = 14;
            // 
            // DatosEmpresa
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = Resources.puestosFondo;
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new Size(516, 311);
            Controls.Add(cmbRegimenFiscal);
            Controls.Add(txtRegimenFiscal);
            Controls.Add(txtCURP);
            Controls.Add(lblCURP);
            Controls.Add(lblRegimenFiscal);
            Controls.Add(button1);
            Controls.Add(btnSalirEmpresa);
            Controls.Add(btnGuardar);
            Controls.Add(txtRiesgo);
            Controls.Add(txtNomEmp);
            Controls.Add(txtRegistro);
            Controls.Add(lblNomEmp);
            Controls.Add(lblRiesgo);
            Controls.Add(lblRegistro);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DatosEmpresa";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Datos de la Empresa";
            Load += new EventHandler(DatosEmpresa_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
