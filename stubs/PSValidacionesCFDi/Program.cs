// Stand-in for the PSValidacionesCFDi web service, which cannot be had here. A small ServiceHost
// with basicHttpBinding that offers only the operations BralaNex calls (eSQL, GetTabla, sSQL) and
// runs the SQL it is given on its own catalog database (catalog.sql beside this file).
// Usage: mono PSValidacionesCFDi.exe [odbc-connection-string] [address]
using System;
using System.Data;
using System.Data.Odbc;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading;

namespace PSValidacionesCFDi
{
    [DataContract(Name = "dtDatos", Namespace = "http://schemas.datacontract.org/2004/07/PSValidacionesCFDi")]
    public class dtDatos
    {
        [DataMember]
        public DataTable Table { get; set; }
    }

    [ServiceContract]
    public interface IPSValidacionesCFDi
    {
        [OperationContract]
        bool eSQL(string cadena);

        [OperationContract]
        dtDatos GetTabla(string sentencia);

        [OperationContract]
        string sSQL(string sentencia);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
    public class Servicio : IPSValidacionesCFDi
    {
        private readonly string conexion;

        public Servicio(string conexion)
        {
            this.conexion = conexion;
        }

        /// <summary>Runs a statement; true when it ran.</summary>
        public bool eSQL(string cadena)
        {
            using (var cn = new OdbcConnection(conexion))
            {
                cn.Open();
                new OdbcCommand(cadena, cn).ExecuteNonQuery();
                return true;
            }
        }

        public dtDatos GetTabla(string sentencia)
        {
            var tabla = new DataTable("Tabla");
            using (var cn = new OdbcConnection(conexion))
            {
                new OdbcDataAdapter(sentencia, cn).Fill(tabla);
            }
            return new dtDatos { Table = tabla };
        }

        /// <summary>The first column of the first row as text, or "" when there is none.</summary>
        public string sSQL(string sentencia)
        {
            using (var cn = new OdbcConnection(conexion))
            {
                cn.Open();
                object valor = new OdbcCommand(sentencia, cn).ExecuteScalar();
                return valor == null ? "" : valor.ToString();
            }
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            string conexion = args.Length > 0 ? args[0] : "DSN=psvalidaciones";
            string direccion = args.Length > 1 ? args[1] : "http://127.0.0.1:8733/PSValidacionesCFDi";
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = 1000000000 };
            var host = new ServiceHost(new Servicio(conexion), new Uri(direccion));
            host.AddServiceEndpoint(typeof(IPSValidacionesCFDi), binding, "");
            host.Open();
            Console.WriteLine("PSValidacionesCFDi en " + direccion);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
