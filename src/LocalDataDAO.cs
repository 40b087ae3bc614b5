/*
 * Maps classes to SQLite tables through reflection: a TableAttribute on the class names the table
 * and database, and ColumnAttribute on properties names the columns and marks the primary key.
 * Read methods build a SELECT string, run it through GetDBData on the database LocalDataBase
 * returns, and hand the first row or all rows to ValueTool.PraseLocalToClass. Write methods turn
 * property values into INSERT, UPDATE or DELETE script text and pass it to BatchExecuteScript.
 * Every value quoted into SQL goes through EscapeSqlValue first.
 */
using TableData.Base.Attribute;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System;
using System.Text;


public static class LocalDataDAO
{
    #region 根据Id获取信息
    /// <summary>
    /// Requires T to carry a TableAttribute and a primary-key ColumnAttribute; without a key it
    /// returns default(T) before querying. The key value is quoted, so id 5 becomes where
    /// &lt;key&gt; = '5'. Only the first matching row is converted, and no match gives default(T).
    /// </summary>
    public static T GetObjectInfoById<T>(object id)
    {
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return default(T);
        Dictionary<string, object> obj = GetDBData(string.Format("select * from {0} where {1} = '{2}'", tableAtt.tableName, primaryKey[0], EscapeSqlValue(id)), tableAtt.database).FirstOrDefault();
        return obj == null ? default(T) : ValueTool.PraseLocalToClass<T>(obj);
    }
    /// <summary>
    /// Same primary-key lookup as GetObjectInfoById: first match, or default(T) when missing.
    /// </summary>
    public static T GetObjectStCarInfoById<T>(object id)
    {
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return default(T);
        Dictionary<string, object> obj = GetDBData(string.Format("select * from {0} where {1} = '{2}'", tableAtt.tableName, primaryKey[0], EscapeSqlValue(id)), tableAtt.database).FirstOrDefault();
        return obj == null ? default(T) : ValueTool.PraseLocalToClass<T>(obj);
    }
    //动态
    public static T GetObjectDyCarInfoByStId<T>(object stId)
    {
        // Filters on the fixed st_id column rather than the primary key, though a primary-key
        // property is still required before the query runs.
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return default(T);
        Dictionary<string, object> obj = GetDBData(string.Format("select * from {0} where {1} = '{2}'", tableAtt.tableName,"st_id", EscapeSqlValue(stId)), tableAtt.database).FirstOrDefault();
        return obj == null ? default(T) : ValueTool.PraseLocalToClass<T>(obj);
    }

