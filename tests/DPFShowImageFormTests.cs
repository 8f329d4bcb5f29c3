/*
 * Drives a real, shown frame through its public methods and checks its size, position, opacity
 * fades and screen pixels. Pump runs the Windows message loop so the frame's timers can tick.
 * xUnit builds a new instance for each test, so each test gets its own frame: the constructor
 * shows it and moves the cursor off it, and Dispose disposes it afterwards.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DPFShowImageFormTests : IDisposable
{
   private const string TrialKey = "TRIAL_KEY_PLACEHOLDER";
   private DPFShowImageForm frame = new DPFShowImageForm();

   public DPFShowImageFormTests()
   {
      frame.Show();
      MoveCursorAway();
   }

   public void Dispose()
   {
      frame.Dispose();
   }

   // Pumps the frame's messages until done() holds or the time is up.
   public static bool Pump(Func<bool> done, int milliseconds)
   {
      // done() is checked again after the loop, so a condition met at the deadline still counts.
      DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
      while (!done() && (DateTime.Now < end))
      {
         Application.DoEvents();
         Thread.Sleep(10);
      }
      return done();
   }

   private void MoveCursorAway()
   {
      Rectangle bounds = Screen.PrimaryScreen.Bounds;
      // Picks a screen corner outside the frame; Right and Bottom are exclusive, hence the minus
      // one.
      Cursor.Position = frame.Bounds.Contains(bounds.Location) ? new Point(bounds.Right - 1, bounds.Bottom - 1) : bounds.Location;
   }

   private void MoveCursorOver()
   {
      Rectangle bounds = frame.Bounds;
      Cursor.Position = new Point(bounds.X + (bounds.Width / 2), bounds.Y + (bounds.Height / 2));
   }

   private void ShowPicture(int width, int height)
   {
      using (Bitmap bitmap = new Bitmap(width, height))
      {
         using (Graphics graphics = Graphics.FromImage(bitmap))
         {
            graphics.Clear(Color.Blue);
         }
         frame.ShowImage(bitmap, "", TrialKey);
      }
      // Waits up to five seconds for the fade-in to reach full opacity.
      Assert.True(Pump(() => frame.Opacity >= 1, 5000));
   }

   [Fact]
   public void ShowScalesToFitKeepingRatioAndFadesIn()
   {
      Assert.False(frame.HasImage());
      ShowPicture(600, 400);
      Assert.True(frame.HasImage());
      // 600x400 is expected to halve to 300x200, keeping 3:2, while the 100x50 picture below is
      // shown unscaled.
      Assert.Equal(new Size(300, 200), frame.Size);
      // Reads the private field by reflection so the test can check that the replaced bitmap is
      // disposed: Width on a disposed Bitmap throws ArgumentException.
      Bitmap first = (Bitmap)typeof(DPFShowImageForm).GetField("image", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frame);

      ShowPicture(100, 50);
      Assert.Equal(new Size(100, 50), frame.Size);
      Assert.Throws<ArgumentException>(() => first.Width);
   }

   [Fact]
   public void TrialMarkIsDrawnInRedWhenTheFrameMoves()
   {
      ShowPicture(300, 300);
      frame.SetCorner(ScreenCorner.TopLeft);
      using (Bitmap shot = new Bitmap(300, 300))
      {
         using (Graphics graphics = Graphics.FromImage(shot))
         {
            // Copies the frame's 300x300 screen area and counts exactly red pixels; more than 500
            // are expected.
            graphics.CopyFromScreen(frame.Location, Point.Empty, shot.Size);
         }
         int red = 0;
         for (int x = 0; x < 300; x++)
         {
            for (int y = 0; y < 300; y++)
            {
               if (shot.GetPixel(x, y).ToArgb() == Color.Red.ToArgb())
               {
                  red++;
               }
            }
         }
         Assert.True(red > 500, "red pixels: " + red);
      }
   }

   [Fact]
   public void HideFadesOutAndStays()
   {
      ShowPicture(100, 100);
      frame.HideImage();
      Assert.True(Pump(() => frame.Opacity <= 0, 3000));
      // Pumps a little longer to show that opacity stays at zero rather than rebounding.
      Pump(() => false, 300);
      Assert.Equal(0, frame.Opacity);

      // Hovering over a hidden frame and then leaving it must not fade it back in.
      MoveCursorOver();
      Pump(() => false, 1000);
      MoveCursorAway();
      Pump(() => false, 1000);
      Assert.Equal(0, frame.Opacity);
   }

   [Fact]
   public void CursorOverTheFrameFadesItOutAndAwayFadesItIn()
   {
      ShowPicture(200, 200);
      MoveCursorOver();
      Assert.True(Pump(() => frame.Opacity <= 0, 3000));
      MoveCursorAway();
      Assert.True(Pump(() => frame.Opacity >= 1, 3000));
   }

   [Fact]
   public void CornersFollowTheWorkingArea()
   {
      ShowPicture(200, 100);
      Rectangle area = Screen.PrimaryScreen.WorkingArea;
      frame.SetCorner(ScreenCorner.TopLeft);
      Pump(() => false, 200);
      Assert.Equal(area.Location, frame.Location);
      frame.SetCorner(ScreenCorner.TopRight);
      Pump(() => false, 200);
      // With a 200x100 frame, right corners sit at area.Right - 200 and bottom corners at
      // area.Bottom - 100.
      Assert.Equal(new Point(area.Right - 200, area.Top), frame.Location);
      frame.SetCorner(ScreenCorner.BottomLeft);
      Pump(() => false, 200);
      Assert.Equal(new Point(area.Left, area.Bottom - 100), frame.Location);
      frame.SetCorner(ScreenCorner.BottomRight);
      Pump(() => false, 200);
      Assert.Equal(new Point(area.Right - 200, area.Bottom - 100), frame.Location);
      Assert.Equal(ScreenCorner.BottomRight, frame.GetCorner());
   }

   [Fact]
   public void MaximumSizeRescalesThePictureShown()
   {
      ShowPicture(400, 200);
      frame.SetMaximumImageSize(new Size(100, 100));
      Pump(() => false, 200);
      // The fit uses the smaller ratio: 400x200 into 100x100 scales by min(0.25, 0.5) to 100x50;
      // into 200x150 by min(0.5, 0.75) to 200x100.
      Assert.Equal(new Size(100, 50), frame.Size);
      frame.SetMaximumImageSize(new Size(200, 150));
      Pump(() => false, 200);
      Assert.Equal(new Size(200, 100), frame.Size);
   }

   [Fact]
   public void FadeDurationsFollowIntervalsAndSteps()
   {
      Assert.Equal(2.0, frame.GetFadeDuration(), 6);
      frame.SetFadeInStep(0.025);
      frame.SetFadeOutInterval(200);
      frame.SetFadeOutStep(0.1);
      // Fade-out takes 1 / 0.1 = 10 steps of 200 ms, 2 s; a 4 s total leaves 2 s for fade-in,
      // which is 40 steps of 0.025 at 50 ms each.
      Assert.Equal(2, frame.GetFadeOutDuration());
      Assert.Equal(4.0, frame.GetFadeDuration(), 6);
   }

   [Fact]
   public void IntervalsAndStepsSetOnAStoppedTimerAreKeptAndOnesSetOnARunningTimerAreAppliedAtTheOtherTick()
   {
      ShowPicture(100, 100);
      // These are set after the fade-in has finished, so both 100 ms values read back at once.
      frame.SetFadeInInterval(100);
      frame.SetFadeOutInterval(100);
      Assert.Equal(100, frame.GetFadeInInterval());
      Assert.Equal(100, frame.GetFadeOutInterval());
      frame.HideImage();
      frame.SetFadeOutInterval(50);
      // The 50 ms set during the fade-out is not used yet: 2 s is still 20 steps of 0.05 at 100
      // ms, and the total stays 4 s after the fade ends.
      Assert.Equal(2, frame.GetFadeOutDuration());
      Assert.True(Pump(() => frame.Opacity <= 0, 5000));
      Assert.Equal(4.0, frame.GetFadeDuration(), 6);

      ShowPicture(100, 100);
      // After the next show the 50 ms applies: a 2 s fade-in plus 20 × 50 ms = 1 s of fade-out.
      Assert.Equal(3.0, frame.GetFadeDuration(), 6);

      frame.HideImage();
      frame.SetFadeOutInterval(100);
      frame.SetFadeOutStep(0.1);
      Assert.True(Pump(() => frame.Opacity <= 0, 5000));
      // These are set once the fade-out has stopped, so they read back immediately.
      frame.SetFadeOutInterval(50);
      frame.SetFadeOutStep(0.05);
      Assert.Equal(50, frame.GetFadeOutInterval());
      Assert.Equal(0.05, frame.GetFadeOutStep());
   }

   [Fact]
   public void ClosingStopsTheFades()
   {
      using (Bitmap bitmap = new Bitmap(100, 100))
      {
         frame.ShowImage(bitmap, "", TrialKey);
      }
      // Closes mid-fade-in, since the picture was shown without waiting; opacity must then stay
      // fixed.
      frame.Close();
      Assert.True(frame.IsDisposed);
      double opacity = frame.Opacity;
      Pump(() => false, 300);
      Assert.Equal(opacity, frame.Opacity);
   }
}
