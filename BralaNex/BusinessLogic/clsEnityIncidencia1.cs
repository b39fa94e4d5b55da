namespace BralaNex.BusinessLogic
{
    /// <summary>
    /// A person of the incidences report (Incidencia.xml).
    /// </summary>
    public class clsEnityIncidencia1
    {
        public string Id { get; set; }
        public string Nombre { get; set; }
        public string Puesto { get; set; }
    }
}
