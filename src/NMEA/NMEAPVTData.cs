/*
 * Merges one parsed NMEA sentence into a copy of existing PVT data. The constructor stores the
 * sentence, and MergePVTData copies the PVTData it is given, then overwrites only the fields that
 * this sentence type carries (GGA, GLL, RMC or GSA), leaving every other field as copied. Because
 * each call starts from the PVTData passed in, passing one call's result into the next lets
 * position, time, speed, fix mode and precision figures from different sentence types build up
 * into one record.
 */
using System;
using PelnoTia.GPSToolKit.NMEA.Sentences;

namespace PelnoTia.GPSToolKit.NMEA
{
    /// <summary>
    /// PVT class for NMEA supported data. 
    /// Provides a common interface for merging PVT data from 
    /// different sentences.
    /// </summary>
    /// <remarks>Version 2.1.1</remarks>
    internal class NMEAPVTData
    {
        /// <summary>
        /// Sentence whose fields are merged, set once by the constructor; the branches below
        /// compare its exact runtime type, so a subclass of a sentence class matches none of them.
        /// </summary>
        private NMEASentence m_sentence;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sentence"></param>
        public NMEAPVTData(NMEASentence sentence) 
        {
            this.m_sentence = sentence;
        }

        /// <summary>
        /// Merge sentence PVT/extended details into existing PVTData if not null.
        /// </summary>
        /// <param name="CurrentPVT">Existing PVT data.</param>
        /// <returns>PVT data.</returns>
        public PVTData MergePVTData(PVTData CurrentPVT)
        {
            // All changes go to this copy, so the GLL and RMC branches can still read the altitude
            // held before the merge from CurrentPVT.
            PVTData updatedPVT = new PVTData(CurrentPVT);

            // The GGA test stands alone, GLL and RMC form one if/else-if chain, and GSA stands
            // alone again; a sentence has a single type, so at most one branch runs.
            if (m_sentence.GetType() == typeof(GPGGASentence))
            {
                GPGGASentence gga = (GPGGASentence)m_sentence;
                if (gga.NmeaPosition != null)
                {
                    updatedPVT.Position = gga.NmeaPosition.ToPosition();
                    // Keeps the stored date, drops its time, then adds the sentence's time of day:
                    // a stored day D at 23:59:50 and a GGA time of 00:00:05 give day D at
                    // 00:00:05.
                    updatedPVT.LastPositionUpdateTime = new System.DateTime(updatedPVT.LastPositionUpdateTime.Year,
                        updatedPVT.LastPositionUpdateTime.Month, updatedPVT.LastPositionUpdateTime.Day);
                    updatedPVT.LastPositionUpdateTime = updatedPVT.LastPositionUpdateTime.Add(gga.FixDateTime.TimeOfDay);
                }

                // A bad GGA fix always marks the fix unusable. Otherwise a stored Fix_3D is kept
                // when GGA reports Fix_2D, and a stored Fix_3D_diff is kept when GGA reports
                // Fix_2D_diff; GGA fix modes other than these two are never applied here.
                if (gga.FixGood == false)
                {
                    updatedPVT.ExtendedFixData.FixMode = ExtendedFixData.FixModeValue.Fix_Unusable;
                }
                else if ((gga.FixMode == ExtendedFixData.FixModeValue.Fix_2D && 
                         updatedPVT.ExtendedFixData.FixMode != ExtendedFixData.FixModeValue.Fix_3D) ||
                    (gga.FixMode == ExtendedFixData.FixModeValue.Fix_2D_diff &&
                     updatedPVT.ExtendedFixData.FixMode != ExtendedFixData.FixModeValue.Fix_3D_diff)
                    )
                {
                    updatedPVT.ExtendedFixData.FixMode = gga.FixMode;
                }

                if (gga.GeoidHeightAboveWGS84Valid)
                {
                    updatedPVT.ExtendedFixData.GeoidHeightAboveWGS84 = new Altitude(gga.GeoidHeightAboveWGS84);
                }

                if (gga.HDOP_Valid)
                {
                    updatedPVT.ExtendedFixData.HDOP = gga.HDOP;
                }

                // The satellite count is written on every GGA, while the DGPS station and its
                // update age are written only when flagged valid.
                updatedPVT.ExtendedFixData.NumSatellitesInView = gga.NumSatellites;
                if (gga.DGPSRefStationValid)
                {
                    updatedPVT.ExtendedFixData.DGPSRefStationID = gga.DGPSRefStation;
                    updatedPVT.ExtendedFixData.TimeSinceLastDGPSUpdate = gga.TimeSinceLastDGPSUpdate;
                }

            }
            if (m_sentence.GetType() == typeof(GPGLLSentence))
            {
                GPGLLSentence gll = (GPGLLSentence)m_sentence;
                if (gll.NmeaPosition != null)
                {
                    updatedPVT.Position = gll.NmeaPosition.ToPosition();

                    // In case the merged PVT data has a null altitude (possible if GGA doesn't have altitude)
                    // then preserve the altitude information we had stored prior.
                    if (CurrentPVT != null && CurrentPVT.Position != null
                        && CurrentPVT.Position.Altitude != null)
                    {
                        updatedPVT.Position.Altitude = CurrentPVT.Position.Altitude;
                    }
                    updatedPVT.LastPositionUpdateTime = new System.DateTime(updatedPVT.LastPositionUpdateTime.Year,
                        updatedPVT.LastPositionUpdateTime.Month, updatedPVT.LastPositionUpdateTime.Day);
                    updatedPVT.LastPositionUpdateTime = updatedPVT.LastPositionUpdateTime.Add(gll.FixDateTime.TimeOfDay);
                }
            }
            else if (m_sentence.GetType() == typeof(GPRMCSentence))
            {
                GPRMCSentence rmc = (GPRMCSentence)m_sentence;
                if (rmc.NmeaPosition != null)
                {
                    updatedPVT.Position = rmc.NmeaPosition.ToPosition();

                    // In case the merged PVT data has a null altitude (possible if GGA doesn't have altitude)
                    // then preserve the altitude information we had stored prior.
                    if (CurrentPVT != null && CurrentPVT.Position != null 
                        && CurrentPVT.Position.Altitude != null)
                    {
                        updatedPVT.Position.Altitude = CurrentPVT.Position.Altitude;
                    }
                    // RMC carries a full date and time, so it replaces LastPositionUpdateTime
                    // outright instead of combining with the stored date.
                    updatedPVT.LastPositionUpdateTime = rmc.FixDateTime;
                }

                if (rmc.Speed != null)
                {
                    updatedPVT.Speed = rmc.Speed;
                }

                if (rmc.TrueCourse != null)
                {
                    updatedPVT.TrueCourse = rmc.TrueCourse;
                }

                // RMC can only lower the fix mode to unusable; a good RMC fix leaves the stored
                // mode as it was.
                if (rmc.FixGood == false)
                {
                    updatedPVT.ExtendedFixData.FixMode = ExtendedFixData.FixModeValue.Fix_Unusable;
                }

                if (rmc.MagVariation != null)
                {
                    updatedPVT.ExtendedFixData.MagneticVariation = rmc.MagVariation;
                }
            }
            if (m_sentence.GetType() == typeof(GPGSASentence))
            {
                GPGSASentence gsa = (GPGSASentence)m_sentence;
                // GSA changes the dimension while keeping the differential flag: stored
                // Fix_2D_diff with GSA Fix_3D gives Fix_3D_diff, and stored Fix_3D_diff with GSA
                // Fix_2D gives Fix_2D_diff. Any other pair, such as a stored Fix_Unusable, leaves
                // the mode unchanged.
                if (updatedPVT.ExtendedFixData.FixMode == ExtendedFixData.FixModeValue.Fix_2D &&
                    gsa.FixMode == ExtendedFixData.FixModeValue.Fix_3D)
                {
                    updatedPVT.ExtendedFixData.FixMode = ExtendedFixData.FixModeValue.Fix_3D;
                }
                else if (updatedPVT.ExtendedFixData.FixMode == ExtendedFixData.FixModeValue.Fix_2D_diff &&
                    gsa.FixMode == ExtendedFixData.FixModeValue.Fix_3D)
                {
                    updatedPVT.ExtendedFixData.FixMode = ExtendedFixData.FixModeValue.Fix_3D_diff;
                }
                else if (updatedPVT.ExtendedFixData.FixMode == ExtendedFixData.FixModeValue.Fix_3D &&
                    gsa.FixMode == ExtendedFixData.FixModeValue.Fix_2D)
                {
                    updatedPVT.ExtendedFixData.FixMode = ExtendedFixData.FixModeValue.Fix_2D;
                }
                else if (updatedPVT.ExtendedFixData.FixMode == ExtendedFixData.FixModeValue.Fix_3D_diff &&
                    gsa.FixMode == ExtendedFixData.FixModeValue.Fix_2D)
                {
                    updatedPVT.ExtendedFixData.FixMode = ExtendedFixData.FixModeValue.Fix_2D_diff;
                }

                // PDOP and VDOP are copied without a validity check, while HDOP is copied only
                // when flagged valid.
                updatedPVT.ExtendedFixData.PDOP = gsa.PDOP;
                if (gsa.HDOP_Valid)
                {
                    updatedPVT.ExtendedFixData.HDOP = gsa.HDOP;
                }
                updatedPVT.ExtendedFixData.VDOP = gsa.VDOP;
            }

            // Returns the copy, with only the fields this sentence type supplies changed.
            return updatedPVT;
        }
    }
}
