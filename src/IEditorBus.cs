/*
 * Declares the editing bus that the main form hands to its status bar, toolbars, legend tree and
 * geometry property panel, so that they share one map control, workspace, edit history and current
 * tool. Three parameterless events report changes to the edit history, the selection and the
 * active editable layer. frmMain calls CloseWorkspaceFile before OpenWorkspaceFile, and it treats
 * a Cancel result from that call or from CheckWorkspaceSaved as a reason to stop.
 */
using System.Windows.Forms;

namespace MapEditFrame
{
    //编辑历史纪录发生变化
    public delegate void EditHistoryChangedDele();
    //选择集发生变化
    public delegate void SelectionChangedDele();
    //ActiveEditableLayer 发生变化
    public delegate void ActiveEditableLayerChangedDele();

    /// <summary>
    /// 编辑总线接口：连接地图控件、工作空间、编辑控件和当前编辑工具
    /// </summary>
    public interface IEditorBus
    {
        event EditHistoryChangedDele EditHistoryChanged;
        event SelectionChangedDele SelectionChanged;
        event ActiveEditableLayerChangedDele ActiveEditableLayerChanged;

        #region 属性
        SuperMap.UI.MapControl CurMapControl { get; }
        SuperMap.Data.Workspace CurWorkspace { get; }
        EditorStatusBar CurEditorStatusBar { get; set; }
        GeometryProperty CurEditorGeometryProperty { get; set; }
        EditorToolBase CurEditorTool { get; set; }
        SuperMap.Data.EditHistory CurEditHistory { get; }
        #endregion

        #region 函数
        bool OpenWorkspaceFile(string strFileName, SuperMap.UI.MapControl pMapControl);
        DialogResult CheckWorkspaceSaved();
        bool SaveWorkspaceFile();
        DialogResult CloseWorkspaceFile();
        void RecordEditHistory(SuperMap.Data.EditType CurEditType, int ID);
        void NoticeBatchEditFinished();
        void ActiveEditableLayerChange();
        #endregion
    }
}
