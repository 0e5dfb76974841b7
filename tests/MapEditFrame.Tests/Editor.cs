/*
 * Test harness that writes a workspace XML to a temporary file, opens it in frmMain and drives the
 * form as a user would. PinView fixes one pixel per map unit, so Pixel can turn the map
 * coordinates used by tests into mouse positions. Mouse, Click, DoubleClick and Drag deliver those
 * positions by calling Control's protected On* handlers through reflection. Modal answers the
 * dialogs that block such calls, from a timer, while Shapes, Dataset and Find read back data and
 * controls. Parallel test runs are disabled for the assembly, as Modal looks at every open form of
 * the application.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SuperMap.Data;
using SuperMap.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MapEditFrame.Tests
{
    /// <summary>
    /// 测试用的编辑器：写一个工作空间文件，由 frmMain 打开（如同命令行给出），像用户一样操作各控件
    /// </summary>
    internal sealed class Editor : IDisposable
    {
        /// <summary>
        /// Four datasets sit in one datasource. The map's layers run Texts, Points, Lines, Regions,
        /// which is also the order of the legend nodes that tests index. Only Lines is editable,
        /// and Regions has a two-item unique theme; tests derive variants with string Replace.
        /// </summary>
        internal const string Workspace = @"<Workspace>
  <Datasource Name='T'>
    <Dataset Name='Points' Type='Point' Fields='Name'>
      <Record SmID='1' Name='甲'><Part>300 100</Part></Record>
    </Dataset>
    <Dataset Name='Lines' Type='Line' Fields='Name'>
      <Record SmID='1' Name='L1'><Part>0 200 150 200 200 200</Part></Record>
      <Record SmID='2' Name='L2'><Part>100 100 100 300</Part></Record>
      <Record SmID='3' Name='L3'><Part>220 200 300 250</Part></Record>
    </Dataset>
    <Dataset Name='Regions' Type='Region' Fields='Name'>
      <Record SmID='1' Name='R1'><Part>300 300 400 300 400 400 300 400</Part></Record>
    </Dataset>
    <Dataset Name='Texts' Type='Text' Fields='Name'>
      <Record SmID='1' Name='T1'><Part Text='注'>20 380</Part></Record>
    </Dataset>
  </Datasource>
  <Map Name='M' Angle='30' MaxVisibleVertex='5000'>
    <Layer Dataset='Texts' Caption='文字' />
    <Layer Dataset='Points' Caption='点' />
    <Layer Dataset='Lines' Caption='线' Editable='true' />
    <Layer Dataset='Regions' Caption='面'><Theme Type='Unique'><Item Caption='一类' FillForeColor='Red' /><Item Caption='二类' /></Theme></Layer>
  </Map>
</Workspace>";

        /// <summary>
        /// 只有标题为 caption 的图层可编辑的工作空间
        /// </summary>
        internal static string EditableOnly(string caption)
        {
            // First drops the one Editable attribute, then adds it after the matching caption; a
            // caption that no layer has leaves every layer read-only.
            return Workspace.Replace(" Editable='true'", "").Replace("Caption='" + caption + "'", "Caption='" + caption + "' Editable='true'");
        }

        /// <summary>
        /// A GUID in format N keeps each test's file name unique; Dispose deletes the file.
        /// </summary>
        public readonly string FileName = Path.Combine(Path.GetTempPath(), "mapedit-" + Guid.NewGuid().ToString("N") + ".xml");
        public readonly frmMain Form;
        public readonly MapControl Map;
        public readonly EditorBusComp Bus;

        public Editor(string workspace = Workspace, bool open = true)
        {
            // frmMain receives the file name as if from the command line, or null when open is
            // false. Show and DoEvents let the form load before its MapControl is looked up and
            // before PinView reads the client size.
            File.WriteAllText(FileName, workspace);
            Form = new frmMain(open ? FileName : null);
            Form.Show();
            Application.DoEvents();
            Map = Find<MapControl>(Form);
            // The bus is read from frmMain's private m_EditorBus field.
            Bus = (EditorBusComp)typeof(frmMain).GetField("m_EditorBus", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
            PinView();
        }

        /// <summary>
        /// 一个像素一个地图单位，左上角为整数坐标：点击的像素正落在给出的坐标上
        /// </summary>
        public void PinView()
        {
            // At 96 pixels per inch one pixel is 0.0254 / 96 m, so this scale makes one pixel one
            // map unit.
            Map.Map.Scale = 0.0254 / 96;
            // Half a unit is added when the client size is odd, so the left and top edges fall on
            // whole coordinates: a width of 401 gives centre x 200.5 and left edge 0.
            Map.Map.Center = new Point2D(200 + Map.ClientSize.Width % 2 / 2.0, 250 + Map.ClientSize.Height % 2 / 2.0);
        }

        /// <summary>
        /// 文件→打开，在文件对话框中填入文件名并点击打开
        /// </summary>
        public void OpenByMenu()
        {
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            Modal(() => Menu("打开").PerformClick(), dialog =>
            {
                // The dialog found here holds the FileDialog in a private owner field; that
                // dialog's private file-name box and open button are then set and clicked
                // directly.
                object fileDialog = dialog.GetType().GetField("owner", flags).GetValue(dialog);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", flags).GetValue(fileDialog)).Text = FileName;
                ((Button)typeof(FileDialog).GetField("openSaveButton", flags).GetValue(fileDialog)).PerformClick();
            });
            // Opening reloads the map, so the view is pinned again.
            PinView();
        }

        public void Dispose()
        {
            // The edit history is emptied before the form closes; the temporary file is removed
            // last.
            Bus.CurEditHistory.Clear();
            Form.Close();
            Form.Dispose();
            File.Delete(FileName);
        }

        #region 查找控件
        public T Find<T>(Control parent = null) where T : Control
        {
            parent = parent ?? Form;
            // Depth-first: returns the parent itself if it is a T, otherwise the first match among
            // its children in control order, and null when there is none.
            return parent is T ? (T)parent : parent.Controls.Cast<Control>().Select(c => Find<T>(c)).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// 菜单项（文字开头相同）
        /// </summary>
        public ToolStripMenuItem Menu(string text)
        {
            // Looks only one level down in each top-level menu and takes the first item whose text
            // starts with text, so a short prefix can hit an earlier item.
            return Form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>())
                .First(m => m.Text.StartsWith(text));
        }

        /// <summary>
        /// 工具条按钮或下拉菜单项（按名称）
        /// </summary>
        public ToolStripItem Tool(string name)
        {
            // Searches the view toolbar before the draw bar, including one level of drop-down
            // items, matching by control Name; First throws if nothing matches.
            return Find<EditorViewToolBar>().Items.Cast<ToolStripItem>().Concat(Find<EditorDrawBar>().Items.Cast<ToolStripItem>())
                .SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem ? ((ToolStripDropDownItem)i).DropDownItems.Cast<ToolStripItem>() : new ToolStripItem[0]))
                .First(i => i.Name == name);
        }
        #endregion

        #region 数据
        public DatasetVector Dataset(string name)
        {
            // Always the first datasource of the workspace currently held by the bus.
            return (DatasetVector)Bus.CurWorkspace.Datasources[0].Datasets.First(d => d.Name == name);
        }

        /// <summary>
        /// 数据集中各对象第一个子对象的节点，如 "1:0 200,150 200|2:..."
        /// </summary>
        public string Shapes(string dataset)
        {
            // Only SmID 1 to 20 are queried; missing or deleted IDs give null and are skipped, so
            // removed objects drop out of the string.
            return string.Join("|", Enumerable.Range(1, 20).Select(id => Dataset(dataset).Query("SmID=" + id, CursorType.Dynamic).GetGeometry())
                .Where(g => g != null).Select(g => g.ID + ":" + Points(g)));
        }

        public static string Points(Geometry geometry)
        {
            if (geometry is GeoPoint)
                return ((GeoPoint)geometry).X + " " + ((GeoPoint)geometry).Y;
            // Only the first part of a line or region is listed, and coordinates are rounded to
            // three decimals.
            Point2Ds part = geometry is GeoLine ? ((GeoLine)geometry)[0] : ((GeoRegion)geometry)[0];
            return string.Join(",", Enumerable.Range(0, part.Count).Select(i => Math.Round(part[i].X, 3) + " " + Math.Round(part[i].Y, 3)));
        }

        #endregion

        #region 鼠标和键盘
        public System.Drawing.Point Pixel(double x, double y)
        {
            Rectangle2D bounds = Map.Map.ViewBounds;
            // Map units per pixel, which is 1 after PinView. Pixel y is flipped because map y
            // grows upward while pixel y grows downward: with top 500 and resolution 1, map y 150
            // becomes pixel row 350.
            double resolution = bounds.Width / Map.ClientSize.Width;
            return new System.Drawing.Point((int)Math.Round((x - bounds.Left) / resolution), (int)Math.Round((bounds.Top - y) / resolution));
        }

        public static void Raise(Control control, string method, EventArgs e)
        {
            // Looks up the protected handler by name and exact argument type, for example
            // OnMouseDown(MouseEventArgs), and invokes it on the control.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }

        public void Mouse(string what, double x, double y, MouseButtons button = MouseButtons.Left, int clicks = 1)
        {
            System.Drawing.Point p = Pixel(x, y);
            // what names the event, so "Down" calls OnMouseDown.
            Raise(Map, "OnMouse" + what, new MouseEventArgs(button, clicks, p.X, p.Y, 0));
            if (what == "Up")    //Mono 在松开之后送来同一点的移动
                Raise(Map, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
        }

        public void Click(double x, double y, MouseButtons button = MouseButtons.Left)
        {
            Mouse("Down", x, y, button);
            Mouse("Up", x, y, button);
        }

        public void DoubleClick(double x, double y)
        {
            // A double click is sent as a full click followed by down, double-click and up with a
            // click count of 2, the order in which Windows Forms raises them.
            Click(x, y);
            Mouse("Down", x, y, clicks: 2);
            Mouse("DoubleClick", x, y, clicks: 2);
            Mouse("Up", x, y);
        }

        public void Key(Keys key)
        {
            Raise(Map, "OnKeyDown", new KeyEventArgs(key));
        }

        public void Drag(double x1, double y1, double x2, double y2)
        {
            // A single move carries the pointer from the start point to the end point.
            Mouse("Down", x1, y1);
            Mouse("Move", x2, y2);
            Mouse("Up", x2, y2);
        }
        #endregion

        #region 对话框
        /// <summary>
        /// 执行 action，其间依次出现的模态窗体交给 respond 的各项；返回第一个的文字（消息框为消息内容），没有出现为 null
        /// </summary>
        public static string Modal(System.Action action, params Action<Form>[] respond)
        {
            // seen keeps the first dialog's text and answered counts the responders used. last is
            // the dialog answered most recently, so it is not answered again while it is still
            // closing.
            string seen = null;
            int answered = 0;
            Form last = null;
            // A Windows Forms timer ticks on the UI thread, which keeps pumping inside the modal
            // loop that action enters when it shows a dialog.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                // The open forms are copied to a list before the search, and only modal ones other
                // than the last answered are considered.
                Form dialog = Application.OpenForms.Cast<Form>().ToList().FirstOrDefault(f => f.Modal && f != last);
                if (dialog == null)
                    return;
                last = dialog;
                // At most one dialog is answered per 50 ms tick, and the timer stops once each
                // responder has had its dialog.
                if (++answered == respond.Length)
                    timer.Stop();
                System.Reflection.FieldInfo message = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                // Message boxes keep their text in a private msgbox_text field; other dialogs
                // report their title.
                seen = seen ?? (message == null ? dialog.Text : (string)message.GetValue(dialog));
                respond[answered - 1](dialog);
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Stopped again in finally, so no timer keeps running if fewer dialogs appeared;
                // seen stays null when none did.
                timer.Stop();
                timer.Dispose();
            }
            return seen;
        }

        /// <summary>
        /// 执行 action，依次出现的各模态窗体分别点击文字开头为 buttons 中各项的按钮
        /// </summary>
        public static void Answers(System.Action action, params string[] buttons)
        {
            // Each button text becomes a responder that presses it, in the order the dialogs
            // appear.
            Modal(action, buttons.Select(b => (Action<Form>)(f => Press(f, b))).ToArray());
        }

        /// <summary>
        /// 执行 action，出现的模态窗体点击文字开头为 button 的按钮
        /// </summary>
        public static string Answer(string button, System.Action action)
        {
            return Modal(action, f => Press(f, button));
        }

        public static void Press(Control parent, string button)
        {
            // Leading & mnemonic markers are stripped before the prefix match. The recursion goes
            // on after a click, so every matching button in the tree is pressed.
            Button target = parent.Controls.OfType<Button>().FirstOrDefault(b => b.Text.TrimStart('&').StartsWith(button));
            if (target != null)
                target.PerformClick();
            foreach (Control child in parent.Controls)
                Press(child, button);
        }
        #endregion
    }
}
