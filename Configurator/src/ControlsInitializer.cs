/*
 * Builds and holds the DataTable of meter parameters shown in a DataGridView, builds the matching
 * channel and tag tree, and offers row lookups, view filters and value, flag and error updates on
 * that table. Init clears the grid, builds the table columns, fills the rows on a background task
 * from ConfiguratorAPI, adds grid columns, enables or disables the settings buttons, attaches the
 * read/write context menu and then builds the tree. gridViewTable is the shared state for every
 * other method, so they need Init to have run first. Column positions come from the
 * TableColumnsNumbers helpers together with the order of names4 and names6. The IGuiProcess
 * handler is told to enable or block buttons, to end progress, and to run the context menu reads
 * and writes.
 */
using Configurator.API;
using Galsanor.Meters;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using static Configurator.TableColumnsNumbers;

namespace Configurator
{
    class ControlsInitializer
    {
        /// <summary>
        /// GUI callbacks: button state, progress end, and the handlers the context menu items call.
        /// </summary>
        IGuiProcess progressReportHandler;
        /// <summary>
        /// Null until DataGridViewInitializer runs, and replaced by a new table on each Init.
        /// </summary>
        private DataTable gridViewTable;

        public ControlsInitializer(IGuiProcess p)
        {
            progressReportHandler = p;
        }
        public DataTable GetDataTable()
        {
            return gridViewTable;
        }

        /// <summary>
        /// The tags are read before the grid is cleared. DataSource is set to null first because
        /// rows cannot be cleared while the grid is bound. The grid is built before the tree.
        /// </summary>
        public async Task Init(Meter m, DataGridView dgv, TreeView tv)
        {
            var tags = new ConfiguratorAPI().GetDbTags(m);
            dgv.DataSource = null;
            dgv.Rows.Clear();
            dgv.Columns.Clear();
            await DataGridViewInitializer(m, dgv);
            TreeViewInitilizer(m, tv, tags);
            progressReportHandler.EnableButtons(m);
        }
        /// <summary>
        /// Clears the controls and blocks the buttons, but keeps gridViewTable, so later filter or
        /// fill calls still reach the previous table.
        /// </summary>
        public void DeInit(DataGridView dgv, TreeView tv)
        {
            tv.Nodes.Clear();
            tv.Refresh();
            dgv.Rows.Clear();
            dgv.Columns.Clear();
            dgv.Refresh();
            progressReportHandler.BlockButtons();
        }
        /// <summary>
        /// The tree's levels match FilterTags. Level 0 is the meter (its ToString), level 1 is one
        /// node per tag group, named after the channel of the group's first tag, level 2 is one
        /// node per tag, and level 3 holds the items of a DataTag6Container. Each group must hold
        /// at least one tag, because tc[0] is read.
        /// </summary>
        private void TreeViewInitilizer(Meter m, TreeView treeView, IEnumerable<Tag[]> tags)
        {
            treeView.Nodes.Clear();
            treeView.Refresh();
            // Repainting is suspended until EndUpdate, so adding many nodes does not redraw the
            // tree each time.
            treeView.BeginUpdate();
            treeView.Nodes.Add(m.ToString());
            // The tree was just cleared, so the meter node is at index 0.
            var tn = treeView.Nodes[0];
            progressReportHandler.EnableButtons(m);
            foreach (var tc in tags)
            {
                // LastNode is the channel node just added, and the tag nodes below go under it.
                tn.Nodes.Add(tc[0].Channel.Name);
                foreach (var t in tc)
                {
                    // For Galsanor6 the node shows the address with the channel name removed, except
                    // on channel "0". For example, address "104т1" on a channel named "т1" shows
                    // as "104".
                    tn.LastNode.Nodes.Add(m is Galsanor6 ? ( t.Channel.Name == "0" ? t.Address : t.Address.Replace(t.Channel.Name, "")): t.Name);
                    if (t is DataTag6Container cont)
                    {
                        foreach (var tt in cont.tags)
                        {
                            // Container items are stripped with the parent tag's channel name, by
                            // the same rule as their parent.
                            tn.LastNode.LastNode.Nodes.Add(t.Channel.Name == "0" ? tt.Address : tt.Address.Replace(t.Channel.Name, ""));
                        }
                    }
                }
            }
            treeView.EndUpdate();
        }

