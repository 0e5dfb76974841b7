/*
 * Drives the draw toolbar and the text tools through Editor, clicking map coordinates as a user
 * would. Each test then checks the stored geometry through Editor.Shapes or the Texts dataset, and
 * counts the entries in the edit history. Which tools are enabled follows the one layer that
 * EditableOnly leaves editable. The text tools open an input dialog while the click is still
 * running, so Type must answer it from inside that click.
 */
using System.Linq;
using System.Windows.Forms;
using SuperMap.Data;
using SuperMap.UI;
using Xunit;

namespace MapEditFrame.Tests
{
    /// <summary>
    /// 绘制工具条与文字注记
    /// </summary>
    public class DrawTests
    {
        //输入文字注记的对话框中填入文字并确定
        private static void Type(string text, System.Action action)
        {
            // Modal runs the click and, from its timer, fills the one TextBox of the dialog the
            // click opens; Single throws if the dialog has no TextBox or several.
            Editor.Modal(action, dialog =>
            {
                dialog.Controls.OfType<TextBox>().Single().Text = text;
                Editor.Press(dialog, "确定");
            });
        }

        private static GeoText Text(Editor editor, int id)
        {
            return (GeoText)editor.Dataset("Texts").Query("SmID=" + id, CursorType.Dynamic).GetGeometry();
        }

        [Fact]
        public void DrawBarAddsLineToEditableLayerAndRecordsIt()
        {
            using (Editor editor = new Editor())
            {
                // In the default workspace only the line layer is editable, so point drawing is
                // off.
                Assert.False(editor.Tool("tsbCreatePoint").Enabled);
                editor.Tool("tsbCreateLine").PerformClick();
                Assert.Equal(TrackMode.Edit, editor.Map.TrackMode);

                editor.Click(10, 150);
                // DoubleClick also sends a plain click, yet the finished line has its end vertex
                // once; it becomes object 4, after the workspace's three lines.
                editor.DoubleClick(60, 150);

                Assert.EndsWith("|4:10 150,60 150", editor.Shapes("Lines"));
                Assert.Equal(1, editor.Bus.CurEditHistory.Count);
            }
        }

        [Fact]
        public void DrawBarOnRegionLayerEnablesRegionToolsAndAddsRegion()
        {
            using (Editor editor = new Editor(Editor.EditableOnly("面")))
            {
                Assert.False(editor.Tool("tsbCreateLine").Enabled);
                editor.Tool("tsbCreatePolygon").PerformClick();

                editor.Click(10, 110);
                editor.Click(60, 110);
                editor.DoubleClick(60, 160);

                // The region's vertices come back without a repeated closing point; the new region
                // is object 2, after R1.
                Assert.EndsWith("|2:10 110,60 110,60 160", editor.Shapes("Regions"));
                Assert.Equal(1, editor.Bus.CurEditHistory.Count);
            }
        }

        [Fact]
        public void TextToolsAddTypedTextAndAlongLineText()
        {
            using (Editor editor = new Editor(Editor.EditableOnly("文字")))
            {
                Assert.False(editor.Tool("tsbCreateLine").Enabled);
                editor.Tool("tsbMapCreateText").PerformClick();
                Assert.Equal(TrackMode.Text, editor.Map.TrackMode);
                // The dialog opens inside the click, so the click must run within Type; the new
                // text is object 2, after T1.
                Type("新注记", () => editor.Click(200, 350));
                Assert.Equal("新注记", Text(editor, 2)[0].Text);

                editor.Tool("tsbMapCreateAlongLineText").PerformClick();
                editor.Click(150, 350);
                // Along-line text stores one sub-object per character, here two, in object 3; the
                // two texts make two history entries.
                Type("路名", () => editor.DoubleClick(250, 350));
                Assert.Equal("路", Text(editor, 3)[0].Text);
                Assert.Equal("名", Text(editor, 3)[1].Text);
                Assert.Equal(2, editor.Bus.CurEditHistory.Count);
            }
        }

        [Fact]
        public void TextToolAddsNothingForEmptyTextOrCancel()
        {
            using (Editor editor = new Editor(Editor.EditableOnly("文字")))
            {
                editor.Tool("tsbMapCreateText").PerformClick();
                // Neither an empty text nor Cancel adds an object or a history entry.
                Type("", () => editor.Click(200, 350));
                Editor.Modal(() => editor.Click(200, 350), dialog => Editor.Press(dialog, "取消"));

                Assert.Null(Text(editor, 2));
                Assert.Equal(0, editor.Bus.CurEditHistory.Count);
            }
        }
    }
}
