namespace BralaNex.BusinessLogic
{
    /// <summary>
    /// A day of the records report (Registro.xml).
    /// </summary>
    public class clsEnityRegistro1
    {
        public string Fecha { get; set; }
    }
}
