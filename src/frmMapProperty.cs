/*
 * A dialog that shows and edits display and selection settings of the map in the MapControl passed
 * to the constructor. On load it copies the map's name, rotation, fixed-angle and orientation
 * flags, antialiasing, overlap display, text size limits, vertex limit, selection mode and pixel
 * tolerance into the controls. If reading fails, OK is disabled so that values that were not read
 * are not written back. On OK each value is written back to the map and control, numeric fields
 * whose text does not parse are skipped, and the map is refreshed before the form closes.
 * Selection modes map to combo indexes 0, 1 and 2 in both directions, so the item order in
 * cmbSelectionMode must match both switches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SuperMap.Mapping;
using SuperMap.UI;
using SelectionMode = SuperMap.UI.SelectionMode;

namespace MapEditFrame
{
	/// <summary>
	/// 地图的属性
	/// </summary>
	public class frmMapProperty : System.Windows.Forms.Form
	{
		#region 窗体控件

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtMapName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cmbRotateAngle;
		private System.Windows.Forms.CheckBox chkMarkerAngleFixed;
		private System.Windows.Forms.CheckBox chkAntialias;
		private System.Windows.Forms.CheckBox chkTextAngleFixed;
		private System.Windows.Forms.CheckBox chkOverlapDisplayed;
		private System.Windows.Forms.CheckBox chkTextOrientionFixed;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox cmbMinTextSize;
		private System.Windows.Forms.ComboBox cmbMaxTextSize;
		private System.Windows.Forms.ComboBox cmbMaxVisibleVertex;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox groupBox1;

		#endregion
	
		/// <summary>
		/// 释放所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are disposed only on an explicit Dispose, not from the finalizer;
			// the null check keeps a missing container from throwing.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.txtMapName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbRotateAngle = new System.Windows.Forms.ComboBox();
            this.chkMarkerAngleFixed = new System.Windows.Forms.CheckBox();
            this.chkAntialias = new System.Windows.Forms.CheckBox();
            this.chkTextAngleFixed = new System.Windows.Forms.CheckBox();
            this.chkOverlapDisplayed = new System.Windows.Forms.CheckBox();
            this.chkTextOrientionFixed = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbMinTextSize = new System.Windows.Forms.ComboBox();
            this.cmbMaxTextSize = new System.Windows.Forms.ComboBox();
            this.cmbMaxVisibleVertex = new System.Windows.Forms.ComboBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmbSelectionTolerance = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbSelectionMode = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "地图名称:";
            // 
            // txtMapName
            // 
            this.txtMapName.Location = new System.Drawing.Point(77, 12);
            this.txtMapName.Name = "txtMapName";
            this.txtMapName.ReadOnly = true;
            this.txtMapName.Size = new System.Drawing.Size(204, 21);
            this.txtMapName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(19, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "旋转角度:";
            // 
            // cmbRotateAngle
            // 
            this.cmbRotateAngle.FormattingEnabled = true;
            this.cmbRotateAngle.Items.AddRange(new object[] {
            "0",
            "45",
            "90",
            "135",
            "180",
            "225",
            "270",
            "315"});
            this.cmbRotateAngle.Location = new System.Drawing.Point(84, 21);
            this.cmbRotateAngle.Name = "cmbRotateAngle";
            this.cmbRotateAngle.Size = new System.Drawing.Size(89, 20);
            this.cmbRotateAngle.TabIndex = 3;
            // 
            // chkMarkerAngleFixed
            // 
            this.chkMarkerAngleFixed.AutoSize = true;
            this.chkMarkerAngleFixed.Location = new System.Drawing.Point(21, 56);
            this.chkMarkerAngleFixed.Name = "chkMarkerAngleFixed";
            this.chkMarkerAngleFixed.Size = new System.Drawing.Size(96, 16);
            this.chkMarkerAngleFixed.TabIndex = 4;
            this.chkMarkerAngleFixed.Text = "固定符号角度";
            this.chkMarkerAngleFixed.UseVisualStyleBackColor = true;
            // 
            // chkAntialias
            // 
            this.chkAntialias.AutoSize = true;
            this.chkAntialias.Location = new System.Drawing.Point(143, 56);
            this.chkAntialias.Name = "chkAntialias";
            this.chkAntialias.Size = new System.Drawing.Size(60, 16);
            this.chkAntialias.TabIndex = 4;
            this.chkAntialias.Text = "反走样";
            this.chkAntialias.UseVisualStyleBackColor = true;
            // 
            // chkTextAngleFixed
            // 
            this.chkTextAngleFixed.AutoSize = true;
            this.chkTextAngleFixed.Location = new System.Drawing.Point(21, 78);
            this.chkTextAngleFixed.Name = "chkTextAngleFixed";
            this.chkTextAngleFixed.Size = new System.Drawing.Size(96, 16);
            this.chkTextAngleFixed.TabIndex = 4;
            this.chkTextAngleFixed.Text = "固定文本角度";
            this.chkTextAngleFixed.UseVisualStyleBackColor = true;
            // 
            // chkOverlapDisplayed
            // 
            this.chkOverlapDisplayed.AutoSize = true;
            this.chkOverlapDisplayed.Location = new System.Drawing.Point(143, 78);
            this.chkOverlapDisplayed.Name = "chkOverlapDisplayed";
            this.chkOverlapDisplayed.Size = new System.Drawing.Size(96, 16);
            this.chkOverlapDisplayed.TabIndex = 4;
            this.chkOverlapDisplayed.Text = "显示压盖对象";
            this.chkOverlapDisplayed.UseVisualStyleBackColor = true;
            // 
            // chkTextOrientionFixed
            // 
            this.chkTextOrientionFixed.AutoSize = true;
            this.chkTextOrientionFixed.Location = new System.Drawing.Point(21, 100);
            this.chkTextOrientionFixed.Name = "chkTextOrientionFixed";
            this.chkTextOrientionFixed.Size = new System.Drawing.Size(96, 16);
            this.chkTextOrientionFixed.TabIndex = 4;
            this.chkTextOrientionFixed.Text = "固定文本方向";
            this.chkTextOrientionFixed.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(19, 132);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(119, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "文本最小尺寸(毫米):";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(19, 157);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(119, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "文本最大尺寸(毫米):";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(19, 181);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(95, 12);
            this.label5.TabIndex = 7;
            this.label5.Text = "最大可见结点数:";
            // 
            // cmbMinTextSize
            // 
            this.cmbMinTextSize.FormattingEnabled = true;
            this.cmbMinTextSize.Items.AddRange(new object[] {
            "0.1",
            "0.3",
            "0.5",
            "0.7",
            "0.9",
            "1.0",
            "2.0",
            "3.0"});
            this.cmbMinTextSize.Location = new System.Drawing.Point(143, 127);
            this.cmbMinTextSize.Name = "cmbMinTextSize";
            this.cmbMinTextSize.Size = new System.Drawing.Size(89, 20);
            this.cmbMinTextSize.TabIndex = 8;
            // 
            // cmbMaxTextSize
            // 
            this.cmbMaxTextSize.FormattingEnabled = true;
            this.cmbMaxTextSize.Items.AddRange(new object[] {
            "50",
            "100",
            "150",
            "200",
            "400",
            "600",
            "800",
            "1000",
            "2000"});
            this.cmbMaxTextSize.Location = new System.Drawing.Point(143, 152);
            this.cmbMaxTextSize.Name = "cmbMaxTextSize";
            this.cmbMaxTextSize.Size = new System.Drawing.Size(89, 20);
            this.cmbMaxTextSize.TabIndex = 8;
            // 
            // cmbMaxVisibleVertex
            // 
            this.cmbMaxVisibleVertex.FormattingEnabled = true;
            this.cmbMaxVisibleVertex.Items.AddRange(new object[] {
            "100",
            "1000",
            "2000",
            "10000",
            "30000",
            "50000"});
            this.cmbMaxVisibleVertex.Location = new System.Drawing.Point(143, 178);
            this.cmbMaxVisibleVertex.Name = "cmbMaxVisibleVertex";
            this.cmbMaxVisibleVertex.Size = new System.Drawing.Size(89, 20);
            this.cmbMaxVisibleVertex.TabIndex = 8;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(385, 183);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(82, 22);
            this.btnOk.TabIndex = 9;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(385, 213);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(82, 22);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.chkOverlapDisplayed);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.chkMarkerAngleFixed);
            this.groupBox1.Controls.Add(this.chkAntialias);
            this.groupBox1.Controls.Add(this.chkTextAngleFixed);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.cmbRotateAngle);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.chkTextOrientionFixed);
            this.groupBox1.Controls.Add(this.cmbMinTextSize);
            this.groupBox1.Controls.Add(this.cmbMaxTextSize);
            this.groupBox1.Controls.Add(this.cmbMaxVisibleVertex);
            this.groupBox1.Location = new System.Drawing.Point(11, 36);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(270, 205);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "地图显示";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmbSelectionTolerance);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.cmbSelectionMode);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Location = new System.Drawing.Point(287, 36);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(180, 100);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "图元选择";
            // 
            // cmbSelectionTolerance
            // 
            this.cmbSelectionTolerance.FormattingEnabled = true;
            this.cmbSelectionTolerance.Items.AddRange(new object[] {
            "1",
            "3",
            "5",
            "7",
            "9",
            "10",
            "30",
            "50",
            "70",
            "90",
            "100",
            "300",
            "500"});
            this.cmbSelectionTolerance.Location = new System.Drawing.Point(87, 50);
            this.cmbSelectionTolerance.Name = "cmbSelectionTolerance";
            this.cmbSelectionTolerance.Size = new System.Drawing.Size(83, 20);
            this.cmbSelectionTolerance.TabIndex = 3;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 53);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(71, 12);
            this.label7.TabIndex = 2;
            this.label7.Text = "容限(像素):";
            // 
            // cmbSelectionMode
            // 
            this.cmbSelectionMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSelectionMode.FormattingEnabled = true;
            this.cmbSelectionMode.Items.AddRange(new object[] {
            "包含质心",
            "面积相交",
            "包含对象"});
            this.cmbSelectionMode.Location = new System.Drawing.Point(87, 21);
            this.cmbSelectionMode.Name = "cmbSelectionMode";
            this.cmbSelectionMode.Size = new System.Drawing.Size(83, 20);
            this.cmbSelectionMode.TabIndex = 1;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(11, 26);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 12);
            this.label6.TabIndex = 0;
            this.label6.Text = "选择模式:";
            // 
            // frmMapProperty
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(475, 250);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtMapName);
            this.Controls.Add(this.label1);
            this.Name = "frmMapProperty";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "地图属性";
            this.Load += new System.EventHandler(this.frmMapProperty_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region 变量

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// All reads and writes go through this control; if it is null, Load throws, the error is
        /// shown and OK is disabled.
        /// </summary>
        private MapControl m_CurMapControl = null;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox cmbSelectionTolerance;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cmbSelectionMode;
        private System.Windows.Forms.Label label6;
		#endregion

		/// <summary>
		/// 构造函数
		/// </summary>
		public frmMapProperty(MapControl pMapControl)
		{
			InitializeComponent();

            m_CurMapControl = pMapControl;
		}

		/// <summary>
		/// 窗体加载
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void frmMapProperty_Load(object sender, System.EventArgs e)
		{
			try
			{
                Map pMap = m_CurMapControl.Map;
				this.txtMapName.Text = pMap.Name;
				// The combo boxes are editable, so a value that is not in the list, such as 30, is
				// shown as it is.
				this.cmbRotateAngle.Text = pMap.Angle.ToString();
				this.chkMarkerAngleFixed.Checked = pMap.IsMarkerAngleFixed;
				this.chkTextAngleFixed.Checked = pMap.IsTextAngleFixed;
				this.chkTextOrientionFixed.Checked = pMap.IsTextOrientationFixed;
				this.chkAntialias.Checked = pMap.IsAntialias;
				this.chkOverlapDisplayed.Checked = pMap.IsOverlapDisplayed;
				this.cmbMaxTextSize.Text = pMap.MaxVisileTextSize.ToString();
				this.cmbMinTextSize.Text = pMap.MinVisibleTextSize.ToString();
				this.cmbMaxVisibleVertex.Text = pMap.MaxVisibleVertex.ToString();

                // Any other mode leaves SelectedIndex at -1, and OK then leaves the control's mode
                // unchanged.
                switch (m_CurMapControl.SelectionMode)
                {
                    case SelectionMode.ContainPoint :
                        cmbSelectionMode.SelectedIndex = 0;
                        break;
                    case SelectionMode.Intersect :
                        cmbSelectionMode.SelectedIndex = 1;
                        break;
                    case SelectionMode.Include :
                        cmbSelectionMode.SelectedIndex = 2;
                        break;
                    default:
                        break;
                }

                cmbSelectionTolerance.Text = m_CurMapControl.SelectionPixelTolerance.ToString();

			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.btnOk.Enabled = false;    //没有读出的属性不写回地图
			}
		}

		/// <summary>
		/// 退出窗体
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// 设置确定
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			try
			{
				double dblRotateAngle = 0 ;
				
				// Unparsable or empty text leaves the map's angle as it was; for example "45" sets
				// 45.0, while "abc" changes nothing.
				if(double.TryParse(cmbRotateAngle.Text,out dblRotateAngle))
				{
					m_CurMapControl.Map.Angle = dblRotateAngle ;
				}
				// The check boxes are written unconditionally because they always hold a valid
				// value.
				m_CurMapControl.Map.IsMarkerAngleFixed = chkMarkerAngleFixed.Checked;
				m_CurMapControl.Map.IsTextAngleFixed = chkTextAngleFixed.Checked ;
				m_CurMapControl.Map.IsTextOrientationFixed = chkTextOrientionFixed.Checked;
				m_CurMapControl.Map.IsAntialias = chkAntialias.Checked;
				m_CurMapControl.Map.IsOverlapDisplayed =chkOverlapDisplayed.Checked ;
				double dblMaxTextSize = 0;
				
				// Each size limit is parsed and written on its own; nothing compares the minimum
				// with the maximum.
				if(double.TryParse(cmbMaxTextSize.Text,out dblMaxTextSize))
				{
					m_CurMapControl.Map.MaxVisileTextSize = dblMaxTextSize ; 
				}

                double dblMinTextSize = 0;

				if(double.TryParse(cmbMinTextSize.Text,out dblMinTextSize))
				{
					m_CurMapControl.Map.MinVisibleTextSize = dblMinTextSize ;
				}
				int nMaxVisibleVertex= 0 ;
				// int.TryParse rejects text such as "1000.5", so the vertex limit then stays
				// unchanged.
				if(int.TryParse(cmbMaxVisibleVertex.Text,out nMaxVisibleVertex))
				{
					m_CurMapControl.Map.MaxVisibleVertex = nMaxVisibleVertex ;
				}

                // This mirrors the index mapping in the Load handler; -1 falls through to default.
                switch (cmbSelectionMode.SelectedIndex)
                {
                    case 0:
                        m_CurMapControl.SelectionMode = SelectionMode.ContainPoint;
                        break;
                    case 1:
                        m_CurMapControl.SelectionMode = SelectionMode.Intersect;
                        break;
                    case 2:
                        m_CurMapControl.SelectionMode = SelectionMode.Include;
                        break;
                    default:
                        break;
                }

                int nSelectionTolerance = 0;
                if (int.TryParse(cmbSelectionTolerance.Text, out nSelectionTolerance))
                {
                    m_CurMapControl.SelectionPixelTolerance= nSelectionTolerance;
                }

                // The map is refreshed so the new display settings appear at once.
                m_CurMapControl.Map.Refresh();

				this.Close();
			}
			catch (System.Exception ex)
			{
				// On an error the form stays open, and settings written before the failing line
				// remain applied to the map.
				MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
    } // End Of Class
}
