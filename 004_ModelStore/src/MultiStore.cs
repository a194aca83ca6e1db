/*
 * Joins two stores: writes go to both, and reads prefer primary. A key found only in backup is
 * copied into primary on its first Load. Streams that cannot seek are buffered in memory first,
 * because each value is read twice.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ModelStore {
    public class MultiStore : IStorage {
        private IStorage primary;
        private IStorage backup;

        public MultiStore(IStorage primary, IStorage backup) {
            this.primary = primary;
            this.backup = backup;
        }

        public IStorage Primary => primary;

        public IStorage Backup => backup;

        /// <summary>
        /// Always throws; clear Primary or Backup directly instead.
        /// </summary>
        public void Clear() => throw new InvalidOperationException($"Cannot call Clear on {typeof(MultiStore).Name} type object!");

        public bool Exists(string key) => primary.Exists(key) || backup.Exists(key);

        public Stream Load(string key) {
            if (!Exists(key)) throw new KeyNotFoundException(key);
            // For example, a key held only by backup is loaded from backup, stored into primary,
            // rewound and returned, so the next Load reads it from primary.
            if(!primary.Exists(key)) {
                var loaded = backup.Load(key);
                // Buffered because primary.Store reads the stream, and the same data must still be
                // returned afterwards.
                if(!loaded.CanSeek) {
                    MemoryStream stream = new MemoryStream();
                    loaded.CopyTo(stream);
                    stream.Seek(0, SeekOrigin.Begin);
                    loaded = stream;
                }
                primary.Store(key, loaded);
                loaded.Seek(0, SeekOrigin.Begin);
                return loaded;
            } else return primary.Load(key);
        }

        public void Store(string key, byte[] data) {
            primary.Store(key, data);
            backup.Store(key, data);
        }

        /// <summary>
        /// Rewinding between the two calls matters because primary's Store may leave the stream at
        /// its end.
        /// </summary>
        public void Store(string key, Stream stream) { 
            if(stream.CanSeek) {
                primary.Store(key, stream);
                stream.Seek(0, SeekOrigin.Begin);
                backup.Store(key, stream);
            } else {
                using (MemoryStream memStream = new MemoryStream()) {
                    stream.CopyTo(memStream);
                    memStream.Seek(0, SeekOrigin.Begin);
                    primary.Store(key, memStream);
                    memStream.Seek(0, SeekOrigin.Begin);
                    backup.Store(key, memStream);
                }
            }
        }
    }
}
