/*
 * Describes the recorder's COM server to .NET: IRealTimeLogger holds its callable members,
 * CRealTimeLogger lets "new" create the COM object, and IReflectionEvents is the dispatch
 * interface the server calls back on. Handlers added to the events of CRealTimeLoggerClass or
 * IReflectionEvents_Event reach IReflectionEvents_EventProvider, whose explicit accessors pass
 * them on to its add_ and remove_ methods. The provider's finalizer unadvises every sink still
 * registered and releases the connection point. Each delegate has the parameter types of the
 * callback of the same name.
 */
using System;
using System.Runtime.InteropServices;

namespace LoggerServer
{
	#region Server Interfaces
	/// <summary>
	/// The recorder's dual interface: the members that CRealTimeLoggerClass forwards to the COM
	/// object, under the same DispIds.
	/// </summary>
	[Guid("8D0A4F53-6C2E-4B7A-9E15-3F6B2C1D9A47")]
	[TypeLibType(((System.Int16)(0x10C0)))]
	[ComImport()]
	public interface IRealTimeLogger
	{
		/// <summary>
		/// With no InterfaceType attribute a ComImport interface is dual, so the order of these
		/// methods gives their vtable slots and each DispId the late-bound number; moving,
		/// inserting or renumbering a member without the server doing the same sends calls to the
		/// wrong method.
		/// </summary>
		[DispId(1)]
		void Start();
		[DispId(2)]
		void Stop();
		[DispId(3)]
		Int32 GetDevicesNumber();
		[DispId(4)]
		Int32 GetChannelsNumber();
		[DispId(5)]
		Int32 GetLinesNumber([In]Int32 ChannelNumber);
		[DispId(6)]
		Int32 GetWholeLinesNumber();
		[DispId(7)]
		float GetVuLevelMin();
		[DispId(8)]
		float GetVuLevelRange();
		[DispId(9)]
		float GetGreenVuLevel();
		[DispId(10)]
		float GetYellowVuLevel();
		/// <summary>
		/// BStr return marshaling turns the server's BSTR into a System.String and frees the BSTR,
		/// so callers never see or release the native string.
		/// </summary>
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(11)]
		System.String GetVuLevelPrecision();
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(12)]
		System.String GetAppVersion();
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(13)]
		System.String GetCmpVersion();
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(14)]
		System.String GetDrvVersion();
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(15)]
		System.String GetFrmVersion();
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(16)]
		System.String GetHrdVersion();
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(17)]
		System.String GetLoggerModel();
		/// <summary>
		/// [In] parameters go by value toward the server only; nothing is copied back.
		/// </summary>
		[DispId(18)]
		Int32 GetLoggerState([In]Int32 DeviceNumber);
		[DispId(19)]
		Int32 GetLevel([In]Int32 ChannelNumber, [In]Int32 LineNumber);
		[DispId(20)]
		System.Double GetdBmLevel([In]Int32 ChannelNumber, [In]Int32 LineNumber);
		[DispId(21)]
		Int32 GetTrigerLevel([In]Int32 ChannelNumber, [In]Int32 LineNumber);
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(22)]
		System.String GetVoxMode([In]Int32 ChannelNumber, [In]Int32 LineNumber);
		[DispId(23)]
		Int32 GetEnableRecord([In]Int32 ChannelNumber, [In]Int32 LineNumber);
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(24)]
		System.String GetChannelInfo([In]Int32 ChannelNumber);
		[DispId(25)]
		System.Double GetAllocatedSpace([In]Int32 ChannelNumber);
		/// <summary>
		/// The drive letter crosses as one signed byte, the same type the AllocatedSpace callback
		/// and AllocatedSpaceEventArgs.pubDriveLetter use.
		/// </summary>
		[DispId(26)]
		SByte GetDriveLetter([In]Int32 ChannelNumber);
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(27)]
		System.String GetLocalPath([In]Int32 ChannelNumber);
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(28)]
		System.String GetLineName([In]Int32 ChannelNumber, [In]Int32 LineNumber);
		[DispId(29)]
		Int32 GetPurgeDrivesNumber();
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(30)]
		System.String GetPurgeDriveName([In]Int32 parPurgeDriveNumber);
		[DispId(31)]
		Int32 GetPurgeDriveUsedSpace([In]Int32 parPurgeDriveNumber);
		[DispId(32)]
		Int32 GetPurgeDriveFreeSpace([In]Int32 parPurgeDriveNumber);
		/// <summary>
		/// Takes a channel and a line, unlike the purge drive getters above, which take a drive
		/// index alone.
		/// </summary>
		[DispId(33)]
		Int32 GetLineUsedSpace([In]Int32 parChannelNumber, [In]Int32 parLineNumber);
	}

	/// <summary>
	/// The coclass interface: what "new CRealTimeLogger()" creates through COM.
	/// </summary>
	[Guid("8D0A4F53-6C2E-4B7A-9E15-3F6B2C1D9A47")]
	[CoClass(typeof(CRealTimeLoggerClass))]
	[ComImport()]
	public interface CRealTimeLogger : IRealTimeLogger, IReflectionEvents_Event
	{
	}
	#endregion

	#region Event Interface
	/// <summary>
	/// The server's outgoing dispatch interface; its GUID is the one that
	/// IReflectionEvents_EventProvider.Init builds from its bytes.
	/// </summary>
	[Guid("77DBD1B6-ACAC-4868-A51B-0DA10FA163D0")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(((System.Int16)(0x1000)))]
	[ComImport()]
	public interface IReflectionEvents
	{
		/// <summary>
		/// The server calls these only through IDispatch, by DispId, so each number and parameter
		/// type must match the server's; renaming the A_ parameters changes nothing.
		/// </summary>
		[DispId(1)]
		void Level(Int32 A_1, Int32 A_2, Int32 A_3, System.Double A_4, Int32 A_5);
		[DispId(2)]
		void TrigerLevel(Int32 A_1, Int32 A_2, Int32 A_3);
		[DispId(3)]
		void VoxMode(Int32 A_1, Int32 A_2, System.String A_3);
		[DispId(4)]
		void ChannelInfo(Int32 A_1, System.String A_2);
		[DispId(5)]
		void AllocatedSpace(Int32 A_1, System.Double A_2, SByte A_3);
		[DispId(6)]
		void LocalPath(Int32 A_1, System.String A_2);
		[DispId(7)]
		void LineName(Int32 A_1, Int32 A_2, System.String A_3);
		/// <summary>
		/// The second argument is typed only as object, here and in
		/// IReflectionEvents_LevelArrayEventHandler, so handlers must cast it.
		/// </summary>
		[DispId(8)]
		void LevelArray(Int32 A_1, System.Object A_2);
	}

	/// <summary>
	/// The .NET events of IReflectionEvents. Subscribing on the COM object goes through
	/// IReflectionEvents_EventProvider, which advises a sink on the server's connection point.
	/// </summary>
	[ComEventInterface(typeof(IReflectionEvents), typeof(IReflectionEvents_EventProvider))]
	[TypeLibType(((System.Int16)(0x0010)))]
	[ComVisible(false)]
	public interface IReflectionEvents_Event
	{
		event IReflectionEvents_LevelEventHandler Level;
		event IReflectionEvents_TrigerLevelEventHandler TrigerLevel;
		event IReflectionEvents_VoxModeEventHandler VoxMode;
		event IReflectionEvents_ChannelInfoEventHandler ChannelInfo;
		event IReflectionEvents_AllocatedSpaceEventHandler AllocatedSpace;
		event IReflectionEvents_LocalPathEventHandler LocalPath;
		event IReflectionEvents_LineNameEventHandler LineName;
		event IReflectionEvents_LevelArrayEventHandler LevelArray;
	}

	/// <summary>
	/// ComVisible(false) keeps these delegates out of anything exported to COM; they are used on
	/// the .NET side only.
	/// </summary>
	[ComVisible(false)]
	public delegate void IReflectionEvents_LevelEventHandler(Int32 A_1, Int32 A_2, Int32 A_3, System.Double A_4, Int32 A_5);

	[ComVisible(false)]
	public delegate void IReflectionEvents_TrigerLevelEventHandler(Int32 A_1, Int32 A_2, Int32 A_3);

	[ComVisible(false)]
	public delegate void IReflectionEvents_VoxModeEventHandler(Int32 A_1, Int32 A_2, System.String A_3);

	[ComVisible(false)]
	public delegate void IReflectionEvents_ChannelInfoEventHandler(Int32 A_1, System.String A_2);

	[ComVisible(false)]
	public delegate void IReflectionEvents_AllocatedSpaceEventHandler(Int32 A_1, System.Double A_2, SByte A_3);

	[ComVisible(false)]
	public delegate void IReflectionEvents_LocalPathEventHandler(Int32 A_1, System.String A_2);

	[ComVisible(false)]
	public delegate void IReflectionEvents_LineNameEventHandler(Int32 A_1, Int32 A_2, System.String A_3);

	[ComVisible(false)]
	public delegate void IReflectionEvents_LevelArrayEventHandler(Int32 A_1, System.Object A_2);

	internal sealed partial class IReflectionEvents_EventProvider
	{
		/// <summary>
		/// Each of the eight interface events is implemented explicitly and only forwards to the
		/// provider's add_ or remove_ method of the same name, so subscribing through
		/// IReflectionEvents_Event and calling those methods directly end in the same place.
		/// </summary>
		event IReflectionEvents_LevelEventHandler IReflectionEvents_Event.Level
		{
			add { add_Level(value); }
			remove { remove_Level(value); }
		}
		event IReflectionEvents_TrigerLevelEventHandler IReflectionEvents_Event.TrigerLevel
		{
			add { add_TrigerLevel(value); }
			remove { remove_TrigerLevel(value); }
		}
		event IReflectionEvents_VoxModeEventHandler IReflectionEvents_Event.VoxMode
		{
			add { add_VoxMode(value); }
			remove { remove_VoxMode(value); }
		}
		event IReflectionEvents_ChannelInfoEventHandler IReflectionEvents_Event.ChannelInfo
		{
			add { add_ChannelInfo(value); }
			remove { remove_ChannelInfo(value); }
		}
		event IReflectionEvents_AllocatedSpaceEventHandler IReflectionEvents_Event.AllocatedSpace
		{
			add { add_AllocatedSpace(value); }
			remove { remove_AllocatedSpace(value); }
		}
		event IReflectionEvents_LocalPathEventHandler IReflectionEvents_Event.LocalPath
		{
			add { add_LocalPath(value); }
			remove { remove_LocalPath(value); }
		}
		event IReflectionEvents_LineNameEventHandler IReflectionEvents_Event.LineName
		{
			add { add_LineName(value); }
			remove { remove_LineName(value); }
		}
		/// <summary>
		/// A new callback in IReflectionEvents needs its own event, delegate and accessor pair
		/// here, like this one, plus matching add_ and remove_ methods.
		/// </summary>
		event IReflectionEvents_LevelArrayEventHandler IReflectionEvents_Event.LevelArray
		{
			add { add_LevelArray(value); }
			remove { remove_LevelArray(value); }
		}

		/// <summary>
		/// Dispose runs this through reflection: every sink still advised is unadvised by its
		/// cookie and the connection point released, as the remove_ methods do for the last sink.
		/// A finalizer must not throw, so a failing server call is ignored.
		/// </summary>
		~IReflectionEvents_EventProvider()
		{
			// Locks this object for the whole teardown; Exit sits in finally, so the lock is
			// released even when Unadvise or ReleaseComObject throws.
			System.Threading.Monitor.Enter(this);
			try
			{
				// Without a connection point there is nothing to unadvise or release, but the
				// fields are still cleared in finally.
				if (m_ConnectionPoint != null)
				{
					// Unadvise identifies each sink by the cookie that Advise returned for it.
					foreach (LoggerServer.IReflectionEvents_SinkHelper tmpSinkHelper in m_aEventSinkHelpers)
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
					// ReleaseComObject drops this wrapper's reference to the connection point once
					// the sinks are unadvised.
					Marshal.ReleaseComObject(m_ConnectionPoint);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// Clearing both fields in finally means a second run finds m_ConnectionPoint null
				// and skips the loop and the release.
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
				System.Threading.Monitor.Exit(this);
			}
		}
	}

	public partial class CRealTimeLoggerClass
	{
		/// <summary>
		/// These events are extern, with no body in this class; through the ComEventInterface
		/// attribute on IReflectionEvents_Event, the runtime sends adding and removing handlers to
		/// IReflectionEvents_EventProvider.
		/// </summary>
		public virtual extern event IReflectionEvents_LevelEventHandler Level;
		public virtual extern event IReflectionEvents_TrigerLevelEventHandler TrigerLevel;
		public virtual extern event IReflectionEvents_VoxModeEventHandler VoxMode;
		public virtual extern event IReflectionEvents_ChannelInfoEventHandler ChannelInfo;
		public virtual extern event IReflectionEvents_AllocatedSpaceEventHandler AllocatedSpace;
		public virtual extern event IReflectionEvents_LocalPathEventHandler LocalPath;
		public virtual extern event IReflectionEvents_LineNameEventHandler LineName;
		public virtual extern event IReflectionEvents_LevelArrayEventHandler LevelArray;
	}
	#endregion
}
