// Stand-in for the Infragistics control library (Infragistics.Win.UltraWinDataSource), written from how
// this project calls it. The data are kept in a DataSet: one table per band, each child band's table tied
// to its parent by a relation named after the band (hidden key columns), so a grid bound to the source
// shows the child bands.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;

namespace Infragistics.Win.UltraWinDataSource
{
    /// <summary>An in-memory data source with a root band and child bands.</summary>
    public class UltraDataSource : Component, IListSource
    {
        internal const string IdColumn = "\u0001id", ParentColumn = "\u0001parent";
        private readonly DataSet data = new DataSet("UltraDataSource");
        private readonly UltraDataBand band;
        private readonly UltraDataRowsCollection rows;
        internal readonly System.Collections.Generic.Dictionary<DataTable, UltraDataBand> Bands = new System.Collections.Generic.Dictionary<DataTable, UltraDataBand>();

        public UltraDataSource()
        {
            band = new UltraDataBand(this, null, "Band 0");
            rows = new UltraDataRowsCollection(band, null);
        }

        internal DataSet Data { get { return data; } }

        public UltraDataBand Band { get { return band; } }

        /// <summary>The root band's rows.</summary>
        public UltraDataRowsCollection Rows { get { return rows; } }

        bool IListSource.ContainsListCollection { get { return false; } }

        IList IListSource.GetList()
        {
            return band.Table.DefaultView;
        }
    }

    public class UltraDataBand
    {
        internal UltraDataBand(UltraDataSource owner, UltraDataBand parent, string key)
        {
            Key = key;
            Table = new DataTable(key);
            DataColumn id = Table.Columns.Add(UltraDataSource.IdColumn, typeof(int));
            id.AutoIncrement = true;
            id.ColumnMapping = MappingType.Hidden;
            owner.Data.Tables.Add(Table);
            owner.Bands[Table] = this;
            Owner = owner;
            if (parent != null)
            {
                DataColumn p = Table.Columns.Add(UltraDataSource.ParentColumn, typeof(int));
                p.ColumnMapping = MappingType.Hidden;
                owner.Data.Relations.Add(new DataRelation(key, parent.Table.Columns[UltraDataSource.IdColumn], p, false));
            }
            Columns = new UltraDataColumnsCollection(this);
            ChildBands = new UltraDataBandsCollection(owner, this);
        }

        internal DataTable Table { get; private set; }
        internal UltraDataSource Owner { get; private set; }
        public string Key { get; private set; }
        public UltraDataColumnsCollection Columns { get; private set; }
        public UltraDataBandsCollection ChildBands { get; private set; }
    }

    public class UltraDataBandsCollection
    {
        private readonly UltraDataSource owner;
        private readonly UltraDataBand parent;

        internal UltraDataBandsCollection(UltraDataSource owner, UltraDataBand parent)
        {
            this.owner = owner;
            this.parent = parent;
        }

        public UltraDataBand Add(string key)
        {
            return new UltraDataBand(owner, parent, key);
        }
    }

    public class UltraDataColumn
    {
        internal UltraDataColumn(DataColumn column) { Column = column; }
        internal DataColumn Column { get; private set; }
        public string Key { get { return Column.ColumnName; } }
    }

    public class UltraDataColumnsCollection
    {
        private readonly UltraDataBand band;

        internal UltraDataColumnsCollection(UltraDataBand band) { this.band = band; }

        public UltraDataColumn Add(string key)
        {
            return Add(key, typeof(string));
        }

        public UltraDataColumn Add(string key, Type dataType)
        {
            return new UltraDataColumn(band.Table.Columns.Add(key, dataType));
        }
    }

    public class UltraDataRow
    {
        internal UltraDataRow(UltraDataBand band, DataRow row)
        {
            Band = band;
            Row = row;
        }

        internal UltraDataBand Band { get; private set; }
        internal DataRow Row { get; private set; }

        public object this[UltraDataColumn column]
        {
            get { return Row[column.Column]; }
            set { Row[column.Column] = value ?? DBNull.Value; }
        }

        /// <summary>This row's rows in the child band with the key.</summary>
        public UltraDataRowsCollection GetChildRows(string band)
        {
            DataRelation rel = Row.Table.ChildRelations[band];
            if (rel == null)
                throw new ArgumentException("No child band " + band, "band");
            return new UltraDataRowsCollection(Band.Owner.Bands[rel.ChildTable], this);
        }
    }

    public class UltraDataRowsCollection
    {
        private readonly UltraDataBand band;
        private readonly UltraDataRow parent;

        internal UltraDataRowsCollection(UltraDataBand band, UltraDataRow parent)
        {
            this.band = band;
            this.parent = parent;
        }

        public UltraDataRow Add()
        {
            return Add(new object[0]);
        }

        /// <summary>Adds a row with the values in column order.</summary>
        public UltraDataRow Add(object[] values)
        {
            DataRow row = band.Table.NewRow();
            int i = 0;
            foreach (DataColumn c in band.Table.Columns)
            {
                if (c.ColumnMapping == MappingType.Hidden)
                    continue;
                if (i < values.Length)
                    row[c] = values[i] ?? DBNull.Value;
                i++;
            }
            if (parent != null)
                row[UltraDataSource.ParentColumn] = parent.Row[UltraDataSource.IdColumn];
            band.Table.Rows.Add(row);
            return new UltraDataRow(band, row);
        }
    }
}
