/*
 * Holds the fixed description of one command in the edit menu: its English and display names, tip
 * text, icon and icon transparent colour. These are set once through the constructor and exposed
 * read-only through the IEditorCommand properties. Separate settable properties let a menu item
 * and a toolbar button be attached to the command.
 */
using System.Drawing;
using System.Windows.Forms;
using SuperMap.Data;

namespace MapEditFrame
{
    /// <summary>
    /// 【编辑菜单】中的【编辑命令】的具体实现类,实现IEditorCommand接口。
    /// </summary>
    public class EditorCommand:IEditorCommand
    {
        /// <summary>
        /// Menu item attached to this command; nothing in this class reads it, so it stays null
        /// until a caller assigns it.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem m_BindMenu;
        public System.Windows.Forms.ToolStripMenuItem BindMenu
        {
            get { return m_BindMenu; }
            set { m_BindMenu = value; }
        }

        /// <summary>
        /// Toolbar button attached to this command; like BindMenu, it is only stored and returned.
        /// </summary>
        private System.Windows.Forms.ToolStripButton m_BindButton;
        public System.Windows.Forms.ToolStripButton BindButton
        {
            get { return m_BindButton; }
            set { m_BindButton = value; }
        }


        #region 接口方法实现
        /// <summary>
        /// 编辑命令英文名称
        /// </summary>
        private string m_EnName = "";
        public string EnName
        {
            get { return m_EnName; }
        }

        /// <summary>
        /// 编辑命令名称
        /// </summary>
        private string m_ChsName = "";
        public string ChsName
        {
            get { return m_ChsName; }
        }

        /// <summary>
        /// 编辑命令提示
        /// </summary>
        private string m_Tip = "";
        public string Tip
        {
            get { return m_Tip; }
        }

        /// <summary>
        /// 编辑命令图标
        /// </summary>
        private System.Drawing.Bitmap m_Image = null;
        public System.Drawing.Bitmap Image
        {
            get { return m_Image; }
        }

        /// <summary>
        /// 编辑命令图标的透明色
        /// </summary>
        private System.Drawing.Color m_TransparentColor = Color.White;
        /// <summary>
        /// The White default is always replaced, because the only constructor assigns every field.
        /// </summary>
        public System.Drawing.Color TransparentColor
        {
            get { return m_TransparentColor; }
        }
        #endregion

        /// <summary>
        /// 返回编辑命令对象构造器,创建一个编辑命令对象
        /// </summary>
        /// <param name="sEnName">工具命令英文名称</param>
        /// <param name="sChsName">工具命令名称</param>
        /// <param name="sTip">工具命令提示信息</param>
        /// <param name="imgIcon">工具命令图标</param>
        /// <param name="colorTransparent">工具命令图标的透明色</param>
        public EditorCommand(string sEnName, string sChsName, string sTip, Bitmap imgIcon, Color colorTransparent)
        {
            // No argument is checked, so null names, a null tip or a null icon are stored as
            // given.
            m_EnName = sEnName;
            m_ChsName = sChsName;
            m_Tip = sTip;
            // The caller's Bitmap reference is kept, not cloned, so disposing it outside also
            // affects Image.
            m_Image = imgIcon;
            m_TransparentColor = colorTransparent;
        }
    }
}
