/*
 * Maps the names in the Commands enum to the numeric command IDs for the device, which differ
 * between the A010 and A011 device command protocols. Update must run first, with the device's
 * supported protocols, to fill the shared static table. GetCommandID then looks a command up and
 * throws CommandNotSupportedException when the active protocol has no entry for it.
 */
using System;
using System.Collections;
using PelnoTia.GPSToolKit.Garmin.Protocols;

namespace PelnoTia.GPSToolKit.Garmin
{
	/// <summary>
	/// Summary description for CommandIDTable.
	/// </summary>
	internal class CommandIDTable
	{
        /// <summary>
        /// Keyed by Commands value and holding boxed ushort IDs, which is why GetCommandID unboxes
        /// as ushort. The table is empty until Update runs.
        /// </summary>
        private static Hashtable CommandIDs = new Hashtable();

        #region Commands enum
        public enum Commands
		{
            Abort_Transfer 			=0,
			Transfer_Alm 			=1,
			Transfer_Posn 			=2,
			Transfer_Prx 			=3,
			Transfer_Rte 			=4,
			Transfer_Time 			=5,
			Transfer_Trk 			=6,
			Transfer_Wpt 			=7,
			Turn_Off_Pwr 			=8,
			Start_Pvt_Data 			=9,
			Stop_Pvt_Data 			=10,
			FlightBook_Transfer 	=11,
			Transfer_Laps 			=12,
			Transfer_Wpt_Cats 		=13
		}
		#endregion

		#region Public methods
		/// <summary>
		/// A010 wins when both protocols are listed, because it is checked first. If neither is
		/// listed, the table stays empty and every lookup throws.
		/// </summary>
		public static void Update(SupportedApplicationProtocols SupportedProtocols )
		{
			//Clear the hashtable first
			CommandIDs.Clear(); 

			//Then fill it up again 

			if( SupportedProtocols.Contains( ApplicationProtocols.A010_DeviceCommandProtocol ) )
			{

				CommandIDs.Add( Commands.Abort_Transfer,	 	(ushort)0 	);
				CommandIDs.Add( Commands.Transfer_Alm,		 	(ushort)1	);
				CommandIDs.Add( Commands.Transfer_Posn,	 		(ushort)2 	);
				CommandIDs.Add( Commands.Transfer_Prx,	 		(ushort)3 	);
				CommandIDs.Add( Commands.Transfer_Rte,	 		(ushort)4 	);
				CommandIDs.Add( Commands.Transfer_Time,	 		(ushort)5 	);
				CommandIDs.Add( Commands.Transfer_Trk,	 		(ushort)6 	);
				CommandIDs.Add( Commands.Transfer_Wpt,	 		(ushort)7 	);
				CommandIDs.Add( Commands.Turn_Off_Pwr,	 		(ushort)8 	);
				CommandIDs.Add( Commands.Start_Pvt_Data,	 	(ushort)49 	);
				CommandIDs.Add( Commands.Stop_Pvt_Data,	 		(ushort)50 	); 
				CommandIDs.Add( Commands.FlightBook_Transfer,	(ushort)92 	);
				CommandIDs.Add( Commands.Transfer_Laps,	 		(ushort)117 );
				CommandIDs.Add( Commands.Transfer_Wpt_Cats,	 	(ushort)121 );
			}
			else if( SupportedProtocols.Contains( ApplicationProtocols.A011_DeviceCommandProtocol ) )
			{
				// A011 has no entries for position, track, PVT, flight book, lap or category
				// transfers, so those commands throw under this protocol.
				CommandIDs.Add( Commands.Abort_Transfer,	(ushort)0 	);
				CommandIDs.Add( Commands.Transfer_Alm,		(ushort)4	);
				CommandIDs.Add( Commands.Transfer_Prx,	 	(ushort)17	);
				CommandIDs.Add( Commands.Transfer_Rte,	 	(ushort)8	);
				CommandIDs.Add( Commands.Transfer_Time,	 	(ushort)20	);
				CommandIDs.Add( Commands.Transfer_Wpt,	 	(ushort)21	);
				CommandIDs.Add( Commands.Turn_Off_Pwr,	 	(ushort)26	);
			}
		}

		public static ushort GetCommandID( Commands Command )
		{
			if ( ! CommandIDs.Contains(Command ) )
			{
				throw new Exceptions.CommandNotSupportedException();
			}
			return (ushort)CommandIDs[Command];
		}

		#endregion
	}
}
