/*
 * A fixed-size dialog with no maximise or minimise box, showing the first open form's title as the
 * program name and the assembly version below it.
 */
using System.Windows.Forms;

namespace MuseUI
{
    /// <summary>
    /// Shows the program's name, as the main window's title gives it, and its version.
    /// </summary>
    public class AboutView : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.Label versionLabel;

        public AboutView()
        {
            InitializeComponent();
            // OpenForms[0] is the earliest form still open, so this box must be created while the
            // main window is open; with no form open the index fails.
            this.nameLabel.Text = Application.OpenForms[0].Text;
            this.versionLabel.Text = string.Format("Version {0}", typeof(AboutView).Assembly.GetName().Version);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.nameLabel = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nameLabel.Location = new System.Drawing.Point(12, 15);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.TabIndex = 0;
            // 
            // versionLabel
            // 
            this.versionLabel.AutoSize = true;
            this.versionLabel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.versionLabel.Location = new System.Drawing.Point(12, 50);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.TabIndex = 1;
            // 
            // AboutView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(260, 90);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.versionLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutView";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
