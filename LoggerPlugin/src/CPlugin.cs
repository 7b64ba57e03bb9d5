/*
 * Hosts the logger UI control for the plugin host and passes host interfaces and recorder events
 * on to it. The host hands in the reflection, common and logger-config interfaces through setters;
 * each one is kept in a field and also forwarded to the control when a control exists. GetControl
 * builds a control only once both the reflection and the common interfaces are present. Recorder
 * events are queued onto the control's thread with BeginInvoke. After ReleasePlugin disposes the
 * control, events are dropped and GetMenu returns null until GetControl builds a new control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using Common;
using LoggerPluginTypes;
using ConfigPluginTypes;

namespace LoggerPlugin {
    public class CPlugin : MarshalByRefObject, IPlugin, IReflectionEvent, ILoggerPluginControl, IConfigPluginControl, IConfigNotificator {

        /// <summary>
        /// The current control. It is null before GetControl succeeds and after ReleasePlugin, and
        /// setters and events reach it only while it is non-null.
        /// </summary>
        CLoggerControl prvLoggerControl = null;
        IReflectionControl prvIReflectionControl = null;
        ICommon prvICommon = null;
        ILoggerConfig prvILoggerConfig = null;
        /// <summary>
        /// Counts from 0 to 49 and wraps, so CheckControl reloads the configuration on one call in
        /// every fifty.
        /// </summary>
        int _configReloadSkip = 0;

        #region IConfigNotificator Members

        /// <summary>
        /// Both notification handlers are empty, so configuration and settings notifications change
        /// nothing here.
        /// </summary>
        public void pubNewConfigurationEvent(ConfigPluginTypes.ConfigurationEventArgs locEvent) {
        }

        public void pubNewSettingsEvent() {
        }

        #endregion IConfigNotificator Members


        #region IPlugin Members

        /// <summary>
        /// With both interfaces set, each call builds and stores a new control. The reflection and
        /// common interfaces are set before pubInitializeControl and the logger config after it. If
        /// either interface is missing, the control already stored is returned, which may be null.
        /// </summary>
        public Control GetControl() {
            if (prvIReflectionControl != null && prvICommon != null) {
                CLoggerControl newControl = new CLoggerControl();
                newControl.pubSetReflectionControlInterface(prvIReflectionControl);
                newControl.pubSetCommonInterface(prvICommon);
                newControl.pubInitializeControl();
                newControl.pubSetLoggerConfigInterface(prvILoggerConfig);
                prvLoggerControl = newControl;
            }
            return prvLoggerControl;
        }

        public string GetCaption() {
            return "Instant Logger";
        }

        public Icon GetIcon() {
            // Reads the embedded icon resource at 48 by 48 and creates a new Icon on every call.
            return new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("LoggerPlugin.LoggerPlugin.ico"), 48, 48);
        }

        public MenuItem[] GetMenu() {
            // Without a control there is nothing to build menu items from.
            if (prvLoggerControl == null)
                return null;
            return prvLoggerControl.pubGetMenuItems();
        }

        public void ReleasePlugin() {

            if (prvLoggerControl != null) {
                prvLoggerControl.Dispose();
                prvLoggerControl = null;
            }

        }

        /// <summary>
        /// The config plugin connection is the only one this plugin asks for.
        /// </summary>
        public bool NeedThisConnection(string parConnectionName) {
            return parConnectionName == "ConfigPluginConnection";
        }

        public void CheckControl() {
            if (prvLoggerControl != null) {
                // Trace: the first call with a control finds the counter at 0, reloads and moves
                // it to 1. Calls 2 to 50 skip the reload, and call 51 finds 0 again. The counter
                // only advances while a control exists.
                if (_configReloadSkip == 0)
                    prvLoggerControl.reloadConfig();
                _configReloadSkip = (_configReloadSkip + 1) % 50;
                // Hands the stored config interface to the control again whenever the control
                // reports that it has none.
                if (prvILoggerConfig != null)
                    if (prvLoggerControl.pubIfLoggerConfigInterfaceNull())
                        prvLoggerControl.pubSetLoggerConfigInterface(prvILoggerConfig);
            }
        }

        public string GetVersion() {

            return "1.0.1.2";
        }

        /// <summary>
        /// The stored config interface is forwarded as it is and may still be null if
        /// pubSetLoggerConfigInterface has not run yet.
        /// </summary>
        public void Connected(string parConnectionName) {
            if (parConnectionName == "ConfigPluginConnection")
                if (prvLoggerControl != null)
                    prvLoggerControl.pubSetLoggerConfigInterface(prvILoggerConfig);
        }

        #endregion IPlugin Members

        #region IReflectionEvent Members

        /// <summary>
        /// Recorder events arrive off the UI thread. BeginInvoke queues the update on the control's
        /// thread without blocking the caller. Events received while no control exists are dropped;
        /// the control is read once, as ReleasePlugin may clear the field meanwhile.
        /// </summary>
        public void pubLevelArrayEvent(int parChannelNumber, object parLevelArray) {
            CLoggerControl locControl = prvLoggerControl;
            if (locControl != null)
                locControl.BeginInvoke(new MethodInvoker(delegate { locControl.pubLevelArrayEvent(parChannelNumber, parLevelArray); }));
        }

        /// <summary>
        /// The remaining event relays use the same read-once, BeginInvoke pattern described above.
        /// </summary>
        public void pubLevelEvent(LevelEventArgs locEvent) {
            CLoggerControl locControl = prvLoggerControl;
            if (locControl != null)
                locControl.BeginInvoke(new MethodInvoker(delegate { locControl.pubLevelEvent(locEvent); }));
        }

        public void pubTrigerLevelEvent(TrigerLevelEventArgs locEvent) {
            CLoggerControl locControl = prvLoggerControl;
            if (locControl != null)
                locControl.BeginInvoke(new MethodInvoker(delegate { locControl.pubTrigerLevelEvent(locEvent); }));
        }

        public void pubVoxModeEvent(VoxModeEventArgs locEvent) {
            CLoggerControl locControl = prvLoggerControl;
            if (locControl != null)
                locControl.BeginInvoke(new MethodInvoker(delegate { locControl.pubVoxModeEvent(locEvent); }));
        }

        public void pubChannelInfoEvent(ChannelInfoEventArgs locEvent) {
            CLoggerControl locControl = prvLoggerControl;
            if (locControl != null)
                locControl.BeginInvoke(new MethodInvoker(delegate { locControl.pubChannelInfoEvent(locEvent); }));
        }

        public void pubAllocatedSpaceEvent(AllocatedSpaceEventArgs locEvent) {
            CLoggerControl locControl = prvLoggerControl;
            if (locControl != null)
                locControl.BeginInvoke(new MethodInvoker(delegate { locControl.pubAllocatedSpaceEvent(locEvent); }));
        }

        public void pubLocalPathEvent(LocalPathEventArgs locEvent) {
            CLoggerControl locControl = prvLoggerControl;
            if (locControl != null)
                locControl.BeginInvoke(new MethodInvoker(delegate { locControl.pubLocalPathEvent(locEvent); }));
        }

        public void pubLineNameEvent(LineNameEventArgs locEvent) {
            CLoggerControl locControl = prvLoggerControl;
            if (locControl != null)
                locControl.BeginInvoke(new MethodInvoker(delegate { locControl.pubLineNameEvent(locEvent); }));
        }



        #endregion IReflectionEvent Members

        #region ILoggerPluginControl Members

        /// <summary>
        /// The plugin itself receives recorder events and relays them to the control through the
        /// methods above.
        /// </summary>
        public IReflectionEvent pubGetIReflectionEventInterface() {
            return this;
        }

        public void pubSetReflectionControlInterface(IReflectionControl parReflectionControl) {
            // Kept so that a control built later by GetControl also receives it.
            prvIReflectionControl = parReflectionControl;
            if (prvLoggerControl != null)
                prvLoggerControl.pubSetReflectionControlInterface(prvIReflectionControl);
        }

        /// <summary>
        /// The purge interface is accepted and ignored.
        /// </summary>
        public void pubSetPurgeControlInterface(IPurgeControl parPurgeControl) {
        }

        public void pubSetCommonInterface(ICommon parICommon) {
            prvICommon = parICommon;
            if (prvLoggerControl != null)
                prvLoggerControl.pubSetCommonInterface(prvICommon);
        }

        public void pubValidate() {
            if (prvLoggerControl != null)
                prvLoggerControl.pubValidate();
        }

        #endregion ILoggerPluginControl Members


        /// <summary>
        /// Kept for controls built later and re-applied by Connected and CheckControl.
        /// </summary>
        public void pubSetLoggerConfigInterface(ConfigPluginTypes.ILoggerConfig parILoggerConfig) {
            prvILoggerConfig = parILoggerConfig;
            if (prvLoggerControl != null)
                prvLoggerControl.pubSetLoggerConfigInterface(prvILoggerConfig);
        }

        public void pubCheckConfiguration() {
        }

    }
}
