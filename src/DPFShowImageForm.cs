/*
 * Shows a private copy of a bitmap in a borderless, topmost form pinned to one corner of a
 * screen's working area, and fades it in and out with three WinForms timers. ShowImage resets
 * Opacity and starts the fade-in and hover timers. Fade-in raises Opacity until it reaches 1, and
 * a cursor over the form hands control to fade-out, which hands back once the cursor leaves.
 * HideImage forces a fade-out to zero. Interval and step setters stage values while a timer runs,
 * and each timer's tick applies the other timer's staged values.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;

public class DPFShowImageForm : Form
{
   // Fields
   private Bitmap image = null;
   /// <summary>
   /// Opacity change per tick on a 0..1 scale. Load sets both steps to 0.05, so 20 ticks of 50 ms
   /// take a fade from 0 to 1 in about one second.
   /// </summary>
   private double fadeInStep;
   private double fadeOutStep;
   /// <summary>
   /// Set by HideImage until fade-out reaches zero. It stops fade-in and makes fade-out ignore the
   /// cursor.
   /// </summary>
   private bool hiding = false;
   private ScreenCorner corner;
   private Screen screen = null;
   /// <summary>
   /// These four fields hold values staged by the setters while the matching timer is enabled. They
   /// are copied in by the opposite timer's tick.
   /// </summary>
   private int pendingFadeInInterval;
   private int pendingFadeOutInterval;
   private double pendingFadeInStep;
   private double pendingFadeOutStep;
   /// <summary>
   /// Compared with userName in UpdateLocation. A match, or a match of licenseKey with
   /// trialKeyBytes, makes it draw trialTextBytes over the image.
   /// </summary>
   private static byte[] trialUserBytes = new byte[] { 84, 114, 121, 111, 117, 116, 32, 85, 115, 101, 114 };
   private static byte[] trialKeyBytes = Encoding.ASCII.GetBytes("TRIAL_KEY_PLACEHOLDER");
   /// <summary>
   /// Both values come from the latest ShowImage call.
   /// </summary>
   private string userName = "";
   private string licenseKey = "";
   private static byte[] trialTextBytes = new byte[] { 84, 114, 121, 111, 117, 116, 32, 118, 101, 114, 115, 105, 111, 110 };
   private Timer fadeInTimer = null;
   private Timer fadeOutTimer = null;
   /// <summary>
   /// The hover timer polls every 500 ms whether the cursor is over the form.
   /// </summary>
   private Timer hoverTimer = null;
   private IContainer components = null;

   // Constructors
   public DPFShowImageForm()
      : base()
   {
      // On failure the form is disposed before rethrowing, so the timers already added to
      // components are released.
      try
      {
         screen = Screen.PrimaryScreen;
         userName = "";
         licenseKey = "";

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

      IDisposable disposableScreen = screen as IDisposable;
      if (disposableScreen != null)
      {
         disposableScreen.Dispose();
      }

      return;
   }

   /// <summary>
   /// The timers are created inside components, so DisposeResources disposes them. Opacity 0 keeps
   /// the form invisible until a fade starts, and TransparencyKey makes Control-coloured pixels
   /// see-through. SizeChanged and MaximumSizeChanged both reposition the form.
   /// </summary>
   private void InitializeComponent()
   {
      components = new Container();

      fadeInTimer = new System.Windows.Forms.Timer(components);
      fadeOutTimer = new System.Windows.Forms.Timer(components);
      hoverTimer = new System.Windows.Forms.Timer(components);
      this.SuspendLayout();

      fadeInTimer.Interval = 50; 
      fadeOutTimer.Interval = 50;
      hoverTimer.Interval = 500;

      this.fadeInTimer.Tick += new EventHandler(this.FadeInTimer_Tick);
      this.fadeOutTimer.Tick += new EventHandler(this.FadeOutTimer_Tick);
      this.hoverTimer.Tick += new EventHandler(this.HoverTimer_Tick);

      // 
      // DPFShowImageForm design properties:
      // 
      AutoScaleDimensions = new SizeF(6f, 13f);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      ClientSize = new System.Drawing.Size(300, 300);
      FormBorderStyle = FormBorderStyle.None;
      MaximumSize = new System.Drawing.Size(300, 300);
      Name = "DPFShowImageForm";
      Opacity = 0;
      ShowInTaskbar = false;
      Text = "DPFShowImageForm";
      TopMost = true;
      TransparencyKey = SystemColors.Control;

      FormClosed += new FormClosedEventHandler(this.Form_FormClosed);
      Paint += new PaintEventHandler(this.Form_Paint);
      SizeChanged += new EventHandler(this.UpdateLocation);
      Load += new EventHandler(this.Form_Load);
      MaximumSizeChanged += new EventHandler(this.UpdateLocation);
      this.ResumeLayout(false);
   }

   /// <summary>
   /// Scales to fit MaximumSize while keeping the aspect ratio. With a maximum of 300x300, a
   /// 600x400 bitmap has ratio 1.5 ≥ 1 and gives 300x200. A 400x800 bitmap has ratio 0.5 and gives
   /// 150x300. A null bitmap gives 0x0.
   /// </summary>
   private Size GetScaledSize(Bitmap bitmap)
   {
      Size size;

      if (bitmap == null)
      {
         return new Size(0, 0);
      }
      // Both sides must be strictly smaller. A 300x100 bitmap goes on to scaling, but its ratio of
      // 3 still yields 300x100.
      if ((bitmap.Width < MaximumSize.Width) && (bitmap.Height < MaximumSize.Height))
      {
         return new Size(bitmap.Width, bitmap.Height);
      }
      double ratio = Convert.ToDouble(bitmap.Width) / Convert.ToDouble(bitmap.Height);
      if (ratio >= (Convert.ToDouble(MaximumSize.Width) / Convert.ToDouble(MaximumSize.Height)))
      {
         size = new Size(MaximumSize.Width, Convert.ToInt32(MaximumSize.Width / ratio));
      }
      else
      {
         size = new Size(Convert.ToInt32(MaximumSize.Height * ratio), MaximumSize.Height);
      }

      return size;
   }

   /// <summary>
   /// Clears hiding and restarts fade-in from Opacity 0. Refresh paints the new image before the
   /// first tick.
   /// </summary>
   public void ShowImage(Bitmap bitmap, string user, string key)
   {
      userName = user;
      licenseKey = key;
      hiding = false;

      // The copy is made before the old image is disposed. A caller's bitmap that is the current
      // image then stays readable, and the caller may dispose its own bitmap afterwards.
      Bitmap copy = new Bitmap(bitmap);
      if (image != null)
      {
         image.Dispose();
      }
      image = copy;

      Opacity = 0;
      this.Refresh();

      fadeInTimer.Start();
      hoverTimer.Start();
   }

   private void Form_Paint(object sender, PaintEventArgs e)
   {
      if (image != null)
      {
         // Setting Size here raises SizeChanged, so each repaint with a new image size also moves
         // the form into its corner.
         Size = this.GetScaledSize(image);

         Graphics graphics = e.Graphics;
         graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
         graphics.DrawImage(image, this.ClientRectangle);
      }
      return;
   }

   /// <summary>
   /// Applies the defaults on first show: steps of 0.05, staged values equal to the live ones, and
   /// the bottom-right corner.
   /// </summary>
   private void Form_Load(object sender, System.EventArgs e)
   {
      screen = Screen.PrimaryScreen;

      image = null;
      fadeInStep = 0.05;
      fadeOutStep = 0.05;
      pendingFadeInInterval = fadeInTimer.Interval;
      pendingFadeOutInterval = fadeOutTimer.Interval;
      pendingFadeInStep = fadeInStep;
      pendingFadeOutStep = fadeOutStep;
      hiding = false;
      corner = ScreenCorner.BottomRight;

      return;
   }

   private void Form_FormClosed(object sender, FormClosedEventArgs e)
   {
      if (image != null)
      {
         image.Dispose();
      }
      return;
   }

   /// <summary>
   /// Before fading, it copies the staged fade-out interval and step in, because fade-out is
   /// normally stopped while fade-in runs. A cursor over the form switches to fade-out. Otherwise
   /// Opacity rises until it reaches 1 or a hide begins.
   /// </summary>
   private void FadeInTimer_Tick(object sender, EventArgs e)
   {
      int interval = pendingFadeOutInterval;
      if (fadeOutTimer.Interval != interval)
      {
         fadeOutTimer.Interval = interval;
      }
      if (this.fadeOutStep != this.pendingFadeOutStep)
      {
         this.fadeOutStep = this.pendingFadeOutStep;
      }
      Point cursorPosition = Cursor.Position;
      Rectangle bounds = this.Bounds;
      if (bounds.Contains(cursorPosition))
      {
         fadeOutTimer.Start();
         fadeInTimer.Stop();
      }
      else
      {
         Opacity += fadeInStep;

         if ((Opacity >= 1) || hiding)
         {
            fadeInTimer.Stop();
         }
      }
      return;
   }

   /// <summary>
   /// The mirror of FadeInTimer_Tick. When hiding, it runs until Opacity reaches 0 and then clears
   /// hiding. Otherwise it resumes fade-in as soon as the cursor leaves the form.
   /// </summary>
   private void FadeOutTimer_Tick(object sender, EventArgs e)
   {
      int interval = pendingFadeInInterval;
      if (fadeInTimer.Interval != interval)
      {
         fadeInTimer.Interval = interval;
      }
      if (this.fadeInStep != this.pendingFadeInStep)
      {
         this.fadeInStep = this.pendingFadeInStep;
      }
      if (Opacity > 0)
      {
         Opacity -= fadeOutStep;
      }
      if (hiding)
      {
         if (Opacity <= 0)
         {
            hiding = false;
            fadeOutTimer.Stop();
         }
      }
      else
      {
         Point cursorPosition = Cursor.Position;
         Rectangle bounds = this.Bounds;
         if (!bounds.Contains(cursorPosition))
         {
            fadeOutTimer.Stop();
            fadeInTimer.Start();
         }
      }
      return;
   }

   private void StartFadeOut(object sender, EventArgs e)
   {
      if (fadeInTimer.Enabled)
      {
         fadeInTimer.Stop();
      }
      fadeOutTimer.Start();
      return;
   }

   /// <summary>
   /// X is workingArea.X + Width − form width, and Y is derived the same way. A 0,0,1920,1040
   /// working area and a 300x200 form in the bottom-right corner give 1620,840.
   /// </summary>
   private void UpdateLocation(object sender, EventArgs e)
   {
      Rectangle workingArea = screen.WorkingArea;
      Size formSize = this.Size;
      switch (corner)
      {
         case ScreenCorner.BottomRight:
            Point bottomRight = new Point((workingArea.Width + (workingArea.X - formSize.Width)), (workingArea.Height + (workingArea.Y - formSize.Height)));
            Location = bottomRight;
            break;
         case ScreenCorner.TopRight:
            Point topRight = new Point((workingArea.Width + (workingArea.X - formSize.Width)), workingArea.Y);
            Location = topRight;
            break;
         case ScreenCorner.TopLeft:
            Point topLeft = new Point(workingArea.X, workingArea.Y);
            Location = topLeft;
            break;
         case ScreenCorner.BottomLeft:
            Point bottomLeft = new Point(workingArea.X, (workingArea.Height + (workingArea.Y - formSize.Height)));
            Location = bottomLeft;
            break;
      }
      // The non-short-circuit & and | evaluate both operands.
      if ((this.HasImage() & (Visible != false)))
      {
         string trialUser = new string(Encoding.ASCII.GetChars(trialUserBytes));
         string trialKey = new string(Encoding.ASCII.GetChars(trialKeyBytes));
         if (((string.Compare(licenseKey, trialKey) == 0) | (string.Compare(userName, trialUser) == 0)))
         {
            Graphics graphics = this.CreateGraphics();
            Rectangle fontRect = this.ClientRectangle;
            // The font size is one sixth of the client width, so a 300-pixel-wide form gets 50.
            Font font = new Font(FontFamily.GenericSansSerif, ((float)(Convert.ToDouble(fontRect.Width) / 6)), FontStyle.Bold);
            Brush brush = new SolidBrush(Color.Red);
            Rectangle heightRect = this.ClientRectangle;
            Rectangle widthRect = this.ClientRectangle;
            Rectangle yRect = this.ClientRectangle;
            Rectangle xRect = this.ClientRectangle;
            RectangleF textRect = new RectangleF((float)Convert.ToDouble(xRect.X), (float)Convert.ToDouble(yRect.Y), (float)Convert.ToDouble(widthRect.Width), (float)Convert.ToDouble(heightRect.Height));

            StringFormat format = new StringFormat();
            format.Alignment = System.Drawing.StringAlignment.Center;
            format.LineAlignment = System.Drawing.StringAlignment.Center;

            graphics.DrawString(new string(Encoding.ASCII.GetChars(trialTextBytes)), font, brush, textRect, format);
            // The objects created for this one drawing are disposed in reverse order of use.
            if (((format == null) ? false : true))
            {
               format.Dispose();
            }
            if (((brush == null) ? false : true))
            {
               brush.Dispose();
            }
            if (((font == null) ? false : true))
            {
               font.Dispose();
            }
            if (((graphics == null) ? false : true))
            {
               graphics.Dispose();
            }
         }
      }
      return;
   }

   /// <summary>
   /// The result is Interval / step in milliseconds expressed as seconds: 50 / (0.05 × 1000) = 1.
   /// Convert.ToInt64 rounds it to a whole number.
   /// </summary>
   public long GetFadeOutDuration()
   {
      return Convert.ToInt64(fadeOutTimer.Interval / (fadeOutStep * 1000));
   }

   /// <summary>
   /// Only the first call acts while a hide is in progress. Stopping the hover timer keeps the
   /// cursor from restarting fade-out logic during the hide.
   /// </summary>
   public void HideImage()
   {
      if (!hiding)
      {
         hiding = true;
         fadeInTimer.Stop();
         hoverTimer.Stop();
         fadeOutTimer.Start();
      }
      return;
   }

   /// <summary>
   /// It only ever switches to fade-out. Returning to fade-in is left to FadeOutTimer_Tick.
   /// </summary>
   private void HoverTimer_Tick(object sender, System.EventArgs e)
   {
      Point cursorPosition = Cursor.Position;
      Rectangle bounds = this.Bounds;
      if (bounds.Contains(cursorPosition))
      {
         if (fadeInTimer.Enabled)
         {
            fadeInTimer.Stop();
         }
         fadeOutTimer.Start();
      }
   }

   // Properties
   public ScreenCorner GetCorner()
   {
      return corner;
   }

   /// <summary>
   /// The form is repositioned only when the corner actually changes.
   /// </summary>
   public void SetCorner(ScreenCorner value)
   {
      if (corner != value)
      {
         corner = value;
         this.UpdateLocation(this, null);
      }
   }

   /// <summary>
   /// Sums both fade times in seconds. The defaults give 1.0 + 1.0 = 2.0.
   /// </summary>
   public double GetFadeDuration()
   {
      double fadeInDuration = fadeInTimer.Interval / (fadeInStep * 1000);
      return fadeInDuration + fadeOutTimer.Interval / (fadeOutStep * 1000);
   }

   /// <summary>
   /// With no image, the size becomes 0x0. The size change repositions the form, and setting
   /// Visible to true shows it.
   /// </summary>
   public void SetMaximumImageSize(Size value)
   {
      MaximumSize = value;

      Visible = false;
      Size = this.GetScaledSize(image);

      Visible = true;
      return;
   }

   public Screen GetScreen()
   {
      return screen;
   }

   public void SetScreen(Screen value)
   {
      if (screen != value)
      {
         screen = value;
         this.UpdateLocation(this, null);
      }
   }

   /// <summary>
   /// Both branches return the staged value, which is either the timer's current interval or the
   /// one it will get on the next fade-out tick.
   /// </summary>
   public int GetFadeInInterval()
   {
      int interval = pendingFadeInInterval;
      if (fadeInTimer.Interval == interval)
      {
         return fadeInTimer.Interval;
      }
      return interval;
   }

   /// <summary>
   /// The non-short-circuit | restages the value even when only one side differs. A running timer
   /// keeps its interval until FadeOutTimer_Tick applies the new one.
   /// </summary>
   public void SetFadeInInterval(int value)
   {
      if ((fadeInTimer.Interval != value) | (pendingFadeInInterval != value))
      {
         if (fadeInTimer.Enabled)
         {
            pendingFadeInInterval = value;
         }
         else
         {
            fadeInTimer.Interval = value;
            pendingFadeInInterval = value;
         }
      }
   }

   public int GetFadeOutInterval()
   {
      int interval = pendingFadeOutInterval;
      if (fadeOutTimer.Interval == interval)
      {
         return fadeOutTimer.Interval;
      }
      return interval;
   }

   public void SetFadeOutInterval(int value)
   {
      if ((fadeOutTimer.Interval != value) | (pendingFadeOutInterval != value))
      {
         if (fadeOutTimer.Enabled)
         {
            pendingFadeOutInterval = value;
         }
         else
         {
            fadeOutTimer.Interval = value;
            pendingFadeOutInterval = value;
         }
      }
   }

   public double GetFadeInStep()
   {
      if (fadeInStep == pendingFadeInStep)
      {
         return fadeInStep;
      }
      return pendingFadeInStep;
   }

   /// <summary>
   /// A step set while fade-in runs is only staged. FadeOutTimer_Tick applies it later.
   /// </summary>
   public void SetFadeInStep(double value)
   {
      if ((fadeInStep != value) | (pendingFadeInStep != value))
      {
         if (!fadeInTimer.Enabled)
         {
            fadeInStep = value;
         }
         pendingFadeInStep = value;
      }
   }

   public double GetFadeOutStep()
   {
      if (fadeOutStep == pendingFadeOutStep)
      {
         return fadeOutStep;
      }
      return pendingFadeOutStep;
   }

   /// <summary>
   /// Fade-out counterpart of SetFadeInStep. FadeInTimer_Tick applies a staged value.
   /// </summary>
   public void SetFadeOutStep(double value)
   {
      if ((fadeOutStep != value) | (pendingFadeOutStep != value))
      {
         if (!fadeOutTimer.Enabled)
         {
            fadeOutStep = value;
         }
         pendingFadeOutStep = value;
      }
   }

   public bool HasImage()
   {
      if (image == null)
      {
         return false;
      }
      return true;
   }

   // Overrides
   protected override void Dispose(bool disposing)
   {
      // Disposes owned resources, and the finally block ensures the base form is disposed even if
      // that throws.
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
