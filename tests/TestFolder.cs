using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
	/// <summary>
	/// The plug-ins keep their settings files in the working folder: each test starts in a new
	/// empty one.
	/// </summary>
	public abstract class TestFolder : IDisposable {
		private readonly string prvOldFolder = Environment.CurrentDirectory;
		protected readonly string prtFolder = Path.Combine(Path.GetTempPath(), "recorder-tests-" + Guid.NewGuid().ToString("N"));

		protected TestFolder() {
			Directory.CreateDirectory(prtFolder);
			Environment.CurrentDirectory = prtFolder;
		}

		public virtual void Dispose() {
			Environment.CurrentDirectory = prvOldFolder;
			try { Directory.Delete(prtFolder, true); } catch { }
		}
	}
}
