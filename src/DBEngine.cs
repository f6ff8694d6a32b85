using System;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// The project's data class: runs the callers' selects through System.Data.SqlClient on the
/// connection string it is given. The SQL text is the callers'.
/// </summary>
public class DBEngine
{
    readonly string connectionString;

    public DBEngine(string connectionString)
    {
        this.connectionString = connectionString;
    }

    /// <summary>
    /// The first count columns of every row of "select fields from table where where", as text;
    /// a one-cell array holding "n" when no row comes back.
    /// </summary>
    public string[,] GetFieldValue(string table, string fields, string where, int count)
    {
        DataTable dt = GetDataTable(table, fields, where);
        if (dt.Rows.Count == 0)
            return new string[,] { { "n" } };
        string[,] values = new string[dt.Rows.Count, count];
        for (int row = 0; row < dt.Rows.Count; row++)
            for (int col = 0; col < count; col++)
                values[row, col] = dt.Rows[row][col].ToString();
        return values;
    }

    public DataTable GetDataTable(string table, string fields, string where)
    {
        DataTable dt = new DataTable();
        using (SqlDataAdapter adapter = new SqlDataAdapter("select " + fields + " from " + table + " where " + where, connectionString))
        {
            adapter.Fill(dt);
        }
        return dt;
    }

    /// <summary>The database's clock.</summary>
    public DateTime GetDate()
    {
        using (SqlConnection con = new SqlConnection(connectionString))
        using (SqlCommand cmd = new SqlCommand("select getdate()", con))
        {
            con.Open();
            return Convert.ToDateTime(cmd.ExecuteScalar());
        }
    }
}
