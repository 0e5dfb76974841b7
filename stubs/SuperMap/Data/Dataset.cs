// SuperMap Objects .NET 的替身（stand-in，见 README.md）：数据集、字段与记录集。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace SuperMap.Data
{
    /// <summary>
    /// Only some of SuperMap's dataset types have a member here; types such as Tabular are absent
    /// in this stub.
    /// </summary>
    public enum DatasetType
    {
        Point,
        Line,
        Region,
        Text,
        CAD,
        Grid,
        Image,
        Network,
        Mosaic,
        PointEPS
    }

    /// <summary>
    /// Only Dynamic exists in this stub. SuperMap also offers a Static cursor, which opens a
    /// read-only recordset.
    /// </summary>
    public enum CursorType
    {
        Dynamic
    }

    public class FieldInfo
    {
        private string m_Name;
        private bool m_IsSystemField;

        internal FieldInfo(string name, bool isSystemField)
        {
            m_Name = name;
            m_IsSystemField = isSystemField;
        }

        public string Name
        {
            get { return m_Name; }
        }

        public bool IsSystemField
        {
            get { return m_IsSystemField; }
        }
    }

    /// <summary>
    /// 字段集合：第 0 个字段为系统字段 SmID
    /// </summary>
    public class FieldInfos
    {
        private List<FieldInfo> m_Items = new List<FieldInfo>();

        internal FieldInfos(IEnumerable<string> names)
        {
            // Only SmID is added as a system field. SuperMap vector datasets also carry other
            // system fields, such as SmUserID.
            m_Items.Add(new FieldInfo("SmID", true));
            m_Items.AddRange(names.Select(n => new FieldInfo(n, false)));
        }

        public FieldInfo this[int index]
        {
            get { return m_Items[index]; }
        }

        /// <summary>
        /// 按字段名（不区分大小写）
        /// </summary>
        public FieldInfo this[string name]
        {
            get { return m_Items[IndexOf(name)]; }
        }

        internal int Count
        {
            get { return m_Items.Count; }
        }

        internal int IndexOf(string name)
        {
            return m_Items.FindIndex(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// 一条记录：字段值（第 0 个为 SmID）和几何对象；存入版本后不再改动
    /// </summary>
    internal class Record
    {
        internal object[] Values;
        internal Geometry Geometry;

        internal Record(int fieldCount)
        {
            Values = new object[fieldCount];
        }

        internal Record Copy()
        {
            Record record = new Record(0);
            record.Values = (object[])Values.Clone();
            record.Geometry = Geometry;
            return record;
        }
    }

    public class Dataset
    {
        internal Datasource m_Datasource;
        private string m_Name;
        private DatasetType m_Type;

        internal Dataset(Datasource datasource, string name, DatasetType type)
        {
            m_Datasource = datasource;
            m_Name = name;
            m_Type = type;
        }

        public string Name
        {
            get { return m_Name; }
        }

        public DatasetType Type
        {
            get { return m_Type; }
        }

        public Rectangle2D Bounds
        {
            get { return Rectangle2D.Of(Records.Values.SelectMany(r => r.Geometry.m_Parts).SelectMany(p => p.m_Items)); }
        }

        /// <summary>
        /// 当前版本中本数据集的记录
        /// </summary>
        internal Dictionary<int, Record> Records
        {
            get { return m_Datasource.VersionManager.m_Current.m_Tables[this]; }
        }

        /// <summary>
        /// 按数据集类型由节点生成几何对象（点、线、面）
        /// </summary>
        internal static Geometry NewGeometry(DatasetType type, List<Point2Ds> parts)
        {
            if (type == DatasetType.Point)
                return new GeoPoint(parts[0][0]);
            if (type == DatasetType.Region)
                return new GeoRegion(parts);
            GeoLine line = new GeoLine();
            line.m_Parts.AddRange(parts);
            return line;
        }
    }

    public class DatasetVector : Dataset
    {
        private FieldInfos m_FieldInfos;
        internal int m_LastID = 0;    //曾有过的最大 SmID：新记录取其后的值，SmID 不再重用

        internal DatasetVector(Datasource datasource, XElement xml)
            : base(datasource, (string)xml.Attribute("Name"), (DatasetType)Enum.Parse(typeof(DatasetType), (string)xml.Attribute("Type")))
        {
            m_FieldInfos = new FieldInfos(((string)xml.Attribute("Fields") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }

        public FieldInfos FieldInfos
        {
            get { return m_FieldInfos; }
        }

        /// <summary>
        /// 查询，仅支持 "SmID=n"（字段名不区分大小写）
        /// </summary>
        public Recordset Query(string filter, CursorType cursorType)
        {
            // cursorType is ignored. Any other filter form or field name throws ArgumentException,
            // and a non-integer value makes int.Parse throw FormatException, whereas SuperMap's
            // Query accepts a general SQL attribute filter.
            string[] parts = filter.Split('=');
            if (parts.Length != 2 || m_FieldInfos.IndexOf(parts[0].Trim()) != 0)
                throw new ArgumentException("只支持 SmID=n 的查询条件：" + filter);
            int id = int.Parse(parts[1].Trim(), CultureInfo.InvariantCulture);
            return new Recordset(this, Records.ContainsKey(id) ? new[] { id } : new int[0]);
        }

        public Recordset GetRecordset(bool isEmptyRecordset, CursorType cursorType)
        {
            // cursorType is ignored here as well, so every recordset can be edited whatever cursor
            // is asked for.
            return new Recordset(this, isEmptyRecordset ? Enumerable.Empty<int>() : Records.Keys.OrderBy(id => id));
        }

        internal Dictionary<int, Record> ReadRecords(XElement xml)
        {
            Dictionary<int, Record> records = new Dictionary<int, Record>();
            foreach (XElement xrecord in xml.Elements("Record"))
            {
                Record record = new Record(m_FieldInfos.Count);
                int id = (int)xrecord.Attribute("SmID");
                m_LastID = Math.Max(m_LastID, id);
                record.Values[0] = id;
                for (int i = 1; i < m_FieldInfos.Count; i++)
                    record.Values[i] = (string)xrecord.Attribute(m_FieldInfos[i].Name);
                List<XElement> xparts = xrecord.Elements("Part").ToList();
                List<Point2Ds> parts = xparts.Select(x => ParsePoints(x.Value)).ToList();
                if (Type == DatasetType.Text)
                {
                    GeoText text = new GeoText();
                    for (int i = 0; i < parts.Count; i++)
                        text.AddPart(parts[i][0], (string)xparts[i].Attribute("Text"));
                    record.Geometry = text;
                }
                else
                    record.Geometry = NewGeometry(Type, parts);
                records.Add(id, record);
            }
            return records;
        }

        internal XElement ToXml(Dictionary<int, Record> records)
        {
            XElement xml = new XElement("Dataset", new XAttribute("Name", Name), new XAttribute("Type", Type),
                new XAttribute("Fields", string.Join(",", Enumerable.Range(1, m_FieldInfos.Count - 1).Select(i => m_FieldInfos[i].Name))));
            foreach (KeyValuePair<int, Record> pair in records.OrderBy(p => p.Key))
            {
                XElement xrecord = new XElement("Record", new XAttribute("SmID", pair.Key));
                for (int i = 1; i < m_FieldInfos.Count; i++)
                    if (pair.Value.Values[i] != null)
                        xrecord.Add(new XAttribute(m_FieldInfos[i].Name, pair.Value.Values[i]));
                GeoText text = pair.Value.Geometry as GeoText;
                List<Point2Ds> parts = pair.Value.Geometry.m_Parts;
                for (int i = 0; i < parts.Count; i++)
                    xrecord.Add(new XElement("Part", text == null ? null : new XAttribute("Text", text.m_Texts[i].Text),
                        string.Join(" ", parts[i].m_Items.Select(p => p.X.ToString("R", CultureInfo.InvariantCulture) + " " + p.Y.ToString("R", CultureInfo.InvariantCulture)))));
                xml.Add(xrecord);
            }
            return xml;
        }

        private static Point2Ds ParsePoints(string text)
        {
            double[] values = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return new Point2Ds(Enumerable.Range(0, values.Length / 2).Select(i => new Point2D(values[2 * i], values[2 * i + 1])));
        }
    }

    /// <summary>
    /// 记录集：查询结果中的 SmID 列表和当前位置；编辑缓冲在 Update 时写入当前版本
    /// </summary>
    public class Recordset : IDisposable
    {
        private DatasetVector m_Dataset;
        private List<int> m_IDs;
        private int m_Position = 0;
        private Record m_Editing = null;
        private bool m_IsAdding = false;

        internal Recordset(DatasetVector dataset, IEnumerable<int> ids)
        {
            m_Dataset = dataset;
            m_IDs = ids.ToList();
        }

        public Dataset Dataset
        {
            get { return m_Dataset; }
        }

        public int FieldCount
        {
            get { return m_Dataset.FieldInfos.Count; }
        }

        public bool IsReadOnly
        {
            // Always false in this stub, whereas in SuperMap a recordset opened with a static
            // cursor is read-only.
            get { return false; }
        }

        internal List<int> IDs
        {
            get { return m_IDs; }
        }

        private Record Current
        {
            get { return m_Dataset.Records[m_IDs[m_Position]]; }
        }

        public FieldInfos GetFieldInfos()
        {
            return m_Dataset.FieldInfos;
        }

        public bool MoveFirst()
        {
            m_Position = 0;
            return m_IDs.Count > 0;
        }

        /// <summary>
        /// 当前记录几何对象的副本，ID 为其 SmID；没有当前记录时为 null
        /// </summary>
        public Geometry GetGeometry()
        {
            if (m_Position >= m_IDs.Count)
                return null;
            Geometry geometry = Current.Geometry.Clone();
            geometry.ID = m_IDs[m_Position];
            return geometry;
        }

        public object GetFieldValue(int index)
        {
            return Current.Values[index];
        }

        public bool Edit()
        {
            m_Editing = Current.Copy();
            m_IsAdding = false;
            return true;
        }

        public bool AddNew(Geometry geometry)
        {
            m_Editing = new Record(FieldCount);
            m_Editing.Geometry = geometry.Clone();
            m_IsAdding = true;
            return true;
        }

        public bool SetGeometry(Geometry geometry)
        {
            if (m_Editing == null)
                Edit();
            m_Editing.Geometry = geometry.Clone();
            return true;
        }

        /// <summary>
        /// 设置字段值，系统字段不能设置
        /// </summary>
        public bool SetFieldValue(string name, object value)
        {
            int index = m_Dataset.FieldInfos.IndexOf(name);
            if (index < 0 || m_Dataset.FieldInfos[index].IsSystemField)
                return false;
            if (m_Editing == null)
                Edit();
            m_Editing.Values[index] = value;
            return true;
        }

        /// <summary>
        /// 写入编辑缓冲；新增的记录取得从未用过的 SmID，记录集停在它上面
        /// </summary>
        public bool Update()
        {
            if (m_Editing == null)
                return false;
            Dictionary<int, Record> records = m_Dataset.Records;
            int id = m_IsAdding ? ++m_Dataset.m_LastID : m_IDs[m_Position];
            m_Editing.Values[0] = id;
            m_Editing.Geometry.ID = id;
            records[id] = m_Editing;
            if (m_IsAdding)
            {
                m_IDs.Add(id);
                m_Position = m_IDs.Count - 1;
            }
            m_Editing = null;
            return true;
        }

        public void CancelUpdate()
        {
            m_Editing = null;
        }

        public bool Delete()
        {
            m_Dataset.Records.Remove(m_IDs[m_Position]);
            m_IDs.RemoveAt(m_Position);
            return true;
        }

        public void Close()
        {
            m_Editing = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
