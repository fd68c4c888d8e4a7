// Stand-in for the SQLite kit behind DBManager (SqliteDatabase, DataTable, DataRow in the global namespace).
// A small working replacement handing on to Mono's Mono.Data.Sqlite. Row values are boxed the way the game casts
// them: INTEGER -> int (long if it does not fit), REAL -> float, TEXT -> string, BLOB -> byte[], NULL -> null.
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;

public class DataRow : Dictionary<string, object>
{
	/// <summary>A missing column answers null, as the kit did.</summary>
	public new object this[string column] {
		get { object v; return TryGetValue(column, out v) ? v : null; }
		set { base[column] = value; }
	}
}

public class DataTable
{
	public List<string> Columns = new List<string>();
	public List<DataRow> Rows = new List<DataRow>();

	public DataRow this[int row] { get { return Rows[row]; } }
}

public class SqliteDatabase
{
	readonly string path;
	SqliteConnection conn;

	/// <summary>dbPath: the database file (created if missing).</summary>
	public SqliteDatabase(string dbPath) { path = dbPath; }

	public string Path { get { return path; } }
	public bool IsOpen { get { return conn != null; } }

	public void Open() {
		if (conn != null) return;
		conn = new SqliteConnection("Data Source=" + path + ";Version=3;");
		conn.Open();
	}

	public void Close() {
		if (conn == null) return;
		conn.Close();
		conn.Dispose();
		conn = null;
	}

	/// <summary>Runs a select and returns all its rows. Opens the database if needed and leaves it open.</summary>
	public DataTable ExecuteQuery(string query) {
		Open();
		var table = new DataTable();
		using (var cmd = new SqliteCommand(query, conn))
		using (var reader = cmd.ExecuteReader()) {
			for (int i = 0; i < reader.FieldCount; i++) table.Columns.Add(reader.GetName(i));
			while (reader.Read()) {
				var row = new DataRow();
				for (int i = 0; i < reader.FieldCount; i++) row[table.Columns[i]] = Box(reader, i);
				table.Rows.Add(row);
			}
		}
		return table;
	}

	/// <summary>Runs one statement (insert, update, delete, create); returns the number of rows changed.</summary>
	public int ExecuteNonQuery(string query) {
		Open();
		using (var cmd = new SqliteCommand(query, conn)) return cmd.ExecuteNonQuery();
	}

	/// <summary>Runs several statements separated by ';'.</summary>
	public void ExecuteScript(string script) { ExecuteNonQuery(script); }

	static object Box(SqliteDataReader reader, int i) {
		if (reader.IsDBNull(i)) return null;
		object v;
		try { v = reader.GetValue(i); } catch (FormatException) { return reader.GetString(i); }
		if (v is long || v is int || v is short || v is byte || v is sbyte || v is ushort || v is uint || v is ulong) {
			long l = Convert.ToInt64(v);
			return (l >= int.MinValue && l <= int.MaxValue) ? (object)(int)l : l;
		}
		if (v is bool) return (bool)v ? 1 : 0;
		if (v is double || v is float || v is decimal) return Convert.ToSingle(v);
		if (v is DateTime || v is Guid) return reader.GetString(i);
		return v;
	}
}
