// SuperMap Objects .NET 的替身（stand-in，见 README.md）：地图控件的枚举、事件参数和事件委托。
using System;
using System.Windows.Forms;
using SuperMap.Data;

namespace SuperMap.UI
{
    /// <summary>
    /// 地图控件的操作；Select2 = 7 与 VertexEdit = 54 的值被工具直接引用
    /// </summary>
    public enum Action
    {
        /// <summary>
        /// Holds the control's action enum, its event arguments and its delegate types. Members
        /// after Select2 count up implicitly from 8, so inserting one shifts every later value
        /// except VertexEdit, which is fixed at 54. Most argument classes carry no data. Those that
        /// do are filled through internal constructors, and Cancel and FollowingCursor are the only
        /// properties a handler can set.
        /// </summary>
        Null = 0,
        Select = 1,
        Pan = 2,
        ZoomIn = 3,
        ZoomOut = 4,
        ZoomFree = 5,
        Pan2 = 6,
        Select2 = 7,
        ZoomFree2,
        SelectLine,
        SelectRectangle,
        SelectCircle,
        SelectRegion,
        Measure,
        MeasureDistance,
        MeasureArea,
        MeasureAngle,
        CreatePoint,
        CreateLine,
        CreatePolyline,
        CreateEllipseArc,
        CreateArc3P,
        CreateCardinal,
        CreateFreePolyline,
        CreateBSpline,
        CreateCurve,
        CreateParallel,
        CreateRect,
        CreateRoundRect,
        CreatePolygon,
        CreateEllipse,
        CreateOblique,
        CreateCircleAngle,
        CreateCircle,
        CreateCircle2P,
        CreateCircle3P,
        CreateParallelogram,
        CreateText,
        CreateAlongLineText,
        ReservedExtendToLine,
        SuperMapDefined,
        VertexEdit = 54
    }

    public enum TrackMode
    {
        Edit,
        EditEPS,
        Track,
        Text
    }

    public enum SelectionMode
    {
        ContainPoint,
        Intersect,
        Include
    }

    public enum InteractionMode
    {
        EditAndHotEventResponsible
    }

    public class ActionChangedEventArgs : EventArgs
    {
    }

    public class ActionCursorChangingEventArgs : EventArgs
    {
        public Cursor FollowingCursor { get; set; }
    }

    /// <summary>
    /// 编辑柄事件：Handle 为 2048 时是节点
    /// </summary>
    public class EditHandleEventArgs : EventArgs
    {
        internal EditHandleEventArgs(int handle, int[] pointIndexs, int partIndex)
        {
            Handle = handle;
            PointIndexs = pointIndexs;
            PartIndex = partIndex;
        }

        public int Handle { get; private set; }
        public int[] PointIndexs { get; private set; }
        public int PartIndex { get; private set; }
        public bool Cancel { get; set; }
    }

    public class GeometryEventArgs : EventArgs
    {
        internal GeometryEventArgs(int id)
        {
            ID = id;
        }

        public int ID { get; private set; }
        public bool Cancel { get; set; }
    }

    public class GeometrySelectedEventArgs : EventArgs
    {
    }

    public class GeometrySelectChangedEventArgs : EventArgs
    {
    }

    public class PointInputEventArgs : EventArgs
    {
    }

    /// <summary>
    /// 跟踪中：已输入的点加光标处的线，末段的方位角（度，自北顺时针），长度与面积
    /// </summary>
    public class TrackingEventArgs : EventArgs
    {
        internal TrackingEventArgs(Geometry geometry, double currentAzimuth, double totalLength, double totalArea)
        {
            Geometry = geometry;
            CurrentAzimuth = currentAzimuth;
            TotalLength = totalLength;
            TotalArea = totalArea;
        }

        public Geometry Geometry { get; private set; }
        public double CurrentAzimuth { get; private set; }
        public double TotalLength { get; private set; }
        public double TotalArea { get; private set; }
    }

    public class TrackedEventArgs : EventArgs
    {
        internal TrackedEventArgs(Geometry geometry)
        {
            Geometry = geometry;
        }

        public Geometry Geometry { get; private set; }
    }

    public class MapOpenedEventArgs : EventArgs
    {
    }

    public class MapClosedEventArgs : EventArgs
    {
    }

    public class MapDrawnEventArgs : EventArgs
    {
    }

    public delegate void ActionChangedEventHandler(object sender, ActionChangedEventArgs e);
    public delegate void ActionCursorChangingEventHandler(object sender, ActionCursorChangingEventArgs e);
    public delegate void EditHandleEventHandler(object sender, EditHandleEventArgs e);
    public delegate void GeometryEventHandler(object sender, GeometryEventArgs e);
    public delegate void GeometrySelectedEventHandler(object sender, GeometrySelectedEventArgs e);
    public delegate void GeometrySelectChangedEventHandler(object sender, GeometrySelectChangedEventArgs e);
    public delegate void PointInputEventHandler(object sender, PointInputEventArgs e);
    public delegate void TrackingEventHandler(object sender, TrackingEventArgs e);
    public delegate void TrackedEventHandler(object sender, TrackedEventArgs e);
    public delegate void UndoneEventHandler(object sender, EventArgs e);
    public delegate void RedoneEventHandler(object sender, EventArgs e);
    public delegate void MapOpenedEventHandler(object sender, MapOpenedEventArgs e);
    public delegate void MapClosedEventHandler(object sender, MapClosedEventArgs e);
    public delegate void MapDrawnEventHandler(object sender, MapDrawnEventArgs e);
}
