/*
 * Builds the main editing window and connects every panel to one EditorBusComp created in the
 * constructor. The status bar, both toolbars, the legend tree, the geometry property panel and the
 * map control therefore share its workspace and current tool. The File menu sends open, save and
 * close through the bus, and opening always asks the bus to close the current workspace first,
 * stopping if that close is cancelled. The five Edit menu items share one click handler that
 * switches the map to tracking and makes the item's tool current. A workspace name passed to the
 * constructor is opened only when the form loads.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using SuperMap.UI;

namespace MapEditFrame
{
	/// <summary>
	/// 地图编辑主窗口：菜单、视图工具条、绘制工具条、图例、地图、几何属性和状态条，由一个编辑总线连接
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		#region 窗体控件

		private System.Windows.Forms.MenuStrip mnuMain;
		private System.Windows.Forms.ToolStripMenuItem mnuFile;
		private System.Windows.Forms.ToolStripMenuItem mnuOpen;
		private System.Windows.Forms.ToolStripMenuItem mnuSave;
		private System.Windows.Forms.ToolStripMenuItem mnuClose;
		private System.Windows.Forms.ToolStripMenuItem mnuEdit;
		private System.Windows.Forms.ToolStripMenuItem mnuBreak;
		private System.Windows.Forms.ToolStripMenuItem mnuDeleteVertex;
		private System.Windows.Forms.ToolStripMenuItem mnuRotate;
		private System.Windows.Forms.ToolStripMenuItem mnuTrim;
		private System.Windows.Forms.ToolStripMenuItem mnuLink;
		private System.Windows.Forms.ToolStripMenuItem mnuView;
		private System.Windows.Forms.ToolStripMenuItem mnuMapProperty;
		private System.Windows.Forms.ToolStripMenuItem mnuEagleEye;
		private EditorViewToolBar m_EditorViewToolBar;
		private EditorDrawBar m_EditorDrawBar;
		private System.Windows.Forms.SplitContainer splitMain;
		private MapLegendTreeView m_MapLegendTreeView;
		private System.Windows.Forms.ListView lvLegend;
		private SuperMap.UI.MapControl m_MapControl;
		private GeometryProperty m_GeometryProperty;
		private EditorStatusBar m_EditorStatusBar;

		#endregion

		/// <summary>
		/// 释放所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on the Dispose() path; when disposing is false, only
			// the base class runs.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mnuMain = new System.Windows.Forms.MenuStrip();
			this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSave = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuClose = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuBreak = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDeleteVertex = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRotate = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTrim = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuLink = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMapProperty = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuEagleEye = new System.Windows.Forms.ToolStripMenuItem();
			this.m_EditorViewToolBar = new EditorViewToolBar();
			this.m_EditorDrawBar = new EditorDrawBar();
			this.splitMain = new System.Windows.Forms.SplitContainer();
			this.m_MapLegendTreeView = new MapLegendTreeView();
			this.lvLegend = new System.Windows.Forms.ListView();
			this.m_MapControl = new SuperMap.UI.MapControl();
			this.m_GeometryProperty = new GeometryProperty();
			this.m_EditorStatusBar = new EditorStatusBar();
			this.mnuMain.SuspendLayout();
			this.splitMain.Panel1.SuspendLayout();
			this.splitMain.Panel2.SuspendLayout();
			this.splitMain.SuspendLayout();
			this.SuspendLayout();
			//
			// mnuMain
			//
			this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuFile,
			this.mnuEdit,
			this.mnuView});
			this.mnuMain.Location = new System.Drawing.Point(0, 0);
			this.mnuMain.Name = "mnuMain";
			this.mnuMain.Size = new System.Drawing.Size(984, 24);
			this.mnuMain.TabIndex = 0;
			//
			// mnuFile
			//
			this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuOpen,
			this.mnuSave,
			this.mnuClose});
			this.mnuFile.Name = "mnuFile";
			this.mnuFile.Text = "文件(&F)";
			this.mnuOpen.Name = "mnuOpen";
			this.mnuOpen.Text = "打开(&O)...";
			this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
			this.mnuSave.Name = "mnuSave";
			this.mnuSave.Text = "保存(&S)";
			this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
			this.mnuClose.Name = "mnuClose";
			this.mnuClose.Text = "关闭(&C)";
			this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
			//
			// mnuEdit
			//
			this.mnuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuBreak,
			this.mnuDeleteVertex,
			this.mnuRotate,
			this.mnuTrim,
			this.mnuLink});
			this.mnuEdit.Name = "mnuEdit";
			this.mnuEdit.Text = "编辑(&E)";
			this.mnuBreak.Name = "mnuBreak";
			this.mnuBreak.Text = "打断";
			this.mnuDeleteVertex.Name = "mnuDeleteVertex";
			this.mnuDeleteVertex.Text = "删除节点";
			this.mnuRotate.Name = "mnuRotate";
			this.mnuRotate.Text = "旋转";
			this.mnuTrim.Name = "mnuTrim";
			this.mnuTrim.Text = "修剪";
			this.mnuLink.Name = "mnuLink";
			this.mnuLink.Text = "连接";
			//
			// mnuView
			//
			this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuMapProperty,
			this.mnuEagleEye});
			this.mnuView.Name = "mnuView";
			this.mnuView.Text = "视图(&V)";
			this.mnuMapProperty.Name = "mnuMapProperty";
			this.mnuMapProperty.Text = "地图属性(&P)...";
			this.mnuMapProperty.Click += new System.EventHandler(this.mnuMapProperty_Click);
			this.mnuEagleEye.Name = "mnuEagleEye";
			this.mnuEagleEye.Text = "索引图和放大镜(&I)";
			this.mnuEagleEye.Click += new System.EventHandler(this.mnuEagleEye_Click);
			//
			// m_EditorViewToolBar
			//
			this.m_EditorViewToolBar.Location = new System.Drawing.Point(0, 24);
			this.m_EditorViewToolBar.Name = "m_EditorViewToolBar";
			this.m_EditorViewToolBar.TabIndex = 1;
			//
			// m_EditorDrawBar
			//
			this.m_EditorDrawBar.Location = new System.Drawing.Point(0, 49);
			this.m_EditorDrawBar.Name = "m_EditorDrawBar";
			this.m_EditorDrawBar.TabIndex = 2;
			//
			// splitMain
			//
			this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitMain.Location = new System.Drawing.Point(0, 74);
			this.splitMain.Name = "splitMain";
			this.splitMain.Panel1.Controls.Add(this.m_MapLegendTreeView);
			this.splitMain.Panel1.Controls.Add(this.lvLegend);
			this.splitMain.Panel2.Controls.Add(this.m_MapControl);
			this.splitMain.Panel2.Controls.Add(this.m_GeometryProperty);
			this.splitMain.Size = new System.Drawing.Size(984, 562);
			this.splitMain.SplitterDistance = 240;
			this.splitMain.TabIndex = 3;
			//
			// m_MapLegendTreeView
			//
			this.m_MapLegendTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_MapLegendTreeView.Name = "m_MapLegendTreeView";
			this.m_MapLegendTreeView.TabIndex = 0;
			//
			// lvLegend
			//
			this.lvLegend.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lvLegend.Name = "lvLegend";
			this.lvLegend.Size = new System.Drawing.Size(240, 200);
			this.lvLegend.TabIndex = 1;
			//
			// m_MapControl
			//
			this.m_MapControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_MapControl.Name = "m_MapControl";
			this.m_MapControl.TabIndex = 0;
			//
			// m_GeometryProperty
			//
			this.m_GeometryProperty.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_GeometryProperty.Name = "m_GeometryProperty";
			this.m_GeometryProperty.Size = new System.Drawing.Size(740, 199);
			this.m_GeometryProperty.TabIndex = 1;
			//
			// m_EditorStatusBar
			//
			this.m_EditorStatusBar.Location = new System.Drawing.Point(0, 636);
			this.m_EditorStatusBar.Name = "m_EditorStatusBar";
			this.m_EditorStatusBar.Size = new System.Drawing.Size(984, 25);
			this.m_EditorStatusBar.TabIndex = 4;
			//
			// frmMain
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(984, 661);
			this.Controls.Add(this.splitMain);
			this.Controls.Add(this.m_EditorStatusBar);
			this.Controls.Add(this.m_EditorDrawBar);
			this.Controls.Add(this.m_EditorViewToolBar);
			this.Controls.Add(this.mnuMain);
			this.MainMenuStrip = this.mnuMain;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "地图编辑框架";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.mnuMain.ResumeLayout(false);
			this.mnuMain.PerformLayout();
			this.splitMain.Panel1.ResumeLayout(false);
			this.splitMain.Panel2.ResumeLayout(false);
			this.splitMain.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region 变量

		/// <summary>
		/// Created in InitializeComponent and then passed to the EditorBusComp constructor, so it
		/// must exist before the bus is built.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private EditorBusComp m_EditorBus = null;       //编辑总线
		private string m_StartFileName = null;          //启动时打开的工作空间文件

		#endregion

		/// <summary>
		/// 构造函数：创建编辑总线并交给各控件，编辑菜单绑定编辑工具
		/// </summary>
		/// <param name="strStartFileName">启动时打开的工作空间文件，可为 null</param>
		public frmMain(string strStartFileName)
		{
			// This must run first, because it creates components and every control that the lines
			// below give the bus to.
			InitializeComponent();
			m_StartFileName = strStartFileName;

			m_EditorBus = new EditorBusComp(this.components);
			// Points the map control at the bus's workspace so that the map and the bus work on
			// the same workspace.
			m_MapControl.Map.Workspace = m_EditorBus.CurWorkspace;
			m_EditorStatusBar.CurEditorBus = m_EditorBus;
			//Mono 的 StatusStrip 把自动大小的 ToolStripTextBox 排成 0 宽：固定宽度，坐标和中心点才看得见
			foreach (ToolStripTextBox txtStatus in m_EditorStatusBar.Items.OfType<ToolStripTextBox>())
			{
				txtStatus.AutoSize = false;
				// The 100-pixel width is applied to every text box in the status bar, not only to
				// the coordinate and centre boxes.
				txtStatus.Width = 100;
			}
			m_EditorViewToolBar.CurEditorBus = m_EditorBus;
			m_EditorDrawBar.CurEditorBus = m_EditorBus;
			m_MapLegendTreeView.CurEditorBus = m_EditorBus;
			// Gives the legend tree the list view that sits below it in the left split panel.
			m_MapLegendTreeView.MapLegendListView = lvLegend;
			m_GeometryProperty.CurEditorBus = m_EditorBus;

			// Each tool is created once here and reused on every click of its menu item.
			BindEditTool(mnuBreak, new MapBreak());
			BindEditTool(mnuDeleteVertex, new MapDeleteVertex());
			BindEditTool(mnuRotate, new MapRotate());
			BindEditTool(mnuTrim, new MapTrim());
			BindEditTool(mnuLink, new MapLink());
		}

		//编辑菜单项绑定编辑工具
		private void BindEditTool(ToolStripMenuItem pMenuItem, EditorToolBase pTool)
		{
			pTool.BindMenu = pMenuItem;
			pMenuItem.Image = pTool.Image;
			pMenuItem.ImageTransparentColor = pTool.TransparentColor;
			// All five items share EditToolClickHandler, which finds the tool through the clicked
			// item's Tag rather than through pTool. This method does not assign Tag.
			pMenuItem.Click += new EventHandler(EditToolClickHandler);
		}

		//打开工作空间文件，先关闭已打开的
		private void OpenWorkspace(string strFileName)
		{
			// Any result other than Cancel lets the open go ahead, while Cancel keeps the current
			// workspace loaded.
			if (m_EditorBus.CloseWorkspaceFile() != DialogResult.Cancel)
				m_EditorBus.OpenWorkspaceFile(strFileName, m_MapControl);
		}

		#region 事件函数

		//窗体加载：打开命令行给出的工作空间文件
		private void frmMain_Load(object sender, EventArgs e)
		{
			// Runs after the constructor has connected every control to the bus. A null or empty
			// name skips the open.
			if (!string.IsNullOrEmpty(m_StartFileName))
				OpenWorkspace(m_StartFileName);
		}

		//关闭窗体前检查地图是否需要保存
		private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Cancel from the save check keeps the window open, and any other result lets it
			// close.
			if (m_EditorBus.CheckWorkspaceSaved() == DialogResult.Cancel)
				e.Cancel = true;
		}

		//文件→打开
		private void mnuOpen_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlgOpen = new OpenFileDialog();
			// The first filter, *.xml, is the one selected when the dialog opens.
			dlgOpen.Filter = "工作空间文件 (*.xml)|*.xml|所有文件 (*.*)|*.*";
			if (dlgOpen.ShowDialog(this) == DialogResult.OK)
				OpenWorkspace(dlgOpen.FileName);
		}

		//文件→保存
		private void mnuSave_Click(object sender, EventArgs e)
		{
			m_EditorBus.SaveWorkspaceFile();
		}

		//文件→关闭
		private void mnuClose_Click(object sender, EventArgs e)
		{
			// Nothing follows the close here, so its DialogResult is not inspected, unlike in
			// OpenWorkspace.
			m_EditorBus.CloseWorkspaceFile();
		}

		//编辑菜单Click：与视图工具条选择工具的方式相同
		private void EditToolClickHandler(object sender, EventArgs e)
		{
			try
			{
				// If Tag holds no EditorToolBase, the as-cast gives null and null becomes the
				// current tool, while TrackMode is already Track.
				m_EditorBus.CurMapControl.TrackMode = TrackMode.Track;
				m_EditorBus.CurEditorTool = ((ToolStripItem)sender).Tag as EditorToolBase;
			}
			catch (Exception ex)
			{
				// Any failure is only written to the trace listeners. A throw on the tool
				// assignment leaves the map in Track mode with the previous tool.
				Trace.WriteLine(ex.Message);
			}
		}

		//视图→地图属性
		private void mnuMapProperty_Click(object sender, EventArgs e)
		{
			// Shown modally and disposed by the using block once the dialog closes.
			using (frmMapProperty frm = new frmMapProperty(m_MapControl))
				frm.ShowDialog(this);
		}

		//视图→索引图和放大镜
		private void mnuEagleEye_Click(object sender, EventArgs e)
		{
			// Modeless and owned by this form, so it closes when the main window closes. Each
			// click opens another window.
			new frmEagleEyeAndMagnifier(m_EditorBus.CurWorkspace, m_MapControl).Show(this);
		}

		#endregion
	} // End Of Class
}
