// SuperMap Objects .NET 的替身（stand-in，见 README.md）：图例读取的专题图和专题图子项，从工作空间文件载入。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Xml.Linq;
using SuperMap.Data;

namespace SuperMap.Mapping
{
    /// <summary>
    /// Themes are built from a layer's Theme element. FromXml maps Type to a Unique, Range, Graph,
    /// GridRange or GridUnique theme, and gives null for any other or absent type. Each Item child
    /// becomes one subitem, with its caption, visibility and style or color read from attributes.
    /// ThemeGraph parses GraphType by enum name, so an attribute naming no ThemeGraphType member
    /// makes Enum.Parse throw.
    /// </summary>
    public enum ThemeType
    {
        Custom,
        DotDensity,
        GraduatedSymbol,
        Graph,
        GridRange,
        GridUnique,
        Label,
        Range,
        Unique
    }

    public enum ThemeGraphType
    {
        Area,
        Bar,
        Bar3D,
        Line,
        Pie,
        Pie3D,
        Point,
        Ring,
        Rose,
        Rose3D,
        StackedBar,
        Step
    }

    /// <summary>
    /// 专题图；文件中 &lt;Theme Type=".."&gt; 的每个 &lt;Item&gt; 是一个子项
    /// </summary>
    public abstract class Theme
    {
        private ThemeType m_Type;

        internal Theme(ThemeType type)
        {
            m_Type = type;
        }

        public ThemeType Type
        {
            get { return m_Type; }
        }

        internal static Theme FromXml(XElement xml)
        {
            if (xml == null)
                return null;
            switch ((string)xml.Attribute("Type"))
            {
                case "Unique": return new ThemeUnique(xml);
                case "Range": return new ThemeRange(xml);
                case "Graph": return new ThemeGraph(xml);
                case "GridRange": return new ThemeGridRange(xml);
                case "GridUnique": return new ThemeGridUnique(xml);
                default: return null;
            }
        }
    }

    /// <summary>
    /// 有子项的专题图（替身中各专题图共用）
    /// </summary>
    public abstract class ThemeItems<T> : Theme
    {
        private List<T> m_Items;

        internal ThemeItems(ThemeType type, XElement xml, Func<XElement, T> create)
            : base(type)
        {
            m_Items = xml.Elements("Item").Select(create).ToList();
        }

        public int Count { get { return m_Items.Count; } }
        public T this[int index] { get { return m_Items[index]; } }
    }

    /// <summary>
    /// 以风格显示的子项（替身中矢量单值、分段专题图子项共用）
    /// </summary>
    public abstract class ThemeStyleItem
    {
        internal ThemeStyleItem(XElement xml)
        {
            Caption = (string)xml.Attribute("Caption");
            IsVisible = (bool?)xml.Attribute("Visible") ?? true;
            Style = GeoStyle.FromXml(xml);
        }

        public string Caption { get; set; }
        public bool IsVisible { get; set; }
        public GeoStyle Style { get; set; }
    }

    /// <summary>
    /// 以颜色显示的子项（替身中栅格分段、单值专题图子项共用）
    /// </summary>
    public abstract class ThemeColorItem
    {
        internal ThemeColorItem(XElement xml)
        {
            Caption = (string)xml.Attribute("Caption");
            IsVisible = (bool?)xml.Attribute("Visible") ?? true;
            Color = GeoStyle.ColorOf(xml, "Color", Color.Gray);
        }

        public string Caption { get; set; }
        public bool IsVisible { get; set; }
        public Color Color { get; set; }
    }

    public class ThemeUniqueItem : ThemeStyleItem
    {
        internal ThemeUniqueItem(XElement xml) : base(xml) { }
    }

    public class ThemeUnique : ThemeItems<ThemeUniqueItem>
    {
        internal ThemeUnique(XElement xml) : base(ThemeType.Unique, xml, x => new ThemeUniqueItem(x)) { }
    }

    public class ThemeRangeItem : ThemeStyleItem
    {
        internal ThemeRangeItem(XElement xml) : base(xml) { }
    }

    public class ThemeRange : ThemeItems<ThemeRangeItem>
    {
        internal ThemeRange(XElement xml) : base(ThemeType.Range, xml, x => new ThemeRangeItem(x)) { }
    }

    public class ThemeGridRangeItem : ThemeColorItem
    {
        internal ThemeGridRangeItem(XElement xml) : base(xml) { }
    }

    public class ThemeGridRange : ThemeItems<ThemeGridRangeItem>
    {
        internal ThemeGridRange(XElement xml) : base(ThemeType.GridRange, xml, x => new ThemeGridRangeItem(x)) { }
    }

    public class ThemeGridUniqueItem : ThemeColorItem
    {
        internal ThemeGridUniqueItem(XElement xml) : base(xml) { }
    }

    public class ThemeGridUnique : ThemeItems<ThemeGridUniqueItem>
    {
        internal ThemeGridUnique(XElement xml) : base(ThemeType.GridUnique, xml, x => new ThemeGridUniqueItem(x)) { }
    }

    public class ThemeGraphItem
    {
        internal ThemeGraphItem(XElement xml)
        {
            Caption = (string)xml.Attribute("Caption");
            UniformStyle = GeoStyle.FromXml(xml);
        }

        public string Caption { get; set; }
        public GeoStyle UniformStyle { get; set; }
    }

    /// <summary>
    /// 统计专题图，GraphType 缺省为 Bar
    /// </summary>
    public class ThemeGraph : ThemeItems<ThemeGraphItem>
    {
        internal ThemeGraph(XElement xml)
            : base(ThemeType.Graph, xml, x => new ThemeGraphItem(x))
        {
            GraphType = (ThemeGraphType)Enum.Parse(typeof(ThemeGraphType), (string)xml.Attribute("GraphType") ?? "Bar");
        }

        public ThemeGraphType GraphType { get; set; }
    }
}
