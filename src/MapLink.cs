/*
 * Joins two line objects that the user selects one after the other in the active editable layer
 * into a single line. Selection-change events drive the process. The first single selection is
 * remembered in m_LinkPreGeometry, and a later single selection of a different object triggers
 * DoLink inside an edit-history batch. DoLink orders both point sequences so their closest ends
 * meet, writes the joined line into the first object's record and deletes the second record. The
 * batch is committed only when both steps succeed.
 */
using System;

using SuperMap.Data;
using SuperMap.UI;
using System.Drawing;
using System.Windows.Forms;
using SuperMap.Mapping;


namespace MapEditFrame
{
    /// <summary>
    /// 连接线编辑命令
    /// </summary>
    public class MapLink : EditorToolBase
    {
        public override string EnName
        {
            get { return m_EnName; }
        }

        public override string ChsName
        {
            get { return m_ChsName; }
        }

        public override string Tip
        {
            get { return m_Tip; }
        }

        public override Bitmap Image
        {
            get { return m_Image; }
        }

        public override Color TransparentColor
        {
            get { return m_TransparentColor; }
        }

        public override SuperMap.UI.Action DefaultAction
        {
            get { return m_DefaultAction; }
        }

        //命令英文名
        private string m_EnName = "";
        //命令中文名
        private string m_ChsName = "";
        //命令提示文本
        private string m_Tip = "";

        //命令按钮图标
        private Bitmap m_Image = null;
        //按钮图标透明色
        private Color m_TransparentColor = Color.White;
        //默认操作
        private SuperMap.UI.Action m_DefaultAction = SuperMap.UI.Action.Null;

        //首次选择的Geometry
        private Geometry m_LinkPreGeometry = null;

        /// <summary>
        /// 缺省构造函数
        /// </summary>
        public MapLink()
        {
            m_EnName = "MapLink";
            m_ChsName = "连接";
            m_Tip = "连接:将先后选择的两个线对象连接成一个线对象。";
            m_Image = MapEditFrame.ResModify.Link;
            m_TransparentColor = System.Drawing.Color.Transparent;
            m_DefaultAction = SuperMap.UI.Action.ReservedExtendToLine;
        }

