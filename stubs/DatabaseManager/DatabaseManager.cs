// Stand-in for the outside licence database manager (not served by any registry). There is no
// licence database: no record is found and no update is stored.
namespace SysFramework
{
    public class DatabaseManager
    {
        public string GetRecord(string p_strDatabasePath, string p_strTableName, string p_strColumnName, string p_strRecordID)
        {
            return null;
        }

        public bool UpdateRecord(string p_strTableName, string[] p_ColumnNames, string[] p_ColumnValues, string p_strRecordID)
        {
            return false;
        }
    }
}
