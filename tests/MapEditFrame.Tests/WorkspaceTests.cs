/*
 * xUnit tests that drive the map editor through the Editor helper and check what each workspace
 * action leaves behind. Each test builds an Editor, which a using block disposes. It clicks menu
 * items and tools, clicks map coordinates and presses keys. Message boxes are answered with Answer
 * or Answers. The tests then check legend nodes, layers, which tools are enabled, the edit history
 * count and the text of the workspace file. Edits always follow the same order: select tool, map
 * click, then Delete.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SuperMap.UI;
using Xunit;

namespace MapEditFrame.Tests
{
    /// <summary>
    /// 打开、保存、关闭工作空间与编辑历史
    /// </summary>
    public class WorkspaceTests
    {
        [Fact]
        public void OpenMenuLoadsMapLegendAndEditVersion()
        {
            // open: false starts without a workspace, so OpenByMenu is what loads it. Afterwards
            // the test expects four legend nodes and four layers, a MapEditVersion version in the
            // first datasource, line creation enabled but point creation not, and the Pan action.
            using (Editor editor = new Editor(open: false))
            {
                editor.OpenByMenu();

                Assert.Equal(new[] { "文字", "点", "线", "面" }, editor.Find<MapLegendTreeView>().Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(4, editor.Map.Map.Layers.Count);
                SuperMap.Data.VersionManager versions = editor.Bus.CurWorkspace.Datasources[0].VersionManager;
                Assert.NotNull(versions.GetVersionInfo("MapEditVersion"));
                Assert.True(editor.Tool("tsbCreateLine").Enabled);
                Assert.False(editor.Tool("tsbCreatePoint").Enabled);
                Assert.True(editor.Tool("tspMnuMapViewEntire").Enabled);
                Assert.Equal(Action.Pan, editor.Map.Action);
            }
        }

        [Fact]
        public void WorkspaceWithoutMapWarnsAndOpensNoMap()
        {
            // Keeps the workspace text up to its first <Map element and then closes the root, so
            // the file holds no map.
            string noMap = Editor.Workspace.Substring(0, Editor.Workspace.IndexOf("<Map")) + "</Workspace>";
            Editor editor = null;
            // editor is assigned inside the lambda because the warning comes up while the Editor
            // is being built; the text Answer returns is what the assertion compares.
            string message = Editor.Answer("OK", () => editor = new Editor(noMap));
            using (editor)
            {
                Assert.Equal("文件中有没有地图！", message);
                Assert.Empty(editor.Map.Map.Layers);
                Assert.Empty(editor.Find<MapLegendTreeView>().Nodes);
            }
        }

        [Fact]
        public void BadFileWarnsAndNextOpenHandlesEachSelectionOnce()
        {
            Editor editor = null;
            // Builds a workspace from the <Map element onward, with Name='M' replaced, so only the
            // map part is left; the test requires just a non-null warning.
            string noDatasource = "<Workspace>" + Editor.Workspace.Substring(Editor.Workspace.IndexOf("<Map")).Replace("Name='M'", "Name='无数据'");
            string message = Editor.Answer("OK", () => editor = new Editor(noDatasource));
            using (editor)
            {
                Assert.NotNull(message);
                // Writing the full workspace back to the same file lets the second open succeed.
                // The handler is attached after that open, and one select click must raise
                // SelectionChanged exactly once.
                File.WriteAllText(editor.FileName, Editor.Workspace);
                editor.OpenByMenu();
                Assert.Equal("M", editor.Map.Map.Name);
                int changes = 0;
                editor.Bus.SelectionChanged += () => changes++;
                editor.Tool("tspMnuMapSelect").PerformClick();
                editor.Click(100, 150);

                Assert.Equal(1, changes);
            }
        }

        [Fact]
        public void SaveCommitsEditsToFileAndClearsHistory()
        {
            using (Editor editor = new Editor())
            {
                editor.Tool("tspMnuMapSelect").PerformClick();
                editor.Click(30, 200);
                editor.Key(Keys.Delete);
                Assert.Equal(1, editor.Bus.CurEditHistory.Count);

                editor.Menu("保存").PerformClick();

                Assert.Equal(0, editor.Bus.CurEditHistory.Count);
                using (Editor reopened = new Editor(File.ReadAllText(editor.FileName)))
                    Assert.Equal("2:100 100,100 300|3:220 200,300 250", reopened.Shapes("Lines"));
            }
        }

        [Fact]
        public void CloseWithEditsAnsweredNoDiscardsAndEmptiesControls()
        {
            using (Editor editor = new Editor())
            {
                editor.Tool("tspMnuMapSelect").PerformClick();
                editor.Click(30, 200);
                editor.Key(Keys.Delete);

                // Answering No to the save prompt closes without saving. The file still equals the
                // original workspace text, and the legend, layers and tools are cleared.
                string question = Editor.Answer("No", () => editor.Menu("关闭").PerformClick());

                Assert.Equal("地图已经修改，是否保存？", question);
                Assert.Equal(Editor.Workspace, File.ReadAllText(editor.FileName));
                Assert.Empty(editor.Find<MapLegendTreeView>().Nodes);
                Assert.Empty(editor.Map.Map.Layers);
                Assert.False(editor.Tool("tsbCreateLine").Enabled);
                Assert.False(editor.Tool("tspMnuMapViewEntire").Enabled);
            }
        }

        [Fact]
        public void CloseAnsweredYesSavesAndCancelKeepsWorkspaceAndWindowOpen()
        {
            using (Editor editor = new Editor())
            {
                editor.Tool("tspMnuMapSelect").PerformClick();
                editor.Click(100, 150);
                editor.Key(Keys.Delete);

                // Cancel on both the close menu and the form close keeps everything: the window
                // stays visible, with four legend nodes and one history entry.
                Editor.Answer("Cancel", () => editor.Menu("关闭").PerformClick());
                Editor.Answer("Cancel", () => editor.Form.Close());

                Assert.True(editor.Form.Visible);
                Assert.Equal(4, editor.Find<MapLegendTreeView>().Nodes.Count);
                Assert.Equal(1, editor.Bus.CurEditHistory.Count);

                // Yes saves before closing, so the file no longer contains L2 but still has L1.
                Editor.Answer("Yes", () => editor.Menu("关闭").PerformClick());
                Assert.DoesNotContain("L2", File.ReadAllText(editor.FileName));
                Assert.Contains("L1", File.ReadAllText(editor.FileName));
            }
        }

        [Fact]
        public void CloseAnsweredYesWhenSaveFailsKeepsWorkspaceAndEdits()
        {
            using (Editor editor = new Editor())
            {
                editor.Tool("tspMnuMapSelect").PerformClick();
                editor.Click(100, 150);
                editor.Key(Keys.Delete);
                // Putting a directory at the file's path makes the save fail. Answers gives Yes to
                // the save prompt and then OK to the following message, and both close paths must
                // keep the workspace and the edit.
                File.Delete(editor.FileName);
                Directory.CreateDirectory(editor.FileName);    //工作空间文件无法写入
                try
                {
                    Editor.Answers(() => editor.Menu("关闭").PerformClick(), "Yes", "OK");
                    Editor.Answers(() => editor.Form.Close(), "Yes", "OK");

                    Assert.True(editor.Form.Visible);
                    Assert.Equal(4, editor.Find<MapLegendTreeView>().Nodes.Count);
                    Assert.Equal(1, editor.Bus.CurEditHistory.Count);
                }
                finally
                {
                    // Runs in finally so the directory is removed even when an assertion fails.
                    Directory.Delete(editor.FileName);
                }
            }
        }

        [Fact]
        public void EditHistoryRecordsControlEditsAndDropsCancelledDelete()
        {
            using (Editor editor = new Editor())
            {
                editor.Tool("tspMnuMapSelect").PerformClick();
                editor.Click(30, 200);
                GeometryEventHandler cancel = (s, e) => e.Cancel = true;
                editor.Map.GeometryDeleting += cancel;
                editor.Key(Keys.Delete);
                Assert.Equal(0, editor.Bus.CurEditHistory.Count);
                Assert.Contains("1:0 200", editor.Shapes("Lines"));

                editor.Map.GeometryDeleting -= cancel;
                editor.Key(Keys.Delete);
                Assert.Equal(1, editor.Bus.CurEditHistory.Count);
                Assert.DoesNotContain("1:", editor.Shapes("Lines"));
            }
            // A fresh editor with no edits must close with no prompt, so Answer returns null.
            using (Editor unchanged = new Editor())
                Assert.Null(Editor.Answer("Yes", () => unchanged.Menu("关闭").PerformClick()));
        }
    }
}
