using System.Collections.Generic;
using PelnoTia.GPSToolKit.NMEA.Sentences;
using PelnoTia.GPSToolKit;
using System.Collections;


namespace PelnoTia.GPSToolKit.NMEA
{
	/// <summary>
	/// Summary description for NMEASatData.
	/// </summary>
	internal class NMEASatData
	{
        /// <summary>
        /// Static, so partial satellite data builds up across sentences and across all instances
        /// until a GSV set completes.
        /// </summary>
        private static System.Collections.SortedList newSatellites = new System.Collections.SortedList();

        private NMEASentence m_sentence; 

		public NMEASatData(NMEASentence sentence)
		{
			this.m_sentence = sentence;
		}

		
		/// <summary>
		/// Returns CurrentSatellites unchanged until the last GSV sentence of a set arrives; then
		/// it returns the accumulated list and starts over.
		/// </summary>
		public System.Collections.SortedList MergeSatData(System.Collections.SortedList CurrentSatellites )
		{
            if(CurrentSatellites==null)
                CurrentSatellites = new System.Collections.SortedList();

			// GSA data only marks satellites as used in the fix and never returns the merged list.
			if( m_sentence.GetType() == typeof( GPGSASentence ) )
			{
				GPGSASentence fixSats = (GPGSASentence)m_sentence;

				foreach( short prn in fixSats.SatPRNArray )
				{
					if( newSatellites.ContainsKey( prn ) ) 
					{
						((Satellite)newSatellites[prn]).UsedInFix = true;
					}				
                    else
					{
						newSatellites.Add( prn , new Satellite(prn, true ) );
					}
				}
			}

			if( m_sentence.GetType() == typeof( GPGSVSentence ) )
			{
				GPGSVSentence newSatData = (GPGSVSentence)m_sentence;

                bool previouslyUsedInFix;
				
				// Replacing an entry with the GSV object would drop the used-in-fix flag set
				// earlier by GSA, so it is saved and restored.
				foreach( Satellite sat in newSatData.SatelliteArray )
				{
					previouslyUsedInFix = false;

					if( newSatellites.ContainsKey(sat.PRN) )
					{
						//need to save this value, since the next line is going to
						//overwrite it with false since newSatellites wasnt
						//set to true
						previouslyUsedInFix = ((Satellite)newSatellites[sat.PRN]).UsedInFix;

						//replace entire value with new one
						newSatellites[sat.PRN] = sat;

						//now set UsedInFix back to its original value
						((Satellite)newSatellites[sat.PRN]).UsedInFix = previouslyUsedInFix;

					}
					else
					{	
						newSatellites.Add( sat.PRN, sat );
					}
				}


				//only if this is the last sentence in the set is the merged list returned
				if( newSatData.LastSentenceInSet )
				{
					// Clones before clearing, so the returned list survives the reset for the next
					// set.
					SortedList tmpSatList = (SortedList)newSatellites.Clone();
                    newSatellites.Clear();
					return tmpSatList;
				}
			}
            return CurrentSatellites;
		}
	}
}
