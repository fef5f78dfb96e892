using System;
using System.IO;
using System.Reflection;
using Xunit;

// The tests share the process's current folder and PSModulePath, so they stay in one class, which
// xunit runs one test at a time.
public class ProgramTests
{
    const string MapFile = @"\\fileserver.example\Teknoloji\IT_Documents\Hostname.txt";
    const string LogFolder = @"C:\Users\localadm\Documents";
    static readonly string Host = Environment.MachineName;

    // Runs Program's Main in a new working folder that holds the log folder and, unless map is
    // null, the map file; returns that folder.
    static string Run(string map)
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(folder, LogFolder));
        if (map != null)
            File.WriteAllText(Path.Combine(folder, MapFile), map);
        Directory.SetCurrentDirectory(folder);
        Environment.SetEnvironmentVariable("PSModulePath",
            Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs")));
        Assembly.Load("Program").EntryPoint.Invoke(null, new object[] { new string[0] });
        return folder;
    }

    static string Log(string folder) => File.ReadAllText(Path.Combine(folder, LogFolder, "AppLog.txt"));

    static string Pending(string folder) => Path.Combine(folder, "PendingComputerName.txt");

    [Fact]
    public void RenamesToTheLastMappingWithOneComma()
    {
        // The last mapping names this computer in another case: hostnames ignore case.
        string otherCase = Host == Host.ToUpperInvariant() ? Host.ToLowerInvariant() : Host.ToUpperInvariant();
        string folder = Run($"{Host},EARLIER\n{otherCase}, NEWNAME \n{Host},OTHER,x\n");
        string log = Log(folder);
        Assert.Contains("Hostname map okundu.", log);
        Assert.Contains("Bilgisayar adı başarıyla değiştirildi: NEWNAME", log);
        Assert.Equal("NEWNAME", File.ReadAllText(Pending(folder)).Trim());
    }

    [Fact]
    public void MissingMapIsLogged()
    {
        Assert.Contains($"Hata: Dosya bulunamadı: {MapFile}", Log(Run(null)));
    }

    [Fact]
    public void UnlistedComputerIsNotRenamed()
    {
        string folder = Run("other,NEWNAME\n");
        Assert.Contains("Yeni isim bulunamadı veya zaten güncel.", Log(folder));
        Assert.False(File.Exists(Pending(folder)));
    }

    [Fact]
    public void RefusedRenameLogsTheError()
    {
        string folder = Run($"{Host},BAD_NAME\n");
        Assert.Contains("Bilgisayar adı değiştirilemedi." + Environment.NewLine +
            "Skipping this computer because the new name 'BAD_NAME' is not valid.", Log(folder));
        Assert.False(File.Exists(Pending(folder)));
    }
}
