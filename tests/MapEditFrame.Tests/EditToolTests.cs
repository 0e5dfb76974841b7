/*
 * Exercises the edit menu's break, delete-vertex, rotate, trim and link tools on the line and
 * region layers of Editor.Workspace. Some tests reshape one case by rewriting the workspace with
 * string Replace, so the replaced text must match the XML exactly or the workspace stays
 * unchanged. Each test picks a tool with Editor.Menu and clicks map coordinates. It then checks
 * vertices through Editor.Shapes, fields through the Lines dataset, names on the tracking layer
 * and the number of edit-history entries.
 */
using System.Windows.Forms;
using SuperMap.Data;
using Xunit;

namespace MapEditFrame.Tests
{
    /// <summary>
    /// 编辑菜单的编辑工具：打断、删除节点、旋转、修剪、连接
    /// </summary>
    public class EditToolTests
    {
        [Fact]
        public void BreakSplitsLineAtFootOfPerpendicular()
        {
            using (Editor editor = new Editor())
            {
                editor.Menu("打断").PerformClick();
                Assert.True(editor.Menu("打断").Checked);

                // (50, 201) lies one unit above L1's first segment, so the break point is the
                // perpendicular foot (50, 200); L1 is replaced by objects 4 and 5, and both keep
                // its Name.
                editor.Click(50, 201);

                Assert.Equal("2:100 100,100 300|3:220 200,300 250|4:0 200,50 200|5:50 200,150 200,200 200", editor.Shapes("Lines"));
                Assert.Equal("L1", editor.Dataset("Lines").Query("SmID=4", CursorType.Dynamic).GetFieldValue(1));
                Assert.Equal("L1", editor.Dataset("Lines").Query("SmID=5", CursorType.Dynamic).GetFieldValue(1));
                Assert.Equal(1, editor.Bus.CurEditHistory.Count);
                // The two pieces are shown on the tracking layer under these names.
                Assert.NotEqual(-1, editor.Map.Map.TrackingLayer.IndexOf("BreakLine1"));
                Assert.NotEqual(-1, editor.Map.Map.TrackingLayer.IndexOf("BreakLine2"));
            }
        }

        [Fact]
        public void BreakSplitsOnSegmentNearestClick()
        {
            //第一段上也有点击点的垂足，但点击在第三段旁
            using (Editor editor = new Editor(Editor.Workspace.Replace("0 200 150 200 200 200", "0 200 150 200 150 300 0 300")))
            {
                editor.Menu("打断").PerformClick();
                // The foot on the first segment, (50, 200), is 99 units away; the one on the third
                // segment, (50, 300), is 1 unit away, and the break happens there.
                editor.Click(50, 299);

                Assert.Contains("4:0 200,150 200,150 300,50 300|5:50 300,0 300", editor.Shapes("Lines"));
            }
        }

        [Fact]
        public void BreakSplitsClickedPartAndKeepsOtherParts()
        {
            using (Editor editor = new Editor(Editor.Workspace.Replace("<Part>0 200 150 200 200 200</Part>", "<Part>0 200 150 200 200 200</Part><Part>0 50 50 50</Part>")))
            {
                editor.Menu("打断").PerformClick();
                // The click is near the added second part, so only that part is split; object 4
                // holds the head piece as its first part and L1's other part as its second.
                editor.Click(25, 51);

                Assert.Contains("4:0 50,25 50|5:25 50,50 50", editor.Shapes("Lines"));
                GeoLine first = (GeoLine)editor.Dataset("Lines").Query("SmID=4", CursorType.Dynamic).GetGeometry();
                Assert.Equal(2, first.PartCount);
                Assert.Equal("0 200,150 200,200 200", Editor.Points(new GeoLine(first[1])));
            }
        }

        [Fact]
        public void BreakBesideTheLineChangesNothing()
        {
            using (Editor editor = new Editor())
            {
                editor.Menu("打断").PerformClick();
                // (202, 200) lies past L1's end vertex, so no segment has a perpendicular foot
                // there; the line is still selected, but nothing is written.
                editor.Click(202, 200);

                Assert.Equal(1, editor.Map.Map.FindSelection(true).Length);
                Assert.Contains("1:0 200,150 200,200 200", editor.Shapes("Lines"));
                Assert.Equal(0, editor.Bus.CurEditHistory.Count);
            }
        }

        [Fact]
        public void DeleteVertexRemovesClickedVertexOfSelectedLine()
        {
            using (Editor editor = new Editor())
            {
                editor.Menu("删除节点").PerformClick();
                // The first click selects L1 on a segment; the second hits its middle vertex.
                editor.Click(75, 200);
                editor.Click(150, 200);

                Assert.Contains("1:0 200,200 200|", editor.Shapes("Lines"));
                Assert.Equal(1, editor.Bus.CurEditHistory.Count);
            }
        }

        [Fact]
        public void DeleteVertexKeepsFirstVertexOfRegion()
        {
            using (Editor editor = new Editor(Editor.EditableOnly("面")))
            {
                editor.Menu("删除节点").PerformClick();
                // The click inside selects R1; the first vertex (300, 300) is kept, while the
                // second, (400, 300), is removed by the next click.
                editor.Click(350, 350);
                editor.Click(300, 300);
                Assert.Equal("1:300 300,400 300,400 400,300 400", editor.Shapes("Regions"));

                editor.Click(400, 300);
                Assert.Equal("1:300 300,400 400,300 400", editor.Shapes("Regions"));
            }
        }

