using System;
using System.Windows.Forms;

namespace MapEditFrame
{
	/// <summary>
	/// 参数输入对话框（类型 2：文字注记的内容）
	/// </summary>
	public class frmParamInput : System.Windows.Forms.Form
	{
		#region 窗体控件

		private System.Windows.Forms.Label lblParam;
		private System.Windows.Forms.TextBox txtParam;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;

		#endregion

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.lblParam = new System.Windows.Forms.Label();
			this.txtParam = new System.Windows.Forms.TextBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// lblParam
			//
			this.lblParam.AutoSize = true;
			this.lblParam.Location = new System.Drawing.Point(12, 15);
			this.lblParam.Name = "lblParam";
			this.lblParam.Size = new System.Drawing.Size(35, 12);
			this.lblParam.TabIndex = 0;
			this.lblParam.Text = "参数:";
			//
			// txtParam
			//
			this.txtParam.Location = new System.Drawing.Point(77, 12);
			this.txtParam.Name = "txtParam";
			this.txtParam.Size = new System.Drawing.Size(204, 21);
			this.txtParam.TabIndex = 1;
			//
			// btnOk
			//
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(118, 45);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = "确定";
			this.btnOk.UseVisualStyleBackColor = true;
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(206, 45);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "取消";
			this.btnCancel.UseVisualStyleBackColor = true;
			//
			// frmParamInput
			//
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(293, 80);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.txtParam);
			this.Controls.Add(this.lblParam);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmParamInput";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "参数输入";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="nParamType">参数类型，2 为文字注记的内容</param>
		public frmParamInput(int nParamType)
		{
			InitializeComponent();
			// Any type other than 2 keeps the generic title and the "参数:" label set by
			// InitializeComponent.
			if (nParamType == 2)
			{
				this.Text = "输入文字注记";
				this.lblParam.Text = "文字内容:";
			}
		}

		/// <summary>
		/// 确定时为输入的文字，取消时为 null
		/// </summary>
		public object GetParamInputed
		{
			// OK is set by btnOk or by Enter through AcceptButton; Cancel, Esc or any other result
			// gives null.
			get { return this.DialogResult == DialogResult.OK ? this.txtParam.Text : null; }
		}
	} // End Of Class
}
