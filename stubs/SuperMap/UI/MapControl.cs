// SuperMap Objects .NET 的替身（stand-in，见 README.md）：地图控件。
// 代替引擎的绘制与交互：朴素地画出图层、选择集和跟踪图层，把鼠标和键盘输入按当前操作（Action）变为编辑框架使用的事件。
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SuperMap.Data;
using SuperMap.Mapping;

namespace SuperMap.UI
{
    public class MapControl : Control
    {
        private const int VertexHandle = 2048;    //节点编辑柄

        private Map m_Map;
        private Action m_Action = Action.Null;
        private List<Point2D> m_Points = new List<Point2D>();    //正在跟踪的点
        private Point m_LastMouse = new Point(-1, -1);
        private Point m_DownMouse;                               //左键按下的位置
        private bool m_HandlePressed = false;                    //本次按下落在编辑柄上
        private Geometry m_EditGeometry = null;                  //正在拖动节点的对象
        private DatasetVector m_EditDataset = null;
        private int m_EditPart;
        private int m_EditIndex;
        private bool m_EditMoved;

        #region 事件
        public event ActionChangedEventHandler ActionChanged;
        public event ActionCursorChangingEventHandler ActionCursorChanging;
        public event EditHandleEventHandler EditHandleBegin;
        public event EditHandleEventHandler EditHandleMove;
        public event EditHandleEventHandler EditHandleFinish;
        public event GeometryEventHandler GeometryAdded;
        public event GeometryEventHandler GeometryModifying;
        public event GeometryEventHandler GeometryModified;
        public event GeometryEventHandler GeometryDeleting;
        public event GeometryEventHandler GeometryDeleted;
        public event GeometrySelectedEventHandler GeometrySelected;
        public event GeometrySelectChangedEventHandler GeometrySelectChanged;
        public event PointInputEventHandler PointInputed;
        public event TrackingEventHandler Tracking;
        public event TrackedEventHandler Tracked;
        public event UndoneEventHandler Undone;    //替身不做撤销、重做，仅声明
        public event RedoneEventHandler Redone;
        #endregion

