using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// This class represents a numeric value and a corresponding description of its unit (for example: 5 mA).
    /// </summary>
    public class UnitAwareNumericValue : IComparable
    {
        #region Lookup tables

        /// <summary>
        /// A lookup table for each SI Prefix.
        /// </summary>
        internal static Dictionary<string, SIPrefixDetails> sSIPrefixes = new Dictionary<string, SIPrefixDetails>();

        /// <summary>
        /// A lookup table for each supported base unit.
        /// </summary>
        internal static Dictionary<string, BaseUnitDetails> sSupportedBaseUnits = new Dictionary<string, BaseUnitDetails>();
        #endregion

        /// <summary>
        /// The static constructor populates all the data used for parsing and validation.
        /// </summary>
        ///
        /// <remarks>
        /// Note that the last "ignoreForBestFit" parameter to the SIPrefixDetails.Add() may
        /// be set to "true" -- this means that this SI Prefix will not be
        /// considered for the SIPrefixDetails.OrderedListForBestFit.  The reason is because
        /// the user rarely uses these for measurements.
        /// </remarks>
        static UnitAwareNumericValue()
        {
            #region Add SI prefixes

            // Every string key maps to one shared details object, so two spellings of a prefix
            // compare equal by reference in RepresentSamePrefix. Adding a spelling that is already
            // a key throws ArgumentException from Dictionary.Add, and that would fail the whole
            // static constructor.
            SIPrefixDetails.Add(sSIPrefixes, 1.0, new string[] { "" }); // we need the default (no prefix)

            //Rarely used prefixes.
            // The parameter marks this SI Prefix to NOT be considered for the the SIPrefixDetails.OrderedListForBestFit
            SIPrefixDetails.Add(sSIPrefixes, 0.1, new string[] { "d", "deci" }, true);
            // Deci and centi are reachable by parsing "dV" or "cm" style input, but ToString never
            // picks them on its own, because they stay out of the best-fit list.
            SIPrefixDetails.Add(sSIPrefixes, 0.01, new string[] { "c", "centi" }, true);

            // These are used frequently for volts, amms, ohms, farads, henries and so on
            SIPrefixDetails.Add(sSIPrefixes, 1E-3, new string[] { "m", "milli" });
            // The first entry is the main prefix, so values always format with the mu sign, while
            // parsing also accepts the ASCII "u".
            SIPrefixDetails.Add(sSIPrefixes, 1E-6, new string[] { "\u00B5", "u", "micro" }); // \u00B5 = the greek letter mu
            SIPrefixDetails.Add(sSIPrefixes, 1E-9, new string[] { "n", "nano" });
            SIPrefixDetails.Add(sSIPrefixes, 1E-12, new string[] { "p", "pico" });
            SIPrefixDetails.Add(sSIPrefixes, 1E-15, new string[] { "f", "femto" });

            //Rarely used prefixes.
            // The parameter marks this SI Prefix to NOT be considered for the the SIPrefixDetails.OrderedListForBestFit
            SIPrefixDetails.Add(sSIPrefixes, 10.0, new string[] { "da", "deca" }, true);
            // "da" is two characters, and base units are matched as the longest suffix first, so
            // "daV" splits into prefix "da" and unit "V".
            SIPrefixDetails.Add(sSIPrefixes, 100.0, new string[] { "h", "hecto" }, true);

            // These are used frequently for volts, amms, ohms, farads, henries and so on
            SIPrefixDetails.Add(sSIPrefixes, 1E3, new string[] { "k", "kilo" });
            // Prefix lookup is case-sensitive and ordinal, so "M" (1E6) and "m" (1E-3) never
            // collide.
            SIPrefixDetails.Add(sSIPrefixes, 1E6, new string[] { "M", "mega" });
            SIPrefixDetails.Add(sSIPrefixes, 1E9, new string[] { "G", "giga" });
            SIPrefixDetails.Add(sSIPrefixes, 1E12, new string[] { "T", "tera" });
            SIPrefixDetails.Add(sSIPrefixes, 1E15, new string[] { "P", "peta" });

            #endregion
            
            #region Add supported base units

            // The default for now is no units at all, for example to represent just strings as values.
            BaseUnitDetails.Add(sSupportedBaseUnits, new string[] { "" });

            // We always suppot both singular and plural forms of common words.

            BaseUnitDetails.Add(sSupportedBaseUnits, new string[] { "A", "amps", "Amps", "amp", "Amp", "amperes", "Amperes", "ampere", "Ampere" });
            // "dBm" and "dBc" also end in "m" or "c", and both end in "B". The longest-suffix rule
            // in GetLongestEndingBaseUnitIfExists keeps them from being read as a prefix plus
            // "dB".
            BaseUnitDetails.Add(sSupportedBaseUnits, new string[] { "dBm" });
            BaseUnitDetails.Add(sSupportedBaseUnits, new string[] { "dBc" });
            BaseUnitDetails.Add(sSupportedBaseUnits, new string[] { "dB", "decibel", "decibels", "Decibel", "Decibels" });

            // "H" for henry and "h" for hecto differ only in case. The ordinal match keeps "hH" as
            // hecto-henry.
            BaseUnitDetails.Add(sSupportedBaseUnits, new string[] { "H", "Henries", "Henry", "henries", "henry" });
            BaseUnitDetails.Add(sSupportedBaseUnits, new string[] { "F", "Farad", "farad", "farads", "Farads" });
            BaseUnitDetails.Add(sSupportedBaseUnits, new string[] { "Hz", "hertz", "Hertz" });
            BaseUnitDetails.Add(sSupportedBaseUnits, new string[] { "V", "volts", "Volts", "volt", "Volt" });
            // "s" is a suffix of many plural spellings, such as "volts". Because the longest match
            // wins, "volts" resolves to volt and not to a "volt" prefix plus seconds.
            BaseUnitDetails.Add(sSupportedBaseUnits, new string[] { "s", "sec", "secs", "second", "seconds", "Sec", "Secs", "Second", "Seconds" });
            // The ohm sign here is a non-ASCII character. It must be written and read with the
            // same code point, or it will fail to match.
            BaseUnitDetails.Add(sSupportedBaseUnits, new string[] { "Ω", "ohms", "Ohms", "ohm", "Ohm" });
            BaseUnitDetails.Add(sSupportedBaseUnits, new string[] { "W", "watts", "Watts", "watt", "Watt" });

            #endregion

            // Sort the SI prefixes by their value, so the best fit lookup can search them.
            SIPrefixDetails.OrderedListForBestFit.Sort(SIPrefixDetails.BestFitComparer);
        }

        #region internal structures

        /// <summary>
        /// This holds one group of spellings for a single unit. It is shared by every dictionary
        /// key it was added under, so reference equality means the same unit.
        /// </summary>
        internal class BaseUnitDetails
        {
            public string MainBaseUnit
            {
                // The first spelling in the array is the canonical one that values are stored with
                // and printed with.
                get { return AllBaseUnits[0]; }
            }

            public string[] AllBaseUnits
            {
                get;
                private set;
            }

            private BaseUnitDetails(string[] baseUnits)
            {
                AllBaseUnits = baseUnits;
            }

            /// <summary>
            /// All spellings are added as keys. A duplicate spelling across units throws while the
            /// type is being initialised.
            /// </summary>
            public static void Add(Dictionary<string, BaseUnitDetails> owner, string[] baseUnits)
            {
                BaseUnitDetails baseUnitDetails = new BaseUnitDetails(baseUnits);
                Array.ForEach(baseUnits, (currentBaseUnit) => owner.Add(currentBaseUnit, baseUnitDetails));
            }
        }

        /// <summary>
        /// This holds the multiplier and the spellings of one SI prefix. The static list holds only
        /// the prefixes used when choosing a display prefix.
        /// </summary>
        internal class SIPrefixDetails
        {
            public static IComparer<SIPrefixDetails> BestFitComparer
            {
                get { return _bestFitComparer; }
            }
            
            //The order list of currently supported SIPrefix. This is used for best fit calculation.
            public static readonly List<SIPrefixDetails> OrderedListForBestFit = new List<SIPrefixDetails>();

            private static readonly IComparer<SIPrefixDetails> _bestFitComparer = new BestFitComparerClass();

            public string MainPrefix
            {
                get { return AllPrefixes[0]; }
            }

            public double Value
            {
                get;
                private set;
            }

            public string[] AllPrefixes
            {
                get;
                private set;
            }

            /// <summary>
            /// The constructor is public so that GetClosestMatchIndexForBestFit can build a probe
            /// object with null prefixes to use only as a search key.
            /// </summary>
            public SIPrefixDetails(double value, string[] prefixes)
            {
                Value = value;
                AllPrefixes = prefixes;
            }

            public static void Add(Dictionary<string, SIPrefixDetails> owner, double value, string[] prefixes, bool ignoreForBestFit = false)
            {
                SIPrefixDetails siPrefixDetails = new SIPrefixDetails(value, prefixes);
         
                //The dictionary is used for direct conversion to value
                Array.ForEach(prefixes, (currentPrefix) => owner.Add(currentPrefix, siPrefixDetails));

                if (!ignoreForBestFit)
                {
                    // The list is filled in declaration order and sorted once at the end of the
                    // static constructor. BinarySearch depends on that sort having been done.
                    OrderedListForBestFit.Add(siPrefixDetails);
                }
            }

            private class BestFitComparerClass : IComparer<SIPrefixDetails>
            {
                /// <summary>
                /// This orders entries by multiplier alone, ascending, so the sorted list runs from
                /// femto (1E-15) up to peta (1E15).
                /// </summary>
                public int Compare(SIPrefixDetails x, SIPrefixDetails y)
                {
                    if (x.Value < y.Value)
                    {
                        return -1;
                    }
                    else if (x.Value == y.Value)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
        }
        #endregion

        #region private fields and helper methods

        /// <summary>
        /// These fields are only ever set to main spellings from the lookup tables, or to empty
        /// when the parameterless constructor is used. Equality and formatting rely on that normal
        /// form.
        /// </summary>
        private readonly string _baseUnit = string.Empty;
        private readonly string _siPrefix = string.Empty;
        /// <summary>
        /// The value is stored already scaled to base units. For example, 5 mA is stored as 0.005,
        /// and the prefix is kept only for display.
        /// </summary>
        private readonly double _numericValueInBaseUnits;

        /// <summary>
        /// Every supported unit is scanned, and the longest key that ends the text is kept. For
        /// example, "mdBm" gives "dBm" and not "m". The empty key matches any text, so the result
        /// is never null unless the text is null.
        /// </summary>
        static private string GetLongestEndingBaseUnitIfExists(string valueWhichEndsInBaseUnit)
        {
            string baseUnit = null;
            foreach (KeyValuePair<string, BaseUnitDetails> currentSupportedBaseUnit in sSupportedBaseUnits)
            {
                if (valueWhichEndsInBaseUnit.EndsWith(currentSupportedBaseUnit.Key, StringComparison.Ordinal))
                {
                    if ((baseUnit == null) || (baseUnit.Length < currentSupportedBaseUnit.Key.Length))
                    {
                        //We take the longest base unit representation in case we have overlap.
                        baseUnit = currentSupportedBaseUnit.Key;
                    }
                }
            }
            return baseUnit;
        }

        /// <summary>
        /// The check is true only when both spellings are known and map to the same details object.
        /// For example, "V" and "volts" match.
        /// </summary>
        static private bool RepresentSameBaseUnit(string baseUnit1, string baseUnit2)
        {
            BaseUnitDetails baseUnitDetails1;
            BaseUnitDetails baseUnitDetails2;
            if (sSupportedBaseUnits.TryGetValue(baseUnit1, out baseUnitDetails1) && sSupportedBaseUnits.TryGetValue(baseUnit2, out baseUnitDetails2) && baseUnitDetails1 == baseUnitDetails2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        static private bool RepresentSamePrefix(string prefix1, string prefix2)
        {
            SIPrefixDetails siPrefixDetails1;
            SIPrefixDetails siPrefixDetails2;
            if (sSIPrefixes.TryGetValue(prefix1, out siPrefixDetails1) && sSIPrefixes.TryGetValue(prefix2, out siPrefixDetails2) && siPrefixDetails1 == siPrefixDetails2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A null unit is treated as "no unit". Any alias is reduced to its main spelling, and an
        /// unknown spelling throws FormatException.
        /// </summary>
        static private string ValidateAndNormalizeBaseUnit(string baseUnit)
        {
            // Normalize
            if (baseUnit == null)
            {
                baseUnit = string.Empty;
            }

            // Validate
            BaseUnitDetails baseUnitDetails;
            if (!sSupportedBaseUnits.TryGetValue(baseUnit, out baseUnitDetails))
            {
                throw new FormatException(string.Format(CultureInfo.CurrentCulture, "Invalid or unsupported base unit: {0}", baseUnit));
            }

            // Return the normalized result
            return baseUnitDetails.MainBaseUnit;
        }

        /// <summary>
        /// A null prefix is treated as "no prefix", and an alias such as "milli" becomes "m". An
        /// unknown text throws FormatException.
        /// </summary>
        static private string ValidateAndNormalizeSIPrefix(string siPrefix)
        {
            // Normalize
            if (siPrefix == null)
            {
                siPrefix = string.Empty;
            }

            // Validate
            SIPrefixDetails siPrefixDetails;
            if (!sSIPrefixes.TryGetValue(siPrefix, out siPrefixDetails))
            {
                throw new FormatException(string.Format(CultureInfo.CurrentCulture, "Invalid or unsupported SI prefix: {0}", siPrefix));
            }

            // Return the normalized result
            return siPrefixDetails.MainPrefix;
        }

        #endregion

        #region constructors

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="valueToCopy">The UnitAwareNumericValue to be copied.</param>
        public UnitAwareNumericValue(UnitAwareNumericValue valueToCopy)
        {
            this._baseUnit = valueToCopy._baseUnit;
            this._siPrefix = valueToCopy._siPrefix;
            this._numericValueInBaseUnits = valueToCopy._numericValueInBaseUnits;
        }
        
        /// <summary>
        /// Create a UnitAwareNumericValue with the same value of valueToCopy but with a different SI Prefix.
        /// </summary>
        /// <param name="valueToCopy">The UnitAwareNumericValue to be copied. </param>
        /// <param name="newSIPrefix">The text to use as the new SI Prefix.</param>
        /// <param name="scaleValueAccordingly">Set to true to use the same number, but scale it as indicated to the new SI prefix selected. Set to false to keep the value in base units the same, and to modify the total number representation accordingly.</param>
        public UnitAwareNumericValue(UnitAwareNumericValue valueToCopy, string newSIPrefix, bool scaleValueAccordingly)
        {
            // The base unit is copied without being checked again, since it was already normalised
            // in the source object.
            this._baseUnit = valueToCopy._baseUnit;
            this._siPrefix = ValidateAndNormalizeSIPrefix(newSIPrefix);

            if (scaleValueAccordingly)
            {
                // The number as shown is kept and reinterpreted under the new prefix. For example,
                // 5 mA with the new prefix "u" becomes 5 uA (5E-6 base), whereas passing false
                // keeps 0.005 and shows it as 5000 uA.
                this._numericValueInBaseUnits = valueToCopy.NumericValueInSpecifiedUnits * sSIPrefixes[_siPrefix].Value;
            }
            else
            {
                this._numericValueInBaseUnits = valueToCopy._numericValueInBaseUnits;
            }
        }

        /// <summary>
        /// Create a UnitAwareNumericValue with the same value of valueToCopy but with a different Base Unit and SI Prefix.
        /// </summary>
        /// <param name="valueToCopy">The UnitAwareNumericValue to be copied. </param>
        /// <param name="newBaseUnit">The text to use as the new Base Unit.</param>
        /// <param name="newSIPrefix">The text to use as the new SI Prefix.</param>
        /// <param name="scaleValueAccordingly">Set to true to use the same number, but scale it as indicated to the new SI prefix selected. Set to false to keep the value in base units the same, and to modify the total number representation accordingly.</param>
        public UnitAwareNumericValue(UnitAwareNumericValue valueToCopy, string newBaseUnit, string newSIPrefix, bool scaleValueAccordingly)
        {
            // Here only the unit label changes. No conversion happens between units, so 5 mV
            // turned into amps becomes 5 mA.
            this._baseUnit = ValidateAndNormalizeBaseUnit(newBaseUnit);
            this._siPrefix = ValidateAndNormalizeSIPrefix(newSIPrefix);

            if (scaleValueAccordingly)
            {
                this._numericValueInBaseUnits = valueToCopy.NumericValueInSpecifiedUnits * sSIPrefixes[_siPrefix].Value;
            }
            else
            {
                this._numericValueInBaseUnits = valueToCopy._numericValueInBaseUnits;
            }
        }

        /// <summary>
        /// Create a new value-and-units numeric from the separate components.
        /// </summary>
        /// <param name="value">The number, in the units specified by baseUnit and siPrefix</param>
        /// <param name="baseUnit">The textual representation of the new value's base unit. String.Empty (or null) indicates the value represents a number without units.</param>
        /// <param name="siPrefix">The textual representation of the new value's SI prefix. String.Empty (or null) indicates there is no SI prefix.</param>
        public UnitAwareNumericValue(double value, string baseUnit, string siPrefix, bool valueIsInBaseUnits)
        {
            // These calls throw FormatException for an unknown unit or prefix before any value is
            // stored.
            this._baseUnit = ValidateAndNormalizeBaseUnit(baseUnit);
            this._siPrefix = ValidateAndNormalizeSIPrefix(siPrefix);

            if (valueIsInBaseUnits)
            {
                _numericValueInBaseUnits = value;
            }
            else
            {
                // The value is given in prefixed units and is scaled to base units. For example,
                // value 5 with prefix "m" is stored as 0.005.
                this._numericValueInBaseUnits = value * sSIPrefixes[_siPrefix].Value;
            }
        }

        /// <summary>
        /// Dummy constructor
        /// </summary>
        public UnitAwareNumericValue()
        {
        }
        #endregion

        /// <summary>
        /// Sometimes you wish to change the unit description, but without actually converting numbers. This is what this function is for. It returns a "clone" of this object with a different description.
        /// </summary>
        /// <param name="newBaseUnit">The new text to use as the "unit" part of the value-and-units number.</param>
        /// <returns>A clone of this object, but with the new text to use as the "unit" part of the value-and-units number.</returns>
        public UnitAwareNumericValue CreateWithNewBaseUnit(string newBaseUnit)
        {
            // Passing false keeps the base-unit number unchanged, so only the label changes and no
            // value is converted.
            return new UnitAwareNumericValue(this, newBaseUnit, this.SIPrefix, false);
        }

        /// <summary>
        /// Equality is strict on the representation. For example, 1 V and 1000 mV share a base
        /// value of 1 but are not equal, because their prefixes differ.
        /// </summary>
        public override bool Equals(Object obj)
        {
            UnitAwareNumericValue right = obj as UnitAwareNumericValue;
            if (right == null)
            {
                return false;
            }
            else if ((this._baseUnit == right._baseUnit) && (this._siPrefix == right._siPrefix))
            {
                return this._numericValueInBaseUnits.Equals(right._numericValueInBaseUnits);
            }
            else
            {
                //Right now, we have no need for comparison of different unit representations.
                return false;
            }
        }
 
        /// <summary>
        /// This works like Equals but uses == on double, so NaN is never equal to itself here,
        /// while Equals treats two NaNs as equal.
        /// </summary>
        public static bool operator == (UnitAwareNumericValue v1, UnitAwareNumericValue v2)
        {
            if (ReferenceEquals(v1, null) || ReferenceEquals(v2, null))
            {
                //this is true if both are null
                return ReferenceEquals(v1, v2);
            }
            else
            {
                return ((v1._baseUnit == v2._baseUnit) && (v1._siPrefix == v2._siPrefix) && (v1._numericValueInBaseUnits == v2._numericValueInBaseUnits));
            }
        }
    
        public static bool operator != (UnitAwareNumericValue v1, UnitAwareNumericValue v2)
        {
            return !(v1 == v2);
        }

        /// <summary>
        /// The ordering operators compare base-unit numbers only and ignore units. A null operand
        /// throws NullReferenceException.
        /// </summary>
        public static bool operator > (UnitAwareNumericValue v1, UnitAwareNumericValue v2)
        {
            return (v1._numericValueInBaseUnits > v2._numericValueInBaseUnits);
        }

        public static bool operator < (UnitAwareNumericValue v1, UnitAwareNumericValue v2)
        {
            return (v1._numericValueInBaseUnits < v2._numericValueInBaseUnits);
        }

        public static bool operator >= (UnitAwareNumericValue v1, UnitAwareNumericValue v2)
        {
            return (v1._numericValueInBaseUnits >= v2._numericValueInBaseUnits);
        }

        public static bool operator <= (UnitAwareNumericValue v1, UnitAwareNumericValue v2)
        {
            return (v1._numericValueInBaseUnits <= v2._numericValueInBaseUnits);
        }

        /// <summary>
        /// Values that are equal produce the same hash, which is all the contract needs. OR-ing the
        /// parts loses bits, so collisions are common.
        /// </summary>
        public override int GetHashCode()
        {
            return (_baseUnit.GetHashCode() | _siPrefix.GetHashCode() | _numericValueInBaseUnits.GetHashCode());
        }

        #region Public properties

        /// <summary>
        /// The "unit" part of the value, for example "V" for volts or "Hz" for hertz.
        /// </summary>
        public string BaseUnit
        {
            get { return _baseUnit; }
        }

        /// <summary>
        /// The SI Prefix part of the value, for example "u" for micro.
        /// </summary>
        public string SIPrefix
        {
            get { return _siPrefix; }
        }

        /// <summary>
        /// Returns the numeric factor of the SIPrefix; for example, "u" (for micro) is 1E-6.
        /// </summary>
        public double SIPrefixScalingValue
        {
            // This throws KeyNotFoundException if _siPrefix is ever not a main key. The
            // constructors guard against that.
            get { return sSIPrefixes[_siPrefix].Value; }
        }

        /// <summary>
        /// Returns the total numeric representation of the value in BaseUnits. So, for example if this object represents 5 mA, calling NumericValueInBaseUnits will return .005.
        /// </summary>
        public double NumericValueInBaseUnits
        {
            get { return _numericValueInBaseUnits; }
        }

        /// <summary>
        /// Returns the total numeric representation of the value in BaseUit + SIPrefix, so if this object represents 5 mA, calling this will return 5.
        /// </summary>
        public double NumericValueInSpecifiedUnits
        {
            // This divides by the prefix multiplier. For example, 0.005 base units with the prefix
            // "m" gives 5.
            get { return (_numericValueInBaseUnits/sSIPrefixes[_siPrefix].Value); }
        }

        /// <summary>
        /// Errors that come from the input text are returned and not thrown, so TryParse can avoid
        /// exceptions. A bad previous unit or prefix still throws, as does a null valueAndUnits.
        /// </summary>
        private static Exception TryParseWithErrorInfo(string valueAndUnits, string previousBaseUnit, string previousSIPrefix, bool allowSettingBaseUnit, IFormatProvider formatProvider, out UnitAwareNumericValue newValue )
        {
            newValue = null;
            Exception resultInfo = null;

            // Validate the previous values for base unit and prefix
            string baseUnit = ValidateAndNormalizeBaseUnit(previousBaseUnit);
            string siPrefix = ValidateAndNormalizeSIPrefix(previousSIPrefix);

            //trim the value and unit.
            string localValueAndUnits = valueAndUnits.Trim();

            //
            //Special case - if no text, return zero in the previous units.
            //

            if (string.IsNullOrEmpty(localValueAndUnits))
            {
                // Blank input parses to zero and keeps the previous unit and prefix, and it does
                // not count as an error.
                newValue = new UnitAwareNumericValue(0, baseUnit, siPrefix, true);
                return resultInfo;
            }


            //Search for the beginning of the non-numeric textual representation to get the index to trim the original text.
            int numbericEndIndex = localValueAndUnits.LastIndexOfAny("1234567890".ToCharArray());
            if (numbericEndIndex < 0)
            {
                //Maybe we did not find and real numbers but we have a symbolic representation of NaN/+Infinity/-Infinity/
                System.Globalization.NumberFormatInfo nfInfo = System.Globalization.NumberFormatInfo.GetInstance(formatProvider);
                if (localValueAndUnits.StartsWith(nfInfo.NaNSymbol, StringComparison.Ordinal))
                {
                    // When there are no digits, only a culture's NaN or infinity symbol at the
                    // very start can serve as the number. For example, "NaN V" splits after the
                    // symbol.
                    numbericEndIndex = nfInfo.NaNSymbol.Length - 1;
                }
                else if (localValueAndUnits.StartsWith(nfInfo.PositiveInfinitySymbol, StringComparison.Ordinal))
                {
                    numbericEndIndex = nfInfo.PositiveInfinitySymbol.Length - 1;
                }
                else if (localValueAndUnits.StartsWith(nfInfo.NegativeInfinitySymbol, StringComparison.Ordinal))
                {
                    numbericEndIndex = nfInfo.NegativeInfinitySymbol.Length - 1;
                }
                else
                {
                    //No numbers were found at all and no representation of NaN/Infinity.
                    return new FormatException("No number specified.");
                }
            }

            //trim the numeric text from the unit textual representation to the the numeric representation and the unit text.
            string numberText = localValueAndUnits.Substring(0, numbericEndIndex + 1).Trim();
            // Whatever follows the number is prefix plus unit, for example "mA". It may be empty.
            string unitText = localValueAndUnits.Remove(0,numbericEndIndex + 1).Trim();

            //Now numberText contains only the numeric value and unitText contains the SIPrefix and unit textual representation.
            string newSIPrefixText = null;
            string newBaseUnitText = null;

            double result;
            // The styles allow a sign, a decimal point, thousands separators and an exponent.
            // Currency signs and hex are rejected.
            if (!double.TryParse(numberText, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                                        NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint |
                                        NumberStyles.AllowThousands | NumberStyles.AllowExponent, formatProvider, out result))
            {
                return new FormatException("Invalid format for number.");
            }

            //The unit typing rules: a user can enter: [SIPrefix][BaseUnit]
            //It is valid to type just the value (we use previous value and base unit, and then algorithm tries to figure out
            //if we need to convert to an SIpPrefix). Btw, the same might be applied to the base unit if user specifies
            //an SIPrefix, but this is not supported at the moment.
            //It is valid to type a base unit which is different than the unit supplied in the constructor, but this may
            //result in the type conversion not going through.
            //It is NOT valid to specify an SI prefix which does not exist.

            string endingBaseUnit = GetLongestEndingBaseUnitIfExists(unitText);

            // endingBaseUnit is null only for null text. The empty key matches anything, so text
            // such as "m" reaches this point with an empty unit.
            if (endingBaseUnit != null)
            {
                //Base unit has been found or has no characters specified. (defult one inlcudes also no characters).
                if ((allowSettingBaseUnit) || RepresentSameBaseUnit(endingBaseUnit, baseUnit))
                {
                    //Setting a unit when the type of the base is the same is valid even when we don't want to change a base unit.
                    //However, this operation is most useful when we want to change the base unit (or the type) of the 
                    //base unit when parsing the new value.
                    newBaseUnitText = endingBaseUnit;
                    
                    //valid base unit found, the previous part is an SIPrefix. May be empty or may be incorrect.
                    if (!string.IsNullOrEmpty(endingBaseUnit))
                    {
                        // The matched unit is stripped from the end, and what remains is taken as
                        // the prefix. For example, "mA" gives "m" and "A" gives an empty prefix.
                        newSIPrefixText = unitText.Remove(unitText.Length - endingBaseUnit.Length).Trim();
                    }
                    else
                    {
                        newSIPrefixText = unitText;
                    }
                }
            }

            // The unit was not accepted because it conflicts with the previous unit and changing
            // units is not allowed. The whole text is then tried as a prefix, so "mA" against
            // volts fails the lookup below.
            if (newBaseUnitText == null)
            {
                //No valid base unit has been specified (either no base unit or any other type except the base unit). 
                //Assume the current unit type (the one that was passed to us) 
                //and that the unit text represents just the SI Prefix.
                newSIPrefixText = unitText;
            }


            //All text representations that can be base units are taken care of and selected based on the previous base unit
            //or ignored depending on the settings. Now the newSIPrefixText contains only some textual representation
            //or empty ("").
            if (!sSIPrefixes.ContainsKey(newSIPrefixText))
            {
                //Prefix that was found does not exist or is null.
                if ((!string.IsNullOrEmpty(newBaseUnitText)) || (string.IsNullOrEmpty(baseUnit)))
                {
                    //If a new unit has been specified or the base unit was empty (for example units that indicate just a number).
                    resultInfo = new FormatException(string.Format(CultureInfo.CurrentCulture, "Invalid or unsupported SI prefix: {0}", newSIPrefixText));
                }
                else
                {
                    // This message names the expected unit because the text may have been a unit
                    // of the wrong kind and not a bad prefix.
                    resultInfo = new FormatException(string.Format(CultureInfo.CurrentCulture, "Invalid or unsupported SI prefix or base unit: {0}\nThe expected base unit is: {1}", newSIPrefixText, baseUnit));
                }
                return resultInfo;
            }

            //At this point we have : (optional) New units
            //                        (optional) New SI Prefix
            //                        (required) newValue number value in the new (if not specified - not new) units
            //
            //
            //How to figure out values from optional parameters: 
            //if newBaseUnitText is null or empty - use the previous base unit.
            //otherwise - use the newly specified base unit.
            //

            //user typed a new unit 
            if (!string.IsNullOrEmpty(newBaseUnitText))
            {
                baseUnit = newBaseUnitText;
            }

            //user typed a new SI prefix
            if (!string.IsNullOrEmpty(newSIPrefixText))
            {
                siPrefix = newSIPrefixText;
            }

            //If the base unit is specified and the prefix is not specified then this is a special case which means that the new base unit has no SI prefix.
            //For example, user might type in setter value <1V>. Writer of these spceifications might have not wanted to
            //actually use the SI prefie "V", but rather just <1> volt!
            else if (!string.IsNullOrEmpty(newBaseUnitText))
            {
                // When a unit is typed without a prefix, the prefix is cleared. For example, "1V"
                // typed over a previous "m" means 1 volt and not 1 mV.
                siPrefix = string.Empty;
            }
            else if (string.IsNullOrEmpty(baseUnit))
            {
                //The unit was not specified before and nothing can change the unit (the user only enetered  units in unitText.
                siPrefix = string.Empty;
            }
            // Base unit and prefix are normalised once more here, so aliases such as "milli" or
            // "amps" are stored in their main form.
            newValue = new UnitAwareNumericValue(result, baseUnit, siPrefix, false);
            return resultInfo;
        }

        /// <summary>
        /// Attempts to parse out a number-and-units value from a string.
        /// </summary>
        /// <param name="valueAndUnits">The full string to parse (no surrounding context).</param>
        /// <param name="previousBaseUnit">If it is desired to change the type of this value's "unit" section (for example, volts vs. amperes) it must be passed here. If not specified with SI prefix to change type the user may still specify the same type, or provide a new type in the value to be parsed.</param>
        /// <param name="previousSIPrefix">An SI prefix to provide in case the value to be parsed is relative to given SI prefix, so if it does not have SIPrefix the previouSIPrefix will be used.</param>
        /// <param name="allowSettingBaseUnit">Tells the parser whether to automatically change the type of this value if the string to be parsed indicates such a type change. If the unit indicated by the string to be parsed conflicts with the previously-passed type, this method will return false unless allowSettingBaseUnit is true.</param>
        /// <param name="formatProvider">[IFormatProvider]The format of number representation.</param>
        /// <param name="newValue">The new number-and-units value that was parsed out.</param>
        /// <returns></returns>
        public static bool TryParse(string valueAndUnits, string previousBaseUnit, string previousSIPrefix, bool allowSettingBaseUnit, IFormatProvider formatProvider, out UnitAwareNumericValue newValue)
        {
            // Only input errors give false. Invalid previous unit or prefix arguments still throw.
            return (TryParseWithErrorInfo(valueAndUnits, previousBaseUnit, previousSIPrefix, allowSettingBaseUnit, formatProvider, out newValue) == null);
        }

        /// <summary>
        /// This is a simplified version of the other TryParse method - this one uses the defaults for the previous info and setting the base unit.
        /// </summary>
        /// <param name="valueAndUnits">The string representation to parse.</param>
        /// <param name="formatProvider">The format of number representation.</param>
        /// <param name="newValue">The new number-and-units value that was parsed out.</param>
        /// <returns>Parsed UnitAwareNumericValue</returns>
        public static bool TryParse(string valueAndUnits, IFormatProvider formatProvider, out UnitAwareNumericValue newValue)
        {
            //preliminary values are empthy base unit and si prefix, setting base unit is allowed.
            return (TryParse(valueAndUnits, null, null, true, formatProvider, out newValue));
        }

        /// <summary>
        /// Attempts to parse a number-and-units textual representation.
        /// </summary>
        /// <param name="valueAndUnits">The full string to parse (no surrounding context).</param>
        /// <param name="previousBaseUnit">If it is desired to change the type of this value's "unit" section (for example, volts vs. amperes) it must be passed here. If not specified with SI prefix to change type the user may still specify the same type, or provide a new type in the value to be parsed.</param>
        /// <param name="previousSIPrefix">An SI prefix to provide in case the value to be parsed is relative to given SI prefix, so if it does not have SIPrefix the previouSIPrefix will be used.</param>
        /// <param name="allowSettingBaseUnit">Tells the parser whether to automatically change the type of this value if the string to be parsed indicates such a type change. If the unit indicated by the string to be parsed conflicts with the previously-passed type, this method will return false unless allowSettingBaseUnit is true.</param>
        /// <param name="formatProvider">The format of number representation.</param>
        /// <returns>Parsed UnitAwareNumericValue</returns>
        public static UnitAwareNumericValue Parse(string valueAndUnits, string previousBaseUnit, string previousSIPrefix, bool allowSettingBaseUnit, IFormatProvider formatProvider)
        {
            UnitAwareNumericValue result = null;
            Exception info = TryParseWithErrorInfo(valueAndUnits, previousBaseUnit, previousSIPrefix, allowSettingBaseUnit, formatProvider, out result);
            if (info != null)
            {
                // The exception built during parsing is thrown as it is, so callers see a
                // FormatException for bad input.
                throw info;
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Attempts to parse a number-and-units textual representation.
        /// </summary>
        /// <param name="valueAndUnits">The full string to parse (no surrounding context).</param>
        /// <param name="formatProvider">The format of number representation.</param>
        /// <returns></returns>
        public static UnitAwareNumericValue Parse(string valueAndUnits, IFormatProvider formatProvider)
        {
            return Parse(valueAndUnits, null, null, true, formatProvider);
        }
        #endregion

        #region ToString

        /// <summary>
        /// Converts to the text representation of this value, as specified by the format and provider.
        /// </summary>
        /// <param name="format">[string]The specific format specifier; if null or empty specifies the default format.</param>
        /// <param name="provider">[IFormatProvider]The current format provider.</param>
        /// <returns>Tecxt representation of the value.</returns>
        public string ToString(string format, IFormatProvider provider)
        {
            string valueAndUnitsString;
            if (!string.IsNullOrEmpty(format))
            {
                // The format string is applied to the prefixed number, so "F2" on 5 mA gives "5.00
                // mA".
                valueAndUnitsString = this.NumericValueInSpecifiedUnits.ToString(format, provider);
            }
            else
            {
                // G15 is the default here, which avoids round-off noise such as
                // 0.30000000000000004 when the value is shown.
                valueAndUnitsString = this.NumericValueInSpecifiedUnits.ToString("G15", provider);
            }

            if (!string.IsNullOrEmpty(this.SIPrefix) || !string.IsNullOrEmpty(this.BaseUnit))
            {
                // One space separates the number from prefix and unit, and this is the form Parse
                // reads back. A value with no unit and no prefix prints as the bare number.
                valueAndUnitsString = valueAndUnitsString + " " + this.SIPrefix + this.BaseUnit;
            }
            return valueAndUnitsString;
        }

        /// <summary>
        /// Converts to the text representation of this value in the current culture.
        /// </summary>
        /// <param name="provider">[IFormatProvider]The current format provider.</param>
        /// <returns>Tecxt representation of the value.</returns>
        public string ToString(IFormatProvider provider)
        {
            return ToString(null, provider);
        }

        /// <summary>
        /// Converts to the text representation of this value in the current culture.
        /// </summary>
        /// <returns>Text representation of the value.</returns>
        public override string ToString()
        {
            // This uses the current culture. Files written with this will not read back under the
            // invariant culture if the decimal separator differs.
            return ToString(null, NumberFormatInfo.CurrentInfo);
        }
        #endregion

        #region best fit
        /// <summary>
        /// Given a number, this method attempts to select the best-fit SI prefix, to maximize for readability.
        /// </summary>
        /// <param name="value">The value to be converted into the number-and-units formmat.</param>
        /// <returns>The best fit SI prefix for the input value.</returns>
        public static string GetBestFitSIPrefix(double value)
        {
            //Zero is OK, so we don't want to try to check for a smallest value unless it differs from zero.
            if (value == 0)
            {
                // Zero is handled before the search, since its magnitude would sit below femto and
                // would be shown with femto.
                return string.Empty;
            }
            else
            {
                return UnitAwareNumericValue.SIPrefixDetails.OrderedListForBestFit[GetClosestMatchIndexForBestFit(value)].MainPrefix;
            }
        }

        /// <summary>
        /// Given a number, this method attempts to select the best-fit SI prefix and returns the numerical value by which the value of this object should be scaled.
        /// </summary>
        /// <param name="value">The value to be converted into the number-and-units formmat.</param>
        /// <returns>The numerical value by which the value of this object should be scaled to match the best fit SI prefix.</returns>
        public static double GetBestFitSIPrefixScalingValue(double value)
        {
            // This returns the multiplier of the chosen prefix. For example, 0.0042 gives 1E-3.
            return sSIPrefixes[GetBestFitSIPrefix(value)].Value;
        }

        /// <summary>
        /// Helper function for GetBestFitSIPrefix methods.
        /// </summary>
        /// <param name="value">The value to be converted into the number-and-units formmat.</param>
        /// <returns>Index of the best fit within the orderedList.</returns>
        private static int GetClosestMatchIndexForBestFit(double value)
        {
            //  We want numbers in the range 1 to 999.99, which we swap with the SIPrefix.
            //  This algorithm works by scanning an ordered list of SIPrefix details, to find
            //  the closest power to what is given, taking into account that we want to pick
            //  the numbers above in all cases.  If the number is not in this range, we find
            //  the next best match (i.e. A closer power).

            //  Find it in the list (or find out it isn't there)
            int index = UnitAwareNumericValue.SIPrefixDetails.OrderedListForBestFit.BinarySearch(new SIPrefixDetails(Math.Abs(value), null), UnitAwareNumericValue.SIPrefixDetails.BestFitComparer);

            // If negative it isn't there -- so find where the hole is and make it be that number.
            if (index < 0)
            {
                // When there is no exact match, the complement gives the index of the first larger
                // multiplier. For example, 0.0042 falls between 1E-3 and 1 and gives the index of
                // 1.
                index = ~index;  // Tilde it, to get the index we should get (the spot where it would have been)
                if (index > 0)
                {
                    // Stepping back one picks the largest multiplier not above the value, so
                    // 0.0042 gets "m" and shows as 4.2. Values below femto stay at index 0 and
                    // show with femto. Values above peta give the last index, which is peta. A NaN
                    // input is not handled by this step.
                    index--;         //But we actually want the spot closest BEFORE that spot (as we mentioned above)
                }
            }
            return index;
        }
        #endregion

        #region IComparable implementation
        /// <summary>
        /// Method implementing IComparable interface.
        /// </summary>
        /// <param name="obj">Object to compare to.</param>
        /// <returns>-1 if this value is smaller than obj, 0 if both are equal, 1 if this value is larger; returns -1 if obj is not UnitAwareNumericValue.</returns>
        public int CompareTo(object obj)
        {
            UnitAwareNumericValue other = obj as UnitAwareNumericValue;
            if (other == null)
            {
                return -1;
            }
            else
            {
                // Comparison uses base-unit numbers only and ignores units. Non-matching objects
                // sort before this value, so the sort order is not symmetric.
                return this._numericValueInBaseUnits.CompareTo(other._numericValueInBaseUnits);
            }
        }
        #endregion
    }
}
