/*
 * Runs a map-editing session by holding one workspace, one edit history and the current editor
 * tool, and passing map control events on to that tool. OpenWorkspaceFile must run first: it
 * stores the map control, subscribes the relay handlers, opens the workspace, moves the first
 * datasource onto an edit version and opens the first map. After that, each map control event goes
 * through a private handler to the current tool, if one is set, and some handlers also refresh the
 * geometry property window or raise SelectionChanged. SaveWorkspaceFile reconciles and commits the
 * edit version into the root version. CheckWorkspaceSaved and CloseWorkspaceFile ask about unsaved
 * history, delete the edit version, unsubscribe the handlers and close the map and workspace.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace MapEditFrame
{
	/// <summary>
	/// EditorBusComp 的摘要说明
	/// </summary>
    public class EditorBusComp : IEditorBus
	{
		/// <summary>
		/// Stays null until OpenWorkspaceFile assigns it. The CurEditorTool setter and
		/// CloseWorkspaceFile use it without a null check, so they assume a workspace has been
		/// opened.
		/// </summary>
		private SuperMap.UI.MapControl m_CurMapControl = null;                   //当前地图
		private SuperMap.Data.Workspace m_CurWorkspace = null;                   //当前工作空间
		/// <summary>
		/// Must be set before a non-null tool is assigned, because the CurEditorTool setter writes
		/// the tool's Tip into it without a null check.
		/// </summary>
		private EditorStatusBar m_CurEditorStatusBar = null;                     //当前编辑状态条
		/// <summary>
		/// Optional. When it is set, the add, modify and delete handlers call RefreshUIControls on
		/// it after the tool has handled the event.
		/// </summary>
		private GeometryProperty m_CurEditorGeometryProperty = null;             //当前编辑地物属性窗口
		/// <summary>
		/// Null means no tool is active. Every relay handler checks for null before forwarding, so
		/// events are simply dropped while no tool is set.
		/// </summary>
		private EditorToolBase m_CurEditorTool = null;                           //当前编辑工具
		/// <summary>
		/// Shared undo record. Its CanUndo value is the only test the close paths use to decide
		/// whether to ask about saving, and it is cleared after a successful save, after a declined
		/// save on close, and on close.
		/// </summary>
		private SuperMap.Data.EditHistory m_CurEditHistory = new SuperMap.Data.EditHistory();  //编辑历史记录

		//编辑历史纪录发生变化
        public event EditHistoryChangedDele EditHistoryChanged = null;
		//存储选择集发生变化
        public event SelectionChangedDele SelectionChanged = null;
		//ActiveEditableLayer 发生变化
        public event ActiveEditableLayerChangedDele ActiveEditableLayerChanged = null;
		/// <summary>
		/// The workspace is created once, here, and reused across open and close cycles:
		/// OpenWorkspaceFile opens it and the close paths close it, but nothing replaces it.
		/// </summary>
		public EditorBusComp(IContainer pContainer)
		{
			m_CurWorkspace = new SuperMap.Data.Workspace(pContainer);
		}
		//MapControl 编辑消息处理
		#region  MapControl 编辑消息处理
        //从编辑工具条选择一个编辑功能时产生	
        private void m_CurMapControl_ActionChanged(object sender, SuperMap.UI.ActionChangedEventArgs e)
        {
        }

        //鼠标光标悬停在地图控件上并按下键盘中的某个键时产生
        private void m_CurMapControl_KeyDown(object sender, KeyEventArgs e)
        {
            // This and each relay handler below forward the event unchanged to the current tool,
            // and only when one is set.
            if(m_CurEditorTool != null)
                m_CurEditorTool.KeyDown(sender,e);
        }

        //滚动鼠标滚轮后产生
        private void m_CurMapControl_MouseWheel(object sender, MouseEventArgs e)
        {
           	if(m_CurEditorTool != null)
                m_CurEditorTool.MouseWheel(sender,e);
        }

        //光标停留在地图控件上，并且释放拖动的鼠标按钮时产生
        private void m_CurMapControl_MouseUp(object sender, MouseEventArgs e)
        {
             if(m_CurEditorTool != null)
                m_CurEditorTool.MouseUp(sender,e);
        }

        //鼠标光标悬停在地图控件上，并移动鼠标时产生			
        private void m_CurMapControl_MouseMove(object sender, MouseEventArgs e)
        {
            if(m_CurEditorTool != null)
                m_CurEditorTool.MouseMove(sender,e);
        }

        //鼠标光标悬停在地图控件上，并按下鼠标按钮时产生
        private void m_CurMapControl_MouseDown(object sender, MouseEventArgs e)
        {
  			if(m_CurEditorTool != null)
                m_CurEditorTool.MouseDown(sender,e);
         }

        //撤消时产生
        private void m_CurMapControl_Undone(object sender, EventArgs e)
        {
              if(m_CurEditorTool != null)
                m_CurEditorTool.Undone(sender,e);
        }

        //重做时产生
        private void m_CurMapControl_Redone(object sender, EventArgs e)
        {
            if(m_CurEditorTool != null)
                m_CurEditorTool.Redone(sender,e);
        }

        // 跟踪时产生
        private void m_CurMapControl_Tracking(object sender, SuperMap.UI.TrackingEventArgs e)
        {
            if(m_CurEditorTool != null)
                m_CurEditorTool.Tracking(sender,e);
        }

        //跟踪结束时产生
        private void m_CurMapControl_Tracked(object sender, SuperMap.UI.TrackedEventArgs e)
        {
            if(m_CurEditorTool != null)
                m_CurEditorTool.Tracked(sender,e);
        }
        //输入点后产生
        private void m_CurMapControl_PointInputed(object sender, SuperMap.UI.PointInputEventArgs e)
        {
            if(m_CurEditorTool != null)
                m_CurEditorTool.PointInputed(sender,e);
         }

        //地物被选中后产生
        private void m_CurMapControl_GeometrySelected(object sender, SuperMap.UI.GeometrySelectedEventArgs e)
        {
            if(m_CurEditorTool != null)
                m_CurEditorTool.GeometrySelected(sender,e);
        }
        //地物选择集发生变化时产生
        private void m_CurMapControl_GeometrySelectChanged(object sender, SuperMap.UI.GeometrySelectChangedEventArgs e)
        {
            // An exception from the tool or from a SelectionChanged listener is shown in a message
            // box instead of being passed back to the map control. If the tool throws,
            // SelectionChanged is not raised for that change.
            try
            {
                if(m_CurEditorTool != null)
                    m_CurEditorTool.GeometrySelectChanged(sender,e);
                //通知改变选择集
                if(SelectionChanged != null)
                    SelectionChanged();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message,Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }
        //地物被编辑，但没有编辑完成的时候产生
        private void m_CurMapControl_GeometryModifying(object sender, SuperMap.UI.GeometryEventArgs e)
        {
             if(m_CurEditorTool != null)
                m_CurEditorTool.GeometryModifying(sender,e);
        }

        //地物编辑完成后产生
        private void m_CurMapControl_GeometryModified(object sender, SuperMap.UI.GeometryEventArgs e)
        {
            if(m_CurEditorTool != null)
                m_CurEditorTool.GeometryModified(sender,e);
            // The property window is refreshed after the tool has handled the change, so it shows
            // the geometry as modified.
            if(m_CurEditorGeometryProperty != null)
                m_CurEditorGeometryProperty.RefreshUIControls();
        }

        //地物将要被删除时产生
        private void m_CurMapControl_GeometryDeleting(object sender, SuperMap.UI.GeometryEventArgs e)
        {
            if(m_CurEditorTool != null)
                m_CurEditorTool.GeometryDeleting(sender,e);
        }

        //地物删除后产生
        private void m_CurMapControl_GeometryDeleted(object sender, SuperMap.UI.GeometryEventArgs e)
        {
            if(m_CurEditorTool != null)
                m_CurEditorTool.GeometryDeleted(sender,e);
              // Same refresh as after a modification, so the window no longer shows the deleted
              // geometry's state.
              if(m_CurEditorGeometryProperty != null)
            m_CurEditorGeometryProperty.RefreshUIControls();
        }

        //当增加物体时产生
        private void m_CurMapControl_GeometryAdded(object sender, SuperMap.UI.GeometryEventArgs e)
        {
            if(m_CurEditorTool != null)
                m_CurEditorTool.GeometryAdded(sender,e);
            // Same refresh, so the window reflects the newly added geometry.
            if(m_CurEditorGeometryProperty != null)
                m_CurEditorGeometryProperty.RefreshUIControls();
        }

        private void m_CurMapControl_EditHandleMove(object sender, SuperMap.UI.EditHandleEventArgs e)
        {
            if(m_CurEditorTool != null)
                m_CurEditorTool.EditHandleMove(sender,e);
        }

        private void m_CurMapControl_EditHandleFinish(object sender, SuperMap.UI.EditHandleEventArgs e)
        {
               if(m_CurEditorTool != null)
                m_CurEditorTool.EditHandleFinish(sender,e);
        }

        private void m_CurMapControl_EditHandleBegin(object sender, SuperMap.UI.EditHandleEventArgs e)
        {
           if(m_CurEditorTool != null)
                m_CurEditorTool.EditHandleBegin(sender,e);
        }
		#endregion

        #region IEditorBus 接口属性实现
        /// <summary>
        /// Read-only. The control is supplied only through OpenWorkspaceFile.
        /// </summary>
        public SuperMap.UI.MapControl CurMapControl
        {
            get
            {
                return m_CurMapControl;
            }
        }
        public SuperMap.Data.Workspace CurWorkspace
        {
            get
            {
                return m_CurWorkspace;
            }
        }
        public EditorStatusBar CurEditorStatusBar
        {
            get
            {
                return m_CurEditorStatusBar;
            }
            set
            {
                m_CurEditorStatusBar = value;
            }
        }
        public GeometryProperty CurEditorGeometryProperty
        {
            get
            {
                return m_CurEditorGeometryProperty;
            }
            set
            {
                m_CurEditorGeometryProperty = value;
            }
        }
        /// <summary>
        /// Assigning a tool unchecks the previous tool's menu item and button, sets the map action,
        /// then checks the new tool's bindings. Null switches the map to panning. A tool whose
        /// CustomTool is false gets its own DefaultAction; a custom tool gets Action.Null, so its
        /// mouse and tracking handlers drive the work. The new tool receives this bus and its Tip
        /// is shown in the status bar.
        /// </summary>
        public EditorToolBase CurEditorTool
        {
            get
            {
                return m_CurEditorTool;
            }
            set
            {
                // The previous tool is unchecked first. When the same tool is assigned again, it
                // is unchecked here and checked again below.
                if(m_CurEditorTool != null)
                {	//将菜单和帮助上的按钮不选中
                    if(m_CurEditorTool.BindMenu != null)m_CurEditorTool.BindMenu.Checked = false;
                    if(m_CurEditorTool.BindButton != null)m_CurEditorTool.BindButton.Checked = false;
                }
                if(value == null)
                {
                    m_CurEditorTool = null;
                    // This dereferences the map control, so even assigning null needs
                    // OpenWorkspaceFile to have stored one.
                    m_CurMapControl.Action = SuperMap.UI.Action.Pan;
                }
                else
                {
                    //使用的是系统功能
                    if(!value.CustomTool)
                    m_CurMapControl.Action = value.DefaultAction;
                    else
                    m_CurMapControl.Action = SuperMap.UI.Action.Null;

                    m_CurEditorTool = value;
                    // Tools reach the map control and the edit history through this reference, for
                    // example MapRotate calling RecordEditHistory.
                    m_CurEditorTool.CurEditorBus = this;
                    // Throws if no status bar was assigned beforehand.
                    m_CurEditorStatusBar.MapHelp = m_CurEditorTool.Tip;

                    //将菜单和帮助上的按钮选中
                    if(m_CurEditorTool.BindMenu != null)m_CurEditorTool.BindMenu.Checked = true;
                    if(m_CurEditorTool.BindButton != null)m_CurEditorTool.BindButton.Checked = true;
                }
            }
        }
        public SuperMap.Data.EditHistory CurEditHistory
        {
            get
            {
                return m_CurEditHistory;
            }
        }
        #endregion

        #region IEditorBus 接口函数
        //打开工作空间
        public bool OpenWorkspaceFile(string strFileName,SuperMap.UI.MapControl pMapControl)
        {
           try
            {
                //添加相关的事件处理
                m_CurMapControl = pMapControl;
                // Each call adds another full set of handlers. A close, which detaches them, must
                // therefore come between two opens, or every event is forwarded twice.
                AttachMapControl();

                //获取工作空间
                SuperMap.Data.WorkspaceConnectionInfo connectionInfo = new SuperMap.Data.WorkspaceConnectionInfo(strFileName);
				m_CurWorkspace.Open(connectionInfo);

				//切换到编辑版本
                SuperMap.Data.VersionManager VerManager = m_CurWorkspace.Datasources[0].VersionManager;
				// Only the first datasource is versioned. When it has a version manager, editing
				// happens in the version named "MapEditVersion", which is created from the root
				// version if missing, and every dataset of that datasource is registered to it.
				if(VerManager != null)
				{
					// An existing version with this name is reused rather than recreated.
					if(VerManager.GetVersionInfo("MapEditVersion") == null)
					{
						VerManager.CreateVersion("MapEditVersion",VerManager.RootVersion.Name,"编辑框架使用的编辑版本。");
					}
					VerManager.SwitchVersion("MapEditVersion");
					foreach(SuperMap.Data.Dataset CurDataset in m_CurWorkspace.Datasources[0].Datasets)
					{
						VerManager.RegisterDataset(CurDataset);
					}
				}
				
                //获取地图
                if(m_CurWorkspace.Maps.Count == 0)
                {
                    // Returning false here leaves the workspace open and the handlers attached.
                    // Only an exception reaches the cleanup in the catch below.
                    MessageBox.Show("文件中有没有地图！",Application.ProductName, MessageBoxButtons.OK,MessageBoxIcon.Warning);
                    return false;
                }
                // Only the first map of the workspace is opened. The workspace's other maps are
                // not shown.
                m_CurMapControl.Map.Open(m_CurWorkspace.Maps[0]);
                m_CurMapControl.Map.Refresh();

				//激活第一个可编辑图层发生变化
				ActiveEditableLayerChange();

                //初始默认地图操作
                CurEditorTool = null;

                return true;
            }
            catch (System.Exception ex)
            {
                // On an exception the handlers are removed and the workspace is closed, so a later
                // open subscribes and opens again from scratch.
                DetachMapControl();
                m_CurWorkspace.Close();
                MessageBox.Show(ex.Message,Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Error);
                return false;
            }
        }

		//检查地图有没有需要保存
		public	DialogResult  CheckWorkspaceSaved()
		{
			// Returns OK after closing, or when no workspace or datasource is open. Returns Cancel
			// when the user cancels or the save fails, and No when an exception was shown. Unlike
			// CloseWorkspaceFile, it skips the map control when that is null. Example: with
			// unsaved edits, answering Yes and saving successfully leads to the version switch,
			// version deletion, history clear and close, and the result is OK.
			try
			{
				if( m_CurWorkspace != null && m_CurWorkspace.Datasources.Count >0)
				{
                    SuperMap.Data.VersionManager VerManager = m_CurWorkspace.Datasources[0].VersionManager;
					if (VerManager != null)
					{
						// Any undoable entry counts as unsaved work. Saving clears the history, so
						// after a save this is false and no question is asked.
						if(m_CurEditHistory.CanUndo == true)
						{
							DialogResult  drSave = MessageBox.Show("地图已经修改，是否保存？",Application.ProductName,MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);
							if(drSave == DialogResult.Yes)
							{
								bool blnOK = SaveWorkspaceFile();
								if (!blnOK) return DialogResult.Cancel;    //保存失败时不关闭，保留编辑版本
							}
							else if (drSave == DialogResult.Cancel)
							{
								return DialogResult.Cancel;
							}
						}
						// The session switches back to the root version before the edit version is
						// deleted. The next OpenWorkspaceFile then creates the edit version again
						// from the root version.
						VerManager.SwitchVersion(VerManager.RootVersion.Name);
						VerManager.DeleteVersion("MapEditVersion");
					}
                    // The history is cleared whether or not a version manager exists, and
                    // listeners are notified of the now empty history.
                    m_CurEditHistory.Clear();
                    
                    //编辑历史纪录发生变化
                    if (EditHistoryChanged != null)
                        EditHistoryChanged();
					// Handlers are detached before the map closes, so no later map control event
					// reaches the current tool.
					if(m_CurMapControl != null)
					{
						DetachMapControl();
						m_CurMapControl.Map.Close();
					}
					m_CurWorkspace.Close();
				}
				return DialogResult.OK;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message,Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return DialogResult.No;
			}
		}

		//保存地图
		public bool SaveWorkspaceFile()
		{
			// Each dataset of the first datasource is handled in turn: it is saved to the edit
			// version, then reconciled with the root version using Mine. Any conflict IDs that
			// come back are resolved with Mine as well, and then the dataset is committed. If an
			// exception stops the loop, datasets handled earlier stay committed, and the history
			// is not cleared because the Clear below is skipped.
			try
			{
				SuperMap.Data.VersionManager VerManager = m_CurWorkspace.Datasources[0].VersionManager;
				if(VerManager != null)
				{
					//修改数据为检入
					foreach(SuperMap.Data.Dataset CurDataset in m_CurWorkspace.Datasources[0].Datasets)
					{
						VerManager.SaveVersion(CurDataset);
						int[] ConflictedIds = VerManager.Reconcile(CurDataset, VerManager.RootVersion.Name, SuperMap.Data.VersionConflictOption.Mine);
						if(ConflictedIds.Length > 0)
						{
							foreach(int ThisID in ConflictedIds)
								VerManager.TransactConflict(CurDataset, ThisID, SuperMap.Data.VersionConflictOption.Mine);
						}
						// Commit comes only after every reported conflict of this dataset has been
						// resolved.
						VerManager.Commit(CurDataset);
					}
				}
				
                // The history is cleared only on success, so CanUndo then reads false and the
                // close paths stop asking about saving.
                m_CurEditHistory.Clear();
                //编辑历史纪录发生变化
                if(EditHistoryChanged != null)
                    EditHistoryChanged();
				return true;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message,Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
		}

		//关闭当前工作空间文件
		public DialogResult CloseWorkspaceFile()
		{
			// Follows the same flow as CheckWorkspaceSaved, but returns Yes on success and clears
			// the history itself when the user declines to save. Cancel is returned when the user
			// cancels or the save fails, and No when an exception was shown. The detach and map
			// close run only when a datasource is open, and they use the map control without a
			// null check.
			try
			{
				if( m_CurWorkspace != null && m_CurWorkspace.Datasources.Count >0)
				{
                    SuperMap.Data.VersionManager VerManager = m_CurWorkspace.Datasources[0].VersionManager;
					if (VerManager != null)
					{
						if(m_CurEditHistory.CanUndo == true)
						{
							DialogResult  drSave = MessageBox.Show("地图已经修改，是否保存？",Application.ProductName,MessageBoxButtons.YesNoCancel ,MessageBoxIcon.Question);
							if(drSave == DialogResult.Yes)
							{
								bool blnOK = SaveWorkspaceFile();
								if (!blnOK) return DialogResult.Cancel;    //保存失败时不关闭，保留编辑版本
							}
							else if (drSave == DialogResult.Cancel)
							{
								return DialogResult.Cancel;
							}
							else if(drSave == DialogResult.No)
							{
								// Declining to save empties the history here, and listeners are
								// told about it. After Yes, SaveWorkspaceFile has already cleared
								// it.
								m_CurEditHistory.Clear();
								if(EditHistoryChanged != null)EditHistoryChanged();
							}
						}
						VerManager.SwitchVersion(VerManager.RootVersion.Name);
						VerManager.DeleteVersion("MapEditVersion");
					}

				// After this, no map control event reaches the current tool, even though
				// CurEditorTool keeps its value.
				DetachMapControl();
				m_CurMapControl.Map.Close();
				m_CurWorkspace.Close();
				}
				return DialogResult.Yes;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message,Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Error);
                return DialogResult.No;
			}
		}


		//记录编辑历史记录
		public void RecordEditHistory(SuperMap.Data.EditType CurEditType, int ID)
		{
			// Declared outside the try so that the finally block can release it even when Add or a
			// listener throws.
			SuperMap.Data.Recordset CurRecordset = null;
			try
			{
				// Nothing is recorded while no layer is active for editing. The query selects the
				// record whose SmID equals the given ID; for example, ID 42 produces the filter
				// "SmID=42".
				if(m_CurMapControl.ActiveEditableLayer != null)
				{
					//获取当前编辑数据集
					SuperMap.Data.Dataset CurDataset = m_CurMapControl.ActiveEditableLayer.Dataset;
					// The "as" cast gives null for a dataset that is not a vector dataset. The
					// Query call below then throws, the error lands in the catch, and nothing is
					// recorded.
					SuperMap.Data.DatasetVector CurDatasetVector = CurDataset as SuperMap.Data.DatasetVector;
					//获取该记录集
					CurRecordset = CurDatasetVector.Query("SmID=" + ID.ToString(),SuperMap.Data.CursorType.Dynamic);
					//保存操作记录
					m_CurEditHistory.Add(CurEditType,CurRecordset,true);
                    //编辑历史纪录发生变化
					if(EditHistoryChanged != null)
                        EditHistoryChanged();
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message,Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			finally
			{
				//释放记录集
				if(CurRecordset != null)
				{
					// On every path where the query returned a recordset, it is closed and
					// disposed here after the history call.
					CurRecordset.Close();
					CurRecordset.Dispose();
				}
			}
		}

        //批量编辑完成通知
        public void NoticeBatchEditFinished()
        {
            // Only raises EditHistoryChanged. The history itself is not modified.
            if (EditHistoryChanged != null)
                EditHistoryChanged();
        }
		//激活第一个可编辑图层发生变化
		public void ActiveEditableLayerChange()
		{
			// Only raises the event. The map control's active editable layer is not changed here.
			if(ActiveEditableLayerChanged != null)ActiveEditableLayerChanged();
		}
		#endregion // IEditorBus 接口函数

		#region 私有函数
		//附加MapControl消息处理
		private void AttachMapControl()
		{
			//从编辑工具条选择一个编辑功能时产生	
            this.m_CurMapControl.ActionChanged +=  new
                SuperMap.UI.ActionChangedEventHandler(this.m_CurMapControl_ActionChanged);
			// Every handler added here has a matching removal in DetachMapControl. A new
			// subscription needs a removal there too, or the control keeps calling this object
			// after close.
			this.m_CurMapControl.EditHandleBegin +=  new
                SuperMap.UI.EditHandleEventHandler(this.m_CurMapControl_EditHandleBegin);
			this.m_CurMapControl.EditHandleFinish +=  new
                SuperMap.UI.EditHandleEventHandler(this.m_CurMapControl_EditHandleFinish);
			this.m_CurMapControl.EditHandleMove +=  new
                SuperMap.UI.EditHandleEventHandler(this.m_CurMapControl_EditHandleMove);
			this.m_CurMapControl.GeometryAdded +=  new
                SuperMap.UI.GeometryEventHandler(this.m_CurMapControl_GeometryAdded);
			this.m_CurMapControl.GeometryDeleted +=  new
                SuperMap.UI.GeometryEventHandler(this.m_CurMapControl_GeometryDeleted);
			this.m_CurMapControl.GeometryDeleting +=  new
                SuperMap.UI.GeometryEventHandler(this.m_CurMapControl_GeometryDeleting);
			this.m_CurMapControl.GeometryModified +=  new
                SuperMap.UI.GeometryEventHandler(this.m_CurMapControl_GeometryModified);
			this.m_CurMapControl.GeometryModifying +=  new
                SuperMap.UI.GeometryEventHandler(this.m_CurMapControl_GeometryModifying);
			this.m_CurMapControl.GeometrySelectChanged +=  new
                SuperMap.UI.GeometrySelectChangedEventHandler(this.m_CurMapControl_GeometrySelectChanged);
			this.m_CurMapControl.GeometrySelected +=  new
                SuperMap.UI.GeometrySelectedEventHandler(this.m_CurMapControl_GeometrySelected);
			this.m_CurMapControl.PointInputed +=  new
                SuperMap.UI.PointInputEventHandler(this.m_CurMapControl_PointInputed);
			this.m_CurMapControl.Redone +=  new
                SuperMap.UI.RedoneEventHandler(this.m_CurMapControl_Redone);
			this.m_CurMapControl.Undone +=  new
                SuperMap.UI.UndoneEventHandler(this.m_CurMapControl_Undone);
			this.m_CurMapControl.Tracked +=  new
                SuperMap.UI.TrackedEventHandler(this.m_CurMapControl_Tracked);
			this.m_CurMapControl.Tracking +=  new
                SuperMap.UI.TrackingEventHandler(this.m_CurMapControl_Tracking);

			// Ordinary Windows Forms input events, forwarded to the tool in the same way as the
			// map-specific ones.
			this.m_CurMapControl.MouseDown +=  new
				System.Windows.Forms.MouseEventHandler(this.m_CurMapControl_MouseDown);
			this.m_CurMapControl.MouseMove +=  new
				System.Windows.Forms.MouseEventHandler(this.m_CurMapControl_MouseMove);
			this.m_CurMapControl.MouseUp +=  new
				System.Windows.Forms.MouseEventHandler(this.m_CurMapControl_MouseUp);
			this.m_CurMapControl.MouseWheel +=  new
				System.Windows.Forms.MouseEventHandler(this.m_CurMapControl_MouseWheel);
			this.m_CurMapControl.KeyDown +=  new
				System.Windows.Forms.KeyEventHandler(this.m_CurMapControl_KeyDown);
		}
		//分离MapControl消息处理
		private void DetachMapControl()
		{
			//从编辑工具条选择一个编辑功能时产生	
			this.m_CurMapControl.ActionChanged -=  new
                SuperMap.UI.ActionChangedEventHandler(this.m_CurMapControl_ActionChanged);
			// Removal with a newly created delegate works because delegates compare equal by
			// target and method, so this removes the instance added in AttachMapControl.
			this.m_CurMapControl.EditHandleBegin -=  new
                SuperMap.UI.EditHandleEventHandler(this.m_CurMapControl_EditHandleBegin);
			this.m_CurMapControl.EditHandleFinish -=  new
                SuperMap.UI.EditHandleEventHandler(this.m_CurMapControl_EditHandleFinish);
			this.m_CurMapControl.EditHandleMove -=  new
                SuperMap.UI.EditHandleEventHandler(this.m_CurMapControl_EditHandleMove);
			this.m_CurMapControl.GeometryAdded -=  new
                SuperMap.UI.GeometryEventHandler(this.m_CurMapControl_GeometryAdded);
			this.m_CurMapControl.GeometryDeleted -=  new
                SuperMap.UI.GeometryEventHandler(this.m_CurMapControl_GeometryDeleted);
			this.m_CurMapControl.GeometryDeleting -=  new
                SuperMap.UI.GeometryEventHandler(this.m_CurMapControl_GeometryDeleting);
			this.m_CurMapControl.GeometryModified -=  new
                SuperMap.UI.GeometryEventHandler(this.m_CurMapControl_GeometryModified);
			this.m_CurMapControl.GeometryModifying -=  new
                SuperMap.UI.GeometryEventHandler(this.m_CurMapControl_GeometryModifying);
			this.m_CurMapControl.GeometrySelectChanged -=  new
                SuperMap.UI.GeometrySelectChangedEventHandler(this.m_CurMapControl_GeometrySelectChanged);
			this.m_CurMapControl.GeometrySelected -=  new
                SuperMap.UI.GeometrySelectedEventHandler(this.m_CurMapControl_GeometrySelected);
			this.m_CurMapControl.PointInputed -=  new
                SuperMap.UI.PointInputEventHandler(this.m_CurMapControl_PointInputed);
			this.m_CurMapControl.Redone -=  new
                SuperMap.UI.RedoneEventHandler(this.m_CurMapControl_Redone);
			this.m_CurMapControl.Undone -=  new
                SuperMap.UI.UndoneEventHandler(this.m_CurMapControl_Undone);
			this.m_CurMapControl.Tracked -=  new
                SuperMap.UI.TrackedEventHandler(this.m_CurMapControl_Tracked);
			this.m_CurMapControl.Tracking -=  new
                SuperMap.UI.TrackingEventHandler(this.m_CurMapControl_Tracking);

			this.m_CurMapControl.MouseDown -=  new
				System.Windows.Forms.MouseEventHandler(this.m_CurMapControl_MouseDown);
			this.m_CurMapControl.MouseMove -=  new
				System.Windows.Forms.MouseEventHandler(this.m_CurMapControl_MouseMove);
			this.m_CurMapControl.MouseUp -=  new
				System.Windows.Forms.MouseEventHandler(this.m_CurMapControl_MouseUp);
			this.m_CurMapControl.MouseWheel -=  new
				System.Windows.Forms.MouseEventHandler(this.m_CurMapControl_MouseWheel);
			this.m_CurMapControl.KeyDown -=  new
				System.Windows.Forms.KeyEventHandler(this.m_CurMapControl_KeyDown);
		}

		#endregion //私有函数
	}
}
