using System;

namespace PelnoTia.GPSToolKit.Garmin.Protocols
{
    /// <summary>
    /// [Data Types] These identify how to parse the data contained in the packet.
    /// </summary>
    /// <remarks>Version 2.0</remarks>
    public enum DataTypes : int
    {
        /// <summary>
        /// D100 Waypoint Type
        /// </summary>
        D100_WptType =			100,
        /// <summary>
        /// D101 Waypoint Type
        /// </summary>
        D101_WptType =			101,
        /// <summary>
        /// D102 Waypoint Type
        /// </summary>
        D102_WptType =			102,
        /// <summary>
        /// D103 Waypoint Type
        /// </summary>
        D103_WptType =			103,
        /// <summary>
        /// D104 Waypoint Type
        /// </summary>
        D104_WptType =			104,
        /// <summary>
        /// D105 Waypoint Type
        /// </summary>
        D105_WptType =			105,
        /// <summary>
        /// D106 Waypoint Type
        /// </summary>
        D106_WptType =			106,
        /// <summary>
        /// D107 Waypoint Type
        /// </summary>
        D107_WptType =			107,
        /// <summary>
        /// D108 Waypoint Type
        /// </summary>
        D108_WptType =			108,
        /// <summary>
        /// D109 Waypoint Type
        /// </summary>
        D109_WptType =			109,
        /// <summary>
        /// D110 Waypoint Type
        /// </summary>
        D110_WptType =			110,
        /// <summary>
        /// D120 Waypoint Category Type
        /// </summary>
        D120_WptCatType =		120,
        /// <summary>
        /// D150 Waypoint Type
        /// </summary>
        D150_WptType =			150,
        /// <summary>
        /// D151 Waypoint Type
        /// </summary>
        D151_WptType =			151,
        /// <summary>
        /// D152 Waypoint Type
        /// </summary>
        D152_WptType =			152,
        /// <summary>
        /// D154 Waypoint Type
        /// </summary>
        D154_WptType =			154,
        /// <summary>
        /// D155 Waypoint Type
        /// </summary>
        D155_WptType =			155,
        /// <summary>
        /// D200 Route Header Type
        /// </summary>
        D200_RteHeaderType =		200,
        /// <summary>
        /// D201 Route Header Type
        /// </summary>
        D201_RteHeaderType =		201,
        /// <summary>
        /// D202 Route Header Type
        /// </summary>
        D202_RteHeaderType =		202,
        /// <summary>
        /// D210 Route Link Type
        /// </summary>
        D210_RteLinkType =		210,
        /// <summary>
        /// D300 Track Point Type
        /// </summary>
        D300_TrkPointType =		300,
        /// <summary>
        /// D301 Track Point Type
        /// </summary>
        D301_TrkPointType =		301,
        /// <summary>
        /// D302 Track Point Type
        /// </summary>
        D302_TrkPointType=      302,
        /// <summary>
        /// D310 Track Header Type
        /// </summary>
        D310_TrkHdrType =      310,
        /// <summary>
        /// D311 Track Header Type
        /// </summary>
        D311_TrkHdrType =      311,
        /// <summary>
        /// D312 Track Header Type
        /// </summary>
        D312_TrkHdrType=      312,
        /// <summary>
        /// D400 Proximity Waypoint Type
        /// </summary>
        D400_PrxWptType =		400,
        /// <summary>
        /// D403 Proximity Waypoint Type
        /// </summary>
        D403_PrxWptType =		403,
        /// <summary>
        /// D450 Proximity Waypoint Type
        /// </summary>
        D450_PrxWptType =		450,
        /// <summary>
        /// D500 Almanac Type
        /// </summary>
        D500_AlmanacType =		500,
        /// <summary>
        /// D501 Almanac Type
        /// </summary>
        D501_AlmanacType =		501,
        /// <summary>
        /// D550 Almanac Type
        /// </summary>
        D550_AlmanacType =		550,
        /// <summary>
        /// D551 Almanac Type
        /// </summary>
        D551_AlmanacType =		551,
        /// <summary>
        /// D600 Date And Time Type
        /// </summary>
        D600_DateTimeType =		600,
        /// <summary>
        /// D650 Flight Book Record Type
        /// </summary>
        D650_FlightBookRecordType =650,
        /// <summary>
        /// D700 Position Type
        /// </summary>
        D700_PositionType =		700,
        /// <summary>
        /// D800 PVT Data Type
        /// </summary>
        D800_PvtDataType =		800,
        /// <summary>
        /// D906 Lap Type
        /// </summary>
        D906_LapType =         906
    }
}
