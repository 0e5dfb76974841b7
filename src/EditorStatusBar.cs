/*
 * Builds the map editor's status strip, which shows the mouse position, the map center and the map
 * scale, and lets the user type a new center or pick or type a scale. InitialControl creates the
 * strip items in code, and only outside design mode; the write-only properties format values into
 * those items. Assigning CurEditorBus hooks the workspace's Opened and Closed events, which attach
 * or detach handlers for the current map control's mouse moves and map redraws. Redraws push the
 * center and scale into the strip. Enter in a center box, or a scale choice, writes to the map and
 * refreshes it, so the strip is then rewritten from the map's own values.
 */
using System;
using System.Windows.Forms;
using SuperMap.Data;
using SuperMap.UI;

namespace MapEditFrame
{
    /// <summary>
    /// 地图编辑状态控件
    /// </summary>
    public class EditorStatusBar : StatusStrip
    {
        #region 设计器生成的代码

        /// <summary> 
        /// 清理任何使用的资源。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components is created by InitializeComponent, which both constructors call before
            // anything else.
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

        #endregion

        #region 数据成员

        /// <summary>
        /// Set only through CurEditorBus. Every handler reads the current map control through this
        /// field, so a handler that fires before a bus is assigned throws, and its catch block
        /// ignores the exception.
        /// </summary>
        private IEditorBus m_CurEditorBus = null;					//编辑总线 
        private System.Windows.Forms.ToolStripTextBox m_tsptxtX = null;		//X值
        private System.Windows.Forms.ToolStripTextBox m_tsptxtY = null;		//Y值
        /// <summary>
        /// Unlike the mouse X and Y boxes, the two center boxes stay editable, because their KeyUp
        /// handlers move the map.
        /// </summary>
        private System.Windows.Forms.ToolStripTextBox m_tsptxtCenterPointX = null;		//中心点X
        private System.Windows.Forms.ToolStripTextBox m_tsptxtCenterPointY = null;		//中心点Y
        /// <summary>
        /// Lists preset scales and also accepts typed text in the form "1:n" or a bare denominator.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox m_tspcbxMapScale = null;		//比例尺	
        /// <summary>
        /// Starts empty; MapHelp sets its text.
        /// </summary>
        private System.Windows.Forms.ToolStripLabel m_tsplblHelp = null;	//帮助

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region 构造函数

        //构造函数 
        public EditorStatusBar()
        {
            // Runs first so that components exists before any item is added or the control is
            // disposed.
            InitializeComponent();

            // In design mode no items are built, so the item fields stay null and the property
            // setters would throw.
            if( System.ComponentModel.LicenseManager.UsageMode != System.ComponentModel.LicenseUsageMode.Designtime )
                InitialControl();
        }

        //构造函数 
        public EditorStatusBar( System.ComponentModel.IContainer container )
        {
            ///
            /// 必须支持 Windows.Forms 类撰写器的非托管元素
            ///
            container.Add( this );
            // The container was given this control on the line above, so the container disposes it
            // together with its other components.
            InitializeComponent();

            if( System.ComponentModel.LicenseManager.UsageMode != System.ComponentModel.LicenseUsageMode.Designtime )
                InitialControl();
        }

        #endregion

