using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using F16WGainControl; // reference to COM dll

namespace F16WGainWPF
{
    /// <summary>
    /// Lines per device. This sizes GainSettings and must match the sixteen LineGain controls in
    /// Window1.
    /// </summary>
    public static class F16W
    {
        public const Int32 LINES = 16;
    }

    /// <summary>
    /// Интерфейс взаимодействия для Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        private Int32 currentDevice;
        private LineGain[] lineGains;
        private CF16WGainControlClass gainControl;
        private BackgroundWorker worker = new BackgroundWorker();

        public Window1()
        {
            InitializeComponent();
            // This must run before RefreshDeviceCombo, because selecting a device fills lineGains.
            CreateControlArrays();
            worker.DoWork +=
                new DoWorkEventHandler(worker_OnDoWork);
            worker.ProgressChanged +=
                new ProgressChangedEventHandler(worker_OnProgressChanged);
            worker.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(worker_OnRunWorkerCompleted);
            worker.WorkerReportsProgress = true;

            gainControl = new CF16WGainControlClass();

            // With no device the process ends here, before the window is shown.
            if (0 == gainControl.GetDeviceCount())
            {
                MessageBox.Show("No devices found!\nCheck if the proper drivers are installed.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Environment.Exit(0);
            }
            else
            {
                RefreshDeviceCombo();
            }
           
        }

        /// <summary>
        /// Called when user clicks Wolfson-support checkbox.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkWolfson_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Create arrays of controls for each of 16 lines
        /// </summary>
        private void CreateControlArrays()
        {
            // Array position is the line index sent to the device. Display names "#01".."#16" are
            // one-based.
            lineGains = new LineGain[] { 
                lineGain0, lineGain1, lineGain2, lineGain3, 
                lineGain4, lineGain5, lineGain6, lineGain7, 
                lineGain8, lineGain9, lineGain10, lineGain11,
                lineGain12, lineGain13, lineGain14, lineGain15};
            for(Int32 i = 0; i < lineGains.Length; ++i)
            {
                lineGains[i].LineName = "#" + (i+1).ToString("D2");
            }
        }

        /// <summary>
        /// Refresh device list combo-box
        /// </summary>
        public void RefreshDeviceCombo()
        {
            cmbDevices.Items.Clear();
            for (Int32 i = 0; i < gainControl.GetDeviceCount(); ++i)
            {
                cmbDevices.Items.Add("F16W #" + (i + 1).ToString());
            }
            // This raises cmbDevices_SelectionChanged, which loads that device's settings, so
            // startup shows the first device.
            cmbDevices.SelectedIndex = 0; // Select first device in the list
        }

        /// <summary>
        /// Load settings from the specified device
        /// </summary>
        /// <param name="deviceIndex">DLL-related Device index (0..n)</param>
        private void ReloadSettings(Int32 deviceIndex)
        {
            try
            {

                GainSettings gs = new GainSettings(deviceIndex, gainControl.ReadDeviceGains(deviceIndex));

                for (Int32 i = 0; i < F16W.LINES; ++i)
                {
                    // Lines are re-enabled first because an earlier failed read disabled them.
                    // Assigning Gain, ALC and Boost raises the controls' change events.
                    lineGains[i].IsEnabled = true;
                    lineGains[i].Gain = gs.gains[i].gain;
                    lineGains[i].ALC = gs.gains[i].alc;
                    lineGains[i].Boost = gs.gains[i].boost;
                }
                btnApply.IsEnabled = true;
            }
            catch
            {
                // On any failure the lines and Apply stay disabled, while Revert and the device
                // list remain usable so the read can be retried.
                for (Int32 i = 0; i < F16W.LINES; ++i)
                {
                    lineGains[i].IsEnabled = false;
                }
                btnApply.IsEnabled = false;
                MessageBox.Show("Can't read settings from the device #" + (deviceIndex + 1).ToString() + ".\nTry to cycle its power to fix this.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Disable all the GUI controls.
        /// Used when DLL is busy with I2C communication
        /// </summary>
        /// <param name="enable"></param>
        private void enableControls(Boolean enable)
        {
            for (Int32 i = 0; i < lineGains.Length; ++i)
            {
                lineGains[i].IsEnabled = enable;
            }
            cmbDevices.IsEnabled = enable;
            btnApply.IsEnabled = enable;
            btnRevert.IsEnabled = enable;
            btnLog.IsEnabled = enable;
            chkWolfson.IsEnabled = enable;
        }

        /// <summary>
        /// Store current settings to the EEPROM on the current device
        /// </summary>
        private void StoreSettings()
        {
            prbOperation.Value = 0;

            // Apply stays disabled while the worker runs, because RunWorkerAsync throws
            // InvalidOperationException if it is called while busy.
            enableControls(false);

            // The settings snapshot below is taken on the UI thread, because worker_OnDoWork runs
            // on another thread and must not read WPF controls.
            lblOperationStatus.Content = "Updating configuration...";

            // Construct and run worker thread
            worker.RunWorkerAsync(new WorkerArg(new GainSettings(currentDevice, lineGains), (Boolean)(chkWolfson.IsChecked)));
        }

        /// <summary>
        /// Called when user clicks "Apply" button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            StoreSettings();
        }

        /// <summary>
        /// Called when user clicks "Revert" button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRevert_Click(object sender, RoutedEventArgs e)
        {
            ReloadSettings(currentDevice);
        }

        /// <summary>
        /// Called when user selects a device from the drop-down list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbDevices_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            currentDevice = cmbDevices.SelectedIndex;
            ReloadSettings(currentDevice);
        }

        /// <summary>
        /// Carries everything worker_OnDoWork needs, so the worker never touches controls.
        /// </summary>
        private struct WorkerArg
        {
            public GainSettings gainSettings;
            public Boolean needToSetWolfson;
            public WorkerArg(GainSettings gs, Boolean needWolfson)
            {
                needToSetWolfson = needWolfson;
                gainSettings = gs;
            }
        }

        /// <summary>
        /// Called when user clicks the LOG-button.
        /// Opens/closes LOG-file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLog_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.Filter = "Log files (*.log)|*.log|Text files (*.txt)|*.txt|All files (*.*)|*.*";
            dlg.FilterIndex = 0;
            dlg.RestoreDirectory = true;
            if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog())
            {
                String s = dlg.FileName;
                // The COM method takes the path by reference, so it is passed through a local.
                gainControl.SetSerialLog(ref s);
            }
        }

