/*
 * Holds one shared record of the chosen S7 PLC series, with a German-notation flag and a
 * Fetch/Write flag, and converts it between three forms. These forms are a packed project-file
 * model word (series value shifted left one bit, German flag in bit 0), a combobox index, and a
 * display name read from resources. Both SetModel overloads write the state that Series, GetModel,
 * IndexToSelect, ToString and GetDeviceInfo read, so one of them should run first. Before that,
 * the fields hold their defaults: series value 0 (S7_300_400_FetchWrite) with both flags false.
 * GetDeviceInfo hands the current series and notation to one private DeviceInformation class per
 * series, which fills the caller's name list and key-to-name table for a tag type group.
 */
using System;
using System.Resources;
using System.Reflection;
using System.Collections;
using BradeVel.BaseClasses.EditDriver.TagData;

namespace BradeVel.Drivers.SIES7TCP
{
    /// <summary>
    /// S7 series definition class
    /// </summary>
    public class S7Series : ISeriesInformation
    {
        #region public enum
        /// <summary>
        /// PLC series definition
        /// </summary>
        public enum PLC_SERIES : ushort
        {
            /// <summary>
            /// S7-300/400 FetchWrite
            /// </summary>
            S7_300_400_FetchWrite = 0x0000,

            /// <summary>
            /// S7-300/400
            /// </summary>
            S7_300_400            = 0x0001,

            /// <summary>
            /// S7-200
            /// </summary>
            S7_200                = 0x0002,

            /// <summary>
            /// S7-1200
            /// </summary>
            S7_1200               = 0x0003,

            /// <summary>
            /// LOGO!
            /// </summary>
            LOGO                  = 0x0004,

            /// <summary>
            /// S7-200 Smart
             /// </summary>
            S7_200_SMART          = 0x0005,

            /// <summary>
            /// Unknown Series
            /// </summary>
            UNKNOWN               = 0x0006
        }
        #endregion

        #region private field
        /// <summary>
        /// Shared instance, created on the first read of Instance and then returned to every
        /// caller, so state set through SetModel on it is seen everywhere.
        /// </summary>
        private static S7Series m_pInstance;

        /// <summary>
        /// The property contains the current series
        /// </summary>
        protected PLC_SERIES _Series;

        /// <summary>
        /// The property contains whether German notation is used
        /// </summary>
        protected bool _InGerman;

        /// <summary>
        /// The property contains whether the Fetch/Write connection is used
        /// </summary>
        protected bool _InFetchWrite;
        #endregion

        #region private function
        /// <summary>
        /// Private, so outside code can only reach the shared instance; ImportUnsupported also
        /// builds its own separate object here, which keeps the shared state unchanged.
        /// </summary>
        private S7Series()
        {
            //Do not anything
        }
        #endregion

        #region public field
        /// <summary>
        /// The property returns the instance of the class that defines a series of S7
        /// </summary>
        public static S7Series Instance
        {
            get
            {
                // Only the first read creates the object; every later read returns that same
                // object.
                if (m_pInstance == null) m_pInstance = new S7Series();
                return m_pInstance;
            }
        }

        /// <summary>
        /// The property returns the current series
        /// </summary>
        public PLC_SERIES Series
        {
            get
            {
                return _Series;
            }
        }

        /// <summary>
        /// The property returns if is the S7-200 driver(old normal)
        /// </summary>
        public bool IsS7_200
        {
            get
            {
                // True only for the plain S7_200 value; S7_200_SMART gives false.
                return this.Series == PLC_SERIES.S7_200;
            }
        }

        /// <summary>
        /// The property returns the index of Combobox item
        /// </summary>
        public int IndexToSelect
        {
            get { 
                // Maps the series to the combobox position used by the three-argument SetModel.
                // The FetchWrite value (0) and S7_300_400 (1) both give 0, since Fetch/Write is
                // chosen by a separate communication-type index. S7_200 gives 1, S7_1200 gives 2,
                // LOGO gives 3 and S7_200_SMART gives 4.
                switch (this.Series)
                {
                    case PLC_SERIES.S7_300_400_FetchWrite:
                        return 0;

                    case PLC_SERIES.S7_300_400:
                    case PLC_SERIES.S7_200:
                    case PLC_SERIES.S7_1200:
                    case PLC_SERIES.LOGO:
                    case PLC_SERIES.S7_200_SMART:
                        // Subtracting 1 undoes the +1 that SetModel adds to the index, for example
                        // S7_1200 (3) gives index 2.
                        return (int)this.Series - 1;

                    default:
                        // UNKNOWN, and any value outside the enum, returns the number 6 rather
                        // than a normal list position.
                        return (int)PLC_SERIES.UNKNOWN;
                }
            }
        }

