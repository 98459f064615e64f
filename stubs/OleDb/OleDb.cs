// Stand-in for System.Data.OleDb, whose Mono implementation throws "not implemented". Compiled into the
// program so that it takes the place of the framework's types (CS0436). It hands the work on to Mono's SQLite
// provider: the connection string's Data Source names an SQLite file, and the Access parts of the program's SQL
// (AUTOINCREMENT(seed, step) columns, now(), @-named parameters bound by position) are put into SQLite's terms.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Each ExecuteScalar, ExecuteNonQuery or adapter Fill builds a fresh SqliteCommand through
    /// ToSqlite over the SqliteConnection that OleDbConnection wraps, then disposes it once the
    /// call returns.
    /// </summary>
    public sealed class OleDbConnection : IDisposable
    {
        private readonly SqliteConnection connection;

        public OleDbConnection(string connectionString)
        {
            this.ConnectionString = connectionString;
            DbConnectionStringBuilder parts = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object file;
            if (!parts.TryGetValue("Data Source", out file))
            {
                throw new ArgumentException("The connection string names no Data Source.");
            }
            this.connection = new SqliteConnection("Data Source=" + file.ToString().Trim() + ";FailIfMissing=True");
        }

        public string ConnectionString { get; private set; }

        public ConnectionState State
        {
            get { return this.connection.State; }
        }

        internal SqliteConnection Inner
        {
            get { return this.connection; }
        }

        public void Open()
        {
            this.connection.Open();
        }

        public void Close()
        {
            this.connection.Close();
        }

        public OleDbCommand CreateCommand()
        {
            return new OleDbCommand(null, this);
        }

        public void Dispose()
        {
            this.connection.Dispose();
        }
    }

    public sealed class OleDbParameter
    {
        public OleDbParameter(string name, object value)
        {
            this.ParameterName = name;
            this.Value = value;
        }

        public string ParameterName { get; set; }

        public object Value { get; set; }
    }

    public sealed class OleDbParameterCollection : List<OleDbParameter>
    {
        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            OleDbParameter parameter = new OleDbParameter(parameterName, value);
            this.Add(parameter);
            return parameter;
        }
    }

    public sealed class OleDbCommand : IDisposable
    {
        private static readonly Regex AutoIncrement = new Regex(@"\bAUTOINCREMENT\s*\(\s*\d+\s*,\s*\d+\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex Now = new Regex(@"\bnow\s*\(\s*\)", RegexOptions.IgnoreCase);
        private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

        public OleDbCommand()
        {
        }

        public OleDbCommand(string commandText)
        {
            this.CommandText = commandText;
        }

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            this.CommandText = commandText;
            this.Connection = connection;
        }

        public string CommandText { get; set; }

        public OleDbConnection Connection { get; set; }

        public OleDbParameterCollection Parameters
        {
            get { return this.parameters; }
        }

        public object ExecuteScalar()
        {
            using (SqliteCommand command = this.ToSqlite())
            {
                return command.ExecuteScalar();
            }
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = this.ToSqlite())
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Empty, unlike the framework's Dispose, because no SqliteCommand outlives the call that
        /// built it.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Puts the Access SQL into SQLite's terms. As in OLE DB, parameters are bound by position: each
        /// @name or ? outside a string literal takes the next parameter in the collection.
        /// </summary>
        internal SqliteCommand ToSqlite()
        {
            if (this.Connection == null)
            {
                throw new InvalidOperationException("The command has no connection.");
            }
            string sql = Now.Replace(AutoIncrement.Replace(this.CommandText, "INTEGER"), "datetime('now','localtime')");
            StringBuilder text = new StringBuilder();
            int placeholders = 0;
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    int end = sql.IndexOf('\'', i + 1);
                    end = end < 0 ? sql.Length - 1 : end;
                    text.Append(sql, i, end - i + 1);
                    i = end;
                }
                else if (c == '?' || (c == '@' && i + 1 < sql.Length && (char.IsLetter(sql[i + 1]) || sql[i + 1] == '_')))
                {
                    while (c == '@' && i + 1 < sql.Length && (char.IsLetterOrDigit(sql[i + 1]) || sql[i + 1] == '_'))
                    {
                        i++;
                    }
                    text.Append('?');
                    placeholders++;
                }
                else
                {
                    text.Append(c);
                }
            }
            if (placeholders > this.parameters.Count)
            {
                // Real OLE DB reports this with an OleDbException carrying the same message. Here
                // it is an InvalidOperationException, so a catch for OleDbException will not see
                // it.
                throw new InvalidOperationException("No value given for one or more required parameters.");
            }
            SqliteCommand command = new SqliteCommand(text.ToString(), this.Connection.Inner);
            for (int i = 0; i < placeholders; i++)
            {
                command.Parameters.Add(new SqliteParameter { Value = this.parameters[i].Value ?? DBNull.Value });
            }
            return command;
        }
    }

    public sealed class OleDbDataAdapter : IDisposable
    {
        public OleDbDataAdapter()
        {
        }

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            this.SelectCommand = selectCommand;
        }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
        {
            this.SelectCommand = new OleDbCommand(selectCommandText, connection);
        }

        public OleDbCommand SelectCommand { get; set; }

        public int Fill(DataTable dataTable)
        {
            using (SqliteCommand command = this.SelectCommand.ToSqlite())
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(command))
            {
                return adapter.Fill(dataTable);
            }
        }

        public int Fill(DataSet dataSet)
        {
            using (SqliteCommand command = this.SelectCommand.ToSqlite())
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(command))
            {
                return adapter.Fill(dataSet);
            }
        }

        public void Dispose()
        {
        }
    }
}
