// Stand-in for the maker's invoicing library PS_FacturaElectronica, which cannot be had. It does
// not stamp anything with the SAT: GeneraNomina marks the receipt as stamped in the program's
// database and records the stamp in the invoicing system's global database (tblNominaTimbrada,
// stubs/globaldb.sql), where ReEnviarFacturaEmail looks it up. No mail is sent.
using System;
using System.Data.Odbc;

namespace PS_FacturaElectronica
{
    public class FacturaElectronica8
    {
        private readonly string conexionGlobal;
        private readonly string conexion;

        /// <summary>Both arguments are ODBC connection strings such as "DSN=psrh".</summary>
        public FacturaElectronica8(string conexionGlobal, string conexion)
        {
            this.conexionGlobal = conexionGlobal;
            this.conexion = conexion;
        }

        /// <summary>
        /// Stamps the receipt of the person and period: ESTATUS_CFDI=1, a new TIMBRE_UUID,
        /// FECHA_TIMBRADO and MENSAJE. False when there is no such receipt.
        /// </summary>
        public bool GeneraNomina(string version, string idPersona, string idPeriodo, string mail)
        {
            string uuid = Guid.NewGuid().ToString().ToUpperInvariant();
            object folio;
            using (var cn = new OdbcConnection(conexion))
            {
                cn.Open();
                var cmd = new OdbcCommand("UPDATE tblRecibosEnc SET ESTATUS_CFDI=1, TIMBRE_UUID=?, FECHA_TIMBRADO=?, MENSAJE=? WHERE ID_PERSONA=? AND ID_PERIODO=?", cn);
                cmd.Parameters.AddWithValue("uuid", uuid);
                cmd.Parameters.AddWithValue("fecha", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
                cmd.Parameters.AddWithValue("mensaje", "Nomina " + version + ": timbrado correcto");
                cmd.Parameters.AddWithValue("persona", idPersona);
                cmd.Parameters.AddWithValue("periodo", idPeriodo);
                if (cmd.ExecuteNonQuery() == 0)
                {
                    return false;
                }
                cmd = new OdbcCommand("SELECT FOLIO_RECIBO FROM tblRecibosEnc WHERE TIMBRE_UUID=?", cn);
                cmd.Parameters.AddWithValue("uuid", uuid);
                folio = cmd.ExecuteScalar();
            }
            using (var cn = new OdbcConnection(conexionGlobal))
            {
                cn.Open();
                var cmd = new OdbcCommand("INSERT INTO tblNominaTimbrada (FOLIO_RECIBO, TIMBRE_UUID, MAIL) VALUES (?, ?, ?)", cn);
                cmd.Parameters.AddWithValue("folio", folio);
                cmd.Parameters.AddWithValue("uuid", uuid);
                cmd.Parameters.AddWithValue("mail", mail);
                cmd.ExecuteNonQuery();
            }
            return true;
        }

        /// <summary>True when a stamp with that folio and UUID exists.</summary>
        public bool ReEnviarFacturaEmail(string folioInterno, string uuid, string mail)
        {
            using (var cn = new OdbcConnection(conexionGlobal))
            {
                cn.Open();
                var cmd = new OdbcCommand("SELECT COUNT(*) FROM tblNominaTimbrada WHERE FOLIO_RECIBO=? AND TIMBRE_UUID=?", cn);
                cmd.Parameters.AddWithValue("folio", folioInterno);
                cmd.Parameters.AddWithValue("uuid", uuid);
                return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
            }
        }
    }
}
