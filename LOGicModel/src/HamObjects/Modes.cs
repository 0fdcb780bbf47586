/*
 * Loads mode rows into memory and maps mode text to rig mode text. Setting DataSource opens a
 * LOGicEntities context, copies every Mode row into a list and disposes the context. Lookups then
 * run against that snapshot, so DataSource must be set first. ModeComparable uppercases its text
 * and groups USB/LSB, the CW variants and RTTYU into base families for equality, hashing and
 * ordering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANNONOR.UtilFunctions;

#nullable enable

namespace LOGicModel.HamObjects
{
    public class Modes
    {
        /// <summary>
        /// Null until DataSource is set. Each set replaces it with a fresh copy of the table.
        /// </summary>
        List<Mode>? ModesList;

        string? _dataSource;
        public string? DataSource
        {
            get { return _dataSource; }

            set
            {
                // Get modes
                _dataSource = value;
                using (var LOGic = new LOGicEntities(GetConnectionString.DataSource(value)))
                {
                    try
                    {
                        ModesList = LOGic.Modes.ToList();
                    }
                    catch (Exception ex)
                    {
                        // The new exception carries only the expanded message text, not the
                        // original as its inner exception.
                        throw new Exception(ex.ExpandExceptionToMessage());
                    }
                }
            }
        }

        public Mode? GetByActualMode(string ActualMode)
        {
            // Only the argument is trimmed. Stored Actualmode text is compared exactly and
            // case-sensitively, so a stored "usb" does not match "USB".
            return ModesList.FirstOrDefault(x => x.Actualmode == ActualMode.Trim());
        }

        public string GetRigModeFromActualMode(string ActualMode)
        {
            // Falls back to the trimmed input when no row matches or its Rigmode is blank, so a
            // non-null argument never yields null.
            var ModeRecord = GetByActualMode(ActualMode);
            if (ModeRecord == null)
                return ActualMode.Trim();
            if (string.IsNullOrWhiteSpace(ModeRecord.Rigmode))
                return ActualMode.Trim();
            return ModeRecord.Rigmode.Trim();
        }
    }

    public struct ModeComparable : IComparable<ModeComparable>
    {
        readonly string? _ModeComparable;

        // define a BaseMode that covers USB/LSB as SSB, CWN, CWR and CWNR as CW, and RTTYU as RTTY
        public string? BaseMode
        {
            get
            {
                switch (_ModeComparable)
                {
                    case "USB":
                    case "LSB":
                        return "SSB";
                    case "CWN":
                    case "CWR":
                    case "CWNR":
                        return "CW";
                    case "RTTYU":
                        return "RTTY";
                    default:
                        return _ModeComparable;
                }
            }
        }

        public ModeComparable(string? value)
        {
            if (value == null)
                _ModeComparable = null;
            else
                _ModeComparable = value.ToUpper();
        }

        static public implicit operator ModeComparable(string? d)
        {
            return new ModeComparable(d);
        }

        static public implicit operator string?(ModeComparable d)
        {
            return d._ModeComparable;
        }

        /// <summary>
        /// Equality compares families, so "USB" == "LSB" and "cwr" == "CW" are both true, and two
        /// null texts are equal.
        /// </summary>
        public static bool operator ==(ModeComparable a, ModeComparable b)
        {
            return a.BaseMode == b.BaseMode;
        }

        public static bool operator !=(ModeComparable a, ModeComparable b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return _ModeComparable;
        }

        public override bool Equals(object obj)
        {
            return ((obj is ModeComparable) && (this == ((ModeComparable)obj)));
        }

        public override int GetHashCode()
        {
            // Hashes the family, so values that compare equal share a hash code.
            return BaseMode?.GetHashCode() ?? 0;
        }

        public int CompareTo(ModeComparable other)
        {
            // These operands are structs, so this compares through the implicit string conversion,
            // and a null mode text equals null here. A null mode text sorts first, and two of them
            // are equal.
            if ((this == null) || (other == null))
            {
                return string.Compare(_ModeComparable, other._ModeComparable);
            }

            // Within one family the full text decides, e.g. LSB before USB. Otherwise the family
            // decides, so CWR (family CW) sorts before LSB (family SSB).
            if (this.BaseMode == other.BaseMode)
                return _ModeComparable.CompareTo(other._ModeComparable);
            else
                return this.BaseMode.CompareTo(other.BaseMode);
        }
    }
}
