/*
 * Hosts two map views for a main map control: an index map that shows the whole of the workspace's
 * first map with the main view's extent outlined, and a magnifier that follows the pointer over
 * the main map at a chosen zoom factor. The constructor builds both controls. Load gives them the
 * workspace, subscribes to events and calls Initialize to open the map, and FormClosing
 * unsubscribes from the main control and disposes both views. After each main map redraw the index
 * map redraws its red rectangle. Dragging that rectangle, or clicking elsewhere in the index map,
 * moves the main view, and m_eagleRectangle, m_pointBefore and m_isMoveEagleRect carry the drag
 * state between the index map's mouse handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SuperMap.UI;
using SuperMap.Mapping;
using SuperMap.Data;
using System.Drawing;

namespace MapEditFrame
{
    /// <summary>
    /// 索引图和放大镜功能窗口。
    /// </summary>
    public class frmEagleEyeAndMagnifier : Form
    {
        private SuperMap.Data.Workspace m_workspace;
        private SuperMap.UI.MapControl m_mapControlMain;    //主控件用于响应事件。
        private SuperMap.UI.MapControl m_mapControlEagleEye;
        private SuperMap.UI.MapControl m_mapControlMagnifier;
        /// <summary>
        /// Extent last outlined on the index map, in map coordinates. The mouse handlers test
        /// presses against it and shift it while dragging.
        /// </summary>
        private SuperMap.Data.Rectangle2D m_eagleRectangle;
        /// <summary>
        /// Pixel position of the previous press or drag step, so each move shifts the rectangle
        /// only by the distance since the last event.
        /// </summary>
        private Point m_pointBefore;
        /// <summary>
        /// True from the first left-button move inside the rectangle until the left button is
        /// released.
        /// </summary>
        private bool m_isMoveEagleRect;

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ComboBox m_comboBoxScale;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel pnlMagnifier;
        private System.ComponentModel.IContainer components = null;

        public frmEagleEyeAndMagnifier(SuperMap.Data.Workspace pWorkspace, SuperMap.UI.MapControl pMainMapControl)
        {
            InitializeComponent();
            m_workspace = pWorkspace;
            m_mapControlMain = pMainMapControl;
            m_mapControlEagleEye = new MapControl();
            m_mapControlEagleEye.Dock = DockStyle.Fill;
            this.tabPage1.Controls.Add(m_mapControlEagleEye);

            m_mapControlMagnifier = new MapControl();
            m_mapControlMagnifier.Dock = DockStyle.Fill;
            this.pnlMagnifier.Controls.Add(m_mapControlMagnifier);
            // Setting the index raises SelectedIndexChanged, which InitializeComponent has already
            // wired. It applies the 2x factor to the magnifier before Load has opened any map in
            // it.
            this.m_comboBoxScale.SelectedIndex = 1;
        }

        //关闭窗口
        private void frmEagleEyeAndMagnifier_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Removing with a new delegate works because delegates compare equal by target and
                // method. Without the removal, the main control would still hold and call the
                // handlers of the closed form.
                this.m_mapControlMain.MouseMove -= new MouseEventHandler(m_mapControlMain_MouseMove);
                m_mapControlMain.Map.Drawn -= new MapDrawnEventHandler(MainMapDrawnHandler);
                m_mapControlEagleEye.Dispose();
                m_mapControlMagnifier.Dispose();
            }
            catch (System.Exception)
            {
            }
        }

        //放大倍数的显示
        private void m_comboBoxScale_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {                
                ZoomForView(m_comboBoxScale.SelectedIndex);
            }
            catch (System.Exception)
            {
            }
        }

        //窗口加载
        private void frmEagleEyeAndMagnifier_Load(object sender, EventArgs e)
        {
            //加载数据
            m_mapControlEagleEye.Map.Workspace = m_workspace;
            // The workspace must be set before Initialize opens a map by name from it.
            m_mapControlMagnifier.Map.Workspace = m_workspace;
            //索引图添加事件
            m_mapControlEagleEye.MouseMove += new MouseEventHandler(EagleEyeMapMouseMoveHandler);
            m_mapControlEagleEye.MouseDown += new MouseEventHandler(EagleEyeMapMouseDownHandler);
            m_mapControlEagleEye.MouseUp += new MouseEventHandler(EagleEyeMapMouseUpHandler);
            m_mapControlEagleEye.ActionCursorChanging += new ActionCursorChangingEventHandler(EagleEyeMapCursorChangedHandler);
            m_mapControlMagnifier.Paint += new PaintEventHandler(m_mapControlMagnifier_Paint);
            this.m_mapControlMain.MouseMove += new MouseEventHandler(m_mapControlMain_MouseMove);

            m_mapControlMain.Map.Drawn += new MapDrawnEventHandler(MainMapDrawnHandler);
            Initialize();
            
        }

        //初始化
        private void Initialize()
        {
            try
            {
                // With no maps in the workspace, both views stay empty.
                if (m_workspace.Maps.Count > 0)
                {
                    string mapName = m_workspace.Maps[0];
                    m_mapControlEagleEye.Map.Open(mapName);
                    foreach (Layer layer in m_mapControlEagleEye.Map.Layers)
                    {
                        // Layers in both views are made unselectable, so clicks in them don't
                        // select features.
                        layer.IsSelectable = false;
                    }
                    // The index map shows the full extent, so the main view's rectangle is drawn
                    // against the whole map.
                    m_mapControlEagleEye.Map.ViewEntire();
                    m_mapControlEagleEye.Map.Refresh();
                    m_mapControlEagleEye.MarginPanEnabled = false;
                    m_mapControlEagleEye.IsWaitCursorEnabled = false;
                    m_mapControlEagleEye.InteractionMode = InteractionMode.EditAndHotEventResponsible;
                    m_mapControlEagleEye.Cursor = Cursors.Arrow;

                    m_mapControlMagnifier.Map.Open(mapName);
                    foreach (Layer layer in m_mapControlMagnifier.Map.Layers)
                    {
                        layer.IsSelectable = false;
                    }
                    m_mapControlMagnifier.Map.Refresh();
                    m_mapControlMagnifier.MarginPanEnabled = false;
                    m_mapControlMagnifier.IsWaitCursorEnabled = false;
                    m_mapControlMagnifier.Action = SuperMap.UI.Action.Null;
                    m_mapControlMagnifier.InteractionMode = InteractionMode.EditAndHotEventResponsible;   
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //主控件移动事件
        private void m_mapControlMain_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // The pointer's map position becomes the magnifier's centre, and the factor is the
                // one currently chosen in the combo box.
                Point2D pnt = this.m_mapControlMain.Map.PixelToMap(new Point(e.X, e.Y));
                ZoomForView(pnt, m_comboBoxScale.SelectedIndex);
            }
            catch (System.Exception)
            {
            }
        }

        //绘制放大镜的线
        private void m_mapControlMagnifier_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Draws a red crosshair through the centre and a circle whose diameter is two
                // thirds of the shorter side. For a 263 by 176 control the diameter is 176*2/3 =
                // 117, and the circle's box starts at (131-58, 88-58) = (73, 30).
                Pen p = new Pen(Color.Red, 2);
                Control ctrlMap = sender as Control;//把对象转换成Control类型
                Point pS1 = new Point(0, ctrlMap.Height / 2);
                Point pE1 = new Point(ctrlMap.Width, ctrlMap.Height / 2);
                e.Graphics.DrawLine(p, pS1, pE1);
                Point pS2 = new Point(ctrlMap.Width / 2, 0);
                Point pE2 = new Point(ctrlMap.Width / 2, ctrlMap.Height);
                e.Graphics.DrawLine(p, pS2, pE2);
                int diameter = ctrlMap.Width > ctrlMap.Height ? ctrlMap.Height * 2 / 3 : ctrlMap.Width * 2 / 3;
                Rectangle aRec = new Rectangle(ctrlMap.Width / 2 - diameter / 2, ctrlMap.Height / 2 - diameter / 2, diameter, diameter);
                e.Graphics.DrawEllipse(p, aRec);
                p.Dispose();
            }
            catch (System.Exception)
            {
            }
        }

        //主地图绘制完地图以后
        private void MainMapDrawnHandler(object sender, MapDrawnEventArgs e)
        {
            // Skipped during a drag, so that the main map's refresh doesn't replace the rectangle
            // being moved with the main view bounds.
            if (!m_isMoveEagleRect)
            {
                DisplayRect(m_mapControlMain.Map.ViewBounds);
            }
        }

        //索引图中的鼠标按下
        private void EagleEyeMapMouseDownHandler(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Only the left button starts a possible drag or click. The press point is the
                // first reference for the drag offset.
                m_pointBefore = e.Location;
            }
        }

        //索引图鼠标移动事件
        private void EagleEyeMapMouseMoveHandler(object sender, MouseEventArgs e)
        {
            // The cursor is reset to an arrow and becomes a cross only while it is over the
            // rectangle.
            m_mapControlEagleEye.Cursor = Cursors.Arrow;
             try
             {
                 MapControl mapControl = sender as MapControl;
                 Map map = mapControl.Map;
                 if (m_eagleRectangle.Contains(map.PixelToMap(e.Location)))
                 {
                     m_mapControlEagleEye.Cursor = Cursors.Cross;
                     if (e.Button == MouseButtons.Left)
                     {
                         m_isMoveEagleRect = true;
                     }
                 }
                  // Once a drag has started, the rectangle keeps following the pointer even if the
                  // pointer leaves it.
                  if (m_isMoveEagleRect)
                 {
                     Point2D ptBefore = m_mapControlEagleEye.Map.PixelToMap(m_pointBefore);
                     Point2D ptAfter = m_mapControlEagleEye.Map.PixelToMap(e.Location);
                     // The offset is measured in map units between the previous pixel and the
                     // current one. For example, map points (100,200) then (110,195) give dx 10
                     // and dy -5, which shifts the rectangle 10 right and 5 down.
                     double dx = ptAfter.X - ptBefore.X;
                     double dy = ptAfter.Y - ptBefore.Y;
                     // The rectangle is rebuilt from its shifted bottom-left and top-right
                     // corners, then drawn and applied to the main map's view bounds.
                     m_eagleRectangle = new Rectangle2D(OffsetPoint(new Point2D(m_eagleRectangle.Left, m_eagleRectangle.Bottom), dx, dy),
                         OffsetPoint(new Point2D(m_eagleRectangle.Right, m_eagleRectangle.Top), dx, dy));
                     DisplayRect(m_eagleRectangle);
                     m_mapControlMain.Map.ViewBounds = m_eagleRectangle;
                     m_mapControlMain.Map.Refresh();
                     // The next move measures from here, which keeps the offsets incremental.
                     m_pointBefore = e.Location;
                 }
             }
            catch(System.Exception)
            {
            }       
        }

        //索引图鼠标弹起事件
        private void EagleEyeMapMouseUpHandler(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    // A left release without a drag is a plain click, and the main map is centred
                    // on the clicked map point.
                    if (!m_isMoveEagleRect)
                    {
                        Point2D p = m_mapControlEagleEye.Map.PixelToMap(e.Location);
                        m_mapControlMain.Map.Center = p;
                        m_mapControlMain.Map.Refresh();
                    }
                    // Cleared on every left release, so the next Drawn event redraws the rectangle
                    // from the main view again.
                    m_isMoveEagleRect = false;
                }
            }
            catch (System.Exception)
            {
            }
        }

        //改光标样式
        private void EagleEyeMapCursorChangedHandler(object sender, ActionCursorChangingEventArgs e)
        {
            // Forces the cross cursor over the index map each time an action tries to change it.
            e.FollowingCursor = Cursors.Cross;
        }

        //以指定放大倍数对窗口进行缩放
        public void ZoomForView(Point2D pCenter,int index)
        {
            try
            {
                // Centres the magnifier first, then applies the factor.
                m_mapControlMagnifier.Map.Center = pCenter;
                double scale = m_mapControlMain.Map.Scale;
                // Maps the combo index to a factor on the main map's scale: 0 gives 1x, 1 gives
                // 2x, and 3 to 5 give 4x to 6x. Index 2, or any other value, falls to the default
                // 3x, so a main scale s at index 2 gives 3s.
                switch (index)
                {
                    case 0: m_mapControlMagnifier.Map.Scale = scale; break;
                    case 1: m_mapControlMagnifier.Map.Scale = scale*2; break;
                    case 3: m_mapControlMagnifier.Map.Scale = scale*4; break;
                    case 4: m_mapControlMagnifier.Map.Scale = scale*5; break;
                    case 5: m_mapControlMagnifier.Map.Scale = scale*6; break;
                    default: m_mapControlMagnifier.Map.Scale = scale*3; break;
                }               
                m_mapControlMagnifier.Map.Refresh();
            }
            catch (System.Exception)
            {
            }
        }

        //以指定放大倍数对窗口进行缩放
        public void ZoomForView(int index)
        {
            try
            {
                // Uses the same index-to-factor mapping as the overload above but leaves the
                // centre where it is; the combo box change calls this one.
                double scale = m_mapControlMain.Map.Scale;
                switch (index)
                {
                    case 0: m_mapControlMagnifier.Map.Scale = scale; break;
                    case 1: m_mapControlMagnifier.Map.Scale = scale*2; break;
                    case 3: m_mapControlMagnifier.Map.Scale = scale*4; break;
                    case 4: m_mapControlMagnifier.Map.Scale = scale*5; break;
                    case 5: m_mapControlMagnifier.Map.Scale = scale*6; break;
                    default: m_mapControlMagnifier.Map.Scale = scale*3; break;
                }                
                m_mapControlMagnifier.Map.Refresh();
            }
            catch (System.Exception)
            {
            }
        }


        //在索引图中显示主地图范围
        private void DisplayRect(SuperMap.Data.Rectangle2D rectangleDisplay)
        {
            try
            {
                // Stored so that the mouse handlers test and drag the same extent that is drawn.
                m_eagleRectangle = rectangleDisplay;
                m_mapControlEagleEye.Cursor = Cursors.Cross;
                double w = rectangleDisplay.Width;
                double h = rectangleDisplay.Height;
                double x = rectangleDisplay.Left;
                double y = rectangleDisplay.Top;
                Point2Ds points = new Point2Ds();

                // Builds a closed ring downward from the top-left corner, because Top is the upper
                // edge. With Left 0, Top 100, width 50 and height 40, the points are (0,100),
                // (0,60), (50,60), (50,100) and back to (0,100).
                Point2D p1 = new Point2D(x, y);
                points.Add(p1);
                Point2D p2 = new Point2D(x, y - h);
                points.Add(p2);
                Point2D p3 = new Point2D(x + w, y - h);
                points.Add(p3);
                Point2D p4 = new Point2D(x + w, y);
                points.Add(p4);
                points.Add(p1);
                GeoLine geoLine = new GeoLine();
                geoLine.AddPart(points);
                GeoStyle style = new GeoStyle();
                style.LineColor = Color.Red;
                style.LineWidth = 0.5;
                geoLine.Style = style;
                // Clearing the tracking layer first leaves only the current rectangle on the index
                // map.
                m_mapControlEagleEye.Map.TrackingLayer.Clear();
                m_mapControlEagleEye.Map.TrackingLayer.Add(geoLine, "");
                m_mapControlEagleEye.Map.Refresh();
            }
            catch (System.Exception)
            {
            }
        }

        //拖动索引图上的区块时经纬度矩形块移动方法
        private SuperMap.Data.Point2D OffsetPoint(Point2D point, double dx, double dy)
        {
            // Returns the point shifted by dx and dy; both corners of the dragged rectangle are
            // moved this way.
            SuperMap.Data.Point2D pt = point;
            pt.Offset(dx, dy);
            return pt;
        }

        /// <summary>
        /// Disposes the designer container; the two map controls are disposed in FormClosing
        /// instead.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a tab control with its tabs along the bottom. The first tab receives the index
        /// map in the constructor. The second tab holds the magnifier panel docked at the top, a
        /// label, and a drop-down list of six factors from 100% to 600%. The combo box, Load and
        /// FormClosing handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.pnlMagnifier = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.m_comboBoxScale = new System.Windows.Forms.ComboBox();
            this.tabControl1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(277, 228);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new System.Drawing.Point(4, 4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(269, 203);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "索引图";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.m_comboBoxScale);
            this.tabPage2.Controls.Add(this.label1);
            this.tabPage2.Controls.Add(this.pnlMagnifier);
            this.tabPage2.Location = new System.Drawing.Point(4, 4);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(269, 203);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "放大镜";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // pnlMagnifier
            // 
            this.pnlMagnifier.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMagnifier.Location = new System.Drawing.Point(3, 3);
            this.pnlMagnifier.Name = "pnlMagnifier";
            this.pnlMagnifier.Size = new System.Drawing.Size(263, 176);
            this.pnlMagnifier.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 184);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "放大倍数:";
            // 
            // m_comboBoxScale
            // 
            this.m_comboBoxScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxScale.FormattingEnabled = true;
            this.m_comboBoxScale.Items.AddRange(new object[] {
            "100%",
            "200%",
            "300%",
            "400%",
            "500%",
            "600%"});
            this.m_comboBoxScale.Location = new System.Drawing.Point(67, 181);
            this.m_comboBoxScale.Name = "m_comboBoxScale";
            this.m_comboBoxScale.Size = new System.Drawing.Size(88, 20);
            this.m_comboBoxScale.TabIndex = 5;
            this.m_comboBoxScale.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxScale_SelectedIndexChanged);
            // 
            // frmEagleEyeAndMagnifier
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(277, 228);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmEagleEyeAndMagnifier";
            this.Text = "索引图和放大镜";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEagleEyeAndMagnifier_FormClosing);
            this.Load += new System.EventHandler(this.frmEagleEyeAndMagnifier_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
