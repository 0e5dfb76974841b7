/*
 * Covers the view toolbar, the selection and measuring tools, the status bar, the map properties
 * dialog, and the eagle-eye and magnifier window. Tests work in map coordinates and rely on
 * Editor.PinView making one pixel one map unit, centred at (200, 250). Scales, centres and
 * measured values can therefore be predicted exactly. Status-bar items are found by their position
 * among the bar's hosted controls and its last label, and dialogs are answered through
 * Editor.Modal. View positions held as doubles are compared to a given number of decimals.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SuperMap.Data;
using SuperMap.Mapping;
using SuperMap.UI;
using Xunit;

namespace MapEditFrame.Tests
{
    /// <summary>
    /// 视图工具条、量算、状态条、地图属性、索引图和放大镜
    /// </summary>
    public class ViewTests
    {
        private static string HelpText(Editor editor)
        {
            // The help text is the last label on the status bar.
            return editor.Find<EditorStatusBar>().Items.OfType<ToolStripLabel>().Last().Text;
        }

        private static ToolStripControlHost StatusItem(Editor editor, int index)
        {
            // Position among the hosted controls: 0 and 1 show the cursor X and Y, 2 and 3 the
            // centre X and Y, and 4 is the scale box.
            return editor.Find<EditorStatusBar>().Items.OfType<ToolStripControlHost>().ElementAt(index);
        }

        [Fact]
        public void ViewToolbarZoomsPansAndWalksViewHistory()
        {
            using (Editor editor = new Editor())
            {
                Map map = editor.Map.Map;
                editor.Tool("tspMnuMapZoomIn").PerformClick();
                double scale = map.Scale;
                // A zoom-in click doubles the scale and centres the view on the clicked point.
                editor.Click(150, 250);
                Assert.Equal(scale * 2, map.Scale, 12);
                Assert.Equal(150, map.Center.X, 6);
                Rectangle2D zoomed = map.ViewBounds;

                editor.Tool("tspMnuMapViewLast").PerformClick();
                // Previous and Next walk the view history back and forward, returning to the same
                // bounds.
                Assert.NotEqual(zoomed, map.ViewBounds);
                editor.Tool("tspMnuMapViewNext").PerformClick();
                Assert.Equal(zoomed, map.ViewBounds);

                editor.Tool("tspMnuMapPan").PerformClick();
                // Dragging the map 10 units left moves the view centre 10 units right, from 150 to
                // 160.
                editor.Drag(150, 250, 140, 250);
                Assert.Equal(160, map.Center.X, 6);

                editor.Tool("tspMnuMapViewEntire").PerformClick();
                // The whole view covers (0, 100) and (400, 400), the corners of the combined data
                // extent.
                Assert.True(map.ViewBounds.Contains(new Point2D(0, 100)) && map.ViewBounds.Contains(new Point2D(400, 400)));

                editor.Tool("tspMnuMapZoomFree").PerformClick();
                double entire = map.Scale;
                System.Drawing.Point start = editor.Pixel(200, 250);
                Editor.Raise(editor.Map, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, start.X, start.Y, 0));
                // In free zoom, moving up 100 pixels with the button held doubles the scale.
                Editor.Raise(editor.Map, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, start.X, start.Y - 100, 0));
                Assert.Equal(entire * 2, map.Scale, 12);
            }
        }

        [Fact]
        public void ViewHistoryStopsAtItsEnds()
        {
            using (Editor editor = new Editor())
            {
                ToolStripItem last = editor.Tool("tspMnuMapViewLast"), next = editor.Tool("tspMnuMapViewNext");
                // At the start there is no earlier view to go back to.
                Assert.False(last.Enabled);
                editor.Tool("tspMnuMapZoomOut").PerformClick();
                editor.Click(200, 250);
                // Two zoom-outs add two history entries after the starting view.
                editor.Click(200, 250);
                Rectangle2D farthest = editor.Map.Map.ViewBounds;

                last.PerformClick();
                last.PerformClick();
                Assert.False(last.Enabled);
                // Refresh adds no history entry, so Next stays enabled.
                editor.Tool("tspMnuMapViewRefresh").PerformClick();
                Assert.True(next.Enabled);

                next.PerformClick();
                next.PerformClick();
                Assert.False(next.Enabled);
                Assert.Equal(farthest, editor.Map.Map.ViewBounds);

                last.PerformClick();
                Rectangle2D back = editor.Map.Map.ViewBounds;
                // A new zoom after stepping back drops the forward views, so Next is disabled and
                // Previous returns to back.
                editor.Click(100, 250);
                Assert.False(next.Enabled);
                last.PerformClick();
                Assert.Equal(back, editor.Map.Map.ViewBounds);
            }
        }

        [Fact]
        public void SelectToolsSelectByClickAndByShape()
        {
            using (Editor editor = new Editor())
            {
                editor.Tool("tspMnuMapSelect").PerformClick();
                editor.Click(100, 120);
                // (100, 120) lies on L2, object 2; a click on the empty point (10, 120) clears the
                // selection.
                Assert.Equal(2, editor.Map.Map.FindSelection(true).Single().ToRecordset().GetGeometry().ID);
                editor.Click(10, 120);
                Assert.Empty(editor.Map.Map.FindSelection(true));

                editor.Tool("tspMnuMapSelectRectangle").PerformClick();
                editor.Click(90, 190);
                // The box from (90, 190) to (230, 210) touches L1, L2 and L3 and no object of
                // another layer, giving one selection of three.
                editor.DoubleClick(230, 210);
                Selection selection = editor.Map.Map.FindSelection(true).Single();
                Assert.Equal("Lines", selection.Dataset.Name);
                Assert.Equal(3, selection.Count);

                editor.Tool("tspMnuMapSelectCircle").PerformClick();
                editor.Click(310, 100);
                // A circle centred at (310, 100) with radius 15 holds the point at (300, 100), 10
                // units away.
                editor.DoubleClick(325, 100);
                Assert.Equal("Points", editor.Map.Map.FindSelection(true).Single().Dataset.Name);
            }
        }

        [Fact]
        public void MeasureToolsShowLengthAreaAndAzimuth()
        {
            using (Editor editor = new Editor())
            {
                editor.Tool("tspMnuMapMeasureDistance").PerformClick();
                editor.Click(0, 100);
                editor.Mouse("Move", 30, 140);
                // √(30² + 40²) = 50, shown with three decimals.
                Assert.Equal("距离:50.000", HelpText(editor));

                editor.Tool("tspMnuMapMeasureArea").PerformClick();
                editor.Click(0, 100);
                editor.Click(30, 100);
                editor.Mouse("Move", 30, 140);
                // The triangle (0, 100), (30, 100), (30, 140) has area 30 × 40 / 2 = 600.
                Assert.Equal("面积:600.000", HelpText(editor));

                editor.Tool("tspMnuMapMeasureAngle").PerformClick();
                editor.Click(0, 100);
                editor.Mouse("Move", 30, 100);
                // Due east of the start point is an azimuth of 90° clockwise from north, shown
                // with two decimals.
                Assert.Equal("方位角:90.00°", HelpText(editor));
            }
        }

        [Fact]
        public void StatusBarShowsCursorAndRescalesAndRecentresMap()
        {
            using (Editor editor = new Editor())
            {
                editor.Mouse("Move", 120, 330);
                // Cursor coordinates are shown with six decimals and equal the map coordinates,
                // since one pixel is one unit.
                Assert.Equal("120.000000", StatusItem(editor, 0).Text);
                Assert.Equal("330.000000", StatusItem(editor, 1).Text);

                ToolStripComboBox scale = (ToolStripComboBox)StatusItem(editor, 4);
                // Item 2 of the scale list is 1:5000, so the scale becomes 1/5000.
                scale.SelectedIndex = 2;
                Assert.Equal(1.0 / 5000, editor.Map.Map.Scale, 12);
                Assert.Equal("1:5000", scale.Text);

                scale.Text = "1:2500";
                // A typed ratio is applied on Enter key-up in the box.
                Editor.Raise(scale.ComboBox, "OnKeyUp", new KeyEventArgs(Keys.Enter));
                Assert.Equal(1.0 / 2500, editor.Map.Map.Scale, 12);

                ToolStripControlHost centerX = StatusItem(editor, 2);
                centerX.Text = "75";
                // The centre X box works the same way and rewrites its value with six decimals.
                Editor.Raise(centerX.Control, "OnKeyUp", new KeyEventArgs(Keys.Enter));
                Assert.Equal(75, editor.Map.Map.Center.X, 6);
                Assert.Equal("75.000000", centerX.Text);

                editor.Tool("tspMnuMapPan").PerformClick();
                Assert.Equal("通过点击鼠标左键不放来漫游地图。", HelpText(editor));
            }
        }

        [Fact]
        public void StatusBarIgnoresTextThatIsNoNumber()
        {
            using (Editor editor = new Editor())
            {
                double scale = editor.Map.Map.Scale;
                ToolStripComboBox scaleBox = (ToolStripComboBox)StatusItem(editor, 4);
                scaleBox.Text = "1:abc";
                // Both the scale box and the centre Y box ignore non-numeric text on Enter.
                Editor.Raise(scaleBox.ComboBox, "OnKeyUp", new KeyEventArgs(Keys.Enter));
                ToolStripControlHost centerY = StatusItem(editor, 3);
                centerY.Text = "北";
                Editor.Raise(centerY.Control, "OnKeyUp", new KeyEventArgs(Keys.Enter));

                Assert.Equal(scale, editor.Map.Map.Scale);
                // Compared at whole units because PinView may put the centre half a unit away from
                // 250.
                Assert.Equal(250, editor.Map.Map.Center.Y, 0);
            }
        }

        [Fact]
        public void MapPropertiesShowMapAndOkWritesToleranceBack()
        {
            using (Editor editor = new Editor())
            {
                string name = null, angle = null;
                // The dialog shows the map's name and its 30° rotation from the workspace; the
                // tolerance and the vertex limit are changed before OK.
                Editor.Modal(() => editor.Menu("地图属性").PerformClick(), dialog =>
                {
                    name = dialog.Controls.Find("txtMapName", true)[0].Text;
                    angle = dialog.Controls.Find("cmbRotateAngle", true)[0].Text;
                    dialog.Controls.Find("cmbSelectionTolerance", true)[0].Text = "30";
                    dialog.Controls.Find("cmbMaxVisibleVertex", true)[0].Text = "100";
                    Editor.Press(dialog, "确定");
                });

                Assert.Equal("M", name);
                Assert.Equal("30", angle);
                Assert.Equal(30, editor.Map.SelectionPixelTolerance);
                Assert.Equal(100, editor.Map.Map.MaxVisibleVertex);
                editor.Tool("tspMnuMapSelect").PerformClick();
                // (120, 150) is 20 units from L2, within the 30-pixel tolerance, so a selection
                // appears.
                editor.Click(120, 150);
                Assert.Single(editor.Map.Map.FindSelection(true));
            }
        }

        [Fact]
        public void MapPropertiesCancelLeavesMap()
        {
            using (Editor editor = new Editor())
            {
                Editor.Modal(() => editor.Menu("地图属性").PerformClick(), dialog =>
                {
                    dialog.Controls.Find("cmbSelectionTolerance", true)[0].Text = "30";
                    Editor.Press(dialog, "取消");
                });

                // Cancel keeps the tolerance at 3 pixels, which is too small to reach L2 from
                // (120, 150).
                Assert.Equal(3, editor.Map.SelectionPixelTolerance);
                editor.Tool("tspMnuMapSelect").PerformClick();
                editor.Click(120, 150);
                Assert.Empty(editor.Map.Map.FindSelection(true));
            }
        }

        [Fact]
        public void EagleEyeFollowsMainViewAndPansItMagnifierFollowsCursor()
        {
            using (Editor editor = new Editor())
            {
                editor.Menu("索引图和放大镜").PerformClick();
                frmEagleEyeAndMagnifier eagle = Application.OpenForms.OfType<frmEagleEyeAndMagnifier>().Single();
                // The eagle-eye rectangle is read from a private field of the window.
                System.Reflection.FieldInfo rectangle = typeof(frmEagleEyeAndMagnifier).GetField("m_eagleRectangle", BindingFlags.NonPublic | BindingFlags.Instance);
                MapControl index = editor.Find<MapControl>(eagle);
                // The magnifier's MapControl sits inside the second child of the window's first
                // control.
                MapControl magnifier = editor.Find<MapControl>(eagle.Controls[0].Controls[1]);

                editor.Tool("tspMnuMapZoomIn").PerformClick();
                editor.Click(150, 250);
                // After the zoom the rectangle matches the main view bounds, and the index map's
                // tracking layer has an item tagged with an empty string at index 0.
                Assert.Equal(editor.Map.Map.ViewBounds, (Rectangle2D)rectangle.GetValue(eagle));
                Assert.Equal(0, index.Map.TrackingLayer.IndexOf(""));

                System.Drawing.Point pixel = new System.Drawing.Point(20, 20);
                Editor.Raise(index, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, pixel.X, pixel.Y, 0));
                // A click on the index map recentres the main map on the clicked point.
                Editor.Raise(index, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, pixel.X, pixel.Y, 0));
                Assert.Equal(index.Map.PixelToMap(pixel).X, editor.Map.Map.Center.X, 6);

                Point2D before = editor.Map.Map.Center;
                Editor.Raise(index, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, pixel.X, pixel.Y, 0));
                Editor.Raise(index, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, pixel.X + 10, pixel.Y, 0));
                // Dragging 10 pixels on the index map moves the main centre by the map width of 10
                // index pixels.
                Editor.Raise(index, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, pixel.X + 10, pixel.Y, 0));
                Assert.Equal(index.Map.PixelToMap(new System.Drawing.Point(10, 0)).X - index.Map.PixelToMap(new System.Drawing.Point(0, 0)).X,
                    editor.Map.Map.Center.X - before.X, 6);

                editor.Mouse("Move", 100, 300);
                Assert.Equal(editor.Map.Map.PixelToMap(editor.Pixel(100, 300)).X, magnifier.Map.Center.X, 6);
                // The magnifier follows the cursor and shows the area at twice the main scale.
                Assert.Equal(editor.Map.Map.Scale * 2, magnifier.Map.Scale, 12);
                eagle.Close();
                // The zoom-in tool is still active, so this click changes the main view; after the
                // window closes, its rectangle no longer follows.
                editor.Click(100, 300);
                Assert.NotEqual(editor.Map.Map.ViewBounds, (Rectangle2D)rectangle.GetValue(eagle));
            }
        }
    }
}
