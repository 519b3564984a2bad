using System.Reflection;

namespace EVEProfileManager {
    partial class EVEProfileManagerForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public static Version version = Assembly.GetEntryAssembly().GetName().Version;
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.cmbSourceProfile = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbDestinationProfile = new System.Windows.Forms.ComboBox();
            this.cmbSourceToon = new System.Windows.Forms.ComboBox();
            this.cmbDestinationToon = new System.Windows.Forms.ComboBox();
            this.btnCopyToon = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cmbSourceProfile
            // 
            this.cmbSourceProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSourceProfile.FormattingEnabled = true;
            this.cmbSourceProfile.Location = new System.Drawing.Point(129, 17);
            this.cmbSourceProfile.Margin = new System.Windows.Forms.Padding(2);
            this.cmbSourceProfile.Name = "cmbSourceProfile";
            this.cmbSourceProfile.Size = new System.Drawing.Size(158, 23);
            this.cmbSourceProfile.Sorted = true;
            this.cmbSourceProfile.TabIndex = 0;
            this.cmbSourceProfile.SelectedIndexChanged += new System.EventHandler(this.cmbSourceProfile_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = "Source Profile";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 50);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 15);
            this.label2.TabIndex = 3;
            this.label2.Text = "Destination Profile";
            // 
            // cmbDestinationProfile
            // 
            this.cmbDestinationProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDestinationProfile.FormattingEnabled = true;
            this.cmbDestinationProfile.Location = new System.Drawing.Point(129, 45);
            this.cmbDestinationProfile.Margin = new System.Windows.Forms.Padding(2);
            this.cmbDestinationProfile.Name = "cmbDestinationProfile";
            this.cmbDestinationProfile.Size = new System.Drawing.Size(158, 23);
            this.cmbDestinationProfile.Sorted = true;
            this.cmbDestinationProfile.TabIndex = 4;
            this.cmbDestinationProfile.SelectedIndexChanged += new System.EventHandler(this.cmbDestinationProfile_SelectedIndexChanged);
            // 
            // cmbSourceToon
            // 
            this.cmbSourceToon.DisplayMember = "Name";
            this.cmbSourceToon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSourceToon.FormattingEnabled = true;
            this.cmbSourceToon.Location = new System.Drawing.Point(378, 19);
            this.cmbSourceToon.Margin = new System.Windows.Forms.Padding(2);
            this.cmbSourceToon.Name = "cmbSourceToon";
            this.cmbSourceToon.Size = new System.Drawing.Size(264, 23);
            this.cmbSourceToon.TabIndex = 5;
            // 
            // cmbDestinationToon
            // 
            this.cmbDestinationToon.DisplayMember = "Name";
            this.cmbDestinationToon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDestinationToon.FormattingEnabled = true;
            this.cmbDestinationToon.Location = new System.Drawing.Point(378, 45);
            this.cmbDestinationToon.Margin = new System.Windows.Forms.Padding(2);
            this.cmbDestinationToon.Name = "cmbDestinationToon";
            this.cmbDestinationToon.Size = new System.Drawing.Size(264, 23);
            this.cmbDestinationToon.TabIndex = 6;
            // 
            // btnCopyToon
            // 
            this.btnCopyToon.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnCopyToon.Location = new System.Drawing.Point(0, 79);
            this.btnCopyToon.Margin = new System.Windows.Forms.Padding(2);
            this.btnCopyToon.Name = "btnCopyToon";
            this.btnCopyToon.Size = new System.Drawing.Size(660, 31);
            this.btnCopyToon.TabIndex = 11;
            this.btnCopyToon.Text = "COPY";
            this.btnCopyToon.UseVisualStyleBackColor = true;
            this.btnCopyToon.Click += new System.EventHandler(this.btnCopyToon_Click);
            // 
            // EVEProfileManagerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(660, 110);
            this.Controls.Add(this.btnCopyToon);
            this.Controls.Add(this.cmbDestinationToon);
            this.Controls.Add(this.cmbSourceToon);
            this.Controls.Add(this.cmbDestinationProfile);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbSourceProfile);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "EVEProfileManagerForm";
            this.Text = "EVE Profile Manager - by Priletro";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion

        private System.Windows.Forms.ComboBox cmbSourceProfile;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbDestinationProfile;
        private System.Windows.Forms.ComboBox cmbSourceToon;
        private System.Windows.Forms.ComboBox cmbDestinationToon;
        private System.Windows.Forms.Button btnCopyToon;
	}
}
