// SuperMap Objects .NET 的替身（stand-in，见 README.md）：几何运算，交给 NetTopologySuite 计算。
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;

namespace SuperMap.Data
{
    /// <summary>
    /// 几何运算（计算所得的点按一个很小的容限比较）
    /// </summary>
    public static class Geometrist
    {
        private const double Tolerance = 1e-6;
        private static readonly GeometryFactory s_Factory = new GeometryFactory();

        /// <summary>
        /// 点到直线 start-end 的垂足
        /// </summary>
        public static Point2D ComputePerpendicularPosition(Point2D point, Point2D start, Point2D end)
        {
            Coordinate c = new LineSegment(ToCoordinate(start), ToCoordinate(end)).Project(ToCoordinate(point));
            return new Point2D(c.X, c.Y);
        }

        /// <summary>
        /// 点在线段 start-end 上（替身不处理延长线，isExtended 不起作用）
        /// </summary>
        public static bool IsPointOnLine(Point2D point, Point2D start, Point2D end, bool isExtended)
        {
            return new LineSegment(ToCoordinate(start), ToCoordinate(end)).Distance(ToCoordinate(point)) <= Tolerance;
        }

        public static double Distance(Geometry geometry1, Geometry geometry2)
        {
            return ToNts(geometry1).Distance(ToNts(geometry2));
        }

        /// <summary>
        /// 两线内部相交（穿越）
        /// </summary>
        public static bool HasCross(Geometry geometry1, Geometry geometry2)
        {
            return ToNts(geometry1).Crosses(ToNts(geometry2));
        }

        /// <summary>
        /// 一个对象落在另一个对象上（如点在线上）
        /// </summary>
        public static bool HasTouch(Geometry geometry1, Geometry geometry2)
        {
            return ToNts(geometry1).IsWithinDistance(ToNts(geometry2), Tolerance);
        }

        /// <summary>
        /// 两条折线的交点
        /// </summary>
        public static Point2D[] IntersectPolyLine(Point2Ds line1, Point2Ds line2)
        {
            NetTopologySuite.Geometries.Geometry crossing = ToLineString(line1).Intersection(ToLineString(line2));
            return crossing.Coordinates.Select(c => new Point2D(c.X, c.Y)).ToArray();
        }

        internal static NetTopologySuite.Geometries.Geometry ToNts(Geometry geometry)
        {
            if (geometry is GeoPoint)
                return s_Factory.CreatePoint(ToCoordinate(geometry.m_Parts[0][0]));
            if (geometry is GeoLine)
                return geometry.m_Parts.Count == 1 ? (NetTopologySuite.Geometries.Geometry)ToLineString(geometry.m_Parts[0])
                    : s_Factory.CreateMultiLineString(geometry.m_Parts.Select(ToLineString).ToArray());
            if (geometry is GeoRegion)
                return s_Factory.CreateMultiPolygon(geometry.m_Parts.Select(p => s_Factory.CreatePolygon(
                    p.m_Items.Concat(p.m_Items.Take(1)).Select(ToCoordinate).ToArray())).ToArray());
            return s_Factory.CreateMultiPointFromCoords(geometry.m_Parts.SelectMany(p => p.m_Items).Select(ToCoordinate).ToArray());
        }

        private static LineString ToLineString(Point2Ds points)
        {
            List<Coordinate> coordinates = points.m_Items.Select(ToCoordinate).ToList();
            if (coordinates.Count == 1)
                coordinates.Add(coordinates[0]);    //只剩一个节点的线按两个重合的节点计算
            return s_Factory.CreateLineString(coordinates.ToArray());
        }

        private static Coordinate ToCoordinate(Point2D point)
        {
            return new Coordinate(point.X, point.Y);
        }
    }
}