        public MapControl()
        {
            m_Map = new Map(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            TrackMode = TrackMode.Edit;
            SelectionMode = SelectionMode.Intersect;
            SelectionPixelTolerance = 3;
        }

        #region 属性
        public Map Map
        {
            get { return m_Map; }
        }

        public Action Action
        {
            get { return m_Action; }
            set
            {
                m_Action = value;
                m_Points.Clear();
                if (ActionChanged != null)
                    ActionChanged(this, new ActionChangedEventArgs());
                ActionCursorChangingEventArgs args = new ActionCursorChangingEventArgs();
                // Every action starts with the default cursor unless an ActionCursorChanging
                // handler replaces it. SuperMap instead supplies a cursor suited to the action,
                // such as a hand for panning.
                args.FollowingCursor = Cursors.Default;
                if (ActionCursorChanging != null)
                    ActionCursorChanging(this, args);
                Cursor = args.FollowingCursor;
                Invalidate();
            }
        }

        public TrackMode TrackMode { get; set; }
        public SelectionMode SelectionMode { get; set; }
        /// <summary>
        /// InteractionMode, MarginPanEnabled and IsWaitCursorEnabled are only stored and never read
        /// in this stub, so setting them changes nothing. In SuperMap, MarginPanEnabled pans the
        /// map when the cursor nears the control's edge, and IsWaitCursorEnabled shows a wait
        /// cursor while the map draws.
        /// </summary>
        public InteractionMode InteractionMode { get; set; }
        public int SelectionPixelTolerance { get; set; }
        public bool MarginPanEnabled { get; set; }
        public bool IsWaitCursorEnabled { get; set; }

        /// <summary>
        /// 选择容限（地图单位）
        /// </summary>
        public double SelectionTolerance
        {
            get { return SelectionPixelTolerance * m_Map.Resolution; }
        }

        /// <summary>
        /// 第一个可编辑图层
        /// </summary>
        public Layer ActiveEditableLayer
        {
            get { return m_Map.Layers.FirstOrDefault(l => l.IsEditable); }
        }

        private bool IsTrackingAction
        {
            get
            {
                string name = m_Action.ToString();
                return name.StartsWith("Create") || name.StartsWith("Measure") || (name.StartsWith("Select") && m_Action != Action.Select && m_Action != Action.Select2);
            }
        }
        #endregion

        #region 鼠标和键盘
        protected override void OnMouseMove(MouseEventArgs e)
        {
            Point last = m_LastMouse;
            m_LastMouse = e.Location;
            base.OnMouseMove(e);
            if (e.Location == last)
                return;    //Mono 在每次按下、松开之后送来同一点的移动：不算移动
            Point2D point = m_Map.PixelToMap(e.Location);
            bool dragging = e.Button == MouseButtons.Left;
            if (dragging && m_EditGeometry != null)
                MoveVertex(point);
            else if (dragging && (m_Action == Action.Pan || m_Action == Action.Pan2))
            {
                Point2D center = m_Map.Center;
                center.Offset((last.X - e.X) * m_Map.Resolution, (e.Y - last.Y) * m_Map.Resolution);
                m_Map.Center = center;
                RefreshIf(m_Action == Action.Pan2);
            }
            else if (dragging && (m_Action == Action.ZoomFree || m_Action == Action.ZoomFree2))
            {
                m_Map.Scale *= Math.Pow(2, (last.Y - e.Y) / 100.0);
                RefreshIf(m_Action == Action.ZoomFree2);
            }
            else if (m_Points.Count > 0)
                RaiseTracking(point);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            //按下之前，光标先移到按下的位置
            if (e.Location != m_LastMouse)
                OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, e.X, e.Y, 0));
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;
            Point2D point = m_Map.PixelToMap(e.Location);
            m_DownMouse = e.Location;
            m_HandlePressed = m_Action == Action.VertexEdit && BeginVertexEdit(point);
            if (IsTrackingAction && e.Clicks == 1)
            {
                m_Points.Add(point);
                if (PointInputed != null)
                    PointInputed(this, new PointInputEventArgs());
                if (m_Action == Action.CreatePoint || m_Action == Action.CreateText)
                    EndTrack();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left)
                return;
            Point2D point = m_Map.PixelToMap(e.Location);
            if (m_EditGeometry != null)
                EndVertexEdit();
            else if (m_HandlePressed)
                m_HandlePressed = false;
            else if (m_Action == Action.Select || m_Action == Action.Select2 || m_Action == Action.ReservedExtendToLine || m_Action == Action.VertexEdit)
                SelectAt(point);
            else if (m_Action == Action.Pan || m_Action == Action.Pan2 || m_Action == Action.ZoomFree || m_Action == Action.ZoomFree2)
                m_Map.Refresh();
            else if (m_Action == Action.ZoomIn || m_Action == Action.ZoomOut)
            {
                Rectangle2D box = Rectangle2D.Of(new[] { m_Map.PixelToMap(m_DownMouse), point }), view = m_Map.ViewBounds;
                if (Math.Abs(e.X - m_DownMouse.X) <= 4 && Math.Abs(e.Y - m_DownMouse.Y) <= 4)
                {
                    m_Map.Center = point;
                    m_Map.Scale *= m_Action == Action.ZoomIn ? 2 : 0.5;
                }
                else if (m_Action == Action.ZoomIn)
                    m_Map.ViewBounds = box;    //拉框放大：显示框的范围
                else
                {
                    m_Map.Center = box.Center;    //拉框缩小：当前视图缩进框内
                    m_Map.Scale *= Math.Max(box.Width / view.Width, box.Height / view.Height);
                }
                m_Map.Refresh();
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (e.Button == MouseButtons.Left && m_Points.Count > 0)
                EndTrack();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Delete)
                DeleteSelection();
        }

        private void RefreshIf(bool refreshMap)
        {
            if (refreshMap)
                m_Map.Refresh();
            else
                Invalidate();
        }
        #endregion