        #region 自定义方法
        //初始化控件 
        private void InitialControl()
        {
            // Any exception ends the build with the items created so far, and nothing is reported.
            try
            {
                // Layout is suspended while the items are added, so the strip lays out once at
                // ResumeLayout.
                this.SuspendLayout();

                /* X值 */
                System.Windows.Forms.ToolStripLabel tspLblX = new System.Windows.Forms.ToolStripLabel();
                tspLblX.Text = "X:";
                this.Items.Add( tspLblX );
                m_tsptxtX = new System.Windows.Forms.ToolStripTextBox();
                m_tsptxtX.Width = 100;
                // Read-only, because the mouse coordinates are only ever written through
                // MousePoint.
                m_tsptxtX.ReadOnly = true;
                this.Items.Add( m_tsptxtX );

                /* Y值 */
                System.Windows.Forms.ToolStripLabel tspLblY = new System.Windows.Forms.ToolStripLabel();
                tspLblY.Text = "Y:";
                this.Items.Add( tspLblY );
                m_tsptxtY = new System.Windows.Forms.ToolStripTextBox();
                m_tsptxtY.Width = 100;
                m_tsptxtY.ReadOnly = true;
                this.Items.Add( m_tsptxtY );

                this.Items.Add( new System.Windows.Forms.ToolStripSeparator() );

                /* 中心点 */
                System.Windows.Forms.ToolStripLabel tsplCenterPoint = new System.Windows.Forms.ToolStripLabel();
                tsplCenterPoint.Text = "中心点:";
                this.Items.Add( tsplCenterPoint );

                m_tsptxtCenterPointX = new System.Windows.Forms.ToolStripTextBox();
                m_tsptxtCenterPointX.Width = 100;
                // The handler acts only when the key released is Enter, so typing digits does not
                // move the map.
                m_tsptxtCenterPointX.KeyUp += new KeyEventHandler( m_tsptxtCenterPointX_KeyUp );
                this.Items.Add( m_tsptxtCenterPointX );

                m_tsptxtCenterPointY = new System.Windows.Forms.ToolStripTextBox();
                m_tsptxtCenterPointY.Width = 100;
                this.Items.Add( m_tsptxtCenterPointY );
                m_tsptxtCenterPointY.KeyUp += new KeyEventHandler( m_tsptxtCenterPointY_KeyUp );

                this.Items.Add( new System.Windows.Forms.ToolStripSeparator() );


                /* 比例尺 */
                System.Windows.Forms.ToolStripLabel tsplblMapScale = new System.Windows.Forms.ToolStripLabel();
                tsplblMapScale.Text = "地图比例尺:";
                this.Items.Add( tsplblMapScale );

                m_tspcbxMapScale = new System.Windows.Forms.ToolStripComboBox();
                m_tspcbxMapScale.Width = 150;

                // Picking one of these raises SelectedIndexChanged, which strips the leading "1:"
                // and turns the denominator into a map scale.
                m_tspcbxMapScale.Items.Add( "1:1000" );
                m_tspcbxMapScale.Items.Add( "1:2000" );
                m_tspcbxMapScale.Items.Add( "1:5000" );
                m_tspcbxMapScale.Items.Add( "1:10000" );
                m_tspcbxMapScale.Items.Add( "1:20000" );

                // A typed scale is applied by KeyUp on Enter; a scale picked from the list is
                // applied by SelectedIndexChanged.
                m_tspcbxMapScale.KeyUp += new KeyEventHandler( m_tspcbxMapScale_KeyUp );
                m_tspcbxMapScale.SelectedIndexChanged += new EventHandler( m_tspcbxMapScale_SelectedIndexChanged );

                this.Items.Add( m_tspcbxMapScale );

                this.Items.Add( new System.Windows.Forms.ToolStripSeparator() );

                /* 帮助 */
                m_tsplblHelp = new System.Windows.Forms.ToolStripLabel();
                // Added without text; it stays blank until MapHelp is assigned.
                this.Items.Add( m_tsplblHelp );

                this.ResumeLayout();
            }
            catch
            {
            }
        }
        #endregion
        #region 公共方法
        //鼠标坐标(只写属性)
        public Point2D MousePoint
        {
            set
            {
                // The "0.000000" format always gives six decimals, for example 123.4 becomes
                // "123.400000".
                m_tsptxtX.Text = value.X.ToString( "0.000000" );
                m_tsptxtY.Text = value.Y.ToString( "0.000000" );
            }
        }

        //地图中心点坐标(只写属性)
        public Point2D MapCenterPoint
        {
            set
            {
                // Writing Text from code raises no KeyUp, so an update coming from Map_Drawn does
                // not move the map again.
                m_tsptxtCenterPointX.Text = value.X.ToString( "0.000000" );
                m_tsptxtCenterPointY.Text = value.Y.ToString( "0.000000" );
            }
        }

