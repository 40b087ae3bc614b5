/*
 * Holds one lazily created SqliteDatabase per file, static_db.sqlite and dynamic_db.sqlite, and
 * maps a DataBaseName to the matching instance or file name. Each instance is built on first
 * access and reused afterwards.
 */
using TableData.Base.Attribute;
class LocalDataBase
{
    private static SqliteDatabase dynamicdb;
    private static SqliteDatabase staticdb;


    public static SqliteDatabase Dynamicdb
    {
        get {
            if (dynamicdb == null)
            {
                dynamicdb = new SqliteDatabase("dynamic_db.sqlite");
            }
            return dynamicdb; 
        }
    }

    public static SqliteDatabase Staticdb
    {
        get {
            if (staticdb == null)
            {
                staticdb = new SqliteDatabase("static_db.sqlite");
            }
            return staticdb; 
        }
    }

    public static SqliteDatabase GetDatabase(DataBaseName dbName)
    {
        // Any value other than staticdb selects the dynamic database; GetDatabaseName follows the
        // same rule, so names and instances agree.
        return (dbName == DataBaseName.staticdb) ? Staticdb : Dynamicdb;
    }

    public static string GetDatabaseName(DataBaseName dbName)
    {
        return (dbName == DataBaseName.staticdb) ? "static_db.sqlite" : "dynamic_db.sqlite";
    }
}