        /// <summary>
        /// Each column's type, mapping and read-only flag are chosen by substring tests on its
        /// name, and later tests override earlier ones. For example, "Ошиб" passes the "Ош" test,
        /// so it becomes an editable bool. "Номер" fails the editable test, so it stays read-only
        /// and then becomes a hidden int.
        /// </summary>
        public DataTable CreateDataTableBase(Meter m, bool isForPrint)   //dtab с именами столбцов,в одном datacolumn настраивается имя, проставляется тип и можно устанавливать маппинг, типа видимость
        {
            var table = new DataTable("Tags");
            foreach (var col in m is Galsanor4 ? names4 : names6)
            {
                var column = new DataColumn();
                if (col.Contains("Опер") || col.Contains("ОрОпер"))
                {
                    // "ОрОпер" also contains "Опер", so Оперативный and ОрОпер are both bool for
                    // the grid and string for printing.
                    column.DataType = isForPrint ? typeof(string) : typeof(bool);
                }
                else
                {
                    column.DataType = typeof(string);
                }
                if(col.Contains("Ош"))
                {
                    column.DataType = typeof(bool);
                }
                if (col.Contains("Строка таблицы"))
                {
                    column.DataType = typeof(DataGridViewRow);
                    column.ColumnMapping = MappingType.Hidden;
                }
                // Only the Оперативный, Значение, Ориг, ОрОпер and Ошиб columns stay writable.
                // Канал, Параметр, units, Описание and Номер are read-only, which is why the unit
                // setters lift the flag for a moment.
                column.ReadOnly = !(col.Contains("Опер") || col.Contains("Знач") || col.Contains("Ориг") || col.Contains("ОрОпер") || col.Contains("Ош") || col.Contains("Строка таблицы"));
                if (col.Contains("Номер"))
                {
                    column.ColumnMapping = MappingType.Hidden;
                    column.DataType = typeof(int);
                }
                if (col.Contains("Ориг"))
                {
                    column.ColumnMapping = MappingType.Hidden;
                    column.DataType = typeof(string);
                }
                column.ColumnName = col;
                table.Columns.Add(column);
            }
            return table;
        }
        /// <summary>
        /// The settings button sits right after the value column, hence Value(m) + 1. It is enabled
        /// only for parameters containing "031н00" or "031н01" (except on SPE542), and for "СП" on
        /// Galsanor4M. Cell 1 is the parameter column, and a null value there throws.
        /// </summary>
        internal void DisableRowsSetingsButtons(Meter m, DataGridView dataGridView)       //блокировка ячеек с кнопками в строках с каждого контроллера
        {
            // The cast assumes the cell after the value column belongs to the
            // DataGridViewDisableButtonColumn that DataGridViewInitializer adds.
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                bool change031 = (row.Cells[Parameter(m)].Value.ToString().Contains("031н00") || row.Cells[Parameter(m)].Value.ToString().Contains("031н01")) 
                    && m != Meter.SPE542;
                bool sChange = row.Cells[Parameter(m)].Value.ToString() == "СП" && m is Galsanor4M;
                if (!change031 && !sChange)
                {
                    ((DataGridViewDisableButtonCell)row.Cells[TableColumnsNumbers.Value(m) + 1]).Enabled = false;
                }
                else
                {
                    ((DataGridViewDisableButtonCell)row.Cells[TableColumnsNumbers.Value(m) + 1]).Enabled = true;
                }
            }
        }
        /// <summary>
        /// The table is filled before it is bound, and the grid columns are then built by hand from
        /// the same name list.
        /// </summary>
        private async Task DataGridViewInitializer(Meter m, DataGridView dataGridView)     //конфигурация структуры, чтения и контекстного меню таблицы параметров
        {
            //DataTable - хранит данные, DataGridView - для отображения   
            gridViewTable = CreateDataTableBase(m, false);
            // The rows are added on a background task while the table is not yet bound, so no grid
            // events fire during the fill.
            await Task.Factory.StartNew(() =>
            {
                int number = 0;
                foreach (var val in new ConfiguratorAPI().GetTableRowsArray(m))
                {
                    // number is pre-incremented, so the rows are numbered 1, 2, 3… in table order.
                    // GetTableRowIndex returns this one-based number, and callers subtract 1 to
                    // get a table row index.
                    gridViewTable.Rows.Add(val.rowValues(++number));
                }
            }); 
            progressReportHandler.EnableButtons(m);

            var names = m is Galsanor4 ? names4 : names6;
            // With automatic columns turned off, only the columns added below appear, so Номер,
            // Ориг, ОрОпер and Ошиб stay out of the grid. Binding still fills them in the table.
            dataGridView.AutoGenerateColumns = false;
            foreach (var name in names)
            {
                if (name.Contains("Ном") || name.Contains("Ориг") || name.Contains("ОрОпер") || name.Contains("Ош"))
                {
                    continue;
                }
                // The value column is followed by an unbound button column. From there on, a grid
                // column index is one more than the table index, and DisableRowsSetingsButtons
                // relies on this with Value(m) + 1.
                if (name.Contains("Знач"))
                {
                    var buttonColumn = new DataGridViewDisableButtonColumn
                    {
                        UseColumnTextForButtonValue = true,
                        Text = "...",
                        Width = 20,
                        Resizable = DataGridViewTriState.False,
                    };

                    var textColumn = new DataGridViewTextBoxColumn
                    {
                        Name = name,
                        DataPropertyName = name,
                        HeaderText = name,
                    };
                    dataGridView.Columns.Add(textColumn);
                    dataGridView.Columns.Add(buttonColumn);
                    continue;
                }
                // This test comes after the skip of "ОрОпер", so only Оперативный reaches it and
                // gets a check box.
                if(name.Contains("Опер"))
                {
                    var checkBoxTable = new DataGridViewCheckBoxColumn
                    {
                        Name = name,
                        DataPropertyName = name,
                        HeaderText = name,
                    };
                    dataGridView.Columns.Add(checkBoxTable);
                    continue;
                }
                var column = new DataGridViewTextBoxColumn
                {
                    Name = name,
                    DataPropertyName = name,
                    HeaderText = name,
                };
                dataGridView.Columns.Add(column);
            }
            // The grid is bound to the table, so it shows the table's DefaultView, and
            // SetTableFilter acts on it.
            dataGridView.DataSource = gridViewTable;

            if (dataGridView != null && dataGridView.Columns.Count > 0)
            {
                dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
                for (int i = 0; i < dataGridView.ColumnCount; i++)
                {
                    dataGridView.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    // Header-click sorting is turned off.
                    dataGridView.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                }
                // Only the last column stretches to fill the rest of the grid width.
                dataGridView.Columns[dataGridView.ColumnCount - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            }
            // This runs after binding, because it reads the parameter cell of each grid row.
            DisableRowsSetingsButtons(m, dataGridView);
            // Both items call the GUI handler asynchronously. One ContextMenuStrip is shared by
            // every column.
            var menWrite = new ToolStripMenuItem("Запись параметра", null, async (object sender, EventArgs e) =>
            {   
                await progressReportHandler.WriteTagContextMenuHandler();
            });
            var menRead = new ToolStripMenuItem("Чтение параметра", null, async (object sender, EventArgs e) =>
            {
                await progressReportHandler.ReadTagContextMenuHandler();
            });
            var cms = new ContextMenuStrip();
            cms.Items.Add(menRead);
            cms.Items.Add(menWrite);
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                column.ContextMenuStrip = cms;
            }
        }
        internal void SetTableFilter(string filter)
        {
            // An empty string removes the filter.
            gridViewTable.DefaultView.RowFilter = filter;
        }
        /// <summary>
        /// Level 0 clears the filter. For Galsanor4 the level picks the column (1 gives Канал, 2
        /// gives Параметр), and inParentChannel also restricts a tag to its parent channel. For
        /// Galsanor6, level 2 uses LIKE because the node text is the address without the channel
        /// name. Level 3 matches a container item exactly and takes the channel from the
        /// grandparent.
        /// </summary>
        internal void FilterTags(TreeNode treeNode, Meter m, bool inParentChannel)
        {
            var name = treeNode.Text;
            var level = treeNode.Level;
            string filter = "";
            if (level <= 0)
            {

                filter = "";
            }
            else
            {
                if (m is Galsanor4)
                {
                    // For Galsanor4 the tree level gives the column position: level 1 reads column
                    // 0 (Канал) and level 2 reads column 1 (Параметр).
                    filter = gridViewTable.Columns[level - 1].ColumnName + " = '" + name + "'";
                    if (inParentChannel && level > 1)
                    {
                        // A tag name can occur in several channels. The parent node's text names
                        // the channel, which narrows the match to one channel.
                        filter += " AND " + gridViewTable.Columns[Channel(m)].ColumnName + " = '" + treeNode.Parent.Text + "'";
                    }
                }
                else
                {
                    if (level == 1)
                    {
                        filter = gridViewTable.Columns[Channel(m)].ColumnName + " = '" + name + "'";
                    }
                    if (level == 2)
                    {
                        // With % on both sides, the filter also matches any parameter whose text
                        // contains the node text, not only an exact match.
                        filter = gridViewTable.Columns[Parameter(m)].ColumnName + " LIKE '%" + name + "%'";
                        if (inParentChannel)
                        {
                            filter += " AND " + gridViewTable.Columns[Channel(m)].ColumnName + " = '" + treeNode.Parent.Text + "'";
                        }
                    }
                    if (level == 3)
                    {
                        filter = gridViewTable.Columns[Parameter(m)].ColumnName + " = '" + name + "'";
                        if (inParentChannel)
                        {
                            // At level 3 the parent node is the container tag, so the channel is
                            // read from the grandparent.
                            filter += " AND " + gridViewTable.Columns[Channel(m)].ColumnName + " = '" + treeNode.Parent.Parent.Text + "'";
                        }
                    }
                }
            }
            SetTableFilter(filter);
        }
        internal void FillTableWithValues(Meter m, DataGridView dgv, string[] values)         //усатновка текущего значения параметра
        {
            // The values are matched to table rows by position, so values[i] goes to table row i
            // whatever filter is set. values must have at least RowCount entries.
            for (int i = 0; i < dgv.RowCount; i++)
            {
                gridViewTable.Rows[i][Value(m)] = values[i];
            }
            progressReportHandler.EndProgress();
        }
        internal void FillTableWithOperationals(DataGridView dgv, bool[] values)           //усталовка флага Оперативный
        {
            for (int i = 0; i < dgv.Rows.Count; i++)
            {
                // The Oper column exists only in names4, so this is only meaningful for Galsanor4.
                gridViewTable.Rows[i][Oper()] = values[i];
            }
            progressReportHandler.EndProgress();
        }

