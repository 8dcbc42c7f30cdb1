// Stand-in for SQLite4Unity3d (the game's SQLite ORM layer): own small ORM over Microsoft.Data.Sqlite, members the game calls only.
//
// Column storage: string -> varchar, integral types / bool (0/1) / enums (their number) -> integer,
// float/double -> float, byte[] -> blob, DateTime -> ticks (bigint) or "yyyy-MM-dd HH:mm:ss.fffffff"
// text, nullable forms -> the same or NULL.
// LISTS: List<string>, List<int> and List<long> are stored in a text column as comma-separated
// values with no spaces and no brackets: "a,b,c" and "1,2,3" (invariant culture numbers). An empty
// list is written as "" and a null list as NULL; NULL or "" reads back as an empty list. Strings in
// a List<string> must therefore not contain commas. Hand-written master data SQL uses this form,
// e.g. INSERT INTO MasterShop (Id, MenuItem) VALUES ('1', 'potion,ether');
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;

namespace SQLite4Unity3d
{
    // Columns are the public instance properties that have a getter and a setter (a private
    // setter counts) and no [Ignore], base class properties first. Table name: [Table] or the class
    // name; column name: [Column] or the property name.
    internal sealed class TableMapping
    {
        private static readonly ConcurrentDictionary<Type, TableMapping> Cache = new ConcurrentDictionary<Type, TableMapping>();
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss.fffffff";

        public readonly Type MappedType;
        public readonly string TableName;
        public readonly string QuotedName;
        public readonly List<Column> Columns = new List<Column>();
        public readonly Column PK;
        private readonly Dictionary<string, Column> _byName = new Dictionary<string, Column>(StringComparer.OrdinalIgnoreCase);

        public static TableMapping Get(Type type)
        {
            return Cache.GetOrAdd(type, t => new TableMapping(t));
        }

        public static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private TableMapping(Type type)
        {
            MappedType = type;
            var ta = (TableAttribute)Attribute.GetCustomAttribute(type, typeof(TableAttribute), true);
            TableName = ta != null && !string.IsNullOrEmpty(ta.Name) ? ta.Name : type.Name;
            QuotedName = Quote(TableName);

            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            var props = new List<PropertyInfo>();
            foreach (var t in chain)
                foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    int at = props.FindIndex(x => x.Name == p.Name);
                    if (at >= 0) props[at] = p; else props.Add(p);
                }
            foreach (var p in props)
            {
                if (p.GetIndexParameters().Length > 0 || p.GetGetMethod(true) == null || p.GetSetMethod(true) == null) continue;
                if (Attribute.IsDefined(p, typeof(IgnoreAttribute), true)) continue;
                var c = new Column(p);
                if (_byName.ContainsKey(c.Name)) continue;
                Columns.Add(c);
                _byName[c.Name] = c;
                if (c.IsPK && PK == null) PK = c;
            }
        }

        public Column FindColumn(string name)
        {
            Column c;
            return _byName.TryGetValue(name, out c) ? c : null;
        }

        public object NewObject()
        {
            return Activator.CreateInstance(MappedType, true);
        }

        internal sealed class Column
        {
            public readonly string Name;
            public readonly PropertyInfo Prop;
            public readonly Type StoreType; // property type without Nullable<>
            public readonly bool IsPK;
            public readonly bool IsAutoInc;

            public Column(PropertyInfo p)
            {
                Prop = p;
                var ca = (ColumnAttribute)Attribute.GetCustomAttribute(p, typeof(ColumnAttribute), true);
                Name = ca != null && !string.IsNullOrEmpty(ca.Name) ? ca.Name : p.Name;
                StoreType = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                IsAutoInc = Attribute.IsDefined(p, typeof(AutoIncrementAttribute), true);
                IsPK = IsAutoInc || Attribute.IsDefined(p, typeof(PrimaryKeyAttribute), true);
                SqlType(false); // throws NotSupportedException for types with no column form
            }

            private string SqlType(bool ticks)
            {
                var t = StoreType;
                if (t == typeof(string)) return "varchar";
                if (t == typeof(bool) || t.IsEnum || t == typeof(int) || t == typeof(short) || t == typeof(byte)
                    || t == typeof(sbyte) || t == typeof(ushort) || t == typeof(uint)) return "integer";
                if (t == typeof(long) || t == typeof(ulong)) return "bigint";
                if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) return "float";
                if (t == typeof(DateTime)) return ticks ? "bigint" : "datetime";
                if (t == typeof(byte[])) return "blob";
                if (ListElement(t) != null) return "text";
                throw new NotSupportedException("Cannot store property " + Prop.DeclaringType.Name + "." + Prop.Name + " of type " + t.Name + " (mark it [Ignore]).");
            }

            public string SqlDecl(bool ticks, bool withConstraints)
            {
                if (!withConstraints) return SqlType(ticks);
                if (IsAutoInc) return "integer primary key autoincrement";
                return IsPK ? SqlType(ticks) + " primary key not null" : SqlType(ticks);
            }

            public object ToDb(object obj, bool ticks)
            {
                return ValueToDb(Prop.GetValue(obj), ticks);
            }

            public object KeyToDb(object key, bool ticks)
            {
                if (key == null) return null;
                return ValueToDb(StoreType.IsInstanceOfType(key) ? key : ValueFromDb(ValueToDb(key, ticks), StoreType, ticks), ticks);
            }

