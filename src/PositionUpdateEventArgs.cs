using System;

namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Describes a change in fix as required by SetFixPeriodicUpdates.
	/// </summary>
	public partial class PositionUpdateEventArgs : EventArgs
	{
		/// <summary>
		/// Last update time
		/// </summary>
		public readonly DateTime LastPositionUpdateTime;
		
		/// <summary>
		/// Last known position
		/// </summary>
		public readonly Position Position;
		
		/// <summary>
		/// Last known speed
		/// </summary>
		public readonly Speed Speed;
		
		/// <summary>
		/// Last known true course
		/// </summary>
		public readonly Angle TrueCourse;

		/// <summary>
		/// Last known extended fix data
		/// </summary>
		public readonly ExtendedFixData ExtendedFixData;

		/// <summary>
		/// Stores the given references as-is, so later changes to those objects are seen through
		/// these arguments.
		/// </summary>
		internal PositionUpdateEventArgs(DateTime LastPositionUpdateTime, Position Position, Speed Speed, Angle TrueCourse, ExtendedFixData ExtendedFixData)
		{
			this.LastPositionUpdateTime = LastPositionUpdateTime;
			this.Position = Position;
			this.Speed = Speed;
			this.TrueCourse = TrueCourse;
			this.ExtendedFixData = ExtendedFixData;
		}

		/// <summary>
		/// Copies field by field from a PVT record; the reference-typed fields stay shared with it.
		/// </summary>
		internal PositionUpdateEventArgs(PVTData PVT)
		{
			LastPositionUpdateTime = PVT.LastPositionUpdateTime;
			Position = PVT.Position;
			Speed = PVT.Speed;
			TrueCourse = PVT.TrueCourse;
			ExtendedFixData = PVT.ExtendedFixData;
		}
	}
}
