// SuperMap Objects .NET 的替身（stand-in，见 README.md）：数据源的版本管理。
using System.Collections.Generic;
using System.Linq;

namespace SuperMap.Data
{
    /// <summary>
    /// Versions are in-memory copies of each dataset's SmID-to-record table. CreateVersion copies
    /// the parent's tables twice, one copy as the base. Reconcile lists ids that differ from that
    /// base in both versions, comparing Record references, so replacing an entry with another
    /// object counts as a change. Commit copies the current table into the root version, resets the
    /// base and saves the workspace file. The root version starts with no base, so Reconcile
    /// returns nothing for it until its first Commit.
    /// </summary>
    public enum VersionConflictOption
    {
        Mine
    }

    /// <summary>
    /// 版本：每个数据集一张记录表，另存创建（或上次提交）时的基础表用于协调
    /// </summary>
    public class VersionInfo
    {
        private string m_Name;
        internal Dictionary<Dataset, Dictionary<int, Record>> m_Tables = new Dictionary<Dataset, Dictionary<int, Record>>();
        internal Dictionary<Dataset, Dictionary<int, Record>> m_Base = new Dictionary<Dataset, Dictionary<int, Record>>();

        internal VersionInfo(string name)
        {
            m_Name = name;
        }

        public string Name
        {
            get { return m_Name; }
        }
    }

    /// <summary>
    /// 版本管理：读写都在当前版本；提交使版本的记录成为根版本的记录，并写工作空间文件
    /// </summary>
    public class VersionManager
    {
        private Workspace m_Workspace;
        private List<VersionInfo> m_Versions = new List<VersionInfo>();
        internal VersionInfo m_Current;

        internal VersionManager(Workspace workspace, VersionInfo root)
        {
            m_Workspace = workspace;
            m_Versions.Add(root);
            m_Current = root;
        }

        public VersionInfo RootVersion
        {
            get { return m_Versions[0]; }
        }

        public VersionInfo GetVersionInfo(string name)
        {
            return m_Versions.FirstOrDefault(v => v.Name == name);
        }

        /// <summary>
        /// 新版本从父版本复制而来
        /// </summary>
        public bool CreateVersion(string name, string parentName, string description)
        {
            VersionInfo parent = GetVersionInfo(parentName);
            if (parent == null || GetVersionInfo(name) != null)
                return false;
            VersionInfo version = new VersionInfo(name);
            foreach (KeyValuePair<Dataset, Dictionary<int, Record>> table in parent.m_Tables)
            {
                version.m_Tables[table.Key] = new Dictionary<int, Record>(table.Value);
                version.m_Base[table.Key] = new Dictionary<int, Record>(table.Value);
            }
            m_Versions.Add(version);
            return true;
        }

        public bool SwitchVersion(string name)
        {
            VersionInfo version = GetVersionInfo(name);
            if (version != null)
                m_Current = version;
            return version != null;
        }

        public bool DeleteVersion(string name)
        {
            VersionInfo version = GetVersionInfo(name);
            if (version == null || version == RootVersion)
                return false;
            m_Versions.Remove(version);
            if (m_Current == version)
                m_Current = RootVersion;
            return true;
        }

        public bool RegisterDataset(Dataset dataset)
        {
            return m_Current.m_Tables.ContainsKey(dataset);
        }

        /// <summary>
        /// 当前版本的写入随时保存在版本中
        /// </summary>
        public bool SaveVersion(Dataset dataset)
        {
            return m_Current.m_Tables.ContainsKey(dataset);
        }

        /// <summary>
        /// 协调：当前版本与目标版本自基础以来都改动过的 SmID
        /// </summary>
        public int[] Reconcile(Dataset dataset, string targetName, VersionConflictOption option)
        {
            Dictionary<int, Record> mine = m_Current.m_Tables[dataset], theirs = GetVersionInfo(targetName).m_Tables[dataset];
            Dictionary<int, Record> origin;
            if (!m_Current.m_Base.TryGetValue(dataset, out origin))
                return new int[0];
            return mine.Keys.Union(theirs.Keys).Union(origin.Keys)
                .Where(id => Changed(mine, origin, id) && Changed(theirs, origin, id)).ToArray();
        }

        /// <summary>
        /// 处理冲突：以当前版本为准，提交时写入
        /// </summary>
        public bool TransactConflict(Dataset dataset, int id, VersionConflictOption option)
        {
            return option == VersionConflictOption.Mine;
        }

        public bool Commit(Dataset dataset)
        {
            Dictionary<int, Record> records = m_Current.m_Tables[dataset];
            RootVersion.m_Tables[dataset] = new Dictionary<int, Record>(records);
            m_Current.m_Base[dataset] = new Dictionary<int, Record>(records);
            m_Workspace.Save();
            return true;
        }

        private static bool Changed(Dictionary<int, Record> table, Dictionary<int, Record> origin, int id)
        {
            Record a, b;
            table.TryGetValue(id, out a);
            origin.TryGetValue(id, out b);
            return a != b;
        }
    }
}
