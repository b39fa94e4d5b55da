using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BralaNex.BusinessLogic;
using BralaNex.DataBase;
using BralaNex.UserInterface;

namespace BralaNex.Tests
{
    /// <summary>
    /// The test database psrh_test, or the one that BRALANEX_TEST_DSN names (DSN and database of
    /// the same name), reached the way the program reaches it.
    /// </summary>
    static class Bd
    {
        public static readonly string Dsn = Environment.GetEnvironmentVariable("BRALANEX_TEST_DSN") ?? "psrh_test";

        /// <summary>
        /// clsXml's paths are relative to the current directory under Mono, as in the program's
        /// start from "/"; the xunit runner moves it to the test folder.
        /// </summary>
        static Bd()
        {
            System.IO.Directory.SetCurrentDirectory("/");
        }

        /// <summary>
        /// Creates psrh_test anew, empty, and writes the settings file beside the program with the
        /// given DSNs and the tolerances 10 min late, 30 min overtime, 1 h birthday.
        /// </summary>
        public static void Vacia(string conexion = null, string global = "")
        {
            using (var cn = new OdbcConnection("DSN=psrh"))
            {
                cn.Open();
                new OdbcCommand("DROP DATABASE IF EXISTS " + Dsn, cn).ExecuteNonQuery();
                new OdbcCommand("CREATE DATABASE " + Dsn, cn).ExecuteNonQuery();
            }
            var xml = new clsXml();
            xml.GuardaDatosXml(conexion ?? Dsn, global, Dsn, "10", "30", "1", "ADMIN", "", "", "psrh_hist", "ADMIN", "");
            xml.LeeXml();
        }

        /// <summary>
        /// A new psrh_test, connected and with its tables created as the menu does at start.
        /// </summary>
        public static void Nueva(string global = "")
        {
            Vacia(Dsn, global);
            frmMenu.bConexion = false;
            var bd = new clsFuncionesBD();
            bd.ConexionBD(Dsn, "psrh_hist", global);
            bd.CreaTablas();
        }

        public static void Ejecuta(string sql, params object[] valores)
        {
            using (var cn = new OdbcConnection("DSN=" + Dsn))
            {
                cn.Open();
                Comando(cn, sql, valores).ExecuteNonQuery();
            }
        }

        public static DataTable Consulta(string sql, params object[] valores)
        {
            using (var cn = new OdbcConnection("DSN=" + Dsn))
            {
                var tabla = new DataTable();
                new OdbcDataAdapter(Comando(cn, sql, valores)).Fill(tabla);
                return tabla;
            }
        }

        public static string Valor(string sql, params object[] valores)
        {
            var tabla = Consulta(sql, valores);
            return tabla.Rows.Count == 0 ? null : tabla.Rows[0][0].ToString();
        }

        private static OdbcCommand Comando(OdbcConnection cn, string sql, object[] valores)
        {
            var cmd = new OdbcCommand(sql, cn);
            foreach (var valor in valores)
            {
                cmd.Parameters.AddWithValue("p" + cmd.Parameters.Count, valor);
            }
            return cmd;
        }
    }

    /// <summary>
    /// While in use, answers every message box (recording its text) and runs the given action on
    /// each dialog of a given type when it opens. It works through a timer, so it acts while a
    /// modal window runs its message loop.
    /// </summary>
    sealed class Dialogos : IDisposable
    {
        public readonly List<string> Mensajes = new List<string>();
        public DialogResult Respuesta = DialogResult.OK;
        private readonly Dictionary<Type, Action<Form>> acciones = new Dictionary<Type, Action<Form>>();
        private readonly HashSet<Form> atendidos = new HashSet<Form>();
        private readonly Timer timer = new Timer { Interval = 50 };
        private Exception error;

        public Dialogos()
        {
            timer.Tick += Revisa;
            timer.Start();
        }

        public void Al<T>(Action<T> accion) where T : Form
        {
            acciones[typeof(T)] = f => accion((T)f);
        }

        private void Revisa(object sender, EventArgs e)
        {
            foreach (var f in Application.OpenForms.Cast<Form>().ToList())
            {
                Action<Form> accion;
                if (f.GetType().Name == "MessageBoxForm")
                {
                    Mensajes.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.DialogResult = Respuesta;
                }
                else if (atendidos.Add(f) && f.Modal && acciones.TryGetValue(f.GetType(), out accion))
                {
                    // Run from the dialog's message loop, so that this tick ends and message
                    // boxes that the action opens are answered too. A failed action closes the
                    // dialog, and Dispose throws its exception.
                    f.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            accion(f);
                        }
                        catch (Exception ex)
                        {
                            error = error ?? ex;
                            f.Close();
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// Also disposes the forms it saw: the program leaves dialogs to the finalizer, which
        /// hangs Mono's unloading of the test domain.
        /// </summary>
        public void Dispose()
        {
            timer.Dispose();
            foreach (var f in atendidos)
            {
                f.Dispose();
            }
            if (error != null)
            {
                throw new Exception("Falló la acción sobre un diálogo", error);
            }
        }
    }

    static class Pantalla
    {
        /// <summary>Shows the form, which runs its Load handler.</summary>
        public static T Abre<T>(T forma) where T : Form
        {
            forma.Show();
            Application.DoEvents();
            return forma;
        }

        public static T Control<T>(Form forma, string nombre) where T : Control
        {
            return (T)forma.Controls.Find(nombre, true).Single();
        }

        public static void Clic(Form forma, string nombre)
        {
            Control<Button>(forma, nombre).PerformClick();
        }
    }
}
