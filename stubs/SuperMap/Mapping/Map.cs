// SuperMap Objects .NET 的替身（stand-in，见 README.md）：地图、图层、选择集和跟踪图层。
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using SuperMap.Data;
using SuperMap.UI;

namespace SuperMap.Mapping
{
    /// <summary>
    /// 地图：在工作空间的数据集上建自己的图层；视图的中心、比例尺与控件像素大小一起决定范围
    /// </summary>
    public class Map
    {
        /// <summary>
        /// The map keeps no extent of its own. ViewBounds is derived from Center, Scale and the
        /// control's client size, floored at one pixel, with MetersPerPixel turning Scale into map
        /// units per pixel. Setting ViewBounds picks the larger width or height ratio so the whole
        /// rectangle fits; for example, 1000 by 500 units in 500 by 500 pixels gives resolution 2
        /// and Scale (0.0254/96)/2. A zero-size rectangle leaves Scale unchanged. Open rebuilds the
        /// layers from the workspace's stored map element and fits the view to their datasets'
        /// bounds. PixelToMap and MapToPixel invert each other, with pixel y growing downward.
        /// </summary>
        private const double MetersPerPixel = 0.0254 / 96;    //屏幕上一个像素的长度（米），地图单位为米

        private MapControl m_Control;
        private Workspace m_Workspace = null;
        private string m_Name = "";
        private List<Layer> m_Layers = new List<Layer>();
        private TrackingLayer m_TrackingLayer = new TrackingLayer();
        private Point2D m_Center = new Point2D();
        private double m_Scale = 1.0 / 10000;

        public event MapOpenedEventHandler Opened;
        public event MapClosedEventHandler Closed;
        public event MapDrawnEventHandler Drawn;

        internal Map(MapControl control)
        {
            m_Control = control;
        }

        #region 属性
        public Workspace Workspace
        {
            get { return m_Workspace; }
            set { m_Workspace = value; }
        }

        public string Name
        {
            get { return m_Name; }
        }

        public List<Layer> Layers
        {
            get { return m_Layers; }
        }

        public TrackingLayer TrackingLayer
        {
            get { return m_TrackingLayer; }
        }

        //显示属性：保存并读回，替身的绘制不使用它们
        public double Angle { get; set; }
        public bool IsAntialias { get; set; }
        public bool IsMarkerAngleFixed { get; set; }
        public bool IsTextAngleFixed { get; set; }
        public bool IsTextOrientationFixed { get; set; }
        public bool IsOverlapDisplayed { get; set; }
        public double MaxVisileTextSize { get; set; }
        public double MinVisibleTextSize { get; set; }
        public int MaxVisibleVertex { get; set; }

        public Point2D Center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        /// <summary>
        /// 比例尺，1:N 即 1/N
        /// </summary>
        public double Scale
        {
            get { return m_Scale; }
            set { m_Scale = value; }
        }

        public Rectangle2D ViewBounds
        {
            get
            {
                double w = PixelSize.Width * Resolution / 2, h = PixelSize.Height * Resolution / 2;
                return new Rectangle2D(m_Center.X - w, m_Center.Y - h, m_Center.X + w, m_Center.Y + h);
            }
            set
            {
                m_Center = value.Center;
                double resolution = Math.Max(value.Width / PixelSize.Width, value.Height / PixelSize.Height);
                if (resolution > 0)
                    m_Scale = MetersPerPixel / resolution;
            }
        }

        /// <summary>
        /// 每像素的地图单位
        /// </summary>
        internal double Resolution
        {
            get { return MetersPerPixel / m_Scale; }
        }

        private Size PixelSize
        {
            get { return new Size(Math.Max(1, m_Control.ClientSize.Width), Math.Max(1, m_Control.ClientSize.Height)); }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 打开工作空间中的地图（先设置 Workspace），显示全幅
        /// </summary>
        public bool Open(string name)
        {
            XElement xmap = m_Workspace.m_MapElements.FirstOrDefault(m => (string)m.Attribute("Name") == name);
            if (xmap == null)
                return false;
            m_Layers.Clear();
            m_Name = name;
            Angle = (double?)xmap.Attribute("Angle") ?? 0;
            IsAntialias = (bool?)xmap.Attribute("IsAntialias") ?? false;
            IsMarkerAngleFixed = (bool?)xmap.Attribute("IsMarkerAngleFixed") ?? false;
            IsTextAngleFixed = (bool?)xmap.Attribute("IsTextAngleFixed") ?? false;
            IsTextOrientationFixed = (bool?)xmap.Attribute("IsTextOrientationFixed") ?? false;
            IsOverlapDisplayed = (bool?)xmap.Attribute("IsOverlapDisplayed") ?? false;
            MaxVisileTextSize = (double?)xmap.Attribute("MaxVisibleTextSize") ?? 0;
            MinVisibleTextSize = (double?)xmap.Attribute("MinVisibleTextSize") ?? 0;
            MaxVisibleVertex = (int?)xmap.Attribute("MaxVisibleVertex") ?? 0;
            foreach (XElement xlayer in xmap.Elements("Layer"))
                m_Layers.Add(new Layer(m_Workspace.FindDataset((string)xlayer.Attribute("Dataset")), xlayer));
            ViewBounds = EntireBounds;
            if (Opened != null)
                Opened(this, new MapOpenedEventArgs());
            return true;
        }

        public void Close()
        {
            m_Layers.Clear();
            m_TrackingLayer.Clear();
            m_Name = "";
            if (Closed != null)
                Closed(this, new MapClosedEventArgs());
            m_Control.Invalidate();
        }

        /// <summary>
        /// 重绘控件并引发 Drawn
        /// </summary>
        public void Refresh()
        {
            m_Control.Invalidate();
            if (Drawn != null)
                Drawn(this, new MapDrawnEventArgs());
        }

        public void RefreshTrackingLayer()
        {
            m_Control.Invalidate();
        }

        public void ViewEntire()
        {
            ViewBounds = EntireBounds;
            Refresh();
        }

        /// <summary>
        /// 有选中对象的图层的选择集
        /// </summary>
        public Selection[] FindSelection(bool onlyNotEmpty)
        {
            return m_Layers.Where(l => l.m_Selection.Count > 0).Select(l => l.m_Selection).ToArray();
        }

        public Point2D PixelToMap(Point point)
        {
            Rectangle2D bounds = ViewBounds;
            return new Point2D(bounds.Left + point.X * Resolution, bounds.Top - point.Y * Resolution);
        }

        internal PointF MapToPixel(Point2D point)
        {
            Rectangle2D bounds = ViewBounds;
            return new PointF((float)((point.X - bounds.Left) / Resolution), (float)((bounds.Top - point.Y) / Resolution));
        }

        private Rectangle2D EntireBounds
        {
            get
            {
                Rectangle2D[] all = m_Layers.Select(l => l.Dataset.Bounds).Where(b => b.Width > 0 || b.Height > 0).ToArray();
                return Rectangle2D.Of(all.SelectMany(b => new[] { new Point2D(b.Left, b.Bottom), new Point2D(b.Right, b.Top) }));
            }
        }
        #endregion
    }

