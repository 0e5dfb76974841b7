/*
 * Implements a two-step trim editing tool: the first single geometry picked in the active editable
 * layer becomes the base line, and each later single pick there is cut back to where it crosses
 * that base line. MouseMove keeps the pointer's map position, and GeometrySelectChanged later
 * treats that position as the click point. The base line is copied into m_BaseGeoline and drawn on
 * the tracking layer under the tag "TrimBaseLine". DoTrim computes the shortened line, and
 * GeometrySelectChanged records edit history and writes the result to the recordset. A selection
 * change that leaves zero or several selections clears the base line, so the next pick starts
 * over.
 */
using System;
using System.Collections.Generic;
using SuperMap.UI;
using SuperMap.Data;
using System.Drawing;
using System.Windows.Forms;
using SuperMap.Mapping;

namespace MapEditFrame
{
    /// <summary>
    /// 编辑地图,修剪。 
    /// </summary>
    public class MapTrim:EditorToolBase
    {
        private string m_EnName = "";
        private string m_ChsName = "";
        private string m_Tip = "";
        private Bitmap m_Image = null;
        private Color m_TransparentColor = Color.White;
        private SuperMap.UI.Action m_DefaultAction = SuperMap.UI.Action.Null;

        /// <summary>
        /// Null means the next single pick becomes the base line; otherwise it holds a copy of that
        /// line, and each later pick is trimmed against it.
        /// </summary>
        private SuperMap.Data.Geometry m_BaseGeoline = null;
        /// <summary>
        /// Pointer position in map coordinates, refreshed on every mouse move. When a selection
        /// change arrives it is where the user clicked, and DoTrim uses it to choose which side of
        /// the crossing to cut away.
        /// </summary>
        private SuperMap.Data.Point2D m_MouseClickMapPoint = new Point2D();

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

        public MapTrim()
        {
            m_EnName = "MapTrim";
            m_ChsName = "修剪";
            m_Tip = "修剪:在图上首先选择基线，再选择要修剪的线。";
            m_Image = ResModify.Trim;
            m_TransparentColor = Color.Transparent;
            // Select2 starts the map control in a selection action, so the tool's steps arrive
            // through GeometrySelectChanged.
            m_DefaultAction = SuperMap.UI.Action.Select2;
        }

        public override void MouseMove(object sender, MouseEventArgs e)
        {
            m_MouseClickMapPoint = m_CurEditorBus.CurMapControl.Map.PixelToMap(new Point(e.X, e.Y));

            base.MouseMove(sender, e);
        }

