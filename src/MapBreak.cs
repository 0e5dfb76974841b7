/*
 * Splits a selected line object into two at the point nearest to where the pointer last was.
 * MouseMove keeps the pointer position current in map coordinates. When the selection is a single
 * record from the active editable layer's dataset, GeometrySelectChanged opens a recordset and
 * wraps DoBreak in an edit-history batch, ending the batch on success and cancelling it otherwise.
 * DoBreak finds the break point and replaces the record with two new ones that keep the old
 * attribute values. DrawLine shows the two pieces on the tracking layer under fixed tags, which
 * GeometrySelectChanged clears whenever the selection is not a single object.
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
    /// 打断
    /// </summary>
    public class MapBreak : EditorToolBase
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
        /// <summary>
        /// Updated on every mouse move, not only on clicks; the value it holds when the selection
        /// changes is the position DoBreak projects onto the line.
        /// </summary>
        private Point2D m_MouseClickMapPoint = new Point2D();

        public MapBreak()
        {
            m_EnName = "MapBreak";
            m_ChsName = "打断";
            m_Tip = "打断:在要打断的线对象的相应坐标位置上点击一下，就可打断该对象。";
            m_Image = ResModify.Break;
            m_TransparentColor = System.Drawing.Color.Transparent;
            m_DefaultAction = (Action)7;
        }

        public  override  void MouseMove(object sender, MouseEventArgs  e)
        {
            // Pixel coordinates are converted to map coordinates here so DoBreak can compare them
            // directly with the line's vertices.
            m_MouseClickMapPoint = m_CurEditorBus.CurMapControl.Map.PixelToMap(new Point(e.X, e.Y));
            base.MouseMove(sender, e);
        }

        public override void GeometrySelectChanged(object sender, GeometrySelectChangedEventArgs e)
        {
            try
            {
                Selection[] pSelections = m_CurEditorBus.CurMapControl.Map.FindSelection(true);
                // When no object or several objects are selected, the previous break highlight is
                // removed by its tracking-layer tags. With exactly one, the old highlight stays
                // until DrawLine replaces it.
                if (pSelections.Length != 1)
                {
                    //若选择集选中多个则清除之前地图tracking图层上参考线
                    int m = m_CurEditorBus.CurMapControl.Map.TrackingLayer.IndexOf("BreakLine1");
                    if (m != -1) m_CurEditorBus.CurMapControl.Map.TrackingLayer.Remove(m);
                    int n = m_CurEditorBus.CurMapControl.Map.TrackingLayer.IndexOf("BreakLine2");
                    if (n != -1) m_CurEditorBus.CurMapControl.Map.TrackingLayer.Remove(n);
                }
                //选择集
                foreach (Selection pSel in pSelections)
                {
                    // Datasets are matched by name only, and selections from other layers are
                    // skipped.
                    if (pSel.Dataset.Name == m_CurEditorBus.CurMapControl.ActiveEditableLayer.Dataset.Name)//单选中选择集的数据集与当前可编辑图层数据集相同
                    {
                        if (pSel.Count == 1)//单选中选择集记录集数目为1
                        {
                            Recordset pRecordset = pSel.ToRecordset();
                            pRecordset.MoveFirst();
                            Geometry pGeo = pRecordset.GetGeometry();
                            //事务处理
                            m_CurEditorBus.CurEditHistory.BatchBegin();
                            if (DoBreak(pRecordset, pGeo))
                            {
                                m_CurEditorBus.CurEditHistory.BatchEnd();
                                m_CurEditorBus.NoticeBatchEditFinished();
                            }
                            else
                                m_CurEditorBus.CurEditHistory.BatchCancel();
                            // The recordset is closed after both outcomes; an exception thrown
                            // before this point skips it and lands in the empty catch below.
                            pRecordset.Close();
                            pRecordset.Dispose();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached whether or not a break happened, including after a swallowed exception.
            base.GeometrySelectChanged(sender, e);
        }

        private  bool DoBreak(Recordset pRecordset, Geometry pGeoBreak)
        {
            try
            {
                // A geometry that is not a GeoLine casts to null, so the first PartCount access
                // throws and the catch returns false.
                GeoLine  pGeoLine = pGeoBreak as GeoLine;
                int index = -1;
                int part = 0;
                Point2D breakPoint = new Point2D();
                // Search state: part and index locate the segment that starts at vertex index, and
                // breakPoint is the projected point on that segment.
                double minDistance = double.MaxValue;

                // find point at selected line, on the segment nearest to the click.
                for (int k = 0; k < pGeoLine.PartCount; k++)
                for (int i = 0; i < pGeoLine[k].Count - 1; i++)
                {
                    Point2D p1 = pGeoLine[k][i];
                    Point2D p2 = pGeoLine[k][i + 1];

                    // point at line.
                    Point2D p = Geometrist.ComputePerpendicularPosition(m_MouseClickMapPoint, p1, p2);
                    double distance = Geometrist.Distance(new GeoPoint(p), new GeoPoint(m_MouseClickMapPoint));

                    // Only projections that fall on the segment count. Among those the closest to
                    // the pointer wins, and a later segment replaces an earlier one only when it
                    // is strictly closer.
                    if (Geometrist.IsPointOnLine(p, p1, p2, false) && distance < minDistance)
                    {
                        index = i;
                        part = k;
                        breakPoint = p;
                        minDistance = distance;
                    }
                }

                // No segment qualified, for example when the pointer lies beyond both ends of a
                // one-segment line, so nothing is changed and the caller cancels the batch.
                if (index == -1 || breakPoint.IsEmpty == true)
                    return false;

                // create line one and line two.
                Point2Ds lineOnePoint = new Point2Ds();
                Point2Ds lineTwoPoint = new Point2Ds();
                // Example: breaking a part P0,P1,P2,P3 on segment index 1 gives line one P0,P1,B
                // and line two B,P2,P3, so both halves share the break point B.
                for (int i = 0; i <= index; i++)
                {
                    lineOnePoint.Add(pGeoLine[part][i]);
                }
                lineOnePoint.Add(breakPoint);
                lineTwoPoint.Add(breakPoint);

                for (int i = index + 1; i < pGeoLine[part].Count; i++)
                {
                    lineTwoPoint.Add(pGeoLine[part][i]);
                }

                // Parts before the broken part are appended to line one and parts after it to line
                // two, so every original part ends up in exactly one of the new objects.
                GeoLine lineOne = new GeoLine(lineOnePoint);
                GeoLine lineTwo = new GeoLine(lineTwoPoint);
                //其他子对象随打断点前后的一段保留
                for (int k = 0; k < pGeoLine.PartCount; k++)
                    if (k != part) (k < part ? lineOne : lineTwo).AddPart(pGeoLine[k]);

                //进行编辑历史记录
                m_CurEditorBus.RecordEditHistory(EditType.Delete, pGeoBreak.ID);

                //保留原始对象的属性值，赋给两个新对象
                FieldInfos pFieldInfos = pRecordset.GetFieldInfos();
                // Values are read before Delete removes the record, and position i matches
                // pFieldInfos[i], so each value is written back to the same field.
                object[] pValues = new object[pRecordset.FieldCount];
                for (int i = 0; i < pValues.Length; i++)
                    pValues[i] = pRecordset.GetFieldValue(i);

                //原始几何删除
                pRecordset.Delete();
                //线对象一增加
                pRecordset.AddNew(lineOne);
                // System fields are skipped; every other field gets the original value, so both
                // halves keep the source object's attributes.
                for (int i = 0; i < pValues.Length; i++)
                    if (!pFieldInfos[i].IsSystemField) pRecordset.SetFieldValue(pFieldInfos[i].Name, pValues[i]);
                pRecordset.Update();

                //进行编辑历史记录
                m_CurEditorBus.RecordEditHistory(EditType.Add, pRecordset.GetGeometry().ID);

                //线对象二增加
                pRecordset.AddNew(lineTwo);
                for (int i = 0; i < pValues.Length; i++)
                    if (!pFieldInfos[i].IsSystemField) pRecordset.SetFieldValue(pFieldInfos[i].Name, pValues[i]);
                pRecordset.Update();

                //进行编辑历史记录
                m_CurEditorBus.RecordEditHistory(EditType.Add, pRecordset.GetGeometry().ID);

                //画对象
                DrawLine(lineOne, "BreakLine1", Color.Red);
                // Line one is drawn red and line two blue, each replacing any earlier drawing with
                // the same tag.
                DrawLine(lineTwo, "BreakLine2", Color.Blue);

                //刷新
                m_CurEditorBus.CurMapControl.Map.Refresh();
                return true;
            }
            catch (Exception)
            {
                // Discards the pending record edit and reports failure so the caller cancels the
                // history batch.
                pRecordset.CancelUpdate();
                return false;
            }
        }

        /// <summary>
        /// Styles the geometry in place with a 0.1-wide line in the given colour and adds it to the
        /// tracking layer under strTag. Any existing entry with that tag is removed first, so each
        /// tag holds at most one geometry added here; errors are ignored.
        /// </summary>
        private  void DrawLine(Geometry pGeo, string strTag, Color pColor)
        {
            try
            {
                GeoStyle pGeoStyle = new GeoStyle();
                pGeoStyle.LineWidth = 0.1;
                pGeoStyle.LineColor = pColor;
                pGeo.Style = pGeoStyle;
                int index = m_CurEditorBus.CurMapControl.Map.TrackingLayer.IndexOf(strTag);
                if (index != -1) m_CurEditorBus.CurMapControl.Map.TrackingLayer.Remove(index);
                m_CurEditorBus.CurMapControl.Map.TrackingLayer.Add(pGeo, strTag);
            }
            catch (Exception)
            { }
        }
    }
}
