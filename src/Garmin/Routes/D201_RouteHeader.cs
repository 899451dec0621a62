/*
 * Garmin D201 route header that either reads a 20-byte name from a received packet or builds a
 * 21-byte record of route number followed by name.
 */
using PelnoTia.GPSToolKit.Garmin.Packets;

namespace PelnoTia.GPSToolKit.Garmin.Routes
{
	internal class D201_RouteHeader : GarminRouteHeader
	{
		private string m_Comment;
		private byte RouteNum;

		public D201_RouteHeader(RouteHeaderPacket p)
		{
			System.Text.Encoding TE = System.Text.Encoding.Default;
				
			Name = TE.GetString(p.RawData, 1, 20);
		}
		
		public D201_RouteHeader(string Name) : base()
		{
			RouteNum = 0;
			m_Comment = Name;
			BuildRawData();
		}

		private void BuildRawData()
		{
			System.Text.Encoding TE = System.Text.Encoding.Default;
			RawData = new byte[21];
			
			RawData[0] = RouteNum;
			
			// The name is padded with spaces to 20 characters, and a longer name is cut to its
			// first 20.
			TE.GetBytes(m_Comment.PadRight(20,' '), 0, 20, RawData, 1);
		}
	}
}
