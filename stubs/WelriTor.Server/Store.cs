// Part of the stand-in for the site's API server: one table of records kept in memory.
namespace WelriTor.Server;

/// <summary>
/// Records of one kind with an increasing integer key. <paramref name="onSave"/> runs on each save
/// with the record and the stored one it replaces (null on an insert).
/// </summary>
public class Store<T>(Func<T, int?> getKey, Action<T, int> setKey, Action<T, T?>? onSave = null) where T : class
{
    private readonly List<T> items = new();
    private int lastKey;

    /// <summary>Every record, newest first.</summary>
    public List<T> All()
    {
        lock (items) return Enumerable.Reverse(items).ToList();
    }

    public T? Find(int key)
    {
        lock (items) return items.FirstOrDefault(item => getKey(item) == key);
    }

    public int Insert(T item)
    {
        lock (items)
        {
            setKey(item, ++lastKey);
            onSave?.Invoke(item, null);
            items.Add(item);
            return lastKey;
        }
    }

    /// <summary>Replaces the stored record with the same key and answers that key; null where there is none.</summary>
    public int? Update(T item)
    {
        lock (items)
        {
            var index = items.FindIndex(stored => getKey(stored) == getKey(item));
            if (index < 0) return null;
            onSave?.Invoke(item, items[index]);
            items[index] = item;
            return getKey(item);
        }
    }
}
