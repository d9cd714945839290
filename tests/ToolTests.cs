/*
 * Tests the library's file, string, drag-and-drop and version helpers against a fresh temp folder.
 * The folder holds a.txt containing abc and sub/b.txt, and is deleted with all its content after
 * each test. Expected paths are joined with backslashes, as FileTools builds them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using prinezo;
using Xunit;

public class ToolTests : IDisposable
{
    string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    FileTools tools = new FileTools();

    public ToolTests()
    {
        Directory.CreateDirectory(Path.Combine(folder, "sub"));
        File.WriteAllText(Path.Combine(folder, "a.txt"), "abc");
        File.WriteAllText(Path.Combine(folder, "sub", "b.txt"), "b");
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    [Fact]
    public void VersionIsTheLibrarysAssemblyVersion()
    {
        // The library assembly's own version, not the test assembly's.
        Assert.Equal("1.0.0.0", new DLLInfo().GetVersion());
    }

    [Fact]
    public void FileDropGivesMoveAndPathsOtherDataNoneAndNull()
    {
        DragDropTools dd = new DragDropTools();
        DataObject files = new DataObject(DataFormats.FileDrop, new string[] { "/tmp/x" });
        DragEventArgs e = new DragEventArgs(files, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
        dd.GenericDragEnterEventHandler(null, e);
        // A file drop is accepted as a move, and the drop handler returns the dropped paths.
        Assert.Equal(DragDropEffects.Move, e.Effect);
        Assert.Equal(new string[] { "/tmp/x" }, dd.GenericDragDropEventHandler(null, e));

        e = new DragEventArgs(new DataObject(DataFormats.Text, "x"), 0, 0, 0, DragDropEffects.All, DragDropEffects.Move);
        dd.GenericDragEnterEventHandler(null, e);
        // Any other data is refused and the drop handler returns null.
        Assert.Equal(DragDropEffects.None, e.Effect);
        Assert.Null(dd.GenericDragDropEventHandler(null, e));
    }

    [Fact]
    public void AlphabetizeSortsAndFailsOnNull()
    {
        List<string> s = new List<string> { "pear", "apple", "fig" };
        Assert.True(new StringTools().Alphabetize(ref s));
        Assert.Equal(new List<string> { "apple", "fig", "pear" }, s);
        s = new List<string> { null, "b", "a" };
        // A null entry makes the sort fail, reported as false rather than thrown.
        Assert.False(new StringTools().Alphabetize(ref s));
    }

    [Fact]
    public void ProcessDirectoriesCollectsFilesWithOrWithoutSubfoldersAndStopsOnCancel()
    {
        List<string> locked = new List<string>();
        bool cancel = false;
        List<string> files = new List<string> { folder };
        tools.ProcessDirectories(ref files, ref locked, true, ref cancel);
        // The seed folder stays first, files follow, and a subfolder adds its files but not its
        // own path.
        Assert.Equal(new List<string> { folder, folder + "\\a.txt", folder + "\\sub\\b.txt" }, files);

        files = new List<string> { folder };
        tools.ProcessDirectories(ref files, ref locked, false, ref cancel);
        // Without recursion only the top folder's files are added.
        Assert.Equal(new List<string> { folder, folder + "\\a.txt" }, files);
        Assert.Empty(locked);

        cancel = true;
        files = new List<string> { folder };
        tools.ProcessDirectories(ref files, ref locked, true, ref cancel);
        // A set cancel flag stops before any path is added.
        Assert.Single(files);
    }

    [Fact]
    public void ShortNamesAndFileKinds()
    {
        Assert.Equal("a.txt", tools.GetShortFilename(folder + "\\a.txt"));
        // The name after the last backslash; a string without one comes back whole.
        Assert.Equal("plain", tools.GetShortFilename("plain"));
        string file = Path.Combine(folder, "a.txt");
        Assert.True(tools.FileIsDirectory(folder));
        Assert.False(tools.FileIsDirectory(file));
        // A missing path is not a directory, and FileExists is false for a folder.
        Assert.False(tools.FileIsDirectory(folder + "/missing"));
        Assert.True(tools.FileExists(file));
        Assert.False(tools.FileExists(folder));
    }

    [Fact]
    public void WildcardMatchesWithAndWithoutCase()
    {
        Assert.True(tools.WildcardMatch("Report.TXT", "*.txt", false));
        // The third argument turns on case sensitivity; ? matches exactly one character.
        Assert.False(tools.WildcardMatch("Report.TXT", "*.txt", true));
        Assert.True(tools.WildcardMatch("a1.c", "a?.c", true));
        Assert.False(tools.WildcardMatch("a12.c", "a?.c", true));
    }

    [Fact]
    public void HashesOfFileAndStreamLeaveTheStreamOpen()
    {
        FileTools.GetFileHash hash = new FileTools.GetFileHash();
        string file = Path.Combine(folder, "a.txt");
        // The digests come back as lowercase hex strings.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", hash.GetMD5(file));
        Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", hash.GetSHA1(file));
        using (FileStream fs = File.OpenRead(file))
        {
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", hash.GetSHA1(fs));
            // Hashing reads the stream to its end, so it is rewound; the stream is still open
            // afterward.
            fs.Position = 0;
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", hash.GetMD5(fs));
        }
        // A path that can't be opened gives a fixed marker string instead of throwing.
        Assert.Equal("GETMD5ERROR", hash.GetMD5(folder + "/missing"));
        Assert.Equal("GETSHA1ERROR", hash.GetSHA1(folder + "/missing"));
    }
}
