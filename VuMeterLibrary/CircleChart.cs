using System;
using System.Drawing;
using System.Windows.Forms;

namespace VuMeterLibrary {
	/// <summary>
	/// Pie chart of one drive: the recordings, the other files and the free space as slices of the
	/// whole disk, and the space allocated to recordings as an arc around them. Each call repaints.
	/// </summary>
	public class CircleChart : System.Windows.Forms.UserControl {
		private static readonly Color prvRecordsColor = Color.FromArgb(0, 130, 0);
		private static readonly Color prvOtherColor = Color.FromArgb(160, 160, 160);
		private static readonly Color prvFreeColor = Color.FromArgb(110, 110, 110);
		private static readonly Color prvAllocatedColor = Color.FromArgb(0, 130, 0);

		private int prvDiskSpace;
		private int prvFreeSpace;
		private int prvOtherFilesSpace;
		private int prvRecordsSpace;
		private int prvAllocatedSpace;

		public CircleChart() {
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
		}

		public void pubDiskSpace(int parSpace) { prvDiskSpace = parSpace; Invalidate(); }
		public void pubFreeSpace(int parSpace) { prvFreeSpace = parSpace; Invalidate(); }
		public void pubOtherFilesSpace(int parSpace) { prvOtherFilesSpace = parSpace; Invalidate(); }
		public void pubRecordsSpace(int parSpace) { prvRecordsSpace = parSpace; Invalidate(); }
		public void pubAllocatedSpace(int parSpace) { prvAllocatedSpace = parSpace; Invalidate(); }

		/// <summary>
		/// Degrees of the whole circle that parSpace takes of the disk; nothing for a negative part
		/// or an unknown disk.
		/// </summary>
		private float prvAngle(int parSpace) {
			if (prvDiskSpace <= 0 || parSpace <= 0)
				return 0;
			return Math.Min(360f, 360f * parSpace / prvDiskSpace);
		}

		protected override void OnPaint(PaintEventArgs e) {
			int locSize = Math.Min(Width, Height) - 1;
			Rectangle locRing = new Rectangle(1, 1, locSize - 2, locSize - 2);
			Rectangle locPie = Rectangle.Inflate(locRing, -8, -8);
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			float locStart = -90;
			foreach (var locSlice in new[] { Tuple.Create(prvRecordsSpace, prvRecordsColor), Tuple.Create(prvOtherFilesSpace, prvOtherColor), Tuple.Create(prvFreeSpace, prvFreeColor) }) {
				float locSweep = prvAngle(locSlice.Item1);
				using (Brush locBrush = new SolidBrush(locSlice.Item2))
					e.Graphics.FillPie(locBrush, locPie, locStart, locSweep);
				locStart += locSweep;
			}
			e.Graphics.DrawEllipse(Pens.Black, locPie);
			using (Pen locPen = new Pen(prvAllocatedColor, 5))
				e.Graphics.DrawArc(locPen, Rectangle.Inflate(locRing, -3, -3), -90, prvAngle(prvAllocatedSpace));
		}
	}
}
