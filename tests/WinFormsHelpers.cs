using System;
using System.Reflection;
using System.Windows.Forms;

namespace Tests {
	/// <summary>
	/// Finds the plug-ins' inner controls by name and answers their modal dialogs, as a user would.
	/// </summary>
	public static class WinFormsHelpers {
		public static T pubFind<T>(Control parRoot, string parName) where T : Control {
			return (T) parRoot.Controls.Find(parName, true)[0];
		}

		public static void pubClick(Control parControl) {
			typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(parControl, new object[] { EventArgs.Empty });
		}

		/// <summary>
		/// Lets the control's queued work (BeginInvoke, timers) run for a while.
		/// </summary>
		public static void pubPump(int parMilliseconds) {
			DateTime locEnd = DateTime.Now.AddMilliseconds(parMilliseconds);
			while (DateTime.Now < locEnd) {
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		/// <summary>
		/// Runs parAction, answering the first form of type T that it opens with parAnswer.
		/// </summary>
		public static void pubAnswerDialog<T>(Action parAction, Action<T> parAnswer) where T : Form {
			Timer locTimer = new Timer();
			locTimer.Interval = 50;
			locTimer.Tick += delegate {
				foreach (Form locForm in Application.OpenForms)
					if (locForm is T && locForm.Visible) {
						locTimer.Stop();
						parAnswer((T) locForm);
						return;
					}
			};
			locTimer.Start();
			parAction();
			locTimer.Dispose();
		}
	}
}
