using System;
using PelnoTia.GPSToolKit.NMEA.Sentences;

namespace PelnoTia.GPSToolKit.NMEA
{
	/// <summary>
	/// Navigation class for NMEA supported data.
	/// Provides a common interface for merging the navigation data of
	/// RMB, BOD and RTE sentences.
	/// </summary>
	internal class NMEANavData
	{
		/// <summary>
		/// Static, so the waypoint names of an RTE set build up across sentences until the last
		/// sentence of the set arrives.
		/// </summary>
		private static Route newRoute = new Route();

		private NMEASentence m_sentence;

		/// <summary>
		/// Constructor.
		/// </summary>
		public NMEANavData(NMEASentence sentence)
		{
			this.m_sentence = sentence;
		}

		/// <summary>
		/// Merge the sentence's details into a copy of the existing navigation data. An RTE
		/// sentence changes ActiveRoute only when it is the last of its set.
		/// </summary>
		/// <param name="CurrentNavData">Existing navigation data.</param>
		/// <returns>Navigation data.</returns>
		public NavData MergeNavData(NavData CurrentNavData)
		{
			NavData updatedNavData = new NavData(CurrentNavData);

			if(m_sentence.GetType() == typeof(GPRMBSentence))
			{
				GPRMBSentence rmb = (GPRMBSentence)m_sentence;

				updatedNavData.IsValid = rmb.IsValid;
				updatedNavData.CrossTrackError = rmb.CrossTrackError;
				updatedNavData.OriginWptName = rmb.OriginWptName;
				updatedNavData.DestWptName = rmb.DestWptName;
				updatedNavData.DestWptPosition = rmb.DestWptNmeaPosition.ToPosition();
				updatedNavData.DistanceToDestWpt = rmb.DistanceToDestWpt;
				updatedNavData.TrueBearingToDestWpt = rmb.TrueBearingToDestWpt;
				updatedNavData.VelocityTowardDestWpt = rmb.VelocityTowardDestWpt;
				updatedNavData.ArrivedAtDest = rmb.ArrivedAtDest;
			}

			if(m_sentence.GetType() == typeof(GPBODSentence))
			{
				GPBODSentence bod = (GPBODSentence)m_sentence;

				updatedNavData.TrueBearingFromOriginToDest = bod.TrueBearing;
				updatedNavData.MagBearingFromOriginToDest = bod.MagBearing;
				updatedNavData.OriginWptName = bod.OriginWptName;
				updatedNavData.DestWptName = bod.DestWptName;
			}

			if(m_sentence.GetType() == typeof(GPRTESentence))
			{
				GPRTESentence rte = (GPRTESentence)m_sentence;

				newRoute.Name = rte.RouteName;
				foreach(string name in rte.WptNames)
				{
					newRoute.Waypoints.Add(new Waypoint(name));
				}

				if(rte.LastWptInSet)
				{
					updatedNavData.ActiveRoute = newRoute;
					newRoute = new Route();
				}
			}

			return updatedNavData;
		}
	}
}