    public enum LayerSettingType
    {
        Vector,
        Grid,
        Image
    }

    /// <summary>
    /// 矢量图层的风格设置
    /// </summary>
    public class LayerSettingVector
    {
        private GeoStyle m_Style;

        internal LayerSettingVector(GeoStyle style)
        {
            m_Style = style;
        }

        public LayerSettingType Type
        {
            get { return LayerSettingType.Vector; }
        }

        public GeoStyle Style
        {
            get { return m_Style; }
            set { m_Style = value; }
        }
    }

    /// <summary>
    /// 图层：数据集之上的显示、选择、编辑、捕捉设置
    /// </summary>
    public class Layer
    {
        private Dataset m_Dataset;
        private Theme m_Theme;
        private LayerSettingVector m_AdditionalSetting;
        internal Selection m_Selection;

        internal Layer(Dataset dataset, XElement xml)
        {
            m_Dataset = dataset;
            m_Selection = new Selection((DatasetVector)dataset);
            Caption = (string)xml.Attribute("Caption") ?? dataset.Name;
            IsVisible = (bool?)xml.Attribute("Visible") ?? true;
            IsSelectable = (bool?)xml.Attribute("Selectable") ?? true;
            IsEditable = (bool?)xml.Attribute("Editable") ?? false;
            IsSnapable = (bool?)xml.Attribute("Snapable") ?? false;
            IsSymbolScalable = (bool?)xml.Attribute("SymbolScalable") ?? false;
            MinVisibleScale = (double?)xml.Attribute("MinVisibleScale") ?? 0;
            MaxVisibleScale = (double?)xml.Attribute("MaxVisibleScale") ?? 0;
            m_AdditionalSetting = new LayerSettingVector(GeoStyle.FromXml(xml));
            m_Theme = Theme.FromXml(xml.Element("Theme"));
        }

        public Dataset Dataset
        {
            get { return m_Dataset; }
        }

        /// <summary>
        /// 图层名：数据集名@数据源名
        /// </summary>
        public string Name
        {
            get { return m_Dataset.Name + "@" + m_Dataset.m_Datasource.Name; }
        }

        public string Caption { get; set; }
        public bool IsVisible { get; set; }
        public bool IsSelectable { get; set; }
        public bool IsEditable { get; set; }
        public bool IsSnapable { get; set; }
        public bool IsSymbolScalable { get; set; }
        public double MinVisibleScale { get; set; }
        public double MaxVisibleScale { get; set; }

        public Theme Theme
        {
            get { return m_Theme; }
        }

        public LayerSettingVector AdditionalSetting
        {
            get { return m_AdditionalSetting; }
        }
    }

    /// <summary>
    /// 选择集：一个图层中选中对象的 SmID（已删除的不计）
    /// </summary>
    public class Selection
    {
        private DatasetVector m_Dataset;
        internal List<int> m_IDs = new List<int>();

        internal Selection(DatasetVector dataset)
        {
            m_Dataset = dataset;
        }

        public DatasetVector Dataset
        {
            get { return m_Dataset; }
        }

        public int Count
        {
            get { return Existing.Count(); }
        }

        public Recordset ToRecordset()
        {
            return new Recordset(m_Dataset, Existing);
        }

        internal IEnumerable<int> Existing
        {
            get { return m_IDs.Where(id => m_Dataset.Records.ContainsKey(id)).ToList(); }
        }
    }

    /// <summary>
    /// 跟踪图层：画在各图层之上的临时几何对象，按标签查找
    /// </summary>
    public class TrackingLayer
    {
        internal List<Geometry> m_Geometries = new List<Geometry>();
        private List<string> m_Tags = new List<string>();

        public int Add(Geometry geometry, string tag)
        {
            m_Geometries.Add(geometry);
            m_Tags.Add(tag);
            return m_Geometries.Count - 1;
        }

        public bool Set(int index, Geometry geometry)
        {
            m_Geometries[index] = geometry;
            return true;
        }

        public bool Remove(int index)
        {
            m_Geometries.RemoveAt(index);
            m_Tags.RemoveAt(index);
            return true;
        }

        public int IndexOf(string tag)
        {
            return m_Tags.IndexOf(tag);
        }

        public void Clear()
        {
            m_Geometries.Clear();
            m_Tags.Clear();
        }
    }
}
