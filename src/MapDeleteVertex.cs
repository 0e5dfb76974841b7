/*
 * Removes one vertex from the single selected line or region when an edit on handle value 2048
 * begins with this tool active. EditHandleBegin requires exactly one selection holding one record
 * from the active editable layer's dataset. It deletes the vertex given by the event's first point
 * index in the event's part, records a Modify in the edit history and writes the geometry back,
 * showing failures in a message box. It then marks the handle edit as cancelled, and a
 * right-button release clears the bus's current tool.
 */
using System;
using System.Drawing;
using SuperMap.Data;
using SuperMap.Mapping;
using SuperMap.UI;
using Action = SuperMap.UI.Action;
using System.Windows.Forms;

namespace MapEditFrame
{
    /// <summary>
    /// 删除节点
    /// </summary>
    public class MapDeleteVertex : EditorToolBase
    {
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
        public override Action DefaultAction
        {
            get
            {
                return m_DefaultAction;
            }
        }
        private string m_EnName = "";
        private string m_ChsName = "";
        private string m_Tip = "";
        private Bitmap m_Image = null;
        private Color m_TransparentColor = Color.White;
        private Action m_DefaultAction = (Action)0;

        public MapDeleteVertex()
        {
            m_EnName = "MapDeleteVertex";
            m_ChsName = "删除节点";
            m_Tip = "删除节点:在可编辑图层中删除对象的节点。";
            m_Image = ResModify.DeleteVertex;
            m_TransparentColor = Color.Transparent;
            m_DefaultAction = (Action)54;
        }

        /// <summary>
        /// A right-button release sets the current tool to null before the base handler runs,
        /// whatever else is happening.
        /// </summary>
        public override void MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                //使用工具条时，有可能未选择工具时点击右键存在异常
                m_CurEditorBus.CurEditorTool = null;
            }
            base.MouseUp(sender, e);
        }

        public override void EditHandleBegin(object sender, EditHandleEventArgs e)
        {
            // Only handle value 2048 is handled here; every other handle goes straight to the base
            // handler unchanged.
            if (e.Handle == 2048)
            {
                //单击顶点
                Selection[] pSelections = m_CurEditorBus.CurMapControl.Map.FindSelection(true);
                // Exactly one selection is required, so the loop below runs at most once.
                if (pSelections.Length == 1)
                {
                    foreach (Selection pSel in pSelections)
                    {
                        Layer pLayer = m_CurEditorBus.CurMapControl.ActiveEditableLayer;
                        if (pSel.Dataset.Name == pLayer.Dataset.Name)//单选中选择集的数据集与当前可编辑图层数据集相同
                        {
                            if (pSel.Count == 1)//单选中选择集记录集数目为1
                            {
                                Recordset pRecordset = pSel.ToRecordset();
                                pRecordset.MoveFirst();
                                Geometry pGeo = pRecordset.GetGeometry();
                                try
                                {
                                    // Only the first entry of PointIndexs is used, even if the
                                    // event lists several points.
                                    int pIndex = e.PointIndexs[0];
                                    if (pGeo.Type == GeometryType.GeoRegion)
                                    {
                                        GeoRegion pRegion = pGeo as GeoRegion;
                                        // Index 0 of a region part is never removed, yet the
                                        // history entry and write-back below still run with the
                                        // unchanged geometry.
                                        if (pIndex != 0) pRegion[e.PartIndex].Remove(pIndex);
                                    }
                                    else if (pGeo.Type == GeometryType.GeoLine)
                                    {
                                        GeoLine pLine = pGeo as GeoLine;
                                        // Line vertices have no such guard, so any index,
                                        // including 0, is removed.
                                        pLine[e.PartIndex].Remove(pIndex);
                                    }
                                    // The Modify entry is recorded before the write, so it is
                                    // logged even when Edit, SetGeometry or Update returns false.
                                    m_CurEditorBus.RecordEditHistory(EditType.Modify, pGeo.ID);
                                    // The && chain stops at the first step that returns false, so
                                    // SetGeometry and Update run only after Edit succeeds.
                                    if (!(pRecordset.Edit() && pRecordset.SetGeometry(pGeo) && pRecordset.Update()))
                                        MessageBox.Show("节点没有删除。", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                pRecordset.Close();
                                pRecordset.Dispose();
                                m_CurEditorBus.CurMapControl.Map.Refresh();
                                // Set on every path through a matching single-record selection,
                                // including paths where the removal or write failed.
                                e.Cancel = true;
                            }
                        }
                    }
                }
            }
            base.EditHandleBegin(sender, e);
        }

    }
}
