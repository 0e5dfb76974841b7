// SuperMap Objects .NET 的替身（stand-in，见 README.md）：几何对象与风格。
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using NetTopologySuite.LinearReferencing;

namespace SuperMap.Data
{
    public enum GeometryType
    {
        GeoPoint,
        GeoLine,
        GeoRegion,
        GeoText,
        GeoCompound,
        GeoCardinal
    }

    /// <summary>
    /// 几何对象基类：每个子对象是一串节点
    /// </summary>
    public abstract class Geometry
    {
        internal List<Point2Ds> m_Parts = new List<Point2Ds>();
        private int m_ID = 0;
        private GeoStyle m_Style = null;

        public int ID
        {
            get { return m_ID; }
            internal set { m_ID = value; }
        }

        public GeoStyle Style
        {
            get { return m_Style; }
            set { m_Style = value; }
        }

        public abstract GeometryType Type { get; }

        public virtual Geometry Clone()
        {
            Geometry geo = (Geometry)MemberwiseClone();
            geo.m_Parts = m_Parts.ConvertAll(p => new Point2Ds(p.m_Items));
            return geo;
        }

        /// <summary>
        /// 绕基点逆时针旋转（角度，单位：度）
        /// </summary>
        public void Rotate(Point2D basePoint, double angle)
        {
            double r = angle * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
            foreach (Point2Ds part in m_Parts)
            {
                for (int i = 0; i < part.Count; i++)
                {
                    double dx = part[i].X - basePoint.X, dy = part[i].Y - basePoint.Y;
                    part[i] = new Point2D(basePoint.X + dx * cos - dy * sin, basePoint.Y + dx * sin + dy * cos);
                }
            }
        }

        internal Rectangle2D Bounds
        {
            get { return Rectangle2D.Of(m_Parts.SelectMany(p => p.m_Items)); }
        }
    }

    public class GeoPoint : Geometry
    {
        public GeoPoint(Point2D point)
        {
            m_Parts.Add(new Point2Ds(new[] { point }));
        }

        public double X
        {
            get { return m_Parts[0][0].X; }
            set { m_Parts[0][0] = new Point2D(value, Y); }
        }

        public double Y
        {
            get { return m_Parts[0][0].Y; }
            set { m_Parts[0][0] = new Point2D(X, value); }
        }

        public override GeometryType Type
        {
            get { return GeometryType.GeoPoint; }
        }
    }

    /// <summary>
    /// 线对象：索引器返回子对象本身，改动即改动线
    /// </summary>
    public class GeoLine : Geometry
    {
        public GeoLine()
        {
        }

        public GeoLine(Point2Ds points)
        {
            AddPart(points);
        }

        public GeoLine(GeoLine line)
        {
            m_Parts = line.Clone().m_Parts;
            ID = line.ID;
            Style = line.Style;
        }

        public Point2Ds this[int index]
        {
            get { return m_Parts[index]; }
        }

        public int PartCount
        {
            get { return m_Parts.Count; }
        }

        public int AddPart(Point2Ds points)
        {
            m_Parts.Add(new Point2Ds(points.m_Items));
            return m_Parts.Count - 1;
        }

        /// <summary>
        /// 点到线的距离不大于容限
        /// </summary>
        public bool HitTest(Point2D point, double tolerance)
        {
            return Geometrist.Distance(this, new GeoPoint(point)) <= tolerance;
        }

        public override GeometryType Type
        {
            get { return GeometryType.GeoLine; }
        }
    }

    /// <summary>
    /// 面对象：子对象不重复首点，绘制时闭合
    /// </summary>
    public class GeoRegion : Geometry
    {
        internal GeoRegion(IEnumerable<Point2Ds> parts)
        {
            m_Parts.AddRange(parts);
        }

        public Point2Ds this[int index]
        {
            get { return m_Parts[index]; }
        }

        public int PartCount
        {
            get { return m_Parts.Count; }
        }

        public override GeometryType Type
        {
            get { return GeometryType.GeoRegion; }
        }
    }

    /// <summary>
    /// 文本子对象
    /// </summary>
    public class TextPart
    {
        private string m_Text;

        internal TextPart(string text)
        {
            m_Text = text;
        }

        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }

    /// <summary>
    /// 文本对象：每个子对象一个锚点（m_Parts[i][0]）和一段文字
    /// </summary>
    public class GeoText : Geometry
    {
        internal List<TextPart> m_Texts = new List<TextPart>();

        internal GeoText()
        {
        }

        internal GeoText(Point2D anchor, string text)
        {
            AddPart(anchor, text);
        }

        public TextPart this[int index]
        {
            get { return m_Texts[index]; }
        }

        internal void AddPart(Point2D anchor, string text)
        {
            m_Parts.Add(new Point2Ds(new[] { anchor }));
            m_Texts.Add(new TextPart(text));
        }

        public override Geometry Clone()
        {
            GeoText text = (GeoText)base.Clone();
            text.m_Texts = m_Texts.ConvertAll(t => new TextPart(t.Text));
            return text;
        }

