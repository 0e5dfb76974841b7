// SuperMap Objects .NET 的替身（stand-in，见 README.md）：二维点、点串和矩形。
using System;
using System.Collections.Generic;

namespace SuperMap.Data
{
    /// <summary>
    /// 二维点（值类型）
    /// </summary>
    public struct Point2D
    {
        private double m_X;
        private double m_Y;

        public Point2D(double x, double y)
        {
            m_X = x;
            m_Y = y;
        }

        public double X
        {
            get { return m_X; }
            set { m_X = value; }
        }

        public double Y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }

        /// <summary>
        /// 未赋值的点（坐标均为 0）
        /// </summary>
        public bool IsEmpty
        {
            get { return m_X == 0 && m_Y == 0; }
        }

        public void Offset(double dx, double dy)
        {
            m_X += dx;
            m_Y += dy;
        }

        internal double DistanceTo(Point2D p)
        {
            return Math.Sqrt((p.m_X - m_X) * (p.m_X - m_X) + (p.m_Y - m_Y) * (p.m_Y - m_Y));
        }
    }

    /// <summary>
    /// 二维点串（可变列表）
    /// </summary>
    public class Point2Ds
    {
        internal List<Point2D> m_Items = new List<Point2D>();

        public Point2Ds()
        {
        }

        internal Point2Ds(IEnumerable<Point2D> points)
        {
            m_Items.AddRange(points);
        }

        public int Count
        {
            get { return m_Items.Count; }
        }

        public Point2D this[int index]
        {
            get { return m_Items[index]; }
            set { m_Items[index] = value; }
        }

        public int Add(Point2D point)
        {
            m_Items.Add(point);
            return m_Items.Count - 1;
        }

        public bool Insert(int index, Point2D point)
        {
            m_Items.Insert(index, point);
            return true;
        }

        public bool Remove(int index)
        {
            m_Items.RemoveAt(index);
            return true;
        }

        public int RemoveRange(int index, int count)
        {
            m_Items.RemoveRange(index, count);
            return count;
        }

        public void Clear()
        {
            m_Items.Clear();
        }
    }

    /// <summary>
    /// 二维矩形（值类型），Top 为最大的 y
    /// </summary>
    public struct Rectangle2D
    {
        private double m_Left;
        private double m_Bottom;
        private double m_Right;
        private double m_Top;

        public Rectangle2D(Point2D leftBottom, Point2D rightTop)
            : this(leftBottom.X, leftBottom.Y, rightTop.X, rightTop.Y)
        {
        }

        internal Rectangle2D(double left, double bottom, double right, double top)
        {
            m_Left = left;
            m_Bottom = bottom;
            m_Right = right;
            m_Top = top;
        }

        public double Left { get { return m_Left; } }
        public double Bottom { get { return m_Bottom; } }
        public double Right { get { return m_Right; } }
        public double Top { get { return m_Top; } }
        public double Width { get { return m_Right - m_Left; } }
        public double Height { get { return m_Top - m_Bottom; } }

        internal Point2D Center
        {
            get { return new Point2D((m_Left + m_Right) / 2, (m_Bottom + m_Top) / 2); }
        }

        public bool Contains(Point2D point)
        {
            return point.X >= m_Left && point.X <= m_Right && point.Y >= m_Bottom && point.Y <= m_Top;
        }

        /// <summary>
        /// 包含全部点的最小矩形
        /// </summary>
        internal static Rectangle2D Of(IEnumerable<Point2D> points)
        {
            double l = double.MaxValue, b = double.MaxValue, r = double.MinValue, t = double.MinValue;
            foreach (Point2D p in points)
            {
                l = Math.Min(l, p.X);
                b = Math.Min(b, p.Y);
                r = Math.Max(r, p.X);
                t = Math.Max(t, p.Y);
            }
            return l > r ? new Rectangle2D() : new Rectangle2D(l, b, r, t);
        }

        public static bool operator ==(Rectangle2D a, Rectangle2D b)
        {
            return a.m_Left == b.m_Left && a.m_Bottom == b.m_Bottom && a.m_Right == b.m_Right && a.m_Top == b.m_Top;
        }

        public static bool operator !=(Rectangle2D a, Rectangle2D b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Rectangle2D && this == (Rectangle2D)obj;
        }

        public override int GetHashCode()
        {
            return m_Left.GetHashCode() ^ m_Top.GetHashCode();
        }
    }
}