            public void FromDb(object obj, object dbValue, bool ticks)
            {
                object v;
                if (dbValue == null || dbValue is DBNull)
                {
                    if (ListElement(StoreType) != null) v = ValueFromDb("", StoreType, ticks);
                    else if (StoreType.IsValueType && Nullable.GetUnderlyingType(Prop.PropertyType) == null) v = Activator.CreateInstance(StoreType);
                    else v = null;
                }
                else v = ValueFromDb(dbValue, StoreType, ticks);
                Prop.SetValue(obj, v);
            }
        }

        private static Type ListElement(Type t)
        {
            if (!t.IsGenericType || t.GetGenericTypeDefinition() != typeof(List<>)) return null;
            var e = t.GetGenericArguments()[0];
            return e == typeof(string) || e == typeof(int) || e == typeof(long) ? e : null;
        }

        // CLR value -> value bound to a parameter (null for NULL).
        public static object ValueToDb(object v, bool ticks)
        {
            if (v == null) return null;
            var t = v.GetType();
            if (t == typeof(bool)) return (bool)v ? 1L : 0L;
            if (t.IsEnum) return Convert.ToInt64(v, Inv);
            if (t == typeof(DateTime)) return ticks ? ((DateTime)v).Ticks : ((DateTime)v).ToString(DateFormat, Inv);
            if (t == typeof(float)) return (double)(float)v;
            if (t == typeof(decimal)) return (double)(decimal)v;
            if (t == typeof(ulong)) return unchecked((long)(ulong)v);
            if (t == typeof(string) || t == typeof(byte[]) || t == typeof(double)) return v;
            if (t.IsPrimitive) return Convert.ToInt64(v, Inv);
            if (ListElement(t) != null)
            {
                var parts = new List<string>();
                foreach (var item in (IEnumerable)v) parts.Add(Convert.ToString(item, Inv));
                return string.Join(",", parts);
            }
            return v;
        }

        // Value read from a column -> CLR value of type t (t is never Nullable<> here).
        public static object ValueFromDb(object v, Type t, bool ticks)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t.IsInstanceOfType(v)) return v;
            if (t == typeof(string)) return v is byte[] ? System.Text.Encoding.UTF8.GetString((byte[])v) : Convert.ToString(v, Inv);
            if (t == typeof(bool))
            {
                var s = v as string;
                if (s != null) { bool b; return bool.TryParse(s, out b) ? b : long.Parse(s, Inv) != 0; }
                return Convert.ToInt64(v, Inv) != 0;
            }
            if (t.IsEnum)
            {
                var s = v as string;
                if (s != null && !long.TryParse(s, NumberStyles.Integer, Inv, out _)) return Enum.Parse(t, s, true);
                return Enum.ToObject(t, Convert.ToInt64(v, Inv));
            }
            if (t == typeof(DateTime))
            {
                var s = v as string;
                if (s != null) return DateTime.Parse(s, Inv, DateTimeStyles.None);
                return new DateTime(Convert.ToInt64(v, Inv));
            }
            var elem = ListElement(t);
            if (elem != null)
            {
                var list = (IList)Activator.CreateInstance(t);
                var text = Convert.ToString(v, Inv);
                if (text.Length == 0) return list;
                foreach (var part in text.Split(','))
                {
                    if (elem == typeof(string)) list.Add(part);
                    else if (elem == typeof(int)) list.Add(int.Parse(part, NumberStyles.Integer, Inv));
                    else list.Add(long.Parse(part, NumberStyles.Integer, Inv));
                }
                return list;
            }
            if (t == typeof(ulong) && v is long) return unchecked((ulong)(long)v);
            return Convert.ChangeType(v, t, Inv);
        }
    }

    // Lazy, immutable query over one table: Where adds a predicate and returns a new query; the
    // rows are read when the query is enumerated (the whole result is read at that moment, so the
    // enumerator stays usable after the connection closes) and filtered in memory.
    public class TableQuery<T> : IEnumerable<T>
    {
        private readonly SQLiteConnection _conn;
        private readonly Func<T, bool>[] _filters;

        internal TableQuery(SQLiteConnection conn) : this(conn, new Func<T, bool>[0]) { }

        private TableQuery(SQLiteConnection conn, Func<T, bool>[] filters)
        {
            _conn = conn;
            _filters = filters;
        }

        public TableQuery<T> Where(Expression<Func<T, bool>> predExpr)
        {
            if (predExpr == null) throw new ArgumentNullException("predExpr");
            var next = new Func<T, bool>[_filters.Length + 1];
            _filters.CopyTo(next, 0);
            next[_filters.Length] = predExpr.Compile();
            return new TableQuery<T>(_conn, next);
        }

        public T FirstOrDefault()
        {
            var rows = Rows(_filters.Length == 0 ? 1 : -1);
            return rows.Count == 0 ? default(T) : rows[0];
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Rows(-1).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private List<T> Rows(int limit)
        {
            var map = TableMapping.Get(typeof(T));
            var sql = "SELECT * FROM " + map.QuotedName + (limit >= 0 ? " LIMIT " + limit : "");
            var result = new List<T>();
            foreach (T row in _conn.Load(map, sql, null))
            {
                bool ok = true;
                foreach (var f in _filters) if (!f(row)) { ok = false; break; }
                if (ok) result.Add(row);
            }
            return result;
        }
    }
}
