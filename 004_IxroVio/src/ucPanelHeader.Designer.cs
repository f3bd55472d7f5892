namespace IxroVio
{
    partial class ucPanelHeader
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
            this.grpCategoryType = new System.Windows.Forms.GroupBox();
            this.grpProductType = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // grpCategoryType
            // 
            this.grpCategoryType.Dock = System.Windows.Forms.DockStyle.Left;
            this.grpCategoryType.Location = new System.Drawing.Point(0, 0);
            this.grpCategoryType.Name = "grpCategoryType";
            this.grpCategoryType.Size = new System.Drawing.Size(420, 83);
            this.grpCategoryType.TabIndex = 0;
            this.grpCategoryType.TabStop = false;
            this.grpCategoryType.Text = "Đối tượng";
            // 
            // grpProductType
            // 
            this.grpProductType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpProductType.Location = new System.Drawing.Point(420, 0);
            this.grpProductType.Name = "grpProductType";
            this.grpProductType.Size = new System.Drawing.Size(732, 83);
            this.grpProductType.TabIndex = 1;
            this.grpProductType.TabStop = false;
            this.grpProductType.Text = "Loại vé";
            // 
            // ucPanelHeader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpProductType);
            this.Controls.Add(this.grpCategoryType);
            this.Name = "ucPanelHeader";
            this.Size = new System.Drawing.Size(1152, 83);
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.GroupBox grpCategoryType;
        public System.Windows.Forms.GroupBox grpProductType;
    }
}
