/*
 * Lays out a fake phone under a temporary folder, points PHONE_ROOT at it, and checks what
 * applicationList.Load builds from it: one entry per manifest plus Zune, with summed install and
 * data sizes. The tests then sort the loaded list or read its localized size strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using appSeige;
using appSiege;
using Xunit;

// Tests that set PHONE_ROOT stay in this one class, so that they never run at the same time.
public class PhoneTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own folder, which Dispose
    /// deletes.
    /// </summary>
    private readonly string root = Directory.CreateTempSubdirectory("phone").FullName;

    public PhoneTests()
    {
        Environment.SetEnvironmentVariable("PHONE_ROOT", root);
        // The title is written with an HTML entity, and the tests expect it back as "Beta & Co".
        Manifest("0a6b2c1e-1111-4a1a-9d1a-000000000001", "Beta &amp; Co", Encoding.UTF8);
        Write("Applications/Install/0a6b2c1e-1111-4a1a-9d1a-000000000001/app.dll", 30000);
        Write("Applications/Install/0a6b2c1e-1111-4a1a-9d1a-000000000001/Assets/deep/x.png", 20000);
        // The data folder uses the upper-case form of the GUID, yet the tests expect its 15000
        // bytes counted for Beta & Co.
        Write("Applications/Data/0A6B2C1E-1111-4A1A-9D1A-000000000001/IsolatedStore/Settings/s.xml", 15000);
        // Alpha's manifest alone is written as UTF-16, so its title must still be read.
        Manifest("0a6b2c1e-2222-4a1a-9d1a-000000000002", "Alpha", Encoding.Unicode);
        Write("Applications/Install/0a6b2c1e-2222-4a1a-9d1a-000000000002/app.dll", 5000);
        Manifest("0a6b2c1e-3333-4a1a-9d1a-000000000003", "@AppResLib.dll,-100", Encoding.UTF8);
        Write("Applications/Install/0a6b2c1e-3333-4a1a-9d1a-000000000003/app.dll", 8000);
        // This app has no manifest, and the tests expect it not to be listed.
        Write("Applications/Install/0a6b2c1e-4444-4a1a-9d1a-000000000004/app.dll", 1000);
        // The tests expect this file to show up as the data size of the Zune entry.
        Write("My Documents/Zune/Music/song.mp3", 40000);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("PHONE_ROOT", null);
        Directory.Delete(root, true);
    }

    private void Write(string path, int size)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, path)));
        File.WriteAllBytes(Path.Combine(root, path), new byte[size]);
    }

    private void Manifest(string guid, string title, Encoding encoding)
    {
        // The manifest sits inside the app's install folder, so its own bytes count toward the
        // install size.
        string path = Path.Combine(root, "Applications/Install", guid, "Install/WMAppManifest.xml");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, "<?xml version=\"1.0\"?><Deployment><App Title=\"" + title + "\" RuntimeType=\"Silverlight\" /></Deployment>", encoding);
    }

    private applicationList Load(langMan langManager)
    {
        applicationList list = new applicationList();
        list.LanguageManager = langManager;
        list.Load();
        return list;
    }

    private long Size(string path)
    {
        return new FileInfo(Path.Combine(root, path)).Length;
    }

    [Fact]
    public void Load_lists_each_app_with_its_manifest_title_and_summed_sizes_and_Zune()
    {
        List<string> added = new List<string>();
        applicationList list = new applicationList();
        list.LanguageManager = new langMan_en();
        list.ApplicationAdded += data => added.Add(data.ApplicationName);
        list.Load();

        Dictionary<string, applicationData> apps = list.applications.ToDictionary(a => a.ApplicationName);
        Assert.Equal(new[] { "@AppResLib.dll,-100", "Alpha", "Beta & Co", "Zune" }, apps.Keys.OrderBy(n => n, StringComparer.Ordinal));
        // ApplicationAdded is expected for the three manifest apps but not for Zune.
        Assert.Equal(new[] { "@AppResLib.dll,-100", "Alpha", "Beta & Co" }, added.OrderBy(n => n, StringComparer.Ordinal));
        // The install size is the manifest plus 30000 and 20000 bytes, one file being two folders
        // deep, so files at any depth are summed.
        Assert.Equal(Size("Applications/Install/0a6b2c1e-1111-4a1a-9d1a-000000000001/Install/WMAppManifest.xml") + 50000, apps["Beta & Co"].InstallSize);
        Assert.Equal(15000, apps["Beta & Co"].DataSize);
        Assert.Equal(Size("Applications/Install/0a6b2c1e-2222-4a1a-9d1a-000000000002/Install/WMAppManifest.xml") + 5000, apps["Alpha"].InstallSize);
        Assert.Equal(0, apps["Alpha"].DataSize);
        Assert.Equal(0, apps["Zune"].InstallSize);
        Assert.Equal(40000, apps["Zune"].DataSize);
    }

    [Fact]
    public void Sort_menu_orders_by_name_and_by_size_both_ways()
    {
        List<applicationData> apps = Load(new langMan_en()).applications;

        apps.Sort(new appComparer(SortingMethod.Asc));
        Assert.Equal(new[] { "@AppResLib.dll,-100", "Alpha", "Beta & Co", "Zune" }, apps.Select(a => a.ApplicationName));
        apps.Sort(new appComparerBySize(SortingMethod.Asc));
        // Install plus data totals are about 5000, 8000, 40000 and 65000 bytes, which gives this
        // order; install size alone would put Zune first.
        Assert.Equal(new[] { "Alpha", "@AppResLib.dll,-100", "Zune", "Beta & Co" }, apps.Select(a => a.ApplicationName));
        apps.Sort(new appComparerBySize(SortingMethod.Desc));
        Assert.Equal(new[] { "Beta & Co", "Zune", "@AppResLib.dll,-100", "Alpha" }, apps.Select(a => a.ApplicationName));
    }

    [Fact]
    public void Sizes_are_shown_in_the_list_language()
    {
        Dictionary<string, applicationData> apps = Load(new langMan_it()).applications.ToDictionary(a => a.ApplicationName);

        // 15000 / 1024 is about 14.6 and is shown as 14; the install size of about 50100 bytes
        // likewise gives 48.
        Assert.Equal("Dimensioni dati: 14 KB", apps["Beta & Co"].DataSizeStr);
        Assert.Equal("Dimensioni installazione: 48 KB", apps["Beta & Co"].InstallSizeStr);
        Assert.Equal("Dimensioni dati: 39 KB", apps["Zune"].DataSizeStr);
    }
}
