/*
 * Sorts a device's protocol array into application protocols and data types, then answers
 * membership queries and prints both lists.
 */
using System;
using System.Collections;
using PelnoTia.GPSToolKit.Garmin.Packets;
using PelnoTia.GPSToolKit.Garmin.Protocols;

namespace PelnoTia.GPSToolKit.Garmin
{
	/// <summary>
	/// Information class for supports Garmin application protocols.
	/// </summary>
	internal class SupportedApplicationProtocols 
	{
		private ArrayList ApplicationProtocols = new ArrayList();
		private ArrayList SupportedDataTypes = new ArrayList();

		/// <summary>
		/// Tag 65 entries become application protocols and tag 68 entries become data types; any
		/// other tag is skipped, and duplicates are kept.
		/// </summary>
		public SupportedApplicationProtocols( ProtocolArrayPacket p )
		{
			foreach( ProtocolData pd in p.ProtocolDataArray )
			{
				switch( pd.Tag )
				{
					case 65:
						ApplicationProtocols.Add( 
							(Protocols.ApplicationProtocols)pd.Data );
						break;
					case 68:
						SupportedDataTypes.Add( 
							(Protocols.DataTypes)pd.Data );
						break;
				}
			}
		}

		/// <summary>
		/// Enum values are boxed in the ArrayList, so Contains compares type and value.
		/// </summary>
		public bool Contains( 
			Protocols.ApplicationProtocols ap )
		{
			return ApplicationProtocols.Contains( ap );
		}

		public bool Contains( Protocols.DataTypes dt )
		{
			return SupportedDataTypes.Contains( dt );
		}
		
		/// <summary>
		/// Each enum value prints on its own line, by name when it is defined, otherwise as its
		/// number.
		/// </summary>
		public string ListProtocols()
		{
			String ProtocolStr = "Application Protocols:\n";
			foreach( Protocols.ApplicationProtocols p in 
				this.ApplicationProtocols )
			{
				ProtocolStr += p + "\n";
			}

			ProtocolStr += "\nData Types:\n";
			foreach( Protocols.DataTypes dt in this.SupportedDataTypes )
			{
				ProtocolStr += dt + "\n";
			}

			return ProtocolStr;
		}
	}
}