        internal void FillTableWithUnits(DataGridView dgv, string[] values, Meter m)             //установка единиц измерения
        {
            // The units column is read-only, so the flag is lifted for the writes and set again
            // after them.
            gridViewTable.Columns[EU(m)].ReadOnly = false;
            for (int i = 0; i < dgv.Rows.Count; i++)
            {
                // A null entry leaves that row's units unchanged.
                if (values[i] != null)
                {
                    gridViewTable.Rows[i][EU(m)] = values[i];
                }

            }
            gridViewTable.Columns[EU(m)].ReadOnly = true;
            progressReportHandler.EndProgress();
        }
        internal bool ParamError(Meter m, int index)
        {
            // The unboxing cast throws if the cell holds DBNull or any other non-bool value.
            return (bool)gridViewTable.Rows[index][TableColumnsNumbers.Error(m)];

        }
        internal void SetErrorValue(Meter m, DataTag tag, bool value)
        {
            // GetTableRowIndex returns the one-based Номер, and subtracting 1 turns it into the
            // table row index.
            var i = GetTableRowIndex(m, tag) - 1;
            gridViewTable.Rows[i][TableColumnsNumbers.Error(m)] = value;
        }
        internal void SetErrorsRead(Meter m, DataTag[] tags, bool value)
        {
            // Each tag is turned into a zero-based table row index before the index-based overload
            // runs.
            var indexes = tags.Select(x => GetTableRowIndex(m, x)-1).ToArray();
            SetErrorsRead(m, indexes, value);
        }
        internal void SetErrorsRead(Meter m, int[] indexes, bool value)
        {
            foreach (var index in indexes)
            {
                gridViewTable.Rows[index][TableColumnsNumbers.Error(m)] = value;
            }
        }
        /// <summary>
        /// index is a zero-based table row index. When manual is false, the value (and on Galsanor4
        /// the Оперативный flag) is also copied into Ориг (and ОрОпер), so paramIsNotModified then
        /// treats the row as unchanged.
        /// </summary>
        internal void SetSingleTableValue(Meter m, int index, DataTag dt, bool manual)     //установка значений параметров для 1 контроллера  manual - одиночное/множественное чтение
        {
            gridViewTable.Rows[index][Value(m)] = dt.Value;
            if (m is Galsanor4)
            {
                gridViewTable.Rows[index][Oper()] = dt.Oper;
                
            }
            // The units column is read-only, so the flag is lifted only for this write.
            gridViewTable.Columns[EU(m)].ReadOnly = false;
            if (m is Galsanor4)
            {
                gridViewTable.Rows[index][EU(m)] = dt.EU;
            }
            else
            {
                gridViewTable.Rows[index][EU(m)] = dt.EU;
            }
            gridViewTable.Columns[EU(m)].ReadOnly = true;

            if (!manual)   //чтение, при котором значения присваиваются заводские значения
            {
                gridViewTable.Rows[index][OriginalValue(m)] = gridViewTable.Rows[index][Value(m)];
                if (m is Galsanor4)
                {
                    gridViewTable.Rows[index][OriginalOper()] = gridViewTable.Rows[index][Oper()];
                }
            }

        }

