// Stand-in for SQLite4Unity3d (the game's SQLite ORM layer): own small ORM over Microsoft.Data.Sqlite, members the game calls only.
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SQLite4Unity3d
{
    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadOnly = 1,
        ReadWrite = 2,
        Create = 4,
    }

    [Flags]
    public enum CreateFlags
    {
        None = 0,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public string Name { get; set; }
        public TableAttribute(string name) { Name = name; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        public string Name { get; set; }
        public ColumnAttribute(string name) { Name = name; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class AutoIncrementAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreAttribute : Attribute { }

    // One SqliteConnection (unpooled, so Close really releases the file). Every call takes a
    // per-connection lock, because the game also reaches the same connection from worker threads.
    public class SQLiteConnection : IDisposable
    {
        private SqliteConnection _db;
        private readonly object _sync = new object();
        private int _depth;

        public string DatabasePath { get; private set; }
        public bool StoreDateTimeAsTicks { get; private set; }

        public SQLiteConnection(string databasePath, SQLiteOpenFlags openFlags, bool storeDateTimeAsTicks = false)
        {
            DatabasePath = databasePath;
            StoreDateTimeAsTicks = storeDateTimeAsTicks;
            var mode = (openFlags & SQLiteOpenFlags.ReadWrite) == 0 ? SqliteOpenMode.ReadOnly
                : (openFlags & SQLiteOpenFlags.Create) != 0 ? SqliteOpenMode.ReadWriteCreate : SqliteOpenMode.ReadWrite;
            var csb = new SqliteConnectionStringBuilder { DataSource = databasePath, Mode = mode, Pooling = false };
            _db = new SqliteConnection(csb.ToString());
            _db.Open();
        }

        internal object Sync { get { return _sync; } }

        public void Close()
        {
            lock (_sync)
            {
                if (_db == null) return;
                _db.Dispose();
                _db = null;
                _depth = 0;
            }
        }

        public void Dispose() { Close(); }

        public SQLiteCommand CreateCommand(string cmdText, params object[] args)
        {
            return new SQLiteCommand(this, cmdText, args);
        }

        public void CreateTable(Type ty, CreateFlags createFlags = CreateFlags.None)
        {
            var map = TableMapping.Get(ty);
            lock (_sync)
            {
                var cols = new List<string>();
                foreach (var c in map.Columns) cols.Add(TableMapping.Quote(c.Name) + " " + c.SqlDecl(StoreDateTimeAsTicks, true));
                Run("CREATE TABLE IF NOT EXISTS " + map.QuotedName + " (" + string.Join(", ", cols) + ")", null);

                // Add columns that a table made by an older version of the model lacks.
                var existing = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                using (var cmd = NewCommand("PRAGMA table_info(" + map.QuotedName + ")", null))
                using (var r = cmd.ExecuteReader())
                    while (r.Read()) existing.Add(r.GetString(1));
                foreach (var c in map.Columns)
                    if (!existing.Contains(c.Name) && !c.IsPK)
                        Run("ALTER TABLE " + map.QuotedName + " ADD COLUMN " + TableMapping.Quote(c.Name) + " " + c.SqlDecl(StoreDateTimeAsTicks, false), null);
            }
        }

        public int Insert(object obj)
        {
            if (obj == null) return 0;
            var map = TableMapping.Get(obj.GetType());
            var names = new List<string>();
            var marks = new List<string>();
            var vals = new List<object>();
            foreach (var c in map.Columns)
            {
                if (c.IsAutoInc) continue;
                names.Add(TableMapping.Quote(c.Name));
                marks.Add("@p" + vals.Count);
                vals.Add(c.ToDb(obj, StoreDateTimeAsTicks));
            }
            var sql = names.Count == 0
                ? "INSERT INTO " + map.QuotedName + " DEFAULT VALUES"
                : "INSERT INTO " + map.QuotedName + " (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", marks) + ")";
            lock (_sync)
            {
                var n = Run(sql, vals);
                if (map.PK != null && map.PK.IsAutoInc)
                {
                    long id;
                    using (var cmd = NewCommand("SELECT last_insert_rowid()", null)) id = (long)cmd.ExecuteScalar();
                    map.PK.Prop.SetValue(obj, Convert.ChangeType(id, map.PK.StoreType));
                }
                return n;
            }
        }

        public int Update(object obj)
        {
            if (obj == null) return 0;
            var map = TableMapping.Get(obj.GetType());
            var pk = RequirePK(map);
            var sets = new List<string>();
            var vals = new List<object>();
            foreach (var c in map.Columns)
            {
                if (c.IsPK) continue;
                sets.Add(TableMapping.Quote(c.Name) + " = @p" + vals.Count);
                vals.Add(c.ToDb(obj, StoreDateTimeAsTicks));
            }
            if (sets.Count == 0) sets.Add(TableMapping.Quote(pk.Name) + " = " + TableMapping.Quote(pk.Name));
            vals.Add(pk.ToDb(obj, StoreDateTimeAsTicks));
            var sql = "UPDATE " + map.QuotedName + " SET " + string.Join(", ", sets) + " WHERE " + TableMapping.Quote(pk.Name) + " = @p" + (vals.Count - 1);
            lock (_sync) return Run(sql, vals);
        }

        public object Find(Type type, object pk)
        {
            var map = TableMapping.Get(type);
            var key = RequirePK(map);
            var sql = "SELECT * FROM " + map.QuotedName + " WHERE " + TableMapping.Quote(key.Name) + " = @p0 LIMIT 1";
            var rows = Load(map, sql, new List<object> { key.KeyToDb(pk, StoreDateTimeAsTicks) });
            return rows.Count == 0 ? null : rows[0];
        }

        public int Delete(Type type, object primaryKey)
        {
            var map = TableMapping.Get(type);
            var key = RequirePK(map);
            var sql = "DELETE FROM " + map.QuotedName + " WHERE " + TableMapping.Quote(key.Name) + " = @p0";
            lock (_sync) return Run(sql, new List<object> { key.KeyToDb(primaryKey, StoreDateTimeAsTicks) });
        }

        /// <summary>
        /// Unlike sqlite-net, which turns Where predicates into the SQL it sends, the query
        /// returned here reads every row of the table and runs the predicates in memory.
        /// </summary>
        public TableQuery<T> Table<T>() where T : new()
        {
            return new TableQuery<T>(this);
        }

        // ---- transactions ----

        public bool IsInTransaction
        {
            // sqlite-net answers this from its own transaction depth counter, but here SQLite's
            // autocommit flag is checked. A transaction begun by SQL text through a command
            // therefore also counts, both here and in the BeginTransaction, Commit and Rollback
            // checks that call this.
            get { lock (_sync) return _db != null && SQLitePCL.raw.sqlite3_get_autocommit(_db.Handle) == 0; }
        }

        public void BeginTransaction()
        {
            lock (_sync)
            {
                if (_depth > 0 || IsInTransaction) throw new InvalidOperationException("Cannot begin a transaction while already in a transaction.");
                Run("BEGIN TRANSACTION", null);
                _depth = 1;
            }
        }

        public void Commit()
        {
            lock (_sync)
            {
                _depth = 0;
                if (IsInTransaction) Run("COMMIT", null);
            }
        }

        public void Rollback()
        {
            lock (_sync)
            {
                _depth = 0;
                if (IsInTransaction) Run("ROLLBACK", null);
            }
        }

        // Runs action in a transaction (a savepoint when one is already open). If action throws,
        // its changes are rolled back, then rollback (when given) is called, then the exception is
        // rethrown to the caller.
        public void RunInTransaction(Action action, Action rollback = null)
        {
            lock (_sync)
            {
                var outer = !IsInTransaction;
                string sp = null;
                if (outer) { Run("BEGIN TRANSACTION", null); _depth = 1; }
                else { _depth++; sp = "\"sp" + _depth + "\""; Run("SAVEPOINT " + sp, null); }
                try
                {
                    action();
                }
                catch
                {
                    try
                    {
                        if (outer) Rollback();
                        else if (IsInTransaction) { Run("ROLLBACK TO " + sp, null); Run("RELEASE " + sp, null); _depth--; }
                    }
                    catch { _depth = 0; }
                    if (rollback != null) rollback();
                    throw;
                }
                if (outer) Commit();
                else if (IsInTransaction)
                {
                    try { Run("RELEASE " + sp, null); } catch (SqliteException) { } // action ended the outer transaction itself
                    _depth = Math.Max(_depth - 1, 1);
                }
            }
        }

        // ---- internals ----

        private static TableMapping.Column RequirePK(TableMapping map)
        {
            if (map.PK == null) throw new NotSupportedException("Table " + map.TableName + " has no [PrimaryKey] property.");
            return map.PK;
        }

        private SqliteConnection Db
        {
            get
            {
                if (_db == null) throw new ObjectDisposedException("SQLiteConnection", "The connection is closed.");
                return _db;
            }
        }

        internal SqliteCommand NewCommand(string sql, IList<object> args)
        {
            var cmd = Db.CreateCommand();
            cmd.CommandText = sql;
            if (args != null)
                for (int i = 0; i < args.Count; i++)
                    cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            return cmd;
        }

        internal int Run(string sql, IList<object> args)
        {
            lock (_sync)
                using (var cmd = NewCommand(sql, args)) return cmd.ExecuteNonQuery();
        }

        internal List<object> Load(TableMapping map, string sql, IList<object> args)
        {
            var list = new List<object>();
            lock (_sync)
            {
                using (var cmd = NewCommand(sql, args))
                using (var r = cmd.ExecuteReader())
                {
                    var cols = new TableMapping.Column[r.FieldCount];
                    for (int i = 0; i < cols.Length; i++) cols[i] = map.FindColumn(r.GetName(i));
                    while (r.Read())
                    {
                        var obj = map.NewObject();
                        for (int i = 0; i < cols.Length; i++)
                            if (cols[i] != null) cols[i].FromDb(obj, r.GetValue(i), StoreDateTimeAsTicks);
                        list.Add(obj);
                    }
                }
            }
            return list;
        }
    }

    // sqlite-net style command: '?' placeholders are bound to args in order.
    public class SQLiteCommand
    {
        private readonly SQLiteConnection _conn;
        private readonly List<object> _args = new List<object>();

        public string CommandText { get; set; }

        internal SQLiteCommand(SQLiteConnection conn, string cmdText, object[] args)
        {
            _conn = conn;
            if (args != null)
                foreach (var a in args) _args.Add(TableMapping.ValueToDb(a, conn.StoreDateTimeAsTicks));
            CommandText = NumberPlaceholders(cmdText);
        }

        public T ExecuteScalar<T>()
        {
            object v;
            lock (_conn.Sync)
                using (var cmd = _conn.NewCommand(CommandText, _args)) v = cmd.ExecuteScalar();
            if (v == null || v is DBNull) return default(T);
            return (T)TableMapping.ValueFromDb(v, typeof(T), _conn.StoreDateTimeAsTicks);
        }

        // Rewrites each bare '?' outside quotes to @pN, since Microsoft.Data.Sqlite binds by name.
        private static string NumberPlaceholders(string sql)
        {
            if (sql == null || sql.IndexOf('?') < 0) return sql;
            var sb = new StringBuilder();
            char quote = '\0';
            int n = 0;
            for (int i = 0; i < sql.Length; i++)
            {
                var ch = sql[i];
                if (quote != '\0') { if (ch == quote) quote = '\0'; sb.Append(ch); continue; }
                if (ch == '\'' || ch == '"' || ch == '`') { quote = ch; sb.Append(ch); continue; }
                if (ch == '[') { quote = ']'; sb.Append(ch); continue; }
                if (ch == '?' && (i + 1 >= sql.Length || !char.IsDigit(sql[i + 1]))) { sb.Append("@p").Append(n++); continue; }
                sb.Append(ch);
            }
            return sb.ToString();
        }
    }
}

namespace SQLiteNetExtensions.Attributes
{
}
