namespace IxroVio
{
    partial class frmPrintCCCD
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
            this.pPrint = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pPrint
            // 
            this.pPrint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pPrint.Location = new System.Drawing.Point(0, 0);
            this.pPrint.Name = "pPrint";
            this.pPrint.Size = new System.Drawing.Size(800, 450);
            this.pPrint.TabIndex = 0;
            // 
            // frmPrintCCCD
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.pPrint);
            this.Name = "frmPrintCCCD";
            this.Text = "In CCCD";
            this.Load += new System.EventHandler(this.frmPrintCCCD_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pPrint;
    }
}
