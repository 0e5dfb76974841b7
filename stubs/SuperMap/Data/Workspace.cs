// SuperMap Objects .NET 的替身（stand-in，见 README.md）：工作空间、数据源和资源。
// 工作空间文件是替身自己的 XML 格式：
//   <Workspace>
//     <Datasource Name=".."><Dataset Name=".." Type="Point|Line|Region|Text" Fields="字段,..">
//       <Record SmID="1" 字段="值"><Part Text="(文本对象)">x y x y ..</Part></Record></Dataset></Datasource>
//     <Map Name=".." Angle=".." ..><Layer Dataset=".." Caption=".." Editable="true" LineColor=".."><Theme Type="Unique"><Item Caption=".." /></Theme></Layer></Map>
//   </Workspace>
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;

namespace SuperMap.Data
{
    /// <summary>
    /// The workspace reads its own XML file. Open builds one Datasource per Datasource element, and
    /// each loads its datasets' records into a new root version. Map elements are kept unchanged
    /// for Map.Open. Save rebuilds the file from every root version plus those kept elements,
    /// writing to the name given to the last Open. FindDataset uses First, so a layer naming a
    /// dataset that no datasource holds makes Map.Open throw. The symbol libraries hold no symbols.
    /// </summary>
    public delegate void WorkspaceOpenedEventHandler(object sender, WorkspaceOpenedEventArgs e);
    public delegate void WorkspaceClosedEventHandler(object sender, WorkspaceClosedEventArgs e);

    public class WorkspaceOpenedEventArgs : EventArgs
    {
    }

    public class WorkspaceClosedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// 工作空间连接信息：文件名
    /// </summary>
    public class WorkspaceConnectionInfo
    {
        internal string m_Server;

        public WorkspaceConnectionInfo(string server)
        {
            m_Server = server;
        }
    }

    /// <summary>
    /// 工作空间：数据源、地图（名称）和资源
    /// </summary>
    public class Workspace : Component
    {
        private string m_FileName = null;
        private List<Datasource> m_Datasources = new List<Datasource>();
        private List<string> m_Maps = new List<string>();
        private Resources m_Resources = new Resources();
        internal List<XElement> m_MapElements = new List<XElement>();

        public event WorkspaceOpenedEventHandler Opened;
        public event WorkspaceClosedEventHandler Closed;

        public Workspace(IContainer container)
        {
            if (container != null)
                container.Add(this);
        }

        public List<Datasource> Datasources
        {
            get { return m_Datasources; }
        }

        public List<string> Maps
        {
            get { return m_Maps; }
        }

        public Resources Resources
        {
            get { return m_Resources; }
        }

        public bool Open(WorkspaceConnectionInfo connectionInfo)
        {
            XElement root = XDocument.Load(connectionInfo.m_Server).Root;
            m_FileName = connectionInfo.m_Server;
            foreach (XElement xdatasource in root.Elements("Datasource"))
                m_Datasources.Add(new Datasource(this, xdatasource));
            foreach (XElement xmap in root.Elements("Map"))
            {
                m_MapElements.Add(xmap);
                m_Maps.Add((string)xmap.Attribute("Name"));
            }
            if (Opened != null)
                Opened(this, new WorkspaceOpenedEventArgs());
            return true;
        }

        public void Close()
        {
            m_Datasources.Clear();
            m_Maps.Clear();
            m_MapElements.Clear();
            m_FileName = null;
            if (Closed != null)
                Closed(this, new WorkspaceClosedEventArgs());
        }

        /// <summary>
        /// 把各数据源根版本的记录和地图写回工作空间文件
        /// </summary>
        internal void Save()
        {
            new XDocument(new XElement("Workspace", m_Datasources.Select(d => d.ToXml()), m_MapElements)).Save(m_FileName);
        }

        internal Dataset FindDataset(string name)
        {
            return m_Datasources.SelectMany(d => d.Datasets).First(d => d.Name == name);
        }
    }

    /// <summary>
    /// 数据源：数据集和版本管理
    /// </summary>
    public class Datasource
    {
        private string m_Name;
        private List<Dataset> m_Datasets = new List<Dataset>();
        private VersionManager m_VersionManager;

        internal Datasource(Workspace workspace, XElement xml)
        {
            m_Name = (string)xml.Attribute("Name");
            VersionInfo root = new VersionInfo("root");
            foreach (XElement xdataset in xml.Elements("Dataset"))
            {
                DatasetVector dataset = new DatasetVector(this, xdataset);
                m_Datasets.Add(dataset);
                root.m_Tables[dataset] = dataset.ReadRecords(xdataset);
            }
            m_VersionManager = new VersionManager(workspace, root);
        }

        public List<Dataset> Datasets
        {
            get { return m_Datasets; }
        }

        public VersionManager VersionManager
        {
            get { return m_VersionManager; }
        }

        internal string Name
        {
            get { return m_Name; }
        }

        internal XElement ToXml()
        {
            return new XElement("Datasource", new XAttribute("Name", m_Name),
                m_Datasets.Select(d => ((DatasetVector)d).ToXml(m_VersionManager.RootVersion.m_Tables[d])));
        }
    }

    /// <summary>
    /// 资源：点、线、填充符号库（替身的库中没有符号）
    /// </summary>
    public class Resources
    {
        private SymbolLibrary m_MarkerLibrary = new SymbolLibrary();
        private SymbolLibrary m_LineLibrary = new SymbolLibrary();
        private SymbolLibrary m_FillLibrary = new SymbolLibrary();

        public SymbolLibrary MarkerLibrary { get { return m_MarkerLibrary; } }
        public SymbolLibrary LineLibrary { get { return m_LineLibrary; } }
        public SymbolLibrary FillLibrary { get { return m_FillLibrary; } }
    }

    public class SymbolLibrary
    {
        /// <summary>
        /// 库中没有符号，总是返回 null
        /// </summary>
        public Symbol FindSymbol(int id)
        {
            return null;
        }
    }

    /// <summary>
    /// 符号（替身的符号库为空，没有实例）
    /// </summary>
    public abstract class Symbol
    {
        public abstract void Draw(Graphics graphics, GeoPoint point);
        public abstract void Draw(Graphics graphics, Point2Ds points, GeoStyle style);
    }
}