        /// <summary>
        /// The property returns if is the German driver(old driver)
        /// </summary>
        public bool German
        {
            get
            {
                return this._InGerman;
            }
        }

        /// <summary>
        /// The property returns whether the Fetch/Write connection is used
        /// </summary>
        public bool FetchWrite
        {
            get
            {
                return this._InFetchWrite;
            }
        }
        #endregion

        #region public function
        /// <summary>
        /// The function returns SeriesInformation from the model of the project file.
        /// <param name="usModel">The projct model read from project file.</param>
        /// </summary>
        public ISeriesInformation SetModel(ushort usModel)
        {
            // Keeps only the low four bits, so any higher bits in the stored model are ignored,
            // for example 0x0025 becomes 5.
            usModel &= 0x000F;  //change XXXX XXXX to 0000 XXXX
            // The masked value must be a defined member of DRV_SIEMENSTCP_PLC_SERIES_TYPE;
            // otherwise ArgumentException is thrown and none of the fields change.
            if (!Enum.IsDefined(typeof(DRV_SIEMENSTCP_PLC_SERIES_TYPE), usModel & 0x000F))
                throw new ArgumentException("Unknown series", "series");

            // Bits 1 to 3 hold the series value. For example, model 5 (binary 0101), once
            // accepted, gives series 2 (S7_200) and sets the German flag from bit 0.
            _Series = (PLC_SERIES)((usModel >> 1) & 0x000F);
            _InGerman = (usModel & 0x0001) != 0;
            // Fetch/Write is derived from the series alone: only series value 0 sets it. This
            // keeps the flag consistent with Series after every call.
            _InFetchWrite = _Series == PLC_SERIES.S7_300_400_FetchWrite;
            return this;
        }

        /// <summary>
        /// The function returns SeriesInformation from the model of the project file.
        /// <param name="lSelectedIndex">The selected index by Combobox for the model.</param>
        /// <param name="bGerman">German notation(true)/English notation(false).</param>
        /// </summary>
        public ISeriesInformation SetModel(int lSelectedIndex, bool bGerman, int iSelectedIndexCommType)
        {
            // Accepts indexes whose ushort cast is a defined PLC_SERIES value (0 to 6). A negative
            // index wraps when cast, so -1 becomes 65535, fails the check, and throws
            // ArgumentException.
            if (!Enum.IsDefined(typeof(PLC_SERIES), (ushort)lSelectedIndex))
                throw new ArgumentException("Unknown series", "series");

            // Index 0 is the S7-300/400 entry; with communication-type index 0 it becomes the
            // Fetch/Write series. Every other case adds 1 to skip past value 0, so index 0 with
            // type 1 gives S7_300_400 and index 2 gives S7_1200.
            if ((iSelectedIndexCommType == 0) && (lSelectedIndex == 0))
                _Series = PLC_SERIES.S7_300_400_FetchWrite;
            else
                _Series = (PLC_SERIES)(lSelectedIndex + 1);
            _InFetchWrite = _Series == PLC_SERIES.S7_300_400_FetchWrite;
            // Unlike the model-word overload, the German flag comes straight from the caller and
            // not from a bit.
            _InGerman = bGerman;
            return this;
        }

