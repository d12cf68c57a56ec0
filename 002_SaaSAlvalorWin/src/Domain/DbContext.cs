/*
 * Hands out one shared LiteDatabase for notebook.db in the application's base directory, creating
 * it on the first call. The lock stops concurrent first calls from opening two instances.
 */
using LiteDB;
using System.IO;

namespace SaaS.Alvalor.Win.Domain;
public class DbContext
{

    private static LiteDatabase _dbContext;

    private static object _locker = new object();
    public static LiteDatabase GetDb()
    {
        lock (_locker)
        {
            if (_dbContext == null)
            {
                var dbDirectoryPath = System.AppDomain.CurrentDomain.BaseDirectory;
                var dbPath = Path.Combine(dbDirectoryPath, "notebook.db");
                _dbContext = new LiteDatabase(dbPath);
            }

            return _dbContext;
        }
    }
}
