using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

public class DPFAboutForm : Form
{
   // Fields
   private Button okButton = null;
   private Label copyrightLabel = null;
   private Label productLabel = null;
   private Label versionLabel = null;
   private LinkLabel dpfLinkLabel = null;
   private PictureBox logoPictureBox = null;
   private Container components = null;

   // Constructors
   public DPFAboutForm()
      : base()
   {
      // If building the controls throws, the partly built form is disposed before the exception is
      // rethrown, so the caller never gets a half-initialised dialog and its created controls are
      // released.
      try
      {
         //
         // This call is required by the Windows Form Designer.
         //
         this.InitializeComponent();
      }
      catch
      {
         base.Dispose(true);
         throw;
      }
   }

   // Methods
   private void DisposeResources()
   {
      if (components != null)
      {
         components.Dispose();
      }

      return;
   }

   private void InitializeComponent()
   {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(DPFAboutForm));

      okButton = new Button();
      copyrightLabel = new Label();
      productLabel = new Label();
      this.versionLabel = new Label();
      this.dpfLinkLabel = new LinkLabel();
      logoPictureBox = new PictureBox();

      ((ISupportInitialize)logoPictureBox).BeginInit();
      this.SuspendLayout();

      // 
      // okButton design properties:
      // 
      okButton.DialogResult = DialogResult.OK;
      okButton.Location = new Point(233, 180);
      okButton.Name = "okButton";
      okButton.Size = new Size(100, 27);
      okButton.TabIndex = 0;
      okButton.Text = "OK";
      okButton.UseVisualStyleBackColor = true;

      okButton.Click += new EventHandler(this.OkButton_Click);

      // 
      // copyrightLabel design properties:
      // 
      copyrightLabel.AutoSize = true;
      copyrightLabel.Location = new Point(230, 96);
      copyrightLabel.Name = "copyrightLabel";
      copyrightLabel.Size = new Size(296, 65);
      copyrightLabel.TabIndex = 1;
      copyrightLabel.Text = "© 2007 by Jan Q. Sample. Idea of Desktop Picture Frame\r\nimage showing " +
   "technology.\r\n\r\n© 2008 by Jan Q. Sample. Desktop Picture Frame.\r\nAll rights" +
   " reserved.";

      // 
      // productLabel design properties:
      // 
      productLabel.AutoSize = true;
      productLabel.Font = new Font("Microsoft Sans Serif", 22f);
      productLabel.ForeColor = SystemColors.ControlText;
      productLabel.Location = new Point(226, 7);
      productLabel.Name = "productLabel";
      productLabel.Size = new Size(324, 36);
      productLabel.TabIndex = 2;
      productLabel.Text = "Desktop Picture Frame ";

      // 
      // versionLabel design properties:
      // 
      this.versionLabel.AutoSize = true;
      this.versionLabel.Location = new Point(230, 60);
      this.versionLabel.Name = "versionLabel";
      this.versionLabel.Size = new Size(92, 13);
      this.versionLabel.TabIndex = 3;
      this.versionLabel.Text = "version 1.0.0 beta";

      // 
      // dpfLinkLabel design properties:
      // 
      this.dpfLinkLabel.AutoSize = true;
      this.dpfLinkLabel.Location = new Point(351, 60);
      this.dpfLinkLabel.Name = "dpfLinkLabel";
      this.dpfLinkLabel.Size = new Size(94, 13);
      this.dpfLinkLabel.TabIndex = 4;
      this.dpfLinkLabel.TabStop = true;
      this.dpfLinkLabel.Text = "http://www.picture-frame.example";

      // 
      // LogoPictureBox design properties:
      // 
      this.logoPictureBox.Image = ((Image)(resources.GetObject("LogoPictureBox.Image")));
      this.logoPictureBox.InitialImage = ((Image)(resources.GetObject("LogoPictureBox.InitialImage")));
      this.logoPictureBox.Location = new Point(20, 7);
      this.logoPictureBox.Name = "LogoPictureBox";
      this.logoPictureBox.Size = new Size(200, 200);
      this.logoPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
      this.logoPictureBox.TabIndex = 5;
      this.logoPictureBox.TabStop = false;

      // 
      // DPFAboutForm design properties:
      // 
      AcceptButton = okButton;
      AutoScaleDimensions = new SizeF(6f, 13f);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(554, 220);
      Controls.Add(this.logoPictureBox);
      Controls.Add(this.dpfLinkLabel);
      Controls.Add(this.versionLabel);
      Controls.Add(productLabel);
      Controls.Add(copyrightLabel);
      Controls.Add(okButton);
      FormBorderStyle = FormBorderStyle.FixedToolWindow;
      Icon = ((Icon)(resources.GetObject("$this.Icon")));
      Name = "DPFAboutForm";
      StartPosition = FormStartPosition.CenterParent;
      Text = "About Desktop Picture Frame";
      ((ISupportInitialize)logoPictureBox).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
   }

   /// <summary>
   /// The button also has DialogResult.OK and is the AcceptButton, so Enter or a click closes the
   /// dialog and a ShowDialog caller receives OK.
   /// </summary>
   private void OkButton_Click(object sender, EventArgs e)
   {
      base.Close();
   }

   // Overrides
   protected override void Dispose(bool disposing)
   {
      if (disposing)
      {
         try
         {
            this.DisposeResources();
         }
         finally
         {
            base.Dispose(true);
         }
      }
      else
      {
         base.Dispose(false);
      }
      return;
   }
}