        /// <summary>
        /// The function retuens model information of selected series
        /// </summary>
        public bool GetModelFromString(string SeriesName, out ushort usModel)
        {
            // Compares names case-insensitively against the resource names from ToString and
            // returns the model word for that series with the German bit clear, which is the
            // series value times two. For example, S7_1200 (3) gives 6. A null SeriesName throws
            // NullReferenceException at ToUpper.
            if (SeriesName.ToUpper() == ToString(PLC_SERIES.S7_300_400).ToUpper())
            {
                // There is no separate branch for Fetch/Write because ToString gives it the same
                // name as S7_300_400, so that name always yields 2 and never 0.
                usModel = 2;
                return true;
            }
            else if (SeriesName.ToUpper() == ToString(PLC_SERIES.S7_200).ToUpper())
            {
                usModel = 4;
                return true;
            }
            else if (SeriesName.ToUpper() == ToString(PLC_SERIES.S7_1200).ToUpper())
            {
                usModel = 6;
                return true;
            }
            else if (SeriesName.ToUpper() == ToString(PLC_SERIES.LOGO).ToUpper())
            {
                usModel = 8;
                return true;
            }
            else if (SeriesName.ToUpper() == ToString(PLC_SERIES.S7_200_SMART).ToUpper())
            {
                usModel = 10;
                return true;
            }
            // A name with no match yields 12, which is UNKNOWN (6) shifted left, and returns
            // false.
            usModel = 12;
            return false;
        }

        /// <summary>
        /// The function returns the project model of the current series.
        /// </summary>
        public ushort GetModel()
        {
            // Reverses the first SetModel. The series is shifted left one bit, then 1 is added for
            // German. For example, S7_200_SMART (5) in German gives 10 + 1 = 11, and SetModel(11)
            // gives back series 5 with German set.
            ushort usModel = (ushort)_Series;
            usModel <<= 1;
            if (_InGerman) usModel++;
            return usModel;
        }
        /// <summary>
        /// The function returns whether the upper version importable or not.
        /// <param name="usModel">Series, protocol, protocol type</param>
        /// </summary>
        public bool ImportUnsupported(ushort usModel)
        {
            // Decodes the model on a separate object so that checking an import does not change
            // the shared instance. Models that SetModel rejects throw ArgumentException from here.
            S7Series o = new S7Series();
            o.SetModel(usModel);
            // Only S7_300_400 returns false; the Fetch/Write value, every other named series and
            // any unknown value return true.
            switch (o._Series)
            {
                case PLC_SERIES.S7_300_400_FetchWrite:
                case PLC_SERIES.S7_200:
                case PLC_SERIES.S7_1200:
                case PLC_SERIES.LOGO:
                case PLC_SERIES.S7_200_SMART:
                    return true;
                case PLC_SERIES.S7_300_400:
                    return false;
                case PLC_SERIES.UNKNOWN:
                default: 
                    return true;
            }
        }
    
        /// <summary>
        /// The function returns name of series which repsent object.
        /// </summary>
        public override string ToString()
        {
            return this.ToString(this.Series);
        }

        /// <summary>
        /// The function returns name of series which repsent object.
        /// </summary>
        public string ToString(PLC_SERIES eSeries)
        {
            // The resource base name is this class's namespace plus ".String", read from the
            // executing assembly. A new ResourceManager is created on each call.
            ResourceManager rm = new ResourceManager(string.Format("{0}.String", GetType().Namespace), Assembly.GetExecutingAssembly());
            // UNKNOWN and any value outside the enum fall to the default branch and return this
            // empty string.
            string strID = string.Empty;
            switch (eSeries)
            {
                case PLC_SERIES.S7_200: strID = rm.GetString("Series_Name_S7_200"); break;
                case PLC_SERIES.S7_300_400_FetchWrite:
                // Fetch/Write and S7_300_400 share one resource name, so a display name alone
                // cannot tell them apart.
                case PLC_SERIES.S7_300_400: strID = rm.GetString("Series_Name_S7300/400"); break;
                case PLC_SERIES.S7_1200: strID = rm.GetString("Series_Name_S71200"); break;
                case PLC_SERIES.LOGO: strID = rm.GetString("Series_Name_LOGO"); break;
                case PLC_SERIES.S7_200_SMART: strID = rm.GetString("Series_Name_S7_200_SMART"); break;
                default: break;
            }
            return strID;
        }

