/*
 * Defines the key-to-bytes storage contract shared by the file, memory and combined stores.
 */
using System.IO;

namespace ModelStore {
    public interface IStorage {
        bool Exists(string key);
        void Store(string key, byte[] data);
        void Store(string key, Stream stream);
        Stream Load(string key);
        void Clear();
    }
}
