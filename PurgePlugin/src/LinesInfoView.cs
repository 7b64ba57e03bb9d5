using System;
using System.Windows.Forms;
using System.Diagnostics;

using Common;
using ConfigPluginTypes;

namespace PurgePlugin
{
	/// <summary>
	/// One row per purge line: its name, its drive, its used and its allocated space. Rows are
	/// numbered as the purge service numbers the lines.
	/// </summary>
	internal class LinesInfoView : ListView
	{
		private ILoggerConfig loggerConfig;
        private IPurgeControl purgeInfo;

        public LinesInfoView(ILoggerConfig loggerconfig, IPurgeControl purgeinfo)
		{
            View = View.Details;
            Dock = DockStyle.Fill;
            FullRowSelect = true;
            Columns.Add("Line", 150);
            Columns.Add("Drive", 200);
            Columns.Add("Used space, Mb", 110);
            Columns.Add("Allocated space, Mb", 130);

            purgeInfo = purgeinfo;
            loggerConfig = loggerconfig;
            RebuildView();
        }

        /// <summary>
        /// Line values are read once here; later updates come only through LinePurged.
        /// </summary>
        private void RebuildView()
        {
            Items.Clear();

            int linesno = purgeInfo.pubGetPurgeLinesNumber();

            Trace.WriteLine("(PurgePlugin) Number of lines: "+linesno);

            for( int i = 0; i < linesno; i++ )
            {
                // Section names are zero-padded and one-based, so line 0 is "Line01".
                string name = loggerConfig.GetParameterValue("Line" + (i + 1).ToString("D2"), "ChannelName");

                Items.Add(new ListViewItem(new string[] {
                    name,
                    purgeInfo.pubGetLineStoragePathSettingName( 0, i ),
                    purgeInfo.pubGetLineUsedSpace( 0, i ).ToString(),
                    purgeInfo.pubGetLineAllocSpace( 0, i ).ToString() }));
            }
        }

        public void UpdateConfig()
        {
            Trace.WriteLine("(PurgePlugin) Updating LinesInfoView");

            RebuildView();
        }

        /// <summary>
        /// The index comes from the purge service and may not match the current row count, so it
        /// is checked.
        /// </summary>
        public void LinePurged( int line, int usedDiskSpace )
        {
            if( line < 0 || line >= Items.Count )
            {
                Trace.WriteLine("(PurgePlugin) Can't process LinePurged event, lines=" + Items.Count + ", line=" + line);
                return;
            }

            Items[line].SubItems[2].Text = usedDiskSpace.ToString();
        }
	}
}
