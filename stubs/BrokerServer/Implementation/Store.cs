// Stands in for the broker server's database: every record in memory, in one DataSet seeded from BrokerData.txt.
//
// Conventions for the broker members (read before serving one):
// 1. Records. Store holds one table per record kind, named and shaped as the client reads it (the
//    callers in 013/014 read response.Data by table and column names: read them first and give the
//    stored table those names and types). A table with no seed rows still gets its header in
//    BrokerData.txt, so its columns are known. All brokers share the one static store.
// 2. Data file (BrokerData.txt beside this assembly, or the file the "BrokerData" setting names):
//    "# ..." is a comment. "[NAME]" starts table NAME; its next line is the header, one column per
//    "|" field: "Name" (string), "Name:int", ":byte", ":long", ":decimal", ":double", ":bool", ":date"
//    (yyyy-MM-dd[ HH:mm]) or ":guid"; "*" after it marks the key (an int key: new rows get the
//    next free id), "!" a column never null (blank rows get its default), "(N)" after a string
//    column's name its most characters (the MaxLength screens give their boxes). Each further
//    line is a row, "|" between values: an empty value is "" in a string column and null
//    elsewhere, "null" is null in any column.
// 3. A member is a few lines over these helpers: Copy (rows by filter, as a new table), Get (a
//    record by id with its child rows), Search (a browser's SearchCriteria: query domain, query
//    text, page), Blank (the schema for a Create...Detail answer, no rows: its key counts down
//    from -1, so the client's new rows carry negative ids), Save (added, changed and deleted rows
//    of a DataSet the client sends back; new rows get ids, and a negative id in a column of the
//    same name elsewhere in that DataSet becomes the new id; columns the table lacks are skipped;
//    name the tables a member may write)
//    and Delete (refused while another table holds the id in a column of the key's name).
//    Filters are DataTable expressions; build their values with Eq/Like (quoted, escaped).
// 4. Every member except the sign-in ones calls Session() first (BrokerBase): it throws
//    ContextNotSetException when the call context carries no signed-in session. The session's
//    UserId and CustomerId name the caller.
// 5. A member a line of the client calls but not served yet is "=> throw NotYet();"; one no line
//    calls is "=> throw Uncalled();" and stays so. Billing answers say unpaid (past due: the
//    client's warning shows); licence, subscription, edition-feature and product checks are never
//    passed. The seeded account is not locked (LockedForPastDuePayment false): a locked customer
//    gets no practice areas at all in the client.
// 6. Read or change a live table (Table) only inside lock (Store.Sync); the helpers lock themselves.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public static class Store
    {
        public static readonly object Sync = new object();

        private static DataSet _data;
        private static readonly Dictionary<string, string> _keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private static DataSet Data
        {
            get
            {
                lock (Sync)
                {
                    if (_data == null)
                        _data = Load(DataFile());
                    return _data;
                }
            }
        }

        /// <summary>
        /// Loads the records now (the host calls it at start, so a broken data file shows at once).
        /// </summary>
        public static void Open()
        {
            lock (Sync)
                GC.KeepAlive(Data);
        }

        private static string _httpBase;

        /// <summary>
        /// The base address of the host's HTTP stand-ins, ending in "/": the address they were
        /// started at, else the "HttpBase" setting, else http://127.0.0.1:8086/.
        /// </summary>
        public static string HttpBase
        {
            get
            {
                string httpBase = _httpBase ?? ConfigurationManager.AppSettings["HttpBase"];
                if (string.IsNullOrEmpty(httpBase))
                    httpBase = "http://127.0.0.1:8086/";
                return httpBase.EndsWith("/") ? httpBase : httpBase + "/";
            }
            set { _httpBase = value; }
        }

        /// <summary>
        /// The address of a service the client reaches by name (SERVICEADDRESS), with {HttpBase}
        /// replaced by HttpBase (the host's HTTP stand-ins); null for an unknown name.
        /// </summary>
        public static string ServiceAddress(string name)
        {
            DataTable found = Copy("SERVICEADDRESS", Eq("Name", name));
            if (found.Rows.Count == 0)
                return null;
            return ((string)found.Rows[0]["Address"]).Replace("{HttpBase}", HttpBase);
        }

        /// <summary>
        /// The "BrokerData" setting, else BrokerData.txt beside this assembly (where it was built,
        /// not a shadow copy), else beside the application.
        /// </summary>
        public static string DataFile()
        {
            string file = ConfigurationManager.AppSettings["BrokerData"];
            if (!string.IsNullOrEmpty(file))
                return file;
            string codeBase = new Uri(typeof(Store).Assembly.CodeBase).LocalPath;
            file = Path.Combine(Path.GetDirectoryName(codeBase), "BrokerData.txt");
            return File.Exists(file) ? file : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BrokerData.txt");
        }

        /// <summary>
        /// The live table; use it inside lock (Sync) only.
        /// </summary>
        public static DataTable Table(string name)
        {
            DataTable table = Data.Tables[name];
            if (table == null)
                throw new InvalidOperationException("The broker data file has no table " + name + ".");
            return table;
        }

        public static string Key(string table)
        {
            string key;
            return _keys.TryGetValue(table, out key) ? key : null;
        }

        /// <summary>
        /// The names of the stored tables.
        /// </summary>
        public static string[] Names()
        {
            lock (Sync)
                return Data.Tables.Cast<DataTable>().Select(t => t.TableName).ToArray();
        }

        /// <summary>
        /// A filter term: the column equals the value.
        /// </summary>
        public static string Eq(string column, object value)
        {
            if (value == null || value == DBNull.Value)
                return "[" + column + "] IS NULL";
            if (value is string || value is Guid || value is DateTime)
                return "[" + column + "] = '" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
            if (value is bool)
                return "[" + column + "] = " + ((bool)value ? "true" : "false");
            return "[" + column + "] = " + Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A filter term: the column holds the text (any case).
        /// </summary>
        public static string Like(string column, string text)
        {
            var escaped = new System.Text.StringBuilder();
            foreach (char c in text)
                escaped.Append(c == '*' || c == '%' || c == '[' || c == ']' ? "[" + c + "]" : c == '\'' ? "''" : c.ToString());
            return "[" + column + "] LIKE '%" + escaped + "%'";
        }

        public static string And(params string[] terms)
        {
            string[] used = terms.Where(t => !string.IsNullOrEmpty(t)).Select(t => "(" + t + ")").ToArray();
            return used.Length == 0 ? null : string.Join(" AND ", used);
        }

        /// <summary>
        /// A copy of the rows that match the filter (all rows for null), in the given sort.
        /// </summary>
        public static DataTable Copy(string table, string filter = null, string sort = null, string name = null)
        {
            lock (Sync)
            {
                DataTable source = Table(table);
                DataTable copy = source.Clone();
                copy.TableName = name ?? source.TableName;
                foreach (DataRow row in source.Select(filter, sort))
                    copy.ImportRow(row);
                return copy;
            }
        }

        /// <summary>
        /// The record with the id, with the rows of each child table that hold that id in a column
        /// of the key's name; its table is empty when there is no such record.
        /// </summary>
        public static DataSet Get(string table, int id, params string[] children)
        {
            string key = Key(table);
            var data = new DataSet();
            data.Tables.Add(Copy(table, Eq(key, id)));
            foreach (string child in children)
                data.Tables.Add(Copy(child, Eq(key, id)));
            return data;
        }

        /// <summary>
        /// The stored value of a column of the record with the id, or null.
        /// </summary>
        public static object Value(string table, object id, string column)
        {
            lock (Sync)
            {
                DataRow row = Table(table).Rows.Find(id);
                return row == null || row[column] == DBNull.Value ? null : row[column];
            }
        }

        /// <summary>
        /// A browser's search: the rows that match the filter and the criteria's query in the
        /// columns its query domain names (all the domains' columns for "All" or an unknown domain;
        /// text columns match any part of the text, others the whole value), one page of them from
        /// StartRecord (MaxRecords 0: all), and the number of all matches.
        /// </summary>
        public static DataTable Search(string table, SearchCriteria criteria, string filter, string sort, IDictionary<string, string[]> domains, out int total, string name = null)
        {
            lock (Sync)
                return Search(Table(table), criteria, filter, sort, domains, out total, name);
        }

        /// <summary>
        /// The same search over rows already gathered (a Copy with joined columns, say).
        /// </summary>
        public static DataTable Search(DataTable source, SearchCriteria criteria, string filter, string sort, IDictionary<string, string[]> domains, out int total, string name = null)
        {
            string query = criteria == null ? null : criteria.Query;
            if (!string.IsNullOrEmpty(query) && domains != null && domains.Count > 0)
            {
                string[] columns;
                if (!domains.TryGetValue(criteria.QueryDomain ?? "", out columns))
                    columns = domains.Values.SelectMany(c => c).Distinct().ToArray();
                var terms = new List<string>();
                foreach (string column in columns)
                {
                    Type type = source.Columns[column].DataType;
                    if (type == typeof(string))
                        terms.Add(criteria.ExactMatch ? Eq(column, query) : Like(column, query));
                    else
                    {
                        try { terms.Add(Eq(column, Convert.ChangeType(query, type, CultureInfo.InvariantCulture))); }
                        catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) { }
                    }
                }
                filter = And(filter, terms.Count == 0 ? "false" : string.Join(" OR ", terms));
            }
            DataRow[] rows = source.Select(filter, sort);
            total = rows.Length;
            IEnumerable<DataRow> page = rows.Skip(criteria == null ? 0 : Math.Max(criteria.StartRecord, 0));
            if (criteria != null && criteria.MaxRecords > 0)
                page = page.Take(criteria.MaxRecords);
            DataTable copy = source.Clone();
            copy.TableName = name ?? source.TableName;
            foreach (DataRow row in page)
                copy.ImportRow(row);
            return copy;
        }

        /// <summary>
        /// Search answered as the browser reads it: one table, the page, the total.
        /// </summary>
        public static QueryServiceResponse Search(string table, SearchCriteria criteria, string filter, string sort, IDictionary<string, string[]> domains)
        {
            int total;
            DataTable page = Search(table, criteria, filter, sort, domains, out total);
            var data = new DataSet();
            data.Tables.Add(page);
            return criteria == null ? new QueryServiceResponse(data) : new QueryServiceResponse(criteria, data, total);
        }

        /// <summary>
        /// Search over gathered rows, answered as the browser reads it.
        /// </summary>
        public static QueryServiceResponse Search(DataTable source, SearchCriteria criteria, string filter, string sort, IDictionary<string, string[]> domains)
        {
            int total;
            var data = new DataSet();
            data.Tables.Add(Search(source, criteria, filter, sort, domains, out total));
            return criteria == null ? new QueryServiceResponse(data) : new QueryServiceResponse(criteria, data, total);
        }

        /// <summary>
        /// Adds to the rows columns of the record of another table that their column "key" names
        /// (the other table's key): each column is "Name" or "Alias=Name"; a row whose record is
        /// missing gets nulls.
        /// </summary>
        public static DataTable Join(DataTable rows, string table, string key, params string[] columns)
        {
            lock (Sync)
            {
                DataTable other = Table(table);
                var pairs = columns.Select(c => c.Contains("=") ? c.Split('=') : new[] { c, c }).ToArray();
                foreach (string[] pair in pairs)
                    if (!rows.Columns.Contains(pair[0]))
                        rows.Columns.Add(pair[0], other.Columns[pair[1]].DataType);
                foreach (DataRow row in rows.Rows)
                {
                    DataRow found = row[key] == DBNull.Value ? null : other.Rows.Find(row[key]);
                    foreach (string[] pair in pairs)
                    {
                        rows.Columns[pair[0]].ReadOnly = false;
                        row[pair[0]] = found == null ? DBNull.Value : found[pair[1]];
                    }
                }
                rows.AcceptChanges();
                return rows;
            }
        }

        /// <summary>
        /// A new record with the values by column name (an object's properties, as in
        /// new { Name = "x" }, or a dictionary); answers its id (the next free one when the
        /// values give none).
        /// </summary>
        public static int Add(string table, object fields)
        {
            IDictionary<string, object> values = Fields(fields);
            lock (Sync)
            {
                DataTable stored = Table(table);
                string key = Key(table);
                DataRow row = stored.NewRow();
                foreach (DataColumn column in stored.Columns)
                    if (!column.AllowDBNull && column.ColumnName != key)
                        row[column] = column.DataType == typeof(string) ? "" : Activator.CreateInstance(column.DataType);
                foreach (KeyValuePair<string, object> value in values)
                    row[value.Key] = value.Value ?? DBNull.Value;
                if (key != null && !values.ContainsKey(key))
                    row[key] = NextId(stored, key);
                stored.Rows.Add(row);
                stored.AcceptChanges();
                return key == null ? 0 : Convert.ToInt32(row[key]);
            }
        }

        /// <summary>
        /// Sets columns (as Add takes them) of the records that match the filter; answers how many.
        /// </summary>
        public static int Update(string table, string filter, object fields)
        {
            IDictionary<string, object> values = Fields(fields);
            lock (Sync)
            {
                DataRow[] rows = Table(table).Select(filter);
                foreach (DataRow row in rows)
                    foreach (KeyValuePair<string, object> value in values)
                        row[value.Key] = value.Value ?? DBNull.Value;
                Table(table).AcceptChanges();
                return rows.Length;
            }
        }

        /// <summary>
        /// Folds the records with the ids into the one with the target id: every column of the
        /// key's name in other tables that names one of them names the target instead, then they
        /// are deleted.
        /// </summary>
        public static void Merge(string table, int target, IEnumerable<int> ids)
        {
            lock (Sync)
            {
                string key = Key(table);
                int[] merged = ids.Where(id => id != target).Distinct().ToArray();
                if (merged.Length == 0)
                    return;
                string filter = "[" + key + "] IN (" + string.Join(",", merged) + ")";
                foreach (DataTable other in Data.Tables)
                {
                    if (other.TableName == table || !other.Columns.Contains(key))
                        continue;
                    foreach (DataRow row in other.Select(filter))
                        row[key] = target;
                    other.AcceptChanges();
                }
                foreach (DataRow row in Table(table).Select(filter))
                    row.Delete();
                Table(table).AcceptChanges();
            }
        }

        /// <summary>
        /// The tables' schemas with no rows, for a Create...Detail answer: each key counts down from
        /// -1 and each never-null column has its default.
        /// </summary>
        public static DataSet Blank(params string[] tables)
        {
            var data = new DataSet();
            lock (Sync)
            {
                foreach (string name in tables)
                {
                    DataTable blank = Table(name).Clone();
                    string key = Key(name);
                    if (key != null && blank.Columns[key].DataType == typeof(int))
                    {
                        blank.Columns[key].AutoIncrement = true;
                        blank.Columns[key].AutoIncrementSeed = -1;
                        blank.Columns[key].AutoIncrementStep = -1;
                    }
                    Tables.SetNotNullableDefaults(blank);
                    data.Tables.Add(blank);
                }
            }
            return data;
        }

        /// <summary>
        /// Writes the added, changed and deleted rows of the DataSet's tables named (or, with none
        /// named, of all its tables) into the tables of the same names. Gives each new row of a keyed table the next free id (where its key is
        /// empty or not above 0) and puts that id in place of the old one in every column of the
        /// key's name in the DataSet. Answers the new ids by key column, the first per column.
        /// </summary>
        public static IDictionary<string, int> Save(DataSet data, params string[] tables)
        {
            DataTable[] saved = data.Tables.Cast<DataTable>()
                .Where(t => Data.Tables[t.TableName] != null && (tables.Length == 0 || tables.Contains(t.TableName, StringComparer.OrdinalIgnoreCase))).ToArray();
            var generated = new Dictionary<string, int>();
            var replaced = new Dictionary<string, Dictionary<int, int>>(StringComparer.OrdinalIgnoreCase);
            lock (Sync)
            {
                foreach (DataTable table in saved)
                {
                    string key = Key(table.TableName);
                    if (key == null || !table.Columns.Contains(key) || Table(table.TableName).Columns[key].DataType != typeof(int))
                        continue;
                    DataTable stored = Table(table.TableName);
                    int next = NextId(stored, key);
                    foreach (DataRow row in table.Rows)
                    {
                        if (row.RowState != DataRowState.Added || (row[key] != DBNull.Value && Convert.ToInt32(row[key]) > 0))
                            continue;
                        int id = next++;
                        if (row[key] != DBNull.Value && Convert.ToInt32(row[key]) < 0)
                        {
                            if (!replaced.ContainsKey(key))
                                replaced[key] = new Dictionary<int, int>();
                            replaced[key][Convert.ToInt32(row[key])] = id;
                        }
                        row.Table.Columns[key].ReadOnly = false;
                        row[key] = id;
                        if (!generated.ContainsKey(key))
                            generated[key] = id;
                    }
                }
                foreach (DataTable table in saved)
                {
                    DataTable stored = Table(table.TableName);
                    string key = Key(table.TableName);
                    foreach (DataRow row in table.Rows)
                    {
                        if (row.RowState == DataRowState.Deleted)
                        {
                            DataRow old = key == null ? null : stored.Rows.Find(row[key, DataRowVersion.Original]);
                            if (old != null)
                                old.Delete();
                            continue;
                        }
                        DataRow target;
                        if (row.RowState == DataRowState.Added)
                            target = key == null ? null : stored.Rows.Find(row[key]);
                        else if (row.RowState == DataRowState.Modified && key != null)
                            target = stored.Rows.Find(row[key, DataRowVersion.Original]);
                        else
                            continue;
                        bool add = target == null;
                        if (add)
                            target = stored.NewRow();
                        foreach (DataColumn column in table.Columns)
                        {
                            // A stored record keeps its key (the client may have blanked it).
                            if (!stored.Columns.Contains(column.ColumnName) || column.Expression.Length > 0 || (!add && column.ColumnName == key))
                                continue;
                            object value = row[column];
                            Dictionary<int, int> ids;
                            if (value is int && replaced.TryGetValue(column.ColumnName, out ids) && ids.ContainsKey((int)value))
                                value = ids[(int)value];
                            DataColumn to = stored.Columns[column.ColumnName];
                            target[to] = value == DBNull.Value || to.DataType == value.GetType() ? value : Convert.ChangeType(value, to.DataType, CultureInfo.InvariantCulture);
                        }
                        if (add)
                            stored.Rows.Add(target);
                    }
                    stored.AcceptChanges();
                }
            }
            return generated;
        }

        /// <summary>
        /// Deletes the record with the id; answers null, or why it was not deleted.
        /// </summary>
        public static string Delete(string table, int id)
        {
            lock (Sync)
            {
                string key = Key(table);
                DataRow row = Table(table).Rows.Find(id);
                if (row == null)
                    return "The record no longer exists.";
                if (InUse(table, id))
                    return "Other records are associated with this record.";
                row.Delete();
                row.Table.AcceptChanges();
                return null;
            }
        }

        /// <summary>
        /// Whether another table holds the record's id in a column of the key's name.
        /// </summary>
        public static bool InUse(string table, object id)
        {
            lock (Sync)
            {
                string key = Key(table);
                return Data.Tables.Cast<DataTable>().Any(other => other.TableName != Table(table).TableName && other.Columns.Contains(key) && other.Select(Eq(key, id)).Length > 0);
            }
        }

        /// <summary>
        /// Adds the bool column Deletable (no other table holds the row's id) that browsers read
        /// before they offer a delete.
        /// </summary>
        public static DataTable Deletable(DataTable rows, string table)
        {
            string key = Key(table);
            rows.Columns.Add("Deletable", typeof(bool));
            foreach (DataRow row in rows.Rows)
                row["Deletable"] = !InUse(table, row[key]);
            rows.AcceptChanges();
            return rows;
        }

        /// <summary>
        /// Lets the client add rows to an answer's table: its int key counts down from -1, as in
        /// Blank.
        /// </summary>
        public static DataTable Growable(DataTable rows)
        {
            DataColumn key = rows.PrimaryKey.Length == 1 && rows.PrimaryKey[0].DataType == typeof(int) ? rows.PrimaryKey[0] : null;
            if (key != null)
            {
                key.AutoIncrement = true;
                key.AutoIncrementSeed = -1;
                key.AutoIncrementStep = -1;
            }
            return rows;
        }

        /// <summary>
        /// Makes an answer's tables editable as the client edits them: keys count down (Growable)
        /// and never-null columns get their defaults.
        /// </summary>
        public static DataSet Editable(DataSet data)
        {
            foreach (DataTable table in data.Tables)
            {
                Growable(table);
                Tables.SetNotNullableDefaults(table);
            }
            return data;
        }

        /// <summary>
        /// A list answer as a plain query fills it: no key, every column may be null and written,
        /// so the client can add its own rows (a "None" entry, say) and columns.
        /// </summary>
        public static DataTable Loose(DataTable table)
        {
            table.PrimaryKey = null;
            table.Constraints.Clear();
            foreach (DataColumn column in table.Columns)
            {
                column.AllowDBNull = true;
                column.ReadOnly = false;
            }
            return table;
        }

        private static IDictionary<string, object> Fields(object fields)
        {
            return fields as IDictionary<string, object>
                ?? fields.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(fields, null));
        }

        private static int NextId(DataTable table, string key)
        {
            int max = 0;
            foreach (DataRow row in table.Rows)
                if (row.RowState != DataRowState.Deleted && row[key] != DBNull.Value)
                    max = Math.Max(max, Convert.ToInt32(row[key]));
            return max + 1;
        }

        private static DataSet Load(string file)
        {
            var data = new DataSet("BrokerData");
            DataTable table = null;
            bool header = false;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    table = data.Tables.Add(line.Substring(1, line.Length - 2).Trim());
                    header = true;
                    continue;
                }
                string[] fields = line.Split('|').Select(f => f.Trim()).ToArray();
                if (header)
                {
                    foreach (string field in fields)
                        AddColumn(table, field);
                    Tables.SetUnspecifiedTimezone(table);
                    header = false;
                    continue;
                }
                if (fields.Length != table.Columns.Count)
                    throw new InvalidDataException(file + ": a row of " + table.TableName + " has " + fields.Length + " values for " + table.Columns.Count + " columns: " + line);
                DataRow row = table.NewRow();
                for (int i = 0; i < fields.Length; i++)
                    row[i] = Parse(fields[i], table.Columns[i].DataType);
                table.Rows.Add(row);
            }
            data.AcceptChanges();
            return data;
        }

        private static void AddColumn(DataTable table, string field)
        {
            bool key = field.Contains("*"), notNull = field.Contains("!");
            string[] parts = field.Replace("*", "").Replace("!", "").Split(':');
            Type type;
            switch (parts.Length > 1 ? parts[1].Trim() : "string")
            {
                case "int": type = typeof(int); break;
                case "byte": type = typeof(byte); break;
                case "long": type = typeof(long); break;
                case "decimal": type = typeof(decimal); break;
                case "double": type = typeof(double); break;
                case "bool": type = typeof(bool); break;
                case "date": type = typeof(DateTime); break;
                case "guid": type = typeof(Guid); break;
                default: type = typeof(string); break;
            }
            string[] name = parts[0].Trim().TrimEnd(')').Split('(');
            DataColumn column = table.Columns.Add(name[0], type);
            if (name.Length > 1)
                column.MaxLength = int.Parse(name[1]);
            column.AllowDBNull = !notNull && !key;
            if (key)
            {
                table.PrimaryKey = new[] { column };
                _keys[table.TableName] = column.ColumnName;
            }
        }

        private static object Parse(string value, Type type)
        {
            if (value == "null" || (value.Length == 0 && type != typeof(string)))
                return DBNull.Value;
            if (type == typeof(string))
                return value;
            if (type == typeof(Guid))
                return new Guid(value);
            if (type == typeof(bool))
                return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