        #region 选择
        /// <summary>
        /// 点选：容限内有对象的最上面的图层中最近的对象，空处则清空选择
        /// </summary>
        private void SelectAt(Point2D point)
        {
            GeoPoint target = new GeoPoint(point);
            Layer hitLayer = null;
            int hitID = 0;
            double best = SelectionTolerance;
            foreach (Layer layer in m_Map.Layers.Where(l => l.IsVisible && l.IsSelectable))
            {
                foreach (KeyValuePair<int, Record> pair in layer.m_Selection.Dataset.Records)
                {
                    double distance = Geometrist.Distance(pair.Value.Geometry, target);
                    if (distance <= best)
                    {
                        best = distance;
                        hitLayer = layer;
                        hitID = pair.Key;
                    }
                }
                if (hitLayer != null)
                    break;
            }
            SetSelection(hitLayer == null ? new Layer[0] : new[] { hitLayer }, (id, geometry) => id == hitID);
        }

        /// <summary>
        /// 用所画的形状选择：相交、包含对象或包含对象的内点（SelectionMode）
        /// </summary>
        private void SelectIn(NetTopologySuite.Geometries.Geometry shape)
        {
            SetSelection(m_Map.Layers.Where(l => l.IsVisible && l.IsSelectable), (id, geometry) =>
            {
                NetTopologySuite.Geometries.Geometry target = Geometrist.ToNts(geometry);
                return SelectionMode == SelectionMode.Include ? shape.Covers(target)
                    : SelectionMode == SelectionMode.ContainPoint ? shape.Covers(target.InteriorPoint) : shape.Intersects(target);
            });
        }

        /// <summary>
        /// 设置选择集；选中的对象有变化时才引发 GeometrySelectChanged
        /// </summary>
        private void SetSelection(IEnumerable<Layer> layers, Func<int, Geometry, bool> match)
        {
            List<int>[] before = m_Map.Layers.Select(l => l.m_Selection.Existing.ToList()).ToArray();
            foreach (Layer layer in m_Map.Layers)
                layer.m_Selection.m_IDs.Clear();
            foreach (Layer layer in layers)
                layer.m_Selection.m_IDs.AddRange(layer.m_Selection.Dataset.Records.Where(p => match(p.Key, p.Value.Geometry)).Select(p => p.Key));
            if (GeometrySelected != null)
                GeometrySelected(this, new GeometrySelectedEventArgs());
            if (GeometrySelectChanged != null && m_Map.Layers.Where((l, i) => !new HashSet<int>(before[i]).SetEquals(l.m_Selection.Existing)).Any())
                GeometrySelectChanged(this, new GeometrySelectChangedEventArgs());
            Invalidate();
        }
        #endregion

        #region 编辑
        /// <summary>
        /// 在可编辑图层唯一选中对象的节点上按下：引发 EditHandleBegin，未被取消则开始拖动该节点
        /// </summary>
        private bool BeginVertexEdit(Point2D point)
        {
            Selection[] selections = m_Map.FindSelection(true);
            if (selections.Length != 1 || selections[0].Count != 1 || !m_Map.Layers.Any(l => l.IsEditable && l.m_Selection == selections[0]))
                return false;
            Recordset recordset = selections[0].ToRecordset();
            Geometry geometry = recordset.GetGeometry();
            for (int part = 0; part < geometry.m_Parts.Count; part++)
            {
                int index = geometry.m_Parts[part].m_Items.FindIndex(p => p.DistanceTo(point) <= SelectionTolerance);
                if (index < 0)
                    continue;
                EditHandleEventArgs args = new EditHandleEventArgs(VertexHandle, new[] { index }, part);
                if (EditHandleBegin != null)
                    EditHandleBegin(this, args);
                if (!args.Cancel)
                {
                    m_EditGeometry = geometry;
                    m_EditDataset = selections[0].Dataset;
                    m_EditPart = part;
                    m_EditIndex = index;
                    m_EditMoved = false;
                }
                return true;
            }
            return false;
        }

