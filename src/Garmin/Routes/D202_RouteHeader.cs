using System;
using System.Collections.Generic;
using System.Text;
using PelnoTia.GPSToolKit.Garmin.Packets;

namespace PelnoTia.GPSToolKit.Garmin.Routes
{
    /// <summary>
    /// A Garmin Route Header with the attributes defined in waypoint type D202.
    /// </summary>
    /// <remarks>v2.1.1</remarks>
    internal class D202_RouteHeader : GarminRouteHeader
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="p">Raw Data Packet for Route Header.</param>
        public D202_RouteHeader(RouteHeaderPacket p)
        {
            base.RawData = p.RawData;

            // Encoding.Default is the device's ANSI code page, and BuildRawData uses the same
            // encoding.
            System.Text.Encoding enc = System.Text.Encoding.Default;
            // The name ends at the first zero byte. When there is no zero byte, the whole array is
            // used as the name.
            int trmIdx = Array.IndexOf<byte>(p.RawData, (byte)0, 0);
            if (trmIdx < 0)
            {
                Name = enc.GetString(p.RawData, 0, p.RawData.Length);
            }
            else
            {
                Name = enc.GetString(p.RawData, 0, trmIdx);
            }
        }

        /// <summary>
        /// Default constructor.  Ident contains a null byte.
        /// </summary>
        public D202_RouteHeader()
        {
            // An empty name yields RawData holding a single terminating zero byte.
            Name = String.Empty;
            BuildRawData();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="Name">Name of route.</param>
        public D202_RouteHeader(string Name)
        {
            // A null name makes Encoding.GetBytes throw in BuildRawData.
            this.Name = Name;
            BuildRawData();
        }

        /// <summary>
        /// Construct RawData array.
        /// </summary>
        private void BuildRawData()
        {
            System.Text.Encoding enc = System.Text.Encoding.Default;
            byte[] name = enc.GetBytes(this.Name);
            // One extra byte is added for the terminator, so "ABC" gives 4 bytes. No length limit
            // is applied to the name.
            base.RawData = new byte[name.Length + 1];
            name.CopyTo(base.RawData, 0);
            base.RawData[name.Length] = 0x00; // Term byte
        }
	}
}