        //地图比例尺(只写属性)
        public double MapScale
        {
            set
            {
                // The map scale is a fraction, so it is inverted for display: 0.0002 gives 5000,
                // shown as "1:5000", which is the same form the scale handlers parse back.
                double fScale = (1 / value);
                m_tspcbxMapScale.Text = "1:" + fScale.ToString();
            }
        }

        //帮助
        public string MapHelp
        {
            set { m_tsplblHelp.Text = value; }
        }

        //与编辑总线绑定(只写属性)
        public IEditorBus CurEditorBus
        {
            set
            {
                // The bus is stored before the events are hooked, because the handlers read it
                // through this field.
                m_CurEditorBus = value;
                // Map handlers can only be attached once a workspace is open, so they are added
                // and removed from these two workspace events.
                m_CurEditorBus.CurWorkspace.Opened += new WorkspaceOpenedEventHandler( CurWorkspace_Opened );
                m_CurEditorBus.CurWorkspace.Closed += new WorkspaceClosedEventHandler( CurWorkspace_Closed );
                // Registers this strip on the bus as its status bar.
                m_CurEditorBus.CurEditorStatusBar = this;
            }
        }

        #endregion
        #region 事件响应
        //关闭工作空间
        private void CurWorkspace_Closed( object sender, WorkspaceClosedEventArgs args )
        {
            // If no map control exists there is nothing to detach.
            if( m_CurEditorBus.CurMapControl != null )
            {
                // Removing a new delegate built for the same method on the same instance detaches
                // the handler that CurWorkspace_Opened added.
                this.m_CurEditorBus.CurMapControl.MouseMove -= new System.Windows.Forms.MouseEventHandler( m_CurMapControl_MouseMove );
                this.m_CurEditorBus.CurMapControl.Map.Drawn -= new MapDrawnEventHandler( Map_Drawn );
            }
        }

        //当前工作空间已打开
        private void CurWorkspace_Opened( object sender, WorkspaceOpenedEventArgs e )
        {
            // Attached again on every open; CurWorkspace_Closed removes the handlers, so each pair
            // stays balanced.
            this.m_CurEditorBus.CurMapControl.MouseMove += new System.Windows.Forms.MouseEventHandler( m_CurMapControl_MouseMove );
            this.m_CurEditorBus.CurMapControl.Map.Drawn += new MapDrawnEventHandler( Map_Drawn );
        }

        //当地图刷新时，更新当前比例尺
        private void Map_Drawn( object sender, MapDrawnEventArgs e )
        {
            try
            {
                // A missing map control throws here, and the exception is caught below.
                if( m_CurEditorBus.CurMapControl.Map != null )
                {
                    // Runs after every redraw, so any center text typed but not yet confirmed with
                    // Enter is overwritten.
                    this.MapCenterPoint = m_CurEditorBus.CurMapControl.Map.Center;
                    this.MapScale = m_CurEditorBus.CurMapControl.Map.Scale;
                }
            }
            catch
            {
            }
        }

        //在地图控件上移动鼠标时更新鼠标指示的坐标位置
        private void m_CurMapControl_MouseMove( object sender, System.Windows.Forms.MouseEventArgs e )
        {
            try
            {
                if( m_CurEditorBus.CurMapControl.Map != null )
                {
                    // Converts the pixel position of the mouse within the map control into map
                    // coordinates.
                    Point2D p = m_CurEditorBus.CurMapControl.Map.PixelToMap( new System.Drawing.Point( e.X, e.Y ) );
                    this.MousePoint = p;
                }
            }
            catch
            {
            }
        }

