/*
 * Checks that the about form loads its logo and icon, and that pressing OK sets DialogResult.OK
 * and disposes the form once messages are pumped.
 */
using System.Windows.Forms;
using Xunit;

public class DPFAboutFormTests
{
   [Fact]
   public void BuildsFromItsResourcesAndOkClosesIt()
   {
      using (DPFAboutForm about = new DPFAboutForm())
      {
         Assert.NotNull(((PictureBox)about.Controls["LogoPictureBox"]).Image);
         Assert.NotNull(about.Icon);
         about.Show();
         ((Button)about.Controls["okButton"]).PerformClick();
         DPFShowImageFormTests.Pump(() => about.IsDisposed, 1000);
         Assert.Equal(DialogResult.OK, about.DialogResult);
         Assert.True(about.IsDisposed);
      }
   }
}
