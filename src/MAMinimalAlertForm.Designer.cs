namespace Metro_Alert
{
    partial class MAMinimalAlertForm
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
            this.panelProgramImage = new System.Windows.Forms.Panel();
            this.labelTitle = new System.Windows.Forms.Label();
            this.buttonViewMessages = new System.Windows.Forms.Button();
            this.labelOrganizationName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // panelProgramImage
            // 
            this.panelProgramImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelProgramImage.Location = new System.Drawing.Point(12, 12);
            this.panelProgramImage.Name = "panelProgramImage";
            this.panelProgramImage.Size = new System.Drawing.Size(128, 128);
            this.panelProgramImage.TabIndex = 0;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.ForeColor = System.Drawing.Color.White;
            this.labelTitle.Location = new System.Drawing.Point(213, 24);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(235, 29);
            this.labelTitle.TabIndex = 3;
            this.labelTitle.Text = "New Alert Messages";
            // 
            // buttonViewMessages
            // 
            this.buttonViewMessages.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonViewMessages.Location = new System.Drawing.Point(242, 67);
            this.buttonViewMessages.Name = "buttonViewMessages";
            this.buttonViewMessages.Size = new System.Drawing.Size(171, 37);
            this.buttonViewMessages.TabIndex = 4;
            this.buttonViewMessages.Text = "View Messages";
            this.buttonViewMessages.UseVisualStyleBackColor = true;
            this.buttonViewMessages.Click += new System.EventHandler(this.buttonViewMessages_Click);
            // 
            // labelOrganizationName
            // 
            this.labelOrganizationName.AutoSize = true;
            this.labelOrganizationName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelOrganizationName.ForeColor = System.Drawing.Color.White;
            this.labelOrganizationName.Location = new System.Drawing.Point(214, 120);
            this.labelOrganizationName.Name = "labelOrganizationName";
            this.labelOrganizationName.Size = new System.Drawing.Size(0, 20);
            this.labelOrganizationName.TabIndex = 5;
            // 
            // MAMinimalAlertForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(527, 151);
            this.Controls.Add(this.labelOrganizationName);
            this.Controls.Add(this.buttonViewMessages);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.panelProgramImage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MAMinimalAlertForm";
            this.Text = "MAMinimalAlertForm";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panelProgramImage;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Button buttonViewMessages;
        private System.Windows.Forms.Label labelOrganizationName;
    }
}
