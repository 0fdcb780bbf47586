using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LANNONORWindowsControls;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace UnitTestProject1
{
    [TestClass]
    public class ControlsTests
    {
        [TestMethod]
        public void TrackBarSpinnerKeepsSpinnerAndTrackBarInStep()
        {
            var spinner = new TrackBarSpinner { LabelPercent = true, Minimum = 0, Maximum = 100 };
            var values = new List<decimal>();
            spinner.ValueChanged += (sender, value) => values.Add(value);
            TrackBar trackBar = spinner.Controls.OfType<TrackBar>().Single();

            spinner.Value = 42.6m;
            Assert.AreEqual(43, trackBar.Value);

            trackBar.Value = 20;
            MethodInfo onScroll = typeof(TrackBar).GetMethod("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance);
            onScroll.Invoke(trackBar, new object[] { EventArgs.Empty });
            Assert.AreEqual(20m, spinner.Value);

            CollectionAssert.AreEqual(new[] { 42.6m, 20m }, values);
            CollectionAssert.AreEquivalent(new[] { "0%", "100%" }, spinner.Controls.OfType<Label>().Select(l => l.Text).ToArray());

            spinner.Minimum = 2.5m;
            spinner.Maximum = 3.5m;
            trackBar.Value = trackBar.Minimum;
            onScroll.Invoke(trackBar, new object[] { EventArgs.Empty });
            Assert.AreEqual(2.5m, spinner.Value, "the trackbar's rounded end stays inside the spinner's range");
        }

        [TestMethod]
        public void VerticalLabelPaintsTextBottomToTop()
        {
            var label = new VerticalLabel { Size = new Size(30, 200), Text = "Vertical text", BackColor = Color.White, ForeColor = Color.Black };
            var bitmap = new Bitmap(30, 200);
            label.DrawToBitmap(bitmap, new Rectangle(0, 0, 30, 200));

            int top = 200, bottom = 0, left = 30, right = 0;
            for (int x = 0; x < 30; x++)
                for (int y = 0; y < 200; y++)
                    if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
                    {
                        top = Math.Min(top, y); bottom = Math.Max(bottom, y);
                        left = Math.Min(left, x); right = Math.Max(right, x);
                    }
            Assert.IsTrue(bottom - top > 3 * (right - left), "ink should stand taller than wide");
            Assert.IsTrue(bottom > 150, "text starts at the lower edge");
        }
    }
}