        delegate void CommandCounter();
        delegate void SetGains(Int32 channel, Int32 gain, Boolean alc, Boolean boost);
        delegate void SetWolfson(Int32 channel, Int32 value);

        /// <summary>
        /// Main logic of communications with FW via the DLL.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void worker_OnDoWork(object sender, DoWorkEventArgs e)
        {

            // Commands to the Wolfson microcircuit
            Int32[] wmc = new Int32[] {
                591,
                1045,
                1673,
                2072,
                2581,
                3072,
                3594,
                4096,
                5128,
                5887,
                7656,
                7935,
                16696,
                16911,
                20480,
                22532,
                23184,
                24064,
                25091,
                27712,
                28737
            };

            // Commands to control gains.
            Int32[] gcmds = new Int32[] { 
                23168,
                23172,
                23176,
                23180,
                23184,
                23188,
                23192,
                23196,
                23200,
                23204,
                23208,
                23212,
                23216,
                23220,
                23224,
                23228
            };

            Int32 commands = 0;

            WorkerArg warg = (WorkerArg)(e.Argument);
            GainSettings settings = warg.gainSettings;

            List<Int32> toChange = new List<int>();
            // The device is read again here so that only lines whose stored values differ from the
            // snapshot get written.
            GainSettings old = new GainSettings(settings.deviceIndex, gainControl.ReadDeviceGains(settings.deviceIndex));
            for (Int32 i = 0; i < F16W.LINES; ++i)
            {
                if (old.gains[i] != settings.gains[i])
                {
                    toChange.Add(i);
                }
            }

            // One gain write per changed line, plus wmc.Length + 3 register writes when
            // needToSetWolfson is set. For example, 2 changed lines with 21 wmc entries give 2 *
            // (1 + 21 + 3) = 50 commands, 2% each. Without it, 2 commands give 50% each.
            Int32 totalCommands = toChange.Count * (1 /* non-wolfson */
                                                + (warg.needToSetWolfson ? wmc.Length + 3 : 0));

            // Track and report number of commands proceesed
            CommandCounter commandProcessed = delegate()
            {
                // If no line changed, totalCommands is 0, but this is never called, so nothing
                // divides by zero. ReportProgress hands the percentage to the UI thread through
                // worker_OnProgressChanged.
                commands++;
                worker.ReportProgress((commands * 100) / totalCommands);
            };

            SetGains writeGain = delegate(Int32 channel, Int32 gain, Boolean alc, Boolean boost)
            {
                gainControl.WriteChannelGain(settings.deviceIndex, channel, gain, alc ? 1 : 0, boost ? 1 : 0);
                commandProcessed();
            };

            SetWolfson writeWolfson = delegate(Int32 channel, Int32 value)
            {
                gainControl.WriteWolfsonRegister(settings.deviceIndex, channel, value);
                commandProcessed();
            };

            for (Int32 i = 0; i < toChange.Count; ++i)
            {
                Int32 lineIndex = toChange[i];
                writeGain(lineIndex, settings.gains[lineIndex].gain, settings.gains[lineIndex].alc, settings.gains[lineIndex].boost);
                if (warg.needToSetWolfson)
                {
                    // The fixed sequence is written in array order for every changed line, before
                    // the line-specific values.
                    for (Int32 j = 0; j < wmc.Length; ++j)
                    {
                        writeWolfson(lineIndex, wmc[j]);
                    }
                    writeWolfson(lineIndex, settings.gains[lineIndex].alc ? 16696 : 16440); // ALC on/off
                    writeWolfson(lineIndex, settings.gains[lineIndex].boost ? 24320 : 24064); // BOOST on/off
                    // gcmds is indexed by slider position, so positions 0..12 use only its first
                    // 13 entries. These three writes after the fixed sequence are the "+3" in
                    // totalCommands.
                    writeWolfson(lineIndex, gcmds[settings.gains[lineIndex].gain]);
                }
            }
        }

        private void worker_OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            prbOperation.Value = (e.ProgressPercentage);
        }

        // Worker completed - re-enable GUI controls, clear prgoress counter, reload settings from the DLL
        private void worker_OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Controls are enabled before the reload, because ReloadSettings disables the lines
            // and Apply again if the read fails. An exception thrown in worker_OnDoWork arrives
            // here in e.Error and is shown as the status, and the reload shows what the device
            // holds either way.
            enableControls(true);
            prbOperation.Value = 0;
            lblOperationStatus.Content = e.Error == null ? "Complete." : "Failed: " + e.Error.Message;
            ReloadSettings(currentDevice);
        }
    }

    
}