        private void MoveVertex(Point2D point)
        {
            if (!m_EditMoved)
            {
                GeometryEventArgs args = new GeometryEventArgs(m_EditGeometry.ID);
                if (GeometryModifying != null)
                    GeometryModifying(this, args);
                if (args.Cancel)
                {
                    m_EditGeometry = null;
                    if (GeometryModified != null)
                        GeometryModified(this, args);
                    return;
                }
                m_EditMoved = true;
            }
            m_EditGeometry.m_Parts[m_EditPart][m_EditIndex] = point;
            if (EditHandleMove != null)
                EditHandleMove(this, new EditHandleEventArgs(VertexHandle, new[] { m_EditIndex }, m_EditPart));
            Invalidate();
        }

        private void EndVertexEdit()
        {
            Geometry geometry = m_EditGeometry;
            m_EditGeometry = null;
            m_HandlePressed = false;
            if (!m_EditMoved)
                return;
            Recordset recordset = m_EditDataset.Query("SmID=" + geometry.ID, CursorType.Dynamic);
            recordset.Edit();
            recordset.SetGeometry(geometry);
            recordset.Update();
            if (EditHandleFinish != null)
                EditHandleFinish(this, new EditHandleEventArgs(VertexHandle, new[] { m_EditIndex }, m_EditPart));
            if (GeometryModified != null)
                GeometryModified(this, new GeometryEventArgs(geometry.ID));
            m_Map.Refresh();
        }

        /// <summary>
        /// Delete 键：删除可编辑图层中选中的对象，每个对象先引发可取消的 GeometryDeleting
        /// </summary>
        private void DeleteSelection()
        {
            Layer layer = ActiveEditableLayer;
            if (layer == null || layer.m_Selection.Count == 0)
                return;
            foreach (int id in layer.m_Selection.Existing)
            {
                GeometryEventArgs args = new GeometryEventArgs(id);
                if (GeometryDeleting != null)
                    GeometryDeleting(this, args);
                if (!args.Cancel)
                    layer.m_Selection.Dataset.Query("SmID=" + id, CursorType.Dynamic).Delete();
                if (GeometryDeleted != null)
                    GeometryDeleted(this, args);
            }
            m_Map.Refresh();
        }
        #endregion

        #region 跟踪
        private void RaiseTracking(Point2D cursor)
        {
            Point2Ds points = new Point2Ds(m_Points);
            points.Add(cursor);
            Point2D last = m_Points[m_Points.Count - 1];
            double azimuth = (Math.Atan2(cursor.X - last.X, cursor.Y - last.Y) * 180 / Math.PI + 360) % 360;
            double length = 0, area = 0;
            for (int i = 0; i < points.Count; i++)
            {
                Point2D p = points[i], q = points[(i + 1) % points.Count];
                if (i + 1 < points.Count)
                    length += p.DistanceTo(q);
                area += p.X * q.Y - q.X * p.Y;
            }
            if (Tracking != null)
                Tracking(this, new TrackingEventArgs(new GeoLine(points), azimuth, length, Math.Abs(area) / 2));
            Invalidate();
        }