    /// <summary>
    /// Primary-key lookup with the same first-match and default(T) rules as GetObjectInfoById.
    /// </summary>
    public static T GetObjectStMapInfoById<T>(object id)
    {
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return default(T);
        Dictionary<string, object> obj = GetDBData(string.Format("select * from {0} where {1} = '{2}'", tableAtt.tableName, primaryKey[0], EscapeSqlValue(id)), tableAtt.database).FirstOrDefault();
        return obj == null ? default(T) : ValueTool.PraseLocalToClass<T>(obj);
    }
    //动态
    public static T GetObjectDyMapInfoById<T>(object id)
    {
        // Same primary-key lookup again, on whichever table and database T declares.
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return default(T);
        Dictionary<string, object> obj = GetDBData(string.Format("select * from {0} where {1} = '{2}'", tableAtt.tableName, primaryKey[0], EscapeSqlValue(id)), tableAtt.database).FirstOrDefault();
        return obj == null ? default(T) : ValueTool.PraseLocalToClass<T>(obj);
    }
    //部件Id
    public static T GetObjectComponentInfoById<T>(object id)
    {
        // Filters on the literal id column; the primary-key check only decides whether the query
        // runs at all.
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return default(T);
        Dictionary<string, object> obj = GetDBData(string.Format("select * from {0} where {1} = '{2}'", tableAtt.tableName, "id", EscapeSqlValue(id)), tableAtt.database).FirstOrDefault();
        return obj == null ? default(T) : ValueTool.PraseLocalToClass<T>(obj);
    }
    //部件stId
    public static T GetObjectComponentInfoBycarStId<T>(object car_stid)
    {
        // Filters on car_stid and returns the first row the database yields, since this query has
        // no ORDER BY.
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return default(T);
        Dictionary<string, object> obj = GetDBData(string.Format("select * from {0} where {1} = '{2}'", tableAtt.tableName, "car_stid", EscapeSqlValue(car_stid)), tableAtt.database).FirstOrDefault();
        return obj == null ? default(T) : ValueTool.PraseLocalToClass<T>(obj);
    }
    //部件品质
    public static T GetObjectInfoByQuality<T>(object quality)
    {
        // Rows sharing the quality are sorted by id ascending, so the lowest-id match is the one
        // returned.
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return default(T);
        Dictionary<string, object> obj = GetDBData(string.Format("select * from {0} where {1} = '{2}' order by id asc", tableAtt.tableName, "quality", EscapeSqlValue(quality)), tableAtt.database).FirstOrDefault();
        return obj == null ? default(T) : ValueTool.PraseLocalToClass<T>(obj);
    }
    //等级表名字
    public static T GetObjectInfoByName<T>(object name)
    {
        // Same pattern on the name column: with duplicate names, the row with the smallest id
        // wins.
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return default(T);
        Dictionary<string, object> obj = GetDBData(string.Format("select * from {0} where {1} = '{2}' order by id asc", tableAtt.tableName, "name", EscapeSqlValue(name)), tableAtt.database).FirstOrDefault();
        return obj == null ? default(T) : ValueTool.PraseLocalToClass<T>(obj);
    }
    //等级表战力 
    public static T GetObjectInfoByFightPoint<T>(object fightpoint)
    {
        // Selects rows whose fightpoint is at or below the argument and returns the lowest-id one
        // among them, not necessarily the highest qualifying threshold.
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return default(T);
        Dictionary<string, object> obj = GetDBData(string.Format("select * from {0} where {1} <= '{2}' order by id asc", tableAtt.tableName, "fightpoint", EscapeSqlValue(fightpoint)), tableAtt.database).FirstOrDefault();
        return obj == null ? default(T) : ValueTool.PraseLocalToClass<T>(obj);
    }
    //等级表里程
    public static T GetObjectInfoByMileage<T>(object mileage)
    {
        // Same rule on mileage: the first row by id whose mileage does not exceed the argument.
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return default(T);
        Dictionary<string, object> obj = GetDBData(string.Format("select * from {0} where {1} <= '{2}' order by id asc", tableAtt.tableName, "mileage", EscapeSqlValue(mileage)), tableAtt.database).FirstOrDefault();
        return obj == null ? default(T) : ValueTool.PraseLocalToClass<T>(obj);
    }

    //获取N行信息
    public static T[] GetObjectsInfoByIdsOrder<T>()
    {
        // Takes no filter argument: returns every row with id up to 50 in id order, or null when T
        // has no primary key.
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return null;
        Dictionary<string, object>[] objs = GetDBData(string.Format("select * from {0} where id <= 50 order by id asc", tableAtt.tableName), tableAtt.database);
        return objs == null ? null : ValueTool.PraseLocalToClass<T[]>(objs);
    }
    //获取关卡每个状态的第一行
    public static T GetObjectInfoByState<T>(object state)
    {
        // Returns the lowest-id row whose state column equals the argument.
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return default(T);
        Dictionary<string, object> obj = GetDBData(string.Format("select * from {0} where {1} = '{2}' order by id asc", tableAtt.tableName, "state", EscapeSqlValue(state)), tableAtt.database).FirstOrDefault();
        return obj == null ? default(T) : ValueTool.PraseLocalToClass<T>(obj);
    }
    //根据订单Id获取动态数据
    public static T GetDyOrderByOrderID<T>(object orderid)
    {
        // Looks up a row by the orderid column; with several matches the database's first row is
        // used.
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return default(T);
        Dictionary<string, object> obj = GetDBData(string.Format("select * from {0} where {1} = '{2}'", tableAtt.tableName, "orderid", EscapeSqlValue(orderid)), tableAtt.database).FirstOrDefault();
        return obj == null ? default(T) : ValueTool.PraseLocalToClass<T>(obj);
    }
    #endregion
    #region 根据一组Id获取T类型对象数组
    /// <summary>
    /// A null or empty id list returns null without querying. ArrayToString quotes and escapes each
    /// id, so "3","7" becomes where &lt;key&gt; in ('3','7'). Rows come back in database order, not
    /// in the order of ids, and ids with no row are simply absent.
    /// </summary>
    public static T[] GetObjectsInfoByIds<T>(string[] ids)
    {
        if (ids == null || ids.Length == 0)
            return null;
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return null;
        Dictionary<string, object>[] objs = GetDBData(string.Format("select * from {0} where {1} in ({2})", tableAtt.tableName, primaryKey[0], ArrayToString(ids, true)), tableAtt.database);
        return objs == null ? null : ValueTool.PraseLocalToClass<T[]>(objs);
    }

