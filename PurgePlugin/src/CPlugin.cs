/*
 * Acts as the plugin object the host talks to. It stores the purge-control and logger-config
 * interfaces the host hands in, builds a CPurgeControl from them in GetControl, and answers
 * caption, icon, menu, version and connection queries. Purge events can arrive on another thread,
 * so they are re-posted onto the control's UI thread with BeginInvoke. Both interfaces must be set
 * before GetControl, or it returns whatever control already exists, which may be null.
 * CheckControl then asks that control to build its views.
 */
using Common;

using System;
using System.Reflection;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using PurgePluginTypes;
using ConfigPluginTypes;

namespace PurgePlugin
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets callers in another application domain hold a proxy to
    /// this instance rather than a copy.
    /// </summary>
    public class CPlugin : MarshalByRefObject, IPlugin, IPurgeEvent, IPurgePluginControl, IConfigPluginControl, IConfigNotificator
    {
        public CPurgeControl    pubPurgeControl = null;

        private IPurgeControl   prvIPurgeControl = null;
        private ILoggerConfig   prvILoggerConfig;

        public CPlugin()
        {
        }

        public void pubNewConfigurationEvent( ConfigurationEventArgs locEvent )
        {
        }

        public void pubNewSettingsEvent()
        {
        }

        public Control GetControl()
        {
            // Both interfaces are required because the control's views read from both. Each call
            // that passes this check builds a fresh control and replaces the field.
            if( prvIPurgeControl != null && prvILoggerConfig != null )
            {
                pubPurgeControl = new CPurgeControl();
                pubPurgeControl.pubSetPurgeControlInterface( prvIPurgeControl );
                // pubInitializeControl creates the menu items, so it must run before CheckControl
                // or GetMenu touch them.
                pubPurgeControl.pubInitializeControl();
                pubPurgeControl.pubSetLoggerConfigInterface( prvILoggerConfig );
            }
            return pubPurgeControl;
        }

        public string GetCaption()
        {
            return "Purge Utility";
        }

        public Icon GetIcon()
        {
            // Loads the icon embedded in this assembly under the given manifest name, asking for
            // the 48 by 48 image.
            return new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("PurgePlugin.PurgePlugin.ico"),48,48);
        }

        public MenuItem[] GetMenu()
        {
            // Before GetControl has built a control, there are no menu items to offer.
            if( pubPurgeControl == null )
                return null;

            return pubPurgeControl.pubGetMenuItems();
        }

        public void ReleasePlugin()
        {
            if( pubPurgeControl != null )
            {
                pubPurgeControl.Dispose();
                // Clearing the field makes GetMenu return null and makes the event forwarders drop
                // further events.
                pubPurgeControl = null;
            }
        }



        public  bool        NeedThisConnection( string parConnectionName ) 
        {
                            // Only the configuration plugin's connection is requested. Any other
                            // name, including the same text in a different case, is declined.
                            if( parConnectionName == "ConfigPluginConnection"   )
                                return true;
                            else
                                return false;
        }

        public  void CheckControl()
        {
            // Lets the control build its views once both interfaces have reached it.
            pubPurgeControl.CheckControl();
        }

        public  string GetVersion()
        {
            // Reports the file version stamped on this plugin's own assembly file.
            return FileVersionInfo.GetVersionInfo( Assembly.GetExecutingAssembly().Location ).FileVersion;
        }

        public      void        Connected( string parConnectionName )
        {
            // When the configuration connection comes up, the stored logger interface is pushed
            // again to an existing control. That clears the control's initialized flag, so the
            // next CheckControl rebuilds its views.
            if( parConnectionName == "ConfigPluginConnection"   )
                if( pubPurgeControl != null )
                    pubPurgeControl.pubSetLoggerConfigInterface( prvILoggerConfig );

        }



        /// <summary>
        /// BeginInvoke needs the control's window handle to exist, and returns without waiting for
        /// the handler to run.
        /// The control is read once, as ReleasePlugin may clear the field meanwhile.
        /// </summary>
        public void pubPurgeEvent( PurgeEventArgs locEvent )
        {
            CPurgeControl locControl = pubPurgeControl;
            if( locControl != null )
                locControl.BeginInvoke( new MethodInvoker( delegate { locControl.pubPurgeEvent( locEvent ); } ) );
        }

        /// <summary>
        /// Same marshaling as pubPurgeEvent, for a single line's usage update.
        /// </summary>
        public void pubPurgeLineEvent( PurgeLineEventArgs locEvent )
        {
            CPurgeControl locControl = pubPurgeControl;
            if( locControl != null )
                locControl.BeginInvoke( new MethodInvoker( delegate { locControl.pubPurgeLineEvent( locEvent ); } ) );
        }

        public void pubPurgeDriveEvent( PurgeDriveEventArgs locEvent )
        {
            CPurgeControl locControl = pubPurgeControl;
            if( locControl != null )
                locControl.BeginInvoke( new MethodInvoker( delegate { locControl.pubPurgeDriveEvent( locEvent ); } ) );
        }

        public void pubPurgeDrivesNumberEvent( PurgeDrivesNumberEventArgs locEvent )
        {
            CPurgeControl locControl = pubPurgeControl;
            if( locControl != null )
                locControl.BeginInvoke( new MethodInvoker( delegate { locControl.pubPurgeDrivesNumberEvent( locEvent ); } ) );
        }

        public void pubPurgeLinesNumberEvent( PurgeLinesNumberEventArgs locEvent )
        {
            CPurgeControl locControl = pubPurgeControl;
            if( locControl != null )
                locControl.BeginInvoke( new MethodInvoker( delegate { locControl.pubPurgeLinesNumberEvent( locEvent ); } ) );
        }

        /// <summary>
        /// Returning this plugin rather than the control keeps event delivery going through the
        /// thread-marshaling forwarders above.
        /// </summary>
        public IPurgeEvent pubGetIPurgeEventInterface()
        {
            // return this interface.
            return this;
        }


        public void pubSetPurgeControlInterface( IPurgeControl parIPurgeControl )
        {
            // The interface is only stored here; it reaches a control on the next GetControl call.
            prvIPurgeControl = parIPurgeControl;
        }

        public void pubValidate()
        {
            if( pubPurgeControl != null )
                pubPurgeControl.pubValidate();
        }

        public void pubSetLoggerConfigInterface( ILoggerConfig parILoggerConfig )
        {
            prvILoggerConfig = parILoggerConfig;
        }

        public  void        pubCheckConfiguration()
        {
        }
    }
}
