/*
 * Checks the legend tree and the geometry property panel of frmMain. Legend clicks are raised
 * straight on the tree at computed pixel positions, and private members such as the right-click
 * menu are reached by reflection. Effects are read back from the layer in each node's Tag, the
 * legend list view, the toolbar state and the active editable layer. Property-panel tests select
 * an object with the select tool, edit the panel's grid cells and press its buttons by text. They
 * then check the dataset and the edit history: edits reach only the editable layer, and never the
 * SmID row.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SuperMap.Data;
using SuperMap.Mapping;
using Xunit;

namespace MapEditFrame.Tests
{
    /// <summary>
    /// 图例树和几何属性面板
    /// </summary>
    public class LegendAndPropertyTests
    {
        //在图例节点的第 slot 个 16 像素格内按下鼠标（1 选择，2 捕捉，3 编辑，4 标题）
        private static void ClickLegend(MapLegendTreeView legend, TreeNode node, int slot, MouseButtons button = MouseButtons.Left)
        {
            // The point is the middle of the slot's 16-pixel cell, so slot 1 lands at Bounds.X +
            // 24; vertically it is the middle of the node.
            Editor.Raise(legend, "OnMouseDown", new MouseEventArgs(button, 1, node.Bounds.X + 16 * slot + 8, node.Bounds.Y + node.Bounds.Height / 2, 0));
        }

        private static ToolStripItem RightMenuItem(MapLegendTreeView legend, string name)
        {
            // The menu is read from the tree's private RightMenu field. Items are matched by Name
            // among the top-level entries and one level of drop-downs.
            ContextMenuStrip menu = (ContextMenuStrip)typeof(MapLegendTreeView).GetField("RightMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(legend);
            return menu.Items.Cast<ToolStripItem>().Concat(menu.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()))
                .First(i => i.Name == name);
        }

        [Fact]
        public void LegendTogglesLayerFlagsShowsLegendListAndSwitchesEditableLayer()
        {
            using (Editor editor = new Editor())
            {
                MapLegendTreeView legend = editor.Find<MapLegendTreeView>();
                // Nodes follow the workspace layer order Texts, Points, Lines, Regions, so index 2
                // is Lines and index 3 is Regions.
                TreeNode lines = legend.Nodes[2], regions = legend.Nodes[3];
                Layer lineLayer = (Layer)lines.Tag;

                ClickLegend(legend, lines, 1);
                // Slot 1 turns selection off and slot 2 turns snapping on for the line layer.
                ClickLegend(legend, lines, 2);
                Assert.False(lineLayer.IsSelectable);
                Assert.True(lineLayer.IsSnapable);

                ClickLegend(legend, regions, 4);
                // Regions has a unique theme, so its list shows the two theme items; Lines has
                // none and shows a single default-symbol entry.
                Assert.Equal(new[] { "一类", "二类" }, editor.Find<ListView>().Items.Cast<ListViewItem>().Select(i => i.Text));
                ClickLegend(legend, lines, 4);
                Assert.Equal("默认符号", editor.Find<ListView>().Items.Cast<ListViewItem>().Single().Text);

                ClickLegend(legend, lines, 3);
                // Slot 3 on Lines and then on Regions moves editing to Regions, which switches the
                // draw bar from line tools to polygon tools.
                ClickLegend(legend, regions, 3);
                Assert.Equal("面", ((Layer)regions.Tag).Caption);
                Assert.Same(regions.Tag, editor.Map.ActiveEditableLayer);
                Assert.True(editor.Tool("tsbCreatePolygon").Enabled);
                Assert.False(editor.Tool("tsbCreateLine").Enabled);
            }
        }

        [Fact]
        public void LegendCheckBoxAndRightMenuSetVisibilityEditingAndScales()
        {
            using (Editor editor = new Editor())
            {
                MapLegendTreeView legend = editor.Find<MapLegendTreeView>();
                TreeNode lines = legend.Nodes[2];
                Layer layer = (Layer)lines.Tag;

                // Ten pixels left of the node is its check box, and clicking it hides the layer.
                Editor.Raise(legend, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, lines.Bounds.X - 10, lines.Bounds.Y + lines.Bounds.Height / 2, 0));
                Assert.False(layer.IsVisible);

                ClickLegend(legend, lines, 4, MouseButtons.Right);
                RightMenuItem(legend, "tsmIsVisible").PerformClick();
                // From the right-click menu, visibility comes back on and checks the node again,
                // editing is toggled off and symbol scaling is turned on.
                RightMenuItem(legend, "tsmIsEditable").PerformClick();
                RightMenuItem(legend, "tsmIsSymbolScalable").PerformClick();
                Assert.True(layer.IsVisible);
                Assert.True(lines.Checked);
                Assert.False(layer.IsEditable);
                Assert.True(layer.IsSymbolScalable);

                RightMenuItem(legend, "tsmMinVisibleScale").PerformClick();
                // The minimum visible scale takes the current map scale, and clearing it sets 0.
                Assert.Equal(editor.Map.Map.Scale, layer.MinVisibleScale);
                RightMenuItem(legend, "tsmClearVisibleScale").PerformClick();
                Assert.Equal(0, layer.MinVisibleScale);

                // Viewing the whole layer centres on the Lines bounds, x 0 to 300 and y 100 to
                // 300, which gives (150, 200).
                RightMenuItem(legend, "tsmViewEntire").PerformClick();
                Assert.Equal(150, editor.Map.Map.Center.X, 6);
                Assert.Equal(200, editor.Map.Map.Center.Y, 6);
            }
        }

        [Fact]
        public void GeometryPropertyShowsFieldsAndAppliesFieldAndVertexChanges()
        {
            using (Editor editor = new Editor())
            {
                editor.Tool("tspMnuMapSelect").PerformClick();
                editor.Click(100, 150);
                GeometryProperty panel = editor.Find<GeometryProperty>();
                // Row 0 is the read-only SmID and row 1 the Name field; column 1 holds the value.
                DataGridView fields = (DataGridView)panel.Controls.Find("m_dataGridViewProperty", true)[0];
                Assert.Equal("SmID", fields.Rows[0].Cells[0].Value);
                Assert.True(fields.Rows[0].ReadOnly);
                Assert.Equal("L2", fields.Rows[1].Cells[1].Value);

                fields.Rows[1].Cells[1].Value = "主路";
                // Applying writes the new Name into field 1 of L2 in the dataset.
                Editor.Press(panel, "应用");
                Assert.Equal("主路", editor.Dataset("Lines").Query("SmID=2", CursorType.Dynamic).GetFieldValue(1));

                ((TabControl)panel.Controls.Find("tabCtrlmain", true)[0]).SelectedIndex = 1;
                DataGridView points = (DataGridView)panel.Controls.Find("m_dataGridViewPoints", true)[0];
                Assert.Equal(2, points.RowCount);
                // In the vertex grid column 1 is X, so L2's first point goes from (100, 100) to
                // (120, 100).
                points.Rows[0].Cells[1].Value = 120.0;
                // Adding a vertex appends a copy of the last point, so L2 gets three vertices. The
                // field change and the geometry change make two history entries.
                Editor.Press(panel, "添加节点");
                Editor.Press(panel, "应用");
                Assert.Contains("2:120 100,100 300,100 300|", editor.Shapes("Lines"));
                Assert.Equal(2, editor.Bus.CurEditHistory.Count);

                points.Rows[0].Cells[1].Value = 500.0;
                // Cancel restores the grid to the last applied values.
                Editor.Press(panel, "取消");
                Assert.Equal(120.0, points.Rows[0].Cells[1].Value);

                points.Rows[0].Selected = true;
                // Inserting at row 0 copies (120, 100), so the rows become 120 100, 120 100, 100
                // 300, 100 300; deleting row 2 then leaves the three asserted below.
                Editor.Press(panel, "插入节点");
                points.ClearSelection();
                points.Rows[2].Selected = true;
                Editor.Press(panel, "删除节点");
                Editor.Press(panel, "应用");
                Assert.Contains("2:120 100,120 100,100 300|", editor.Shapes("Lines"));

                // A non-numeric Y value raises a message box; Answer presses OK and returns its
                // text, which must not be null.
                Assert.NotNull(Editor.Answer("OK", () => points.Rows[0].Cells[2].Value = "北"));
            }
        }

        [Fact]
        public void WithoutEditableLayerLegendRepaintsQuietlyAndPanelShowsSelectionReadOnly()
        {
            // EditableOnly with a caption that no layer has leaves every layer read-only.
            using (Editor editor = new Editor(Editor.EditableOnly("无")))
            {
                int changes = 0;
                editor.Bus.ActiveEditableLayerChanged += () => changes++;
                // Repainting the legend with no editable layer must not raise
                // ActiveEditableLayerChanged.
                editor.Find<MapLegendTreeView>().Refresh();
                Application.DoEvents();
                Assert.Equal(0, changes);

                editor.Tool("tspMnuMapSelect").PerformClick();
                editor.Click(100, 150);
                GeometryProperty panel = editor.Find<GeometryProperty>();
                DataGridView fields = (DataGridView)panel.Controls.Find("m_dataGridViewProperty", true)[0];
                Assert.Equal("L2", fields.Rows[1].Cells[1].Value);
                // The selected line's fields can be viewed, but the confirm button stays disabled.
                Assert.False(panel.Controls.Find("btnConfirm", true)[0].Enabled);
            }
        }

        [Fact]
        public void GeometryPropertyAppliesFieldToTextSelectedAfterLine()
        {
            using (Editor editor = new Editor(Editor.EditableOnly("文字")))
            {
                editor.Tool("tspMnuMapSelect").PerformClick();
                editor.Click(100, 150);
                // The second click selects T1 in place of L2, and the panel applies the edit to
                // that latest selection.
                editor.Click(20, 380);
                GeometryProperty panel = editor.Find<GeometryProperty>();
                DataGridView fields = (DataGridView)panel.Controls.Find("m_dataGridViewProperty", true)[0];
                fields.Rows[1].Cells[1].Value = "题";
                Editor.Press(panel, "应用");

                Assert.Equal("题", editor.Dataset("Texts").Query("SmID=1", CursorType.Dynamic).GetFieldValue(1));
            }
        }

        [Fact]
        public void GeometryPropertyKeepsSystemFieldAndOtherLayersReadOnly()
        {
            using (Editor editor = new Editor())
            {
                editor.Tool("tspMnuMapSelect").PerformClick();
                // (300, 100) is the point in the read-only Points layer, so its Name row is
                // read-only and confirm is disabled.
                editor.Click(300, 100);
                GeometryProperty panel = editor.Find<GeometryProperty>();
                DataGridView fields = (DataGridView)panel.Controls.Find("m_dataGridViewProperty", true)[0];
                Assert.True(fields.Rows[1].ReadOnly);
                Assert.False(panel.Controls.Find("btnConfirm", true)[0].Enabled);

                editor.Click(100, 150);
                fields.Rows[0].Cells[1].Value = "99";
                // An edit to the SmID row is not written: L2 keeps its shape and no history entry
                // appears.
                Editor.Press(panel, "应用");
                Assert.Contains("2:100 100,100 300", editor.Shapes("Lines"));
                Assert.Equal(0, editor.Bus.CurEditHistory.Count);
            }
        }
    }
}
