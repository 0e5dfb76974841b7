using System;
using System.Collections.Generic;
using SuperMap.UI;
using Action = SuperMap.UI.Action;
using SuperMap.Data;
using System.Drawing;
using System.Windows.Forms;

namespace MapEditFrame
{
    /// <summary>
    /// 基础工具
    /// </summary>
    public abstract class EditorToolBase : IEditorCommand
    {
        /// <summary>
        /// 编辑框架指针
        /// </summary>
        protected IEditorBus m_CurEditorBus;

        /// <summary>
        /// 菜单项
        /// </summary>
        protected ToolStripMenuItem m_BindMenu; 

        /// <summary>
        /// 按钮
        /// </summary>
        protected ToolStripButton m_BindButton;  

        /// <summary>
        /// 构造函数
        /// </summary>
        public EditorToolBase( )
        {
        }

        #region Property

        /// <summary>
        /// 工具的名称（为英文）
        /// </summary>
        public virtual string EnName
        {
            // The default is empty, so a tool that does not override EnName gets a control name
            // made of the prefix only, e.g. "tspMnu".
            get
            {
                return "";
            }
        }

        /// <summary>
        /// 工具的名称（为中文） 
        /// </summary>
        public virtual string ChsName
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// 工具的提示
        /// </summary>
        public virtual string Tip
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// 工具的图片，如果无图片，可为null
        /// </summary>
        public virtual Bitmap Image
        {
            get
            {
                // Null means no image. The toolbar passes the value to the control unchanged.
                return null;
            }
        }

        /// <summary>
        /// 工具图片透明颜色
        /// </summary>
        public virtual Color TransparentColor
        {
            get
            {
                return Color.White;
            }
        }

        /// <summary>
        /// 工具菜单项
        /// </summary>
        public virtual ToolStripMenuItem BindMenu
        {
            get
            {
                return m_BindMenu;
            }
            set
            {
                m_BindMenu = value;
                // Text and tip are read once, at binding time, so ChsName and Tip must already
                // return their final values here. A null value throws on this line, after the
                // field has already been replaced.
                m_BindMenu.Text = ChsName;
                m_BindMenu.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                m_BindMenu.ToolTipText = Tip;
                // Tag points back at the tool so that a shared click handler can recover it from
                // the sender.
                m_BindMenu.Tag= this;
            }
        }

        /// <summary>
        /// 工具按钮
        /// </summary>
        public virtual ToolStripButton BindButton
        {
            get
            {
                return m_BindButton;
            }
            set
            {
                m_BindButton = value;
                m_BindButton.Text = ChsName;
                m_BindButton.ToolTipText = Tip;
                m_BindButton.Tag= this;
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// 键盘按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// 鼠标滚轮滚动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void MouseWheel(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// 鼠标左键弹起
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void MouseUp(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void MouseMove(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// 鼠标左键按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// 撤销完成后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void Undone(object sender,System.EventArgs e)
        {
        }

        /// <summary>
        /// 重做完成后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void Redone(object sender,System.EventArgs e)
        {
        }

        /// <summary>
        /// 交互式绘制点、线、面时激发该事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void Tracking(object sender, TrackingEventArgs e)
        {
        }

        /// <summary>
        /// 交互式绘制点、线、面结束后激发该事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void Tracked(object sender, TrackedEventArgs e)
        {
        }

        /// <summary>
        /// 交互式绘制点后触发该事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void PointInputed(object sender, PointInputEventArgs e)
        {
        }

        /// <summary>
        /// 图元选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void GeometrySelected(object sender, GeometrySelectedEventArgs e)
        { 
        }

        /// <summary>
        /// 选中图元发生改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void GeometrySelectChanged(object sender, GeometrySelectChangedEventArgs e)
        {
        }

        /// <summary>
        /// 编辑图元修改之前
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void GeometryModifying(object sender, GeometryEventArgs e)
        {
            // History is recorded before the geometry changes, so the entry holds the old state.
            // GeometryModified removes it again if the edit is cancelled.
            m_CurEditorBus.RecordEditHistory(EditType.Modify, e.ID);
        }

        /// <summary>
        /// 编辑图元修改之后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void GeometryModified(object sender, GeometryEventArgs e)
        {
            if (e.Cancel)
            {
                // Removes the entry that GeometryModifying just recorded when the change was
                // cancelled. This assumes that entry is still the last one in CurEditHistory, so
                // nothing may record history between the two events. An override of either method
                // should call base to keep the pair matched.
                m_CurEditorBus.CurEditHistory.Remove(m_CurEditorBus.CurEditHistory.Count - 1);
            }
        }

        /// <summary>
        /// 编辑图元删除之前
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void GeometryDeleting(object sender, GeometryEventArgs e)
        {
            // Recorded before deletion, while the record still exists. GeometryDeleted removes it
            // again on cancel.
            m_CurEditorBus.RecordEditHistory(EditType.Delete, e.ID);
        }

        /// <summary>
        /// 编辑图元删除之后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void GeometryDeleted(object sender, GeometryEventArgs e)
        {
            if (e.Cancel)
            {
                // Same pairing as for modification. A cancelled delete drops the entry
                // GeometryDeleting added, which must still be the last one in CurEditHistory.
                m_CurEditorBus.CurEditHistory.Remove(m_CurEditorBus.CurEditHistory.Count - 1);
            }
        }

        public virtual void GeometryAdded(object sender, GeometryEventArgs e)
        {
            // Recorded after the add, once the new ID exists. No cancel check follows, so this
            // entry always stays.
            m_CurEditorBus.RecordEditHistory(EditType.Add, e.ID);
        }

        /// <summary>
        /// 准备对节点进行编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void EditHandleMove(object sender, EditHandleEventArgs e)
        {
        }

        /// <summary>
        /// 对节点进行编辑完成后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void EditHandleFinish(object sender, EditHandleEventArgs e)
        { 
        }

        /// <summary>
        /// 开始准备对节点进行编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void EditHandleBegin(object sender, EditHandleEventArgs e)
        {
        }

        #endregion

        #region 重载属性

        /// <summary>
        /// 当工具为Action类型时，定义了Action类型。
        /// </summary>
        public virtual Action DefaultAction
        {
            get
            {
                return Action.SuperMapDefined;
            }
        }
       
        /// <summary>
        /// 该工具是否为自定义的工具
        /// </summary>
        public virtual bool CustomTool
        {
            get
            {
                return false;
            }
        }

        #endregion

        public IEditorBus CurEditorBus
        {
            set
            {
                // Write-only. It must be set before any Geometry* handler runs, because those
                // handlers use m_CurEditorBus without a null check.
                m_CurEditorBus = value;
            }
        }
    } // End Of Class 
}
