namespace IxroVio
{
    partial class ucPanelLeftLuots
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
            this.grpChonMuaTheo = new System.Windows.Forms.GroupBox();
            this.grpGaDi = new System.Windows.Forms.GroupBox();
            this.grpGaDen = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // grpChonMuaTheo
            // 
            this.grpChonMuaTheo.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpChonMuaTheo.Location = new System.Drawing.Point(0, 0);
            this.grpChonMuaTheo.Name = "grpChonMuaTheo";
            this.grpChonMuaTheo.Size = new System.Drawing.Size(360, 90);
            this.grpChonMuaTheo.TabIndex = 0;
            this.grpChonMuaTheo.TabStop = false;
            this.grpChonMuaTheo.Text = "Chọn mua theo";
            // 
            // grpGaDi
            // 
            this.grpGaDi.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpGaDi.Location = new System.Drawing.Point(0, 90);
            this.grpGaDi.Name = "grpGaDi";
            this.grpGaDi.Size = new System.Drawing.Size(360, 200);
            this.grpGaDi.TabIndex = 1;
            this.grpGaDi.TabStop = false;
            this.grpGaDi.Text = "Đi từ";
            // 
            // grpGaDen
            // 
            this.grpGaDen.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpGaDen.Location = new System.Drawing.Point(0, 290);
            this.grpGaDen.Name = "grpGaDen";
            this.grpGaDen.Size = new System.Drawing.Size(360, 300);
            this.grpGaDen.TabIndex = 2;
            this.grpGaDen.TabStop = false;
            this.grpGaDen.Text = "Đến";
            // 
            // ucPanelLeftLuots
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.grpGaDen);
            this.Controls.Add(this.grpGaDi);
            this.Controls.Add(this.grpChonMuaTheo);
            this.Name = "ucPanelLeftLuots";
            this.Size = new System.Drawing.Size(360, 889);
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.GroupBox grpChonMuaTheo;
        public System.Windows.Forms.GroupBox grpGaDi;
        public System.Windows.Forms.GroupBox grpGaDen;
    }
}
