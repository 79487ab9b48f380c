// Stand-in for the WPF client program's framework helpers (class TORLEVO.Enterprise.Client.Framework.Utilities):
// tracing and the argument DataSets its add-ins pass around (one table "Args", one row, a column
// per named value). Not the client program's code; written from its callers here.
using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace TORLEVO.Enterprise.Client.Framework
{
    public static class Utilities
    {
        private const char ListSeparator = ';';

        public static void DebugTrace(string format, params object[] args)
        {
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, format, args), "Debug");
        }

        public static void WarningTrace(string format, params object[] args)
        {
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, format, args), "Warning");
        }

        public static void ErrorTrace(string format, params object[] args)
        {
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, format, args), "Error");
        }

        public static void DebugMessageBox(string message)
        {
            Debug.WriteLine(message);
        }

        public static bool Implements(this object obj, Type type)
        {
            return type.IsInstanceOfType(obj);
        }

        /// <summary>A DataSet with the table "Args" holding the name/value pairs in one row.</summary>
        public static DataSet GenerateArgs(params object[] nameValuePairs)
        {
            DataSet args = new DataSet("Args");
            args.Locale = CultureInfo.InvariantCulture;
            args.Tables.Add(GenerateTable("Args", nameValuePairs));
            return args;
        }

        /// <summary>A table with the name/value pairs in one row (no row when there are no pairs).</summary>
        public static DataTable GenerateTable(string tableName, params object[] nameValuePairs)
        {
            DataTable table = new DataTable(tableName);
            table.Locale = CultureInfo.InvariantCulture;
            if (nameValuePairs.Length > 0)
            {
                AddRowToTable(ref table, nameValuePairs);
            }
            return table;
        }

        public static void AddRowToTable(ref DataTable table, params object[] nameValuePairs)
        {
            DataRow row = table.NewRow();
            table.Rows.Add(row);
            for (int i = 0; i < nameValuePairs.Length; i += 2)
            {
                SetValue(row, (string)nameValuePairs[i], nameValuePairs[i + 1]);
            }
        }

        public static T GetArgValue<T>(DataSet args, string name, T defaultValue)
        {
            DataTable table = (null == args) ? null : args.Tables["Args"];
            return (null == table) ? defaultValue : GetArgValue(table, 0, name, defaultValue);
        }

        public static T GetArgValue<T>(DataTable table, int row, string column, T defaultValue)
        {
            if (row >= table.Rows.Count || !table.Columns.Contains(column))
            {
                return defaultValue;
            }
            object value = table.Rows[row][column];
            return (value is T) ? (T)value : defaultValue;
        }

        /// <summary>Sets a named value in the "Args" table, making the DataSet or the table when missing.</summary>
        public static void SetArgValue(ref DataSet args, string name, object value)
        {
            if (null == args)
            {
                args = GenerateArgs();
            }
            if (!args.Tables.Contains("Args"))
            {
                args.Tables.Add(GenerateTable("Args"));
            }
            DataTable table = args.Tables["Args"];
            if (table.Rows.Count == 0)
            {
                table.Rows.Add(table.NewRow());
            }
            SetValue(table.Rows[0], name, value);
        }

        public static void AddToArgs(ref DataSet args, string name, object value)
        {
            SetArgValue(ref args, name, value);
        }

        /// <summary>Method publications: owner, method, in/out list, type list, name list, description.</summary>
        public static DataSet CreatePublication(string instanceId)
        {
            DataSet publication = new DataSet(instanceId);
            publication.Locale = CultureInfo.InvariantCulture;
            publication.Tables.Add(CreateEventPublicationTable("Events"));
            publication.Tables.Add(CreateMethodPublicationTable("Methods"));
            publication.Tables.Add(CreateMethodPublicationTable("AsyncMethods"));
            return publication;
        }

        public static DataTable CreateEventPublicationTable(string tableName)
        {
            return CreateTable(tableName, "TypeName", "EventName", "ArgNames", "Description");
        }

        public static DataTable CreateMethodPublicationTable(string tableName)
        {
            return CreateTable(tableName, "TypeName", "MethodName", "InOut", "ArgTypes", "ArgNames", "Description");
        }

        public static DataTable CreateSubscribeEventTable(string tableName)
        {
            return CreateTable(tableName, "Type", "Event", "Subscribe");
        }

        public static bool IsInList(string list, string item)
        {
            return !string.IsNullOrEmpty(list) && list.Split(ListSeparator).Contains(item);
        }

        public static string AddToList(string list, string item)
        {
            return string.IsNullOrEmpty(list) ? item : list + ListSeparator + item;
        }

        /// <summary>Sets the element's FrameworkElement properties (Width, Name, ToolTip...) named in the args.</summary>
        public static void ApplyProperties(FrameworkElement element, DataSet args)
        {
            DataTable table = args.Tables["Args"];
            if (null == table || table.Rows.Count == 0)
            {
                return;
            }
            foreach (DataColumn column in table.Columns)
            {
                PropertyInfo property = typeof(FrameworkElement).GetProperty(column.ColumnName);
                object value = table.Rows[0][column];
                if (null != property && property.CanWrite && property.PropertyType.IsInstanceOfType(value))
                {
                    property.SetValue(element, value, null);
                }
            }
        }

        private static DataTable CreateTable(string tableName, params string[] columns)
        {
            DataTable table = new DataTable(tableName);
            table.Locale = CultureInfo.InvariantCulture;
            foreach (string column in columns)
            {
                table.Columns.Add(column, typeof(string));
            }
            return table;
        }

        private static void SetValue(DataRow row, string name, object value)
        {
            if (!row.Table.Columns.Contains(name))
            {
                row.Table.Columns.Add(name, typeof(object));
            }
            row[name] = value ?? DBNull.Value;
        }
    }
}
