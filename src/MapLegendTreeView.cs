/*
 * Shows the layers of the editor's current map as a tree of top-level nodes, each tagged with its
 * Layer, and lets the user toggle visibility, selectability, snapping, editing and symbol scaling
 * from the tree or a context menu. Setting CurEditorBus subscribes to workspace open and close.
 * Workspace open then subscribes to map open and close, and those events fill or clear the nodes.
 * Owner drawing paints a 16-pixel style icon, three 16-pixel state icons and the caption inside
 * each row. MouseDown hit-tests the same slots to toggle flags, and a left click on a row fills
 * the ListView given through MapLegendListView with legend swatches built by the static bitmap
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SuperMap.UI;
using SuperMap.Data;
using SuperMap.Mapping;

namespace MapEditFrame
{
    /// <summary>
    /// Tree control in which every top-level node's Tag must be a SuperMap Layer; drawing, clicks,
    /// checkboxes and menu handlers all cast or as-cast Tag to Layer.
    /// </summary>
    public class MapLegendTreeView : TreeView
    {
        /// <summary>
        /// Container that owns RightMenu, so disposing it in Dispose also releases the context
        /// menu.
        /// </summary>
        private IContainer components = null;
        private System.Windows.Forms.ToolStripMenuItem tsmIsVisible;
        private System.Windows.Forms.ToolStripMenuItem tsmIsSelectable;
        private System.Windows.Forms.ToolStripMenuItem tsmIsEditable;
        private System.Windows.Forms.ToolStripMenuItem tsmIsSnapable;
        private System.Windows.Forms.ToolStripMenuItem tsmIsSymbolScalable;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmViewPropTable;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tsmViewEntire;
        private System.Windows.Forms.ToolStripMenuItem tsmFilter;
        private System.Windows.Forms.ToolStripMenuItem tsmViewScale;
        private System.Windows.Forms.ToolStripMenuItem tsmMinVisibleScale;
        private System.Windows.Forms.ToolStripMenuItem tsmMaxVisibleScale;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem tsmClearVisibleScale;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem tsmLayerProperty;
        private System.Windows.Forms.ContextMenuStrip RightMenu;
        /// <summary>
        /// Editor bus that supplies the map control and workspace; it stays null until CurEditorBus
        /// is set, and nearly every handler dereferences it.
        /// </summary>
        private IEditorBus m_CurEditorBus = null;
        /// <summary>
        /// Target list for per-layer legend swatches; it is assigned only through the
        /// MapLegendListView setter and must be set before a left click selects a row.
        /// </summary>
        private ListView m_LegendListView = null;
        /// <summary>
        /// Last active editable layer the tree has seen; DrawNode compares its Name with the map
        /// control's current one to detect changes.
        /// </summary>
        private Layer m_CurEditableLayer = null;

        /// <summary>
        /// Turns on checkboxes and owner-drawn text, then wires drawing, mouse, checkbox and
        /// context-menu handlers; the menu items must exist before BindRightMenuEvent runs, so
        /// InitializeComponent comes first.
        /// </summary>
        public MapLegendTreeView()
        {
            InitializeComponent();
            this.CheckBoxes = true;
            this.DrawMode = TreeViewDrawMode.OwnerDrawText;
            this.DrawNode += new DrawTreeNodeEventHandler(this.MapLegendTreeView_DrawNode);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MapLegendTreeView_MouseDown);
            this.AfterCheck += new TreeViewEventHandler(MapLegendTreeView_AfterCheck);

            BindRightMenuEvent();
        }

        /// <summary>
        /// Same setup as the parameterless constructor, but first registers the control with the
        /// given container so the container's disposal also disposes it.
        /// </summary>
        public MapLegendTreeView(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
            this.CheckBoxes = true;
            this.DrawMode = TreeViewDrawMode.OwnerDrawText;
            this.DrawNode += new DrawTreeNodeEventHandler(this.MapLegendTreeView_DrawNode);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MapLegendTreeView_MouseDown);
            this.AfterCheck += new TreeViewEventHandler(MapLegendTreeView_AfterCheck);

            BindRightMenuEvent();
        }

        /// <summary>
        /// Releases the components container, and with it RightMenu, only on explicit disposal,
        /// then lets TreeView release its own resources.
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
        /// Builds RightMenu with the component container as owner. The AddRange order is the menu
        /// order, and tsmViewScale carries the min, max and clear scale items as a submenu. The
        /// menu is never assigned to ContextMenuStrip; MouseDown shows it by hand after a right
        /// click on a row.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.RightMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmIsVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmIsSelectable = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmIsEditable = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmIsSnapable = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmIsSymbolScalable = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmViewPropTable = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmViewEntire = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmViewScale = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmMinVisibleScale = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmMaxVisibleScale = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmClearVisibleScale = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmLayerProperty = new System.Windows.Forms.ToolStripMenuItem();
            this.RightMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // RightMenu
            // 
            this.RightMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmIsVisible,
            this.tsmIsSelectable,
            this.tsmIsEditable,
            this.tsmIsSnapable,
            this.tsmIsSymbolScalable,
            this.toolStripSeparator1,
            this.tsmViewPropTable,
            this.toolStripSeparator2,
            this.tsmViewEntire,
            this.tsmFilter,
            this.tsmViewScale,
            this.toolStripSeparator4,
            this.tsmLayerProperty});
            this.RightMenu.Name = "RightMenu";
            this.RightMenu.Size = new System.Drawing.Size(245, 242);
            // 
            // tsmIsVisible
            // 
            this.tsmIsVisible.Name = "tsmIsVisible";
            this.tsmIsVisible.Size = new System.Drawing.Size(244, 22);
            this.tsmIsVisible.Text = "可显示(&V)";
            // 
            // tsmIsSelectable
            // 
            this.tsmIsSelectable.Name = "tsmIsSelectable";
            this.tsmIsSelectable.Size = new System.Drawing.Size(244, 22);
            this.tsmIsSelectable.Text = "可选择(&S)";
            // 
            // tsmIsEditable
            // 
            this.tsmIsEditable.Name = "tsmIsEditable";
            this.tsmIsEditable.Size = new System.Drawing.Size(244, 22);
            this.tsmIsEditable.Text = "可编辑(&E)";
            // 
            // tsmIsSnapable
            // 
            this.tsmIsSnapable.Name = "tsmIsSnapable";
            this.tsmIsSnapable.Size = new System.Drawing.Size(244, 22);
            this.tsmIsSnapable.Text = "可捕捉(&N)";
            // 
            // tsmIsSymbolScalable
            // 
            this.tsmIsSymbolScalable.Name = "tsmIsSymbolScalable";
            this.tsmIsSymbolScalable.Size = new System.Drawing.Size(244, 22);
            this.tsmIsSymbolScalable.Text = "符号缩放(&Z)";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(241, 6);
            // 
            // tsmViewPropTable
            // 
            this.tsmViewPropTable.Enabled = false;
            this.tsmViewPropTable.Name = "tsmViewPropTable";
            this.tsmViewPropTable.Size = new System.Drawing.Size(244, 22);
            this.tsmViewPropTable.Text = "浏览图元列表(&A)";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(241, 6);
            // 
            // tsmViewEntire
            // 
            this.tsmViewEntire.Name = "tsmViewEntire";
            this.tsmViewEntire.Size = new System.Drawing.Size(244, 22);
            this.tsmViewEntire.Text = "全幅显示本图层(&J)";
            // 
            // tsmFilter
            // 
            this.tsmFilter.Enabled = false;
            this.tsmFilter.Name = "tsmFilter";
            this.tsmFilter.Size = new System.Drawing.Size(244, 22);
            this.tsmFilter.Text = "设置过滤显示条件(&D)...";
            // 
            // tsmViewScale
            // 
            this.tsmViewScale.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmMinVisibleScale,
            this.tsmMaxVisibleScale,
            this.toolStripSeparator3,
            this.tsmClearVisibleScale});
            this.tsmViewScale.Name = "tsmViewScale";
            this.tsmViewScale.Size = new System.Drawing.Size(244, 22);
            this.tsmViewScale.Text = "为本图层设置可见比例尺范围(&Y)";
            // 
            // tsmMinVisibleScale
            // 
            this.tsmMinVisibleScale.Name = "tsmMinVisibleScale";
            this.tsmMinVisibleScale.Size = new System.Drawing.Size(220, 22);
            this.tsmMinVisibleScale.Text = "将当前比例尺作为最小值(&N)";
            // 
            // tsmMaxVisibleScale
            // 
            this.tsmMaxVisibleScale.Name = "tsmMaxVisibleScale";
            this.tsmMaxVisibleScale.Size = new System.Drawing.Size(220, 22);
            this.tsmMaxVisibleScale.Text = "将当前比例尺作为最大值(&A)";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(217, 6);
            // 
            // tsmClearVisibleScale
            // 
            this.tsmClearVisibleScale.Name = "tsmClearVisibleScale";
            this.tsmClearVisibleScale.Size = new System.Drawing.Size(220, 22);
            this.tsmClearVisibleScale.Text = "清除范围设置(&C)";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(241, 6);
            // 
            // tsmLayerProperty
            // 
            this.tsmLayerProperty.Enabled = false;
            this.tsmLayerProperty.Name = "tsmLayerProperty";
            this.tsmLayerProperty.Size = new System.Drawing.Size(244, 22);
            this.tsmLayerProperty.Text = "属性(&R)";
            this.RightMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region 右键菜单

        /// <summary>
        /// Hooks each menu item to its handler and RightMenu.Opened to the sync step; calling it
        /// twice would run every handler twice per click.
        /// </summary>
        private void BindRightMenuEvent()
        { 
            tsmIsVisible.Click+=new EventHandler(tsmIsVisible_Click);
            tsmIsSelectable.Click += new EventHandler(tsmIsSelectable_Click);
            tsmIsEditable.Click += new EventHandler(tsmIsEditable_Click);
            tsmIsSnapable.Click += new EventHandler(tsmIsSnapable_Click);
            tsmIsSymbolScalable.Click += new EventHandler(tsmIsSymbolScalable_Click);
            tsmViewPropTable.Click += new EventHandler(tsmViewPropTable_Click);
            tsmViewEntire.Click += new EventHandler(tsmViewEntire_Click);
            tsmFilter.Click += new EventHandler(tsmFilter_Click);
            tsmMinVisibleScale.Click += new EventHandler(tsmMinVisibleScale_Click);
            tsmMaxVisibleScale.Click += new EventHandler(tsmMaxVisibleScale_Click);
            tsmClearVisibleScale.Click += new EventHandler(tsmClearVisibleScale_Click);
            tsmLayerProperty.Click += new EventHandler(tsmLayerProperty_Click);
            RightMenu.Opened += new EventHandler(RightMenu_Opened);
        }

        private void tsmLayerProperty_Click(object sender, EventArgs e)
        {
            //属性
        }

        /// <summary>
        /// Sets both visible-scale bounds of the selected node's layer to zero. It reads
        /// SelectedNode, which MouseDown sets just before showing the menu.
        /// </summary>
        private void tsmClearVisibleScale_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode!=null)
            {
                Layer selectedlayer = this.SelectedNode.Tag as Layer;
                selectedlayer.MaxVisibleScale = 0;
                selectedlayer.MinVisibleScale = 0;
            }
        }

        /// <summary>
        /// Stores the map's current scale as the selected layer's maximum visible scale; it
        /// requires the editor bus and its map control to be set.
        /// </summary>
        private void tsmMaxVisibleScale_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode!=null)
            {
                Layer selectedlayer = this.SelectedNode.Tag as Layer;
                selectedlayer.MaxVisibleScale = m_CurEditorBus.CurMapControl.Map.Scale;
            }

        }

        /// <summary>
        /// Stores the map's current scale as the selected layer's minimum visible scale, mirroring
        /// the maximum handler.
        /// </summary>
        private void tsmMinVisibleScale_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode!=null)
            {
                Layer selectedlayer = this.SelectedNode.Tag as Layer;
                selectedlayer.MinVisibleScale = m_CurEditorBus.CurMapControl.Map.Scale;
            }
        }

        private void tsmFilter_Click(object sender, EventArgs e)
        {
            //设置过滤显示条件
        }

        /// <summary>
        /// Zooms the map to the bounds of the selected layer's dataset, then refreshes the map so
        /// the new view is drawn at once.
        /// </summary>
        private void tsmViewEntire_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode!=null)
            {
                Layer selectedlayer = this.SelectedNode.Tag as Layer;
                this.m_CurEditorBus.CurMapControl.Map.ViewBounds = selectedlayer.Dataset.Bounds;
                m_CurEditorBus.CurMapControl.Map.Refresh();
            }
        }

        private void tsmViewPropTable_Click(object sender, EventArgs e)
        {
            //图元列表
        }

        /// <summary>
        /// Flips the selected layer's symbol-scaling flag; nothing is repainted here because the
        /// tree draws no icon for this flag.
        /// </summary>
        private void tsmIsSymbolScalable_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode!=null)
            {
                Layer selectedlayer = this.SelectedNode.Tag as Layer;
                selectedlayer.IsSymbolScalable = !(selectedlayer.IsSymbolScalable);
            }
        }

        /// <summary>
        /// Flips snapping on the selected layer and repaints the tree so the snap icon in slot two
        /// reflects the new state.
        /// </summary>
        private void tsmIsSnapable_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode != null)
            {
                Layer selectedlayer = this.SelectedNode.Tag as Layer;
                selectedlayer.IsSnapable = !(selectedlayer.IsSnapable);
                this.Refresh();
            }

        }

        /// <summary>
        /// Flips editability on the selected layer and repaints the tree so the edit icon in slot
        /// three updates. The next DrawNode pass can then notice a change of active editable layer.
        /// </summary>
        private void tsmIsEditable_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode!=null)
            {
                Layer selectedlayer = this.SelectedNode.Tag as Layer;
                selectedlayer.IsEditable = !(selectedlayer.IsEditable);
                this.Refresh();
            }
        }

        /// <summary>
        /// Flips selectability on the selected layer and repaints the tree so the icon in slot one
        /// updates.
        /// </summary>
        private void tsmIsSelectable_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode!=null)
            {
                Layer selectedlayer = this.SelectedNode.Tag as Layer;
                selectedlayer.IsSelectable = !(selectedlayer.IsSelectable);
                this.Refresh();
            }
        }

        /// <summary>
        /// Toggles visibility and mirrors it into the node's checkbox. That programmatic Checked
        /// change raises AfterCheck with a non-mouse action, which the AfterCheck guard ignores, so
        /// visibility is not written twice. The map is then refreshed to show or hide the layer.
        /// </summary>
        private void tsmIsVisible_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode!=null)
            {
                Layer selectedlayer = this.SelectedNode.Tag as Layer;
                selectedlayer.IsVisible = !(selectedlayer.IsVisible);
                this.SelectedNode.Checked = selectedlayer.IsVisible;
                m_CurEditorBus.CurMapControl.Map.Refresh();
            }
            
        }

        /// <summary>
        /// Runs each time the menu opens and copies the selected layer's five flags into the items'
        /// check marks, so the marks show the layer's current state rather than the state at the
        /// previous opening.
        /// </summary>
        private void RightMenu_Opened(object sender, EventArgs e)
        {
            if (this.SelectedNode!=null)
            {
                Layer selectedlayer = this.SelectedNode.Tag as Layer;
                tsmIsVisible.Checked = selectedlayer.IsVisible;
                tsmIsSelectable.Checked = selectedlayer.IsSelectable;
                tsmIsEditable.Checked = selectedlayer.IsEditable;
                tsmIsSnapable.Checked = selectedlayer.IsSnapable;
                tsmIsSymbolScalable.Checked = selectedlayer.IsSymbolScalable;
            }
        }
        #endregion

        #region 地图打开和关闭
        /// <summary>
        /// Drops every node and forgets the cached editable layer when the map closes, so no node
        /// keeps a Layer from the closed map.
        /// </summary>
        private void CurMap_Closed(object sender, SuperMap.UI.MapClosedEventArgs e)
        {
            this.Nodes.Clear();
            this.m_CurEditableLayer = null;
        }

        /// <summary>
        /// Adds one top-level node per map layer, captioned with Layer.Caption and tagged with the
        /// layer. It does not clear existing nodes; it relies on CurMap_Closed having cleared them.
        /// It then caches the active editable layer and notifies the bus, and any failure is shown
        /// in an error box.
        /// </summary>
        private void CurMap_Opened(object sender, SuperMap.UI.MapOpenedEventArgs e)
        {
            try
            {
                foreach (Layer layer in m_CurEditorBus.CurMapControl.Map.Layers)
                {
                    TreeNode treenode = this.Nodes.Add(layer.Caption);
                    treenode.Tag = layer;
                }
                this.m_CurEditableLayer = m_CurEditorBus.CurMapControl.ActiveEditableLayer;
                m_CurEditorBus.ActiveEditableLayerChange();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        /// <summary>
        /// Unsubscribes the map open and close handlers when the workspace closes, so a reopened
        /// workspace does not leave duplicate subscriptions; the guard skips this when there is no
        /// map control.
        /// </summary>
        private void CurWorkspace_Closed(object sender, WorkspaceClosedEventArgs args)
        {
            if (m_CurEditorBus.CurMapControl != null)
            {
                m_CurEditorBus.CurMapControl.Map.Opened -= CurMap_Opened;
                m_CurEditorBus.CurMapControl.Map.Closed -= CurMap_Closed;
            }

        }
        /// <summary>
        /// Subscribes to the map's open and close events once a workspace is open; it assumes
        /// CurMapControl is already non-null at this point.
        /// </summary>
        private void CurWorkspace_Opened(object sender, WorkspaceOpenedEventArgs e)
        {
            m_CurEditorBus.CurMapControl.Map.Opened += CurMap_Opened;
            m_CurEditorBus.CurMapControl.Map.Closed += CurMap_Closed;
        }

        /// <summary>
        /// 绘制图例的复选框和操作按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MapLegendTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Any exception, such as a Tag that is not a Layer or a null editor bus, is swallowed,
            // so that row simply stops drawing partway.
            try
            {
                // Only top-level nodes are painted; a child node gets nothing drawn by this
                // handler.
                if (e.Node.Parent==null)
                {
                    // The comparison is exact, so any state that is not precisely Selected takes
                    // this branch. That branch paints a white 64-pixel strip behind the four icons
                    // and a blue background behind the caption.
                    if (e.State!= TreeNodeStates.Selected)
                    {
                        Rectangle textBackRec = e.Bounds;
                        // The strip is 16 * 4 = 64 pixels wide, one 16-pixel slot each for the
                        // style icon and the selectable, snap and edit icons.
                        Rectangle rec = new Rectangle(textBackRec.Location, new Size(16 * 4, 16));
                        e.Graphics.FillRectangle(Brushes.White, rec);
                        // Shifts the caption background right by 64, so with Bounds.X = 40 the
                        // blue area starts at x = 104, where the caption is drawn.
                        textBackRec.Offset(16 * 4, 0);
                        Color background_color = Color.FromArgb(49, 106, 197);
                        Brush background_brush = new SolidBrush(background_color);
                        e.Graphics.FillRectangle(background_brush, textBackRec);
                        background_brush.Dispose();
                    }
                    else
                    {
                        // For the selected state the whole row plus the 64-pixel icon strip is
                        // painted white, and the caption is later drawn in black instead of white.
                        Rectangle rec = e.Bounds;
                        rec.Width += 16 * 4;
                        e.Graphics.FillRectangle(Brushes.White, rec);
                    }

                    Layer curLayer = (Layer)e.Node.Tag;

                    // Slot zero, at the row's left edge, holds the layer's style icon: a theme
                    // icon when the layer has a theme, otherwise one chosen by dataset type.
                    Rectangle slotRec = new Rectangle(e.Bounds.Location, new Size(16, 16));
                    if (curLayer.Theme == null)
                    {
                        DrawLayerStyle(curLayer, e.Graphics, slotRec);
                    }
                    else
                    {
                        DrawThemeStyle(curLayer, e.Graphics, slotRec);
                    }
                    // Only ever sets the checkbox to true; a hidden layer's box is unchecked by a
                    // mouse click or the visibility menu item, not by drawing.
                    if (curLayer.IsVisible)
                    {
                        e.Node.Checked = true;
                    }

                    //绘制图层可选择，可捕捉，可编辑状态
                    slotRec.Offset(16, 0);
                    if (curLayer.IsSelectable)
                    {
                        e.Graphics.DrawIcon(ResMapLegend.Select, slotRec);
                    }
                    else
                    {
                        e.Graphics.DrawIcon(ResMapLegend.UnSelect, slotRec);
                    }
                    slotRec.Offset(16, 0);
                    if (curLayer.IsSnapable)
                    {
                        e.Graphics.DrawIcon(ResMapLegend.Snap, slotRec);
                    }
                    else
                    {
                        e.Graphics.DrawIcon(ResMapLegend.UnSnap, slotRec);
                    }
                    slotRec.Offset(16, 0);
                    if (curLayer.IsEditable)
                    {
                        e.Graphics.DrawIcon(ResMapLegend.Edit, slotRec);
                    }
                    else
                    {
                        e.Graphics.DrawIcon(ResMapLegend.UnEdit, slotRec);
                    }

                    // The caption goes to +64, after the four icon slots.
                    slotRec.Offset(16, 0);
                    if (e.State!=TreeNodeStates.Selected)
                    {
                        e.Graphics.DrawString(e.Node.Text, this.Font, Brushes.White, slotRec.Location);
                    }
                    else
                    {
                        e.Graphics.DrawString(e.Node.Text, this.Font, Brushes.Black, slotRec.Location);
                    }
                    
                    // Compares by Name with null-propagation, so a switch from no editable layer
                    // to one counts as a change. On a change it notifies the bus and refreshes the
                    // cache, which means repainting is what propagates edit-layer changes made
                    // through the icons.
                    if (m_CurEditableLayer?.Name != m_CurEditorBus.CurMapControl.ActiveEditableLayer?.Name)
                    {
                        m_CurEditorBus.ActiveEditableLayerChange();
                        m_CurEditableLayer = m_CurEditorBus.CurMapControl.ActiveEditableLayer;
                    }                   

                }
               
            }
            catch (System.Exception ex)
            {
               
            }
        }

        //鼠标按下的事件处理
        private void MapLegendTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            // When the click lands below the last node, GetNodeAt returns null; the resulting
            // exception ends the handler through the empty catch, so nothing happens.
            try
            {
                TreeNode node = GetNodeAt(e.X, e.Y);
                if (node.Parent==null)
                {
                    if (e.Button == MouseButtons.Right)
                    {
                        // The hit area is the text bounds widened by 64, because drawing pushed
                        // the caption right by the four icon slots.
                        Rectangle rec = node.Bounds;
                        rec.Width += 16 * 4;
                        if (rec.Contains(e.X, e.Y))
                        {
                           // SelectedNode is set before showing the menu because RightMenu_Opened
                           // and every menu handler act on SelectedNode.
                           SelectedNode=node;
                           RightMenu.Show(this, new Point(e.X, e.Y));
                           this.Refresh();
                        }
                    }
                    else if (e.Button == MouseButtons.Left)
                    {
                        Layer curLayer = (Layer)node.Tag;
                        // Starts at slot zero and steps 16 pixels per flag. With Bounds.X = 40, a
                        // click at x = 60 hits slot one (56–71) and toggles selectability, and x =
                        // 80 hits slot two (72–87) and toggles snapping.
                        Rectangle slotRec = new Rectangle(node.Bounds.Location, new Size(16, 16));
                        slotRec.Offset(16, 0);
                        //可选择
                        if (slotRec.Contains(e.X, e.Y))
                        {
                            curLayer.IsSelectable = !(curLayer.IsSelectable);
                        }
                        slotRec.Offset(16, 0);
                        //可捕捉
                        if (slotRec.Contains(e.X, e.Y))
                        {
                            curLayer.IsSnapable = !(curLayer.IsSnapable);
                        }
                        slotRec.Offset(16, 0);
                        //可编辑
                        if (slotRec.Contains(e.X, e.Y))
                        {
                            curLayer.IsEditable = !(curLayer.IsEditable);
                        }
                        // Icon clicks also fall inside this widened row, so the same click that
                        // toggles a flag also selects the row, rebuilds the legend list and
                        // repaints the icons.
                        Rectangle rec = node.Bounds;
                        rec.Width += 16 * 4;
                        if (rec.Contains(e.X, e.Y))
                        {
                            SelectedNode = node;                            
                            //选中状态显示相应的层信息
                            DrawMapLegendListView(curLayer);
                            this.Refresh();
                        }
                    }   
                }
                
            }
            catch (System.Exception ex)
            {
                
            }
        }

        //图例树的复选框状态改变
        private void MapLegendTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Ignores checkbox changes made from code, such as DrawNode setting Checked or the
            // visibility menu item, so only a user's click writes visibility back to the layer.
            if (e.Action!=TreeViewAction.ByMouse)
            {
                return;
            }
            if (e.Node.Parent==null)
            {
                Layer curlayer = (Layer)(e.Node.Tag);
                // Copies the new checkbox state into the layer's visibility and refreshes the map
                // so the change shows at once.
                curlayer.IsVisible = e.Node.Checked;
                m_CurEditorBus.CurMapControl.Map.Refresh();
            }
        }

        //绘制Listview
        private void DrawMapLegendListView(Layer pLayer)
        {
            // Any failure, including an unset MapLegendListView or editor bus, is reported in an
            // error box rather than thrown.
            try
            {
                //Clear lv Item
                m_LegendListView.Items.Clear();
                // Disposes the previous image list before replacing it, since each call builds a
                // new one and would otherwise leave the old images allocated.
                if (m_LegendListView.LargeImageList != null) m_LegendListView.LargeImageList.Dispose();

                // Every swatch is 100×100, matching the width and height passed to the bitmap
                // helpers below.
                ImageList LegendImageList = new ImageList();
                LegendImageList.ImageSize = new Size(100, 100);
                m_LegendListView.LargeImageList = LegendImageList;
                m_LegendListView.CheckBoxes = true;

                // Key "Null" holds a placeholder image for layer kinds that get no drawn swatch;
                // items refer to images by these string keys.
                LegendImageList.Images.Add("Null", ResMapLegend.NoLegend);

                // Without a theme, a single item stands for the whole layer and its checkbox
                // mirrors the layer's visibility.
                if (pLayer.Theme == null)
                {
                    if (pLayer.AdditionalSetting.Type == LayerSettingType.Vector)
                    {
                        if (pLayer.Dataset.Type == DatasetType.Text)
                        {
                            m_LegendListView.Items.Add("文字图层", "Null").Checked = pLayer.IsVisible;
                        }
                        else if (pLayer.Dataset.Type == DatasetType.CAD)
                        {
                            m_LegendListView.Items.Add("CAD图层", "Null").Checked = pLayer.IsVisible;
                        }
                        else
                        {
                            // Only vector layers whose dataset is neither text nor CAD get a drawn
                            // swatch, built from the layer-wide style under the key "Default".
                            LayerSettingVector vectorSetting = pLayer.AdditionalSetting as LayerSettingVector;
                            Bitmap defaultImage = DrawGeoStyle(pLayer.Dataset.Type, this.m_CurEditorBus.CurWorkspace.Resources, vectorSetting.Style, 100, 100);
                            LegendImageList.Images.Add("Default", defaultImage);
                            m_LegendListView.Items.Add("默认符号", "Default").Checked = pLayer.IsVisible;
                        }
                    }
                    else if (pLayer.AdditionalSetting.Type == LayerSettingType.Grid)
                    {
                        m_LegendListView.Items.Add("栅格图层", "Null").Checked = pLayer.IsVisible;
                    }
                    else if (pLayer.AdditionalSetting.Type == LayerSettingType.Image)
                    {
                        m_LegendListView.Items.Add("影响图层", "Null").Checked = pLayer.IsVisible;
                    }
                }
                else
                {
                    // With a theme, range, unique and graph themes list one item per theme entry
                    // keyed by its index. Custom, dot-density, graduated-symbol and label themes
                    // get a single placeholder item, and any other type adds nothing.
                    switch (pLayer.Theme.Type)
                    {
                          //自定义专题图
                        case ThemeType.Custom:
                            m_LegendListView.Items.Add("自定义专题图", "Null").Checked = pLayer.IsVisible;
                            break;
                        //点密度专题图
                        case ThemeType.DotDensity:
                            m_LegendListView.Items.Add("点密度专题图", "Null").Checked = pLayer.IsVisible;
                            break;
                        //等级符号专题图
                        case ThemeType.GraduatedSymbol:
                            m_LegendListView.Items.Add("等级符号专题图", "Null").Checked = pLayer.IsVisible;
                            break;
                        //统计专题图
                        case ThemeType.Graph:
                            // Graph items have no per-item visibility here, so checkboxes are
                            // turned off for this list.
                            m_LegendListView.CheckBoxes = false;
                            ThemeGraph graph = (ThemeGraph)pLayer.Theme;
                            Bitmap graphItemImage = null;
                            for (int i = 0; i < graph.Count; i++)
                            {
                                ThemeGraphItem graphItem = graph[i];
                                graphItemImage = DrawGeoStyle(pLayer.Dataset.Type, this.m_CurEditorBus.CurWorkspace.Resources, graphItem.UniformStyle, 100, 100);
                                // The index string keys each image, so item i uses the swatch of
                                // entry i; with three entries the keys are "0", "1" and "2".
                                LegendImageList.Images.Add(i.ToString(), graphItemImage);
                                m_LegendListView.Items.Add(graphItem.Caption, i.ToString());
                            }
                            break;
                        //栅格分段专题图
                        case ThemeType.GridRange:
                            ThemeGridRange gridrange = (ThemeGridRange)pLayer.Theme;
                            for (int i = 0; i < gridrange.Count; i++)
                            {
                                ThemeGridRangeItem gridrangeItem = gridrange[i];
                                // Grid themes carry only a colour per entry, so the swatch is a
                                // flat colour block instead of a geometry style.
                                Bitmap itemImage = DrawColorStyle(gridrangeItem.Color, 100, 100);
                                LegendImageList.Images.Add(i.ToString(), itemImage);
                                // Each grid range item's checkbox mirrors that entry's own
                                // visibility rather than the layer's.
                                m_LegendListView.Items.Add(gridrangeItem.Caption, i.ToString()).Checked = gridrangeItem.IsVisible;
                            }
                            break;
                        //栅格单值专题图
                        case ThemeType.GridUnique:
                            ThemeGridUnique gridunique = (ThemeGridUnique)pLayer.Theme;
                            for (int i = 0; i < gridunique.Count; i++)
                            {
                                ThemeGridUniqueItem gridUniqueItem = gridunique[i];
                                Bitmap itemImage = DrawColorStyle(gridUniqueItem.Color, 100, 100);
                                LegendImageList.Images.Add(i.ToString(), itemImage);
                                m_LegendListView.Items.Add(gridUniqueItem.Caption, i.ToString()).Checked = gridUniqueItem.IsVisible;
                            }
                            break;
                        //标签专题图
                        case ThemeType.Label:
                            m_LegendListView.Items.Add("标签专题图", "Null").Checked = pLayer.IsVisible;
                            break;
                        //矢量分段专题图
                        case ThemeType.Range:
                            ThemeRange vectorRange = (ThemeRange)pLayer.Theme;
                            for (int i = 0; i < vectorRange.Count; i++)
                            {
                                ThemeRangeItem vectorItem = vectorRange[i];
                                // The swatch geometry follows the layer's dataset type, so a
                                // region dataset draws each range style as a framed square.
                                Bitmap itemImage = DrawGeoStyle(pLayer.Dataset.Type, this.m_CurEditorBus.CurWorkspace.Resources, vectorItem.Style,  100, 100);
                                LegendImageList.Images.Add(i.ToString(), itemImage);
                                m_LegendListView.Items.Add(vectorItem.Caption, i.ToString()).Checked = vectorItem.IsVisible;
                            }
                            break;
                        //矢量单值专题图
                        case ThemeType.Unique:
                            ThemeUnique vectorunique = (ThemeUnique)pLayer.Theme;                            
                            for (int i = 0; i < vectorunique.Count; i++)
                            {
                                ThemeUniqueItem vectorItem = vectorunique[i];
                                // Same as the range case, but for unique-value entries, each with
                                // its own style and visibility.
                                Bitmap itemImage = DrawGeoStyle(pLayer.Dataset.Type, this.m_CurEditorBus.CurWorkspace.Resources, vectorItem.Style,  100, 100);
                                LegendImageList.Images.Add(i.ToString(), itemImage);
                                m_LegendListView.Items.Add(vectorItem.Caption, i.ToString()).Checked = vectorItem.IsVisible;
                            }
                            break;
                        default:
                            break;

                    }//switch


                }

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        #region 属性

        /// <summary>
        /// Write-only. Each assignment stores the bus and subscribes to its workspace's open and
        /// close events, so it must be set before a workspace opens for the tree to fill. Assigning
        /// again adds a new pair of subscriptions, and earlier buses keep theirs.
        /// </summary>
        public IEditorBus CurEditorBus
        {
            set { 
                m_CurEditorBus=value;
                m_CurEditorBus.CurWorkspace.Opened += CurWorkspace_Opened;
                m_CurEditorBus.CurWorkspace.Closed += CurWorkspace_Closed;
            }
        }

        /// <summary>
        /// Rebuilds the nodes from the current map's layers without waiting for a map event,
        /// clearing first so nothing is duplicated. With no map control the tree is left empty, and
        /// errors are silently ignored.
        /// </summary>
        public void RefreshLegend()
        {
            try
            {
                this.Nodes.Clear();
                if (m_CurEditorBus.CurMapControl!=null)
                {
                    foreach (Layer layer in m_CurEditorBus.CurMapControl.Map.Layers)
                    {
                        TreeNode treenode=this.Nodes.Add(layer.Caption);
                        treenode.Tag = layer;
                    }
                    m_CurEditableLayer = m_CurEditorBus.CurMapControl.ActiveEditableLayer;
                }
            }
            catch (System.Exception ex)
            {
               
            }
        }

        /// <summary>
        /// Write-only link to the ListView that DrawMapLegendListView fills when a row is
        /// left-clicked.
        /// </summary>
        public ListView MapLegendListView
        {
            set { m_LegendListView = value; }
        }

        #endregion

        #region 自定义操作图例方法

        /// <summary>
        /// 绘制专题图图例
        /// </summary>
        /// <param name="pLayer"></param>
        /// <param name="Gs"></param>
        /// <param name="targetRec"></param>
        private void DrawThemeStyle(Layer pLayer,Graphics Gs,Rectangle targetRec)
        {
            // Draws one 16×16 icon for the layer's theme type into targetRec. Custom themes and
            // unlisted types leave the slot blank, and errors are swallowed.
            try
            {
                switch (pLayer.Theme.Type)
                {
                    case ThemeType.Custom:
                        break;
                    case ThemeType.DotDensity:
                        Gs.DrawImage(ResTheme.DotDensity, targetRec);
                        break;
                    case ThemeType.GraduatedSymbol:
                        Gs.DrawImage(ResTheme.GraduatedSymbol, targetRec);
                        break;
                    case ThemeType.Graph:
                        // Graph themes are further split by graph subtype, each with its own icon;
                        // a subtype not listed draws nothing.
                        SuperMap.Mapping.ThemeGraph GraphTheme = pLayer.Theme as SuperMap.Mapping.ThemeGraph;
                        if (GraphTheme.GraphType == SuperMap.Mapping.ThemeGraphType.Area)
                        {
                            Gs.DrawImage(ResTheme.Area, targetRec);
                        }
                        else if (GraphTheme.GraphType == SuperMap.Mapping.ThemeGraphType.Bar)
                        {
                            Gs.DrawImage(ResTheme.Bar, targetRec);
                        }
                        else if (GraphTheme.GraphType == SuperMap.Mapping.ThemeGraphType.Bar3D)
                        {
                            Gs.DrawImage(ResTheme.Bar3D, targetRec);
                        }
                        else if (GraphTheme.GraphType == SuperMap.Mapping.ThemeGraphType.Line)
                        {
                            Gs.DrawImage(ResTheme.Polyline, targetRec);
                        }
                        else if (GraphTheme.GraphType == SuperMap.Mapping.ThemeGraphType.Pie)
                        {
                            Gs.DrawImage(ResTheme.Pie, targetRec);
                        }
                        else if (GraphTheme.GraphType == SuperMap.Mapping.ThemeGraphType.Pie3D)
                        {
                            Gs.DrawImage(ResTheme.Pie3D, targetRec);
                        }
                        else if (GraphTheme.GraphType == SuperMap.Mapping.ThemeGraphType.Point)
                        {
                            Gs.DrawImage(ResTheme.Dot, targetRec);
                        }
                        else if (GraphTheme.GraphType == SuperMap.Mapping.ThemeGraphType.Ring)
                        {
                            Gs.DrawImage(ResTheme.Ring, targetRec);
                        }
                        else if (GraphTheme.GraphType == SuperMap.Mapping.ThemeGraphType.Rose)
                        {
                            Gs.DrawImage(ResTheme.Rose, targetRec);
                        }
                        else if (GraphTheme.GraphType == SuperMap.Mapping.ThemeGraphType.Rose3D)
                        {
                            Gs.DrawImage(ResTheme.Rose3D, targetRec);
                        }
                        else if (GraphTheme.GraphType == SuperMap.Mapping.ThemeGraphType.StackedBar)
                        {
                            Gs.DrawImage(ResTheme.StackedBar, targetRec);
                        }
                        else if (GraphTheme.GraphType == SuperMap.Mapping.ThemeGraphType.Step)
                        {
                            Gs.DrawImage(ResTheme.Step, targetRec);
                        }
                        break;
                    case ThemeType.GridRange:
                        Gs.DrawImage(ResTheme.RasterRanges, targetRec);
                        break;
                    case ThemeType.GridUnique:
                        Gs.DrawImage(ResTheme.RasterUnique, targetRec);
                        break;
                    case ThemeType.Label:
                        Gs.DrawImage(ResTheme.LabelUniform, targetRec);
                        break;
                    case ThemeType.Range:
                        Gs.DrawImage(ResTheme.VectorRanges, targetRec);
                        break;
                    case ThemeType.Unique:
                        Gs.DrawImage(ResTheme.VectorUnique, targetRec);
                        break;
                    default:
                        break;
                }
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// 绘制图层图例
        /// </summary>
        /// <param name="pLayer"></param>
        /// <param name="Gs"></param>
        /// <param name="targetRec"></param>
        private void DrawLayerStyle(Layer pLayer,Graphics Gs,Rectangle targetRec)
        {
            // Picks the style icon by dataset type. Point, line and region datasets use icon
            // resources drawn with DrawIcon; the others use images. Network, mosaic and image
            // datasets draw nothing.
            try
            {                
                switch (pLayer.Dataset.Type)
                {
                    case DatasetType.CAD:
                        Gs.DrawImage(ResMapLegend.CAD, targetRec);
                        break;
                    case DatasetType.Grid:
                        Gs.DrawImage(ResMapLegend.Grid, targetRec);
                        break;
                    case DatasetType.Point:
                        Gs.DrawIcon(ResMapLegend.Point, targetRec);
                        break;
                    case DatasetType.Line:
                        Gs.DrawIcon(ResMapLegend.Line, targetRec);
                        break;
                    case DatasetType.Region:
                        Gs.DrawIcon(ResMapLegend.Region, targetRec);
                        break;
                    case DatasetType.Text:
                        Gs.DrawImage(ResMapLegend.Text, targetRec);
                        break;
                    case DatasetType.Network:
                        break;
                    case DatasetType.Mosaic:
                        break;
                    case DatasetType.Image:
                        break;
                    default:
                        break;
                }
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Renders a style swatch on a new white bitmap of the given size, which the caller owns
        /// and must dispose. Drawing uses a frame two pixels smaller, so for 100×100 every
        /// coordinate below is computed from 98×98. The bitmap is returned even if drawing fails
        /// partway.
        /// </summary>
        public static Bitmap DrawGeoStyle(DatasetType pDatasetType, Resources pWorkspaceResources, GeoStyle pGeoStyle, double dWidth, double dHeight)
        {
            Bitmap pBitmap = new Bitmap(Convert.ToInt32(dWidth), Convert.ToInt32(dHeight));
            Graphics pGraphics = Graphics.FromImage(pBitmap);
            pGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            pGraphics.Clear(Color.White);
            dWidth = dWidth - 2;
            dHeight = dHeight - 2;
            try
            {
                Point2Ds point2Ds = new Point2Ds();
                Symbol symbol = null;
                switch (pDatasetType)
                {
                    case DatasetType.Point:
                        // Looks up the marker symbol by ID in the workspace resources; a missing
                        // symbol falls back to a plain dot.
                        symbol = pWorkspaceResources.MarkerLibrary.FindSymbol(pGeoStyle.MarkerSymbolID);
                        if (symbol != null)
                        {
                            // Places the symbol at the frame's centre, (49, 49) for a 100-pixel
                            // swatch.
                            GeoPoint pGeoPoint = new GeoPoint(new Point2D(dWidth / 2, dHeight / 2));
                            symbol.Draw(pGraphics, pGeoPoint);
                            System.Drawing.Imaging.ColorMap[] remapTable = new System.Drawing.Imaging.ColorMap[1];
                            remapTable[0] = new System.Drawing.Imaging.ColorMap();
                            remapTable[0].OldColor = Color.Black;
                            remapTable[0].NewColor = pGeoStyle.LineColor;

                            System.Drawing.Imaging.ImageAttributes imageAttributes = new System.Drawing.Imaging.ImageAttributes();
                            imageAttributes.SetRemapTable(remapTable);

                            // Redraws the bitmap onto itself through a remap table that turns pure
                            // black pixels into the style's line colour, over the 98×98 frame.
                            pGraphics.DrawImage(pBitmap, new Rectangle(0, 0, Convert.ToInt32(dWidth), Convert.ToInt32(dHeight)),
                                0, 0, Convert.ToInt32(dWidth), Convert.ToInt32(dHeight), GraphicsUnit.Pixel, imageAttributes);

                        }
                        else
                        {
                            // Fallback dot: a 10×10 ellipse in the line colour centred on the
                            // frame, at (44, 44) for a 100-pixel swatch.
                            Rectangle destRect = new Rectangle(Convert.ToInt32(dWidth / 2 - 5), Convert.ToInt32(dHeight / 2 - 5), 10, 10);
                            using (SolidBrush pointBrush = new SolidBrush(pGeoStyle.LineColor)) pGraphics.FillEllipse(pointBrush, destRect);
                        }
                        break;

                    case DatasetType.Line:
                        point2Ds.Clear();
                        // A horizontal line across the full frame width at half height, from (0,
                        // 49) to (98, 49) for a 100-pixel swatch.
                        point2Ds.Add(new Point2D(0, dHeight / 2));
                        point2Ds.Add(new Point2D(dWidth, dHeight / 2));
                        DrawLineStyle(pGraphics, point2Ds, pWorkspaceResources, pGeoStyle);
                        break;
                    case DatasetType.Region:
                        // Needs more than 10 pixels after the 2-pixel reduction, so requested
                        // sizes of 12 or less yield a blank white bitmap.
                        if (dWidth > 10 && dHeight > 10)
                        {
                            point2Ds.Clear();
                            // Closed square inset 10 pixels from the frame. The first point is
                            // repeated at the end so the outline closes; for a 100-pixel swatch
                            // its corners are 10 and 88.
                            point2Ds.Add(new Point2D(10, 10));
                            point2Ds.Add(new Point2D(10, dHeight - 10));
                            point2Ds.Add(new Point2D(dWidth - 10, dHeight - 10));
                            point2Ds.Add(new Point2D(dWidth - 10, 10));
                            point2Ds.Add(new Point2D(10, 10));
                            symbol = pWorkspaceResources.FillLibrary.FindSymbol(pGeoStyle.FillSymbolID);
                            if (symbol != null)
                            {
                                symbol.Draw(pGraphics, point2Ds, pGeoStyle);
                            }
                            else
                            {
                                System.Drawing.Brush polygonBrush = null;
                                // Fallback fill rectangle at (10, 10) with width and height 98 −
                                // 20 = 78, matching the outline square.
                                Rectangle rect = new Rectangle(new Point(10, 10), new Size(Convert.ToInt32(dWidth) - 20, Convert.ToInt32(dHeight) - 20));
                                // When the back colour is not opaque, hatch and gradient
                                // backgrounds use transparency so the white bitmap shows through.
                                Color fillBackColor = pGeoStyle.FillBackOpaque ? pGeoStyle.FillBackColor : Color.Transparent;
                                // Only linear gradients are painted; radial, conical and square
                                // modes leave the interior unfilled and just get the outline.
                                if (pGeoStyle.FillGradientMode != FillGradientMode.None)////对颜色的渐变方式进行设置
                                {
                                    if (pGeoStyle.FillGradientMode == FillGradientMode.Linear)
                                    {
                                        polygonBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, pGeoStyle.FillForeColor, fillBackColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                                        pGraphics.FillRectangle(polygonBrush, rect);
                                    }
                                    else if (pGeoStyle.FillGradientMode == FillGradientMode.Radial)
                                    {
                                    }
                                    else if (pGeoStyle.FillGradientMode == FillGradientMode.Conical)
                                    {
                                    }
                                    else if (pGeoStyle.FillGradientMode == FillGradientMode.Square)
                                    {
                                    }
                                }
                                else////填充样式设置,当不需要渐变时直接进行填充
                                {
                                    // Without a gradient, the fill symbol ID selects the brush: 0
                                    // fills with the fore colour, 1 fills with white, and 2 to 6
                                    // use hatch patterns. Any other ID leaves the square unfilled.
                                    switch (pGeoStyle.FillSymbolID)
                                    {
                                        case 0:
                                            polygonBrush = new SolidBrush(pGeoStyle.FillForeColor);
                                            pGraphics.FillRectangle(polygonBrush, rect);
                                            break;
                                        case 1:
                                            polygonBrush = new SolidBrush(Color.White);
                                            pGraphics.FillRectangle(polygonBrush, rect);
                                            break;
                                        case 2:
                                            polygonBrush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal, pGeoStyle.FillForeColor, fillBackColor);
                                            pGraphics.FillRectangle(polygonBrush, rect);
                                            break;
                                        case 3:
                                            polygonBrush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Cross, pGeoStyle.FillForeColor, fillBackColor);
                                            pGraphics.FillRectangle(polygonBrush, rect);
                                            break;
                                        case 4:
                                            polygonBrush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.OutlinedDiamond, pGeoStyle.FillForeColor, fillBackColor);
                                            pGraphics.FillRectangle(polygonBrush, rect);
                                            break;
                                        case 5:
                                            polygonBrush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Horizontal, pGeoStyle.FillForeColor, fillBackColor);
                                            pGraphics.FillRectangle(polygonBrush, rect);
                                            break;
                                        case 6:
                                            polygonBrush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal, pGeoStyle.FillForeColor, fillBackColor);
                                            pGraphics.FillRectangle(polygonBrush, rect);
                                            break;
                                    }
                                }
                                // The brush is created only in some branches, so it is disposed
                                // only when one was made.
                                if (polygonBrush != null) polygonBrush.Dispose();

                            }

                            // The outline is drawn after the fill so it stays on top, using the
                            // same closed square.
                            DrawLineStyle(pGraphics, point2Ds, pWorkspaceResources, pGeoStyle);
                        }
                        break;
                }

                return pBitmap;
            }
            catch (System.Exception ex)
            {
                return pBitmap;
            }
            finally
            {
                // The Graphics is always released, on success and on error alike, while the bitmap
                // itself goes back to the caller.
                pGraphics.Dispose();
            }
        }

        /// <summary>
        /// Builds a flat colour swatch on a new white bitmap that the caller owns. For 100×100 the
        /// frame is reduced to 98, and a 78×78 block at (10, 10) is filled; sizes of 12 or less
        /// stay white.
        /// </summary>
        public static Bitmap DrawColorStyle(Color pColor, double dWidth, double dHeight)
        {
            Bitmap pBitmap = new Bitmap(Convert.ToInt32(dWidth), Convert.ToInt32(dHeight));
            Graphics pGraphics = Graphics.FromImage(pBitmap);
            pGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            pGraphics.Clear(Color.White);
            dWidth = dWidth - 2;
            dHeight = dHeight - 2;
            try
            {
                if (dWidth > 10 && dHeight > 10)
                {
                    Rectangle rect = new Rectangle(new Point(10, 10), new Size(Convert.ToInt32(dWidth) - 20, Convert.ToInt32(dHeight) - 20));
                    Brush myBrush = new System.Drawing.SolidBrush(pColor);
                    pGraphics.FillRectangle(myBrush, rect);
                    myBrush.Dispose();
                }

                return pBitmap;
            }
            catch (System.Exception ex)
            {
                return pBitmap;
            }
            finally
            {
                pGraphics.Dispose();
            }
        }

        /// <summary>
        /// Draws a polyline with the workspace line symbol for the style's line symbol ID. If no
        /// symbol is found, it falls back to a GDI+ pen in the line colour and width. Errors are
        /// swallowed, so a failed outline just leaves the swatch without it.
        /// </summary>
        private static void DrawLineStyle(Graphics g, Point2Ds p2Ds, Resources pWorkspaceResources, GeoStyle pGeoStyle)
        {
            try
            {
                Symbol symbol = pWorkspaceResources.LineLibrary.FindSymbol(pGeoStyle.LineSymbolID);
                if (symbol != null)
                {
                    symbol.Draw(g, p2Ds, pGeoStyle);
                }
                else
                {
                    // Converts the SuperMap points to single-precision GDI+ points one by one,
                    // keeping their order so the polyline follows the same path.
                    System.Drawing.PointF[] points = new System.Drawing.PointF[p2Ds.Count];
                    for (int i = 0; i < p2Ds.Count; i++)
                    {
                        points[i].X = Convert.ToSingle(p2Ds[i].X);
                        points[i].Y = Convert.ToSingle(p2Ds[i].Y);
                    }
                    Pen pen = new Pen(pGeoStyle.LineColor, Convert.ToSingle(pGeoStyle.LineWidth));
                    // Fallback pens: ID 0 draws solid lines, and 1 to 4 draw dash, dot, dash-dot
                    // and dash-dot-dot lines. ID 5 and any other value draw nothing.
                    switch (pGeoStyle.LineSymbolID)
                    {
                        case 0:
                            g.DrawLines(pen, points);
                            break;
                        case 1:
                            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                            g.DrawLines(pen, points);
                            break;
                        case 2:
                            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                            g.DrawLines(pen, points);
                            break;
                        case 3:
                            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
                            g.DrawLines(pen, points);
                            break;
                        case 4:
                            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                            g.DrawLines(pen, points);
                            break;
                        case 5:
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
            }
        }
        #endregion

    }
}
