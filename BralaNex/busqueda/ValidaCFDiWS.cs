namespace BralaNex.busqueda {
    using System.Runtime.Serialization;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="busqueda.IPSValidacionesCFDi")]
    public interface IPSValidacionesCFDi {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/Lista", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/ListaResponse")]
        string Lista(Tablas tabla);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/Valida", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/ValidaResponse")]
        string Valida(string codigo, Tablas tabla);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/ValidaTotalCFDI", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/ValidaTotalCFDIResponse")]
        string ValidaTotalCFDI(string tipo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/ValidaPedimentoCFDI", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/ValidaPedimentoCFDIResponse")]
        string ValidaPedimentoCFDI(string patente, string aduana, string validacion, string añoCurso, string consecutivoAduana);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/ValidaAduanaCFDI", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/ValidaAduanaCFDIResponse")]
        string ValidaAduanaCFDI(int aduana);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/DivisionesProdServ", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/DivisionesProdServResponse")]
        string DivisionesProdServ();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/SubDivisionesProdServ", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/SubDivisionesProdServResponse")]
        string SubDivisionesProdServ(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/ClaveProdServ", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/ClaveProdServResponse")]
        string ClaveProdServ(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/Divisiones", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/DivisionesResponse")]
        string Divisiones(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/Grupos", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/GruposResponse")]
        string Grupos(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/Clases", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/ClasesResponse")]
        string Clases(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/Productos", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/ProductosResponse")]
        string Productos(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/ValidaClaveProdServ", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/ValidaClaveProdServResponse")]
        string ValidaClaveProdServ(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/BusquedaCadena", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/BusquedaCadenaResponse")]
        string BusquedaCadena(string palabra);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/ValidaRegistroPago", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/ValidaRegistroPagoResponse")]
        string ValidaRegistroPago(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/RegresTipoCadenaPago", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/RegresTipoCadenaPagoResponse")]
        string RegresTipoCadenaPago();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/ListaImpuestos", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/ListaImpuestosResponse")]
        string ListaImpuestos(Tablas1 impuesto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/ValidaServidor", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/ValidaServidorResponse")]
        string ValidaServidor(string url, string idUsuario);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/eSQL", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/eSQLResponse")]
        bool eSQL(string cadena);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/GetTabla", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/GetTablaResponse")]
        dtDatos GetTabla(string sentencia);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPSValidacionesCFDi/sSQL", ReplyAction="http://tempuri.org/IPSValidacionesCFDi/sSQLResponse")]
        string sSQL(string sentencia);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Tablas", Namespace="Tablas")]
    public enum Tablas : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Monedas = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Pais = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FormaPago = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UsoCFDi = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ClaveUnidad = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RegimenFiscal = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TipoFactor = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TipoRelacion = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TipoComprobante = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MetodoPago = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Aduana = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Estados = 11,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Tablas", Namespace="TablasImpuesto")]
    public enum Tablas1 : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Retenciones = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Traslados = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Todos = 2,
    }
}