        internal int GetTableRowIndex(Meter m, string name, string ch)
        {
            // The first placeholder is the parameter column and the third is the channel column.
            // name and ch go into single quotes.
            var filter = 
                "{0} = '{1}' AND {2} = '{3}'"
                .Replace("{0}", gridViewTable.Columns[Parameter(m)].ColumnName)
                .Replace("{1}", name)
                .Replace("{2}", gridViewTable.Columns[Channel(m)].ColumnName)
                .Replace("{3}", ch);
            // Select throws IndexOutOfRangeException when no row matches, because [0] is read from
            // an empty array. Only the first match is used.
            var i = (int)gridViewTable.Select(filter)[0][Number(m)] -1;
            // Номер at table row i is i + 1, so this returns the same one-based number read above.
            // For example, a match with Номер 5 gives i = 4, and Rows[4] returns 5.
            return (int)gridViewTable.Rows[i].ItemArray[Number(m)];
        }
        /// <summary>
        /// Each '0' at position i of mask excludes channel chName + (i + 1). For example, "101"
        /// with "т" gives "Канал &lt;&gt; 'т2'". A null or empty mask, or a mask with no '0',
        /// gives an empty filter.
        /// </summary>
        internal string GetFilterX6Quiery(string mask, string chName)
        {
            if (mask is null)
            {
                return "";
            }
            if (mask.Length <= 0)
            {
                return "";
            }
            // Column 0 is Канал in both name lists, so each term excludes one channel name.
            var q = mask.Select((x, i) => (i, x)).Where(x => x.x == '0').Select(x => x.i + 1).Select(x => gridViewTable.Columns[0].ColumnName + " <> '" + chName + x.ToString() + "'");
            return string.Join(" AND ", q);

        }
        /// <summary>
        /// Pads mask with '0' up to maxLength, so missing positions count as closed, and a null
        /// mask starts as "0". For example, "1", "т", 3 becomes "100" and yields {"т2", "т3"}. A
        /// longer mask is not truncated.
        /// </summary>
        internal string[] GetChannelsToBeReadonly(string mask, string chName, int maxLength)
        {
            while (mask is null || mask.Length < maxLength)
            {
                mask += '0';
            }
            return mask.Select((x, i) => (i, x)).Where(x => x.x == '0').Select(x => x.i + 1).Select(x => chName + x.ToString()).ToArray();
        }


