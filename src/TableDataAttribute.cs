/*
 * Enumerations passed to the Table and Column attributes on row classes such as StCarInfo. They
 * give a column's SQLite storage class, which of the two databases holds a table, and the table
 * names.
 */
namespace TableData.Base.Attribute
{
    public enum ColumnType
    {
        INTEGER,
        TEXT,
        REAL
    }

    public enum DataBaseName
    {
        staticdb,
        dynamicdb
    }

    public enum TableName
    {
        playerinfo,
        achievement,
        dy_map,
        dy_role,
        dy_car,
        roleskillinfo,
        st_map,
        st_role,
        st_car,
        st_rank_fightpoint,
        st_rank_mileage,
        sys_carhighmodelcolorsettings,
        sys_carlowmodelcolorsettings,
        sys_carlightsettings,
        sys_minimapsettings,
        sys_rendersettings
    }
}
