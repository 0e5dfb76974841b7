/*
 * Holds a map tool's English and Chinese names, tip, icon, transparent color and default map
 * action, all fixed by the constructor and returned by read-only overrides of the EditorToolBase
 * members. Releasing the right mouse button drops the tool: the bus's current tool is cleared and
 * the bound button is unchecked before the base handler runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SuperMap.Data;
using SuperMap.UI;


namespace MapEditFrame
{
    /// <summary>
    /// 带默认动作的地图工具。
    /// </summary>
    public class EditorTool : EditorToolBase
    {
        #region //属性

        /// <summary>
        /// 工具英文名称
        /// </summary>
        public override string EnName
        {
            get
            {
                return m_EnName;
            }
        }

        /// <summary>
        /// 工具中文名称
        /// </summary>
        public override string ChsName
        {
            get
            {
                return m_ChsName;
            }
        }

        /// <summary>
        /// 工具提示信息
        /// </summary>
        public override string Tip
        {
            get
            {
                return m_Tip;
            }
        }

        /// <summary>
        /// 菜单/工具条按钮上显示的位图
        /// </summary>
        public override System.Drawing.Bitmap Image
        {
            get
            {
                return m_Image;
            }
        }

        /// <summary>
        /// 透明色
        /// </summary>
        public override System.Drawing.Color TransparentColor
        {
            get
            {
                return m_TransparentColor;
            }
        }

        /// <summary>
        /// 当无自定义事件响应时的默认
        /// </summary>
        public override SuperMap.UI.Action DefaultAction
        {
            get
            {
                return m_DefaultAction;
            }
        }
        #endregion

        #region //
        /// <summary>
        /// These defaults do not last, because the only constructor shown assigns all six fields.
        /// </summary>
        private string m_EnName = "";
        private string m_ChsName = "";
        private string m_Tip = "";
        private Bitmap m_Image = null;
        private Color m_TransparentColor = Color.White;
        /// <summary>
        /// The map action that runs when the tool supplies no custom handling of its own.
        /// </summary>
        private SuperMap.UI.Action m_DefaultAction = SuperMap.UI.Action.Null;
        #endregion

        #region //方法
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sEnName">工具英文命名</param>
        /// <param name="sChsName">工具中文命名</param>
        /// <param name="sTip">工具提示信息</param>
        /// <param name="imgIcon">图标位图</param>
        /// <param name="colorTransparent">透明色</param>
        /// <param name="action">默认动作</param>
        public EditorTool( string sEnName, string sChsName, string sTip, Bitmap imgIcon, Color colorTransparent, SuperMap.UI.Action action )
            : base()
        {
            // The values are stored exactly as given, with no checks, so the image may be null.
            m_EnName = sEnName;
            m_ChsName = sChsName;
            m_Tip = sTip;
            m_Image = imgIcon;
            m_TransparentColor = colorTransparent;
            m_DefaultAction = action;
        }

        /// <summary>
        /// 鼠标弹起
        /// </summary>
        /// <param name="sender">事件响应</param>
        /// <param name="e">鼠标事件</param> 
        public override void MouseUp( object sender, MouseEventArgs e )
        {
            // Only a right-button release drops the tool; every other button goes straight to the
            // base handler.
            if( e.Button == System.Windows.Forms.MouseButtons.Right )
            {
                // Clearing the bus's tool ends this tool's use; unchecking the button below keeps
                // the toolbar in step with that.
                m_CurEditorBus.CurEditorTool = null;
                // BindButton is set only when a toolbar button was created for this tool, so a
                // tool used only from a menu has none.
                if( BindButton != null )
                    BindButton.Checked = false;
            }

            // The base handler still runs for every button, including the right button after the
            // tool has been dropped.
            base.MouseUp( sender, e );

        }

        #endregion
    }
}
