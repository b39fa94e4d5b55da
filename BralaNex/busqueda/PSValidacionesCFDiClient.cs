namespace BralaNex.busqueda {
    using System.Runtime.Serialization;
    using System.ServiceModel;
    
    
    /// <summary>
    /// A table as the service returns it from GetTabla.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="dtDatos", Namespace="http://schemas.datacontract.org/2004/07/PSValidacionesCFDi")]
    public partial class dtDatos {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Data.DataTable Table { get; set; }
    }
    
    /// <summary>
    /// Client of the PSValidacionesCFDi service, with the operations that clsFuncionesBD calls.
    /// The parameterless constructor takes the endpoint from the program's configuration file.
    /// </summary>
    public partial class PSValidacionesCFDiClient : System.ServiceModel.ClientBase<IPSValidacionesCFDi> {
        
        public PSValidacionesCFDiClient() {
        }
        
        public PSValidacionesCFDiClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public bool eSQL(string cadena) {
            return base.Channel.eSQL(cadena);
        }
        
        public dtDatos GetTabla(string sentencia) {
            return base.Channel.GetTabla(sentencia);
        }
        
        public string sSQL(string sentencia) {
            return base.Channel.sSQL(sentencia);
        }
    }
}
