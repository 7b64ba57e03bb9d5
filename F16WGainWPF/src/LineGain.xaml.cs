using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace F16WGainWPF
{
    /// <summary>
    /// Gain control for one signal line
    /// </summary>
    public partial class LineGain : UserControl
    {
        /// <summary>
        /// Gain value changed delegate
        /// </summary>
        public delegate void GainChangedDelegate(object sender, Int32 value);

        /// <summary>
        /// ALC state changed delegate
        /// </summary>
        public delegate void ALCChangedDelegate(object sender, Boolean value);

        /// <summary>
        /// Boost state changed delegate
        /// </summary>
        public delegate void BoostChangedDelegate(object sender, Boolean value);

        /// <summary>
        /// GUI update requested by user
        /// </summary>
        public delegate void ApplySettingsDelegate(object sender);

        /// <summary>
        /// GUI update requested by user
        /// </summary>
        public delegate void RevertSettingsDelegate(object sender);

        /// <summary>
        /// Line gain changed by user
        /// </summary>
        public event GainChangedDelegate GainChanged;

        /// <summary>
        /// ALC changed by user
        /// </summary>
        public event ALCChangedDelegate ALCChanged;

        /// <summary>
        /// Boost changed by user
        /// </summary>
        public event BoostChangedDelegate BoostChanged;

        /// <summary>
        /// Apply setting and store them to flash
        /// </summary>
        public event ApplySettingsDelegate ApplySettings;

        /// <summary>
        /// Revert settings to settings stored in flash
        /// </summary>
        public event RevertSettingsDelegate RevertSettings;

        public LineGain()
        {
            InitializeComponent();
            // Gain = 0 leaves the slider at its default position 0, so no ValueChanged fires. The
            // setter's own label update is what turns the XAML's "0 dBm" into "-12 dBm".
            Gain = 0;
            Boost = false;
            ALC = false;
        }

        /// <summary>
        /// Calculate gain value from the slider position.
        /// Valid range is -12 .. +24 dbmV.
        /// Slider position is 0..12
        /// </summary>
        /// <param name="sliderValue"></param>
        /// <returns></returns>
        private Int32 CalcGainBySlider(Int32 sliderValue)
        {
            // -12 .. +24
            return sliderValue * 3 - 12;
        }

        /// <summary>
        /// Update GUI label with the corresponding gain value
        /// </summary>
        /// <param name="value">Gain value in dbmV</param>
        private void AdjustGainValueLabel(Int32 value)
        {
            // ValueChanged is wired in XAML and the slider is declared before the label, so this
            // can run during InitializeComponent before lblGainValue is assigned.
            if (null != lblGainValue)
            {
                // "+#;-#;0" means: "+value for positive values, -value for negative values, 0 for 0 value"
                lblGainValue.Content = CalcGainBySlider(value).ToString("+#;-#;0") + " dBm";
            }
        }

        /// <summary>
        /// Called when user or code changes the slider's position
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sliGain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Snapping to ticks keeps the value whole, so the cast loses nothing. Position 5 shows
            // 5*3-12 = +3 dBm, and position 12 shows +24 dBm.
            AdjustGainValueLabel((Int32)sliGain.Value);
            if (null != GainChanged)
            {
                GainChanged(this, (Int32)sliGain.Value);
            }
        }

        /// <summary>
        /// Get/set line name display on the GUI
        /// </summary>
        public String LineName
        {
            get
            {
                return (String)lblLineName.Content;
            }
            set
            {
                lblLineName.Content = value;
            }
        }

        /// <summary>
        /// Get/Set gain value
        /// </summary>
        public int Gain
        {
            get
            {
                // Returns the slider position 0..12, not dB. This is the value passed to and read
                // from the device.
                return (Int32)sliGain.Value;
            }
            set
            {
                // The slider coerces values outside 0..12 into range. When the value really
                // changes, sliGain_ValueChanged also raises GainChanged, so listeners can see the
                // same change twice.
                sliGain.Value = value;
                AdjustGainValueLabel(value);
                if (null != GainChanged)
                {
                    GainChanged(this, value);
                }
            }
        }

        /// <summary>
        /// Get/Set ALC state
        /// </summary>
        public Boolean ALC
        {
            get
            {
                return chkALC.IsChecked == true;
            }
            set
            {
                // IsChecked raises Checked or Unchecked only when the state changes, and only then
                // does chkALC_Checked enable or disable the slider.
                chkALC.IsChecked = value;
                if (null != ALCChanged)
                {
                    ALCChanged(this, value);
                }
            }
        }

        /// <summary>
        /// Get/Set Boost state
        /// </summary>
        public Boolean Boost
        {
            get
            {
                return chkBoost.IsChecked == true;
            }
            set
            {
                chkBoost.IsChecked = value;
                if (null != BoostChanged)
                {
                    BoostChanged(this, value);
                }
            }
        }

        /// <summary>
        /// Called when user clicks ALC checkbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkALC_Checked(object sender, RoutedEventArgs e)
        {
            // Wired to both Checked and Unchecked, so this runs on every toggle.
            Boolean v = chkALC.IsChecked == true;
            sliGain.IsEnabled = lblGainValue.IsEnabled = !v; // disable gain slider & gain value when ALC is ON
            if (null != ALCChanged)
            {
                ALCChanged(this, v);
            }
        }

        /// <summary>
        /// Called when user clicks Boost checkbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkBoost_Checked(object sender, RoutedEventArgs e)
        {
            if (null != BoostChanged)
            {
                BoostChanged(this, chkBoost.IsChecked == true);
            }
        }

        /// <summary>
        /// Called when user clicks "Apply" button on the control panel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (null != ApplySettings)
            {
                ApplySettings(this);
            }
        }

        /// <summary>
        /// Called when user clicks "Revert" button on the control panel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRevert_Click(object sender, RoutedEventArgs e)
        {
            if (null != RevertSettings)
            {
                RevertSettings(this);
            }
        }
    }

    /// <summary>
    /// Snapshot of all sixteen lines of one device, used to compare what the device holds with what
    /// the controls show.
    /// </summary>
    internal class GainSettings
    {
        public struct Gain
        {
            public Int32 gain;
            public Boolean alc;
            public Boolean boost;

            /// <summary>
            /// Entries are equal only when gain position, ALC and boost all match. The worker
            /// writes a line only when this comparison fails.
            /// </summary>
            public static Boolean operator ==(Gain a, Gain b)
            {
                return ((a.gain == b.gain) && (a.boost == b.boost) && (a.alc == b.alc));
            }

            public static Boolean operator !=(Gain a, Gain b)
            {
                return !(a == b);
            }
        }

        public Gain[] gains;
        public Int32 deviceIndex;

        /// <summary>
        /// Create gain settings from reference manager
        /// </summary>
        /// <param name="device_idx">DLL-related Device index (0..n)</param>
        /// <param name="comretval">Values array returned from the COM DLL</param>
        public GainSettings(Int32 device_idx, Object comretval)
        {
            deviceIndex = device_idx;
            Array array = (Array)comretval;
            // A null array from the COM call throws here, so the caller's catch disables the
            // lines.
            if (null == array)
            {
                throw new Exception("Can't read gains");
            }
            gains = new Gain[F16W.LINES];
            for(Int32 i = 0; i < F16W.LINES; ++i)
            {
                // The COM value is a two-dimensional array indexed [line, field], with field 0 the
                // gain, 1 ALC and 2 boost. It needs at least LINES rows and three columns, or
                // GetValue throws. Each element is unboxed as UInt32 first, because unboxing a
                // boxed UInt32 straight to Int32 throws InvalidCastException.
                gains[i].gain = (Int32)(System.UInt32)(array.GetValue(i, 0));
                // Only exactly 1 counts as on. Any other value reads as off.
                gains[i].alc = ((System.UInt32)(array.GetValue(i, 1)) == 1);
                gains[i].boost = ((System.UInt32)(array.GetValue(i, 2)) == 1);
            }
        }

        /// <summary>
        /// Create gain settings from an array of LineGain objects
        /// </summary>
        /// <param name="controls">Array of LineGain objects</param>
        public GainSettings(Int32 device_idx, LineGain[] controls)
        {
            deviceIndex = device_idx;
            gains = new Gain[F16W.LINES];
            for (Int32 i = 0; i < F16W.LINES; ++i)
            {
                // The controls array must hold at least LINES entries in line order.
                gains[i].gain = controls[i].Gain;
                gains[i].alc = controls[i].ALC;
                gains[i].boost = controls[i].Boost;
            }
        }

    }
}