        /// <summary>
        /// 沿线文本：每个字一个子对象，沿线等距排列
        /// </summary>
        public static GeoText MakeAlongLineText(string text, GeoLine line)
        {
            NetTopologySuite.Geometries.Geometry path = Geometrist.ToNts(line);
            LengthIndexedLine indexed = new LengthIndexedLine(path);
            double step = text.Length > 1 ? path.Length / (text.Length - 1) : 0;
            GeoText result = new GeoText();
            for (int i = 0; i < text.Length; i++)
            {
                NetTopologySuite.Geometries.Coordinate c = indexed.ExtractPoint(step * i);
                result.AddPart(new Point2D(c.X, c.Y), text[i].ToString());
            }
            return result;
        }

        public override GeometryType Type
        {
            get { return GeometryType.GeoText; }
        }
    }

    /// <summary>
    /// 复合对象
    /// </summary>
    public class GeoCompound : Geometry
    {
        private List<Geometry> m_Items;

        internal GeoCompound(params Geometry[] items)
        {
            m_Items = new List<Geometry>(items);
        }

        public Geometry this[int index]
        {
            get { return m_Items[index]; }
        }

        public override GeometryType Type
        {
            get { return GeometryType.GeoCompound; }
        }
    }

    /// <summary>
    /// Cardinal 曲线：经过全部控制点
    /// </summary>
    public class GeoCardinal : Geometry
    {
        internal GeoCardinal(Point2Ds points)
        {
            m_Parts.Add(new Point2Ds(points.m_Items));
        }

        /// <summary>
        /// 转为折线，每两控制点之间 segmentCount 段
        /// </summary>
        public GeoLine ConvertToLine(int segmentCount)
        {
            List<Point2D> c = m_Parts[0].m_Items;
            Point2Ds result = new Point2Ds(c.Take(1));
            for (int i = 0; i + 1 < c.Count; i++)
            {
                Point2D p0 = c[Math.Max(i - 1, 0)], p1 = c[i], p2 = c[i + 1], p3 = c[Math.Min(i + 2, c.Count - 1)];
                for (int k = 1; k <= segmentCount; k++)
                {
                    double t = (double)k / segmentCount;
                    result.Add(new Point2D(Spline(p0.X, p1.X, p2.X, p3.X, t), Spline(p0.Y, p1.Y, p2.Y, p3.Y, t)));
                }
            }
            return new GeoLine(result);
        }

        private static double Spline(double a, double b, double c, double d, double t)
        {
            return 0.5 * (2 * b + (c - a) * t + (2 * a - 5 * b + 4 * c - d) * t * t + (3 * b - a - 3 * c + d) * t * t * t);
        }

        public override GeometryType Type
        {
            get { return GeometryType.GeoCardinal; }
        }
    }

    public enum FillGradientMode
    {
        None,
        Linear,
        Radial,
        Conical,
        Square
    }

    /// <summary>
    /// 几何风格
    /// </summary>
    public class GeoStyle
    {
        private Color m_LineColor = Color.Black;
        private double m_LineWidth = 0.1;
        private int m_LineSymbolID = 0;
        private int m_MarkerSymbolID = 0;
        private int m_FillSymbolID = 0;
        private Color m_FillForeColor = Color.FromArgb(189, 235, 255);
        private Color m_FillBackColor = Color.White;
        private bool m_FillBackOpaque = false;
        private FillGradientMode m_FillGradientMode = FillGradientMode.None;

        public Color LineColor { get { return m_LineColor; } set { m_LineColor = value; } }
        public double LineWidth { get { return m_LineWidth; } set { m_LineWidth = value; } }
        public int LineSymbolID { get { return m_LineSymbolID; } set { m_LineSymbolID = value; } }
        public int MarkerSymbolID { get { return m_MarkerSymbolID; } set { m_MarkerSymbolID = value; } }
        public int FillSymbolID { get { return m_FillSymbolID; } set { m_FillSymbolID = value; } }
        public Color FillForeColor { get { return m_FillForeColor; } set { m_FillForeColor = value; } }
        public Color FillBackColor { get { return m_FillBackColor; } set { m_FillBackColor = value; } }
        public bool FillBackOpaque { get { return m_FillBackOpaque; } set { m_FillBackOpaque = value; } }
        public FillGradientMode FillGradientMode { get { return m_FillGradientMode; } set { m_FillGradientMode = value; } }

        /// <summary>
        /// 从工作空间文件的元素属性读取风格（缺省的属性取默认值）
        /// </summary>
        internal static GeoStyle FromXml(XElement xml)
        {
            GeoStyle style = new GeoStyle();
            style.LineColor = ColorOf(xml, "LineColor", style.LineColor);
            style.LineWidth = (double?)xml.Attribute("LineWidth") ?? style.LineWidth;
            style.LineSymbolID = (int?)xml.Attribute("LineSymbolID") ?? 0;
            style.FillForeColor = ColorOf(xml, "FillForeColor", style.FillForeColor);
            style.FillSymbolID = (int?)xml.Attribute("FillSymbolID") ?? 0;
            return style;
        }

        internal static Color ColorOf(XElement xml, string name, Color defaultColor)
        {
            XAttribute attr = xml.Attribute(name);
            return attr == null ? defaultColor : ColorTranslator.FromHtml(attr.Value);
        }
    }
}
