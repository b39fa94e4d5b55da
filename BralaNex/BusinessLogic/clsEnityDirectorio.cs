/*
 * Holds one directory entry as eleven string properties with no logic of its own; other code sets
 * and reads them.
 */
namespace BralaNex.BusinessLogic
{
    /// <summary>
    /// A person of the directory report (Directorio.xml).
    /// </summary>
    public class clsEnityDirectorio
    {
        public string Id { get; set; }
        public string Nombre { get; set; }
        public string Puesto { get; set; }
        public string Estatus { get; set; }
        /// <summary>
        /// The birth date and age are plain strings too, so nothing here parses or checks them as a
        /// date or a number.
        /// </summary>
        public string FechaNacimiento { get; set; }
        public string Edad { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
        public string Celular { get; set; }
        public string EstadoCivil { get; set; }
        public string Hijos { get; set; }
    }
}
