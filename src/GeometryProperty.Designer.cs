namespace MapEditFrame
{
    partial class GeometryProperty
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tabCtrlmain = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.m_dataGridViewProperty = new System.Windows.Forms.DataGridView();
            this.fieldName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fieldValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.m_dataGridViewPoints = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label4 = new System.Windows.Forms.Label();
            this.m_comboBoxPartIndex = new System.Windows.Forms.ComboBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.btnDeleteVertex = new System.Windows.Forms.Button();
            this.btnInsertVertex = new System.Windows.Forms.Button();
            this.btnAddVertex = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.tabCtrlmain.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridViewProperty)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridViewPoints)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabCtrlmain
            // 
            this.tabCtrlmain.Controls.Add(this.tabPage1);
            this.tabCtrlmain.Controls.Add(this.tabPage2);
            this.tabCtrlmain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtrlmain.Location = new System.Drawing.Point(0, 0);
            this.tabCtrlmain.Name = "tabCtrlmain";
            this.tabCtrlmain.SelectedIndex = 0;
            this.tabCtrlmain.Size = new System.Drawing.Size(693, 170);
            this.tabCtrlmain.TabIndex = 0;
            this.tabCtrlmain.SelectedIndexChanged += new System.EventHandler(this.tabCtrlmain_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.m_dataGridViewProperty);
            this.tabPage1.Location = new System.Drawing.Point(4, 21);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(685, 145);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "属性信息";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // m_dataGridViewProperty
            // 
            this.m_dataGridViewProperty.AllowUserToAddRows = false;
            this.m_dataGridViewProperty.BackgroundColor = System.Drawing.Color.White;
            this.m_dataGridViewProperty.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dataGridViewProperty.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.fieldName,
            this.fieldValue});
            this.m_dataGridViewProperty.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_dataGridViewProperty.Location = new System.Drawing.Point(3, 3);
            this.m_dataGridViewProperty.Name = "m_dataGridViewProperty";
            this.m_dataGridViewProperty.RowHeadersVisible = false;
            this.m_dataGridViewProperty.RowTemplate.Height = 23;
            this.m_dataGridViewProperty.Size = new System.Drawing.Size(429, 139);
            this.m_dataGridViewProperty.TabIndex = 2;
            // 
            // fieldName
            // 
            this.fieldName.HeaderText = "字段名称";
            this.fieldName.Name = "fieldName";
            this.fieldName.ReadOnly = true;
            this.fieldName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.fieldName.Width = 200;
            // 
            // fieldValue
            // 
            this.fieldValue.HeaderText = "字段值";
            this.fieldValue.Name = "fieldValue";
            this.fieldValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.fieldValue.Width = 200;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.splitContainer2);
            this.tabPage2.Location = new System.Drawing.Point(4, 21);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(685, 145);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "坐标信息";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Left;
            this.splitContainer2.Location = new System.Drawing.Point(3, 3);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.m_dataGridViewPoints);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.label4);
            this.splitContainer2.Panel2.Controls.Add(this.m_comboBoxPartIndex);
            this.splitContainer2.Size = new System.Drawing.Size(687, 139);
            this.splitContainer2.SplitterDistance = 540;
            this.splitContainer2.TabIndex = 12;
            // 
            // m_dataGridViewPoints
            // 
            this.m_dataGridViewPoints.AllowUserToAddRows = false;
            this.m_dataGridViewPoints.AllowUserToDeleteRows = false;
            this.m_dataGridViewPoints.BackgroundColor = System.Drawing.Color.White;
            this.m_dataGridViewPoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_dataGridViewPoints.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3});
            this.m_dataGridViewPoints.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_dataGridViewPoints.GridColor = System.Drawing.SystemColors.ActiveBorder;
            this.m_dataGridViewPoints.Location = new System.Drawing.Point(0, 0);
            this.m_dataGridViewPoints.Name = "m_dataGridViewPoints";
            this.m_dataGridViewPoints.RowHeadersVisible = false;
            this.m_dataGridViewPoints.RowTemplate.Height = 23;
            this.m_dataGridViewPoints.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_dataGridViewPoints.Size = new System.Drawing.Size(537, 139);
            this.m_dataGridViewPoints.TabIndex = 2;
            this.m_dataGridViewPoints.VirtualMode = true;
            this.m_dataGridViewPoints.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.m_dataGridViewPoints_CellValueNeeded);
            this.m_dataGridViewPoints.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.m_dataGridViewPoints_CellValuePushed);
            this.m_dataGridViewPoints.CurrentCellChanged += new System.EventHandler(this.m_dataGridViewPoints_CurrentCellChanged);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "编号";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "X字段";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn2.Width = 200;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "Y字段";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.dataGridViewTextBoxColumn3.Width = 200;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 87);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(71, 12);
            this.label4.TabIndex = 11;
            this.label4.Text = "当前子对象:";
            // 
            // m_comboBoxPartIndex
            // 
            this.m_comboBoxPartIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxPartIndex.FormattingEnabled = true;
            this.m_comboBoxPartIndex.Items.AddRange(new object[] {
            "1"});
            this.m_comboBoxPartIndex.Location = new System.Drawing.Point(7, 105);
            this.m_comboBoxPartIndex.Name = "m_comboBoxPartIndex";
            this.m_comboBoxPartIndex.Size = new System.Drawing.Size(121, 20);
            this.m_comboBoxPartIndex.TabIndex = 10;
            this.m_comboBoxPartIndex.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxPartIndex_SelectedIndexChanged);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tabCtrlmain);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.btnDeleteVertex);
            this.splitContainer1.Panel2.Controls.Add(this.btnInsertVertex);
            this.splitContainer1.Panel2.Controls.Add(this.btnAddVertex);
            this.splitContainer1.Panel2.Controls.Add(this.btnCancel);
            this.splitContainer1.Panel2.Controls.Add(this.btnConfirm);
            this.splitContainer1.Size = new System.Drawing.Size(693, 199);
            this.splitContainer1.SplitterDistance = 170;
            this.splitContainer1.TabIndex = 1;
            // 
            // btnDeleteVertex
            // 
            this.btnDeleteVertex.Location = new System.Drawing.Point(169, 3);
            this.btnDeleteVertex.Name = "btnDeleteVertex";
            this.btnDeleteVertex.Size = new System.Drawing.Size(69, 23);
            this.btnDeleteVertex.TabIndex = 4;
            this.btnDeleteVertex.Text = "删除节点";
            this.btnDeleteVertex.UseVisualStyleBackColor = true;
            this.btnDeleteVertex.Click += new System.EventHandler(this.btnDeleteVertex_Click);
            // 
            // btnInsertVertex
            // 
            this.btnInsertVertex.Location = new System.Drawing.Point(94, 3);
            this.btnInsertVertex.Name = "btnInsertVertex";
            this.btnInsertVertex.Size = new System.Drawing.Size(69, 23);
            this.btnInsertVertex.TabIndex = 3;
            this.btnInsertVertex.Text = "插入节点";
            this.btnInsertVertex.UseVisualStyleBackColor = true;
            this.btnInsertVertex.Click += new System.EventHandler(this.btnInsertVertex_Click);
            // 
            // btnAddVertex
            // 
            this.btnAddVertex.Location = new System.Drawing.Point(15, 3);
            this.btnAddVertex.Name = "btnAddVertex";
            this.btnAddVertex.Size = new System.Drawing.Size(73, 23);
            this.btnAddVertex.TabIndex = 2;
            this.btnAddVertex.Text = "添加节点";
            this.btnAddVertex.UseVisualStyleBackColor = true;
            this.btnAddVertex.Click += new System.EventHandler(this.btnAddVertex_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(602, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(69, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(515, 3);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(73, 23);
            this.btnConfirm.TabIndex = 0;
            this.btnConfirm.Text = "应用";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // GeometryProperty
            // 
            this.Controls.Add(this.splitContainer1);
            this.Name = "GeometryProperty";
            this.Size = new System.Drawing.Size(693, 199);
            this.Load += new System.EventHandler(this.GeometryProperty_Load);
            this.tabCtrlmain.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridViewProperty)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridViewPoints)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabCtrlmain;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnConfirm;
        private System.Windows.Forms.Button btnDeleteVertex;
        private System.Windows.Forms.Button btnInsertVertex;
        private System.Windows.Forms.Button btnAddVertex;
        private System.Windows.Forms.DataGridView m_dataGridViewProperty;
        private System.Windows.Forms.DataGridViewTextBoxColumn fieldName;
        private System.Windows.Forms.DataGridViewTextBoxColumn fieldValue;
        private System.Windows.Forms.DataGridView m_dataGridViewPoints;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox m_comboBoxPartIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.SplitContainer splitContainer2;
    }
}
