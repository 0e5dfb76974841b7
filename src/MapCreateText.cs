/*
 * A map-editing tool that places a text annotation, either at a clicked point or along a line
 * drawn on the map, depending on the Action given to the constructor. The constructor fixes the
 * tool's names, tip, image and action, which the base class reads when a menu item or button is
 * bound. When drawing ends, Tracked asks for the text in a dialog and builds a GeoText from it and
 * the tracked geometry. It adds that text to the active editable layer's dataset, records an Add
 * entry in the bus's edit history and refreshes the map. The bus must be set through CurEditorBus
 * before Tracked runs, because Tracked dereferences it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SuperMap.UI;
using Action = SuperMap.UI.Action;
using SuperMap.Data;

namespace MapEditFrame
{
    public class MapCreateText:EditorToolBase
    {
        #region 变量

        private string m_EnName = "";
        private string m_ChsName = "";
        private string m_Tip = "";
        private Bitmap m_Image = null;
        private Color m_TransparentColor = Color.White;
        private Action m_DefaultAction = Action.SuperMapDefined;
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public MapCreateText(Action pAction)
        {
            // The action is kept for DefaultAction and for choosing the branch in Tracked; any
            // action other than CreateAlongLineText gets the point-text name, tip and image.
            m_DefaultAction = pAction;
            if (pAction == Action.CreateAlongLineText)
            {
                m_EnName = "MapCreateAlongLineText";
                m_ChsName = "画沿线文字注记";
                m_Tip = "画沿线文字注记:在图上绘线，然后输入文字内容。";
                m_Image = ResDraw.AlongLineText;
                m_TransparentColor = Color.Transparent;
            }
            else
            {
                m_EnName = "MapCreateText";
                m_ChsName = "画文字注记";
                m_Tip = "画文字注记:在图上用鼠标点击然后输入文字内容。";
                m_Image = ResDraw.Text;
                m_TransparentColor = Color.Transparent;
            }
        }
        #region 重载属性

        /// <summary>
        /// 工具的名称（为英文）
        /// </summary>
        public override string EnName
        {
            get
            {
                return m_EnName;
            }
        }

        /// <summary>
        /// 工具的名称（为中文） 
        /// </summary>
        public override string ChsName
        {
            get
            {
                return m_ChsName;
            }
        }

        /// <summary>
        /// 工具的提示
        /// </summary>
        public override string Tip
        {
            get
            {
                return m_Tip;
            }
        }

        /// <summary>
        /// 工具的图片 
        /// </summary>
        public override Bitmap Image
        {
            get
            {
                return m_Image;
            }
        }

        /// <summary>
        /// 工具图片透明颜色
        /// </summary>
        public override Color TransparentColor
        {
            get
            {
                return m_TransparentColor;
            }
        }

        /// <summary>
        /// 默认行为
        /// </summary>
        public override Action DefaultAction
        {
            get
            {
                return m_DefaultAction;
            }
        }

        #endregion

        #region 重载事件

        /// <summary>
        /// 交互式绘制点、线、面结束后激发该事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void Tracked(object sender, TrackedEventArgs e)
        {
            frmParamInput pfrm = new frmParamInput(2);
            Recordset pRecordSet = null;
            try
            {
                if (pfrm.ShowDialog() == DialogResult.OK)
                {
                    string str = pfrm.GetParamInputed as string;
                    // When the entered text is empty nothing is added, and the recordset is never
                    // opened, so the finally block only disposes the dialog.
                    if (str != "" && str != string.Empty)
                    {
                        DatasetVector pDataset = m_CurEditorBus.CurMapControl.ActiveEditableLayer.Dataset as DatasetVector;
                        // A dynamic cursor is opened on the active editable layer's dataset so
                        // that AddNew and Update can write the new record.
                        pRecordSet = pDataset.GetRecordset(false, CursorType.Dynamic);
                        // Only CreateText takes this branch; every other action is handled as
                        // along-line text.
                        if (m_DefaultAction == Action.CreateText)
                        {
                            GeoText pText = e.Geometry as GeoText;
                            // The entered string replaces the text of the first sub-object of the
                            // tracked GeoText.
                            pText[0].Text = str;

                            pRecordSet.AddNew(pText);
                            pRecordSet.Update();
                            // The ID is read from the recordset's current geometry and stored so
                            // the history can undo this add.
                            m_CurEditorBus.RecordEditHistory(EditType.Add, pRecordSet.GetGeometry().ID);
                            m_CurEditorBus.CurMapControl.Map.Refresh();
                        }
                        else
                        {
                            GeoCompound pGeoCompound = e.Geometry as GeoCompound;
                            // The second part of the tracked compound is taken as the curve for
                            // the text; if it is not a GeoCardinal the cast yields null and the
                            // resulting exception is reported by the catch below.
                            GeoCardinal pGeoCardinal = pGeoCompound[1] as GeoCardinal;
                            GeoText pText = GeoText.MakeAlongLineText(str, pGeoCardinal.ConvertToLine(4));
                            bool bAdded = pRecordSet.AddNew(pText);
                            bool bUpdated = pRecordSet.Update();
                            // Unlike the point branch, history is recorded only when both AddNew
                            // and Update report success.
                            if (bAdded && bUpdated)
                            {
                                m_CurEditorBus.RecordEditHistory(EditType.Add, pRecordSet.GetGeometry().ID);
                            }
                            m_CurEditorBus.CurMapControl.Map.Refresh(); 
                        }
                    }
                   
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, including a failed cast or a missing editable layer, is shown to
                // the user, and the finally block still runs.
                MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The recordset is still null if the dialog was cancelled, the text was empty or
                // an exception came before it was opened.
                if (pRecordSet != null)
                {
                    pRecordSet.Close();
                    pRecordSet.Dispose();
                }
                pfrm.Dispose();
                // The base Tracked is called last, after cleanup, even when an error occurred.
                base.Tracked(sender, e);
            }
        }
        #endregion
    }
}
