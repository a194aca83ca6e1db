/*
 * Persists each payload on disk as a zip archive holding one compressed entry, behind IStorage.
 * Store rewinds the input and writes it under the entry name in fileName. Load copies that entry
 * into a MemoryStream so the archive is closed before the caller reads. GetFilePath turns a key
 * into a path and throws when no directory is set, so Exists and Store check the directory before
 * calling it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace ModelStore {
    /// <summary>
    /// Keeps each key as a zip archive in StorageDirectory, named by the lowercase hex SHA-256 of
    /// the key's UTF-8 bytes. While the directory is null, Store does nothing and Exists returns
    /// false. A failed Store throws and leaves no archive for the key.
    /// </summary>
    public class FileStore : IStorage {
        
        /// <summary>
        /// Load looks for exactly this entry name, so archives written under another name make Load
        /// throw FileNotFoundException.
        /// </summary>
        private static string fileName = "archived";

        private string storageDir;
        public string StorageDirectory {
            get => storageDir;
            // Assigning a path creates the directory if it is missing; assigning null disables
            // storing but deletes nothing already on disk.
            set {
                storageDir = value;
                if (value != null && !Directory.Exists(storageDir)) {
                    Directory.CreateDirectory(storageDir);
                }
            }
        }

        public FileStore(string storageDir = null) {
            StorageDirectory = storageDir;
        }

        /// <summary>
        /// Each of the 32 hash bytes becomes two lowercase hex digits, so every file name is 64
        /// characters long; for example, byte 0x0A gives "0a".
        /// </summary>
        private string HashKey(string key) {
            using (SHA256 sha = SHA256.Create()) {
                byte[] data = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
                var sBuilder = new StringBuilder();

                for (int i = 0; i < data.Length; i++) {
                    sBuilder.Append(data[i].ToString("x2"));
                }

                return sBuilder.ToString();
            }
        }

        /// <summary>
        /// With a null or missing directory this does nothing. Otherwise it deletes only top-level
        /// files, and subdirectories stay.
        /// </summary>
        public void Clear() {
            if (Directory.Exists(storageDir)) {
                var info = new DirectoryInfo(storageDir);
                // This removes the read-only flag from the directory itself, not from the files in
                // it.
                info.Attributes &= ~FileAttributes.ReadOnly;
                var files = info.GetFiles();
                foreach (var file in files) file.Delete();
            }
        }

        public bool Exists(string key) => storageDir != null && File.Exists(GetFilePath(key));

        /// <summary>
        /// Throws KeyNotFoundException when no directory is set or the archive is absent. The
        /// returned stream is positioned at 0.
        /// </summary>
        public Stream Load(string key) {
            if (!Exists(key)) throw new KeyNotFoundException(key);

            using(ZipArchive archive = ZipFile.OpenRead(GetFilePath(key))) {
                foreach(var entry in archive.Entries) {
                    if(entry.FullName == fileName) {
                        using(Stream stream = entry.Open()) {
                            MemoryStream memStream = new MemoryStream();
                            stream.CopyTo(memStream);
                            memStream.Seek(0, SeekOrigin.Begin);
                            return memStream;
                        }
                    }
                }
            }

            // Reached only when the archive exists but has no entry with that name.
            throw new FileNotFoundException("Arhive file was not found!");
        }

        public void Store(string key, byte[] data) => Store(key, new MemoryStream(data));

        /// <summary>
        /// With no directory set, this returns without storing anything. Seeking to 0 stores the
        /// whole stream whatever its position; a non-seekable stream fails there and goes through
        /// the catch. File.Create replaces an earlier archive for the same key.
        /// </summary>
        public void Store(string key, Stream stream) {
            if (storageDir == null) return;
            string filePath = GetFilePath(key);
            try {
                stream.Seek(0, SeekOrigin.Begin);
                using(FileStream createStream = File.Create(filePath)) {
                    using(ZipArchive archive = new ZipArchive(createStream, ZipArchiveMode.Create)) {
                        using(Stream entryStream = archive.CreateEntry(fileName).Open()) {
                            stream.CopyTo(entryStream);
                        }
                    }
                }
            } catch (Exception ex) {
                string hText = "FileCache";
                string hLine = "=================== " + hText + " ===================";
                Console.WriteLine(hLine);
                Console.WriteLine("Exception thrown in " + hText);
                Console.WriteLine("\tType: " + ex.GetType().FullName);
                Console.WriteLine("\tMessage: " + ex.Message);

                if (ex.InnerException != null) {
                    Console.WriteLine("Inner exception:");
                    Console.WriteLine("\tType: " + ex.InnerException.GetType().FullName);
                    Console.WriteLine("\tMessage: " + ex.InnerException.Message);
                }

                Console.WriteLine(new String('=', hLine.Length));

                // A partly written archive would load as cut-off data, so it is removed and the
                // caller learns that nothing was stored.
                File.Delete(filePath);
                throw;
            }
        }

        private string GetFilePath(string key) {
            if (storageDir == null) throw new DirectoryNotFoundException("Cache directory not found!");
            return Path.Combine(storageDir, HashKey(key));
        }
    }
}