        /// <summary>
        /// 结束跟踪：生成形状；编辑模式下的绘制操作把它加入可编辑图层
        /// </summary>
        private void EndTrack()
        {
            Point2Ds points = new Point2Ds(m_Points);
            m_Points.Clear();
            Geometry geometry;
            Layer layer = ActiveEditableLayer;
            bool adding = (TrackMode == TrackMode.Edit || TrackMode == TrackMode.EditEPS) && layer != null
                && (layer.Dataset.Type == DatasetType.Point || layer.Dataset.Type == DatasetType.Line || layer.Dataset.Type == DatasetType.Region);
            DatasetType type = adding ? layer.Dataset.Type : m_Action == Action.CreatePoint ? DatasetType.Point : DatasetType.Line;
            if (m_Action == Action.CreateText)
                geometry = new GeoText(points[0], "");
            else if (m_Action == Action.CreateAlongLineText)
                geometry = new GeoCompound(new GeoText(points[0], ""), new GeoCardinal(points));
            else if (!m_Action.ToString().StartsWith("Create"))
            {
                geometry = new GeoLine(points);
                if (m_Action.ToString().StartsWith("Select"))
                {
                    NetTopologySuite.Geometries.Geometry shape = Geometrist.ToNts(geometry);
                    if (m_Action == Action.SelectCircle)    //第一点为圆心，最后一点在圆周上
                        shape = Geometrist.ToNts(new GeoPoint(points[0])).Buffer(points[0].DistanceTo(points[points.Count - 1]));
                    else if (m_Action == Action.SelectRectangle)
                        shape = shape.Envelope;
                    else if (m_Action == Action.SelectRegion && points.Count > 2)
                        shape = Geometrist.ToNts(new GeoRegion(new[] { points }));
                    SelectIn(shape);
                }
            }
            else
            {
                geometry = Dataset.NewGeometry(type, new List<Point2Ds> { points });
                if (adding)
                {
                    Recordset recordset = ((DatasetVector)layer.Dataset).GetRecordset(true, CursorType.Dynamic);
                    recordset.AddNew(geometry);
                    recordset.Update();
                    geometry = recordset.GetGeometry();
                    if (GeometryAdded != null)
                        GeometryAdded(this, new GeometryEventArgs(geometry.ID));
                    m_Map.Refresh();
                }
            }
            if (Tracked != null)
                Tracked(this, new TrackedEventArgs(geometry));
            Invalidate();
        }
        #endregion

        #region 绘制
        /// <summary>
        /// 朴素地画出可见图层（选中的加粗）、跟踪图层和正在跟踪的线，最后让 Paint 的订阅者画在上面
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Of each layer's style only the line colour is used, and every layer is drawn as
            // outlines, dots or text. SuperMap renders full styles, symbols and themes.
            e.Graphics.Clear(BackColor);
            for (int i = m_Map.Layers.Count - 1; i >= 0; i--)
            {
                Layer layer = m_Map.Layers[i];
                if (!layer.IsVisible || (layer.MinVisibleScale > 0 && m_Map.Scale < layer.MinVisibleScale) || (layer.MaxVisibleScale > 0 && m_Map.Scale > layer.MaxVisibleScale))
                    continue;    //只在可见比例尺范围内绘制（0 为不限）
                List<int> selected = layer.m_Selection.m_IDs;
                foreach (KeyValuePair<int, Record> pair in layer.m_Selection.Dataset.Records)
                {
                    bool isSelected = selected.Contains(pair.Key);
                    DrawGeometry(e.Graphics, pair.Value.Geometry, isSelected ? Color.Cyan : layer.AdditionalSetting.Style.LineColor, isSelected ? 3 : 1);
                }
            }
            foreach (Geometry geometry in m_Map.TrackingLayer.m_Geometries)
                DrawGeometry(e.Graphics, geometry, geometry.Style == null ? Color.Black : geometry.Style.LineColor, 2);
            if (m_EditGeometry != null)
                DrawGeometry(e.Graphics, m_EditGeometry, Color.Magenta, 1);
            if (m_Points.Count > 0)
                DrawGeometry(e.Graphics, new GeoLine(new Point2Ds(m_Points.Concat(new[] { m_Map.PixelToMap(m_LastMouse) }))), Color.Gray, 1);
            base.OnPaint(e);
        }

        private void DrawGeometry(Graphics graphics, Geometry geometry, Color color, float width)
        {
            using (Pen pen = new Pen(color, width))
            using (Brush brush = new SolidBrush(color))
            {
                for (int i = 0; i < geometry.m_Parts.Count; i++)
                {
                    PointF[] points = geometry.m_Parts[i].m_Items.Select(p => m_Map.MapToPixel(p)).ToArray();
                    if (geometry is GeoText)
                        graphics.DrawString(((GeoText)geometry)[i].Text, Font, brush, points[0]);
                    else if (points.Length == 1)
                        graphics.FillEllipse(brush, points[0].X - 3, points[0].Y - 3, 6, 6);
                    else if (geometry is GeoRegion && points.Length > 2)
                        graphics.DrawPolygon(pen, points);
                    else if (points.Length > 1)
                        graphics.DrawLines(pen, points);
                }
            }
        }
        #endregion
    }
}
