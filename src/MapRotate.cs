/*
 * A tool that rotates the single selected geometry of the active editable layer around the start
 * point of a reference line the user drags. During tracking, Tracking clones the selected geometry
 * once. On each update it rotates a fresh copy by an angle taken from the line's azimuth and draws
 * that copy on the tracking layer. When tracking ends, Tracked records a Modify entry through the
 * bus and writes the last rotated copy back to the record, then DoClean removes the preview.
 * Releasing the right mouse button deselects the tool.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MapEditFrame
{
	/// <summary>
	/// MapRotate 的摘要说明
	/// </summary>
    public class MapRotate : EditorToolBase
	{
		private string m_EnName = "";
		private string m_ChsName = "";
		private string m_Tip = "";
		private Bitmap m_Image = null;
		private Color m_TransparentColor = Color.White;
		/// <summary>
		/// Replaced with Measure in the constructor. The bus applies DefaultAction to the map
		/// control when this tool is selected, unless the tool is custom.
		/// </summary>
		private SuperMap.UI.Action m_DefaultAction = new SuperMap.UI.Action();

		/// <summary>
		/// Read from the selection once per drag and reset by DoClean, so the next drag reads the
		/// current selection again.
		/// </summary>
		private SuperMap.Data.Geometry m_EditGeo = null;		//当前编辑的几何对象
		/// <summary>
		/// The latest preview. Tracked saves this value, so it is only meaningful after at least
		/// one Tracking call with a geometry in hand.
		/// </summary>
		private SuperMap.Data.Geometry m_RotateGeo = null;		//旋转后的几何对象
		/// <summary>
		/// -1 means no preview is on the tracking layer. Any other value is the index returned by
		/// Add, which later updates reuse through Set.
		/// </summary>
		private int m_TempTrackingGeoIdx = -1;

		public MapRotate()
		{
			m_EnName = "MapRotate";
			m_ChsName = "旋转对象";
			m_Tip = "旋转:画参考线旋转对象到新的位置。";
			m_Image = ResModify.Rotate;
			m_TransparentColor = Color.Transparent;
			m_DefaultAction = SuperMap.UI.Action.Measure;
		}
		//名称
		public override string EnName
		{
			get
			{
				return m_EnName;
			}
		}
		public override string ChsName
		{
			get
			{
				return m_ChsName;
			}
		}
		public override string Tip
		{
			get
			{
				return m_Tip;
			}
		}
		public override Bitmap Image
		{
			get
			{
				return m_Image;
			}
		}
		public override Color TransparentColor
		{
			get
			{
				return m_TransparentColor;
			}
		}
		public override SuperMap.UI.Action DefaultAction
		{
			get
			{
				return m_DefaultAction;
			}
		}

		//跟踪过程中产生
		public override void Tracking(object sender, SuperMap.UI.TrackingEventArgs e)
		{
			//取得当前编辑地物
			if(m_EditGeo == null)
			{
				SuperMap.Mapping.Selection[] pSelections=
					this.m_CurEditorBus.CurMapControl.Map.FindSelection(true);
				// The code proceeds only when there is exactly one selection, that selection
				// belongs to the active editable layer's dataset (compared by name), and it holds
				// exactly one record. Otherwise no preview is drawn.
				if(pSelections.Length == 1)
					foreach(SuperMap.Mapping.Selection pSel in pSelections)
					{
						if(pSel.Dataset.Name == this.m_CurEditorBus.CurMapControl.ActiveEditableLayer.Dataset.Name)
						{
							if(pSel.Count == 1)
							{
								SuperMap.Data.Recordset  SourceRecordset = pSel.ToRecordset();
								SourceRecordset.MoveFirst();
								SuperMap.Data.Geometry SourceGeometry = SourceRecordset.GetGeometry( );
								// The geometry is cloned so that preview rotations never touch the
								// recordset's geometry, and the recordset can be released right
								// away.
								m_EditGeo = SourceGeometry.Clone();
								
								SourceRecordset.Close();
								SourceRecordset.Dispose();
							}
						}
					}
			}
			if(m_EditGeo != null)
			{
				SuperMap.Data.GeoLine pGeoLine = e.Geometry as SuperMap.Data.GeoLine;
				double Angle = e.CurrentAzimuth;
				// The angle passed to Rotate is 450 minus the azimuth; for example, an azimuth of
				// 90 gives 360 and 0 gives 450. Each update rotates a new clone of the cached
				// geometry, so successive angles do not add up. The center of rotation is the
				// first point of the tracked line's first part.
				Angle = 450-Angle;
				m_RotateGeo = m_EditGeo.Clone();
				m_RotateGeo.Rotate(pGeoLine[0][0],Angle);
				DrawGeometry(m_RotateGeo);
			}
			base.Tracking(sender, e);
		}
		//跟踪结束是产生
		public override void Tracked(object sender, SuperMap.UI.TrackedEventArgs e)
		{
			try
			{
				SuperMap.Mapping.Selection[] pSelections= 
					this.m_CurEditorBus.CurMapControl.Map.FindSelection(true);
				if(pSelections.Length == 1)
				{				
					foreach(SuperMap.Mapping.Selection pSel in pSelections)
					{
						if(pSel.Dataset.Name == this.m_CurEditorBus.CurMapControl.ActiveEditableLayer.Dataset.Name)
						{
							if(pSel.Count == 1)
							{
								SuperMap.Data.Recordset  SourceRecordset = pSel.ToRecordset();
								SourceRecordset.MoveFirst();
								SuperMap.Data.Geometry SourceGeometry = SourceRecordset.GetGeometry( );

								//记录编辑历史记录
								m_CurEditorBus.RecordEditHistory(SuperMap.Data.EditType.Modify,SourceGeometry.ID);
								// The edit history entry is written before the record changes.
								// Edit, SetGeometry and Update short-circuit, so a false from any
								// step skips the rest and leads to the message below.
								bool bUpdated = SourceRecordset.Edit() && SourceRecordset.SetGeometry(m_RotateGeo) && SourceRecordset.Update();
								m_CurEditorBus.CurMapControl.Map.Refresh();

								SourceRecordset.Close();
								SourceRecordset.Dispose();
								if (!bUpdated) MessageBox.Show("旋转结果没有保存。", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// Runs after both success and error, so the preview and the cached geometry are
			// cleared before the next drag.
			DoClean();
			base.Tracked(sender, e);
		}
		//右键结束旋转工具
		public override void MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// Assigning null through the bus unchecks this tool's menu item and button and
				// switches the map to panning.
				m_CurEditorBus.CurEditorTool = null;
				DoClean();
			}
			base.MouseUp(sender, e);
		}
		//显示目标
		private void DrawGeometry(SuperMap.Data.Geometry pGeo)
		{
			try
			{
				SuperMap.Data.GeoStyle pStyle = new SuperMap.Data.GeoStyle();
				pStyle.FillSymbolID = 1;
				pStyle.LineWidth = 0.1;
				pStyle.LineColor = System.Drawing.Color.Blue;
				pGeo.Style = pStyle;
				// One tracking-layer slot is reused for every update instead of adding a new
				// object each time.
				if(m_TempTrackingGeoIdx != -1)
					m_CurEditorBus.CurMapControl.Map.TrackingLayer.Set(m_TempTrackingGeoIdx,pGeo);
				else
					m_TempTrackingGeoIdx = m_CurEditorBus.CurMapControl.Map.TrackingLayer.Add(pGeo,"OffsetGeo");
				m_CurEditorBus.CurMapControl.Map.RefreshTrackingLayer();
			}
			catch (System.Exception)
			{
			}
		}
		//清除临时跟踪图层机和编辑变量
		private void DoClean()
		{
			if(m_TempTrackingGeoIdx != -1)
				m_CurEditorBus.CurMapControl.Map.TrackingLayer.Remove(m_TempTrackingGeoIdx);
			// The tracking layer is refreshed even when no preview was added.
			m_CurEditorBus.CurMapControl.Map.RefreshTrackingLayer();
			m_EditGeo = null;
			m_TempTrackingGeoIdx = -1;
		}	
	}
}
