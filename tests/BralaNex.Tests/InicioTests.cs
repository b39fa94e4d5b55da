/*
 * Covers start-up of the main menu against an empty database, a failing schema upgrade and an
 * unknown DSN. It also covers saving the connection settings and the digits-only key filter for
 * tolerances. Opening frmMenu is expected to set the static frmMenu.bConexion flag and to enable
 * buttons to match. The tests check that flag and the buttons' Enabled states, then query the
 * database to confirm what start-up wrote. The configuration test registers its frmConfiguracion
 * handler before clicking btnConfiguracion, so the saved DSN lets the same menu reconnect.
 */
using System.Linq;
using System.Windows.Forms;
using BralaNex.BusinessLogic;
using BralaNex.DataBase;
using BralaNex.UserInterface;
using Xunit;

namespace BralaNex.Tests
{
    public class InicioTests
    {
        [Fact]
        public void ElMenuCreaLasTablasAlConectarConUnaBaseVacia()
        {
            Bd.Vacia();
            using (var dialogos = new Dialogos())
            {
                var menu = Pantalla.Abre(new frmMenu());
                // No message and an enabled btnRecibos mean the tables were created without
                // errors.
                Assert.True(frmMenu.bConexion);
                Assert.Empty(dialogos.Mensajes);
                Assert.True(Pantalla.Control<Button>(menu, "btnRecibos").Enabled);
                menu.Close();
            }
            // Start-up must leave exactly one company row with an empty licence and series and
            // receipt folio 1. Its regime Id stays 0, while the regime catalog is filled.
            var empresa = Bd.Consulta("SELECT Licencia, Serie, FOLIO_RECIBO FROM tblempresa");
            Assert.Equal(1, empresa.Rows.Count);
            Assert.Equal("", empresa.Rows[0]["Licencia"]);
            Assert.Equal("", empresa.Rows[0]["Serie"]);
            Assert.Equal("1", empresa.Rows[0]["FOLIO_RECIBO"].ToString());
            Assert.Equal("Sueldos y Salarios e Ingresos Asimilados a Salarios", Bd.Valor("SELECT Descripcion FROM tblRegimenFiscal WHERE Id=605"));
            Assert.Equal("0", Bd.Valor("SELECT Id_Regimen_Fiscal FROM tblEmpresa"));
        }

        /// <summary>
        /// An older tblincidencias with another primary key: the upgrade fails and says so, and
        /// the connection is still usable afterwards.
        /// </summary>
        [Fact]
        public void UnaActualizacionFallidaNoDejaLaConexionAbierta()
        {
            Bd.Vacia();
            // An existing tblincidencias with its own primary key makes the upgrade fail with the
            // database's "Multiple primary key" error.
            Bd.Ejecuta("CREATE TABLE tblincidencias (Id int(11) NOT NULL, Persona varchar(16), PRIMARY KEY (Id))");
            using (var dialogos = new Dialogos())
            {
                var menu = Pantalla.Abre(new frmMenu());
                Assert.Contains("Multiple primary key", Assert.Single(dialogos.Mensajes));
                Assert.False(Pantalla.Control<Button>(menu, "btnEmpresa").Enabled);
                menu.Close();
            }
            // A new clsFuncionesBD can still query after the failure, and the existing table stays
            // empty.
            Assert.Equal("0", new clsFuncionesBD().DevuelveUnSoloRegistro("SELECT COUNT(*) FROM tblincidencias"));
        }

        [Fact]
        public void ConUnDsnDesconocidoSoloSeOfreceLaConfiguracion()
        {
            // "no_existe" is a DSN name that is not configured, so only btnConfiguracion stays
            // usable.
            Bd.Vacia("no_existe");
            using (var dialogos = new Dialogos())
            {
                var menu = Pantalla.Abre(new frmMenu());
                Assert.False(frmMenu.bConexion);
                Assert.Contains("Configure la conexión", Assert.Single(dialogos.Mensajes));
                Assert.False(Pantalla.Control<Button>(menu, "btnEmpresa").Enabled);
                Assert.True(Pantalla.Control<Button>(menu, "btnConfiguracion").Enabled);
                menu.Close();
            }
        }

        [Fact]
        public void LaConfiguracionGuardadaConectaYSeVuelveACargar()
        {
            Bd.Vacia("no_existe");
            using (var dialogos = new Dialogos())
            {
                var menu = Pantalla.Abre(new frmMenu());
                dialogos.Al<frmConfiguracion>(f =>
                {
                    // The DSN from the test setup must be among the choices. Choosing it and
                    // saving lets the menu reconnect and enable its data buttons.
                    Assert.Contains(Bd.Dsn, Pantalla.Control<ComboBox>(f, "cmbConexionBD").Items.Cast<object>());
                    Pantalla.Control<ComboBox>(f, "cmbConexionBD").Text = Bd.Dsn;
                    Pantalla.Control<TextBox>(f, "txtToleranciaRetardo").Text = "15";
                    Pantalla.Clic(f, "btnGuardar");
                });
                Pantalla.Clic(menu, "btnConfiguracion");
                Assert.True(frmMenu.bConexion);
                Assert.True(Pantalla.Control<Button>(menu, "btnEmpresa").Enabled);
                // The tolerance typed as "15" ends up in clsXml.iRetardo as the integer 15.
                Assert.Equal(15, clsXml.iRetardo);
                menu.Close();

                var configuracion = Pantalla.Abre(new frmConfiguracion());
                Assert.Equal(Bd.Dsn, Pantalla.Control<ComboBox>(configuracion, "cmbConexionBD").Text);
                Assert.Equal("15", Pantalla.Control<TextBox>(configuracion, "txtToleranciaRetardo").Text);
                // The history DSN, which was left unchanged, is expected to read back as
                // "psrh_hist".
                Assert.Equal("psrh_hist", Pantalla.Control<ComboBox>(configuracion, "cmbHistoricoBD").Text);
                configuracion.Close();
            }
            // Reconnecting also created the company row.
            Assert.Equal("1", Bd.Valor("SELECT COUNT(*) FROM tblempresa"));
        }

        [Fact]
        public void LasToleranciasSoloAceptanDigitos()
        {
            var controles = new clsControles();
            // SoloNumeros blocks every non-digit, including the point, both signs and the space,
            // unlike SoloNumerosYSignos, which accepts the point. A digit and backspace ("\b")
            // pass.
            foreach (var tecla in "a- .+")
            {
                var e = new KeyPressEventArgs(tecla);
                controles.SoloNumeros(e);
                Assert.True(e.Handled, "tecla " + tecla);
            }
            foreach (var tecla in "7\b")
            {
                var e = new KeyPressEventArgs(tecla);
                controles.SoloNumeros(e);
                Assert.False(e.Handled);
            }
        }
    }
}
