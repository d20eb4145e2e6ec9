// Stands in for the Azure Mobile Services client library (Microsoft.WindowsAzure.MobileServices).
// The server's part is played on this machine: each table (named after its record type) is one
// JSON file in the folder named by MOBILESERVICE_DIR (default: folder "mobileservice" beside the
// program), read afresh on every query so rows added by hand show up. The URL is never called.
// While the device is offline (ANDROID_OFFLINE=1) every insert, update and query fails, as a
// network call would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace Microsoft.WindowsAzure.MobileServices
{
    public static class CurrentPlatform
    {
        public static void Init() { }
    }

    public class MobileServiceClient
    {
        public MobileServiceClient(string applicationUrl, string applicationKey) { }

        public IMobileServiceTable<T> GetTable<T>()
        {
            return new MobileServiceTable<T>();
        }
    }

    public interface IMobileServiceTable<T>
    {
        Task InsertAsync(T item);
        Task UpdateAsync(T item);
        IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate);
        IMobileServiceTableQuery<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> keySelector);
    }

    public interface IMobileServiceTableQuery<T>
    {
        IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate);
        IMobileServiceTableQuery<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> keySelector);
        IMobileServiceTableQuery<T> Take(int count);
        Task<List<T>> ToListAsync();
    }

    internal class MobileServiceTable<T> : IMobileServiceTable<T>
    {
        static readonly object FileLock = new object();
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true, WriteIndented = true };
        static readonly PropertyInfo Id = typeof(T).GetProperty("id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

        static string FilePath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("MOBILESERVICE_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(AppContext.BaseDirectory, "mobileservice");
                return Path.Combine(dir, typeof(T).Name + ".json");
            }
        }

        internal static List<T> ReadRows()
        {
            lock (FileLock)
            {
                string path = FilePath;
                if (!File.Exists(path))
                    return new List<T>();
                return JsonSerializer.Deserialize<List<T>>(File.ReadAllText(path), Json) ?? new List<T>();
            }
        }

        static void WriteRows(List<T> rows)
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(rows, Json));
            File.Move(temp, path, true);
        }

        internal static void RequireNetwork()
        {
            if (Environment.GetEnvironmentVariable("ANDROID_OFFLINE") == "1")
                throw new System.Net.Http.HttpRequestException("No network connection.");
        }

        static Task Run(System.Action action)
        {
            try
            {
                RequireNetwork();
                action();
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }

        public Task InsertAsync(T item)
        {
            return Run(() =>
            {
                lock (FileLock)
                {
                    // A row whose id is already in the file is added again here, unlike the
                    // service, which rejects an insert with an id it already holds.
                    if (string.IsNullOrEmpty((string)Id.GetValue(item)))
                        Id.SetValue(item, Guid.NewGuid().ToString());
                    List<T> rows = ReadRows();
                    rows.Add(item);
                    WriteRows(rows);
                }
            });
        }

        public Task UpdateAsync(T item)
        {
            return Run(() =>
            {
                lock (FileLock)
                {
                    string id = (string)Id.GetValue(item);
                    List<T> rows = ReadRows();
                    int index = string.IsNullOrEmpty(id) ? -1 : rows.FindIndex(r => (string)Id.GetValue(r) == id);
                    if (index < 0)
                        throw new InvalidOperationException("No row with id '" + id + "' in table " + typeof(T).Name + ".");
                    rows[index] = item;
                    WriteRows(rows);
                }
            });
        }

        public IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate)
        {
            return new MobileServiceTableQuery<T>(rows => rows).Where(predicate);
        }

        public IMobileServiceTableQuery<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> keySelector)
        {
            return new MobileServiceTableQuery<T>(rows => rows).OrderByDescending(keySelector);
        }
    }

    internal class MobileServiceTableQuery<T> : IMobileServiceTableQuery<T>
    {
        readonly Func<IEnumerable<T>, IEnumerable<T>> apply;

        internal MobileServiceTableQuery(Func<IEnumerable<T>, IEnumerable<T>> apply)
        {
            this.apply = apply;
        }

        public IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate)
        {
            // The predicate is compiled and run in memory, so any expression works here, unlike
            // the real client, which must translate it into an OData query and throws for what it
            // cannot translate.
            Func<T, bool> test = predicate.Compile();
            return new MobileServiceTableQuery<T>(rows => Enumerable.Where(apply(rows), test));
        }

        public IMobileServiceTableQuery<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> keySelector)
        {
            Func<T, TKey> key = keySelector.Compile();
            return new MobileServiceTableQuery<T>(rows => Enumerable.OrderByDescending(apply(rows), key));
        }

        public IMobileServiceTableQuery<T> Take(int count)
        {
            return new MobileServiceTableQuery<T>(rows => Enumerable.Take(apply(rows), count));
        }

        /// <summary>
        /// Every matching row comes back here, while the real service returns at most 50 rows to a
        /// query without Take.
        /// </summary>
        public Task<List<T>> ToListAsync()
        {
            try
            {
                MobileServiceTable<T>.RequireNetwork();
                return Task.FromResult(apply(MobileServiceTable<T>.ReadRows()).ToList());
            }
            catch (Exception e)
            {
                return Task.FromException<List<T>>(e);
            }
        }
    }
}
