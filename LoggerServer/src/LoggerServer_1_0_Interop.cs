/*
 * Binds a COM real-time logger object to .NET and routes its outgoing event callbacks to .NET
 * delegates. CRealTimeLoggerClass has no managed method bodies, so the runtime forwards its calls
 * to the COM object by dispatch id. For events, IReflectionEvents_EventProvider wraps the object's
 * connection point container. Every add_ call fetches the connection point on first use, creates a
 * new IReflectionEvents_SinkHelper that holds just that one delegate, advises the connection point
 * with it and stores the returned cookie. The COM side then calls the sink's methods, which
 * forward to the stored delegate. Every remove_ call unadvises by cookie and releases the
 * connection point when the last sink goes, all under a monitor on the provider.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace LoggerServer
{
	#region Event Interface
	/// <summary>
	/// Callback object given to the connection point; COM invokes its IReflectionEvents methods.
	/// One sink is created per subscription, so one delegate field is set and the others stay null;
	/// a callback for an event with no delegate here does nothing. ClassInterfaceType.None means
	/// COM sees only the implemented event interface, not a class interface.
	/// </summary>
	[TypeLibType(((System.Int16)(0x0010)))]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class IReflectionEvents_SinkHelper : LoggerServer.IReflectionEvents
	{
		/// <summary>
		/// Set by add_Level and matched with Delegate.Equals (same target and method list) in
		/// remove_Level; null on sinks created for other events.
		/// </summary>
		public LoggerServer.IReflectionEvents_LevelEventHandler m_LevelDelegate = null;
		public LoggerServer.IReflectionEvents_TrigerLevelEventHandler m_TrigerLevelDelegate = null;
		public LoggerServer.IReflectionEvents_VoxModeEventHandler m_VoxModeDelegate = null;
		public LoggerServer.IReflectionEvents_ChannelInfoEventHandler m_ChannelInfoDelegate = null;
		public LoggerServer.IReflectionEvents_AllocatedSpaceEventHandler m_AllocatedSpaceDelegate = null;
		public LoggerServer.IReflectionEvents_LocalPathEventHandler m_LocalPathDelegate = null;
		public LoggerServer.IReflectionEvents_LineNameEventHandler m_LineNameDelegate = null;
		public LoggerServer.IReflectionEvents_LevelArrayEventHandler m_LevelArrayDelegate = null;
		/// <summary>
		/// Cookie returned by IConnectionPoint.Advise for this sink; the remove_ methods pass it to
		/// Unadvise to end exactly this connection.
		/// </summary>
		public Int32 m_dwCookie = 0;
		/// <summary>
		/// Forwards the five arguments unchanged; the null check turns a Level notification on a
		/// sink subscribed to another event into a no-op.
		/// </summary>
		public void Level(Int32 A_1, Int32 A_2, Int32 A_3, System.Double A_4, Int32 A_5)
		{
			if (m_LevelDelegate != null)
			{
				m_LevelDelegate(A_1, A_2, A_3, A_4, A_5);
			}
		}

		public void TrigerLevel(Int32 A_1, Int32 A_2, Int32 A_3)
		{
			if (m_TrigerLevelDelegate != null)
			{
				m_TrigerLevelDelegate(A_1, A_2, A_3);
			}
		}

		/// <summary>
		/// Same forwarding pattern; the string argument is passed on as already marshalled by the
		/// runtime.
		/// </summary>
		public void VoxMode(Int32 A_1, Int32 A_2, System.String A_3)
		{
			if (m_VoxModeDelegate != null)
			{
				m_VoxModeDelegate(A_1, A_2, A_3);
			}
		}

		public void ChannelInfo(Int32 A_1, System.String A_2)
		{
			if (m_ChannelInfoDelegate != null)
			{
				m_ChannelInfoDelegate(A_1, A_2);
			}
		}

		/// <summary>
		/// The SByte argument is forwarded as the same signed byte, matching the SByte returned by
		/// GetDriveLetter on the logger class.
		/// </summary>
		public void AllocatedSpace(Int32 A_1, System.Double A_2, SByte A_3)
		{
			if (m_AllocatedSpaceDelegate != null)
			{
				m_AllocatedSpaceDelegate(A_1, A_2, A_3);
			}
		}

		public void LocalPath(Int32 A_1, System.String A_2)
		{
			if (m_LocalPathDelegate != null)
			{
				m_LocalPathDelegate(A_1, A_2);
			}
		}

		public void LineName(Int32 A_1, Int32 A_2, System.String A_3)
		{
			if (m_LineNameDelegate != null)
			{
				m_LineNameDelegate(A_1, A_2, A_3);
			}
		}

		/// <summary>
		/// A_2 arrives as a plain object and is forwarded without any conversion, so the handler
		/// must cast it itself.
		/// </summary>
		public void LevelArray(Int32 A_1, System.Object A_2)
		{
			if (m_LevelArrayDelegate != null)
			{
				m_LevelArrayDelegate(A_1, A_2);
			}
		}

		/// <summary>
		/// Internal, so only code in this assembly, such as the provider, creates sinks; it
		/// restates the field initializer defaults.
		/// </summary>
		internal IReflectionEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_LevelDelegate = null;
			m_TrigerLevelDelegate = null;
			m_VoxModeDelegate = null;
			m_ChannelInfoDelegate = null;
			m_AllocatedSpaceDelegate = null;
			m_LocalPathDelegate = null;
			m_LineNameDelegate = null;
			m_LevelArrayDelegate = null;
		}
	} // End of class IReflectionEvents_SinkHelper

	internal sealed partial class IReflectionEvents_EventProvider : LoggerServer.IReflectionEvents_Event, IDisposable
	{
		/// <summary>
		/// Set once by the constructor; Init uses it as the only place to look up the connection
		/// point.
		/// </summary>
		System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Sinks that are currently advised, in subscription order; null before the first Init and
		/// again after the last sink is removed.
		/// </summary>
		System.Collections.ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null means no subscription is active; each add_ method treats that as the cue to call
		/// Init.
		/// </summary>
		System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Builds the event interface id from a 16-byte array, asks the container for the matching
		/// connection point and starts an empty sink list. Only add_ methods call it, while they
		/// hold the provider's monitor and m_ConnectionPoint is null.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp = null;
			Guid tmpGUID;
			Byte[] bytes;
			Byte curByte;
			bytes = new byte[16];

			curByte = 0xb6;
			bytes[0] = curByte;

			curByte = 0xd1;
			bytes[1] = curByte;

			curByte = 0xdb;
			bytes[2] = curByte;

			curByte = 0x77;
			bytes[3] = curByte;

			curByte = 0xac;
			bytes[4] = curByte;

			curByte = 0xac;
			bytes[5] = curByte;

			curByte = 0x68;
			bytes[6] = curByte;

			curByte = 0x48;
			bytes[7] = curByte;

			curByte = 0xa5;
			bytes[8] = curByte;

			curByte = 0x1b;
			bytes[9] = curByte;

			curByte = 0x0d;
			bytes[10] = curByte;

			curByte = 0xa1;
			bytes[11] = curByte;

			curByte = 0x0f;
			bytes[12] = curByte;

			curByte = 0xa1;
			bytes[13] = curByte;

			curByte = 0x63;
			bytes[14] = curByte;

			curByte = 0xd0;
			bytes[15] = curByte;
			// Guid(byte[]) reads its first three groups little-endian, so the byte order in the
			// array is not the textual order of the id.
			tmpGUID = new System.Guid(bytes);
			// A failing HRESULT surfaces as an exception here, before the field is assigned, so
			// m_ConnectionPoint stays null and the next add_ call tries Init again.
			m_ConnectionPointContainer.FindConnectionPoint(ref tmpGUID, out tmp);
			this.m_ConnectionPoint = tmp;
			// The list is built here rather than in the constructor, so it is set up together with
			// the connection point and nulled together with it.
			this.m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Subscribes a Level handler. Adding the same handler twice creates two sinks and two COM
		/// connections, so the handler is called twice per event. The delegate is assigned after
		/// Advise, so a callback that arrives in between finds the field null and is ignored. If
		/// Advise throws, the sink never enters the list.
		/// </summary>
		public void add_Level(IReflectionEvents_LevelEventHandler A_1)
		{
			// Monitor on the provider serializes all add_ and remove_ calls, keeping the
			// connection point, the list and the cookies consistent with each other.
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				LoggerServer.IReflectionEvents_SinkHelper tmpSinkHelper = new LoggerServer.IReflectionEvents_SinkHelper();
				Int32 tmpCookie = 0;
				// Advise registers the sink with the COM object and returns the cookie that
				// Unadvise needs later.
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_LevelDelegate = A_1;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Removes the first sink whose Level delegate equals A_1 and unadvises it; a handler that
		/// is unknown or null changes nothing. Example: with sinks for Level and VoxMode, removing
		/// Level sees tmpCount 2, keeps the connection point and leaves one sink in the list.
		/// </summary>
		public void remove_Level(IReflectionEvents_LevelEventHandler A_1)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// Null before any subscription and after the last removal, when there is nothing
				// to unadvise.
				if (m_aEventSinkHelpers != null)
				{
					// Count taken before removal, so tmpCount == 1 below means the list has just
					// become empty.
					int tmpCount = m_aEventSinkHelpers.Count;
					for (int i = 0; i < tmpCount; i++)
					{
						LoggerServer.IReflectionEvents_SinkHelper tmpSinkHelper = (LoggerServer.IReflectionEvents_SinkHelper)m_aEventSinkHelpers[i];
						// Only this event's field is compared, so a sink created for another event
						// is skipped even if it wraps the same method.
						if (tmpSinkHelper.m_LevelDelegate != null && tmpSinkHelper.m_LevelDelegate.Equals(A_1))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
							if (tmpCount == 1)
							{
								// Releases the wrapper's reference to the connection point once no
								// sink needs it; the nulled fields make the next add_ call run
								// Init again.
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							// Stops after one match, because RemoveAt shifts later entries and
							// tmpCount is stale; a duplicate subscription needs a second remove_
							// call.
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same flow as add_Level; the new sink carries only m_TrigerLevelDelegate.
		/// </summary>
		public void add_TrigerLevel(IReflectionEvents_TrigerLevelEventHandler A_1)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				LoggerServer.IReflectionEvents_SinkHelper tmpSinkHelper = new LoggerServer.IReflectionEvents_SinkHelper();
				Int32 tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_TrigerLevelDelegate = A_1;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same flow as remove_Level, matching on m_TrigerLevelDelegate; the connection point is
		/// shared by all events, so removing the last sink of any kind releases it.
		/// </summary>
		public void remove_TrigerLevel(IReflectionEvents_TrigerLevelEventHandler A_1)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int tmpCount = m_aEventSinkHelpers.Count;
					for (int i = 0; i < tmpCount; i++)
					{
						LoggerServer.IReflectionEvents_SinkHelper tmpSinkHelper = (LoggerServer.IReflectionEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (tmpSinkHelper.m_TrigerLevelDelegate != null && tmpSinkHelper.m_TrigerLevelDelegate.Equals(A_1))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
							if (tmpCount == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same flow as add_Level; the new sink carries only m_VoxModeDelegate.
		/// </summary>
		public void add_VoxMode(IReflectionEvents_VoxModeEventHandler A_1)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				LoggerServer.IReflectionEvents_SinkHelper tmpSinkHelper = new LoggerServer.IReflectionEvents_SinkHelper();
				Int32 tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_VoxModeDelegate = A_1;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same flow as remove_Level, matching on m_VoxModeDelegate.
		/// </summary>
		public void remove_VoxMode(IReflectionEvents_VoxModeEventHandler A_1)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int tmpCount = m_aEventSinkHelpers.Count;
					for (int i = 0; i < tmpCount; i++)
					{
						LoggerServer.IReflectionEvents_SinkHelper tmpSinkHelper = (LoggerServer.IReflectionEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (tmpSinkHelper.m_VoxModeDelegate != null && tmpSinkHelper.m_VoxModeDelegate.Equals(A_1))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
							if (tmpCount == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same flow as add_Level; the new sink carries only m_ChannelInfoDelegate.
		/// </summary>
		public void add_ChannelInfo(IReflectionEvents_ChannelInfoEventHandler A_1)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				LoggerServer.IReflectionEvents_SinkHelper tmpSinkHelper = new LoggerServer.IReflectionEvents_SinkHelper();
				Int32 tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_ChannelInfoDelegate = A_1;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same flow as remove_Level, matching on m_ChannelInfoDelegate.
		/// </summary>
		public void remove_ChannelInfo(IReflectionEvents_ChannelInfoEventHandler A_1)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int tmpCount = m_aEventSinkHelpers.Count;
					for (int i = 0; i < tmpCount; i++)
					{
						LoggerServer.IReflectionEvents_SinkHelper tmpSinkHelper = (LoggerServer.IReflectionEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (tmpSinkHelper.m_ChannelInfoDelegate != null && tmpSinkHelper.m_ChannelInfoDelegate.Equals(A_1))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
							if (tmpCount == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same flow as add_Level; the new sink carries only m_AllocatedSpaceDelegate.
		/// </summary>
		public void add_AllocatedSpace(IReflectionEvents_AllocatedSpaceEventHandler A_1)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				LoggerServer.IReflectionEvents_SinkHelper tmpSinkHelper = new LoggerServer.IReflectionEvents_SinkHelper();
				Int32 tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_AllocatedSpaceDelegate = A_1;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same flow as remove_Level, matching on m_AllocatedSpaceDelegate.
		/// </summary>
		public void remove_AllocatedSpace(IReflectionEvents_AllocatedSpaceEventHandler A_1)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int tmpCount = m_aEventSinkHelpers.Count;
					for (int i = 0; i < tmpCount; i++)
					{
						LoggerServer.IReflectionEvents_SinkHelper tmpSinkHelper = (LoggerServer.IReflectionEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (tmpSinkHelper.m_AllocatedSpaceDelegate != null && tmpSinkHelper.m_AllocatedSpaceDelegate.Equals(A_1))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
							if (tmpCount == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same flow as add_Level; the new sink carries only m_LocalPathDelegate.
		/// </summary>
		public void add_LocalPath(IReflectionEvents_LocalPathEventHandler A_1)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				LoggerServer.IReflectionEvents_SinkHelper tmpSinkHelper = new LoggerServer.IReflectionEvents_SinkHelper();
				Int32 tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_LocalPathDelegate = A_1;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same flow as remove_Level, matching on m_LocalPathDelegate.
		/// </summary>
		public void remove_LocalPath(IReflectionEvents_LocalPathEventHandler A_1)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int tmpCount = m_aEventSinkHelpers.Count;
					for (int i = 0; i < tmpCount; i++)
					{
						LoggerServer.IReflectionEvents_SinkHelper tmpSinkHelper = (LoggerServer.IReflectionEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (tmpSinkHelper.m_LocalPathDelegate != null && tmpSinkHelper.m_LocalPathDelegate.Equals(A_1))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
							if (tmpCount == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same flow as add_Level; the new sink carries only m_LineNameDelegate.
		/// </summary>
		public void add_LineName(IReflectionEvents_LineNameEventHandler A_1)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				LoggerServer.IReflectionEvents_SinkHelper tmpSinkHelper = new LoggerServer.IReflectionEvents_SinkHelper();
				Int32 tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_LineNameDelegate = A_1;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same flow as remove_Level, matching on m_LineNameDelegate.
		/// </summary>
		public void remove_LineName(IReflectionEvents_LineNameEventHandler A_1)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int tmpCount = m_aEventSinkHelpers.Count;
					for (int i = 0; i < tmpCount; i++)
					{
						LoggerServer.IReflectionEvents_SinkHelper tmpSinkHelper = (LoggerServer.IReflectionEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (tmpSinkHelper.m_LineNameDelegate != null && tmpSinkHelper.m_LineNameDelegate.Equals(A_1))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
							if (tmpCount == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same flow as add_Level; the new sink carries only m_LevelArrayDelegate.
		/// </summary>
		public void add_LevelArray(IReflectionEvents_LevelArrayEventHandler A_1)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				LoggerServer.IReflectionEvents_SinkHelper tmpSinkHelper = new LoggerServer.IReflectionEvents_SinkHelper();
				Int32 tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_LevelArrayDelegate = A_1;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same flow as remove_Level, matching on m_LevelArrayDelegate.
		/// </summary>
		public void remove_LevelArray(IReflectionEvents_LevelArrayEventHandler A_1)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int tmpCount = m_aEventSinkHelpers.Count;
					for (int i = 0; i < tmpCount; i++)
					{
						LoggerServer.IReflectionEvents_SinkHelper tmpSinkHelper = (LoggerServer.IReflectionEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (tmpSinkHelper.m_LevelArrayDelegate != null && tmpSinkHelper.m_LevelArrayDelegate.Equals(A_1))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
							if (tmpCount == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// An object that does not implement IConnectionPointContainer makes this cast throw
		/// InvalidCastException at construction, not at the first subscription. No connection point
		/// is fetched until the first add_ call.
		/// </summary>
		public IReflectionEvents_EventProvider(System.Object A_1)
		{
			this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)A_1;

		}

		/// <summary>
		/// Runs the instance's Finalize through reflection; the invoke dispatches virtually, so any
		/// finalizer the type defines runs now. GC.SuppressFinalize then stops the collector from
		/// running it a second time.
		/// </summary>
		public void Dispose()
		{
			typeof(System.Object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			GC.SuppressFinalize(this);
		}
	}
	#endregion
	[TypeLibType(((System.Int16)(0x0002)))]
	[Guid("612264AE-7B1E-49D2-BFEB-288278A5F78E")]
	[ComSourceInterfaces("LoggerServer.IReflectionEvents\0\0")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport()]
	public partial class CRealTimeLoggerClass : IRealTimeLogger, CRealTimeLogger, LoggerServer.IReflectionEvents_Event
	{
		/// <summary>
		/// InternalCall externs have no managed body; on this ComImport class the runtime forwards
		/// each call to the COM object, and DispId sets the member's dispatch id.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern void Start();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		public virtual extern void Stop();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		public virtual extern Int32 GetDevicesNumber();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		public virtual extern Int32 GetChannelsNumber();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		public virtual extern Int32 GetLinesNumber([In]Int32 ChannelNumber);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		public virtual extern Int32 GetWholeLinesNumber();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		public virtual extern float GetVuLevelMin();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		public virtual extern float GetVuLevelRange();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(9)]
		public virtual extern float GetGreenVuLevel();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10)]
		public virtual extern float GetYellowVuLevel();
		/// <summary>
		/// The MarshalAs attribute makes the runtime convert the returned COM BSTR into a managed
		/// string.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(11)]
		public virtual extern System.String GetVuLevelPrecision();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(12)]
		public virtual extern System.String GetAppVersion();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(13)]
		public virtual extern System.String GetCmpVersion();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(14)]
		public virtual extern System.String GetDrvVersion();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(15)]
		public virtual extern System.String GetFrmVersion();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(16)]
		public virtual extern System.String GetHrdVersion();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(17)]
		public virtual extern System.String GetLoggerModel();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(18)]
		public virtual extern Int32 GetLoggerState([In]Int32 DeviceNumber);
		/// <summary>
		/// GetLevel returns an Int32 and GetdBmLevel returns a Double for the same channel and line
		/// pair; the Level event carries both kinds of value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(19)]
		public virtual extern Int32 GetLevel([In]Int32 ChannelNumber, [In]Int32 LineNumber);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(20)]
		public virtual extern System.Double GetdBmLevel([In]Int32 ChannelNumber, [In]Int32 LineNumber);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(21)]
		public virtual extern Int32 GetTrigerLevel([In]Int32 ChannelNumber, [In]Int32 LineNumber);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(22)]
		public virtual extern System.String GetVoxMode([In]Int32 ChannelNumber, [In]Int32 LineNumber);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(23)]
		public virtual extern Int32 GetEnableRecord([In]Int32 ChannelNumber, [In]Int32 LineNumber);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(24)]
		public virtual extern System.String GetChannelInfo([In]Int32 ChannelNumber);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(25)]
		public virtual extern System.Double GetAllocatedSpace([In]Int32 ChannelNumber);
		/// <summary>
		/// Returns a single signed byte, the same SByte type as the last argument of the
		/// AllocatedSpace event.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(26)]
		public virtual extern SByte GetDriveLetter([In]Int32 ChannelNumber);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(27)]
		public virtual extern System.String GetLocalPath([In]Int32 ChannelNumber);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(28)]
		public virtual extern System.String GetLineName([In]Int32 ChannelNumber, [In]Int32 LineNumber);
		/// <summary>
		/// The count that the purge drive calls below take their parPurgeDriveNumber from.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(29)]
		public virtual extern Int32 GetPurgeDrivesNumber();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAsAttribute(UnmanagedType.BStr)]
		[DispId(30)]
		public virtual extern System.String GetPurgeDriveName([In]Int32 parPurgeDriveNumber);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(31)]
		public virtual extern Int32 GetPurgeDriveUsedSpace([In]Int32 parPurgeDriveNumber);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(32)]
		public virtual extern Int32 GetPurgeDriveFreeSpace([In]Int32 parPurgeDriveNumber);
		/// <summary>
		/// Takes the same channel and line pair as GetLevel and returns an Int32.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(33)]
		public virtual extern Int32 GetLineUsedSpace([In]Int32 parChannelNumber, [In]Int32 parLineNumber);
	}
}