        /// <summary>
        /// The function returns device information for data types of the current series
        /// </summary>
        public bool GetDeviceInfo(TagDataType.TypeGroup Group, Hashtable DevTable, out string[] aDeviceNames)
        {
            // Cleared first so the output is set even on the early false return; in that case
            // DevTable is also left untouched.
            aDeviceNames = null;
            DeviceInformation obj;
            // Each call creates a new DeviceInformation for the current series. The Fetch/Write
            // value reuses the S7_300_400 tables, and UNKNOWN or any other value returns false.
            switch (_Series)
            {
                case PLC_SERIES.S7_200:
                    obj = new S7_200();
                    break;
                case PLC_SERIES.S7_300_400_FetchWrite:
                case PLC_SERIES.S7_300_400:
                    obj = new S7_300_400();
                    break;
                case PLC_SERIES.S7_1200:
                    obj = new S7_1200();
                    break;
                case PLC_SERIES.LOGO:
                    obj = new LOGO();
                    break;
                case PLC_SERIES.S7_200_SMART:
                    obj = new S7_200_SMART();
                    break;
                case PLC_SERIES.UNKNOWN:
                default:
                    return false;
            }
            // The German flag is inverted into the IsEng argument, so English gives I, Q, C and
            // AI/AQ names, and German gives E, A, Z and AE/AA names.
            return obj.GetDeviceInfo(Group, !_InGerman, DevTable, out aDeviceNames);
        }
        #endregion
        #region function for device information################################################
        private class S7_200 : DeviceInformation
        {
            /// <summary>
            /// Fills aDeviceNames in display order and writes matching entries into DevTable under
            /// int keys. It assigns through the indexer, so existing entries at those keys are
            /// replaced and other keys are left as they were; a null DevTable throws
            /// NullReferenceException. The result is always true.
            /// </summary>
            public bool GetDeviceInfo(TagDataType.TypeGroup Group, bool IsEng, Hashtable DevTable, out string[] aDeviceNames)
            {
                switch (Group)
                {
                    // BIT uses bare letters, BYTE adds B, DWORD and DFLOAT share the D names, and
                    // every other group falls to the default W names.
                    case TagDataType.TypeGroup.BIT:
                        if (IsEng) { aDeviceNames = new string[] { "V", "I", "Q", "M" };
                                     DevTable[1] = "V"; DevTable[128] = "I"; DevTable[129] = "Q"; DevTable[130] = "M"; }
                        else
                        { aDeviceNames = new string[] { "V", "E", "A", "M" };
                                     DevTable[1] = "V"; DevTable[128] = "E"; DevTable[129] = "A"; DevTable[130] = "M"; }
                        break;
                    case TagDataType.TypeGroup.BYTE:
                        if (IsEng) { aDeviceNames = new string[] { "VB", "IB", "QB", "MB" };
                                     DevTable[ 1] = "VB"; DevTable[128] = "IB"; DevTable[129] = "QB"; DevTable[130] = "MB"; }
                        else
                        { aDeviceNames = new string[] { "VB", "EB", "AB", "MB" };
                                     DevTable[ 1] = "VB"; DevTable[128] = "EB"; DevTable[129] = "AB"; DevTable[130] = "MB"; }
                        break;
                    case TagDataType.TypeGroup.DWORD:
                    case TagDataType.TypeGroup.DFLOAT:
                        if (IsEng) { aDeviceNames = new string[] { "VD", "ID", "QD", "MD" };
                                     DevTable[1] = "VD"; DevTable[128] = "ID"; DevTable[129] = "QD"; DevTable[130] = "MD"; }
                        else
                        { aDeviceNames = new string[] { "VD", "ED", "AD", "MD" };
                                     DevTable[1] = "VD"; DevTable[128] = "ED"; DevTable[129] = "AD"; DevTable[130] = "MD"; }
                        break;
                    // Only this default group adds the T and C (German Z) entries at keys 96 and
                    // 97, giving six names instead of four.
                    default:
                        if (IsEng) { aDeviceNames = new string[] { "VW", "IW", "QW", "MW", "T", "C" };
                                     DevTable[  1] = "VW"; DevTable[128] = "IW"; DevTable[129] = "QW"; DevTable[130] = "MW";
                                     DevTable[ 96] = "T"; DevTable[97] = "C"; }
                        else
                        { aDeviceNames = new string[] { "VW", "EW", "AW", "MW", "T", "Z" };
                                     DevTable[  1] = "VW"; DevTable[128] = "EW"; DevTable[129] = "AW"; DevTable[130] = "MW";
                                     DevTable[ 96] = "T"; DevTable[97] = "Z"; }
                        break;
                }
                return true;
            }
        }
        private class S7_300_400 : DeviceInformation
        {
            /// <summary>
            /// Same layout as S7_200, but the first name in every group is DB at key 0 with no size
            /// letter, in place of the V-prefixed entry at key 1.
            /// </summary>
            public bool GetDeviceInfo(TagDataType.TypeGroup Group, bool IsEng, Hashtable DevTable, out string[] aDeviceNames)
            {
                switch (Group)
                {
                    case TagDataType.TypeGroup.BIT:
                        if (IsEng) { aDeviceNames = new string[] { "DB", "I", "Q", "M" };
                                     DevTable[0] = "DB"; DevTable[128] = "I"; DevTable[129] = "Q"; DevTable[130] = "M"; }
                        else
                        { aDeviceNames = new string[] { "DB", "E", "A", "M" };
                                     DevTable[0] = "DB"; DevTable[128] = "E"; DevTable[129] = "A"; DevTable[130] = "M"; }
                        break;
                    case TagDataType.TypeGroup.BYTE:
                        if (IsEng) { aDeviceNames = new string[] { "DB", "IB", "QB", "MB" };
                                     DevTable[0] = "DB"; DevTable[128] = "IB"; DevTable[129] = "QB"; DevTable[130] = "MB"; }
                        else
                        { aDeviceNames = new string[] { "DB", "EB", "AB", "MB" };
                                     DevTable[0] = "DB"; DevTable[128] = "EB"; DevTable[129] = "AB"; DevTable[130] = "MB"; }
                        break;
                    case TagDataType.TypeGroup.DWORD:
                    case TagDataType.TypeGroup.DFLOAT:
                        if (IsEng) { aDeviceNames = new string[] { "DB", "ID", "QD", "MD" };
                                     DevTable[0] = "DB"; DevTable[128] = "ID"; DevTable[129] = "QD"; DevTable[130] = "MD"; }
                        else
                        { aDeviceNames = new string[] { "DB", "ED", "AD", "MD" };
                                     DevTable[0] = "DB"; DevTable[128] = "ED"; DevTable[129] = "AD"; DevTable[130] = "MD"; }
                        break;
                    default:
                        // The default group again adds T and C (German Z) at keys 96 and 97.
                        if (IsEng) { aDeviceNames = new string[] { "DB", "IW", "QW", "MW", "T", "C" };
                                     DevTable[ 0] = "DB"; DevTable[128] = "IW"; DevTable[129] = "QW"; DevTable[130] = "MW";
                                     DevTable[96] = "T"; DevTable[97] = "C"; }
                        else
                        { aDeviceNames = new string[] { "DB", "EW", "AW", "MW", "T", "Z" };
                                     DevTable[ 0] = "DB"; DevTable[128] = "EW"; DevTable[129] = "AW"; DevTable[130] = "MW";
                                     DevTable[96] = "T"; DevTable[97] = "Z"; }
                        break;
                }
                return true;
            }
        }
        private class S7_1200 : DeviceInformation
        {
            /// <summary>
            /// Matches the S7_300_400 tables for BIT, BYTE, DWORD and DFLOAT. Its default group
            /// writes only the four DB, IW, QW and MW entries (German EW and AW), so keys 96 and 97
            /// are neither set nor cleared.
            /// </summary>
            public bool GetDeviceInfo(TagDataType.TypeGroup Group, bool IsEng, Hashtable DevTable, out string[] aDeviceNames)
            {
                switch (Group)
                {
                    case TagDataType.TypeGroup.BIT:
                        if (IsEng) { aDeviceNames = new string[] { "DB", "I", "Q", "M" };
                                     DevTable[0] = "DB"; DevTable[128] = "I"; DevTable[129] = "Q"; DevTable[130] = "M"; }
                        else
                        { aDeviceNames = new string[] { "DB", "E", "A", "M" };
                                     DevTable[0] = "DB"; DevTable[128] = "E"; DevTable[129] = "A"; DevTable[130] = "M"; }
                        break;
                    case TagDataType.TypeGroup.BYTE:
                        if (IsEng) { aDeviceNames = new string[] { "DB", "IB", "QB", "MB" };
                                     DevTable[0] = "DB"; DevTable[128] = "IB"; DevTable[129] = "QB"; DevTable[130] = "MB"; }
                        else
                        { aDeviceNames = new string[] { "DB", "EB", "AB", "MB" };
                                     DevTable[0] = "DB"; DevTable[128] = "EB"; DevTable[129] = "AB"; DevTable[130] = "MB"; }
                        break;
                    case TagDataType.TypeGroup.DWORD:
                    case TagDataType.TypeGroup.DFLOAT:
                        if (IsEng) { aDeviceNames = new string[] { "DB", "ID", "QD", "MD" };
                                     DevTable[0] = "DB"; DevTable[128] = "ID"; DevTable[129] = "QD"; DevTable[130] = "MD"; }
                        else
                        { aDeviceNames = new string[] { "DB", "ED", "AD", "MD" };
                                     DevTable[0] = "DB"; DevTable[128] = "ED"; DevTable[129] = "AD"; DevTable[130] = "MD"; }
                        break;
                    default:
                        if (IsEng) { aDeviceNames = new string[] { "DB", "IW", "QW", "MW" };
                                     DevTable[0] = "DB"; DevTable[128] = "IW"; DevTable[129] = "QW"; DevTable[130] = "MW"; }
                        else
                        { aDeviceNames = new string[] { "DB", "EW", "AW", "MW" };
                                     DevTable[0] = "DB"; DevTable[128] = "EW"; DevTable[129] = "AW"; DevTable[130] = "MW"; }
                        break;
                }
                return true;
            }
        }
        private class LOGO : DeviceInformation
        {
            /// <summary>
            /// Uses the same V-prefixed names and keys as S7_200 in every group, except that the
            /// default group has no T or C entries, so it returns four names.
            /// </summary>
            public bool GetDeviceInfo(TagDataType.TypeGroup Group, bool IsEng, Hashtable DevTable, out string[] aDeviceNames)
            {
                switch (Group)
                {
                    case TagDataType.TypeGroup.BIT:
                        if (IsEng) { aDeviceNames = new string[] { "V", "I", "Q", "M" };
                                     DevTable[  1] = "V"; DevTable[128] = "I"; DevTable[129] = "Q"; DevTable[130] = "M"; }
                        else
                        { aDeviceNames = new string[] { "V", "E", "A", "M" };
                                     DevTable[  1] = "V"; DevTable[128] = "E"; DevTable[129] = "A"; DevTable[130] = "M"; }
                        break;
                    case TagDataType.TypeGroup.BYTE:
                        if (IsEng) { aDeviceNames = new string[] { "VB", "IB", "QB", "MB" };
                                     DevTable[  1] = "VB"; DevTable[128] = "IB"; DevTable[129] = "QB"; DevTable[130] = "MB"; }
                        else
                        { aDeviceNames = new string[] { "VB", "EB", "AB", "MB" };
                                     DevTable[  1] = "VB"; DevTable[128] = "EB"; DevTable[129] = "AB"; DevTable[130] = "MB"; }
                        break;
                    case TagDataType.TypeGroup.DWORD:
                    case TagDataType.TypeGroup.DFLOAT:
                        if (IsEng) { aDeviceNames = new string[] { "VD", "ID", "QD", "MD" };
                                     DevTable[  1] = "VD"; DevTable[128] = "ID"; DevTable[129] = "QD"; DevTable[130] = "MD"; }
                        else
                        { aDeviceNames = new string[] { "VD", "ED", "AD", "MD" };
                                     DevTable[  1] = "VD"; DevTable[128] = "ED"; DevTable[129] = "AD"; DevTable[130] = "MD"; }
                        break;
                    default:
                        if (IsEng) { aDeviceNames = new string[] { "VW", "IW", "QW", "MW" };
                                     DevTable[  1] = "VW"; DevTable[128] = "IW"; DevTable[129] = "QW"; DevTable[130] = "MW"; }
                        else
                        { aDeviceNames = new string[] { "VW", "EW", "AW", "MW" };
                                     DevTable[  1] = "VW"; DevTable[128] = "EW"; DevTable[129] = "AW"; DevTable[130] = "MW"; }
                        break;
                }
                return true;
            }
        }
        //S7-200SMART
        private class S7_200_SMART : DeviceInformation
        {
            /// <summary>
            /// Extends the S7_200 layout. Every group adds SM at key 4 and S at key 6, and these
            /// take the group's size letter (SMB, SB, SMD, SD, SMW, SW), while the BIT group keeps
            /// the bare SM and S.
            /// </summary>
            public bool GetDeviceInfo(TagDataType.TypeGroup Group, bool IsEng, Hashtable DevTable, out string[] aDeviceNames)
            {
                switch (Group)
                {
                    case TagDataType.TypeGroup.BIT:
                        if (IsEng) { aDeviceNames = new string[] { "V", "I", "Q", "M", "SM", "S" };
                                     DevTable[1] = "V"; DevTable[128] = "I"; DevTable[129] = "Q"; DevTable[130] = "M"; DevTable[4] = "SM"; DevTable[6] = "S";}
                        else
                        { aDeviceNames = new string[] { "V", "E", "A", "M", "SM", "S" };
                                     DevTable[1] = "V"; DevTable[128] = "E"; DevTable[129] = "A"; DevTable[130] = "M"; DevTable[4] = "SM"; DevTable[6] = "S";}
                        break;
                    case TagDataType.TypeGroup.BYTE:
                        if (IsEng) { aDeviceNames = new string[] { "VB", "IB", "QB", "MB", "SMB", "SB" };
                                     DevTable[1] = "VB"; DevTable[128] = "IB"; DevTable[129] = "QB"; DevTable[130] = "MB"; DevTable[4] = "SMB"; DevTable[6] = "SB"; }
                        else
                        { aDeviceNames = new string[] { "VB", "EB", "AB", "MB", "SMB", "SB" };
                                     DevTable[1] = "VB"; DevTable[128] = "EB"; DevTable[129] = "AB"; DevTable[130] = "MB"; DevTable[4] = "SMB"; DevTable[6] = "SB"; }
                        break;
                    case TagDataType.TypeGroup.DWORD:
                    case TagDataType.TypeGroup.DFLOAT:
                        if (IsEng) { aDeviceNames = new string[] { "VD", "ID", "QD", "MD", "SMD", "SD" };
                                     DevTable[1] = "VD"; DevTable[128] = "ID"; DevTable[129] = "QD"; DevTable[130] = "MD"; DevTable[4] = "SMD"; DevTable[6] = "SD";}
                        else
                        { aDeviceNames = new string[] { "VD", "ED", "AD", "MD", "SMD", "SD" };
                                     DevTable[1] = "VD"; DevTable[128] = "ED"; DevTable[129] = "AD"; DevTable[130] = "MD"; DevTable[4] = "SMD"; DevTable[6] = "SD";}
                        break;
                    default:
                        if (IsEng)
                        {
                            // The default group returns eleven names. Keys 2 and 3 hold the analog
                            // words (AIW and AQW in English, AEW and AAW in German), key 5 holds
                            // HC, and T and C or Z sit at keys 96 and 97.
                            aDeviceNames = new string[] { "VW", "IW", "QW", "MW", "T", "C", "AIW", "AQW", "SMW", "HC", "SW" };
                            DevTable[1] = "VW"; DevTable[128] = "IW"; DevTable[129] = "QW"; DevTable[130] = "MW";
                            DevTable[96] = "T"; DevTable[97] = "C";
                            DevTable[2] = "AIW"; DevTable[3] = "AQW"; DevTable[4] = "SMW"; DevTable[5] = "HC"; DevTable[6] = "SW";
                   
                        }
                        else
                        {
                            aDeviceNames = new string[] { "VW", "EW", "AW", "MW", "T", "Z", "AEW", "AAW", "SMW", "HC", "SW" };
                            DevTable[  1] = "VW"; DevTable[128] = "EW"; DevTable[129] = "AW"; DevTable[130] = "MW";
                            DevTable[ 96] = "T"; DevTable[97] = "Z";
                            DevTable[  2] = "AEW"; DevTable[3] = "AAW"; DevTable[4] = "SMW"; DevTable[5] = "HC"; DevTable[6] = "SW";
                        }
                        break;
                }
                return true;
            }
        }
        #endregion
    }
}
