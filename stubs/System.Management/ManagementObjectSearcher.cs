// Stand-in for System.Management (WMI), whose Mono build throws NotImplementedException.
// It holds only the members that PS_Licencia uses and answers its two queries from this
// machine's real data: Win32_LogicalDisk from /etc/machine-id, Win32_DiskDrive from /sys/block.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementObject
    {
        private readonly Dictionary<string, object> propiedades;

        internal ManagementObject(Dictionary<string, object> propiedades)
        {
            this.propiedades = propiedades;
        }

        /// <summary>An absent property is null, as WMI gives for a property without value.</summary>
        public object this[string propertyName]
        {
            get { object valor; propiedades.TryGetValue(propertyName, out valor); return valor; }
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objetos;

        internal ManagementObjectCollection(List<ManagementObject> objetos)
        {
            this.objetos = objetos;
        }

        public IEnumerator GetEnumerator()
        {
            return objetos.GetEnumerator();
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly string clase;

        /// <summary>Takes a "SELECT * FROM class" query.</summary>
        public ManagementObjectSearcher(string queryString)
        {
            clase = queryString.Split(' ').Last();
        }

        public ManagementObjectCollection Get()
        {
            var objetos = new List<ManagementObject>();
            if (clase == "Win32_LogicalDisk")
            {
                // The system drive, named from windir as Windows does, with the first eight hex
                // digits of the machine id as its volume serial number.
                string windir = Environment.GetEnvironmentVariable("windir") ?? "C:";
                string machineId = File.ReadAllText("/etc/machine-id").Trim();
                objetos.Add(new ManagementObject(new Dictionary<string, object>
                {
                    { "DeviceID", windir.Substring(0, 1) + ":" },
                    { "VolumeSerialNumber", machineId.Substring(0, 8).ToUpperInvariant() }
                }));
            }
            else if (clase == "Win32_DiskDrive")
            {
                // Physical disks in name order, their size in bytes from the 512-byte sector count.
                // A disk with a GPT label has no MBR signature, so Signature is absent.
                var discos = Directory.GetDirectories("/sys/block").Select(Path.GetFileName)
                    .Where(d => !d.StartsWith("loop") && !d.StartsWith("ram") && !d.StartsWith("zram"))
                    .OrderBy(d => d, StringComparer.Ordinal).ToList();
                for (int i = 0; i < discos.Count; i++)
                {
                    long sectores = long.Parse(File.ReadAllText("/sys/block/" + discos[i] + "/size").Trim());
                    objetos.Add(new ManagementObject(new Dictionary<string, object>
                    {
                        { "DeviceID", "\\\\.\\PHYSICALDRIVE" + i },
                        { "Size", (sectores * 512).ToString() }
                    }));
                }
            }
            return new ManagementObjectCollection(objetos);
        }
    }
}
