/*
 * Builds the map view toolbar: drop-down tools for selection, panning and free zoom, zoom in and
 * out buttons, full extent, previous view, next view, refresh, and three measuring tools. Each
 * item is built from an EditorTool, EditorCommand or measuring object, which is stored in the
 * item's Tag, and clicking a tool item makes that object the bus's current tool. Assigning
 * CurEditorBus hooks workspace open and close, which enable or disable the items and attach or
 * detach Map_Drawn. Map_Drawn records each new view extent in a history of at most 100 entries,
 * and the previous and next view buttons move through it, using m_viewState so their own redraws
 * are not recorded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SuperMap.UI;
using SuperMap.Data;
using System.Drawing;
using System.Diagnostics;

namespace MapEditFrame
{
    #region 视图工具栏

    /// <summary>
    /// 视图工具栏
    /// </summary>
    public class EditorViewToolBar : ToolStrip
    {
        #region 设计器生成代码

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion


        #region 数据成员

        /// <summary>
        /// 容器对象 
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        //自定义工具栏：视图基本工具.


        #endregion

        #endregion


        #region 数据成员

        /* 对象成员 */
        private IEditorBus m_CurEditorBus = null;//当前编辑总线

        /* 选择多按钮/菜单 */
        private ToolStripDropDownButton m_tspddbSelect = null;
        /// <summary>
        /// These menu items carry the actual selection tools; the drop-down button above them has
        /// no Tag and no click handler.
        /// </summary>
        private ToolStripMenuItem m_tspMnuSelect = null;
        private ToolStripMenuItem m_tspMnuSelectLine = null;
        private ToolStripMenuItem m_tspMnuSelectRectangle = null;
        private ToolStripMenuItem m_tspMnuSelectCircle = null;
        private ToolStripMenuItem m_tspMnuSelectPolygon = null;

        /* 漫游按钮/菜单 */
        private ToolStripDropDownButton m_tspddbPan = null;
        private ToolStripMenuItem m_tspMnuPan = null;
        private ToolStripMenuItem m_tspMnuPanSyn = null;

        /* 缩放按钮 */
        private ToolStripButton m_tspbtnZoomIn = null;
        private ToolStripButton m_tspbtnZoomOut = null;

        /* 自由缩放按钮/菜单 */
        private ToolStripDropDownButton m_tspddbZoomFree = null;
        private ToolStripMenuItem m_tspMnuZoomFree = null;
        private ToolStripMenuItem m_tspMnuZoomFreeSyn = null;

        /* 视图控制按钮 */
        private ToolStripButton m_tsbEntire = null;
        private ToolStripButton m_tsbLastView = null;
        private ToolStripButton m_tsbNextView = null;
        private ToolStripButton m_tsbRefresh = null;

        /* 量算按钮 */
        private ToolStripButton m_tsbMeasureDistance = null;
        private ToolStripButton m_tsbMeasureArea = null;
        private ToolStripButton m_tsbMeasureAngle = null;

        /* 变量 */
        List<Rectangle2D> m_extents = new List<Rectangle2D>();
        /// <summary>
        /// Once the history is this long, each new extent pushes out the oldest one.
        /// </summary>
        private int m_extentRecordsMax = 100;  //视图前后翻记录最大数
        /// <summary>
        /// Position of the displayed extent in m_extents. The previous and next handlers move it by
        /// one, and recording a new extent sets it to the last entry.
        /// </summary>
        private int m_extentNowIndex = 0;  //当前视图
        /// <summary>
        /// The buttons set this to "last" or "next" before they move the view; Map_Drawn reads it
        /// and resets it to null. Both the empty starting value and null mean the redraw was not a
        /// navigation step.
        /// </summary>
        private string m_viewState = string.Empty;  //视图状态（上一/下视图、视图/加载数据）
        /// <summary>
        /// Bounds seen at the last redraw; a redraw with bounds equal to these is ignored, so a
        /// plain refresh adds no duplicate entry.
        /// </summary>
        private Rectangle2D m_PreRectangle;  //上次视图范围

        #endregion


        #region 构造函数

        //构造函数
        public EditorViewToolBar()
        {
            // Creates components before any item is built.
            InitializeComponent();

            // In design mode no items are built, so the item fields stay null.
            if( System.ComponentModel.LicenseManager.UsageMode != System.ComponentModel.LicenseUsageMode.Designtime )
                InitialControls();
        }

        //初始化 
        public EditorViewToolBar( System.ComponentModel.IContainer container )
        {
            ///
            /// 必须支持 Windows.Forms 类撰写器的非托管元素
            ///
            container.Add( this );
            InitializeComponent();

            if( System.ComponentModel.LicenseManager.UsageMode != System.ComponentModel.LicenseUsageMode.Designtime )
                InitialControls();
        }
        #endregion


        #region 自定义方法

        //初始化用户界面控件 
        private void InitialControls()
        {
            // All items are added in one AddRange at the end, so if any step throws, the toolbar
            // is left empty and only the message is traced.
            try
            {
                /* 生成"选择"工具(下拉菜单) */
                EditorTool tlSelect = new EditorTool( "MapSelect", "选择", "提供多种方式选择地图上的对象。", ResViewTools.Select, Color.Transparent, SuperMap.UI.Action.Select );
                // The drop-down's own tool only supplies its icon, name and tip;
                // CreateDropDownButton neither binds it nor attaches a handler.
                m_tspddbSelect = CreateDropDownButton( tlSelect );
                // A separate tool object from the drop-down's one, so that BindMenu on each tool
                // points to its own item.
                EditorTool tlTSpMnuSelect = new EditorTool( "MapSelect", "选择", "在对象上点击，选择对象。", ResViewTools.Select, Color.Transparent, SuperMap.UI.Action.Select );
                m_tspMnuSelect = CreateToolStripMenuItem( tlTSpMnuSelect );
                EditorTool tlSelLine = new EditorTool( "MapSelectLine", "画线选择", "画线选择对象。凡是与所画的线\r相交的对象都会被选中。", ResViewTools.SelectLine, Color.Transparent, SuperMap.UI.Action.SelectLine );
                m_tspMnuSelectLine = CreateToolStripMenuItem( tlSelLine );
                EditorTool tlSelRectangle = new EditorTool( "MapSelectRectangle", "矩形选择", "画矩形框选择对象", ResViewTools.SelectRectangle, Color.Transparent, SuperMap.UI.Action.SelectRectangle );
                m_tspMnuSelectRectangle = CreateToolStripMenuItem( tlSelRectangle );
                EditorTool tlSelCircle = new EditorTool( "MapSelectCircle", "圆形选择", "画圆选择对象。", ResViewTools.SelectCircle, Color.Transparent, SuperMap.UI.Action.SelectCircle );
                m_tspMnuSelectCircle = CreateToolStripMenuItem( tlSelCircle );
                EditorTool tlSelPolygon = new EditorTool( "MapSelectRegion", "多边形选择", "画多边形选择对象。", ResViewTools.SelectPolygon, Color.Transparent, SuperMap.UI.Action.SelectRegion );
                m_tspMnuSelectPolygon = CreateToolStripMenuItem( tlSelPolygon );

                // The menu order here is the order shown in the drop-down.
                this.m_tspddbSelect.DropDownItems.AddRange( new ToolStripItem[] { m_tspMnuSelect, 
                    m_tspMnuSelectLine, m_tspMnuSelectRectangle, m_tspMnuSelectCircle, m_tspMnuSelectPolygon } );


                /* 生成"漫游"工具(下拉菜单) */
                EditorTool tlPan = new EditorTool( "MapPan", "漫游", "在地图中漫游或者实时漫游。", ResViewTools.Pan, Color.Transparent, SuperMap.UI.Action.Pan );
                m_tspddbPan = CreateDropDownButton( tlPan );
                EditorTool tlTSpMnuPan = new EditorTool( "MapPan", "漫游", "通过点击鼠标左键不放来漫游地图。", ResViewTools.Pan, Color.Transparent, SuperMap.UI.Action.Pan );
                m_tspMnuPan = CreateToolStripMenuItem( tlTSpMnuPan );
                // Real-time panning uses the Pan2 action instead of Pan.
                EditorTool tlPanSyn = new EditorTool( "MapPanSyn", "实时漫游", "在漫游的过程中地图即时刷新。", ResViewTools.PanSyn, Color.Transparent, SuperMap.UI.Action.Pan2 );
                m_tspMnuPanSyn = CreateToolStripMenuItem( tlPanSyn );

                this.m_tspddbPan.DropDownItems.AddRange( new ToolStripItem[] { m_tspMnuPan, m_tspMnuPanSyn } );


                /* 生成缩放工具(按钮) */
                EditorTool tlZoomIn = new EditorTool( "MapZoomIn", "放大地图", "在地图中点击鼠标左键或者拉框放大地图。", ResViewTools.Zoomin, Color.Transparent, SuperMap.UI.Action.ZoomIn );
                // A tool button is created disabled, and ToolClickHandler is attached because
                // EditorTool derives from EditorToolBase.
                m_tspbtnZoomIn = CreateToolStripButton( tlZoomIn );
                EditorTool tlZoomOut = new EditorTool( "MapZoomOut", "缩小地图", "在地图中点击鼠标左键或者拉框缩小地图。", ResViewTools.Zoomout, Color.Transparent, SuperMap.UI.Action.ZoomOut );
                m_tspbtnZoomOut = CreateToolStripButton( tlZoomOut );


                /* 生成"自由缩放"工具(下拉菜单) */
                EditorTool tlZoomFree = new EditorTool( "MapZoomFree", "自由缩放", "对地图实现自由缩放或者实时缩放。", ResViewTools.ZoomFree, Color.Transparent, SuperMap.UI.Action.ZoomFree );
                m_tspddbZoomFree = CreateDropDownButton( tlZoomFree );
                EditorTool tlTSMIZoomFree = new EditorTool( "MapZoomFree", "自由缩放", "按住鼠标左键上下拖动地图\r实现地图自由缩放,速度较快。", ResViewTools.ZoomFree, Color.Transparent, SuperMap.UI.Action.ZoomFree );
                m_tspMnuZoomFree = CreateToolStripMenuItem( tlTSMIZoomFree );
                EditorTool tlTSMIZoomFreeSyn = new EditorTool( "MapZoomFree2", "实时缩放", "按住鼠标左键上下拖动地图\r实现地图自由缩放,速度较慢。", ResViewTools.ZoomFreeSyn, Color.Transparent, SuperMap.UI.Action.ZoomFree2 );
                m_tspMnuZoomFreeSyn = CreateToolStripMenuItem( tlTSMIZoomFreeSyn );

                this.m_tspddbZoomFree.DropDownItems.AddRange( new ToolStripItem[] { m_tspMnuZoomFree, m_tspMnuZoomFreeSyn } );


                /* 生成视图控制工具*/
                EditorCommand tlEntire = new EditorCommand( "MapViewEntire", "全幅显示", "查看整个范围内的地图内容。", ResViewTools.Entire, Color.Transparent );
                m_tsbEntire = CreateToolStripButton( tlEntire );
                // View commands get explicit Click handlers here; CreateToolStripButton also
                // attaches ToolClickHandler only if EditorCommand turns out to be an
                // EditorToolBase.
                m_tsbEntire.Click += new EventHandler( m_tsbEntire_Click );

                EditorCommand tlLastView = new EditorCommand( "MapViewLast", "上一视图", "返回查看上一个地图视图范围。", ResViewTools.PreView, Color.Transparent );
                m_tsbLastView = CreateToolStripButton( tlLastView );
                m_tsbLastView.Click += new EventHandler( m_tsbLastView_Click );

                EditorCommand tlNextView = new EditorCommand( "MapViewNext", "下一视图", "返回查看下一个地图视图范围。", ResViewTools.NextView, Color.Transparent );
                m_tsbNextView = CreateToolStripButton( tlNextView );
                m_tsbNextView.Click += new EventHandler( m_tsbNextView_Click );

                EditorCommand tlRefresh = new EditorCommand( "MapViewRefresh", "刷新", "刷新地图。", ResViewTools.Refresh, Color.Transparent );
                m_tsbRefresh = CreateToolStripButton( tlRefresh );
                m_tsbRefresh.Click += new EventHandler( m_tsbRefresh_Click );


                /* 生成量算工具*/
                MapMeasureDistance tlMeasureDistance = new MapMeasureDistance();
                // The measuring tools are built without arguments, so the button takes its name,
                // icon and tip from the tool's own properties.
                m_tsbMeasureDistance = CreateToolStripButton( tlMeasureDistance );

                MapMeasureArea tlMeasureArea = new MapMeasureArea();
                m_tsbMeasureArea = CreateToolStripButton( tlMeasureArea );

                MapMeasureAngle tlMeasureAngle = new MapMeasureAngle();
                m_tsbMeasureAngle = CreateToolStripButton( tlMeasureAngle );


                //自定义工具条
                this.Items.AddRange( new ToolStripItem[] { m_tspddbSelect, m_tspddbPan, m_tspbtnZoomIn, m_tspbtnZoomOut, m_tspddbZoomFree, 
                    m_tsbEntire, m_tsbLastView,  m_tsbNextView, m_tsbRefresh, new ToolStripSeparator(), m_tsbMeasureDistance, m_tsbMeasureArea, m_tsbMeasureAngle } );

            }
            catch( Exception ex )
            {
                // Only the message is traced, and the exception does not reach the caller.
                Trace.WriteLine( ex.Message );
            }
        }

        //创建控件
        //生成下拉菜单 
        private ToolStripDropDownButton CreateDropDownButton( IEditorCommand pEditorCmd )
        {
            // Created outside the try, so the catch block can still return the same button.
            ToolStripDropDownButton tspDropdownBtn = new ToolStripDropDownButton();
            try
            {
                // The English name builds a distinct item name, for example "tspDDBMapPan".
                tspDropdownBtn.Name = "tspDDB" + pEditorCmd.EnName;
                tspDropdownBtn.Text = pEditorCmd.ChsName;
                tspDropdownBtn.Image = pEditorCmd.Image;
                tspDropdownBtn.ToolTipText = pEditorCmd.Tip;
                tspDropdownBtn.ImageTransparentColor = pEditorCmd.TransparentColor;
                tspDropdownBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
                // Disabled until a workspace opens; CurWorkspace_Opened enables it.
                tspDropdownBtn.Enabled = false;

                return tspDropdownBtn;
            }
            catch( Exception ex )
            {
                Trace.WriteLine( ex.Message );
                return tspDropdownBtn;
            }
        }

        //生成新的MenuItem 
        private ToolStripMenuItem CreateToolStripMenuItem( IEditorCommand pEditorCmd )
        {
            try
            {
                // The menu text comes from the command's Chinese name.
                ToolStripMenuItem tsmiByCommand = new ToolStripMenuItem( pEditorCmd.ChsName );
                tsmiByCommand.Name = "tspMnu" + pEditorCmd.EnName;
                tsmiByCommand.Image = pEditorCmd.Image;
                tsmiByCommand.ToolTipText = pEditorCmd.Tip;
                tsmiByCommand.ImageTransparentColor = pEditorCmd.TransparentColor;
                tsmiByCommand.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

                //设置所绑定的菜单和按钮控件
                pEditorCmd.BindMenu = tsmiByCommand;

                //设置处理函数
                tsmiByCommand.Tag = pEditorCmd;
                // Only EditorToolBase commands get ToolClickHandler; any other command needs a
                // handler attached by the caller.
                if( pEditorCmd is EditorToolBase )
                    tsmiByCommand.Click += new EventHandler( ToolClickHandler );

                return tsmiByCommand;
            }
            catch
            {
                // The fallback item has no Tag and no handler, so clicking it does nothing.
                return new ToolStripMenuItem( "Error" );
            }
        }

        //生成新的ToolStripButton 
        private ToolStripButton CreateToolStripButton( IEditorCommand pEditorCmd )
        {
            try
            {
                ToolStripButton tsbByCommand = new ToolStripButton( pEditorCmd.ChsName );
                tsbByCommand.Name = "tspMnu" + pEditorCmd.EnName;
                tsbByCommand.Image = pEditorCmd.Image;
                tsbByCommand.ToolTipText = pEditorCmd.Tip;
                tsbByCommand.ImageTransparentColor = pEditorCmd.TransparentColor;
                tsbByCommand.DisplayStyle = ToolStripItemDisplayStyle.Image;
                // Disabled until a workspace opens; CurWorkspace_Opened enables it.
                tsbByCommand.Enabled = false;

                //设置所绑定的菜单和按钮控件
                pEditorCmd.BindButton = tsbByCommand;

                //设置处理函数
                tsbByCommand.Tag = pEditorCmd;
                // Only EditorToolBase commands get ToolClickHandler; view commands rely on the
                // handlers attached in InitialControls.
                if( pEditorCmd is EditorToolBase )
                    tsbByCommand.Click += new EventHandler( ToolClickHandler );

                return tsbByCommand;
            }
            catch
            {
                return new ToolStripButton( "Error" );
            }
        }


        #endregion


        #region 事件函数

        //事件响应
        //刷新
        private void m_tsbRefresh_Click( object sender, EventArgs e )
        {
            // Without a map control there is nothing to refresh.
            if( m_CurEditorBus.CurMapControl != null )
                m_CurEditorBus.CurMapControl.Map.Refresh();
        }

        //下一视图
        private void m_tsbNextView_Click( object sender, EventArgs e )
        {
            try
            {
                // The state is set before the view moves, so the redraw that Refresh causes is not
                // recorded as a new extent.
                m_viewState = "next";
                // After a step forward there is always an earlier view to return to.
                m_tsbLastView.Enabled = true;
                // With 4 entries: at index 3 the handler returns at once; at index 2 it moves to 3
                // and disables Next; at 0 or 1 it moves forward one step.
                if( m_extentNowIndex == m_extents.Count - 1 )
                {
                    m_viewState = null;
                    return;
                }
                else if( m_extentNowIndex == m_extents.Count - 2 )
                {
                    m_extentNowIndex = m_extentNowIndex + 1;
                    // The stored extent becomes the view bounds, and Refresh redraws the map with
                    // it.
                    m_CurEditorBus.CurMapControl.Map.ViewBounds = m_extents[m_extentNowIndex];
                    m_CurEditorBus.CurMapControl.Map.Refresh();
                    m_tsbNextView.Enabled = false;
                }
                else
                {
                    m_extentNowIndex = m_extentNowIndex + 1;
                    m_CurEditorBus.CurMapControl.Map.ViewBounds = m_extents[m_extentNowIndex];
                    m_CurEditorBus.CurMapControl.Map.Refresh();
                }
            }
            catch
            {
            }
        }

        //上一视图
        private void m_tsbLastView_Click( object sender, EventArgs e )
        {
            try
            {
                // The state is set before the view moves, so the redraw is not recorded in the
                // history.
                m_viewState = "last";
                // After a step back there is always a later view to go forward to.
                m_tsbNextView.Enabled = true;
                // At index 0 the handler returns; at index 1 it moves to 0 and disables Last;
                // higher indexes move back one step.
                if( m_extentNowIndex == 0 )
                {
                    m_viewState = null;
                    return;
                }
                else if( m_extentNowIndex == 1 )
                {
                    m_extentNowIndex = m_extentNowIndex - 1;
                    m_CurEditorBus.CurMapControl.Map.ViewBounds = m_extents[m_extentNowIndex];
                    m_CurEditorBus.CurMapControl.Map.Refresh();
                    m_tsbLastView.Enabled = false;
                }
                else
                {
                    m_extentNowIndex = m_extentNowIndex - 1;
                    m_CurEditorBus.CurMapControl.Map.ViewBounds = m_extents[m_extentNowIndex];
                    m_CurEditorBus.CurMapControl.Map.Refresh();
                }
            }
            catch
            {
            }
        }

        //全幅显示
        private void m_tsbEntire_Click( object sender, EventArgs e )
        {
            // ViewEntire sets the view to the whole map, and the resulting redraw is recorded like
            // any other new extent.
            if( this.m_CurEditorBus.CurMapControl != null )
                m_CurEditorBus.CurMapControl.Map.ViewEntire();
        }

        //工具栏Click事件函数 
        private void ToolClickHandler( object sender, EventArgs e )
        {
            try
            {
                // The map control is put into Track mode before the clicked tool becomes the bus's
                // current tool.
                m_CurEditorBus.CurMapControl.TrackMode = TrackMode.Track;
                ToolStripItem tsb = sender as ToolStripItem;

                // The Tag was set when the item was created; the as-cast gives null for a command
                // that is not an EditorToolBase.
                EditorToolBase tool = tsb.Tag as EditorToolBase;
                m_CurEditorBus.CurEditorTool = tool;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        //视图状态改变事件
        private void Map_Drawn( object sender, MapDrawnEventArgs e )
        {
            try
            {
                // Returning here also skips the reset of m_viewState at the end.
                if( m_PreRectangle == m_CurEditorBus.CurMapControl.Map.ViewBounds )
                    return;

                //视图切换只有两种情况，上一视图和下一视图
                if( m_viewState != "last" && m_viewState != "next" )
                {
                    //退回之后的新视图取代其后的各视图
                    if( m_extentNowIndex < m_extents.Count - 1 )
                    {
                        // Returning to a view and then changing it drops the later entries: with 5
                        // entries at index 2, RemoveRange(3, 2) leaves 3 entries before the new
                        // one is added.
                        m_extents.RemoveRange( m_extentNowIndex + 1, m_extents.Count - m_extentNowIndex - 1 );
                        m_tsbNextView.Enabled = false;
                    }
                    // Below the cap the new extent is appended and becomes the current one.
                    if( m_extents.Count < m_extentRecordsMax )
                    {
                        m_extents.Add( m_CurEditorBus.CurMapControl.Map.ViewBounds );
                        m_PreRectangle = m_CurEditorBus.CurMapControl.Map.ViewBounds;
                        m_extentNowIndex = m_extents.Count - 1;
                        // Once a second entry exists, there is an earlier view to return to.
                        if( m_extentNowIndex == 1 && m_tsbLastView.Enabled != true )
                            m_tsbLastView.Enabled = true;
                    }
                    else
                    {
                        // At the cap the new extent is appended and the oldest removed, so the
                        // count stays at 100 and the index becomes 99.
                        m_extents.Add( m_CurEditorBus.CurMapControl.Map.ViewBounds );
                        m_PreRectangle = m_CurEditorBus.CurMapControl.Map.ViewBounds;
                        m_extents.RemoveAt( 0 );
                        m_extentNowIndex = m_extents.Count - 1;
                        if( m_extentNowIndex == m_extents.Count - 2 && m_tsbNextView.Enabled != true )
                            m_tsbNextView.Enabled = true;
                    }
                }
                // Also runs after a previous or next step, so the next redraw is compared with the
                // view that is now shown.
                m_PreRectangle = m_CurEditorBus.CurMapControl.Map.ViewBounds;
                m_viewState = null;
            }
            catch
            {
            }
        }

        //工作空间关闭事事件响应
        private void CurWorkspace_Closed( object sender, WorkspaceClosedEventArgs args )
        {
            try
            {
                //清空视图索引
                m_extentNowIndex = 0;
                // The history is emptied, so the next workspace starts its history afresh with its
                // first redraw.
                m_extents.Clear();

                //设置界面控件状态
                this.m_tspddbSelect.Enabled = false;
                // Every item is disabled, including Last and Next, until a workspace opens again.
                this.m_tspddbPan.Enabled = false;
                this.m_tspbtnZoomIn.Enabled = false;
                this.m_tspbtnZoomOut.Enabled = false;
                this.m_tspddbZoomFree.Enabled = false;
                this.m_tsbEntire.Enabled = false;
                this.m_tsbNextView.Enabled = false;
                this.m_tsbLastView.Enabled = false;
                this.m_tsbRefresh.Enabled = false;
                this.m_tsbMeasureDistance.Enabled = false;
                this.m_tsbMeasureArea.Enabled = false;
                this.m_tsbMeasureAngle.Enabled = false;

                //注销事件
                if( m_CurEditorBus.CurMapControl != null )
                    this.m_CurEditorBus.CurMapControl.Map.Drawn -= new MapDrawnEventHandler( Map_Drawn );
            }
            catch
            {
            }
        }

        //工作空间打开事事件响应
        private void CurWorkspace_Opened( object sender, WorkspaceOpenedEventArgs e )
        {
            try
            {
                // Last and Next are not enabled here; Map_Drawn and the navigation handlers enable
                // them as the history grows.
                this.m_tspddbSelect.Enabled = true;
                this.m_tspddbPan.Enabled = true;
                this.m_tspbtnZoomIn.Enabled = true;
                this.m_tspbtnZoomOut.Enabled = true;
                this.m_tspddbZoomFree.Enabled = true;
                this.m_tsbEntire.Enabled = true;
                this.m_tsbRefresh.Enabled = true;
                this.m_tsbMeasureDistance.Enabled = true;
                this.m_tsbMeasureArea.Enabled = true;
                this.m_tsbMeasureAngle.Enabled = true;

                // Attached on every open and removed on close, so each pair stays balanced.
                this.m_CurEditorBus.CurMapControl.Map.Drawn += new MapDrawnEventHandler( Map_Drawn );
            }
            catch
            {
            }
        }

        #endregion


        #region 公共方法

        //对象总线(只写)
        public IEditorBus CurEditorBus
        {
            set
            {
                // The bus is stored before the workspace events are hooked, because the handlers
                // read it. Unlike the status bar, the toolbar does not register itself on the bus.
                m_CurEditorBus = value;
                // Subscribes through method groups; workspace close is hooked first, then open.
                m_CurEditorBus.CurWorkspace.Closed += CurWorkspace_Closed;
                m_CurEditorBus.CurWorkspace.Opened += CurWorkspace_Opened;
            }
        }

        #endregion
    }
    #endregion
}
