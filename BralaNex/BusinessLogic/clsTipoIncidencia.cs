namespace BralaNex.BusinessLogic
{
    /// <summary>
    /// A person of the employee list (TipoIncidencia.xml).
    /// </summary>
    public class clsTipoIncidencia
    {
        public string Id { get; set; }
        public string Nombre { get; set; }
    }
}