        //比例尺改变
        private void m_tspcbxMapScale_SelectedIndexChanged( object sender, EventArgs e )
        {
            try
            {
                if( this.m_CurEditorBus.CurMapControl.Map != null )
                {
                    string sScaleDenominator = m_tspcbxMapScale.Text;
                    // When a colon is present, the first two characters are dropped: "1:5000"
                    // becomes Substring(2, 4), which is "5000". Text without a colon, such as
                    // "5000", is parsed as it stands.
                    if( m_tspcbxMapScale.Text.Contains( ":" ) == true )
                        sScaleDenominator = sScaleDenominator.Substring( 2, sScaleDenominator.Length - 2 );

                    double dScale = 0;
                    // If the text does not parse, the map is left unchanged.
                    if( double.TryParse( sScaleDenominator, out dScale ) == true )
                    {
                        // This is the inverse of the MapScale setter: a denominator of 5000 gives
                        // a scale of 0.0002.
                        dScale = 1 / (dScale);
                        m_CurEditorBus.CurMapControl.Map.Scale = dScale;
                        // The redraw raises Drawn, and Map_Drawn then rewrites the combo box text
                        // from the map's actual scale.
                        m_CurEditorBus.CurMapControl.Map.Refresh();
                    }
                }
            }
            catch
            {
            }
        }

        //比例尺改变
        private void m_tspcbxMapScale_KeyUp( object sender, KeyEventArgs e )
        {
            try
            {
                // Same parsing as SelectedIndexChanged, but only for a value typed and confirmed
                // with Enter.
                if( this.m_CurEditorBus.CurMapControl.Map != null && e.KeyCode == Keys.Enter )
                {
                    string sScaleDenominator = m_tspcbxMapScale.Text;
                    if( m_tspcbxMapScale.Text.Contains( ":" ) == true )
                        sScaleDenominator = sScaleDenominator.Substring( 2, sScaleDenominator.Length - 2 );

                    double dScale = 0;
                    if( Double.TryParse( sScaleDenominator, out dScale ) == true )
                    {
                        dScale = 1 / (dScale);
                        m_CurEditorBus.CurMapControl.Map.Scale = dScale;
                        m_CurEditorBus.CurMapControl.Map.Refresh();
                    }
                }
            }
            catch
            {
            }
        }

        //地图中心点改变(文本框Y值)
        private void m_tsptxtCenterPointY_KeyUp( object sender, KeyEventArgs e )
        {
            try
            {
                // Only Enter applies the typed value; other keys just edit the text.
                if( this.m_CurEditorBus.CurMapControl.Map != null && e.KeyCode == Keys.Enter )
                {
                    double dCenterY = 0;
                    if( double.TryParse( m_tsptxtCenterPointY.Text, out dCenterY ) == true )
                    {
                        // The whole center is read, only Y is replaced, and the point is written
                        // back, so X keeps its current value.
                        Point2D p = m_CurEditorBus.CurMapControl.Map.Center;
                        p.Y = dCenterY;
                        m_CurEditorBus.CurMapControl.Map.Center = p;
                        m_CurEditorBus.CurMapControl.Map.Refresh();
                    }
                }
            }
            catch
            {
            }
        }

        //地图中心点改变(文本框X值)
        private void m_tsptxtCenterPointX_KeyUp( object sender, KeyEventArgs e )
        {
            try
            {
                // Only Enter applies the typed value; other keys just edit the text.
                if( this.m_CurEditorBus.CurMapControl.Map != null && e.KeyCode == Keys.Enter )
                {
                    double dCenterX = 0;
                    if( double.TryParse( m_tsptxtCenterPointX.Text, out dCenterX ) == true )
                    {
                        // The whole center is read, only X is replaced, and the point is written
                        // back, so Y keeps its current value.
                        Point2D p = m_CurEditorBus.CurMapControl.Map.Center;
                        p.X = dCenterX;
                        m_CurEditorBus.CurMapControl.Map.Center = p;
                        m_CurEditorBus.CurMapControl.Map.Refresh();
                    }
                }
            }
            catch
            {
            }
        }

        #endregion
    }
}