    #endregion

    #region  获取已有主键列表
    /// <summary>
    /// Selects only the primary-key column. GetDBOneColumnValues casts each value to E, so E must
    /// match the type the database returns for that column.
    /// </summary>
    public static E[] GetObjectIds<T, E>()
    {
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return null;
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        E[] ids = GetDBOneColumnValues<T, E>(string.Format("select {0} from {1}", primaryKey[0], tableAtt.tableName), tableAtt.database);
        return ids;
    }
    #endregion

    #region 获取所有对象
    /// <summary>
    /// Reads the whole table with no ordering and, unlike the lookups above, needs no primary key.
    /// </summary>
    public static T[] GetAllObjects<T>()
    {
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        Dictionary<string, object>[] objs = GetDBData(string.Format("select * from {0}", tableAtt.tableName), tableAtt.database);
        return objs == null ? null : ValueTool.PraseLocalToClass<T[]>(objs);
    }
    #endregion

    #region 插入一组对象
    /// <summary>
    /// Runs one multi-row INSERT built by GetObjectsInsertSQL on the table's database; a null or
    /// empty array produces an empty script string.
    /// </summary>
    public static void InsertObjectsBySTId<T>(T[] objs)
    {
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        DataBaseName dbName = tableAtt.database;
        LocalDataBase.GetDatabase(dbName).BatchExecuteScript(GetObjectsInsertSQL<T>(objs));
    }

    /// <summary>
    /// Same as InsertObjectsBySTId: a single batched INSERT covering all objects.
    /// </summary>
    public static void InsertObjects<T>(T[] objs)
    {
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        DataBaseName dbName = tableAtt.database;
        LocalDataBase.GetDatabase(dbName).BatchExecuteScript(GetObjectsInsertSQL<T>(objs));
    } 
    #endregion

    #region 根据Id删除一组对象
    /// <summary>
    /// Removes, in one DELETE statement, every row whose primary key equals one of the objects' key
    /// property values.
    /// </summary>
    public static void DeleteObjectsById<T>(T[] objs)
    {
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        DataBaseName dbName = tableAtt.database;
        LocalDataBase.GetDatabase(dbName).BatchExecuteScript(GetObjectsDeleteSQL<T>(objs));
    }
    #endregion
    
    #region 根据Id更新一组对象
    /// <summary>
    /// Runs one UPDATE per object, all concatenated into a single script.
    /// </summary>
    public static void UpdateObjectsById<T>(T[] objs)
    {
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        DataBaseName dbName = tableAtt.database;
        LocalDataBase.GetDatabase(dbName).BatchExecuteScript(GetObjectsUpdateSQL<T>(objs));
    }
    #endregion

    #region 获取指定对象插入SQL语句集

    /// <summary>
    /// Builds a single INSERT that writes each object as one value tuple and leaves out the id
    /// column. Example: columns id,name,level and two objects yield insert into T(name,level)
    /// values('a','1'),('b','2');
    /// </summary>
    public static string GetObjectsInsertSQL<T>(T[] objs)
    {
        if (objs == null || objs.Length < 1)
            return string.Empty;
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        TableName tbName = tableAtt.tableName;
        string columnList = GetColumnListForSQL<T>();
        // Removes the three characters after the opening parenthesis, which are the leading "id,"
        // only when id is the first Column property; the list then lines up with
        // GetColumnValueForSQL, which skips id.
        string columnValue = columnList.Remove(1, 3);
        StringBuilder insertSQL = new StringBuilder(string.Format("insert into {0}{1} values", tbName, columnValue));
        foreach (T obj in objs)
        {
            insertSQL.Append(string.Format("{0},", GetColumnValueForSQL<T>(obj)));
        }
        // Trims the trailing comma left by the loop and closes the statement with a semicolon.
        return insertSQL.ToString().Substring(0, insertSQL.Length - 1) + ";";
    }
    #endregion

    #region 生成指定对象更新脚本
    /// <summary>
    /// Emits one statement per object, each ending in a semicolon. The SET list from GetUpdateKV
    /// includes every Column property, the key among them, so each row's key is rewritten with its
    /// own value.
    /// </summary>
    public static string GetObjectsUpdateSQL<T>(T[] objs)
    {
        if (objs == null || objs.Length < 1)
            return string.Empty;
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        TableName tbName = tableAtt.tableName;
        StringBuilder sb = new StringBuilder();
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return string.Empty;
        foreach (T obj in objs)
        {
            // primaryKey[0] names the WHERE column and primaryKey[1] the property whose current
            // value picks the row; e.g. key column id on property Id with value 4 gives where id =
            // '4'.
            sb.Append(string.Format("update {0} set {1} where {2} = '{3}';", tbName, GetUpdateKV<T>(obj), primaryKey[0], EscapeSqlValue(typeof(T).GetProperty(primaryKey[1]).GetValue(obj,null))));
        }
        return sb.ToString();
    }
    #endregion