        [Fact]
        public void RotateTurnsSelectedObjectByReferenceLine()
        {
            using (Editor editor = new Editor())
            {
                editor.Tool("tspMnuMapSelect").PerformClick();
                // (260, 225) lies on L3: 200 + (260 − 220) × 50 / 80 = 225.
                editor.Click(260, 225);
                editor.Menu("旋转").PerformClick();

                editor.Click(220, 200);
                // Moving shows a preview named OffsetGeo on the tracking layer but does not yet
                // change the data.
                editor.Mouse("Move", 220, 140);
                Assert.NotEqual(-1, editor.Map.Map.TrackingLayer.IndexOf("OffsetGeo"));
                Assert.Contains("3:220 200,300 250", editor.Shapes("Lines"));

                // The reference line from (220, 200) to (220, 140) points along −y, a turn of −90°
                // from +x. L3's offset (80, 50) from the base point therefore becomes (50, −80),
                // which ends the line at (270, 120).
                editor.DoubleClick(220, 140);

                Assert.Contains("3:220 200,270 120", editor.Shapes("Lines"));
                Assert.Equal(-1, editor.Map.Map.TrackingLayer.IndexOf("OffsetGeo"));
                Assert.Equal(1, editor.Bus.CurEditHistory.Count);
            }
        }

        [Theory]
        [InlineData(100, 150, "100 100 100 300", "100 200,100 300")]
        [InlineData(100, 250, "100 100 100 300", "100 100,100 200")]
        [InlineData(100, 150, "100 100 100 300 150 350", "100 200,100 300,150 350")]
        public void TrimCutsCrossingLineOnClickedSide(double x, double y, string line, string kept)
        {
            // Each row replaces L2, and L1 at y = 200 is clicked first as the trim base line.
            using (Editor editor = new Editor(Editor.Workspace.Replace("100 100 100 300", line)))
            {
                editor.Menu("修剪").PerformClick();
                editor.Click(30, 200);
                Assert.NotEqual(-1, editor.Map.Map.TrackingLayer.IndexOf("TrimBaseLine"));

                // The side of the crossing that was clicked is removed; L2 keeps the rest and
                // stays object 2, still followed by L3.
                editor.Click(x, y);

                Assert.Contains("2:" + kept + "|", editor.Shapes("Lines"));
                Assert.Equal(1, editor.Bus.CurEditHistory.Count);
            }
        }

        [Fact]
        public void LinkJoinsSecondLineIntoFirstAtNearestEnds()
        {
            //两条线都在一个面之内，面画在它们之下
            using (Editor editor = new Editor(Editor.Workspace.Replace("300 300 400 300 400 400 300 400", "-10 150 310 150 310 260 -10 260")))
            {
                editor.Menu("连接").PerformClick();
                editor.Click(30, 200);
                // L1's end (200, 200) is nearest L3's start (220, 200), so L3's points are
                // appended to L1 and L3 is deleted, all in one history entry.
                editor.Click(260, 225);

                Assert.Equal("1:0 200,150 200,200 200,220 200,300 250|2:100 100,100 300", editor.Shapes("Lines"));
                Assert.Equal(1, editor.Bus.CurEditHistory.Count);
            }
        }

        [Fact]
        public void LinkSameLineTwiceChangesNothing()
        {
            using (Editor editor = new Editor())
            {
                editor.Menu("连接").PerformClick();
                editor.Click(30, 200);
                // Picking the same line for both ends joins nothing and records no edit.
                editor.Click(30, 200);

                Assert.Contains("1:0 200,150 200,200 200|", editor.Shapes("Lines"));
                Assert.Equal(0, editor.Bus.CurEditHistory.Count);
            }
        }

        [Fact]
        public void LinkWhenFirstLineIsGoneKeepsSecondLine()
        {
            using (Editor editor = new Editor())
            {
                editor.Menu("连接").PerformClick();
                editor.Click(30, 200);
                editor.Menu("打断").PerformClick();
                editor.Click(250, 120);
                // The break replaces L1, the line picked first for the link, with objects 4 and 5.
                editor.Click(50, 201);
                editor.Menu("连接").PerformClick();
                // With the first line gone, L3 stays as it was, and the only history entry is the
                // break.
                editor.Click(260, 225);

                Assert.Contains("3:220 200,300 250|", editor.Shapes("Lines"));
                Assert.Equal(1, editor.Bus.CurEditHistory.Count);
            }
        }

        [Fact]
        public void LinkReversesBothLinesWhenHeadMeetsTail()
        {
            using (Editor editor = new Editor())
            {
                editor.Menu("连接").PerformClick();
                editor.Click(260, 225);
                // L3's start meets L1's end, so both are reversed and the result is stored in L3,
                // running from L3's end to L1's start.
                editor.Click(30, 200);

                Assert.Equal("2:100 100,100 300|3:300 250,220 200,200 200,150 200,0 200", editor.Shapes("Lines"));
            }
        }

        [Fact]
        public void LinkAfterCloseAndReopenJoinsTwoLinesOnce()
        {
            using (Editor editor = new Editor())
            {
                editor.Menu("关闭").PerformClick();
                // After the same file is opened again through the menu, one link still gives the
                // single join, with no repeated points.
                editor.OpenByMenu();
                editor.Menu("连接").PerformClick();
                editor.Click(30, 200);
                editor.Click(260, 225);

                Assert.Equal("1:0 200,150 200,200 200,220 200,300 250|2:100 100,100 300", editor.Shapes("Lines"));
            }
        }
    }
}