        public override void GeometrySelectChanged(object sender, GeometrySelectChangedEventArgs e)
        {
            Recordset pRecordset = null;
            try
            {
                // Selections are gathered across layers. Zero or several selections reset the
                // tool, removing the drawn base line and forgetting it.
                Selection[] Selects = m_CurEditorBus.CurMapControl.Map.FindSelection(true);
                if (Selects.Length != 1)
                {
                    int NIndex = m_CurEditorBus.CurMapControl.Map.TrackingLayer.IndexOf("TrimBaseLine");
                    if (NIndex != -1)
                        m_CurEditorBus.CurMapControl.Map.TrackingLayer.Remove(NIndex);

                    m_BaseGeoline = null;
                }
                foreach (Selection pSelection in Selects)
                {
                    // The code acts only on a selection from the active editable layer's dataset
                    // that holds exactly one record.
                    if (pSelection.Dataset.Name == m_CurEditorBus.CurMapControl.ActiveEditableLayer.Dataset.Name)
                    {
                        if (pSelection.Count == 1)
                        {
                            pRecordset = pSelection.ToRecordset();
                            pRecordset.MoveFirst();
                            Geometry pCutGeo = pRecordset.GetGeometry();
                            if (m_BaseGeoline == null)
                            {
                                // The cast requires the first pick to be a line; any other
                                // geometry throws and is handled by the catch block, which leaves
                                // the base line unset.
                                m_BaseGeoline = new GeoLine((GeoLine)pCutGeo);
                                DrawBaseLine();
                            }
                            else
                            {
                                // A null from DoTrim means nothing is written. The base line stays
                                // set, so further picks keep trimming against it.
                                Geometry pGeo = DoTrim(pCutGeo);
                                if (pGeo != null)
                                {
                                    // History is recorded under the geometry's ID before the
                                    // recordset is changed.
                                    m_CurEditorBus.RecordEditHistory(EditType.Modify, pGeo.ID);
                                    pRecordset.Edit();
                                    pRecordset.SetGeometry(pGeo);
                                    pRecordset.Update();
                                    m_CurEditorBus.CurMapControl.Map.Refresh();
                                }
                            }

                            pRecordset.Close();
                            pRecordset.Dispose();
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // Releases the recordset when any step fails; the base handler below still runs in
                // both cases.
                if (pRecordset != null)
                {
                    pRecordset.Close();
                    pRecordset.Dispose();
                }
            }

            base.GeometrySelectChanged(sender, e);
        }

        //绘制基线
        private void DrawBaseLine()
        {
            try
            {
                GeoStyle pGeoStyle = new GeoStyle();
                pGeoStyle.LineWidth = 1;
                pGeoStyle.LineColor = Color.Blue;
                m_BaseGeoline.Style = pGeoStyle;
                //解决轨迹图层中基线不删除的问题
                int NIndex = m_CurEditorBus.CurMapControl.Map.TrackingLayer.IndexOf("TrimBaseLine");
                if (NIndex != -1)
                    m_CurEditorBus.CurMapControl.Map.TrackingLayer.Remove(NIndex);
                m_CurEditorBus.CurMapControl.Map.TrackingLayer.Add(m_BaseGeoline, "TrimBaseLine");
                m_CurEditorBus.CurMapControl.Map.Refresh();
            }
            catch (System.Exception)
            {
            }
        }

        //修剪
        private Geometry DoTrim(Geometry pTrimGeo)
        {
            try
            {
                // Without a crossing the geometry is returned unchanged, and the caller still
                // writes it back.
                if (Geometrist.HasCross(pTrimGeo, m_BaseGeoline))
                {
                    GeoLine pGeoBase = m_BaseGeoline as GeoLine;
                    GeoLine pGeoTrim = pTrimGeo as GeoLine;
                    // Only the first part of each line is intersected. More than one crossing
                    // point makes the cut ambiguous, so nothing is trimmed.
                    Point2D[] pPointCorPs = Geometrist.IntersectPolyLine(pGeoBase[0], pGeoTrim[0]);
                    if (pPointCorPs.Length > 1)
                        return null;
                    GeoPoint pCorgeoPoint = new GeoPoint(pPointCorPs[0]);
                    Point2Ds pPointsTrim = pGeoTrim[0];
                    int hitIndex = -1;
                    int corIndex = 0;
                    bool IsForward = true;
                    // Walks each segment of the trim line. hitIndex ends as the last segment under
                    // the click, judged by whether the click's perpendicular foot lies on that
                    // segment within the selection tolerance. corIndex ends as the last segment
                    // that touches the crossing point.
                    for (int i = 0; i < pPointsTrim.Count - 1; i++)
                    {
                        Point2Ds pPoints = new Point2Ds();
                        pPoints.Add(pPointsTrim[i]);
                        pPoints.Add(pPointsTrim[i + 1]);
                        GeoLine pGeoLine = new GeoLine(pPoints);
                        GeoPoint pPoint = new GeoPoint(m_MouseClickMapPoint);
                        Point2D pPerpendicularPoint = Geometrist.ComputePerpendicularPosition(m_MouseClickMapPoint, pPoints[0], pPoints[1]);
                        if (pGeoLine.HitTest(pPerpendicularPoint, m_CurEditorBus.CurMapControl.SelectionTolerance))
                        {
                            hitIndex = i;
                        }
                        if (Geometrist.HasTouch(pCorgeoPoint,pGeoLine))
                        {
                            corIndex = i;
                        }

                        // When the click and the crossing fall on the same segment, their
                        // distances from the segment's start decide the side: a click nearer the
                        // start gives IsForward true, a farther click gives false, and a tie
                        // returns null.
                        if (hitIndex == corIndex && corIndex == i)
                        {
                            GeoPoint pStaticPoint = new GeoPoint(pPoints[0]);
                            double MouseClick2StaticPointDis = Geometrist.Distance(pStaticPoint, pPoint);
                            double Cor2StaticPointDis = Geometrist.Distance(pStaticPoint, pCorgeoPoint);
                            if (MouseClick2StaticPointDis < Cor2StaticPointDis)
                                IsForward = true;
                            else if (MouseClick2StaticPointDis > Cor2StaticPointDis)
                                IsForward = false;
                            else
                                return null;
                        }
                    }
                    // With no segment under the click the side cannot be told, so nothing is
                    // trimmed.
                    if (hitIndex == -1)
                        return null;
                    //这里对修剪的点确定到点击一端进行修剪
                    if (hitIndex < corIndex)//点击点靠近生成点的第一个点
                    {
                        // The crossing is inserted after the segment's start and everything before
                        // it is dropped, which removes the clicked start side. Example: points
                        // P0,P1,P2,P3 with the crossing X on segment 1 and a click on segment 0
                        // become P0,P1,X,P2,P3, then RemoveRange(0, 2) leaves X,P2,P3.
                        pPointsTrim.Insert(corIndex + 1, pPointCorPs[0]);
                        pPointsTrim.RemoveRange(0, corIndex + 1);
                    }
                    else if (hitIndex == corIndex)
                    {
                        if (IsForward)//点击点靠近生成点的第一个点
                        {
                            pPointsTrim.Insert(corIndex + 1, pPointCorPs[0]);
                            pPointsTrim.RemoveRange(0, corIndex + 1);
                        }
                        else
                        {
                            // A click beyond the crossing on the crossing's own segment keeps the
                            // start side, as in the final branch below.
                            pPointsTrim.Insert(corIndex + 1, pPointCorPs[0]);
                            pPointsTrim.RemoveRange(corIndex + 2, pPointsTrim.Count - corIndex - 2);
                        }
                    }
                    else
                    {
                        // A click past the crossing keeps the start side: the crossing is inserted
                        // and everything after it is dropped. With the same P0..P3 and a click on
                        // segment 2, the list becomes P0,P1,X,P2,P3 and RemoveRange(3, 2) leaves
                        // P0,P1,X.
                        pPointsTrim.Insert(corIndex + 1, pPointCorPs[0]);
                        pPointsTrim.RemoveRange(corIndex + 2, pPointsTrim.Count - corIndex - 2);
                    }
                }

                // pTrimGeo itself is the result, and the caller stores it in the recordset.
                return pTrimGeo;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
