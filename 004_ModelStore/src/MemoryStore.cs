/*
 * Keeps each key's bytes in a dictionary, and every member locks on that dictionary so concurrent
 * calls run one at a time.
 */
using System.Collections.Generic;
using System.IO;

namespace ModelStore {
    public class MemoryStore : IStorage {

        private Dictionary<string, byte[]> memoryData = new Dictionary<string, byte[]>();

        public void Clear() {
            lock (memoryData) memoryData.Clear();
        }

        public bool Exists(string key) {
            lock (memoryData) return memoryData.ContainsKey(key);
        }

        public Stream Load(string key) {
            lock (memoryData) {
                if (!memoryData.ContainsKey(key)) throw new KeyNotFoundException(key);
                // The stream wraps the stored array itself, so writing to it changes the stored
                // value.
                return new MemoryStream(memoryData[key]);
            }
        }

        public void Store(string key, Stream stream) {
            lock (memoryData) {
                // Reads from position 0 and rewinds afterwards so the caller can reuse the stream;
                // the stream must support Length and Seek.
                byte[] data = new byte[stream.Length];
                stream.Seek(0, SeekOrigin.Begin);
                stream.Read(data, 0, (int)stream.Length);
                memoryData[key] = data;
                stream.Seek(0, SeekOrigin.Begin);
            }
        }

        public void Store(string key, byte[] data) {
            // The caller's array is kept by reference, so later edits to it show up in Load.
            lock (memoryData) memoryData[key] = data;
        }
    }
}
