using System;

namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Position, velocity and time of one fix, as a device hands it to GPSToolKit.
	/// </summary>
	internal class PVTData
	{
		public Position Position;
		public Speed Speed;
		public Angle TrueCourse;
		public DateTime LastPositionUpdateTime;
		public ExtendedFixData ExtendedFixData;

		/// <summary>
		/// Empty, not-valid values, so readers need no null checks before the first fix.
		/// </summary>
		public PVTData()
		{
			Position = new Position();
			Speed = new Speed();
			TrueCourse = new Angle();
			LastPositionUpdateTime = DateTime.MinValue;
			ExtendedFixData = new ExtendedFixData();
		}

		/// <summary>
		/// Copies PVT, or starts empty when it is null. ExtendedFixData is copied, so changing
		/// the copy's fix data leaves PVT's unchanged.
		/// </summary>
		public PVTData(PVTData PVT) : this()
		{
			if (PVT != null)
			{
				Position = PVT.Position;
				Speed = PVT.Speed;
				TrueCourse = PVT.TrueCourse;
				LastPositionUpdateTime = PVT.LastPositionUpdateTime;
				ExtendedFixData efd = PVT.ExtendedFixData;
				ExtendedFixData.FixMode = efd.FixMode;
				ExtendedFixData.NumSatellitesInView = efd.NumSatellitesInView;
				ExtendedFixData.EstimatedPositionError = efd.EstimatedPositionError;
				ExtendedFixData.EstimatedHorizontalError = efd.EstimatedHorizontalError;
				ExtendedFixData.EstimatedVerticalError = efd.EstimatedVerticalError;
				ExtendedFixData.HDOP = efd.HDOP;
				ExtendedFixData.PDOP = efd.PDOP;
				ExtendedFixData.VDOP = efd.VDOP;
				ExtendedFixData.MagneticVariation = efd.MagneticVariation;
				ExtendedFixData.GeoidHeightAboveWGS84 = efd.GeoidHeightAboveWGS84;
				ExtendedFixData.TimeSinceLastDGPSUpdate = efd.TimeSinceLastDGPSUpdate;
				ExtendedFixData.DGPSRefStationID = efd.DGPSRefStationID;
			}
		}

		public PVTData(Position Position, DateTime LastPositionUpdateTime, double HeadingInDegrees, double SpeedInKPH, ExtendedFixData ExtendedFixData)
		{
			this.Position = Position;
			this.LastPositionUpdateTime = LastPositionUpdateTime;
			this.TrueCourse = new Angle(HeadingInDegrees);
			this.Speed = new Speed(SpeedInKPH);
			this.ExtendedFixData = ExtendedFixData;
		}
	}
}
