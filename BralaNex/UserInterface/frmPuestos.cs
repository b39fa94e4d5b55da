/*
 * Three fields carry the edit state between handlers: bPuesto chooses job or person, bNuevo
 * chooses insert or update, and sId holds the id the schedule is saved under. Picking a job row,
 * Nuevo and Ver horario each set all three and refill the seven-row schedule grid. Guardar checks
 * a job's name and risk class, takes the next ID_PUESTO for a new job and saves through
 * clsFunciones.bGuardaHorario. It then reloads the job list and picks the saved job again. The
 * code treats the risk combo's index as the row index of riesgos.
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
    /// Jobs with their risk class and weekly schedule, and the weekly schedule of one person. The
    /// schedule grid is saved for a job or for a person depending on what was last loaded.
    /// </summary>
    public class frmPuestos : Form
    {
        /// <summary>
        /// Set by clsControles.LlenaGridPuestos to the CLAVE_RIESGO of the last job row it reads.
        /// </summary>
        public static string iIdRiesgo;
        private DataGridView dgvPuestos;
        private DataGridView dgvHorario;
        private TextBox txtNombre;
        private ComboBox cmbRiesgo;
        private TextBox txtPersona;
        private Button btnPersona;
        private Button btnNuevo;
        private Button btnGuardar;
        private Button btnSalir;
        private ToolTip toolTip1;
        private clsControles controles = new clsControles();
        private clsFunciones funciones = new clsFunciones();
        private clsFuncionesBD dbFunciones = new clsFuncionesBD();
        /// <summary>
        /// Kept for the life of the form, because combo indexes are mapped back to ClaveDeRiesgo
        /// through its rows. Its row order must therefore match the combo items.
        /// </summary>
        private DataTable riesgos;
        /// <summary>
        /// What Guardar saves: a job (ID_PUESTO) or a person (ID_PERSONA), new or existing.
        /// </summary>
        private bool bPuesto = true;
        /// <summary>
        /// True until an existing job is picked, a person with stored rows is loaded, or a save
        /// succeeds.
        /// </summary>
        private bool bNuevo = true;
        /// <summary>
        /// Empty for a new job until Guardar fills it with the next id.
        /// </summary>
        private string sId = "";
        private IContainer components = null;

        public frmPuestos()
        {
            InitializeComponent();
        }

        private void frmPuestos_Load(object sender, EventArgs e)
        {
            try
            {
                riesgos = dbFunciones.ObtieneDatosParaDataTable("SELECT * FROM tblRiesgosPuestos");
                controles.LlenaCombo(cmbRiesgo, riesgos, "Descripcion", "ClaveDeRiesgo");
                LlenaPuestos();
                // A table with no rows is passed, so the grid starts from the "00:00" defaults.
                LlenaHorario(new DataTable());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void LlenaPuestos()
        {
            // The grid is emptied before each fill, so a reload after a save starts again from the
            // table's current contents.
            dgvPuestos.Rows.Clear();
            controles.LlenaGridPuestos(dgvPuestos, dbFunciones.ObtieneDatosParaDataTable("SELECT * FROM tblrhpuestos"), false);
        }

        /// <summary>
        /// Shows the seven days with "00:00" and then the stored times.
        /// </summary>
        private void LlenaHorario(DataTable horarios)
        {
            for (var i = 0; i < 7; i++)
            {
                // Columns C2 to C5 hold the two entry and exit times. C1, the day name, keeps the
                // value set when the grid was built.
                for (var c = 2; c <= 5; c++)
                {
                    dgvHorario.Rows[i].Cells["C" + c].Value = "00:00";
                }
            }
            controles.LlenaGridPuestos(dgvHorario, horarios, true);
        }

        private void dgvPuestos_SelectionChanged(object sender, EventArgs e)
        {
            // The grid also changes selection while it is cleared and filled.
            if (dgvPuestos.CurrentRow == null || dgvPuestos.CurrentRow.Cells["C1"].Value == null)
            {
                return;
            }
            try
            {
                var id = dgvPuestos.CurrentRow.Cells["C1"].Value.ToString();
                // LlenaGridPuestos sets iIdRiesgo from the last row it reads, so the picked job is
                // read alone, into a grid of its own.
                using (var puesto = new DataGridView())
                {
                    puesto.Columns.Add("C1", "");
                    puesto.Columns.Add("C2", "");
                    controles.LlenaGridPuestos(puesto, dbFunciones.ObtieneDatosConParametros("SELECT * FROM tblrhpuestos WHERE ID_PUESTO=?", id), false);
                }
                // Clearing first means a key with no match in riesgos leaves no class selected
                // rather than the previous job's class. If several rows share the key, the last
                // match wins because the loop does not stop.
                cmbRiesgo.SelectedIndex = -1;
                for (var i = 0; i < riesgos.Rows.Count; i++)
                {
                    if (riesgos.Rows[i]["ClaveDeRiesgo"].ToString() == iIdRiesgo)
                    {
                        cmbRiesgo.SelectedIndex = i;
                    }
                }
                txtNombre.Text = dgvPuestos.CurrentRow.Cells["C2"].Value.ToString();
                LlenaHorario(dbFunciones.ObtieneDatosConParametros("SELECT * FROM tblrhhorarios WHERE ID_PUESTO=?", id));
                // The mode and id are set only after every read has succeeded. An exception leaves
                // the previous mode and id, even though the name and grid may already show the new
                // job.
                bPuesto = true;
                bNuevo = false;
                sId = id;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnNuevo_Click(object sender, EventArgs e)
        {
            txtNombre.Text = "";
            cmbRiesgo.SelectedIndex = -1;
            LlenaHorario(new DataTable());
            bPuesto = true;
            bNuevo = true;
            sId = "";
        }

        private void btnPersona_Click(object sender, EventArgs e)
        {
            // Job schedule rows have an empty ID_PERSONA, so an empty id would show those.
            if (txtPersona.Text.Length == 0)
            {
                MessageBox.Show("Falta Información", "Escriba el Id de la persona", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            try
            {
                var horarios = dbFunciones.ObtieneDatosConParametros("SELECT * FROM tblrhhorarios WHERE ID_PERSONA=?", txtPersona.Text);
                LlenaHorario(horarios);
                bPuesto = false;
                // A person with no stored rows gets a new schedule; one or more rows means an
                // update. The name box and risk combo are not touched for a person.
                bNuevo = horarios.Rows.Count == 0;
                sId = txtPersona.Text;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnGuardar_Click(object sender, EventArgs e)
        {
            // Name and risk class are required only for a job. A person's schedule is saved with
            // whatever the name box holds and class 0.
            if (bPuesto && (txtNombre.Text.Length == 0 || cmbRiesgo.SelectedIndex < 0))
            {
                MessageBox.Show("Falta Información", "Todos los Campos son Obligatorios", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            try
            {
                // bGuardaHorario writes the schedule with the id given, so a new job gets the id
                // its row will have.
                if (bPuesto && bNuevo)
                {
                    // The next id is the table's maximum plus one, or 1 when the table is empty:
                    // with jobs 1, 2 and 5, the new job gets 6.
                    sId = dbFunciones.DevuelveUnSoloRegistro("SELECT IFNULL(MAX(ID_PUESTO), 0) + 1 FROM tblrhpuestos");
                }
                // For a job, the check above guarantees SelectedIndex is at least 0, so the index
                // into riesgos is in range.
                var clave = bPuesto ? Convert.ToInt32(riesgos.Rows[cmbRiesgo.SelectedIndex]["ClaveDeRiesgo"]) : 0;
                if (funciones.bGuardaHorario(dgvHorario, bPuesto, bNuevo, txtNombre.Text, sId, clave))
                {
                    // After a save, later saves update the same id, including a job that was just
                    // created.
                    bNuevo = false;
                    if (bPuesto)
                    {
                        // The list is read again and the saved job picked, which shows it as stored.
                        var id = sId;
                        // Clearing and refilling the list can fire SelectionChanged, which
                        // overwrites sId. That is why the id was copied just before this call.
                        LlenaPuestos();
                        foreach (DataGridViewRow fila in dgvPuestos.Rows)
                        {
                            if (fila.Cells["C1"].Value.ToString() == id)
                            {
                                // Setting CurrentCell fires SelectionChanged, which reloads this
                                // job's name, class and schedule and sets the state to update it.
                                dgvPuestos.CurrentCell = fila.Cells["C1"];
                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show("No se pudo guardar el horario.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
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
            // dgvPuestos
            // 
            dgvPuestos = new DataGridView();
            dgvPuestos.AllowUserToAddRows = false;
            dgvPuestos.AllowUserToDeleteRows = false;
            dgvPuestos.ReadOnly = true;
            dgvPuestos.RowHeadersVisible = false;
            dgvPuestos.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvPuestos.MultiSelect = false;
            dgvPuestos.Columns.Add("C1", "Clave");
            dgvPuestos.Columns.Add("C2", "Puesto");
            dgvPuestos.Columns["C1"].Width = 60;
            dgvPuestos.Columns["C2"].Width = 215;
            dgvPuestos.Location = new Point(20, 20);
            dgvPuestos.Name = "dgvPuestos";
            dgvPuestos.Size = new Size(300, 390);
            dgvPuestos.SelectionChanged += new EventHandler(dgvPuestos_SelectionChanged);
            Controls.Add(dgvPuestos);
            // 
            // txtNombre, cmbRiesgo
            // 
            Controls.Add(Estilo.Etiqueta("", "Puesto:", 340, 20));
            txtNombre = new TextBox();
            txtNombre.Location = new Point(500, 20);
            txtNombre.MaxLength = 40;
            txtNombre.Name = "txtNombre";
            txtNombre.Size = new Size(300, 20);
            Controls.Add(txtNombre);
            Controls.Add(Estilo.Etiqueta("", "Clase de riesgo:", 340, 55));
            cmbRiesgo = new ComboBox();
            cmbRiesgo.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbRiesgo.Location = new Point(500, 55);
            cmbRiesgo.Name = "cmbRiesgo";
            cmbRiesgo.Size = new Size(300, 21);
            Controls.Add(cmbRiesgo);
            // 
            // dgvHorario: row 0 is Monday, as bGuardaHorario saves row i as DIA i + 1.
            // 
            dgvHorario = new DataGridView();
            dgvHorario.AllowUserToAddRows = false;
            dgvHorario.AllowUserToDeleteRows = false;
            dgvHorario.RowHeadersVisible = false;
            dgvHorario.Columns.Add("C1", "Día");
            dgvHorario.Columns.Add("C2", "Entrada 1");
            dgvHorario.Columns.Add("C3", "Salida 1");
            dgvHorario.Columns.Add("C4", "Entrada 2");
            dgvHorario.Columns.Add("C5", "Salida 2");
            dgvHorario.Columns["C1"].ReadOnly = true;
            foreach (var dia in new[] { "Lunes", "Martes", "Miércoles", "Jueves", "Viernes", "Sábado", "Domingo" })
            {
                dgvHorario.Rows.Add(dia);
            }
            dgvHorario.Location = new Point(340, 95);
            dgvHorario.Name = "dgvHorario";
            dgvHorario.Size = new Size(505, 185);
            Controls.Add(dgvHorario);
            // 
            // txtPersona, btnPersona
            // 
            Controls.Add(Estilo.Etiqueta("", "Persona (Id):", 340, 310));
            txtPersona = new TextBox();
            txtPersona.Location = new Point(500, 310);
            txtPersona.MaxLength = 16;
            txtPersona.Name = "txtPersona";
            txtPersona.Size = new Size(150, 20);
            Controls.Add(txtPersona);
            btnPersona = Estilo.Boton("btnPersona", "Ver horario", 670, 295, 112, btnPersona_Click);
            Controls.Add(btnPersona);
            btnNuevo = Estilo.Boton("btnNuevo", "Nuevo", 613, 425, 112, btnNuevo_Click);
            Controls.Add(btnNuevo);
            btnGuardar = Estilo.Boton("btnGuardar", "Guardar", 733, 425, 112, btnGuardar_Click);
            Controls.Add(btnGuardar);
            // 
            // btnSalir
            // 
            btnSalir = Estilo.Salir(toolTip1, 20, 430, btnSalir_Click);
            Controls.Add(btnSalir);
            // 
            // frmPuestos
            // 
            Estilo.Ventana(this);
            ClientSize = new Size(865, 495);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmPuestos";
            Text = "Puestos y Horarios";
            Load += new EventHandler(frmPuestos_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
