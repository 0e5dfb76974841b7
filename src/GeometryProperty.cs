/*
 * Shows one selected map object in two tabs and lets the user edit it: its attribute fields, and
 * the vertex coordinates of one chosen part. An editor bus is attached through CurEditorBus, and
 * its selection-changed event checks that exactly one selection exists and whether it belongs to
 * the active editable layer. It then sets the buttons and calls FillGeometry, which loads the
 * field values into the property grid and keeps the object's geometry in m_CurEditGeo. Picking a
 * part in the combo box rebuilds the virtual-mode points grid, whose cell events read and write
 * m_CurEditGeo directly. Vertex buttons change that geometry only in memory; Apply writes the
 * changed fields or the whole geometry back to the dataset by SMID, and Cancel reloads from the
 * selection.
 */
namespace MapEditFrame
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using SuperMap.Data;
    using SuperMap.Mapping;
    using System.Diagnostics;
    using SuperMap.UI;

    public partial class GeometryProperty : UserControl
    {
        /// <summary>
        /// Designer-style constructor; the control does nothing useful until CurEditorBus is
        /// assigned, because every handler reads the bus.
        /// </summary>
        public GeometryProperty()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds the control to the given container before building its child controls, so the
        /// container can dispose it along with its other components.
        /// </summary>
        public GeometryProperty(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }

        #region 成员变量
        /// <summary>
        /// Null until the CurEditorBus setter runs; the selection handler, SetGeometry and
        /// SetFieldValue all dereference it, so the setter must be called before any selection
        /// event or Apply.
        /// </summary>
        private IEditorBus m_CurEditorBus = null;

        /// <summary>
        /// 当前选中的数据集是否可以编辑 
        /// </summary>
        private bool m_CanEdit = false;
        /// <summary>
        /// The one selection most recently loaded by the selection handler; FillGeometry, the Apply
        /// path and the dataset-type checks on vertex buttons all read from it.
        /// </summary>
        private Selection m_CurSelection=null;
        /// <summary>
        /// Working copy of the selected object's geometry; the grid cell events and vertex buttons
        /// change it in place, and it reaches the dataset only when Apply is pressed on the
        /// coordinates tab.
        /// </summary>
        private Geometry m_CurEditGeo=null;
        #endregion
 
        #region 属性
        /// <summary>
        /// 为成员变量赋值，并加载响应事件
        /// </summary>
        public IEditorBus CurEditorBus
        {
            // Write-only property: storing the bus, registering this control with it and
            // subscribing to its two events happen together, so all selection and layer changes
            // flow into this control from then on.
            set
            {
                // Assigned first because the next lines go through the field.
                m_CurEditorBus = value;
                // Registers this instance on the bus so other code reaching the bus can find it.
                this.m_CurEditorBus.CurEditorGeometryProperty = this;
                // A change of the editable layer only disables editing; it does not reload the
                // grids.
                m_CurEditorBus.ActiveEditableLayerChanged += new ActiveEditableLayerChangedDele(m_CurEditorBus_ActiveEditableLayerChanged);
                // Selection changes drive the whole refresh path through FillGeometry.
                m_CurEditorBus.SelectionChanged += new SelectionChangedDele(m_CurEditorBus_SelectionChanged);
            }
        }

        #endregion

        #region 帮助方法
        /// <summary>
        /// 根据当前地图跟踪图层和图层的选择集合设置UI控件
        /// </summary>
        public void RefreshUIControls()
        {
            // Reuses the selection handler directly, so a manual refresh follows exactly the same
            // enable/disable and fill logic as a real selection change.
            m_CurEditorBus_SelectionChanged();
        }
        #endregion

        #region 绑定事件
        /// <summary>
        /// 刷新地图的选择集合
        /// </summary>
        private void m_CurEditorBus_SelectionChanged()
        {
            // Any exception here, for example from a null bus or map, is shown to the user in a
            // message box instead of being only traced.
            try
            {
                // FindSelection returns the selections across the map's layers; exactly one is
                // needed for editing, and zero or several selections disable every button.
                Selection[] selections = m_CurEditorBus.CurMapControl.Map.FindSelection(true); // 选择集为0或者超过一个的时候均为不可编辑状态           
                // In this branch the grids keep whatever they last showed, since FillGeometry is
                // not called.
                if (selections.Length != 1)
                {
                    this.m_CanEdit = false;
                    this.btnAddVertex.Enabled = false;
                    this.btnInsertVertex.Enabled = false;
                    this.btnDeleteVertex.Enabled = false;
                    this.btnConfirm.Enabled = false;
                    this.btnCancel.Enabled = false;
                }
                else
                {
                    // The array holds exactly one element here, so this loop runs once.
                    foreach (Selection selection in selections)
                    {
                        // With no active editable layer the null-conditional yields null, which
                        // never equals a dataset name, so the selection is treated as not
                        // editable. Matching is by dataset name only.
                        if (this.m_CurEditorBus.CurMapControl.ActiveEditableLayer?.Dataset.Name == selection.Dataset.Name)
                        {
                            // Feeds FillGeometry: rows and the points grid become editable only
                            // when this is true.
                            this.m_CanEdit = true;

                            //如果当前选中的是点数据集
                            if (selection.Dataset.Type == DatasetType.Point)
                                this.btnAddVertex.Enabled = false;
                            else
                                this.btnAddVertex.Enabled = true;
                            // Insert and Delete start disabled and are turned on later by the
                            // current-cell handler once a single vertex row is selected.
                            this.btnInsertVertex.Enabled = false;
                            this.btnDeleteVertex.Enabled = false;
                            this.btnConfirm.Enabled = true;
                            this.btnCancel.Enabled = true;
                        }
                        else
                        {
                            // The selection is still loaded below for display, but read-only.
                            this.m_CanEdit = false;
                            this.btnAddVertex.Enabled = false;
                            this.btnInsertVertex.Enabled = false;
                            this.btnDeleteVertex.Enabled = false;
                            this.btnConfirm.Enabled = false;
                            this.btnCancel.Enabled = false;
                        }

                        // Stored before FillGeometry because FillGeometry reads the selection from
                        // this field.
                        m_CurSelection = selection;
                        // Runs for editable and non-editable selections alike.
                        FillGeometry();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// 编辑图层切换，禁用编辑按钮。当前状态此时肯定为编辑器模式
        /// </summary>
        private void m_CurEditorBus_ActiveEditableLayerChanged()
        {
            // Disables all editing actions but leaves m_CurSelection, m_CurEditGeo and the grids
            // untouched; the next selection change re-evaluates everything. Exceptions are
            // swallowed silently.
            try
            {
                this.m_CanEdit = false;
                this.btnAddVertex.Enabled = false;
                this.btnInsertVertex.Enabled = false;
                this.btnDeleteVertex.Enabled = false;
                this.btnConfirm.Enabled = false;
                this.btnCancel.Enabled = false; 
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region 支持方法
        /// <summary>
        /// datagridview控件显示
        /// </summary>
        private void FillGeometry()
        {
            // Declared outside the try so the finally block can dispose it even when a step fails
            // partway.
            Recordset recordset = null;
            try
            {
                // Converts the selection to a recordset; its current record supplies both the
                // field values and the geometry shown.
                recordset = m_CurSelection.ToRecordset();
                Geometry geo = recordset.GetGeometry();
                // Field infos are indexed in the same order as GetFieldValue, so row i of the grid
                // describes field i.
                FieldInfos fieldInfos = recordset.GetFieldInfos();
                // Setting RowCount first creates one grid row per field so the loop can index
                // Rows[i] directly.
                this.m_dataGridViewProperty.RowCount = recordset.FieldCount;
                for (int i = 0; i < recordset.FieldCount; i++)
                {                    
                    //  如果字段为系统字段或只读记录集允许设置，在ui上将该行置为禁止输入
                    this.m_dataGridViewProperty.Rows[i].ReadOnly = (!fieldInfos[i].IsSystemField && !recordset.IsReadOnly) ? !m_CanEdit : true;
                    // Column 0 holds the field name; btnConfirm_Click compares column 1 against
                    // the recordset by the same row index.
                    m_dataGridViewProperty.Rows[i].Cells[0].Value = fieldInfos[i].Name;
                    // Field values are written as returned; btnConfirm_Click later compares them
                    // by their string forms.
                    m_dataGridViewProperty.Rows[i].Cells[1].Value = recordset.GetFieldValue(i);
                }

                // The points grid follows the selection's editability as a whole, unlike the
                // property rows, which also respect system fields and read-only recordsets.
                this.m_dataGridViewPoints.ReadOnly = !m_CanEdit;

                // Read again from the recordset and kept in a field, so the grids and buttons can
                // keep using it after the recordset is disposed below.
                Geometry tempGeo = recordset.GetGeometry();
                this.m_CurEditGeo = tempGeo;    //其他类型的对象也不再沿用前一个对象
                // For lines and regions the combo lists one entry per part, labelled with a
                // 1-based number: PartCount 3 gives three items, the first reading "第1个子对象".
                if (tempGeo is GeoLine)
                {
                    this.m_CurEditGeo = tempGeo;
                    GeoLine tempGline = m_CurEditGeo as GeoLine;
                    this.m_comboBoxPartIndex.Items.Clear();
                    for (int index = 0; index < tempGline.PartCount; index++)
                    {
                        this.m_comboBoxPartIndex.Items.Add("第" + System.Convert.ToString(index + 1) + "个子对象");
                    }
                    // Clearing the items leaves no selection, so setting index 0 raises
                    // SelectedIndexChanged, which refills the points grid for the first part.
                    this.m_comboBoxPartIndex.SelectedIndex = 0;
                }
                else if (tempGeo is GeoPoint)
                {
                    this.m_CurEditGeo = tempGeo;
                    GeoPoint tempGpoint = m_CurEditGeo as GeoPoint;
                    this.m_comboBoxPartIndex.Items.Clear();
                    // A point has a single part, so the combo always gets one entry.
                    this.m_comboBoxPartIndex.Items.Add("第1个子对象");
                    this.m_comboBoxPartIndex.SelectedIndex = 0;
                }
                else if (tempGeo is GeoRegion)
                {
                    // Region parts are listed the same way as line parts.
                    this.m_CurEditGeo = tempGeo;
                    GeoRegion tempGregion = m_CurEditGeo as GeoRegion;
                    this.m_comboBoxPartIndex.Items.Clear();
                    for (int index = 0; index < tempGregion.PartCount; index++)
                    {
                        this.m_comboBoxPartIndex.Items.Add("第" + System.Convert.ToString(index + 1) + "个子对象");
                    }
                    this.m_comboBoxPartIndex.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                // Failures while loading are only traced; the grids may then show partial data
                // from this call mixed with the previous object.
                Trace.WriteLine(ex.Message);
            }
            finally
            {
                if (recordset != null)
                {
                    // Disposed in finally so the recordset is released on both the normal and the
                    // failing path.
                    recordset.Dispose();
                }
            }
        }

        /// <summary>
        /// datagridviewpoints的控件显示
        /// </summary>
        private void FillDataGridViewPoints()
        {
            // Rebuilds the virtual-mode vertex grid for the part chosen in the combo box; cell
            // contents come from CellValueNeeded, so only the row count is set here.
            try
            {
                // Clearing first drops rows of the previous part before the new count is applied.
                this.m_dataGridViewPoints.Rows.Clear();
                if (m_CurEditGeo is GeoPoint)
                    this.m_dataGridViewPoints.RowCount = 1;
                else if (m_CurEditGeo is GeoLine)
                {
                    GeoLine geoline = m_CurEditGeo as GeoLine;
                    // One row per vertex of the chosen part; a part with 5 vertices gives rows 0
                    // to 4.
                    this.m_dataGridViewPoints.RowCount = geoline[this.m_comboBoxPartIndex.SelectedIndex].Count;   
                }
                else if (m_CurEditGeo is GeoRegion)
                {
                    GeoRegion geoRegion = m_CurEditGeo as GeoRegion;
                    this.m_dataGridViewPoints.RowCount = geoRegion[this.m_comboBoxPartIndex.SelectedIndex].Count;
                }
                // Selecting the first row lets the button-state logic below see a selected row; on
                // a part with no vertices Rows[0] throws, the catch traces it, and the part index
                // below is not updated.
                this.m_dataGridViewPoints.Rows[0].Selected = true;
                // Calls the current-cell handler directly so Insert and Delete are enabled for the
                // freshly selected row.
                m_dataGridViewPoints_CurrentCellChanged(new object(), new EventArgs());
                // Saved for the cell events and vertex buttons, which read the part index from
                // this static field rather than from the combo box.
                g_currentSelectIndex = this.m_comboBoxPartIndex.SelectedIndex;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        #endregion

        #region 事件定义
        /// <summary>
        /// 切换页签时决定节点按钮是否可见
        /// </summary>
        private void tabCtrlmain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Vertex buttons only make sense on the coordinates tab, so they are hidden on the
            // attributes tab (index 0) and shown otherwise.
            if (this.tabCtrlmain.SelectedIndex == 0)
            {
                this.btnAddVertex.Visible = false;
                this.btnInsertVertex.Visible = false;
                this.btnDeleteVertex.Visible = false;
            }
            else
            {
                this.btnAddVertex.Visible = true;
                this.btnInsertVertex.Visible = true;
                this.btnDeleteVertex.Visible = true;
            }
        }

        /// <summary>
        /// load时决定按钮是否可用
        /// </summary>
        private void GeometryProperty_Load(object sender, EventArgs e)
        {
            // The control starts on the attributes tab, so the vertex buttons are hidden until the
            // coordinates tab is selected.
            this.btnInsertVertex.Visible = false;
            this.btnAddVertex.Visible = false;
            this.btnDeleteVertex.Visible = false;
        }

        /// <summary>
        /// 改变子对象对应节点index的改变事件
        /// </summary>

        private void m_comboBoxPartIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Fires when FillGeometry resets the combo to the first part as well as when the user
            // picks another part.
            try
            {
                this.FillDataGridViewPoints();

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }


        /// <summary>
        /// 显示数据
        /// </summary>
        private void m_dataGridViewPoints_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Supplies cell values for the virtual-mode points grid; nothing is stored in the grid
            // cells themselves.
            try
            {
                if (e.ColumnIndex == 0)
                {
                    // Column 0 shows a 1-based vertex number: row index 0 displays 1, row index 4
                    // displays 5.
                    e.Value = e.RowIndex + 1;
                }
                else
                {
                    // Stay at 0 if m_CurEditGeo is none of the three handled types, so such
                    // objects display zero coordinates.
                    double x = 0;
                    double y = 0;
                    // A point ignores the row index and the part index; the grid has just one row
                    // for it.
                    if (this.m_CurEditGeo is GeoPoint)
                    {
                        GeoPoint tempGeoPoint = m_CurEditGeo as GeoPoint;
                        x = tempGeoPoint.X;
                        y = tempGeoPoint.Y;
                    }
                    else if (m_CurEditGeo is GeoLine)
                    {
                        GeoLine tempGeoLine = m_CurEditGeo as GeoLine;
                        // Vertex e.RowIndex of part g_currentSelectIndex; an index out of range
                        // throws and the empty catch leaves the cell blank.
                        x = tempGeoLine[g_currentSelectIndex][e.RowIndex].X;
                        y = tempGeoLine[g_currentSelectIndex][e.RowIndex].Y;
                    }
                    else if (m_CurEditGeo is GeoRegion)
                    {
                        GeoRegion tempGeoRegion = m_CurEditGeo as GeoRegion;
                        x = tempGeoRegion[g_currentSelectIndex][e.RowIndex].X;
                        y = tempGeoRegion[g_currentSelectIndex][e.RowIndex].Y;
                    }
                    // Column 1 shows X and any other column, in practice column 2, shows Y.
                    if (e.ColumnIndex == 1)
                        e.Value = x;
                    else
                        e.Value = y;
                }
            }
            catch (Exception ex)
            {
            }
            
        }
        /// <summary>
        /// 数据设置
        /// </summary>
        private void m_dataGridViewPoints_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            // Receives an edited cell value and writes it into m_CurEditGeo only; the dataset is
            // unchanged until Apply.
            try
            {
                if (m_CurEditGeo is GeoPoint)
                {
                    GeoPoint tempGeoPoint = m_CurEditGeo as GeoPoint;

                    // The current coordinates are read first so the column not being edited keeps
                    // its value.
                    double x = tempGeoPoint.X;
                    double y = tempGeoPoint.Y;

                    // Column 1 replaces X and column 2 replaces Y; column 0 is read-only and
                    // changes neither.
                    if (e.ColumnIndex == 1)
                        x = System.Convert.ToDouble(e.Value);
                    else if (e.ColumnIndex == 2) y = System.Convert.ToDouble(e.Value);

                    tempGeoPoint.X = x;
                    tempGeoPoint.Y = y;


                }
                else if (m_CurEditGeo is GeoLine)
                {
                    GeoLine tempGeoLine = m_CurEditGeo as GeoLine;

                    double x = tempGeoLine[g_currentSelectIndex][e.RowIndex].X;
                    double y = tempGeoLine[g_currentSelectIndex][e.RowIndex].Y;

                    if (e.ColumnIndex == 1)
                        x = System.Convert.ToDouble(e.Value);
                    else if (e.ColumnIndex == 2) y = System.Convert.ToDouble(e.Value);

                    // The vertex is replaced with a new Point2D assembled from both coordinates;
                    // for example editing X to 12.5 on a vertex at (3, 4) stores (12.5, 4).
                    tempGeoLine[g_currentSelectIndex][e.RowIndex] = new Point2D(x, y);
                }
                else if (m_CurEditGeo is GeoRegion)
                {
                    GeoRegion tempGeoRegion = m_CurEditGeo as GeoRegion;

                    double x = tempGeoRegion[g_currentSelectIndex][e.RowIndex].X;
                    double y = tempGeoRegion[g_currentSelectIndex][e.RowIndex].Y;

                    if (e.ColumnIndex == 1)
                        x = System.Convert.ToDouble(e.Value);
                    else if (e.ColumnIndex == 2) y = System.Convert.ToDouble(e.Value);

                    tempGeoRegion[g_currentSelectIndex][e.RowIndex] = new Point2D(x, y);
                }
            }
            catch (FormatException ex)
            {
                // Text that does not parse as a number, such as "abc", raises FormatException and
                // is reported to the user; the geometry keeps its old value.
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 设置按钮状态
        /// </summary>
        private void m_dataGridViewPoints_CurrentCellChanged(object sender, EventArgs e)
        {
            // Does nothing when no row is selected or the selection is not editable, leaving the
            // buttons in whatever state they had.
            if (this.m_dataGridViewPoints.SelectedRows != null && this.m_dataGridViewPoints.SelectedRows.Count > 0 && this.m_CanEdit)
            {
                // Point datasets have no vertices to insert or remove, so both buttons stay off.
                if (this.m_CurSelection.Dataset.Type == DatasetType.Point)
                {
                    this.btnInsertVertex.Enabled = false;
                    this.btnDeleteVertex.Enabled = false;
                }
                else if (this.m_dataGridViewPoints.SelectedRows.Count == 1)
                {
                    // Insert and Delete are enabled only for a single selected row, because they
                    // act on SelectedRows[0] or on each selected index.
                    this.btnInsertVertex.Enabled = true;
                    this.btnDeleteVertex.Enabled = true;
                }
                else
                {
                    this.btnInsertVertex.Enabled = false;
                    this.btnDeleteVertex.Enabled = false;
                }
            }
        }

        /// <summary>
        /// 往对象内部增加节点
        /// </summary>
        private void btnAddVertex_Click(object sender, EventArgs e)
        {
            try
            {
                // Appends a copy of the last vertex to the end of the current part; with 4 rows,
                // the new row shows number 5 and the same X and Y as row 4.
                int rowCount = this.m_dataGridViewPoints.RowCount;
                // On an empty grid rowCount is 0, so Rows[-1] throws and the catch only traces it.
                DataGridViewRow tempRow = (DataGridViewRow)this.m_dataGridViewPoints.Rows[rowCount - 1].Clone();
                tempRow.Cells[0].Value = rowCount + 1;
                tempRow.Cells[1].Value = this.m_dataGridViewPoints.Rows[rowCount - 1].Cells[1].Value; ;
                tempRow.Cells[2].Value = this.m_dataGridViewPoints.Rows[rowCount - 1].Cells[2].Value;
                // The new vertex is built from the copied cell values, so it duplicates the last
                // vertex exactly until the user edits it.
                Point2D newPoint = new Point2D();
                newPoint.X = System.Convert.ToDouble(tempRow.Cells[1].Value);
                newPoint.Y = System.Convert.ToDouble(tempRow.Cells[2].Value);


                // Only lines and regions get the vertex; the Add button is disabled for point
                // datasets by the selection handler.
                if (m_CurEditGeo is GeoLine)
                {
                    GeoLine tempGline = this.m_CurEditGeo as GeoLine;
                    // Appended to the part saved in g_currentSelectIndex, matching the part shown
                    // in the grid.
                    tempGline[g_currentSelectIndex].Add(newPoint);
                }
                else if (m_CurEditGeo is GeoRegion)
                {
                    GeoRegion tempGregion = this.m_CurEditGeo as GeoRegion;
                    tempGregion[g_currentSelectIndex].Add(newPoint);
                }

                // The grid row is added after the geometry, so grid row count and part vertex
                // count grow together.
                this.m_dataGridViewPoints.Rows.Add(tempRow);
                // The new row sits at the old count, so it is selected and becomes the target of
                // further edits.
                this.m_dataGridViewPoints.Rows[rowCount].Selected = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 往对象内部插入节点
        /// </summary>
        private void btnInsertVertex_Click(object sender, EventArgs e)
        {
            try
            {
                // Inserts a copy of the selected vertex in front of it; with row index 2 selected,
                // the copy goes to index 2 and the original moves to 3.
                int index = this.m_dataGridViewPoints.SelectedRows[0].Index;
                DataGridViewRow tempRow = (DataGridViewRow)this.m_dataGridViewPoints.Rows[index].Clone();
                tempRow.Cells[0].Value = index + 2;
                tempRow.Cells[1].Value = this.m_dataGridViewPoints.Rows[index].Cells[1].Value; ;
                tempRow.Cells[2].Value = this.m_dataGridViewPoints.Rows[index].Cells[2].Value;
                // The grid row is inserted at the same index used for the geometry below, keeping
                // rows and vertices aligned.
                this.m_dataGridViewPoints.Rows.Insert(index, tempRow);
                foreach (DataGridViewRow dtr in this.m_dataGridViewPoints.Rows)
                {
                    if (dtr.Index > index + 1)
                        dtr.Cells[0].Value = dtr.Index + 2;
                }
                // Built from the copied cells, so the new vertex duplicates the selected one until
                // edited.
                Point2D newPoint = new Point2D();
                newPoint.X = System.Convert.ToDouble(tempRow.Cells[1].Value);
                newPoint.Y = System.Convert.ToDouble(tempRow.Cells[2].Value);
                if (m_CurEditGeo is GeoLine)
                {
                    GeoLine tempGline = this.m_CurEditGeo as GeoLine;
                    // Insert at the same index as the grid row keeps row i mapped to vertex i of
                    // the part.
                    tempGline[g_currentSelectIndex].Insert(index, newPoint);
                }
                else if (m_CurEditGeo is GeoRegion)
                {
                    GeoRegion tempGregion = this.m_CurEditGeo as GeoRegion;
                    tempGregion[g_currentSelectIndex].Insert(index, newPoint);
                }

                // Selects the original vertex, which now sits one position lower.
                this.m_dataGridViewPoints.Rows[index + 1].Selected = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 往对象内部删除节点
        /// </summary>
        private void btnDeleteVertex_Click(object sender, EventArgs e)
        {
            // Removes each selected row and the vertex with the same index from the current part;
            // the buttons normally allow this only with a single row selected.
            try
            {
                for (int i = 0; i < this.m_dataGridViewPoints.SelectedRows.Count; i++)
                {
                    if (m_CurEditGeo is GeoLine)
                    {
                        GeoLine tempGline = this.m_CurEditGeo as GeoLine;
                        // The vertex is removed by the row's index before the row itself, because
                        // after removing the row its index no longer points at that vertex.
                        tempGline[g_currentSelectIndex].Remove(this.m_dataGridViewPoints.SelectedRows[i].Index);
                        this.m_dataGridViewPoints.Rows.Remove(this.m_dataGridViewPoints.SelectedRows[i]);
                    }
                    else if (m_CurEditGeo is GeoRegion)
                    {
                        GeoRegion tempGregion = this.m_CurEditGeo as GeoRegion;
                        tempGregion[g_currentSelectIndex].Remove(this.m_dataGridViewPoints.SelectedRows[i].Index);
                        this.m_dataGridViewPoints.Rows.Remove(this.m_dataGridViewPoints.SelectedRows[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 修改对象属性
        /// </summary>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            // Tab 0 writes back changed attribute fields; any other tab writes the whole edited
            // geometry.
            if (this.tabCtrlmain.SelectedIndex == 0)
            {
                Recordset recordset = null;
                try
                {
                    // Without a non-empty selection nothing is written.
                    if (this.m_CurSelection != null && this.m_CurSelection.Count != 0)
                    {
                        recordset = m_CurSelection.ToRecordset();
                        // Grid row i is matched to recordset field i by index, relying on the
                        // order FillGeometry used.
                        for (int i = 0; i < m_dataGridViewProperty.RowCount; i++)
                        {
                            // A stored null is handled separately so ToString is not called on it.
                            if (recordset.GetFieldValue(i)!=null)
                            {
                                // Values are compared as strings, so a stored 3.5 and a cell
                                // holding "3.5" count as unchanged and are not written; only
                                // differing fields cause a write.
                                if (m_dataGridViewProperty.Rows[i].Cells[1].Value.ToString() != recordset.GetFieldValue(i).ToString())
                                {
                                    // Each changed field is written in its own query/edit/update
                                    // round through SetFieldValue, keyed by the geometry's ID as
                                    // SMID.
                                    SetFieldValue(m_CurEditGeo.ID, recordset.GetFieldInfos()[i].Name, this.m_dataGridViewProperty.Rows[i].Cells[1].Value);
                                }
                            }
                            else if (this.m_dataGridViewProperty.Rows[i].Cells[1].Value != null)
                            {
                                // A stored null with a non-null cell value is always written.
                                SetFieldValue(m_CurEditGeo.ID, recordset.GetFieldInfos()[i].Name, this.m_dataGridViewProperty.Rows[i].Cells[1].Value);
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception stops the remaining fields; the fields already written stay
                    // written.
                    Trace.WriteLine(ex.Message);
                }
                finally
                {
                    if (recordset != null)
                    {
                        recordset.Dispose();
                    }
                }
            }
            else
            {
                // Writes m_CurEditGeo as it stands, including all vertex edits made since the last
                // load.
                SetGeometry(this.m_CurEditGeo);
            }
        }

        /// <summary>
        /// 回退修改
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Re-reads the object from the selection, replacing m_CurEditGeo and the grids, so
            // unsaved vertex and field edits are discarded.
            FillGeometry();
        }
        #endregion

        #region 帮助方法

        /// <summary>
        /// 设置datagridview控件中选中的几何对象
        /// </summary>
        /// <param name="geo"></param>
        private void SetGeometry(Geometry geo)
        {
            //准备设置数据集中数据所使用的Recordset
            Recordset recordset = null;
            try
            {
                // The record is found in the dataset of the current selection, not of the active
                // layer.
                DatasetVector dataset = this.m_CurSelection.Dataset;
                // 查询对应数据集中要修改的简单对象记录 
                recordset = dataset.Query("SMID=" + geo.ID, CursorType.Dynamic);

                //记录历史数据便于恢复                             
                this.m_CurEditorBus.RecordEditHistory(EditType.Modify, geo.ID);

                // Edit must come before SetGeometry, and Update commits the change.
                recordset.Edit();
                // 更新记录集中的几何对象
                recordset.SetGeometry(geo);
                recordset.Update();
                // Redraws the map so the new shape is visible at once.
                this.m_CurEditorBus.CurMapControl.Map.Refresh();
            }
            catch (Exception ex)
            {
                // Failures are only traced; the user receives no message.
                Trace.WriteLine(ex.Message);
            }
            finally
            {
                if (recordset != null)
                {
                    recordset.Dispose();
                }
            }

        }

        /// <summary>
        /// 设置datagridview中选中的属性
        /// </summary>
        /// <param name="smid"></param>
        /// <param name="fieldName"></param>
        /// <param name="newValue"></param>
        private void SetFieldValue(int smid, string fieldName, object newValue)
        {
            // Writes one attribute of the record with the given SMID, used by btnConfirm_Click for
            // each changed field.
            Recordset recordset = null;
            try
            {
                // 获取当前要修改的属性所在的数据集
                DatasetVector dataset = this.m_CurSelection.Dataset;

                // System fields are skipped without notice, so a changed system field is simply
                // not written.
                if (!dataset.FieldInfos[fieldName].IsSystemField)//系统字段不能修改
                {
                    // 通过以传入的几何对象 ID 为查询条件查询该几何对象所对应的简单对象记录
                    recordset = dataset.Query("SMID=" + smid, CursorType.Dynamic);

                    //记录历史数据便于恢复                             
                    this.m_CurEditorBus.RecordEditHistory(EditType.Modify, smid);

                    // Same order as SetGeometry: history, then Edit, set value, Update and map
                    // refresh.
                    recordset.Edit();
                    recordset.SetFieldValue(fieldName, newValue);
                    //更新记录集
                    recordset.Update();
                    this.m_CurEditorBus.CurMapControl.Map.Refresh();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            finally
            {
                if (recordset != null)
                {
                    recordset.Dispose();
                }
            }
        }
        #endregion        
        /// <summary>
        /// Index of the part shown in the points grid, set by FillDataGridViewPoints and read by
        /// the cell events and vertex buttons; it is static, so every instance of this control
        /// shares one value.
        /// </summary>
        private static int g_currentSelectIndex=0;
    }
}
