using System;
using System.Collections.Generic;
using System.Text;

namespace PelnoTia.GPSToolKit.Garmin.Routes
{
	/// <summary>
	/// Summary description for D210_RouteLink.
	/// </summary>
	internal class D210_RouteLink
	{
		//link attributes
        public byte[] RawData;

		//see protocol info for LinkClass values
		private LinkClass m_class;
		/// <summary>
		/// 18-byte subclass: six zero bytes followed by twelve 0xFF bytes.
		/// </summary>
		private byte[] m_subclass =	new byte[] {0,0,0,0,0,0,0xFF,0xFF,0xFF,0xFF,0xFF,0xFF,0xFF,0xFF,0xFF,0xFF,0xFF,0xFF};

		private string m_ident;		//waypoint identifier

		public enum LinkClass
		{
			line = 0,
			link = 1,
			net = 2,
			direct = 3,
			snap = 0xFF
        }

        public D210_RouteLink()
		{
			this.m_class = LinkClass.line;
			this.m_ident = string.Empty;

			BuildRawData();
		}

		/// <summary>
		/// Layout: 2-byte class, 18-byte subclass, then the identifier in the system default
		/// encoding with no terminator. With an empty identifier the array is 20 bytes.
		/// </summary>
		private void BuildRawData()
		{
			System.Text.Encoding enc = System.Text.Encoding.Default;

			byte[] tmpClass = BitConverter.GetBytes((ushort)this.m_class );
			byte[] tmpIdentifier = enc.GetBytes(this.m_ident);
			
			//tmpClass is 2 bytes, 18 bytes of blank data, then the wpt identifier
			this.RawData = new byte[tmpClass.Length + tmpIdentifier.Length + this.m_subclass.Length];
		
			tmpClass.CopyTo(this.RawData, 0);
			
			m_subclass.CopyTo(this.RawData, tmpClass.Length); //copy the blank stuff into rawdata
			
			tmpIdentifier.CopyTo(this.RawData, ( tmpClass.Length + this.m_subclass.Length )  );

		}
	}
}
