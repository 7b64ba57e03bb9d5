/*
 * Draws one recording line as a single row: name, mode code, a record mark, a coloured level bar
 * with an optional trigger marker, and the level in dBm. The host pushes every value in through
 * the pubSet methods, and most of them repaint. The user can drag the trigger marker, pick a mode
 * from the menu, or rename the line, and each of these raises one of the three events below with
 * the line number. Picking a mode or a name only raises the event and does not change what is
 * drawn, so the host must call pubSetLineMode or pubSetLineName to show the new value. A drag, in
 * contrast, moves the marker here at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VuMeterLibrary {
	public delegate void TriggerLevelHandlerI(int parLineNumber, float parLevel);
	public delegate void LineModeHandlerI(int parLineNumber, string parLineMode);
	public delegate void LineNameHandlerI(int parLineNumber, string parLineName);

	/// <summary>
	/// One line's meter: name, mode code and record mark on the left, then the level bar over the
	/// scale min .. min + range (green, yellow above the green level, red above the yellow level)
	/// with the trigger marker, then the level in dBm. The user drags the trigger marker, picks a
	/// mode by clicking the code, and renames the line with a double click on the name.
	/// </summary>
	public class VuMeter : System.Windows.Forms.UserControl {
		/// <summary>
		/// These widths fix the columns from left to right: name 0..110, mode 110..150, record mark
		/// 150..170, then the bar, then 70 px of text at the right; at the default width of 400 the
		/// bar gets 160 px.
		/// </summary>
		private const int prvNameWidth = 110;
		private const int prvModeWidth = 40;
		private const int prvRecordWidth = 20;
		private const int prvTextWidth = 70;

		public event TriggerLevelHandlerI pubTriggerLevelHandler;
		public event LineModeHandlerI pubLineModeHandler;
		public event LineNameHandlerI pubLineNameHandler;

		/// <summary>
		/// Never painted; it is passed as the first argument of every event, and stays 0 until
		/// pubSetLineNumber is called.
		/// </summary>
		private int prvLineNumber;
		private string prvLineName = "";
		private string prvLineMode = "";
		private bool prvEnabledRecord;
		private int prvLevel;
		private float prvDBmLevel;
		private float prvTriggerLevel;
		private bool prvTriggerLevelEnabled;
		private bool prvChangeTriggerLevelEnabled;
		/// <summary>
		/// True from a press on the bar until the release; while it is true, mouse moves move the
		/// marker.
		/// </summary>
		private bool prvChangingTriggerLevel;
		/// <summary>
		/// With these defaults the bar covers -60 .. 0 dBm.
		/// </summary>
		private float prvVuLevelMin = -60;
		private float prvVuLevelRange = 60;
		private float prvGreenVuLevel = -20;
		private float prvYellowVuLevel = -6;
		/// <summary>
		/// Format string for the dBm text; "F1" turns -12.34 into "-12.3 dBm".
		/// </summary>
		private string prvVuLevelPrecision = "F1";
		private ToolTip prvToolTip = new ToolTip();
		/// <summary>
		/// Not null only while the name editor is open, which stops a second double click from
		/// opening another.
		/// </summary>
		private TextBox prvNameTextBox;

		public VuMeter() {
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			BackColor = Color.Black;
			ForeColor = Color.White;
			Size = new Size(400, 24);
		}

		public void pubSetLineNumber(int parLineNumber) { prvLineNumber = parLineNumber; }
		public void pubSetLineName(string parLineName) { prvLineName = parLineName ?? ""; Invalidate(); }
		public void pubSetLineMode(string parLineMode) { prvLineMode = parLineMode ?? ""; Invalidate(); }
		public void pubSetEnabledRecord(bool parEnabledRecord) { prvEnabledRecord = parEnabledRecord; Invalidate(); }
		public void pubSetLinePath(string parLinePath) { prvToolTip.SetToolTip(this, parLinePath); }
		public void pubSetLevel(int parLevel) { prvLevel = parLevel; }
		public void pubSetdBmLevel(float parDBmLevel) { prvDBmLevel = parDBmLevel; Invalidate(); }
		public void pubSetVuLevelMin(float parMin) { prvVuLevelMin = parMin; Invalidate(); }
		public void pubSetVuLevelRange(float parRange) { prvVuLevelRange = parRange; Invalidate(); }
		public void pubSetGreenVuLevel(float parLevel) { prvGreenVuLevel = parLevel; Invalidate(); }
		public void pubSetYellowVuLevel(float parLevel) { prvYellowVuLevel = parLevel; Invalidate(); }
		public void pubSetVuLevelPrecision(string parPrecision) { prvVuLevelPrecision = parPrecision; Invalidate(); }
		public void pubEnableTriggerLevel(bool parEnable) { prvTriggerLevelEnabled = parEnable; Invalidate(); }
		public void pubEnableChangeTriggerLevel(bool parEnable) { prvChangeTriggerLevelEnabled = parEnable; }
		/// <summary>
		/// A pubSetTriggerLevel call from outside during a drag moves the same marker the user is
		/// dragging.
		/// </summary>
		public bool pubIsChangingTriggerLevel() { return prvChangingTriggerLevel; }
		public void pubSetTriggerLevel(float parLevel) { prvTriggerLevel = parLevel; Invalidate(); }
		public float pubGetTriggerLevel() { return prvTriggerLevel; }

		/// <summary>
		/// The mode codes the user may pick from the menu that a click on the code shows.
		/// </summary>
		public void pubSetRecModes(string[] parModes) {
			// Each call replaces the previous menu with a new one. A click on an item only raises
			// pubLineModeHandler with the item's text.
			ContextMenu locMenu = new ContextMenu();
			foreach (string locMode in parModes) {
				MenuItem locItem = new MenuItem(locMode);
				// locItem is declared inside the loop, so each handler reports its own item's
				// text.
				locItem.Click += delegate {
					if (pubLineModeHandler != null)
						pubLineModeHandler(prvLineNumber, locItem.Text);
				};
				locMenu.MenuItems.Add(locItem);
			}
			// A ContextMenu set on a control also opens on a right click anywhere on it, as well
			// as on the left click over the code in OnMouseDown.
			ContextMenu = locMenu;
		}

		public void pubResetModes() {
			ContextMenu = null;
		}

		/// <summary>
		/// Recomputed from the current size on each read; Math.Max keeps width and height at least
		/// 1, so the level conversions never divide by zero. At 400 x 24 it is (170, 2, 160, 20).
		/// </summary>
		private Rectangle prvBar {
			get { return new Rectangle(prvNameWidth + prvModeWidth + prvRecordWidth, 2, Math.Max(1, Width - prvNameWidth - prvModeWidth - prvRecordWidth - prvTextWidth), Math.Max(1, Height - 4)); }
		}

		/// <summary>
		/// Clamped to the bar. With the defaults, -20 gives (40 / 60) * 160 = 106.7, cut to 106, so
		/// x = 276.
		/// </summary>
		private int prvLevelToX(float parLevel) {
			float locPart = Math.Max(0, Math.Min(1, (parLevel - prvVuLevelMin) / prvVuLevelRange));
			return prvBar.Left + (int) (locPart * prvBar.Width);
		}

		/// <summary>
		/// The inverse of prvLevelToX, clamped so that a drag past either end gives min or min +
		/// range. x = 250 gives 80 / 160 = 0.5, so -30.
		/// </summary>
		private float prvXToLevel(int parX) {
			float locPart = Math.Max(0, Math.Min(1, (float) (parX - prvBar.Left) / prvBar.Width));
			return prvVuLevelMin + locPart * prvVuLevelRange;
		}

		protected override void OnPaint(PaintEventArgs e) {
			Graphics locGraphics = e.Graphics;
			Rectangle locBar = prvBar;
			using (Brush locText = new SolidBrush(ForeColor)) {
				StringFormat locCentre = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter };
				locGraphics.DrawString(prvLineName, Font, locText, new RectangleF(2, 0, prvNameWidth - 4, Height), locCentre);
				locGraphics.DrawRectangle(Pens.Gray, prvNameWidth, 2, prvModeWidth - 4, Height - 5);
				locGraphics.DrawString(prvLineMode, Font, locText, new RectangleF(prvNameWidth + 2, 0, prvModeWidth - 4, Height), locCentre);
				// Diameter at most 10, smaller on short rows; at a height of 24 it is 10, with its
				// top at 7.
				int locMark = Math.Min(10, Height - 6);
				locGraphics.FillEllipse(prvEnabledRecord ? Brushes.Red : Brushes.DimGray, prvNameWidth + prvModeWidth + 2, (Height - locMark) / 2, locMark, locMark);
				locGraphics.DrawString(prvDBmLevel.ToString(prvVuLevelPrecision) + " dBm", Font, locText, new RectangleF(locBar.Right + 4, 0, prvTextWidth - 4, Height), locCentre);
			}
			// The grey background goes first and the coloured segments are painted over it. With
			// the defaults, a level of -10 gives level x 303, green x 276 and yellow x 314, so
			// green runs 170..276, yellow 276..303, and no red is drawn.
			locGraphics.FillRectangle(Brushes.DimGray, locBar);
			int locLevelX = prvLevelToX(prvDBmLevel), locGreenX = prvLevelToX(prvGreenVuLevel), locYellowX = prvLevelToX(prvYellowVuLevel);
			locGraphics.FillRectangle(Brushes.LimeGreen, locBar.Left, locBar.Top, Math.Min(locLevelX, locGreenX) - locBar.Left, locBar.Height);
			if (locLevelX > locGreenX)
				locGraphics.FillRectangle(Brushes.Yellow, locGreenX, locBar.Top, Math.Min(locLevelX, locYellowX) - locGreenX, locBar.Height);
			if (locLevelX > locYellowX)
				locGraphics.FillRectangle(Brushes.Red, locYellowX, locBar.Top, locLevelX - locYellowX, locBar.Height);
			// Drawn last, over the bar, across the full height; it is white while the user may
			// drag it.
			if (prvTriggerLevelEnabled) {
				int locTriggerX = prvLevelToX(prvTriggerLevel);
				using (Pen locPen = new Pen(prvChangeTriggerLevelEnabled ? Color.White : Color.Silver, 3))
					locGraphics.DrawLine(locPen, locTriggerX, 0, locTriggerX, Height);
			}
		}

		/// <summary>
		/// A press on the bar starts a drag of the trigger marker; a click on the code shows the
		/// mode menu.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			// Only the left button is handled here; the right button is left to the ContextMenu.
			if (e.Button != MouseButtons.Left)
				return;
			// A drag starts only when both flags are set and the press is inside the bar, and the
			// marker jumps to the pointer at once.
			if (prvTriggerLevelEnabled && prvChangeTriggerLevelEnabled && e.X >= prvBar.Left && e.X <= prvBar.Right) {
				prvChangingTriggerLevel = true;
				pubSetTriggerLevel(prvXToLevel(e.X));
			}
			else if (e.X >= prvNameWidth && e.X < prvNameWidth + prvModeWidth && ContextMenu != null)
				ContextMenu.Show(this, e.Location);
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			if (prvChangingTriggerLevel)
				pubSetTriggerLevel(prvXToLevel(e.X));
		}

		/// <summary>
		/// The event is raised only here, once per drag, with the level at the release; moves
		/// during the drag raise nothing.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			if (!prvChangingTriggerLevel)
				return;
			prvChangingTriggerLevel = false;
			pubSetTriggerLevel(prvXToLevel(e.X));
			if (pubTriggerLevelHandler != null)
				pubTriggerLevelHandler(prvLineNumber, prvTriggerLevel);
		}

		/// <summary>
		/// A double click on the name opens it for editing: Enter confirms, Escape or leaving
		/// cancels.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e) {
			base.OnMouseDoubleClick(e);
			// Only a double click in the name column opens the editor.
			if (e.X >= prvNameWidth || prvNameTextBox != null)
				return;
			// The box covers the name column as a child control, so it hides the painted name
			// while it is open.
			prvNameTextBox = new TextBox { Text = prvLineName, Bounds = new Rectangle(0, 0, prvNameWidth, Height) };
			prvNameTextBox.KeyDown += prvNameTextBox_KeyDown;
			// Leaving the box closes it without an event, so clicking elsewhere drops the edit.
			prvNameTextBox.Leave += delegate { prvCloseNameEditor(); };
			Controls.Add(prvNameTextBox);
			prvNameTextBox.Focus();
		}

		private void prvNameTextBox_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Enter) {
				// The text is read before the editor is closed, because prvCloseNameEditor
				// disposes the box.
				string locName = prvNameTextBox.Text;
				prvCloseNameEditor();
				if (pubLineNameHandler != null)
					pubLineNameHandler(prvLineNumber, locName);
			}
			else if (e.KeyCode == Keys.Escape)
				prvCloseNameEditor();
		}

		private void prvCloseNameEditor() {
			if (prvNameTextBox == null)
				return;
			// The field is cleared before Remove and Dispose, so any call that arrives while the
			// box is being removed returns at once.
			TextBox locTextBox = prvNameTextBox;
			prvNameTextBox = null;
			Controls.Remove(locTextBox);
			locTextBox.Dispose();
		}
	}
}
