using System.Xml;

namespace BralaNex.Reports
{
    /// <summary>
    /// The receipts report. clsXml.XmlRecibos loads its XML document.
    /// </summary>
    public class Recibo
    {
        public static XmlDocument XML;
    }
}
