/*
 * Describes a command by its English and Chinese names, a tip, an icon with its transparent
 * colour, and the menu item and toolbar button bound to it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MapEditFrame
{
    /// <summary>
    /// 编辑命令接口：名称、提示、图标，以及绑定的菜单项和按钮
    /// </summary>
    public interface IEditorCommand
    {
        string EnName { get; }
        string ChsName { get; }
        string Tip { get; }
        Bitmap Image { get; }
        Color TransparentColor { get; }
        ToolStripMenuItem BindMenu { get; set; }
        ToolStripButton BindButton { get; set; }
    }
}
