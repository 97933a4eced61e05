using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// INI Formula type containing generic formula information.
    /// </summary>
    [DebuggerDisplay(@"{Section}.{Symbol} = {Definition} = {Value}")]
    public class Formula : INotifyPropertyChanged
    {
        /// <summary>
        /// Default name for the section of a newly created Formula custom field.
        /// </summary>
        public const string DefaultSectionName = "Default_13DC203E45D346A08635BF66F0D0695F";

        /// <summary>Compiled regular expression to find instances of doubles with a trailing set of letters.</summary>
        /// <remarks>The regex always includes unit, so the units may be parsed by capturing them.</remarks>
        private static readonly Regex _findUnitsNextToDoubleValueRegex = new Regex(@"(?'Double'[-+]?[0-9]*\.?[0-9]+([eE][-+]?[0-9]+)?)(?![eE])(?:[\s\t])*(?'PrefixAndUnits'[A-Za-zµΩ]+)", RegexOptions.Compiled);

        /// <summary>Compiled regular expression to find instances of doubles.</summary>
        private static readonly Regex _findDoubleValueRegex = new Regex(@"(?'Double'[-+]?[0-9]*\.?[0-9]+([eE][-+]?[0-9]+)?)(?![eE])", RegexOptions.Compiled);

        /// <summary>
        /// Matches an identifier with an optional chain of "Section." prefixes, but not a name
        /// written as a Lua math function followed by "(", so "math.sin(x)" yields only "x" as a
        /// symbol.
        /// </summary>
        private static readonly Regex _optionalSectionWithSymbolRegex;

        /// <summary>
        /// Matches a bare supported function name followed by an opening parenthesis, capturing the
        /// name so it can be rewritten as a Lua math call.
        /// </summary>
        private static readonly Regex _findSupportedFunctionsRegex;

        /// <summary>
        /// Lua names that are values rather than functions, so they are reserved as symbols and
        /// rewritten to "math." form instead of being namespaced.
        /// </summary>
        static readonly ThreadSafeReadOnlyStringSet _luaMathSymbols = new ThreadSafeReadOnlyStringSet(new[] { "pi"});
        static readonly ThreadSafeFunctionDictionaryWrapper _functionDictionary;

        static Formula()
        {
            // Maps each bare function name to its Lua form, for example "sin" to "math.sin"; the
            // keys also serve as the reserved-name check for symbols.
            var deprecatedToPreferredFunctionMapping = new Dictionary<string, string>();
            foreach (var function in LuaMathFunctions)
            {
                deprecatedToPreferredFunctionMapping[function] = "math." + function;
            }

            // Longest names go first in the alternation so that a longer name such as "math.atan2"
            // is tried before its prefix "math.atan".
            var regexForFunctionsSortedByLongestFirst = new List<string>();
            foreach (var value in deprecatedToPreferredFunctionMapping.Values.OrderByDescending(x => x.Count()))
            {
                regexForFunctionsSortedByLongestFirst.Add(Regex.Escape(value));
            }

            _functionDictionary = new ThreadSafeFunctionDictionaryWrapper(deprecatedToPreferredFunctionMapping);
            // The negative lookahead keeps rewritten calls like "math.sin(" from being taken as a
            // section "math" with symbol "sin".
            _optionalSectionWithSymbolRegex = new Regex(@"(?'Section'([\p{L}_][\p{L}\p{N}_]*\.)*)\b(?!(" + String.Join("|", regexForFunctionsSortedByLongestFirst) + @")\()(?'Symbol'[\p{L}_][\p{L}\p{N}_]*)", RegexOptions.Compiled);

            // Match Lua math functions followed by an opening parenthesis
            _findSupportedFunctionsRegex = new Regex(@"(?<=\b)(?'Function'" + String.Join("|", LuaMathFunctions.OrderByDescending(x => x.Count())) + @")\s*\(", RegexOptions.Compiled);
        }

        /// <summary>
        /// A formula that allows empty definitions cannot also be referenceable, because an empty
        /// definition would leave dependents without a value.
        /// </summary>
        public Formula(bool allowEmpty, bool canBeReferenced, string baseUnit)
        {
            if (allowEmpty && canBeReferenced)
            {
                throw new ArgumentException("Referenceable Formula is also set to allow empty. This combination of settings does not make sense.");
            }

            DependencyIdentifiers = new List<string>();
            _allowEmpty = allowEmpty;
            _canBeReferenced = canBeReferenced;
            _baseUnit = baseUnit ?? string.Empty;
        }

        private string _definitionField = "";
        private string _inferredBaseUnit = string.Empty;
        private string _definitionWithNoUnits;
        /// <summary>
        /// Every new formula gets a unique placeholder symbol until a NamespacedSymbol is assigned.
        /// </summary>
        private string _symbolField = GenerateUniqueSymbolName();
        private string _section = DefaultSectionName;
        private bool _isDirty = true;
        private string _commentField;
        private string _definitionWithNoUnitsAndNamespacedIdentifiers;
        private readonly string _baseUnit;

        /// <summary>
        /// The namespace string used to specify the Formula namespace in the purpose string.
        /// </summary>
        public const string FormulaNamespaceString = @"http://www.vendor.example/schemas/Semiconductor/Formula.xsd";

        public string BaseUnit
        {
            get
            {
                return _baseUnit;
            }
        }

        /// <summary>
        /// An explicit base unit always wins; otherwise the unit inferred from the definition is
        /// used, which is empty when units conflict.
        /// </summary>
        public string EffectiveBaseUnit
        {
            get
            {
                if (!string.IsNullOrEmpty(_baseUnit))
                {
                    return _baseUnit;
                }

                return _inferredBaseUnit;
            }
        }

        public string DefinitionWithNoUnitsAndNamespacedIdentifiers
        {
            get
            {
                return _definitionWithNoUnitsAndNamespacedIdentifiers;
            }

            private set
            {
                if (value != _definitionWithNoUnitsAndNamespacedIdentifiers)
                {
                    _definitionWithNoUnitsAndNamespacedIdentifiers = value;
                    OnPropertyChanged(@"DefinitionWithNoUnitsAndNamespacedIdentifiers");
                }
            }
        }

        /// <summary>
        /// Comment
        /// </summary>
        /// <value>Comment and documentation</value>
        /// <remarks>
        /// The Comment is not used during formula evaluation and is only for user documentation.
        /// However, many property exposers will include this in their user interface.
        /// </remarks>
        public string Comment
        {
            get
            {
                return _commentField;
            }

            set
            {
                if (value != _commentField)
                {
                    _commentField = value;
                    OnPropertyChanged(@"Comment");
                }
            }
        }

        /// <summary>
        /// Determines whether the specified string is a valid variable name.
        /// </summary>
        /// <param name="value">String to process</param>
        /// <returns><c>true</c> value is valid. Else, returns false.</returns>
        public static bool IsValidIdentifier(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            // Valid identifiers are alphanumeric + underscore, and cannot start with a number.
            return
                value.All(c => ((c >= 'A') && (c <= 'Z')) || ((c >= 'a') && (c <= 'z')) || ((c >= '0') && (c <= '9') || (c == '_')))
                && ((value[0] < '0') || (value[0] > '9'));
        }

        /// <summary>
        /// Validates the specified string as a valid variable name.
        /// </summary>
        /// <param name="value">String to process</param>
        private static void ValidateIdentifier(string value)
        {
            if (!IsValidIdentifier(value))
            {
                throw new FormatException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.InvalidIdentifier, value));
            }
        }

        /// <summary>
        /// Determines whether the specified string is a valid symbol name.
        /// </summary>
        /// <param name="value">String to process.</param>
        /// <returns><c>true</c> value is valid. Else, returns false.</returns>
        public static bool IsValidSymbol(string value)
        {
            // A symbol must be an identifier and must not collide with a function or constant
            // name, or the Lua rewrite would change its meaning.
            return IsValidIdentifier(value)
                && !_functionDictionary.ContainsKey(value)
                && !_luaMathSymbols.Contains(value);
        }

        /// <summary>
        /// Validates the specified string as a valid symbol name.
        /// </summary>
        /// <param name="value">String to process.</param>
        private void ValidateSymbolName(string value)
        {
            ValidateIdentifier(value);

            if (_functionDictionary.ContainsKey(value) || _luaMathSymbols.Contains(value))
            {
                throw new FormatException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        @"The name '{0}' is a reserved keyword and cannot be used as a variable name.",
                        value));
            }
        }

        private static string GenerateUniqueSymbolName()
        {
            return "symbol_" + Guid.NewGuid().ToString().Replace("-", string.Empty);
        }

        /// <summary>
        /// Formula name
        /// </summary>
        /// <value>Formula symbol name</value>
        /// <remarks>
        /// This defines the name that is usable in the INI file to identify this formula.
        /// Although the INI identifier can be any UTF-8 string, the symbol name must be a
        /// valid variable identifier when used in a formula.
        /// If the user specifies a symbol name that is not a valid variable identifier,
        /// the user interface should disallow it.
        /// As a compromise, substitution variables include strings in the names.
        /// Strings are removed when the symbol names are rendered in the formula texts.
        /// </remarks>
        public string Symbol
        {
            get
            {
                return _symbolField;
            }

            private set
            {
                // Null resets to a fresh generated name rather than clearing the symbol.
                if (null == value)
                {
                    value = GenerateUniqueSymbolName();
                }

                // Validation runs only on a change, so reassigning the current name never throws.
                if (_symbolField != value)
                {
                    ValidateSymbolName(value);

                    _symbolField = value;
                    IsDirty = true;
                    OnPropertyChanged(@"Symbol");
                    OnPropertyChanged(@"NamespacedSymbol");
                }
            }
        }


        /// <summary>
        /// Determines whether the specified string is a valid section name.
        /// </summary>
        /// <param name="value">String to process</param>
        /// <returns><c>true</c> value is valid. Else, returns false.</returns>
        public static bool IsValidSection(string value)
        {
            return IsValidIdentifier(value);
        }

        /// <summary>
        /// Validates the specified string as a valid section name.
        /// </summary>
        /// <param name="value">String to process</param>
        private void ValidateSectionName(string value)
        {
            ValidateIdentifier(value);
        }

        /// <summary>
        /// Section containing the variable sharing a logical category.
        /// </summary>
        /// <value>Section name</value>
        /// <remarks>
        /// This defines a namespace for the symbol name.
        /// Using the default section, Default_13DC203E45D346A08635BF66F0D0695F,
        /// can simplify the loading of custom fields from INI attributes because
        /// you can use the short form of symbol names.
        /// </remarks>
        public string Section
        {
            get
            {
                return _section;
            }

            private set
            {
                // Null means the default section, mirroring how Symbol treats null.
                if (null == value)
                {
                    value = DefaultSectionName;
                }

                if (_section != value)
                {
                    ValidateSectionName(value);

                    _section = value;
                    // Derived texts are rebuilt here because bare identifiers in the definition
                    // are namespaced with this section.
                    DefinitionWithNoUnits = RemoveUnitsAndPrefixes(_definitionField);
                    DefinitionWithNoUnitsAndNamespacedIdentifiers = ConvertLocalToNamespacedIdentifier(ConvertFunctionsToLuaFunctionCalls(DefinitionWithNoUnits));
                    DependencyIdentifiers = FindAllIdentifiers(DefinitionWithNoUnitsAndNamespacedIdentifiers);
                    IsDirty = true;
                    OnPropertyChanged(@"Section");
                    OnPropertyChanged(@"NamespacedSymbol");
                }
            }
        }

        /// <summary>
        /// Result of evaluation
        /// </summary>
        /// <value>Result of evaluation</value>
        /// <remarks>
        /// All Formula types are scalar and evaluate to a double.
        /// Registering for PropertyChanged events on this object is not supported.
        /// Use the FormulaResolver for value change notifications.
        /// </remarks>
        public double Value
        {
            get
            {
                return _value;
            }

            set
            {
                if (value != _value)
                {
                    _value = value;
                    OnPropertyChanged(@"Value");
                }
            }
        }

        /// <summary>
        /// Source of the equation expression or value.
        /// </summary>
        /// <value>Formula text</value>
        /// <remarks>
        /// Although the order of lines with a particular Section in the INI file may change,
        /// do not depend on the ordering of Formula objects in the DynamicFormulaFields
        /// collection of this object. Look up formula values by symbol to resolve dependencies.
        /// </remarks>
        public string Definition
        {
            get
            {
                return _definitionField;
            }

            set
            {
                if (value != _definitionField)
                {
                    UpdateFormula(value);
                    OnPropertyChanged(@"Definition");
                }
            }
        }

        public string DefinitionWithNoUnits
        {
            get
            {
                return _definitionWithNoUnits;
            }

            private set
            {
                if (value != _definitionWithNoUnits)
                {
                    _definitionWithNoUnits = value;
                    OnPropertyChanged(@"DefinitionWithNoUnits");
                }
            }
        }

        /// <summary>
        /// Gets the formula dependency identifiers.
        /// </summary>
        /// <value>List of dependency identifers</value>
        /// <remarks>Not thread safe</remarks>
        public List<string> DependencyIdentifiers { get; private set; }


        /// <summary>
        /// Determines whether the specified string is a valid namespaced symbol.
        /// </summary>
        /// <param name="value">String to process.</param>
        /// <returns><c>true</c> value is valid. Else, returns false.</returns>
        public static bool IsValidNamespacedSymbol(string value)
        {
            // Null is accepted because assigning null to NamespacedSymbol resets both parts to
            // defaults.
            if (null == value)
            {
                return true;
            }

            // Exactly one dot is required; "A.B.C" and "AB" both fail.
            var substrings = value.Split('.');
            return substrings.Length == 2
                && IsValidSection(substrings[0])
                && IsValidSymbol(substrings[1]);
        }

        /// <summary>
        /// Variable name
        /// </summary>
        /// <value>Namespaced symbol name</value>
        /// <remarks>
        /// This defines the name of a formula, enabling you to reference it from other formulas.
        /// The symbol name must be a valid variable identifier when used in a formula.
        /// If the user specifies a symbol name that is not a valid variable identifier,
        /// the user interface should disallow it.
        /// As a compromise, substitution variables include strings in the names.
        /// Strings are removed when the symbol name is rendered in the formula text.
        /// Because the only readwrite properties are Definition and this property,
        /// which apply to fields displayed in property exposers, you cannot modify
        /// read-only formula values directly - except by setting the device property values.
        /// </remarks>
        public string NamespacedSymbol
        {
            get
            {
                return Section + "." + Symbol;
            }

            set
            {
                string newSection = null;
                string newSymbol = null;
                // Both parts are validated before either setter runs, so a bad name never leaves
                // section and symbol half updated.
                if (null != value)
                {
                    string[] substring = value.Split('.');
                    if (substring.Length != 2)
                    {
                        throw new FormatException("Invalid format for variable name. Variable names must be formatted as follows: Section.Variable");
                    }

                    newSection = substring[0];
                    newSymbol = substring[1];
                    ValidateSectionName(newSection);
                    ValidateSymbolName(newSymbol);
                }

                // Updates must be done on the NamespaceKey as an atomic operation,
                // so use the private property setters to avoid renames.
                Section = newSection;
                Symbol = newSymbol;
            }
        }

        /// <summary>
        /// Indicates whether Value needs to be recalculated.
        /// </summary>
        /// <value><c>true</c> is dirty. Else, returns false.</value>
        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }

            set
            {
                if (value != _isDirty)
                {
                    _isDirty = value;
                    OnPropertyChanged(@"IsDirty");
                }
            }
        }

        /// <summary>
        /// Error message corresponding to evaluation result
        /// </summary>
        /// <value>Error message or <c>null</c></value>
        /// <remarks>
        /// The FormulaResolver does not automatically report errors to a UI.
        /// Property exposers must check (or override) this value retrieved formula values.
        /// </remarks>
        public string Error
        {
            get
            {
                return _error;
            }

            set
            {
                if (value != _error)
                {
                    _error = value;
                    OnPropertyChanged(@"Error");
                }
            }
        }

        /// <summary>
        /// Getter for AllowEmpty
        /// </summary>
        /// <value>Whether Definition can be assigned an empty string or Definition can be null</value>
        public bool AllowEmpty => _allowEmpty;

        public bool IsEmpty => string.IsNullOrWhiteSpace(Definition);

        /// <summary>
        /// Getter for CanBeReferenced.
        /// </summary>
        /// <value>Whether the new formula can be referenced in other formulae. Always false if AllowEmpty is true</value>
        public bool CanBeReferenced => _canBeReferenced;

        /// <summary>
        /// Assigns the value of the formula.
        /// </summary>
        /// <param name="newDefinition">The new formula definition.</param>
        private void UpdateFormula(string newDefinition)
        {
            string oldDefinitionField = _definitionField;
            string inferredBaseUnit;
            // Normalization can map two different inputs to the same text; derived fields are
            // recomputed only when the stored text actually changes.
            _definitionField = NormalizeUnitsAndPrefixes(newDefinition, _baseUnit, out inferredBaseUnit);
            if (_definitionField != oldDefinitionField)
            {
                // The inferred unit is kept only together with a changed definition, so it always
                // describes the current text.
                _inferredBaseUnit = inferredBaseUnit;
                DefinitionWithNoUnits = RemoveUnitsAndPrefixes(_definitionField);
                // Functions are rewritten to "math." form before namespacing, so the identifier
                // pass skips them through its lookahead.
                DefinitionWithNoUnitsAndNamespacedIdentifiers = ConvertLocalToNamespacedIdentifier(ConvertFunctionsToLuaFunctionCalls(DefinitionWithNoUnits));
                DependencyIdentifiers = FindAllIdentifiers(DefinitionWithNoUnitsAndNamespacedIdentifiers);
                IsDirty = true;
            }
        }

        /// <summary>
        /// Creates a string where instances of functions (e.g tan) are replaced with their Lua function calls (e.g math.tan)
        /// </summary>
        /// <param name="definition">The formula definition</param>
        /// <returns>A string where instances of functions are replaced with their Lua function calls</returns>
        public static string ConvertFunctionsToLuaFunctionCalls(string definition)
        {
            var definitionStringBuilder = new StringBuilder(definition);

            var startAt = 0;
            // Matching restarts after each replacement because insertions shift all later indexes
            // in the builder.
            var match = _findSupportedFunctionsRegex.Match(definitionStringBuilder.ToString(), startAt);
            while (match.Success)
            {
                if (match.Groups["Function"].Length > 0)
                {
                    definitionStringBuilder.Remove(match.Groups["Function"].Index, match.Groups["Function"].Length);
                    var replacementValue = _functionDictionary[match.Groups["Function"].Value];
                    definitionStringBuilder.Insert(match.Groups["Function"].Index, replacementValue);
                    // Resuming after the inserted text prevents "math.sin" from being matched and
                    // rewritten a second time.
                    startAt = match.Groups["Function"].Index + replacementValue.Length;
                }
                else
                {
                    startAt = match.Index + match.Length;
                }

                if (startAt >= definitionStringBuilder.Length)
                {
                    break;
                }
                match = _findSupportedFunctionsRegex.Match(definitionStringBuilder.ToString(), startAt);
            }

            return definitionStringBuilder.ToString();
        }

        private string ConvertLocalToNamespacedIdentifier(string definition)
        {
            var definitionStringBuilder = new StringBuilder(definition);

            var startAt = 0;
            var match = _optionalSectionWithSymbolRegex.Match(definitionStringBuilder.ToString(), startAt);
            while (match.Success)
            {
                // Only bare names are qualified; names with a section keep it. For example, "x +
                // B.y" in section A becomes "A.x + B.y".
                if (match.Groups["Section"].Length == 0 && match.Groups["Symbol"].Length > 0)
                {
                    // It's not namespaced, and we found something
                    definitionStringBuilder.Remove(match.Index, match.Length);
                    string replacementValue;
                    // Constants such as "pi" become "math.pi" instead of a section-qualified name.
                    if (_luaMathSymbols.Contains(match.Groups["Symbol"].Value))
                    {
                        replacementValue = "math." + match.Groups["Symbol"].Value;
                    }
                    else
                    {
                        replacementValue = Section + "." + match.Groups["Symbol"].Value;
                    }

                    definitionStringBuilder.Insert(
                        match.Index,
                        replacementValue);
                    startAt = match.Index + replacementValue.Length;
                }
                else
                {
                    startAt = match.Index + match.Length;
                }

                if (startAt >= definitionStringBuilder.Length)
                {
                    break;
                }

                match = _optionalSectionWithSymbolRegex.Match(definitionStringBuilder.ToString(), startAt);
            }

            return definitionStringBuilder.ToString();
        }

        /// <summary>
        /// Generates a string meant to be fed into Lua to create the
        /// corresponding formula.
        /// </summary>
        /// <returns>LuaString</returns>
        public string GenerateLuaString()
        {
            return Section + "." + Symbol + " = " + DefinitionWithNoUnitsAndNamespacedIdentifiers;
        }

        /// <summary>
        /// Generates a string meant to be fed into Lua to create the
        /// corresponding formula with the value calculated before.
        /// </summary>
        /// <returns>LuaString</returns>
        public string GenerateLuaStringWithCurrentValue()
        {
            // Writes the cached Value in invariant format so Lua reads "." as the decimal point
            // whatever the current culture is.
            return Section + "." + Symbol + " = " + Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The section capture keeps its trailing dot, so concatenating it with the symbol gives
        /// "A.x"; function and constant names are excluded from the dependencies.
        /// </summary>
        private static List<string> FindAllIdentifiers(string definition)
        {
            var identifiersList = new List<string>();

            foreach (Match match in _optionalSectionWithSymbolRegex.Matches(definition))
            {
                string section = string.Empty;
                
                // The section is an optional group so check if we have the group
                if (match.Groups["Section"].Success)
                {
                    section = match.Groups["Section"].Value;
                }

                if (match.Groups["Symbol"].Success)
                {
                    var symbolGroup = match.Groups["Symbol"];
                    if (!_functionDictionary.ContainsKey(symbolGroup.Value) && !_luaMathSymbols.Contains(symbolGroup.Value))
                    {
                        identifiersList.Add(section + symbolGroup);
                    }
                }
            }
            return identifiersList;
        }

        /// <summary>
        /// Determines if a double match is within an equation.
        /// </summary>
        /// <param name="match">The regex match to examine.</param>
        /// <param name="definitionStringBuilder">Locations in the match string that should be starred at.</param>
        /// <param name="startAtIfNotAllowable">Index to start next search if not allowable.</param>
        /// <returns>True if the double is within an equation; false otherwise.</returns>
        private static bool IsAllowableDoubleMatch(Match match, StringBuilder definitionStringBuilder, out int startAtIfNotAllowable)
        {
            startAtIfNotAllowable = -1;

            // If we find '+' or '-' at the beginning of a number, we want to keep it.
            // If it is really a '+' or '-', don't start searching again at this point.
            char firstChar = definitionStringBuilder[match.Index];
            // A leading sign belongs to the number, so the delimiter check is skipped for it.
            if ((match.Index > 0) && (firstChar != '+') && (firstChar != '-'))
            {
                // For a match to be valid, its previous character must be one of the delimiters.
                char prevChar = definitionStringBuilder[(match.Index) - 1];
                // A digit run that follows a letter, as in the "2" of "x2", is part of a name and
                // must be left alone.
                if ("+-*/%^(,; \t\r\n".IndexOf(prevChar) < 0)
                {
                    // This must not be a valid number, so continue matching.
                    startAtIfNotAllowable = match.Index + 1;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Converts the numbers in a definition from invariant culture to the current culture.
        /// </summary>
        /// <param name="definition">The Formula definition.</param>
        /// <returns>The definition with the numbers localized.</returns>
        public static string LocalizeNumbers(string definition)
        {
            string localSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            var startAt = 0;
            var localizedDefinition = new StringBuilder(definition);

            if (localSeparator == ",")
            {
                // This is a requirement to save an unlocalized Formula value into a regional culture. Unlocalized values
                // use the '.' sperator. On a machine/user that's regional decimal seperator is ',' any unlocalized value
                // definition that use the '.' sperator would fail with an error to compile the definition because ',' is
                // used by the language syntax.
                localizedDefinition.Replace(',', ';');
            }

            var match = _findDoubleValueRegex.Match(localizedDefinition.ToString(), startAt);
            while (match.Success)
            {
                // IsAllowableDoubleMatch sets startAt, so a rejected match still moves the scan
                // forward.
                if (IsAllowableDoubleMatch(match, localizedDefinition, out startAt))
                {
                    // Convert the number to the local format.
                    var numericValue = UnitAwareNumericValue.Parse(match.Groups["Double"].Value, CultureInfo.InvariantCulture);

                    // Remove the number.
                    localizedDefinition.Remove(match.Index, match.Length);

                    string localizedNumber = numericValue.ToString(CultureInfo.CurrentCulture);
                    // ToString drops an explicit "+", so it is put back to keep the operator
                    // between terms.
                    if (match.Groups["Double"].Value.Substring(0, 1).Equals(@"+"))
                    {
                        localizedNumber = @"+" + localizedNumber;
                    }

                    // Insert the localized number.
                    localizedDefinition.Insert(match.Index, localizedNumber);

                    // Continue matching after the localized number.
                    startAt = match.Index + localizedNumber.Length;
                }

                if (startAt >= localizedDefinition.Length)
                {
                    break;
                }

                match = _findDoubleValueRegex.Match(localizedDefinition.ToString(), startAt);
            }

            return localizedDefinition.ToString();
        }

        /// <summary>
        /// Converts the numbers in a definition from the current culture to invariant culture.
        /// </summary>
        /// <param name="definition">The Formula definition.</param>
        /// <returns>The definition with the numbers delocalized.</returns>
        public static string DelocalizeNumbers(string definition)
        {
            string localSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // Built for each call because the decimal separator depends on the current culture at
            // call time.
            var delocalizedFindDoubleRegex = new Regex(@"(?'Double'[-+]?[0-9]*("
                    + Regex.Escape(localSeparator)
                    + @")?[0-9]+([eE][-+]?[0-9]+)?)(?![eE])", RegexOptions.None);
            var startAt = 0;
            var delocalizedDefinition = new StringBuilder(definition);
            var match = delocalizedFindDoubleRegex.Match(delocalizedDefinition.ToString(), startAt);

            while (match.Success)
            {
                if (IsAllowableDoubleMatch(match, delocalizedDefinition, out startAt))
                {
                    // Convert the number to the invariant format.
                    var numericValue = UnitAwareNumericValue.Parse(match.Groups["Double"].Value, CultureInfo.CurrentCulture);

                    // Remove the number.
                    delocalizedDefinition.Remove(match.Index, match.Length);

                    string delocalizedNumber = numericValue.ToString(CultureInfo.InvariantCulture);
                    if (match.Groups["Double"].Value.Substring(0, 1).Equals(@"+"))
                    {
                        delocalizedNumber = @"+" + delocalizedNumber;
                    }

                    // Insert the delocalized number.
                    delocalizedDefinition.Insert(match.Index, delocalizedNumber);

                    // Continue matching after the delocalized number.
                    startAt = match.Index + delocalizedNumber.Length;
                }

                if (startAt >= delocalizedDefinition.Length)
                {
                    break;
                }

                match = delocalizedFindDoubleRegex.Match(delocalizedDefinition.ToString(), startAt);
            }

            // Reverses the "," to ";" swap made by LocalizeNumbers, and runs only after the
            // numbers are parsed so that argument separators are not read as decimal points.
            if (localSeparator == ",")
            {
                // The ';' character was a prior replacement to only allow the use of '.' for doubles to avoid errors
                // with saving the unlocalized version of the definition with a local culture which uses a ',' as the
                // number seperator.
                delocalizedDefinition.Replace(';', ',');
            }

            return delocalizedDefinition.ToString();
        }


        /// <summary>
        /// Normalizes units and prefixes in equations.
        /// </summary>
        /// <param name="definition">The raw definition:
        /// ex. "100Hz * 2THz" or "100 Hz"</param>
        /// <param name="requiredBaseUnit">The required base unit used to parse the definition.</param>
        /// <param name="inferredBaseUnit">The base unit inferred from the definition, or empty if none or inconsistent.</param>
        /// <returns>A string representing the definition
        /// normalized with SI Prefixes.
        /// ex. "(100 * 1)Hz * (2 * 1000000000000)Hz" or "100Hz"</returns>
        /// <remarks>
        /// DefinitionWithPrefix if the entire input parameter string is
        /// a valid definition with suffixes that cannot produce a
        /// malformed definition if operated on by this function again. (That way the formula parser can
        /// know when to quit evaluating.)
        /// </remarks>
        private static string NormalizeUnitsAndPrefixes(string definition, string requiredBaseUnit, out string inferredBaseUnit)
        {
            bool errorOccured = false;
            inferredBaseUnit = string.Empty;
            var startAt = 0;
            var definitionStringBuilder = new StringBuilder(definition);
            var match = _findUnitsNextToDoubleValueRegex.Match(definitionStringBuilder.ToString(), startAt);

            while (match.Success)
            {
                if (IsAllowableDoubleMatch(match, definitionStringBuilder, out startAt))
                {
                    // The parse is told the unit is optional only when no base unit is required.
                    var numericValue = UnitAwareNumericValue.Parse(
                        match.Groups["Double"].Value + match.Groups["PrefixAndUnits"].Value,
                        requiredBaseUnit,
                        string.Empty,
                        string.IsNullOrEmpty(requiredBaseUnit),
                        CultureInfo.InvariantCulture);

                    // After the first conflict the inferred unit stays empty for the rest of the
                    // definition, for example "1Hz + 1V" gives "".
                    if ((!errorOccured) && !string.IsNullOrEmpty(numericValue.BaseUnit))
                    {
                        if (string.IsNullOrEmpty(inferredBaseUnit))
                        {
                            // This is the first valid unit we've validated with. Use this unit as the inferred base unit
                            // for the formula as a whole.
                            inferredBaseUnit = numericValue.BaseUnit;
                        }
                        else if (inferredBaseUnit != numericValue.BaseUnit)
                        {
                            errorOccured = true;
                            inferredBaseUnit = string.Empty;
                        }
                    }

                    // Remove the number with suffixes.
                    definitionStringBuilder.Remove(match.Index, match.Length);

                    string normalizedNumber = numericValue.ToString(CultureInfo.InvariantCulture);
                    if (match.Groups["Double"].Value.Substring(0, 1).Equals(@"+"))
                    {
                        normalizedNumber = @"+" + normalizedNumber;
                    }

                    // Insert the normalized number.
                    definitionStringBuilder.Insert(match.Index, normalizedNumber);

                    // Continue matching after the normalized number.
                    startAt = match.Index + normalizedNumber.Length;
                }

                if (startAt >= definitionStringBuilder.Length)
                {
                    break;
                }

                match = _findUnitsNextToDoubleValueRegex.Match(definitionStringBuilder.ToString(), startAt);
            }

            return definitionStringBuilder.ToString();
        }

        /// <summary>
        /// Removes units and prefixes from equations.
        /// </summary>
        /// <param name="definition">The raw definition:
        /// ex. "100Hz * 2THz" or "100 Hz"</param>
        /// <returns>The definition in the form value * prefix without units.
        ///  ex. "(100 * 1)" or "(2 * 1000000000000)" or if no numeric value is following the unit then "Hz" </returns>
        /// <remarks>
        /// DefinitionWithNoPrefix if the entire input parameter string is
        /// a valid definition with suffixes that cannot produce a
        /// malformed definition if operated on by this function again. (That way the formula parser can
        /// know when to quit evaluating.)
        /// </remarks>
        private static string RemoveUnitsAndPrefixes(string definition)
        {
            const string doubleGroupKey = "Double";
            var startAt = 0;
            var definitionStringBuilder = new StringBuilder(definition);
            var match = _findUnitsNextToDoubleValueRegex.Match(definitionStringBuilder.ToString(), startAt);

            while (match.Success)
            {
                if (IsAllowableDoubleMatch(match, definitionStringBuilder, out startAt))
                {
                    // The SI prefix becomes a factor and the unit is dropped: "2THz" gives "(2 *
                    // 1000000000000)".
                    var numericValue = UnitAwareNumericValue.Parse(match.ToString(), CultureInfo.InvariantCulture);

                    // Remove the number with suffixes.
                    definitionStringBuilder.Remove(match.Index, match.Length);

                    string denormalizedNumber = @"(" +
                                              Math.Abs(numericValue.NumericValueInSpecifiedUnits).ToString(CultureInfo.InvariantCulture) +
                                              " * " +
                                              numericValue.SIPrefixScalingValue.ToString(CultureInfo.InvariantCulture) +
                                              @")";
                    string sign = match.Groups[doubleGroupKey].Value.Substring(0, 1);
                    if (sign == "+" || sign == "-")
                    {
                        denormalizedNumber = sign + denormalizedNumber;
                    }

                    // Insert the normalized number.
                    definitionStringBuilder.Insert(match.Index, denormalizedNumber);

                    // Continue matching after the normalized number.
                    startAt = match.Index + denormalizedNumber.Length;
                }

                if (startAt >= definitionStringBuilder.Length)
                {
                    break;
                }

                match = _findUnitsNextToDoubleValueRegex.Match(definitionStringBuilder.ToString(), startAt);
            }

            return definitionStringBuilder.ToString();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Gets the Formula.Value or throws an exception if Formula is not ready for evaluation (Error != null || IsDirty == true).
        /// Note: Exceptions are bad. Use Formula.Value directly if possible along with Formula.Error and Formula.IsDirty
        /// </summary>
        /// <returns>Formula.Value</returns>
        public double GetFormulaValueThrowExceptionIfError()
        {
            if (Error != null)
            {
                throw new InvalidOperationException(string.Format("Attempted to access the value of a formula that has the following evaluation error: {0}", Error));
            }

            if (IsDirty)
            {
                throw new InvalidOperationException("Attempted to access the value of a formula that has not yet been evaluated.");
            }

            return Value;
        }

        static readonly string[] LuaMathFunctions = new[]
            {
                "sin",
                "cos",
                "tan",
                "asin",
                "acos",
                "atan",
                "abs",
                "floor",
                "ceil",
                "pow",
                "exp",
                "log10",
                "log",
                "sqrt",
                "cosh",
                "sinh",
                "tanh",
                "atan2",
                "min",
                "max",
                "deg",
                "rad",
                "fmod",
         };

        private double _value;
        private string _error;
        private readonly bool _allowEmpty;
        private readonly bool _canBeReferenced;
    }
}
