/*
 * Wraps one open SQLite connection and builds SELECT and UPDATE statements by joining the given
 * strings, so table, column, set and condition texts go into the SQL as written. SQLiteTempTools
 * quotes a value for use in such text. Conditions are joined with AND, and a null array leaves out
 * the WHERE clause.
 */
using System;
using Mono.Data.Sqlite;

/// <summary>
/// 数据库连接，用完即关闭
/// </summary>
public class SQLite : IDisposable {
    SqliteConnection connection;

    public SQLite(string path) {
        connection = new SqliteConnection("Data Source=" + path);
        connection.Open();
    }

    /// <summary>
    /// 查询整张表
    /// </summary>
    public SqliteDataReader SelectFullTableData(string table, string[] conditions) {
        return ExecuteReader("SELECT * FROM " + table + Where(conditions));
    }

    /// <summary>
    /// 查询指定的列
    /// </summary>
    public SqliteDataReader SelectData(string[] tables, string[] columns, string[] conditions) {
        return ExecuteReader("SELECT " + string.Join(", ", columns) + " FROM " + string.Join(", ", tables) + Where(conditions));
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    public int UpdateData(string table, string[] sets, string[] conditions) {
        using (SqliteCommand command = new SqliteCommand("UPDATE " + table + " SET " + string.Join(", ", sets) + Where(conditions), connection)) {
            return command.ExecuteNonQuery();
        }
    }

    SqliteDataReader ExecuteReader(string sql) {
        using (SqliteCommand command = new SqliteCommand(sql, connection)) {
            return command.ExecuteReader();
        }
    }

    static string Where(string[] conditions) {
        // For example, {"a = 1", "b = 2"} gives " WHERE a = 1 AND b = 2".
        return conditions == null ? string.Empty : " WHERE " + string.Join(" AND ", conditions);
    }

    public void Dispose() {
        connection.Close();
    }
}

public class SQLiteTempTools {
    /// <summary>
    /// 转为SQL字符串
    /// </summary>
    public static string StringConvertSqlString(string s) {
        // Doubles each single quote and wraps the result in quotes: it's becomes 'it''s'.
        return "'" + s.Replace("'", "''") + "'";
    }
}