    #region 获取指定对象删除脚本

    public static string GetObjectsDeleteSQL<T>(T[] objs)
    {
        if (objs == null || objs.Length < 1)
            return string.Empty;
        TableAttribute tableAtt = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        TableName tbName = tableAtt.tableName;
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return string.Empty;
        // Each key is quoted and escaped inside the Select, so ArrayToString only joins them; keys
        // 2 and 9 give delete from T where <key> in ('2','9');
        return string.Format("delete from {0} where {1} in ({2});", tbName, primaryKey[0], ArrayToString(objs.Select(obj => string.Format("'{0}'", EscapeSqlValue(typeof(T).GetProperty(primaryKey[1]).GetValue(obj, null)))).ToArray()));
    }
    #endregion

    #region 获取对象某列值
    /// <summary>
    /// Logs the SQL to the console, runs it, and takes the first value of each result row, cast to
    /// E. The cast unboxes, so E must be the exact runtime type stored in the row.
    /// </summary>
    public static E[] GetDBOneColumnValues<T, E>(string sql, DataBaseName dbName)
    {
        Console.WriteLine(sql);
        DataTable resultTable = LocalDataBase.GetDatabase(dbName).ExecuteQuery(sql);
        return resultTable.Rows.Select(row => (E)row.FirstOrDefault().Value).ToArray();
    }
    /// <summary>
    /// Like the overload above, but also passes attchDb.ToString() and the alias to ExecuteQuery,
    /// and does not log.
    /// </summary>
    public static E[] GetDBOneColumnValues<T, E>(string sql, DataBaseName dbName, DataBaseName attchDb, string DbNickName)
    {
        DataTable resultTable = LocalDataBase.GetDatabase(dbName).ExecuteQuery(sql, attchDb.ToString(), DbNickName);
        return resultTable.Rows.Select(row => (E)row.FirstOrDefault().Value).ToArray();
    }
    #endregion

    #region 执行SQL获取对象数组
    /// <summary>
    /// Each DataRow already is a Dictionary&lt;string, object&gt;, so the rows are returned through
    /// an upcast; an empty Rows list gives an empty array, not null.
    /// </summary>
    public static Dictionary<string, object>[] GetDBData(string sql, DataBaseName dbName)
    {
        DataTable resultTable = LocalDataBase.GetDatabase(dbName).ExecuteQuery(sql);
        return resultTable.Rows.Select((DataRow row) => (Dictionary<string, object>)row).ToArray();
    }

    /// <summary>
    /// Also passes the attached database's file name from LocalDataBase.GetDatabaseName and its
    /// alias DbNickName to ExecuteQuery.
    /// </summary>
    public static Dictionary<string, object>[] GetDBData(string sql, DataBaseName dbName, DataBaseName attchDb, string DbNickName)
    {
        DataTable resultTable = LocalDataBase.GetDatabase(dbName).ExecuteQuery(sql, LocalDataBase.GetDatabaseName(attchDb), DbNickName);
        return resultTable.Rows.Select((DataRow row) => (Dictionary<string, object>)row).ToArray();
    } 
    #endregion

    #region 执行SQL获取单行信息
    /// <summary>
    /// Returns the first result row, or null when there is none; any further rows are ignored.
    /// </summary>
    public static Dictionary<string, object> GetDBOneData(string sql, DataBaseName dbName)
    {
        Dictionary<string, object>[] dbDataArr = GetDBData(sql, dbName);
        return dbDataArr.Length > 0 ? dbDataArr[0] : null;
    }

    /// <summary>
    /// Attached-database form of the single-row read, with the same null-when-empty rule.
    /// </summary>
    public static Dictionary<string, object> GetDBOneData(string sql, DataBaseName dbName, DataBaseName attchDb, string DbNickName)
    {
        Dictionary<string, object>[] dbDataArr = GetDBData(sql, dbName, attchDb, DbNickName);
        return dbDataArr.Length > 0 ? dbDataArr[0] : null;
    } 
    #endregion

    #region 执行SQL语句获取数据库操作
    /// <summary>
    /// Sends the script text unchanged to BatchExecuteScript on the chosen database.
    /// </summary>
    public static void ExecuteScripts(string sql, DataBaseName dbName)
    {
        LocalDataBase.GetDatabase(dbName).BatchExecuteScript(sql);
    } 
    #endregion

