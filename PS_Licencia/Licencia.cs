/*
 * Derives a disk-based machine identifier through WMI and builds codes from a certificate string.
 * FindHardDiskSerialNumber combines a volume serial with the size and signature of physical drive
 * 0 into a 15-character digit string. LicenciaGenerada folds the certificate and identifier
 * through sums of two-digit pairs, then pads or trims the result to 30 characters. SerieOEM
 * appends two certificate characters, chosen by the parity of its first digit, to a fixed prefix.
 * The class has no fields, so calls share no state.
 */
using System;
using System.Management;

namespace PS_Licencia
{
    public class Licencia
    {
        //lee serial de disco duro del equipo
        public string FindHardDiskSerialNumber(string strDriveName)
        {
            int sum = 0;
            long factor1 = 1;
            double serialNumber = 0;

            // A null or empty name falls back to the first letter of the windir path, such as "C";
            // otherwise only the first character of the argument is kept.
            if (strDriveName == null || strDriveName.Length == 0 )
            {
                //use the windows drive
                strDriveName = Environment.GetEnvironmentVariable("windir").Substring(0, 1);//by default Windows env variable is stored in the drive that kept OS, i.e. c:\
            }
            else
            {
                strDriveName = strDriveName.Substring(0, 1);//in case a full name is passed 
            }

            ManagementObjectSearcher moSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDisk");
            foreach (ManagementObject mo in moSearcher.Get())
            {
                // WMI reports DeviceID as a letter plus colon, such as "C:". The ordinal
                // comparison needs the same letter case, and if no volume matches, sum stays 0.
                if (mo["DeviceID"].ToString() == strDriveName + ":")
                {
                    // The serial is hex text. Values above 7FFFFFFF parse as negative ints, hence
                    // Abs, but "80000000" gives int.MinValue, for which Math.Abs throws
                    // OverflowException.
                    int i = int.Parse(mo["VolumeSerialNumber"].ToString(), System.Globalization.NumberStyles.HexNumber);
                    sum = Math.Abs(i);
                    break;
                }
            }

            moSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
            foreach (ManagementObject moHD in moSearcher.Get())
            {
                if (moHD["DeviceID"].ToString() == "\\\\.\\PHYSICALDRIVE0")
                {
                    try
                    {
                        // If Signature is absent or not an integer, the exception is swallowed and
                        // factor1 keeps its default of 1.
                        factor1 = (long)(long.Parse(moHD["Signature"].ToString(), System.Globalization.NumberStyles.Integer));
                    }
                    catch (Exception)
                    {
                    }

                    serialNumber = double.Parse(moHD["Size"].ToString());

                    // Example: size 500107862016, signature 12345 and sum 1000 give 500107862016 +
                    // 123450 + 100000 = 500108085466.
                    serialNumber = serialNumber + (10 * factor1) + (100 * sum);

                    break;
                }
            }

            //------- rellena con 0 por delante hasta 15 digitos
            string sNumber = string.Format("{0:000000000000000}", serialNumber);
            // The format pads on the left to 15 digits, so the example above yields
            // "000500108085466"; longer numbers keep only their leading 15 characters.
            if(sNumber.Length > 15)
            {
                sNumber = sNumber.Substring(0, 15);
            }
            return sNumber;
        }

        //calcula licencia a traves del certificado
        public string LicenciaGenerada(string sCertificado, string sIdentificador)
        {
            int i = 0;
            int j = 0;
            int s = 0;
            string sCadena = "";
            string s2 = "";

            sCadena = sCertificado + '1'  + sIdentificador;
            i = Convert.ToInt32(sCadena.Length);
            s = Convert.ToInt32(i - 2);
            decimal p = new decimal(0);
            decimal p2 = new decimal(0);
            string t = "";
            
            // j walks two-character pairs from the front while s walks them from the back,
            // starting at length minus 2. Every pair must be numeric, or Convert.ToDecimal throws.
            for (j = 0; j < (i-3); j = j+2)
            {
                // While s2 is too short to index at s+2 and j+2, pairs of sCadena are summed and
                // appended. Once it is long enough, pairs of s2 itself are summed and prepended.
                if ((s2.Length - 1 < (s + 2)) || (s2.Length - 1 < j + 2))
                {
                    p = Convert.ToDecimal(sCadena.Substring(j, 2));
                    p2 = Convert.ToDecimal(sCadena.Substring(s, 2));
                    t = Convert.ToString(p + p2);
                    s2 = s2 + t;
                }
                else
                {
                    try
                    {
                        p = Convert.ToDecimal(s2.Substring(j, 2));
                    }
                    catch
                    {
                        // Near the end of s2, fewer than two characters may remain at j, so a
                        // single digit is used.
                        p = Convert.ToDecimal(s2.Substring(j, 1));
                    }
                    p2 = Convert.ToDecimal(s2.Substring(s, 2));
                    t = Convert.ToString(p + p2);
                    s2 = t + s2;
                }
                s = s - 2;
            }

            
            //---- ajusta longitud de cadena a 30
            if (s2.Length < 30)
            {
                while (s2.Length < 30)
                {
                    if (s2.Length > 10)
                    {
                        // Each pass adds three characters, so the length can pass 30 and is then
                        // trimmed below.
                        s2 = s2.Substring(9, 1) + s2.Substring(9, 2) + s2;
                    }
                    else
                    {
                        s2 = s2.Substring(0, 1) + s2 + s2.Substring(1, 2);
                    }
                }
            }

            if (s2.Length > 30)
            {
                while (s2.Length > 30)
                {
                    j = 9;
                    // Characters are dropped from index 9 onward, keeping the first nine, until 30
                    // remain.
                    while (s2.Length > 30 && j < s2.Length)
                    {
                        s2 = s2.Substring(0, j) + s2.Substring(j + 1);
                        j = j + 1;
                        if (j > s2.Length && s2.Length > 30)
                        {
                            j = 9;
                        }
                    }
                }
            }

            return s2;
        }

        public string SerieOEM(string sCertificado)
        {
            string sOEM = "";
            // The even branch needs at least 25 characters and the odd branch at least 20.
            int par = (Convert.ToInt32(sCertificado.Substring(0, 1))) % 2;
            if (par == 0)
            {
                sOEM = sCertificado.Substring(4, 1) + sCertificado.Substring(24, 1);
            }
            else
            {
                sOEM = sCertificado.Substring(9, 1) + sCertificado.Substring(19, 1);
            }

            // The result is always six fixed digits plus the two chosen characters.
            return "796977" + sOEM;
        }
    }
}
