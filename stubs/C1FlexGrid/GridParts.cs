// Working replacement for the missing C1FlexGrid grid control: rows, columns and cell styles.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.C1FlexGrid
{
    public enum AllowDraggingEnum { None, Columns, Rows, Both }
    public enum FocusRectEnum { None, Light, Heavy }
    public enum HighLightEnum { Never, Always, WithFocus }

    /// <summary>Colors and font of a cell; Color.Empty or a null Font means "use the grid's own".</summary>
    public class CellStyle
    {
        internal CellStyle(string name) { Name = name; }
        public string Name { get; }
        public Color ForeColor { get; set; } = Color.Empty;
        public Color BackColor { get; set; } = Color.Empty;
        public Font Font { get; set; }
    }

    public class CellStyleCollection
    {
        readonly Dictionary<string, CellStyle> _styles = new Dictionary<string, CellStyle>();

        /// <summary>Returns the style of that name, creating it on first use.</summary>
        public CellStyle Add(string name)
        {
            CellStyle cs;
            if (!_styles.TryGetValue(name, out cs)) _styles[name] = cs = new CellStyle(name);
            return cs;
        }
    }

    public class Column
    {
        readonly C1FlexGrid _grid;
        string _name;
        bool _visible = true;
        int _width = C1FlexGrid.DefaultColWidth;
        Type _dataType;

        internal Column(C1FlexGrid grid) { _grid = grid; }

        public string Name { get { return _name; } set { _name = value; } }
        public bool Visible { get { return _visible; } set { _visible = value; _grid.StructureChanged(); } }
        public bool AllowEditing { get; set; } = true;
        public Type DataType { get { return _dataType; } set { _dataType = value; _grid.Invalidate(); } }
        public int Width { get { return _width; } set { _width = Math.Max(0, value); _grid.StructureChanged(); } }
    }

    public class ColumnCollection
    {
        readonly C1FlexGrid _grid;
        internal readonly List<Column> List = new List<Column>();

        internal ColumnCollection(C1FlexGrid grid) { _grid = grid; }

        /// <summary>Setting it adds empty columns at the end or drops the last ones (and their cells).</summary>
        public int Count
        {
            get { return List.Count; }
            set
            {
                _grid.CancelEdit();
                while (List.Count < value) List.Add(new Column(_grid));
                if (value >= 0 && List.Count > value)
                {
                    List.RemoveRange(value, List.Count - value);
                    foreach (Row r in _grid.Rows.List) r.Trim(value);
                }
                _grid.StructureChanged();
            }
        }

        public Column this[int index] { get { return List[index]; } }

        public Column this[string name]
        {
            get
            {
                int i = IndexOf(name);
                if (i < 0) throw new ArgumentException("No column named '" + name + "'.");
                return List[i];
            }
        }

        public int IndexOf(string name)
        {
            return List.FindIndex(c => c.Name == name);
        }
    }

    public class Row
    {
        readonly C1FlexGrid _grid;
        object[] _values = new object[0];
        CellStyle[] _styles = new CellStyle[0];
        CellStyle _style;

        internal Row(C1FlexGrid grid) { _grid = grid; }

        public object this[int col]
        {
            get { Check(col); return col < _values.Length ? _values[col] : null; }
            set
            {
                Check(col);
                if (col >= _values.Length) Array.Resize(ref _values, _grid.Cols.Count);
                _values[col] = value;
                _grid.Invalidate();
            }
        }

        public object this[string colName]
        {
            get { return this[ColIndex(colName)]; }
            set { this[ColIndex(colName)] = value; }
        }

        /// <summary>Style of the whole row; a style set on a single cell wins over it.</summary>
        public CellStyle Style { get { return _style; } set { _style = value; _grid.Invalidate(); } }

        internal CellStyle CellStyleAt(int col)
        {
            return col < _styles.Length && _styles[col] != null ? _styles[col] : _style;
        }

        internal void SetCellStyle(int col, CellStyle cs)
        {
            Check(col);
            if (col >= _styles.Length) Array.Resize(ref _styles, _grid.Cols.Count);
            _styles[col] = cs;
            _grid.Invalidate();
        }

        internal void Trim(int cols)
        {
            if (_values.Length > cols) Array.Resize(ref _values, cols);
            if (_styles.Length > cols) Array.Resize(ref _styles, cols);
        }

        void Check(int col)
        {
            if (col < 0 || col >= _grid.Cols.Count) throw new ArgumentOutOfRangeException(nameof(col));
        }

        int ColIndex(string name)
        {
            int i = _grid.Cols.IndexOf(name);
            if (i < 0) throw new ArgumentException("No column named '" + name + "'.");
            return i;
        }
    }

    public class RowCollection
    {
        readonly C1FlexGrid _grid;
        internal readonly List<Row> List = new List<Row>();

        internal RowCollection(C1FlexGrid grid) { _grid = grid; }

        /// <summary>Row height in pixels.</summary>
        public int DefaultSize
        {
            get { return _defaultSize; }
            set { _defaultSize = Math.Max(1, value); _grid.StructureChanged(); }
        }
        int _defaultSize = 19;

        /// <summary>Row 0 is the header. Setting it to 1 keeps only the header; larger values append empty rows.</summary>
        public int Count
        {
            get { return List.Count; }
            set
            {
                _grid.CancelEdit();
                while (List.Count < value) List.Add(new Row(_grid));
                if (value >= 0 && List.Count > value) List.RemoveRange(value, List.Count - value);
                _grid.StructureChanged();
            }
        }

        public Row this[int index] { get { return List[index]; } }

        public Row Add()
        {
            Row r = new Row(_grid);
            List.Add(r);
            _grid.StructureChanged();
            return r;
        }
    }
}
