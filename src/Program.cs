/*
 * Renames the local machine from a shared text file that maps current hostnames to new ones. Main
 * reads the file into a case-insensitive dictionary and looks up this machine's name. Only when an
 * entry exists does it call ChangeComputerName, which runs Rename-Computer in an in-process
 * PowerShell pipeline. Both methods append timestamped outcomes to one shared local log writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management.Automation;
using System.Net;
using System.Security;

class Program
{
    static void Main(string[] args)
    {
        string hostnameMapFile = @"\\fileserver.example\Teknoloji\IT_Documents\Hostname.txt";
        string logFile = Path.Combine(@"C:\Users\localadm\Documents", "AppLog.txt");
        string currentHostname = System.Environment.MachineName;

        // Append mode keeps earlier runs' entries, and disposing the writer after the catch
        // ensures an exception message is still flushed to the file.
        using (StreamWriter logWriter = new StreamWriter(logFile, true))
        {
            try
            {
                if (!File.Exists(hostnameMapFile))
                {
                    throw new FileNotFoundException($"Dosya bulunamadı: {hostnameMapFile}");
                }

                var hostnameMap = ReadHostnameMap(hostnameMapFile);
                logWriter.WriteLine($"{DateTime.Now} - Hostname map okundu.");

                // Hostnames are case-insensitive, so the map's comparer ignores case when matching
                // the first column.
                if (hostnameMap.TryGetValue(currentHostname, out string newHostname))
                {
                    ChangeComputerName(newHostname, logWriter);
                }
                else
                {
                    logWriter.WriteLine($"{DateTime.Now} - Yeni isim bulunamadı veya zaten güncel.");
                }
            }
            catch (Exception ex)
            {
                logWriter.WriteLine($"{DateTime.Now} - Hata: {ex.Message}");
            }
        }
    }

    static Dictionary<string, string> ReadHostnameMap(string filePath)
    {
        var hostnameMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        var lines = File.ReadAllLines(filePath);

        foreach (var line in lines)
        {
            var parts = line.Split(',');
            // A line without exactly one comma, such as a blank line or "a,b,c", is skipped; a
            // repeated first column overwrites the earlier entry, so the last line wins.
            if (parts.Length == 2)
            {
                hostnameMap[parts[0].Trim()] = parts[1].Trim();
            }
        }

        return hostnameMap;
    }

    static void ChangeComputerName(string newHostname, StreamWriter logWriter)
    {
        string adminUserName = "renameadmin";
        string adminPassword = "<PASSWORD>";
        // NetworkCredential turns the plain string into the SecureString that PSCredential
        // requires.
        SecureString securePassword = new NetworkCredential("", adminPassword).SecurePassword;

        using PowerShell PowerShellInstance = PowerShell.Create();
        PowerShellInstance.AddCommand("Rename-Computer")
            .AddParameter("NewName", newHostname)
            .AddParameter("DomainCredential", new PSCredential(adminUserName, securePassword))
            .AddParameter("Force");
        // Non-terminating cmdlet errors do not throw here but collect in Streams.Error, so the
        // count below decides which message is logged.
        PowerShellInstance.Invoke();

        if (PowerShellInstance.Streams.Error.Count > 0)
        {
            logWriter.WriteLine($"{DateTime.Now} - Bilgisayar adı değiştirilemedi.");
            foreach (var error in PowerShellInstance.Streams.Error)
            {
                logWriter.WriteLine(error.ToString());
            }
        }
        else
        {
            logWriter.WriteLine($"{DateTime.Now} - Bilgisayar adı başarıyla değiştirildi: " + newHostname);
        }
    }
}
