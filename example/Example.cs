/*
 * Runs a command-line demo. A lone "--about" opens the about form. Otherwise "--corner" picks a
 * screen corner and the other arguments are picture paths, each shown for four seconds before the
 * frame fades out and closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

// Does a caller's part: shows each picture given in the frame, then hides it.
public class Example
{
   [STAThread]
   public static void Main(string[] args)
   {
      // Only a lone "--about" opens the about form; among other arguments it is taken as a picture
      // path.
      if ((args.Length == 1) && (args[0] == "--about"))
      {
         Application.Run(new DPFAboutForm());
         return;
      }

      string corner = null;
      List<string> pictures = new List<string>();
      for (int i = 0; i < args.Length; i++)
      {
         // A trailing "--corner" with no value fails this check and is added as a picture path.
         if ((args[i] == "--corner") && (i + 1 < args.Length))
         {
            corner = args[++i];
         }
         else
         {
            pictures.Add(args[i]);
         }
      }
      if (pictures.Count == 0)
      {
         Console.WriteLine("usage: Example.exe [--corner BottomRight|TopRight|TopLeft|BottomLeft] picture... | --about");
         return;
      }

      DPFShowImageForm frame = new DPFShowImageForm();
      frame.Show();
      foreach (string picture in pictures)
      {
         using (Bitmap bitmap = new Bitmap(picture))
         {
            frame.ShowImage(bitmap, "", "TRIAL_KEY_PLACEHOLDER");
         }
         if (corner != null)
         {
            // Applied once, after the first picture is shown; Enum.Parse throws on an unknown or
            // wrongly cased name.
            frame.SetCorner((ScreenCorner)Enum.Parse(typeof(ScreenCorner), corner));
            corner = null;
         }
         Wait(4);
      }
      frame.HideImage();
      Wait(frame.GetFadeOutDuration());
      frame.Close();
   }

   private static void Wait(double seconds)
   {
      // Busy-waits while pumping messages every 10 ms, so the frame's fades and painting keep
      // running on this thread.
      DateTime end = DateTime.Now.AddSeconds(seconds);
      while (DateTime.Now < end)
      {
         Application.DoEvents();
         Thread.Sleep(10);
      }
   }
}