    #region 数据库相关操作函数
    /// <summary>
    /// Yields the Column names in reflection order, wrapped in parentheses, e.g. (id,name,level);
    /// properties without a ColumnAttribute are left out.
    /// </summary>
    private static string GetColumnListForSQL<T>()
    {
        string[] columnList = typeof(T).GetProperties().Select<PropertyInfo, ColumnAttribute>((PropertyInfo prop) => (ColumnAttribute)Attribute.GetCustomAttribute(prop, typeof(ColumnAttribute), false))
            .Where<ColumnAttribute>(attr => attr != null)
            .Select<ColumnAttribute, string>(attr => attr.columnName)
            .ToArray();
        return string.Format("({0})", ArrayToString(columnList));
    }

    /// <summary>
    /// Scans properties in reflection order and stops at the first Column flagged PrimaryKey,
    /// returning its column name and then its property name. It returns null when no property is
    /// flagged, and the callers then skip their query.
    /// </summary>
    public static string[] GetPrimaryKeyForSQL<T>()
    {
        PropertyInfo[] propInfos = typeof(T).GetProperties();
        ColumnAttribute columnAttr = null;
        string[] primaryKey = null;
        foreach (PropertyInfo propInfo in propInfos)
        {
            columnAttr = (ColumnAttribute)Attribute.GetCustomAttribute(propInfo, typeof(ColumnAttribute), false);
            if (columnAttr != null && columnAttr.PrimaryKey)
            {
                primaryKey = new string[] { columnAttr.columnName,propInfo.Name };
                break;
            }
        }
        return primaryKey;
    }

    /// <summary>
    /// Produces the quoted, escaped values of one object in the same property order as
    /// GetColumnListForSQL, skipping the column named exactly id (case-sensitive), e.g.
    /// ('Bolt','3').
    /// </summary>
    private static string GetColumnValueForSQL<T>(T obj)
    {
        List<string> list = new List<string>();
        PropertyInfo[] propInfos = typeof(T).GetProperties();
        foreach (PropertyInfo propInfo in propInfos)
        {
            ColumnAttribute columnAttr = (ColumnAttribute)Attribute.GetCustomAttribute(propInfo, typeof(ColumnAttribute), false);
            if (columnAttr != null && !columnAttr.columnName.Equals("id"))
                list.Add(string.Format("'{0}'", EscapeSqlValue(propInfo.GetValue(obj, null))));
        }
        return string.Format("({0})", ArrayToString(list.ToArray()));
    }

    /// <summary>
    /// Builds col='value' pairs for every Column property, id included, joined by commas, e.g.
    /// id='4',name='Bolt'.
    /// </summary>
    private static string GetUpdateKV<T>(T obj)
    {
        List<string> list = new List<string>();
        PropertyInfo[] propInfos = typeof(T).GetProperties();
        foreach (PropertyInfo propInfo in propInfos)
        {
            ColumnAttribute columnAttr = (ColumnAttribute)Attribute.GetCustomAttribute(propInfo, typeof(ColumnAttribute), false);
            if (columnAttr != null)
                list.Add(string.Format("{0}='{1}'", columnAttr.columnName, EscapeSqlValue(propInfo.GetValue(obj, null))));
        }
        return string.Format("{0}", ArrayToString(list.ToArray()));
    }

    /// <summary>
    /// Joins elements with the separator; with needMark each element is also escaped and wrapped in
    /// single quotes, so a and o'k give 'a','o''k'. The final Substring drops one trailing
    /// character, which is the whole separator only while it is one character long. Null or empty
    /// input returns an empty string.
    /// </summary>
    static string ArrayToString(Array arrs, bool needMark = false, string splite = ",")
    {
        if (arrs == null || arrs.Length < 1)
            return string.Empty;
        StringBuilder sb = new StringBuilder();
        foreach (object arr in arrs)
        {
            sb.Append(string.Format("{0}{1}{0}{2}", needMark ? "'" : string.Empty, needMark ? EscapeSqlValue(arr) : arr, splite));
        }
        return sb.ToString().Substring(0, sb.Length - 1);
    }

    /// <summary>
    /// Doubles single quotes so the value stays inside its quoted literal: o'k becomes o''k. Null
    /// maps to an empty string.
    /// </summary>
    private static string EscapeSqlValue(object value)
    {
        return value == null ? string.Empty : value.ToString().Replace("'", "''");
    }
    #endregion

}
