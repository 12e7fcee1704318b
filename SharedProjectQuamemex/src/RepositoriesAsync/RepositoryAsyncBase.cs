/*
 * Mirrors a SQLite table in a sorted in-memory dictionary keyed by primary key. LoadCache must run
 * before any reads, since GetAll, GetById and GetCount never touch the database. Saves are written
 * inside a transaction and then copied into the cache. A lock on the dictionary guards every read
 * and write of it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;

namespace SharedProjectQuamemex.RepositoriesAsync
{
    /// <summary>
    /// Keeps every row of T in memory, ordered by the primary key; reads use the cache only.
    /// </summary>
    public class RepositoryAsyncBase<T> where T : new()
    {
        /// <summary>
        /// Built once per T from the sqlite-net attributes; GetId requires the primary key to be an
        /// int.
        /// </summary>
        private static readonly TableMapping Mapping = new TableMapping(typeof(T));
        private readonly SortedDictionary<int, T> _cache = new SortedDictionary<int, T>();

        public RepositoryAsyncBase(SQLiteAsyncConnection connection)
        {
            Connection = connection;
        }

        protected SQLiteAsyncConnection Connection { get; }

        public async Task LoadCache()
        {
            // The query runs outside the lock. The clear and the refill then happen together under
            // the lock, so readers see either the old rows or the new ones, never a half-filled
            // cache.
            var items = await Connection.Table<T>().ToListAsync();
            lock (_cache)
            {
                _cache.Clear();
                foreach (var item in items)
                {
                    _cache[GetId(item)] = item;
                }
            }
        }

        /// <summary>
        /// A new set each call, filled in Id order.
        /// </summary>
        public HashSet<T> GetAll()
        {
            lock (_cache)
            {
                return new HashSet<T>(_cache.Values);
            }
        }

        public T GetById(int id)
        {
            lock (_cache)
            {
                // A missing Id gives default, which is null for the model classes.
                return _cache.TryGetValue(id, out var item) ? item : default;
            }
        }

        public int GetCount()
        {
            lock (_cache)
            {
                return _cache.Count;
            }
        }

        public Task SaveItemAsync(T item)
        {
            return SaveItemsAsync(new List<T> { item });
        }

        /// <summary>
        /// Items with Id 0 are inserted and get a new Id; the others are inserted or replaced.
        /// </summary>
        public async Task SaveItemsAsync(IEnumerable<T> items)
        {
            // Copied once, so the same items are written and then cached.
            var list = items.ToList();
            await Connection.RunInTransactionAsync(db =>
            {
                foreach (var item in list)
                {
                    // For an auto-increment key, sqlite-net fills in the new Id on Insert, so the
                    // cache step below uses that key.
                    if (GetId(item) == 0)
                    {
                        db.Insert(item);
                    }
                    else
                    {
                        db.InsertOrReplace(item);
                    }
                }
            });
            // Runs only after the transaction succeeds; a failed write throws before this point
            // and leaves the cache unchanged.
            lock (_cache)
            {
                foreach (var item in list)
                {
                    _cache[GetId(item)] = item;
                }
            }
        }

        private static int GetId(T item)
        {
            return (int)Mapping.PK.GetValue(item);
        }
    }
}
