/*
 * Fixed-size help window that shows a warning icon, the command-line usage line and a read-only
 * text loaded from the form's resources; Program opens it when started with no arguments or with
 * /?. All controls are built once in InitializeComponent, which the constructor calls.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ToolCWEB2
{
    /// <summary>
    /// Class for visual form of operations
    /// </summary>
    public class frmToolCWEB : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor of visual form
        /// </summary>
        public frmToolCWEB()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean resources used
        /// </summary>
        /// <param name="disposing">true to discard managed resources; otherwise, false</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null here and only
            // base.Dispose does the work, releasing the controls added to the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Method required for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager Resources = new System.ComponentModel.ComponentResourceManager(typeof(frmToolCWEB));
            this.pnlToolCWEB = new System.Windows.Forms.Panel();
            this.lblUsage = new System.Windows.Forms.Label();
            this.rtbParameters = new System.Windows.Forms.RichTextBox();
            this.picWarning = new System.Windows.Forms.PictureBox();
            this.pnlToolCWEB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWarning)).BeginInit();
            this.SuspendLayout();            
                                  
            // 
            // pnlToolCWEB
            // 
            this.pnlToolCWEB.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlToolCWEB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlToolCWEB.Controls.Add(this.lblUsage);
            this.pnlToolCWEB.Controls.Add(this.rtbParameters);
            this.pnlToolCWEB.Controls.Add(this.picWarning);
            this.pnlToolCWEB.Location = new System.Drawing.Point(13, 13);
            this.pnlToolCWEB.Name = "pnlToolCWEB";
            this.pnlToolCWEB.Padding = new System.Windows.Forms.Padding(10);
            this.pnlToolCWEB.Size = new System.Drawing.Size(374, 183);
            this.pnlToolCWEB.TabIndex = 0;
            // 
            // lblUsage
            // 
            this.lblUsage.Location = new System.Drawing.Point(67, 23);
            this.lblUsage.Name = "lblUsage";
            this.lblUsage.Size = new System.Drawing.Size(292, 27);
            this.lblUsage.TabIndex = 2;
            this.lblUsage.Text = "Uso: [/?] [/s] [/i] [/aspnet2] [/d] /alias:Nome /folderpath:Caminho";
            // 
            // rtbParameters
            // 
            this.rtbParameters.BackColor = System.Drawing.Color.White;
            this.rtbParameters.Location = new System.Drawing.Point(13, 67);
            this.rtbParameters.Name = "rtbParameters";
            this.rtbParameters.ReadOnly = true;
            this.rtbParameters.Size = new System.Drawing.Size(346, 101);
            this.rtbParameters.TabIndex = 1;
            this.rtbParameters.Text = Resources.GetString("rtbParameters.Text");
            // 
            // picWarning
            // 
            this.picWarning.BackColor = System.Drawing.Color.Transparent;
            this.picWarning.Image = global::ToolCWEB2.Properties.Resources.Warning;
            this.picWarning.Location = new System.Drawing.Point(13, 13);
            this.picWarning.Name = "picWarning";
            this.picWarning.Size = new System.Drawing.Size(48, 48);
            this.picWarning.TabIndex = 0;
            this.picWarning.TabStop = false;
            // 
            // frmToolCWEB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(400, 209);
            this.Controls.Add(this.pnlToolCWEB);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(Resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmToolCWEB";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Tool Config Web 2.0";
            this.pnlToolCWEB.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picWarning)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Panel pnlToolCWEB;
        private PictureBox picWarning;
        private RichTextBox rtbParameters;
        private Label lblUsage;
    }
}
