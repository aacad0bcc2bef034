// Stand-in for the analysis engine's settings storage (the engine can't be had here).
using System;
using System.Data;
using System.IO;

namespace Symenex.IQ.Build
{
    /// <summary>
    /// The settings: SideFilter rows (trigger texts by filter type, tag and trigger collection
    /// type) and Properties rows (key and value), kept as XML in the user's file; a master copy
    /// may lie beside the assembly.
    /// </summary>
    public class TermDefinitionStorage : DataSet
    {
        public TermDefinitionStorage()
        {
            DataSetName = "TermDefinitionStorage";
            SideFilter = new DataTable("SideFilter");
            DataColumn id = SideFilter.Columns.Add("ID", typeof(Guid));
            foreach (string name in new[] { "FilterType", "Tag", "TriggerCollectionType", "T0", "T1", "T2", "T3", "T4", "T5" })
            {
                SideFilter.Columns.Add(name, typeof(string));
            }
            SideFilter.PrimaryKey = new[] { id };
            Tables.Add(SideFilter);
            Properties = new PropertiesDataTable();
            Tables.Add(Properties);
        }

        public static FileInfo USER_DATA_STORAGE_FILE
        {
            get { return new FileInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Symenex", "TermDefinitionStorage.xml")); }
        }

        public static FileInfo MASTER_DATA_STORAGE_FILE
        {
            // CodeBase is where the assembly was installed, also when it runs from a shadow copy.
            get { return new FileInfo(Path.Combine(Path.GetDirectoryName(new Uri(typeof(TermDefinitionStorage).Assembly.CodeBase).LocalPath), "TermDefinitionStorage.xml")); }
        }

        public DataTable SideFilter { get; private set; }
        public PropertiesDataTable Properties { get; private set; }

        public void Save(FileInfo fileInfo)
        {
            fileInfo.Directory.Create();
            WriteXml(fileInfo.FullName);
        }

        public void Save()
        {
            Save(USER_DATA_STORAGE_FILE);
        }

        public class PropertiesDataTable : DataTable
        {
            public PropertiesDataTable() : base("Properties")
            {
                DataColumn key = Columns.Add("Key", typeof(string));
                Columns.Add("Value", typeof(string));
                PrimaryKey = new[] { key };
            }

            public PropertiesRow AddPropertiesRow(string key, string value)
            {
                PropertiesRow row = (PropertiesRow)NewRow();
                row.Key = key;
                row.Value = value;
                Rows.Add(row);
                return row;
            }

            protected override Type GetRowType()
            {
                return typeof(PropertiesRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new PropertiesRow(builder);
            }
        }

        public class PropertiesRow : DataRow
        {
            internal PropertiesRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string Key
            {
                get { return (string)this["Key"]; }
                set { this["Key"] = value; }
            }

            public string Value
            {
                get { return (string)this["Value"]; }
                set { this["Value"] = value; }
            }
        }
    }
}