        /// <summary>
        /// 选中集变化事件
        /// </summary>
        /// <param name="e"></param>
        public override void GeometrySelectChanged(object sender, GeometrySelectChangedEventArgs e)
        {
            try
            {
                Selection[] pSels = m_CurEditorBus.CurMapControl.Map.FindSelection(true);
                // Any selection count other than one forgets the remembered first line, so the
                // pick sequence restarts.
                if (pSels.Length != 1) m_LinkPreGeometry = null;
                foreach (Selection pSel in pSels)
                {
                    // Only selections from the active editable layer's dataset, matched by name,
                    // take part.
                    if (pSel.Dataset.Name == m_CurEditorBus.CurMapControl.ActiveEditableLayer.Dataset.Name)
                    {
                        // Selecting several objects at once neither remembers nor links anything,
                        // and the remembered line is kept.
                        if (pSel.Count == 1)
                        {
                            Recordset pRecordset = pSel.ToRecordset();
                            pRecordset.MoveFirst();

                            Geometry pGeometry = pRecordset.GetGeometry();
                            // The first pick, or a second pick of the same object by ID, only
                            // stores the geometry; the recordset is closed here because no link
                            // follows.
                            if (m_LinkPreGeometry == null || m_LinkPreGeometry.ID == pGeometry.ID)
                            {
                                m_LinkPreGeometry = pGeometry; pRecordset.Close(); pRecordset.Dispose();
                            }
                            else
                            {
                                // The modify and the delete made in DoLink are recorded inside one
                                // history batch, which is cancelled if the link fails.
                                m_CurEditorBus.CurEditHistory.BatchBegin();
                                // DoLink closes pRecordset itself on every path. On failure the
                                // remembered first line is kept, so the next selection tries again
                                // against it.
                                if (DoLink(pRecordset, pGeometry))
                                {
                                    m_CurEditorBus.CurEditHistory.BatchEnd();
                                    m_CurEditorBus.NoticeBatchEditFinished();
                                }
                                else
                                    m_CurEditorBus.CurEditHistory.BatchCancel();

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error restarts the pick sequence and is shown to the user.
                m_LinkPreGeometry = null;
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The base handler runs after the link logic, whether or not a link happened.
            base.GeometrySelectChanged(sender, e);
        }

        /// <summary>
        /// 连线(限于两个结点)
        /// </summary>
        /// <param name="pRecordset"></param>
        /// <param name="pLineGeo"></param>
        /// <returns></returns>
        private bool DoLink(Recordset pRecordset, Geometry pLineGeo)
        {
            try
            {
                Point2Ds pPoint2Ds = new Point2Ds();
                // A geometry that is not a line casts to null, so the endpoint access below throws
                // and DoLink returns false. Only part 0 of each line is used.
                GeoLine pSourceGeoLine = m_LinkPreGeometry as GeoLine;
                GeoLine pTargetGeoLine = pLineGeo as GeoLine;

                GeoPoint pSourceHeadPoint = new GeoPoint(pSourceGeoLine[0][0]);
                GeoPoint pTargetHeadPoint = new GeoPoint(pTargetGeoLine[0][0]);
                GeoPoint pSourceTailPoint = new GeoPoint(pSourceGeoLine[0][pSourceGeoLine[0].Count - 1]);
                GeoPoint pTargetTailPoint = new GeoPoint(pTargetGeoLine[0][pTargetGeoLine[0].Count - 1]);

                double dHeadHeadDist = Geometrist.Distance(pSourceHeadPoint, pTargetHeadPoint);
                double dHeadTailDist = Geometrist.Distance(pSourceHeadPoint, pTargetTailPoint);
                double dTailHeadDist = Geometrist.Distance(pSourceTailPoint, pTargetHeadPoint);
                double dTailTailDist = Geometrist.Distance(pSourceTailPoint, pTargetTailPoint);
                bool isHead = false;
                bool isTail = false;

                // isHead is set when the source's head is at least as near the target as its tail
                // is; the source is then reversed so its head sits at the join. Example: source
                // (0,0)-(10,0) and target (11,0)-(20,0) give HH 11, HT 20, TH 1, TT 10; min(11,20)
                // is greater than min(1,10), so the source stays forward.
                if ((dHeadHeadDist <= dTailHeadDist && dHeadHeadDist <= dTailTailDist) || (dHeadTailDist <= dTailHeadDist && dHeadTailDist <= dTailTailDist)) isHead = true;
                // isTail mirrors this for the target: the target is reversed so its tail comes
                // first. In the example, min(HT 20, TT 10) is greater than min(HH 11, TH 1), so
                // the target stays forward, giving (0,0),(10,0),(11,0),(20,0).
                if ((dHeadTailDist <= dHeadHeadDist && dHeadTailDist <= dTailHeadDist) || (dTailTailDist <= dHeadHeadDist && dTailTailDist <= dTailHeadDist)) isTail = true;

                if (isHead)
                {
                    for (int i = pSourceGeoLine[0].Count - 1; i >= 0; --i)
                        pPoint2Ds.Add(pSourceGeoLine[0][i]);
                }
                else
                {
                    for (int i = 0; i < pSourceGeoLine[0].Count; ++i)
                        pPoint2Ds.Add(pSourceGeoLine[0][i]);
                }

                if (isTail)
                {
                    for (int i = pTargetGeoLine[0].Count - 1; i >= 0; --i)
                        pPoint2Ds.Add(pTargetGeoLine[0][i]);
                }
                else
                {
                    for (int i = 0; i < pTargetGeoLine[0].Count; ++i)
                        pPoint2Ds.Add(pTargetGeoLine[0][i]);
                }

                //修改记录，成功后才删除pTargetGeoLine对应记录
                DatasetVector pLineDataset = pRecordset.Dataset as DatasetVector;
                // The source keeps its ID and receives the merged geometry; its history entry is
                // recorded before the write.
                m_CurEditorBus.RecordEditHistory(EditType.Modify, pSourceGeoLine.ID);
                GeoLine pGeoline = new GeoLine(pPoint2Ds);
                // The source record is re-queried by SmID with a dynamic cursor so it can be
                // edited, since its stored geometry came from a recordset that is already closed.
                Recordset pSourceRecordset = pLineDataset.Query("SmID=" + pSourceGeoLine.ID.ToString(), CursorType.Dynamic);
                // The && chain short-circuits: if Edit fails, no geometry is set and Update is not
                // called.
                bool bUpdated = pSourceRecordset.Edit() && pSourceRecordset.SetGeometry(pGeoline) && pSourceRecordset.Update();
                pSourceRecordset.Close();
                pSourceRecordset.Dispose();
                // Returning before the delete leaves the target record intact, and the caller
                // cancels the batch.
                if (!bUpdated) return false;

                m_CurEditorBus.RecordEditHistory(EditType.Delete, pTargetGeoLine.ID);
                // pRecordset is still on the target's record from the caller's MoveFirst, so this
                // deletes the second line.
                pRecordset.Delete();
                // Clearing the remembered line means the next selection starts a new pair.
                m_LinkPreGeometry = null;

                m_CurEditorBus.CurMapControl.Map.Refresh();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // The recordset is closed on every path, including the early return and
                // exceptions, so the caller must not use it after DoLink.
                pRecordset.Close();
                pRecordset.Dispose();
            }
        }

    }
}
