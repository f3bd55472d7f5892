namespace IxroVio
{
    partial class frmReportDoanhThu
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
            this.panelReport = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panelReport
            // 
            this.panelReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelReport.Location = new System.Drawing.Point(0, 0);
            this.panelReport.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelReport.Name = "panelReport";
            this.panelReport.Size = new System.Drawing.Size(914, 600);
            this.panelReport.TabIndex = 1;
            // 
            // frmReportDoanhThu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(914, 600);
            this.Controls.Add(this.panelReport);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "frmReportDoanhThu";
            this.Text = "frmReportDoanhThu";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmReportDoanhThu_FormClosing);
            this.Load += new System.EventHandler(this.frmReportDoanhThu_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelReport;
    }
}
