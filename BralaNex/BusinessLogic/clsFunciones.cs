using System;
using System.Data;
using BralaNex.DataBase;
using System.Windows.Forms;
using System.Collections;
using Microsoft.Win32;
using System.Globalization;

namespace BralaNex.BusinessLogic
{
    /// <summary>
    /// Esta clase contiene funciones que ayudan para mostrar y guardar datos en la base de datos.
    /// </summary>
    class clsFunciones
    {
        public static DataTable dtID;
        public static DataTable dtFECHA;
        public static DataTable dtIncidencia;
        public static DataTable dtTiposIncidencia;

        public enum DataSourceType { System, User }

        clsFuncionesBD funcionesBD = new clsFuncionesBD();
        CultureInfo ci = new CultureInfo("Es-Es");

        /// <summary>
        /// Escapa los caracteres especiales de un valor de texto que se incluye en una consulta
        /// </summary>
        private static string sEscapaCadena(string valor)
        {
            if (valor == null)
            {
                return valor;
            }
            // Backslashes are doubled for MySQL string escapes and single quotes are doubled for
            // the SQL literal. Example: O'Neil becomes O''Neil and a\b becomes a\\b. Null is
            // returned unchanged.
            return valor.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Convierte un valor numérico o lógico en el literal que se incluye en una consulta
        /// </summary>
        private static string sValorNumerico(string valor)
        {
            bool bValor;
            // Booleans are tried first, so "True" and "False" become 1 and 0.
            if (bool.TryParse(valor, out bValor))
            {
                return bValor ? "1" : "0";
            }
            decimal dValor;
            // Only an optional sign, digits and a dot decimal point are accepted, in invariant
            // culture, with surrounding spaces allowed. Example: " -3 " gives "-3" and "12.50"
            // stays "12.50". "1,5" and "1e3" fail.
            if (decimal.TryParse(valor, NumberStyles.Integer | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dValor))
            {
                return dValor.ToString(CultureInfo.InvariantCulture);
            }
            // Null, empty or non-numeric text ends here. The statement is never built, and the
            // callers' catch blocks turn the exception into a false result.
            throw new FormatException("El valor no es numérico.");
        }

        #region ODBC
        /// <summary>
        /// función para revisar lo dns que estan dado de alta
        /// </summary>
        /// <returns>lista ordenada con los dsn de Mysql</returns>
        public SortedList ObtieneDSNs()
        {
            //regresa los conectores odbc instalados en el equipo
            SortedList odbcsources = new SortedList();
            //Busca el registro de sofware 
            RegistryKey rkSoftware = Registry.CurrentUser.OpenSubKey("Software");
            // Only the current user's registry is read, so every DSN found is tagged as User.
            if (rkSoftware != null)
            {
                // Each level reuses the same variable. If any level is missing, the walk stops and
                // an empty list is returned.
                rkSoftware = rkSoftware.OpenSubKey("ODBC");
                if (rkSoftware != null)
                {
                    rkSoftware = rkSoftware.OpenSubKey("ODBC.INI");
                    if (rkSoftware != null)
                    {
                        rkSoftware = rkSoftware.OpenSubKey("ODBC Data Sources");
                        if (rkSoftware != null)
                        {
                            string _strkey;
                            // Value names under "ODBC Data Sources" are the DSN names. They are
                            // unique within the key, so Add never meets a duplicate, and the list
                            // stays sorted by name.
                            string[] names = rkSoftware.GetValueNames();

                            for (int i = 0; i < names.Length; i++)
                            {
                                //Obtiene cada valor del nombre y ademas si la encuentra el dsn es Mysql la agrega a una lista
                                _strkey = names[i];
                                if (mysql(_strkey))
                                {
                                    odbcsources.Add(_strkey, DataSourceType.User);
                                }
                            }
                        }
                        // Cierra el registro
                        try { rkSoftware.Close(); }
                        catch (Exception) { }
                    }
                }
            }
            return odbcsources;
        }

        /// <summary>
        /// Revisa si el dns que encontro es Mysql.
        /// </summary>
        /// <param name="clave">El nombre del dns</param>
        /// <returns>True o false dependiendo de el resultado</returns>
        public bool mysql(string clave)
        {
            bool bResultado = false;
            //Busca el driver relacionado al DNS
            RegistryKey rkODBC = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ODBC\ODBC.INI\" + clave, true);

            // A missing key or Driver value converts to an empty string, which matches nothing.
            string sTextoDSN = Convert.ToString(rkODBC?.GetValue("Driver"));
            rkODBC?.Close();
            //Busca en la cadena mostrada la cadena driver y mysql
            string[] sdriver = sTextoDSN.Split('\\');
            //Comparamos el valor del driver
            for (int i = 0; i < sdriver.Length; i++)
            {
                // A piece must be longer than six characters and start with lowercase "myodbc".
                // Any matching piece sets the result.
                if (sdriver[i].Length > 6)
                if (sdriver[i].Substring(0, 6) == "myodbc")
                {
                    bResultado = true;
                }
            }
            return bResultado;
        }
        #endregion

        #region Horario
        /// <summary>
        /// Guardar horario
        /// </summary>
        public bool bGuardaHorario(DataGridView dgvPuestos, bool bPuesto, bool bEsNuevoRegistro, string sDescripcion, string sId, int iClaveRiesgo)
        {
            // For a new record, sId is used as given for the schedule rows. No id is read back
            // from the job INSERT, so the caller must supply the id the job row will have.
            try
            {
                string sMensaje, sTitulo;

                if (bEsNuevoRegistro) //Depende si se guardara un nuevo
                {
                    if (bPuesto) //Depende si se guarda o actualiza por puesto o gerente
                    {
                        this.funcionesBD.FunicionEjecucion("INSERT INTO tblRHPuestos (NOMBRE_PUESTO, CLAVE_RIESGO) VALUES ('"
                            + sEscapaCadena(sDescripcion) + "', " + iClaveRiesgo + ");");
                    }
                    this.GuardaHorario(dgvPuestos, sId, bPuesto);
                    sMensaje = "Los datos fueron guardados.";
                    sTitulo = "Guarda";
                }
                else
                {
                    if (bPuesto) //Depende si se guarda o actualiza por puesto o gerente
                    {
                        this.funcionesBD.FunicionEjecucion("UPDATE tblRHPuestos SET NOMBRE_PUESTO='" + sEscapaCadena(sDescripcion) + "', CLAVE_RIESGO=" + iClaveRiesgo + " WHERE ID_PUESTO=" + sValorNumerico(sId));
                    }
                    this.ActualizaHorario(dgvPuestos, sId, bPuesto);
                    sMensaje = "Los datos fueron actualizados.";
                    sTitulo = "Actualiza";
                }
                // The confirmation appears only after every statement succeeded. Any exception
                // skips it and returns false with no message, and statements already run are not
                // undone here.
                MessageBox.Show(sMensaje, sTitulo, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same as the overload above, except CLAVE_RIESGO is never written.
        /// </summary>
        public bool bGuardaHorario(DataGridView dgvPuestos, bool bPuesto, bool bEsNuevoRegistro, string sDescripcion, string sId)
        {
            try
            {
                string sMensaje, sTitulo;

                if (bEsNuevoRegistro) //Depende si se guardara un nuevo
                {
                    if (bPuesto) //Depende si se guarda o actualiza por puesto o gerente
                    {
                        this.funcionesBD.FunicionEjecucion("INSERT INTO tblRHPuestos (NOMBRE_PUESTO) VALUES ('"
                            + sEscapaCadena(sDescripcion) + "');");
                    }
                    this.GuardaHorario(dgvPuestos, sId, bPuesto);
                    sMensaje = "Los datos fueron guardados.";
                    sTitulo = "Guarda";
                }
                else
                {
                    if (bPuesto) //Depende si se guarda o actualiza por puesto o gerente
                    {
                        this.funcionesBD.FunicionEjecucion("UPDATE tblRHPuestos SET NOMBRE_PUESTO='" + sEscapaCadena(sDescripcion) + "' WHERE ID_PUESTO=" + sValorNumerico(sId));
                    }
                    this.ActualizaHorario(dgvPuestos, sId, bPuesto);
                    sMensaje = "Los datos fueron actualizados.";
                    sTitulo = "Actualiza";
                }
                MessageBox.Show(sMensaje, sTitulo, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// /// Nuevo guardado de horarios
        /// </summary>
        /// <param name="dgvPuestos"></param>
        /// <param name="sId"></param>
        /// <param name="bPuesto"></param>
        private void GuardaHorario(DataGridView dgvPuestos, string sId, bool bPuesto)
        {
            String HoraE1, HoraE2, HoraS1, HoraS2;
            // Row index i is saved as DIA = i + 1. Row 0 must therefore be Monday and row 6
            // Sunday, matching the numbering Dia() returns for clock-ins.
            for (int i = 0; i < dgvPuestos.Rows.Count; i++)
            {
                // C2 and C4 go into the entry columns, C3 and C5 into the exit columns. Every cell
                // must hold a value: a null Value throws and stops the loop, and days already
                // written stay in the table.
                HoraE1 = sEscapaCadena(dgvPuestos.Rows[i].Cells["C2"].Value.ToString());
                HoraE2 = sEscapaCadena(dgvPuestos.Rows[i].Cells["C4"].Value.ToString());
                HoraS1 = sEscapaCadena(dgvPuestos.Rows[i].Cells["C3"].Value.ToString());
                HoraS2 = sEscapaCadena(dgvPuestos.Rows[i].Cells["C5"].Value.ToString());
                // A day with all four times at "00:00" counts as having no schedule, and no row is
                // written. The check is on text, so "0:00" or "00:00:00" count as set.
                if (HoraE1 != "00:00" || HoraE2 != "00:00" || HoraS1 != "00:00" || HoraS2 != "00:00")
                {
                    // If only the second entry is filled, it is moved into the first slot.
                    // Incidencia compares the day's first clock-in with HORA_ENTRADA1, so this
                    // keeps it there. Example: E1 00:00, E2 14:00 becomes E1 14:00, E2 00:00.
                    if (HoraE1 == "00:00" && HoraE2 != "00:00")
                    {
                        HoraE1 = HoraE2;
                        HoraE2 = "00:00";
                    }

                    // Exits are shifted the same way, independently of entries.
                    if (HoraS1 == "00:00" && HoraS2 != "00:00")
                    {
                        HoraS1 = HoraS2;
                        HoraS2 = "00:00";
                    }

                    if (bPuesto) //Depende si se guarda o actualiza por puesto o gerente
                    {
                        // Job schedules are keyed by numeric ID_PUESTO and employee schedules by
                        // quoted ID_PERSONA text.
                        this.funcionesBD.FunicionEjecucion("INSERT INTO tblRHHorarios (ID_PUESTO,DIA,HORA_ENTRADA1,HORA_SALIDA1,HORA_ENTRADA2,HORA_SALIDA2) VALUES ("
                           + sValorNumerico(sId) + "," + (i + 1) + ",'" + HoraE1 + "','" + HoraS1 + "','" + HoraE2 + "','" + HoraS2 + "');");
                    }
                    else
                    {
                        this.funcionesBD.FunicionEjecucion("INSERT INTO tblRHHorarios (ID_PERSONA,DIA,HORA_ENTRADA1,HORA_SALIDA1,HORA_ENTRADA2,HORA_SALIDA2) VALUES ('"
                          + sEscapaCadena(sId) + "'," + (i + 1) + ",'" + HoraE1 + "','" + HoraS1 + "','" + HoraE2 + "','" + HoraS2 + "');");
                    } 
                }
            }
        }

        /// <summary>
        /// Works as a per-day upsert. A day with any time set is inserted or updated, and a day
        /// with all four times at "00:00" has its row deleted. Clearing a day in the grid therefore
        /// removes it.
        /// </summary>
        private void ActualizaHorario(DataGridView dgvPuestos, string sId, bool bPuesto)
        {
            String HoraE1, HoraE2, HoraS1, HoraS2;
            for (int i = 0; i < dgvPuestos.Rows.Count; i++)
            {
                HoraE1 = sEscapaCadena(dgvPuestos.Rows[i].Cells["C2"].Value.ToString());
                HoraE2 = sEscapaCadena(dgvPuestos.Rows[i].Cells["C4"].Value.ToString());
                HoraS1 = sEscapaCadena(dgvPuestos.Rows[i].Cells["C3"].Value.ToString());
                HoraS2 = sEscapaCadena(dgvPuestos.Rows[i].Cells["C5"].Value.ToString());
                if (HoraE1 != "00:00" || HoraE2 != "00:00" || HoraS1 != "00:00" || HoraS2 != "00:00")
                {
                    if (HoraE1 == "00:00" && HoraE2 != "00:00")
                    {
                        HoraE1 = HoraE2;
                        HoraE2 = "00:00";
                    }

                    if (HoraS1 == "00:00" && HoraS2 != "00:00")
                    {
                        HoraS1 = HoraS2;
                        HoraS2 = "00:00";
                    }

                    if (bPuesto) //Depende si se guarda o actualiza por puesto o gerente
                    {
                        // The count comes back as text and is compared with "0". Any other value
                        // leads to an UPDATE, which touches every row for that id and day.
                        if (this.funcionesBD.DevuelveUnSoloRegistro("SELECT COUNT(ID_PUESTO) fROM tblRHHorarios WHERE ID_PUESTO=" + sValorNumerico(sId) + " AND DIA=" + (i + 1)) == "0")
                        {
                            this.funcionesBD.FunicionEjecucion("INSERT INTO tblRHHorarios (ID_PUESTO,DIA,HORA_ENTRADA1,HORA_SALIDA1,HORA_ENTRADA2,HORA_SALIDA2) VALUES ("
                            + sValorNumerico(sId) + "," + (i + 1) + ",'" + HoraE1 + "','" + HoraS1 + "','" + HoraE2 + "','" + HoraS2 + "');");
                        }
                        else
                        {
                            this.funcionesBD.FunicionEjecucion("UPDATE tblRHHorarios SET HORA_ENTRADA1='" + HoraE1 + "', HORA_SALIDA1='" + HoraS1 + "', "
                            + "HORA_ENTRADA2='" + HoraE2 + "', HORA_SALIDA2='" + HoraS2 + "' WHERE ID_PUESTO=" + sValorNumerico(sId) + " AND DIA=" + (i + 1));
                        }
                    }
                    else
                    {
                        if (this.funcionesBD.DevuelveUnSoloRegistro("SELECT COUNT(ID_PERSONA) fROM tblRHHorarios WHERE ID_PERSONA='" + sEscapaCadena(sId) + "' AND DIA=" + (i + 1)) == "0")
                        {
                            this.funcionesBD.FunicionEjecucion("INSERT INTO tblRHHorarios (ID_PERSONA,DIA,HORA_ENTRADA1,HORA_SALIDA1,HORA_ENTRADA2,HORA_SALIDA2) VALUES ('"
                          + sEscapaCadena(sId) + "'," + (i + 1) + ",'" + HoraE1 + "','" + HoraS1 + "','" + HoraE2 + "','" + HoraS2 + "');");
                        }
                        else
                        {
                            this.funcionesBD.FunicionEjecucion("UPDATE tblRHHorarios SET HORA_ENTRADA1='" + HoraE1 + "', HORA_SALIDA1='" + HoraS1 + "', "
                            + "HORA_ENTRADA2='" + HoraE2 + "', HORA_SALIDA2='" + HoraS2 + "' WHERE ID_PERSONA='" + sEscapaCadena(sId) + "' AND DIA=" + (i + 1));
                        }
                    }
                }
                else
                {
                    if (bPuesto) //Depende si se guarda o actualiza por puesto o gerente
                    {
                        this.funcionesBD.FunicionEjecucion("DELETE FROM tblRHHorarios WHERE ID_PUESTO=" + sValorNumerico(sId) + " AND DIA=" + (i + 1));
                    }
                    else
                    {
                        this.funcionesBD.FunicionEjecucion("DELETE FROM tblRHHorarios WHERE ID_PERSONA='" + sEscapaCadena(sId) + "' AND DIA=" + (i + 1));
                    }
                }
            }
        }
        #endregion

        #region Registros
        public bool bGuardaRegistro(string sIdPersona, DateTime dtFecha,out int iTipoEntrada)
        {
            // Month and day are zero-padded, so the text is yyyy-MM-dd whatever the current
            // culture is.
            string sFecha = dtFecha.Year.ToString("0000") + "-" + dtFecha.Month.ToString("00") + "-" + dtFecha.Day.ToString("00"); //Año-Mes-Dia
            int iDia = this.Dia(dtFecha);//obtiene el dia de acuerdo a la fecha que le pasemos
            // Incidencia counts the day's existing records before this one is inserted. That count
            // is this record's position in the day (0 = first entry, 1 = first exit, 2 = second
            // entry, 3 = second exit), so it must run before the INSERT below.
            int incidencia = this.Incidencia(dtFecha, sIdPersona, iDia, out iTipoEntrada);
            // A day with no schedule returns -1, and such records are stored with incidence 2.
            if (incidencia < 0)
            {
                incidencia = 2;
            }
            try
            {
                this.funcionesBD.FunicionEjecucion("INSERT INTO tblRHRegistros (ID_PERSONA, FECHA, DIA, HORA, TIPO, INCIDENCIA) VALUES ('"
                + sEscapaCadena(sIdPersona) + "', '" + sFecha + "', " + iDia + ", '" + dtFecha.TimeOfDay.ToString().Substring(0,8) + "', " + iTipoEntrada + ", " + incidencia + ");");
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Devuelve el número de día evaluando el día actual elegido
        /// </summary>
        public int Dia(DateTime dtFecha)
        {
            // Monday is 1 and Sunday is 7, unlike DayOfWeek where Sunday is 0. DIA in
            // tblRHHorarios and tblRHRegistros uses this numbering.
            int iDia = 0;
            switch (dtFecha.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    iDia = 1;
                    break;
                case DayOfWeek.Tuesday:
                    iDia = 2;
                    break;
                case DayOfWeek.Wednesday:
                    iDia = 3;
                    break;
                case DayOfWeek.Thursday:
                    iDia = 4;
                    break;
                case DayOfWeek.Friday:
                    iDia = 5;
                    break;
                case DayOfWeek.Saturday:
                    iDia = 6;
                    break;
                case DayOfWeek.Sunday:
                    iDia = 7;
                    break;
            }
            return iDia;
        }
        /// <summary>
        /// Determina la incidencia y el tipo (entrada o salida) de un registro
        /// comparándolo con el horario del empleado para ese día
        /// </summary>
        /// <returns>La incidencia del registro, -1 si no tiene horario</returns>
        private int Incidencia( DateTime dtFecha, string IdPersona, int Dia,out int iTipo)
        {
            int incidencia = -1;
            // Counts the person's records for the date of dtFecha. That count decides which
            // schedule slot is checked below and whether the record is an entry or an exit.
            int iTotalRegistros = Convert.ToInt32(this.funcionesBD.DevuelveUnSoloRegistro("SELECT COUNT(ID_PERSONA) FROM tblRHRegistros WHERE ID_PERSONA='"
                + sEscapaCadena(IdPersona) + "' AND FECHA='" + dtFecha.ToString("yyyy-MM-dd") + "'"));

            // This default is always overwritten below, so callers receive only 0 or 1.
            iTipo = -1; //Valor default sin compara
            //Encuentra a qué hora se supone que el empleado debe entrar y salir
            DataTable _horarios = funcionesBD.ObtieneDatosParaDataTable("SELECT HORA_ENTRADA1, HORA_ENTRADA2, HORA_SALIDA1, HORA_SALIDA2 FROM tblRHHorarios WHERE ID_PERSONA='"
            + sEscapaCadena(IdPersona) + "' AND DIA=" + Dia);
            //Si si tiene una lista de horarios 
            if (_horarios.Rows.Count > 0)
            {
                DateTime hora;
                // A fifth or later record in the same day matches no case, so the incidence stays
                // -1.
                switch (iTotalRegistros)
                {
                    case 0://Entrada 1
                        // A time-only text converts to that time on the current date, so dtFecha
                        // is compared against today's date with the scheduled hour.
                        hora = Convert.ToDateTime(_horarios.Rows[0]["HORA_ENTRADA1"].ToString());
                        if (bCumpleaños(IdPersona, dtFecha))//Revisamos si cumple años
                        {
                            // An entry is late only after the scheduled time plus iRetardo
                            // minutes, plus iCumpleaños more on the birthday. Example: entry
                            // 09:00, iRetardo 10, iCumpleaños 15 gives a limit of 09:25 on the
                            // birthday and 09:10 otherwise.
                            hora = hora.AddMinutes(clsXml.iRetardo+clsXml.iCumpleaños);//Se incrementa la tolerancia en los minutos del xml
                        }
                        else
                        {
                            hora = hora.AddMinutes(clsXml.iRetardo);//Se incrementa la tolerancia en los minutos del xml
                        }

                        // A record exactly at the limit counts as on time, because the difference
                        // is 0.
                        if ((dtFecha - hora).TotalMinutes <= 0) //En caso de que el registro se hiciera antes de la hora
                        {
                            incidencia = 0;
                        }
                        else
                        {
                            incidencia = 1; //TARDANZA
                        }
                        break;
                    case 1://Salida 1
                        hora = Convert.ToDateTime(_horarios.Rows[0]["HORA_SALIDA1"].ToString());
                        if (bCumpleaños(IdPersona, dtFecha))//Revisamos si cumple años
                        {
                            hora = hora.AddMinutes(clsXml.iTiempoExtra+clsXml.iCumpleaños);//Se incrementa la tolerancia en los minutos del xml
                        }
                        else
                        {
                            // The exit limit is the scheduled exit plus iTiempoExtra minutes,
                            // plus iCumpleaños more on the birthday. Example: exit 18:00 with
                            // iTiempoExtra 30 gives incidence 2 only for clock-outs after 18:30.
                            hora = hora.AddMinutes(clsXml.iTiempoExtra);//Se incrementa la tolerancia en los minutos del xml
                        }
                        if ((dtFecha - hora).TotalMinutes <= 0) //En caso de que el registro se hiciera antes de la hora
                        {
                            incidencia = 0;
                        }
                        else
                        {
                            incidencia = 2; //TARDANZA
                        }
                        break;
                    case 2://Entrada 2
                        hora = Convert.ToDateTime(_horarios.Rows[0]["HORA_ENTRADA2"].ToString());
                        if (bCumpleaños(IdPersona, dtFecha))//Revisamos si cumple años
                        {
                            hora = hora.AddMinutes(clsXml.iRetardo+clsXml.iCumpleaños);//Se incrementa la tolerancia en los minutos del xml
                        }
                        else
                        {
                            hora = hora.AddMinutes(clsXml.iRetardo);//Se incrementa la tolerancia en los minutos del xml
                        }

                        if ((dtFecha - hora).TotalMinutes <= 0) //En caso de que el registro se hiciera antes de la hora
                        {
                            incidencia = 0;
                        }
                        else
                        {
                            incidencia = 1; //TARDANZA
                        }
                        break;
                    case 3://Salida 2
                        hora = Convert.ToDateTime(_horarios.Rows[0]["HORA_SALIDA2"].ToString());
                        if (bCumpleaños(IdPersona, dtFecha))//Revisamos si cumple años
                        {
                            hora = hora.AddMinutes(clsXml.iTiempoExtra+clsXml.iCumpleaños);//Se incrementa la tolerancia en los minutos del xml
                        }
                        else
                        {
                            hora = hora.AddMinutes(clsXml.iTiempoExtra);//Se incrementa la tolerancia en los minutos del xml
                        }

                        if ((dtFecha - hora).TotalMinutes <= 0) //En caso de que el registro se hiciera antes de la hora
                        {
                            incidencia = 0;
                        }
                        else
                        {
                            incidencia = 2; //TARDANZA
                        }
                        break;
                }
            }

            //Determinamos el tipo de registro
            if (iTotalRegistros % 2 == 0)
            {
                iTipo = 0; //entrada
            }
            else
            {
                iTipo = 1; //salida
            }
            return incidencia;
        }

        /// <summary>
        /// Encuentra si es el cumpleaño del Empleado, Para ponerle tiempo de tolerancia extra
        /// </summary>
        /// <param name="sIdPersona">recibe el id de la persona</param>
        /// <param name="FechaComparar">Recibe la fecha en que se hizo el registro</param>
        /// <returns>Regresa si es cumpleaños o no</returns>
        public bool bCumpleaños(string sIdPersona, DateTime FechaComparar)
        {
            bool bCumple;
            // Only day and month are compared, so the birth year is ignored. Someone born on 29
            // February only matches in leap years.
            if (Convert.ToDateTime(funcionesBD.DevuelveUnSoloRegistro("SELECT FECHA_NACIMIENTO FROM tblRHPersonas WHERE ID_PERSONA='" + sEscapaCadena(sIdPersona) + "'")) //Obtenemos la fecha de nacimiento del empleado
                .ToString("dd-MM") == FechaComparar.ToString("dd-MM")) //le damos formato a la fecha para comparar  
            {
                bCumple = true;//Si es igual se le pondra el tiempo extra
            }
            else
            {
                bCumple = false; //No cumple años
            }
            return bCumple;
        }
        #endregion

        #region Funciones
        /// <summary>
        /// Función sReemplazarCadena para formatear las cadenas que vienen con espacios por ejemplo
        /// </summary>
        /// <returns>la cadena procesada</returns>
        public string sReemplazarCadena(string cadenaOriginal, string cadenaBuscada, string cadenaReemplazante)
        {
            //Reemplazando el texto
            return cadenaOriginal.Replace(cadenaBuscada, cadenaReemplazante);
        }
       
        /// <summary>
        /// Obtiene el día de acuerdo al valor que venga de un control datetimepicker
        /// </summary>
        /// <param name="fecha">Se le pasa el control</param>
        /// <returns>El día</returns>
        public string sDia(DateTimePicker fecha)
        {
            // The Spanish culture gives lowercase day names. Only the first letter is uppercased,
            // so "miércoles" becomes "Miércoles".
            return ci.DateTimeFormat.GetDayName(fecha.Value.DayOfWeek).ToUpper().ToCharArray()[0] + ci.DateTimeFormat.GetDayName(fecha.Value.DayOfWeek).Substring(1);
        }
                
        /// <summary>
        /// Ubica la ruta de la foto en un string de acuerdo a la consulta
        /// </summary>
        /// <param name="idPersona">Obtiene el Id de la persona</param>
        /// <returns>la ruta de la foto</returns>
        public string sRutaFoto(string idPersona)
        {
            string sRuta = funcionesBD.DevuelveUnSoloRegistro("SELECT IMAGEN_PERFIL FROM tblRHPersonas WHERE ID_PERSONA='" + sEscapaCadena(idPersona)  + "';");
            //Nota necesario colocar el separador del sistema (la diagonal invertida en Windows) porque la imagen sale en un picture box
            sRuta = this.sReemplazarCadena(sRuta, @"/", System.IO.Path.DirectorySeparatorChar.ToString()); //cambia la diagonal
            return sRuta;
        }
        #endregion

        #region Guardar
        public bool bGuardaTipoIncidencia(bool bActualiza, string nombre,string tipo, string sId, string ISB, string Tipos)
        {
            try
            {
                string sMensaje, sTitulo;
                if (!bActualiza) //Depende si se guardara un nuevo
                {

                    // ISB and Tipos must be numeric or "True"/"False". Unlike the schedule saves,
                    // errors here are shown to the user.
                    this.funcionesBD.FunicionEjecucion("INSERT INTO tblrhtipoincidencias (NOMBRE_INCIDENCIA, TipoIncidencia, INTEGRA_SALARIO_BASE, TIPO) VALUES ('"
                            + sEscapaCadena(nombre) + "', '" + sEscapaCadena(tipo) + "', " + sValorNumerico(ISB) + ", " + sValorNumerico(Tipos) + ");");                    
                    sMensaje = "Los datos fueron guardados.";
                    sTitulo = "Guarda";
                }
                else
                {
                    this.funcionesBD.FunicionEjecucion("UPDATE tblrhtipoincidencias SET NOMBRE_INCIDENCIA='" + sEscapaCadena(nombre) + "', TipoIncidencia='" + sEscapaCadena(tipo) + "' "
                        + ", INTEGRA_SALARIO_BASE=" + sValorNumerico(ISB) + ", TIPO=" + sValorNumerico(Tipos) + " WHERE ID_INCIDENCIA=" + sValorNumerico(sId));                    
                    sMensaje = "Los datos fueron actualizados.";
                    sTitulo = "Actualiza";                    
                }
                MessageBox.Show(sMensaje, sTitulo, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return true;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        public bool bGuardaDepartamentos(bool bActualiza, string sId, string nombre)
        {
            try
            {
                string sMensaje, sTitulo;
                if (!bActualiza) //Depende si se guardara un nuevo
                {

                    // The department id comes from the caller and is not generated here.
                    this.funcionesBD.FunicionEjecucion("INSERT INTO tblrhDepartamentos (Id, Nombre) VALUES ("
                            + sValorNumerico(sId) + ", '" + sEscapaCadena(nombre) + "');");
                    sMensaje = "Los datos fueron guardados.";
                    sTitulo = "Guarda";
                }
                else
                {
                    // Id is set to its own value, so this update never changes the department's
                    // id.
                    this.funcionesBD.FunicionEjecucion("UPDATE tblrhDepartamentos SET Id=" + sValorNumerico(sId) + ", Nombre='" + sEscapaCadena(nombre) + "' "
                        + "WHERE Id=" + sValorNumerico(sId));
                    sMensaje = "Los datos fueron actualizados.";
                    sTitulo = "Actualiza";
                }
                MessageBox.Show(sMensaje, sTitulo, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }
        #endregion

        #region Antivirus
        /// <summary>
        /// Revisa si el cliente tiene acceso a internet para actualizar el antivirus
        /// </summary>
        /// <returns>Verdadero y falso</returns>
        public bool AccesoInternet()
        {
            // Prueba para acceder a una direccion Web ej. www.google.com.mx
            try
            {
                // Only name resolution of the host is tested, not an actual connection.
                System.Net.Dns.GetHostEntry("www.google.com");
                return true;
            }
            catch (Exception )
            {
                MessageBox.Show("Verifique su conexion a initernet.","Mensaje");
                return false;
            }
        }

        #endregion
    }
}
