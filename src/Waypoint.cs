using System;

namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// A named position with a symbol, color and comment. Name and Comment are never null after
	/// construction.
	/// </summary>
	public class Waypoint
	{
        #region Constructors
        public Waypoint()
		{
            // This is the only constructor that uses Black; the others default to DefaultColor.
            SetWaypoint(string.Empty, new Position(), WaypointSymbol.Dot, WaypointColor.Black , null);
		}
        
		/// <summary>
		/// Constructor that takes Name, Position, Symbol, Color, and Comment
		/// </summary>
		/// <param name="Name"></param>
		/// <param name="Position"></param>
		/// <param name="Symbol"></param>
		/// <param name="Color"></param>
		/// <param name="Comment"></param>
		public Waypoint( string Name, Position Position, WaypointSymbol Symbol, WaypointColor Color, string Comment )
		{
            SetWaypoint(Name, Position, Symbol , Color,  Comment );
		} 
		
		/// <summary>
		/// Constructor that takes Name and sets Position to an empty position, Symbol to Dot,
		/// Color to DefaultColor, and Comment to empty
		/// </summary>
		/// <param name="Name"></param>
		public Waypoint( string Name )
		{
			SetWaypoint(Name , new Position(),WaypointSymbol.Dot, WaypointColor.DefaultColor , null );
		}
		
		/// <summary>
		/// Constructor that takes Name and Position and sets Symbol to Dot, Color to DefaultColor, and
		/// Comment to empty
		/// </summary>
		/// <param name="Name"></param>
		/// <param name="Position"></param>
		public Waypoint( string Name, Position Position )
		{
			SetWaypoint(Name,Position, WaypointSymbol.Dot , WaypointColor.DefaultColor , null);
		}
		
		public Waypoint( string Name, double Latitude , double Longitude )
		{
			Position pos = new Position( Latitude, Longitude );
			SetWaypoint(Name, pos, WaypointSymbol.Dot , WaypointColor.DefaultColor , null);
		}
		
		public Waypoint( string Name, Position Position, WaypointSymbol Symbol , WaypointColor Color )
		{
			SetWaypoint(Name, Position, Symbol , Color , null);
		}
		
		/// <summary>
		/// The Color argument is ignored and DefaultColor is stored instead.
		/// </summary>
		public Waypoint( string Name, double Latitude, double Longitude, WaypointSymbol Symbol, WaypointColor Color)
		{
			Position pos =new Position( Latitude, Longitude );
			SetWaypoint(Name, pos,Symbol,WaypointColor.DefaultColor , null ); //color is ignored by garmin
		}

		/// <summary>
		/// The Color argument is ignored and DefaultColor is stored instead; Comment is kept.
		/// </summary>
		public Waypoint( string Name, double Latitude, double Longitude, WaypointSymbol Symbol, WaypointColor Color, string Comment )
		{
			Position pos = new Position( Latitude, Longitude);
			SetWaypoint(Name,pos,Symbol, WaypointColor.DefaultColor,Comment);//color is ignored by garmin
        }
        #endregion

        /// <summary>
        /// Null name or comment becomes an empty string, so callers can use both without null
        /// checks. Position is stored as given, null included.
        /// </summary>
        private void SetWaypoint( string Name, Position Position, WaypointSymbol Symbol , WaypointColor Color, string Comment )
		{
		    if(Name == null)
                Name = String.Empty;
            this.Name = Name;
            if (Comment == null)
                Comment = String.Empty;
            this.Comment = Comment;
			this.Position = Position;
			this.Symbol = Symbol;
            this.Color = Color;
		}

		public string Name;
		public string Comment;

		public Position Position;

		#region WaypointColor Enum
		/// <summary>
		/// Values 0 through 15 form a palette; DefaultColor (16) sits just past it.
		/// </summary>
		public enum WaypointColor : int
		{
			Black		=0,
			DarkRed		=1,
			DarkGreen	=2,
			DarkYellow	=3,
			DarkBlue	=4,
			DarkMagenta=5,
			DarkCyan	=6,		
			LightGray	=7,
			DarkGray	=8,
			Red			=9,
			Green		=10,
			Yellow		=11,
			Blue	    =12,
			Magenta		=13,
			Cyan		=14,
			White		=15,
			DefaultColor=16     
		}
		#endregion

		public WaypointColor Color;

		#region WaypointSymbol Enum

		/// <summary>
		/// The numeric values are part of the enum contract, so keep them when adding entries.
		/// </summary>
		public enum WaypointSymbol : int
		{
			Dot			= 0	,
			House		= 1	,		
			Gas			= 2	,
			Car			= 3	,
			Fish		= 4	,
			Boat		= 5	,
			Anchor		= 6	,
			Wreck		= 7	,
			Exit		= 8	,
			Skull		= 9	,
			Flag		= 10,
			Camp		= 11 
		}
		#endregion

		public WaypointSymbol Symbol;
	}
}
