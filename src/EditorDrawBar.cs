/*
 * Builds a tool strip of shape-drawing buttons for a map editor and controls which ones are usable
 * from the dataset type of the active editable layer. Construction creates every button disabled,
 * with its command object held in Tag. A click on a button whose command is an EditorToolBase sets
 * the map control's track mode and hands that tool to the shared editor bus. The CurEditorBus
 * setter must run before clicks or layer changes can do anything, because the handlers read the
 * bus and swallow their own failures. Layer changes re-enable a subset of buttons, and closing the
 * workspace disables and unchecks them all.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MapEditFrame
{
    /// <summary>
    /// 编辑器画线工具条
    /// </summary>
    public class EditorDrawBar : ToolStrip
    {
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose; a call with disposing
            // false skips them and only runs the base cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 当前编辑控制总线
        /// </summary>
        private IEditorBus m_CurEditorBus = null;

        public EditorDrawBar()
        {
            InitializeComponent();
            // In design mode no buttons are built, so the designer surface shows the strip without
            // them; InitializeComponent runs first because it creates the container that Dispose
            // releases.
            if (System.ComponentModel.LicenseManager.UsageMode != System.ComponentModel.LicenseUsageMode.Designtime) this.InitialControls();
        }

        /// <summary>
        /// Works like the parameterless constructor, but first registers the strip with the given
        /// container so it is disposed along with it.
        /// </summary>
        public EditorDrawBar(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeComponent();
            if (System.ComponentModel.LicenseManager.UsageMode != System.ComponentModel.LicenseUsageMode.Designtime) this.InitialControls();
        }
        //绘点
        private ToolStripButton m_tsbCreatePoint = null;
        //绘线
        private ToolStripButton m_tsbCreateLine = null;
        //绘折线
        private ToolStripButton m_tsbCreatePolyline = null;
        //绘椭圆弧
        private ToolStripButton m_tsbCreateEllipseArc = null;
        //绘三点弧
        private ToolStripButton m_tsbCreateArc3P = null;
        //绘Cardinal曲线
        private ToolStripButton m_tsbCreateCardinal = null;
        //绘自由曲线
        private ToolStripButton m_tsbCreateFreePolyline = null;
        //绘B样条曲线
        private ToolStripButton m_tsbCreateBSpline = null;
        //绘贝兹曲线
        private ToolStripButton m_tsbCreateCurve = null;
        //绘平行线
        private ToolStripButton m_tsbCreateParallel = null;
        //绘矩形
        private ToolStripButton m_tsbCreateRectangle = null;
        //绘圆角矩形
        private ToolStripButton m_tsbCreateRoundRectangle = null;
        //绘多边形
        private ToolStripButton m_tsbCreatePolygon = null;
        //绘椭圆
        private ToolStripButton m_tsbCreateEllipse = null;
        //绘斜椭圆
        private ToolStripButton m_tsbCreateObliqueEllipse = null;
        //绘扇形
        private ToolStripButton m_tsbCreatePie = null;
        //绘圆(圆心半径方式)
        private ToolStripButton m_tsbCreateCircle = null;
        //绘圆(两点方式)
        private ToolStripButton m_tsbCreateCircle2P = null;
        //绘圆(三点方式)
        private ToolStripButton m_tsbCreateCircle3P = null;
        //绘平行四边形
        private ToolStripButton m_tsbCreateParallelogram = null;
        //绘文本
        private ToolStripButton m_tsbCreateText = null;
        //绘沿线文本
        private ToolStripButton m_tsbCreateAlongLineText = null;

        /// <summary>
        /// 创建编辑按钮
        /// </summary>
        private void InitialControls()
        {
            // Each call stores the button in its field and also appends it to Items, so the
            // toolbar order follows the order of these calls. EnableTools relies on every field
            // being non-null, which still holds on failure because the factory then returns an
            // "Error" button. Some field names and actions differ, for example Rectangle uses
            // CreateRect, ObliqueEllipse uses CreateOblique and Pie uses CreateCircleAngle, so any
            // edit here must keep each field paired with its action.
            m_tsbCreatePoint = CreateToolStripButton("CreatePoint", "画点", "", MapEditFrame.ResDraw.Point, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreatePoint);
            m_tsbCreateLine = CreateToolStripButton("CreateLine", "画线", "", MapEditFrame.ResDraw.Line, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreateLine);
            m_tsbCreatePolyline = CreateToolStripButton("CreatePolyline", "画折线", "", MapEditFrame.ResDraw.Polyline, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreatePolyline);
            m_tsbCreateEllipseArc = CreateToolStripButton("CreateEllipseArc", "画椭圆弧", "", MapEditFrame.ResDraw.EllipseArc, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreateEllipseArc);
            m_tsbCreateArc3P = CreateToolStripButton("CreateArc3P", "画三点弧", "", MapEditFrame.ResDraw.Arc3P, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreateArc3P);
            m_tsbCreateCardinal = CreateToolStripButton("CreateCardinal", "画Cardinal曲线", "", MapEditFrame.ResDraw.Cardinal, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreateCardinal);
            m_tsbCreateFreePolyline = CreateToolStripButton("CreateFreePolyline", "画自由曲线", "", MapEditFrame.ResDraw.FreePolyline, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreateFreePolyline);
            m_tsbCreateBSpline = CreateToolStripButton("CreateBSpline", "画B样条曲线", "", MapEditFrame.ResDraw.BSpline, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreateBSpline);
            m_tsbCreateCurve = CreateToolStripButton("CreateCurve", "画贝兹曲线", "", MapEditFrame.ResDraw.Curve, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreateCurve);
            m_tsbCreateParallel = CreateToolStripButton("CreateParallel", "画平行线", "", MapEditFrame.ResDraw.Parallel, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreateParallel);
            m_tsbCreateRectangle = CreateToolStripButton("CreateRectangle", "画矩形", "", MapEditFrame.ResDraw.Rectangle, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreateRect);
            m_tsbCreateRoundRectangle = CreateToolStripButton("CreateRoundRectangle", "画圆角矩形", "", MapEditFrame.ResDraw.RoundRectangle, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreateRoundRect);
            m_tsbCreatePolygon = CreateToolStripButton("CreatePolygon", "画多边形", "", MapEditFrame.ResDraw.Polygon, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreatePolygon);
            m_tsbCreateEllipse = CreateToolStripButton("CreateEllipse", "画椭圆", "", MapEditFrame.ResDraw.Ellipse, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreateEllipse);
            m_tsbCreateObliqueEllipse = CreateToolStripButton("CreateObliqueEllipse", "画斜椭圆", "", MapEditFrame.ResDraw.ObliqueEllipse, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreateOblique);
            m_tsbCreatePie = CreateToolStripButton("CreatePie", "画扇形", "", MapEditFrame.ResDraw.Pie, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreateCircleAngle);
            m_tsbCreateCircle = CreateToolStripButton("CreateCircle", "画圆心圆", "", MapEditFrame.ResDraw.Circle, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreateCircle);
            m_tsbCreateCircle2P = CreateToolStripButton("CreateCircle2P", "画两点圆", "", MapEditFrame.ResDraw.Circle2P, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreateCircle2P);
            m_tsbCreateCircle3P = CreateToolStripButton("CreateCircle3P", "画三点圆", "", MapEditFrame.ResDraw.Circle3P, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreateCircle3P);
            m_tsbCreateParallelogram = CreateToolStripButton("CreateParallelogram", "画平行四边形", "", MapEditFrame.ResDraw.Parallelogram, System.Drawing.Color.Transparent, SuperMap.UI.Action.CreateParallelogram);
            // The two text buttons use prebuilt MapCreateText commands through the second overload
            // instead of EditorTool. Each command supplies its own names, tip and image, and the
            // button name becomes "tsb" plus that command's EnName, which the click handler
            // compares against.
            MapCreateText textCmd = new MapCreateText(SuperMap.UI.Action.CreateText);
            m_tsbCreateText = this.CreateToolStripButton(textCmd);
            MapCreateText alongLineTextCmd = new MapCreateText(SuperMap.UI.Action.CreateAlongLineText);
            m_tsbCreateAlongLineText = this.CreateToolStripButton(alongLineTextCmd);
        }

        /// <summary>
        /// 基本创建编辑按钮函数
        /// </summary>
        /// <param name="strEnName"></param>
        /// <param name="strChsName"></param>
        /// <param name="strTip"></param>
        /// <param name="imgIcon"></param>
        /// <param name="colorTransparent"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        private ToolStripButton CreateToolStripButton(string strEnName, string strChsName, string strTip, Bitmap imgIcon, System.Drawing.Color colorTransparent, SuperMap.UI.Action action)
        {
            try
            {
                // An empty tip falls back to the Chinese name. For example, ("CreatePoint", "画点",
                // "") yields the tooltip "画点" and the button name "tsbCreatePoint".
                if (strTip == "") strTip = strChsName;

                IEditorCommand pEditorCmd = new EditorTool(strEnName, strChsName, strTip, imgIcon, colorTransparent, action);

                ToolStripButton toolStripButton = new ToolStripButton(pEditorCmd.ChsName);
                toolStripButton.Name = "tsb" + pEditorCmd.EnName;
                toolStripButton.Image = pEditorCmd.Image;
                toolStripButton.ToolTipText = pEditorCmd.Tip;
                toolStripButton.ImageTransparentColor = pEditorCmd.TransparentColor;
                toolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
                // Every button starts disabled; only EnableTools turns buttons on, once a layer
                // type is known.
                toolStripButton.Enabled = false;

                // The command and the button reference each other: the command reaches its button
                // through BindButton, and the click handler recovers the command from Tag.
                pEditorCmd.BindButton = toolStripButton;
                toolStripButton.Tag = pEditorCmd;
                // Only commands deriving from EditorToolBase get the click handler, because the
                // handler casts Tag to that type and installs it as the bus's current tool.
                if (pEditorCmd is EditorToolBase) toolStripButton.Click += new EventHandler(pToolStripBtn_Click);
                this.Items.Add(toolStripButton);
                return toolStripButton;
            }
            catch (Exception)
            {
                // On any failure a placeholder labelled "Error" is still added and returned, with
                // no Tag and no Click handler, so the caller's field is never null.
                ToolStripButton tsbError = new ToolStripButton("Error");
                this.Items.Add(tsbError);
                return tsbError;
            }
        }

        /// <summary>
        /// 创建编辑按钮构造函数
        /// </summary>
        /// <param name="pEditorCmd"></param>
        /// <returns></returns>
        private ToolStripButton CreateToolStripButton(IEditorCommand pEditorCmd)
        {
            // Builds the button the same way as the first overload, but from a command that
            // already exists, and without substituting the name for an empty tip.
            try
            {
                ToolStripButton toolStripButton = new ToolStripButton(pEditorCmd.ChsName);
                toolStripButton.Name = "tsb" + pEditorCmd.EnName;
                toolStripButton.Image = pEditorCmd.Image;
                toolStripButton.ToolTipText = pEditorCmd.Tip;
                toolStripButton.ImageTransparentColor = pEditorCmd.TransparentColor;
                toolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
                toolStripButton.Enabled = false;

                pEditorCmd.BindButton = toolStripButton;
                toolStripButton.Tag = pEditorCmd;
                if (pEditorCmd is EditorToolBase) toolStripButton.Click += new EventHandler(pToolStripBtn_Click);
                this.Items.Add(toolStripButton);
                return toolStripButton;
            }
            catch (Exception)
            {
                ToolStripButton tsbError = new ToolStripButton("Error");
                this.Items.Add(tsbError);
                return tsbError;
            }
        }

        /// <summary>
        /// 当前编辑工具条按钮Click响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pToolStripBtn_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripButton btn = sender as ToolStripButton;
                // Text-creating buttons switch the map control to text tracking, and every other
                // button switches it to ordinary edit tracking. If no bus has been set yet, the
                // exception is caught and the click does nothing.
                if (btn.Name == "tsbMapCreateText" || btn.Name == "tsbMapCreateAlongLineText")
                    m_CurEditorBus.CurMapControl.TrackMode = SuperMap.UI.TrackMode.Text; //设为文本绘制模式
                else
                    m_CurEditorBus.CurMapControl.TrackMode = SuperMap.UI.TrackMode.Edit; //默认设为矢量对象编辑模式

                ToolStripItem clickedItem = sender as ToolStripItem;
                EditorToolBase clickedTool = clickedItem.Tag as EditorToolBase; 
                // With the shown factories only EditorToolBase commands receive this handler, so
                // Tag casts to a real tool here.
                m_CurEditorBus.CurEditorTool = clickedTool;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 编辑控制总线
        /// </summary>
        public IEditorBus CurEditorBus
        {
            set
            {
                // The field is assigned before subscribing, so a bus that lacks a workspace throws
                // below with the field already set and the events not hooked up.
                m_CurEditorBus = value;

                m_CurEditorBus.CurWorkspace.Closed += new SuperMap.Data.WorkspaceClosedEventHandler(CurWorkspace_Closed);
                m_CurEditorBus.ActiveEditableLayerChanged += new ActiveEditableLayerChangedDele(m_CurEditorBus_ActiveEditableLayerChanged);
            }
        }

        /// <summary>
        /// 响应工作空间关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void CurWorkspace_Closed(object sender, SuperMap.Data.WorkspaceClosedEventArgs args)
        {
            try
            {
                // When the workspace closes, every item is disabled and unchecked, so no drawing
                // tool stays selected.
                foreach (ToolStripItem item in this.Items)
                {
                    item.Enabled = false;

                    ToolStripButton btn = item as ToolStripButton;
                    // Every item this class adds is a ToolStripButton, so the cast succeeds for
                    // them; any exception ends the loop inside the catch.
                    btn.Checked = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 响应可编辑图层切换事件
        /// </summary>
        private void m_CurEditorBus_ActiveEditableLayerChanged()
        {
            try
            {
                // Without a map control nothing changes, and the buttons keep their previous
                // states.
                if (m_CurEditorBus.CurMapControl != null)
                {
                    // EnableTools ignores a null layer and leaves the button states as they were;
                    // the Dataset access on the next line then throws, and the catch swallows it.
                    this.EnableTools(m_CurEditorBus.CurMapControl.ActiveEditableLayer);

                    // PointEPS layers switch tracking to EditEPS. EnableTools has no case for that
                    // type, so all buttons stay disabled for it.
                    if (m_CurEditorBus.CurMapControl.ActiveEditableLayer.Dataset.Type == SuperMap.Data.DatasetType.PointEPS)
                        m_CurEditorBus.CurMapControl.TrackMode = SuperMap.UI.TrackMode.EditEPS;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 根据图层使能编辑工具
        /// </summary>
        /// <param name="pLayer"></param>
        private void EnableTools(SuperMap.Mapping.Layer pLayer)
        {
            // A null layer leaves every button untouched.
            if (pLayer != null)
            {
                foreach (ToolStripItem item in this.Items)
                {
                    // Everything is disabled first, so only the matching case below decides what
                    // is on. For example, switching from a Line layer to a Region layer turns off
                    // the nine open-curve tools and keeps the ten closed-shape tools.
                    item.Enabled = false;
                }

                // Dataset types without a case, such as PointEPS, leave every button disabled.
                switch (pLayer.Dataset.Type)
                {
                    // Point layers enable only the point tool.
                    case SuperMap.Data.DatasetType.Point:
                        m_tsbCreatePoint.Enabled = true;
                        break;
                    // Line layers enable 19 tools: the nine open-curve tools plus the same ten
                    // closed-shape tools that Region layers get.
                    case SuperMap.Data.DatasetType.Line:
                        m_tsbCreateLine.Enabled = true;
                        m_tsbCreatePolyline.Enabled = true;
                        m_tsbCreateEllipseArc.Enabled = true;
                        m_tsbCreateArc3P.Enabled = true;
                        m_tsbCreateCardinal.Enabled = true;
                        m_tsbCreateFreePolyline.Enabled = true;
                        m_tsbCreateBSpline.Enabled = true;
                        m_tsbCreateCurve.Enabled = true;
                        m_tsbCreateParallel.Enabled = true;
                        m_tsbCreateRectangle.Enabled = true;
                        m_tsbCreateRoundRectangle.Enabled = true;
                        m_tsbCreatePolygon.Enabled = true;
                        m_tsbCreateEllipse.Enabled = true;
                        m_tsbCreateObliqueEllipse.Enabled = true;
                        m_tsbCreatePie.Enabled = true;
                        m_tsbCreateCircle.Enabled = true;
                        m_tsbCreateCircle2P.Enabled = true;
                        m_tsbCreateCircle3P.Enabled = true;
                        m_tsbCreateParallelogram.Enabled = true;
                        break;
                    // Region layers enable only the ten closed-shape tools.
                    case SuperMap.Data.DatasetType.Region:
                        m_tsbCreateRectangle.Enabled = true;
                        m_tsbCreateRoundRectangle.Enabled = true;
                        m_tsbCreatePolygon.Enabled = true;
                        m_tsbCreateEllipse.Enabled = true;
                        m_tsbCreateObliqueEllipse.Enabled = true;
                        m_tsbCreatePie.Enabled = true;
                        m_tsbCreateCircle.Enabled = true;
                        m_tsbCreateCircle2P.Enabled = true;
                        m_tsbCreateCircle3P.Enabled = true;
                        m_tsbCreateParallelogram.Enabled = true;
                        break;
                    // Text layers enable only the two text buttons, whose clicks select text
                    // tracking.
                    case SuperMap.Data.DatasetType.Text:
                        m_tsbCreateText.Enabled = true;
                        m_tsbCreateAlongLineText.Enabled = true;
                        break;
                }
            }
        }

    }
}
