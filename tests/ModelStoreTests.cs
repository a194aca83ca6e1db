/*
 * Exercises the ModelStore stores with xUnit facts: a folder-backed FileStore reopened on the same
 * folder, and a MultiStore that layers a primary MemoryStore over a backup. Each fact writes
 * through one object and checks through another, so it relies on data being shared through the
 * folder or the wrapped stores.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using ModelStore;
using Xunit;

public class ModelStoreTests
{
    /// <summary>
    /// Reads the whole stream as text and disposes it, closing every stream a Load returns.
    /// </summary>
    private static string Read(Stream stream)
    {
        using (var reader = new StreamReader(stream)) return reader.ReadToEnd();
    }

    [Fact]
    public void FileStoreKeepsDataInItsFolderAndRefusesMissingKeys()
    {
        // A fresh random folder per run keeps runs apart; the finally block deletes it.
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        try
        {
            var store = new FileStore(dir);
            // The key holds a space and URL characters, yet only one file is expected in the
            // folder.
            store.Store("https://host/a b?c", Encoding.UTF8.GetBytes("model data"));

            var reopened = new FileStore(dir);
            Assert.True(reopened.Exists("https://host/a b?c"));
            Assert.Equal("model data", Read(reopened.Load("https://host/a b?c")));
            Assert.Single(Directory.GetFiles(dir));
            Assert.Throws<KeyNotFoundException>(() => reopened.Load("other"));

            // The test expects this failed Store to leave nothing under the key, removing the
            // earlier entry too.
            var body = new GZipStream(new MemoryStream(), CompressionMode.Decompress);
            Assert.Throws<NotSupportedException>(() => reopened.Store("https://host/a b?c", body));
            Assert.False(reopened.Exists("https://host/a b?c"));

            reopened.Clear();
            Assert.False(reopened.Exists("https://host/a b?c"));

            // Without a folder, the test expects writes to be dropped rather than kept.
            var withoutFolder = new FileStore();
            withoutFolder.Store("key", Encoding.UTF8.GetBytes("dropped"));
            Assert.False(withoutFolder.Exists("key"));
            Assert.Throws<KeyNotFoundException>(() => withoutFolder.Load("key"));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void MultiStoreCopiesABackupHitIntoItsPrimary()
    {
        var primary = new MemoryStore();
        var backup = new MemoryStore();
        backup.Store("key", Encoding.UTF8.GetBytes("from backup"));
        var store = new MultiStore(primary, backup);

        Assert.Equal("from backup", Read(store.Load("key")));
        Assert.Equal("from backup", Read(primary.Load("key")));
        Assert.Throws<KeyNotFoundException>(() => store.Load("missing"));
        // Clearing through the MultiStore is expected to be refused.
        Assert.Throws<InvalidOperationException>(() => store.Clear());
    }

    [Fact]
    public void MultiStoreWritesAStreamToBothStores()
    {
        var primary = new MemoryStore();
        var backup = new MemoryStore();
        new MultiStore(primary, backup).Store("key", new MemoryStream(Encoding.UTF8.GetBytes("both")));

        Assert.Equal("both", Read(primary.Load("key")));
        Assert.Equal("both", Read(backup.Load("key")));
    }
}
