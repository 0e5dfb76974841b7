// SuperMap Objects .NET 的替身（stand-in，见 README.md）：图例读取的专题图和专题图子项，从工作空间文件载入。
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Linq;
using SuperMap.Data;

namespace SuperMap.Mapping
{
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

    public class ThemeUniqueItem
    {
        internal ThemeUniqueItem(XElement xml)
        {
            Caption = (string)xml.Attribute("Caption");
            IsVisible = (bool?)xml.Attribute("Visible") ?? true;
            Style = GeoStyle.FromXml(xml);
        }

        public string Caption { get; set; }
        public bool IsVisible { get; set; }
        public GeoStyle Style { get; set; }
    }

    public class ThemeUnique : Theme
    {
        private List<ThemeUniqueItem> m_Items = new List<ThemeUniqueItem>();

        internal ThemeUnique(XElement xml)
            : base(ThemeType.Unique)
        {
            foreach (XElement xitem in xml.Elements("Item"))
                m_Items.Add(new ThemeUniqueItem(xitem));
        }

        public int Count { get { return m_Items.Count; } }
        public ThemeUniqueItem this[int index] { get { return m_Items[index]; } }
    }

    public class ThemeRangeItem
    {
        internal ThemeRangeItem(XElement xml)
        {
            Caption = (string)xml.Attribute("Caption");
            IsVisible = (bool?)xml.Attribute("Visible") ?? true;
            Style = GeoStyle.FromXml(xml);
        }

        public string Caption { get; set; }
        public bool IsVisible { get; set; }
        public GeoStyle Style { get; set; }
    }

    public class ThemeRange : Theme
    {
        private List<ThemeRangeItem> m_Items = new List<ThemeRangeItem>();

        internal ThemeRange(XElement xml)
            : base(ThemeType.Range)
        {
            foreach (XElement xitem in xml.Elements("Item"))
                m_Items.Add(new ThemeRangeItem(xitem));
        }

        public int Count { get { return m_Items.Count; } }
        public ThemeRangeItem this[int index] { get { return m_Items[index]; } }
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

    public class ThemeGraph : Theme
    {
        private List<ThemeGraphItem> m_Items = new List<ThemeGraphItem>();

        internal ThemeGraph(XElement xml)
            : base(ThemeType.Graph)
        {
            GraphType = (ThemeGraphType)System.Enum.Parse(typeof(ThemeGraphType), (string)xml.Attribute("GraphType") ?? "Bar");
            foreach (XElement xitem in xml.Elements("Item"))
                m_Items.Add(new ThemeGraphItem(xitem));
        }

        public ThemeGraphType GraphType { get; set; }
        public int Count { get { return m_Items.Count; } }
        public ThemeGraphItem this[int index] { get { return m_Items[index]; } }
    }

    public class ThemeGridRangeItem
    {
        internal ThemeGridRangeItem(XElement xml)
        {
            Caption = (string)xml.Attribute("Caption");
            IsVisible = (bool?)xml.Attribute("Visible") ?? true;
            Color = GeoStyle.ColorOf(xml, "Color", Color.Gray);
        }

        public string Caption { get; set; }
        public bool IsVisible { get; set; }
        public Color Color { get; set; }
    }

    public class ThemeGridRange : Theme
    {
        private List<ThemeGridRangeItem> m_Items = new List<ThemeGridRangeItem>();

        internal ThemeGridRange(XElement xml)
            : base(ThemeType.GridRange)
        {
            foreach (XElement xitem in xml.Elements("Item"))
                m_Items.Add(new ThemeGridRangeItem(xitem));
        }

        public int Count { get { return m_Items.Count; } }
        public ThemeGridRangeItem this[int index] { get { return m_Items[index]; } }
    }

    public class ThemeGridUniqueItem
    {
        internal ThemeGridUniqueItem(XElement xml)
        {
            Caption = (string)xml.Attribute("Caption");
            IsVisible = (bool?)xml.Attribute("Visible") ?? true;
            Color = GeoStyle.ColorOf(xml, "Color", Color.Gray);
        }

        public string Caption { get; set; }
        public bool IsVisible { get; set; }
        public Color Color { get; set; }
    }

    public class ThemeGridUnique : Theme
    {
        private List<ThemeGridUniqueItem> m_Items = new List<ThemeGridUniqueItem>();

        internal ThemeGridUnique(XElement xml)
            : base(ThemeType.GridUnique)
        {
            foreach (XElement xitem in xml.Elements("Item"))
                m_Items.Add(new ThemeGridUniqueItem(xitem));
        }

        public int Count { get { return m_Items.Count; } }
        public ThemeGridUniqueItem this[int index] { get { return m_Items[index]; } }
    }
}