        /// <summary>
        /// Compares the value text (null shown as "") with Ориг. A DBNull in Ориг never equals it,
        /// so such a row counts as modified. For Galsanor4, Оперативный must also match
        /// ОрОпер.
        /// </summary>
        internal bool paramIsNotModified(Meter m, int rowIndex)
        {
            var value = gridViewTable.Rows[rowIndex][Value(m)];
            // string.Equals(object) is true only when the Ориг cell holds a string with the same
            // text.
            bool valueIsNotModified = (((string.IsNullOrEmpty(value.ToString())) ? "" : value.ToString()).Equals(gridViewTable.Rows[rowIndex][OriginalValue(m)]));
            if (m is Galsanor4)
            {
                // Boxed bools compare by value, so the row is unchanged only if the flag equals
                // the one saved in ОрОпер.
                valueIsNotModified = valueIsNotModified && (gridViewTable.Rows[rowIndex].ItemArray[Oper()].Equals(gridViewTable.Rows[rowIndex][OriginalOper()]));
            }
            return valueIsNotModified;
        }
        internal int GetTableRowIndex(Meter m, DataTag tag)
        {
            // Galsanor4 rows are matched by tag name and other meters by address. Only Galsanor6
            // has the channel name removed from the address, as TreeViewInitilizer does.
            var tagName = m is Galsanor4 ? tag.Name : tag.Address;
            if (m is Galsanor6 && tag.Channel.Name != "0")
            {
                tagName = tagName.Replace(tag.Channel.Name, "");
            }
            return GetTableRowIndex(m, tagName, tag.Channel.Name);
        }
        internal bool paramIsNotModified(Meter m, DataTag tag)
        {
            int i = GetTableRowIndex(m, tag);
            // The one-based Номер is shifted down by 1 before the row index overload runs.
            return paramIsNotModified(m, i - 1);
        }
        /// <summary>
        /// Copies every Value into Ориг, and on Galsanor4 Оперативный into ОрОпер. Rows whose value
        /// is a string then compare as unmodified.
        /// </summary>
        internal void RefreshParametersModificaions(Meter m)           //после записи параметров заводские значения
        {
            for (int i = 0; i < gridViewTable.Rows.Count; i++)
            {
                gridViewTable.Rows[i][OriginalValue(m)] = gridViewTable.Rows[i][Value(m)];
                if (m is Galsanor4)
                {
                    gridViewTable.Rows[i][OriginalOper()] = gridViewTable.Rows[i][Oper()];
                }
            }
        }
        internal void RefreshParametersModificaions(Meter m, int[] ind)           //после записи параметров заводские значения
        {
            // ind holds zero-based table row indexes, the same ones SetErrorsRead takes.
            foreach (int i in ind)
            {
                gridViewTable.Rows[i][OriginalValue(m)] = gridViewTable.Rows[i][Value(m)];
                if (m is Galsanor4)
                {
                    gridViewTable.Rows[i][OriginalOper()] = gridViewTable.Rows[i][Oper()];
                }
            }
        }
        /// <summary>
        /// This order fixes the column indexes used by TableColumnsNumbers, FilterTags'
        /// Columns[level - 1] and GetFilterX6Quiery's Columns[0]. Hidden columns follow the value
        /// column, so table and grid indexes agree up to it.
        /// </summary>
        private string[] names4 = { "Канал", "Параметр", "Оперативный", "Значение", "Единицы измерения", "Описание", "Номер", "Ориг", "ОрОпер", "Ошиб" };
        /// <summary>
        /// There is no Оперативный or ОрОпер column here, so the Oper() and OriginalOper() paths
        /// run only for Galsanor4.
        /// </summary>
        private string[] names6 = { "Канал", "Параметр", "Значение", "Единицы", "Описание", "Номер", "Ориг", "Ошиб" };
    }
}
