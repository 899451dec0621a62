using System;
using System.Threading;
using System.Runtime.InteropServices;

namespace PelnoTia.GPSToolKit.Garmin
{
    /// <summary>
    /// This class tracks various update events in a GarminGPS class.
    /// </summary>
    /// <remarks>v2.1.1</remarks>
    internal class UpdateEvents
    {
        #region DLL Imports
        /// <summary>
        /// Coredll is the Windows CE system library. With manualReset 0 and initState 0, each event
        /// is auto-reset and starts unsignaled. Because the events are named, every instance and
        /// every process using the same name shares one system event.
        /// </summary>
        [DllImport("Coredll.dll", EntryPoint = "CreateEvent")]
        private static extern IntPtr CreateEvent(IntPtr passZero, int manualReset, int initState, string name);
        #endregion

        /// <summary>
        /// AutoResetEvent that's tripped when new product data is received.
        /// </summary>
        public AutoResetEvent ProductDataUpdate = new AutoResetEvent(false);

        /// <summary>
        /// AutoResetEvent that's tripped when the unit sends its supported protocol array.
        /// </summary>
        public AutoResetEvent ProtocolArrayUpdate = new AutoResetEvent(false);

        /// <summary>
        /// Tripped when we've gotten and acknowledged all waypoints in a waypoint transfer.
        /// </summary>
        public IntPtr WaypointTransferComplete = CreateEvent(IntPtr.Zero, 0, 0, "WaypointTransferComplete");

        /// <summary>
        /// Tripped when new waypoint packet has been received.
        /// </summary>
        public IntPtr WaypointPacketReceived = CreateEvent(IntPtr.Zero, 0, 0, "WaypointPacketReceived");

        /// <summary>
        /// Tripped when we've got all route packets in a route transfer
        /// </summary>        
        public IntPtr RouteTransferComplete = CreateEvent(IntPtr.Zero, 0, 0, "RouteTransferComplete");

        /// <summary>
        /// Tripped when new route packet received.
        /// </summary>
        public IntPtr RouteWaypointPacketReceived = CreateEvent(IntPtr.Zero, 0, 0, "RouteWaypointPacketReceived");

        /// <summary>
        /// Tripped when track point packet has been received.
        /// </summary>
        public IntPtr TrackPointPacketReceived = CreateEvent(IntPtr.Zero, 0, 0, "TrackPointPacketReceived");

        /// <summary>
        /// Tripped when track download complete.
        /// </summary>
        public IntPtr TrackTransferComplete = CreateEvent(IntPtr.Zero, 0, 0, "TrackTransferComplete");
    }
}
