// SuperMap Objects .NET 的替身（stand-in，见 README.md）：编辑历史记录。
using System.Collections.Generic;

namespace SuperMap.Data
{
    /// <summary>
    /// 编辑的种类
    /// </summary>
    public enum EditType
    {
        Add,
        Modify,
        Delete
    }

    /// <summary>
    /// 编辑历史：Add 记一条；BatchBegin 至 BatchEnd 之间的合为一条，BatchCancel 丢弃之
    /// </summary>
    public class EditHistory
    {
        private List<List<KeyValuePair<EditType, int>>> m_Entries = new List<List<KeyValuePair<EditType, int>>>();
        private int m_BatchStart = -1;

        public int Count
        {
            get { return m_Entries.Count; }
        }

        /// <summary>
        /// 有可撤销的记录
        /// </summary>
        public bool CanUndo
        {
            get { return m_Entries.Count > 0; }
        }

        /// <summary>
        /// isCurrentOnly is ignored and every SmID in the recordset is logged, while SuperMap logs
        /// only the current record when isCurrentOnly is true.
        /// </summary>
        public bool Add(EditType editType, Recordset recordset, bool isCurrentOnly)
        {
            List<KeyValuePair<EditType, int>> entry = new List<KeyValuePair<EditType, int>>();
            if (recordset != null)
                foreach (int id in recordset.IDs)
                    entry.Add(new KeyValuePair<EditType, int>(editType, id));
            m_Entries.Add(entry);
            return true;
        }

        public bool BatchBegin()
        {
            m_BatchStart = m_Entries.Count;
            return true;
        }

        public bool BatchEnd()
        {
            if (m_BatchStart < 0)
                return false;
            List<KeyValuePair<EditType, int>> batch = new List<KeyValuePair<EditType, int>>();
            for (int i = m_BatchStart; i < m_Entries.Count; i++)
                batch.AddRange(m_Entries[i]);
            m_Entries.RemoveRange(m_BatchStart, m_Entries.Count - m_BatchStart);
            m_Entries.Add(batch);
            m_BatchStart = -1;
            return true;
        }

        public bool BatchCancel()
        {
            if (m_BatchStart < 0)
                return false;
            m_Entries.RemoveRange(m_BatchStart, m_Entries.Count - m_BatchStart);
            m_BatchStart = -1;
            return true;
        }

        public bool Remove(int index)
        {
            if (index < 0 || index >= m_Entries.Count)
                return false;
            m_Entries.RemoveAt(index);
            return true;
        }

        public bool Clear()
        {
            m_Entries.Clear();
            m_BatchStart = -1;
            return true;
        }
    }
}
