/*
 * Evaluates named formulas gathered from every registered formula provider by running them through
 * a shared Lua interpreter. AddFormulaProvider marks a provider's formulas dirty. Refresh then
 * builds a name-to-formula map, sorts formulas so each comes after what it references, and flags
 * duplicates and unresolvable references. It then re-evaluates every dirty formula together with
 * the clean formulas those reference. Results and failures are written back onto each Formula as
 * Value, Error and IsDirty. IncrementDeferRefresh and DecrementDeferRefresh bracket batches of
 * changes so that one Refresh runs at the end, and two public queries walk the same sorted graph
 * to report dependencies in either direction.
 */
namespace NationalInstruments.Semiconductor.Specifications
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Text.RegularExpressions;

	/// <summary>
	/// Class to resolve formulas in
	/// Specifications, Timing, and Per-PPMU Levels files
	/// </summary>
	public sealed class FormulaResolver
	{
		/// <summary>
		/// Providers in registration order; when two formulas share a namespaced symbol, the first
		/// one registered is the one kept in the lookup map, though both get an error.
		/// </summary>
		private readonly List<IFormulaProvider> _formulaProviders;

		/// <summary>
		/// Set when Refresh is called while deferred, so the outermost DecrementDeferRefresh knows
		/// a refresh is owed.
		/// </summary>
		private bool _refreshOccurredWhileDeferred;

		/// <summary>
		/// Nesting depth of deferral; while this is non-zero, Refresh only records the request and
		/// returns.
		/// </summary>
		private int _deferRefreshCount;

		/// <summary>
		/// Initializes a new instance of <see cref="FormulaResolver"/>
		/// </summary>
		public FormulaResolver()
		{
			this._formulaProviders = new List<IFormulaProvider>();
		}

		public IEnumerable<IFormulaProvider> FormulaProviders { get { return this._formulaProviders; } }

		/// <summary>
		/// Create an instance of <see cref="FormulaResolver"/> for runtime use.
		/// </summary>
		/// <returns>A new <see cref="FormulaResolver"/> instance.</returns>
		public FormulaResolver CreateRuntimeFormulaResolver()
		{
			// Each provider is wrapped in a RuntimeFormulaProvider and added without refreshing,
			// so the new resolver holds only dirty formulas and evaluates nothing until its own
			// Refresh is called.
			var runtimeFormulaResolver = new FormulaResolver();

			foreach (var provider in this._formulaProviders)
			{
				runtimeFormulaResolver.AddFormulaProvider(new RuntimeFormulaProvider(provider), false);
			}

			return runtimeFormulaResolver;
		}

		/// <summary>
		/// Gets the list of all variables whose names can be referenced by formulas
		/// (pin level names, specifications constant names, etc).
		/// </summary>
		public IEnumerable<string> ReferenceableVariableNames
		{
			get
			{
				// Lists only formulas that are themselves referenceable and come from providers
				// whose variables are referenceable, by namespaced symbol.
				return this._formulaProviders.Where(x => x.VariablesAreReferenceable).SelectMany(x => x.Formulas).Where(x => x.CanBeReferenced).Select(x => x.NamespacedSymbol);
			}
		}

		/// <summary>
		/// Adds a member of <see cref="IFormulaProvider"/> to the list of formula providers.
		/// </summary>
		/// <param name="provider">Formula provider</param>
		/// <param name="refreshImmediately">If set to <c>true</c> then refresh immediately</param>
		public void AddFormulaProvider(IFormulaProvider provider, bool refreshImmediately)
		{
			// A provider can belong to one resolver at a time, because it keeps a back reference
			// in OwningFormulaResolver.
			if (provider.OwningFormulaResolver != null)
			{
				throw new ArgumentException("formulaProvider already has an OwningFormulaResolver");
			}

			this._formulaProviders.Add(provider);
			provider.OwningFormulaResolver = this;
			// Every incoming formula is marked dirty so the next Refresh evaluates it, whether
			// that refresh runs here or later.
			foreach (var formula in provider.Formulas)
			{
				formula.IsDirty = true;
			}

			if (refreshImmediately)
			{
				this.Refresh();
			}
		}

		/// <summary>
		/// Removes a member of <see cref="IFormulaProvider"/> from the list of formula providers.
		/// </summary>
		/// <param name="provider">Formula provider</param>
		/// <param name="refreshImmediately">If set to <c>true</c> then refresh immediately</param>
		/// <returns>true upon successfully removing the formula provider</returns>
		public bool RemoveFormulaProvider(IFormulaProvider provider, bool refreshImmediately)
		{
			// The provider is taken out of the list before ownership is checked, so the
			// ArgumentException below also covers a provider that was never in the list.
			bool returnValue = this._formulaProviders.Remove(provider);
			if (!Object.ReferenceEquals(provider.OwningFormulaResolver, this) || !returnValue)
			{
				throw new ArgumentException("formulaProvider not owned by this FormulaResolver.");
			}

			provider.OwningFormulaResolver = null;
			// Only a provider whose variables others can reference can leave other formulas with
			// broken references, so only then is a refresh run; the sort inside Refresh then flags
			// those formulas as unresolvable.
			if (provider.VariablesAreReferenceable && refreshImmediately)
			{
				this.Refresh();
			}

			return returnValue;
		}

		/// <summary>
		/// Given a collection of formulas, walks the dependency graph and returns the list of all formulas
		/// upon which the formulas in the initial collection depend.
		/// For Ex: given X, Y and Z formulas, if X1 depends on Y1 and Y1 depends on Z1 then the output would be Y1 and Z1
		/// </summary>
		/// <param name="formulasToProcess">List of formulas for which dependencies have to be figured out</param>
		/// <returns>Enumerable collection of formula objects</returns>
		public IEnumerable<Formula> GetAllFormulasUponWhichTheseFormulasDepend(IEnumerable<Formula> formulasToProcess)
		{
			Dictionary<string, Formula> allFormulasDictionary;
			HashSet<string> formulasWithDuplicates;
			Dictionary<string, Formula> unresolveableFormulas;

			// Make sure we have updated info on unresolveable formulas, etc.
			this.GetFormulasInDependencyOrderAndMarkUnresolvableAndDuplicateFormulasWithErrors(out allFormulasDictionary, out formulasWithDuplicates, out unresolveableFormulas);

			// Each dependency identifier is followed only once, which also ends the walk on
			// cycles. Identifiers that name no formula, or name one that cannot be referenced, are
			// dropped. The input formulas appear in the result only if another formula reaches
			// them.
			HashSet<string> hashedNamespacedDependencyIdentifiers = new HashSet<string>();
			List<Formula> dependentFormulas = new List<Formula>();
			Queue<Formula> formulaQueue = new Queue<Formula>(formulasToProcess);
			while (formulaQueue.Count > 0)
			{
				// Breadth-first example: X depends on Y and Y depends on Z, so the queue runs X,
				// Y, Z and the result is Y then Z.
				Formula currentFormula = formulaQueue.Dequeue();
				foreach (string identifier in currentFormula.DependencyIdentifiers)
				{
					// If we have not processed this dependency namespace yet
					if (hashedNamespacedDependencyIdentifiers.Add(identifier))
					{
						Formula otherFormula;
						if (allFormulasDictionary.TryGetValue(identifier, out otherFormula) && otherFormula.CanBeReferenced)
						{
							dependentFormulas.Add(otherFormula);
							formulaQueue.Enqueue(otherFormula);
						}
					}
				}
			}

			return dependentFormulas;
		}

		/// <summary>
		/// Given a formula name and sections, figures out all the other formulas that
		/// depend on it either directly or indirectly by walking the dependency graph.
		/// </summary>
		/// <param name="namespacedFormulaName">Name of the formula (having its section info or namespace)</param>
		/// <param name="formulasThatDependOnSpecifiedFormula">out parameter having the formulas that depend on the specified formula</param>
		/// <param name="allFormulasDictionary">Dictionary of all formula objects</param>
		/// <param name="unresolveableFormulas">Dictionary of formulas which cannot be resolved</param>
		/// <returns>Formula object for which dependencies are to be figured out. Returns null if not found</returns>
		public Formula GetFormulaAndSetOfFormulasWhichDependOnFormula(string namespacedFormulaName, out Dictionary<string, Formula> formulasThatDependOnSpecifiedFormula, out Dictionary<string, Formula> allFormulasDictionary, out Dictionary<string, Formula> unresolveableFormulas)
		{
			formulasThatDependOnSpecifiedFormula = new Dictionary<string, Formula>();
			HashSet<string> namesOfReferenceableFormulasThatDependOnSpecifiedFormula = new HashSet<string>();

			Formula returnFormula;
			HashSet<string> formulasWithDuplicates;
			// The sorted order places every formula after everything it depends on, so one forward
			// pass from the target finds all direct and indirect dependents.
			List<Formula> sortedFormulas = this.GetFormulasInDependencyOrderAndMarkUnresolvableAndDuplicateFormulasWithErrors(
				out allFormulasDictionary, out formulasWithDuplicates, out unresolveableFormulas);

			if (allFormulasDictionary.TryGetValue(namespacedFormulaName, out returnFormula))
			{
				bool pastFormula = false;
				foreach (Formula formula in sortedFormulas)
				{
					if (!pastFormula)
					{
						if (object.ReferenceEquals(formula, returnFormula))
						{
							pastFormula = true;
						}
					}
					else
					{
						// A formula counts as dependent if it names the target or names a
						// referenceable formula already found dependent; non-referenceable
						// dependents are returned but cannot extend the chain. Example: sorted A,
						// B, C where B uses A and C uses B; asking for A yields B, then C.
						if (formula.DependencyIdentifiers.Any(x => x == namespacedFormulaName || namesOfReferenceableFormulasThatDependOnSpecifiedFormula.Contains(x)))
						{
							formulasThatDependOnSpecifiedFormula.Add(formula.NamespacedSymbol, formula);
							if (formula.CanBeReferenced)
							{
								namesOfReferenceableFormulasThatDependOnSpecifiedFormula.Add(formula.NamespacedSymbol);
							}
						}
					}
				}
			}

			// Null when the name is not in the map; the dependents dictionary is then empty.
			return returnFormula;
		}

		/// <summary>
		/// Returns a dictionary mapping namespaced formula symbols to the formula object
		/// Returns the formulas as a list in dependency order:
		/// formula[i] does not depend on any formula list[0..i-1].
		/// Also sets up all error/duplicate messages and messages for unresolveable formulas
		/// </summary>
		/// <param name="allFormulasDictionary">out parameter containing all formulas indexed by the namespace of formula</param>
		/// <param name="formulasWithDuplicates">out parameter containing duplicates</param>
		/// <param name="unresolveableFormulas">out parameter containing formulas which cannot be resolved</param>
		/// <returns> List of formulas in dependency order</returns>
		private List<Formula> GetFormulasInDependencyOrderAndMarkUnresolvableAndDuplicateFormulasWithErrors(
			out Dictionary<string, Formula> allFormulasDictionary,
			out HashSet<string> formulasWithDuplicates,
			out Dictionary<string, Formula> unresolveableFormulas)
		{
			unresolveableFormulas = new Dictionary<string, Formula>(); // Initialize value

			// Get all of the formulas.
			allFormulasDictionary = new Dictionary<string, Formula>(); // Initialize value
			formulasWithDuplicates = new HashSet<string>();

			// A repeated namespaced symbol keeps the first formula in the map, and that formula
			// and every later copy get an error and a dirty flag; formulasWithDuplicates holds the
			// name once.
			foreach (Formula formula in this._formulaProviders.SelectMany(x => x.Formulas))
			{
				string namespacedSymbol = formula.NamespacedSymbol;
				if (allFormulasDictionary.ContainsKey(namespacedSymbol))
				{
					formula.IsDirty = true;
					formula.Error = string.Format(CultureInfo.CurrentCulture, "Another formula already exists with the name '{0}'.", NamespacedSymbolNameToDisplayName(formula.NamespacedSymbol));

					if (formulasWithDuplicates.Add(namespacedSymbol))
					{
						// If this is the first time we've seen this formula, mark the previous formula as an error as well.
						Formula previouslyKnownFormula = allFormulasDictionary[namespacedSymbol];
						previouslyKnownFormula.IsDirty = true;
						previouslyKnownFormula.Error = string.Format(CultureInfo.CurrentCulture, "Another formula already exists with the name '{0}'.", NamespacedSymbolNameToDisplayName(formula.NamespacedSymbol));
					}
				}
				else
				{
					allFormulasDictionary.Add(namespacedSymbol, formula);
				}
			}

			// Sort the formulas based on the order in which we need to evaluate them.
			Dictionary<Formula, HashSet<string>> unresolvedFormulas = new Dictionary<Formula, HashSet<string>>();
			// Kahn-style topological sort: formulas with no dependency identifiers start in the
			// queue, and every other formula maps to the set of identifiers it still waits on.
			Queue<Formula> independentFormulas = new Queue<Formula>();
			foreach (var formula in allFormulasDictionary.Values)
			{
				if (formula.DependencyIdentifiers.Count > 0)
				{
					unresolvedFormulas[formula] = new HashSet<string>(formula.DependencyIdentifiers);
				}
				else
				{
					independentFormulas.Enqueue(formula);
				}
			}

			List<Formula> sortedFormulas = new List<Formula>();

			while (independentFormulas.Count > 0)
			{
				Formula currentFormulaWithNoDependencies = independentFormulas.Dequeue();
				sortedFormulas.Add(currentFormulaWithNoDependencies);

				// Only a referenceable formula can satisfy others, so a non-referenceable one is
				// sorted but releases nothing that depends on it.
				if (currentFormulaWithNoDependencies.CanBeReferenced)
				{
					// The lazy query is enumerated while only the sets inside change; formulas
					// whose sets reach zero are collected and removed from the dictionary
					// afterwards, because removing keys during enumeration would throw.
					IEnumerable<KeyValuePair<Formula, HashSet<string>>> dependentFormulaPairs = unresolvedFormulas
						.Where(x => x.Value.Contains(currentFormulaWithNoDependencies.NamespacedSymbol));
					List<Formula> newlyIndependentFormulas = new List<Formula>();

					foreach (KeyValuePair<Formula, HashSet<string>> dependentFormulaPair in dependentFormulaPairs)
					{
						HashSet<string> remainingDependencies = dependentFormulaPair.Value;
						remainingDependencies.Remove(currentFormulaWithNoDependencies.NamespacedSymbol);
						if (remainingDependencies.Count == 0)
						{
							newlyIndependentFormulas.Add(dependentFormulaPair.Key);
							independentFormulas.Enqueue(dependentFormulaPair.Key);
						}
					}

					foreach (Formula newlyIndependentFormula in newlyIndependentFormulas)
					{
						unresolvedFormulas.Remove(newlyIndependentFormula);
					}
				}
			}

			// Anything left waits on a name that no sorted referenceable formula supplied, or sits
			// on a cycle. Example: A has no dependencies, B uses A, and C uses B and an undefined
			// D; the sort yields A, B, and C gets an error listing D.
			foreach (KeyValuePair<Formula, HashSet<string>> formula in unresolvedFormulas)
			{
				formula.Key.IsDirty = true;
				formula.Key.Error = string.Format(
					CultureInfo.CurrentCulture,
					"This formula has unresolvable references to the following variables: {0}. Verify that these variables are defined in an active specifications file.",
					string.Join(", ", formula.Value.Select(x => NamespacedSymbolNameToDisplayName(x))));
				unresolveableFormulas.Add(formula.Key.NamespacedSymbol, formula.Key);
			}

			return sortedFormulas;
		}

		/// <summary>
		/// Returns namespaced symbol name with default namespace removed if present
		/// </summary>
		/// <param name="namespacedSymbolName">formula name with namespace information</param>
		/// <returns>User viewable name for the formula</returns>
		private static string NamespacedSymbolNameToDisplayName(string namespacedSymbolName)
		{
			// Example: "<DefaultSectionName>.Vdd" displays as "Vdd", while "Other.Vdd" is returned
			// unchanged.
			if (!namespacedSymbolName.StartsWith(Formula.DefaultSectionName + ".", StringComparison.Ordinal))
			{
				return namespacedSymbolName;
			}

			return namespacedSymbolName.Substring(Formula.DefaultSectionName.Length + 1);
		}

		/// <summary>
		/// Prevents the resolver from rebuilding the formulas, for Ex: when a formula is changed
		/// </summary>
		public void IncrementDeferRefresh()
		{
			// Calls nest; each increment needs a matching DecrementDeferRefresh before refreshing
			// resumes.
			this._deferRefreshCount++;
		}

		/// <summary>
		/// Allows the resolver to rebuild the formulas
		/// </summary>
		public void DecrementDeferRefresh()
		{
			// Only the outermost decrement, the one that reaches zero, runs a refresh, and only if
			// Refresh was requested in the meantime.
			this._deferRefreshCount--;

			// We need to refresh now.
			if (this._deferRefreshCount == 0 && this._refreshOccurredWhileDeferred)
			{
				this._refreshOccurredWhileDeferred = false;
				this.Refresh();
			}
		}

		/// <summary>
		/// <para>
		/// Iterates the list of formula providers to find those which have dirty formulas
		/// or dependencies on dirty formulas.
		/// </para>
		/// <para>
		/// Reloads the levels it has found.
		/// </para>
		/// </summary>
		public void Refresh()
		{
			// Locking the shared Lua wrapper serialises whole refreshes, including the deferral
			// check and every Lua call made below.
			lock (ThreadSafeLuaWrapper.Singleton)
			{
				if (this._deferRefreshCount != 0)
				{
					this._refreshOccurredWhileDeferred = true;
					return;
				}

				Dictionary<string, Formula> allFormulasDictionary;
				Dictionary<string, Formula> unresolveableFormulas;
				HashSet<string> formulasWithDuplicates;
				List<Formula> sortedFormulas = this.GetFormulasInDependencyOrderAndMarkUnresolvableAndDuplicateFormulasWithErrors(
					out allFormulasDictionary, out formulasWithDuplicates, out unresolveableFormulas);

				HashSet<Formula> dependentFormulas = new HashSet<Formula>();
				List<Formula> dirtyFormulas = new List<Formula>();

				// Walking in dependency order lets dirtiness spread forward in one pass. Every
				// identifier of a sorted formula is a key in the map, because the sort only
				// releases a formula once each identifier has matched a sorted formula.
				foreach (Formula formula in sortedFormulas)
				{
					if (!formula.IsDirty)
					{
						if (formula.DependencyIdentifiers.Any(x => allFormulasDictionary[x].IsDirty))
						{
							formula.IsDirty = true;
						}
					}

					if (formula.IsDirty)
					{
						dirtyFormulas.Add(formula);

						// Clean formulas referenced by a dirty one are collected so their symbols
						// can be defined in Lua again before the dirty one runs.
						var dependencies = from dependency in formula.DependencyIdentifiers
										   select allFormulasDictionary[dependency] into referencedFormula
										   where !referencedFormula.IsDirty
										   select referencedFormula;
						foreach (Formula referencedFormula in dependencies)
						{
							dependentFormulas.Add(referencedFormula);
						}
					}
				}

				HashSet<string> namespacesSeen = new HashSet<string>();
				// Referenceable formulas with no usable value in this pass; formulas that depend
				// on them get an error instead of being evaluated.
				HashSet<string> namesOfReferenceableFormulasThatCantBeResolved = new HashSet<string>();

				List<Formula> formulasToResolve = new List<Formula>();
				// Clean dependencies are run first, then dirty formulas in dependency order, so
				// each symbol a formula needs exists in Lua before that formula runs.
				formulasToResolve.AddRange(dependentFormulas);
				formulasToResolve.AddRange(dirtyFormulas);

				string luaString;

				foreach (Formula formula in formulasToResolve)
				{
					// Duplicates keep the error set by the sort and are never evaluated.
					if (formula.IsDirty && formula.Error != null && formulasWithDuplicates.Contains(formula.NamespacedSymbol))
					{
						// A formula sharing its name with another formula is registered as un-referenceable,
						// as the other formula sharing this namespace could still be referenced.
						if (formula.CanBeReferenced)
						{
							namesOfReferenceableFormulasThatCantBeResolved.Add(formula.NamespacedSymbol);
						}
					}
					else if (!formula.IsDirty && formula.Error != null)
					{
						// This level is gunked up from an editing session. Pretend it's unreferenceable.
						if (formula.CanBeReferenced)
						{
							namesOfReferenceableFormulasThatCantBeResolved.Add(formula.NamespacedSymbol);
						}
					}
					else if (formula.DependencyIdentifiers.Any(namesOfReferenceableFormulasThatCantBeResolved.Contains))
					{
						// formula depends on a formula that is referenceable but we failed to parse it
						// forcibly set the formula as a non dirty sheet
						formula.IsDirty = false;
						formula.Error = "Formula depends on a formula that could not be evaluated.";
						if (formula.CanBeReferenced)
						{
							namesOfReferenceableFormulasThatCantBeResolved.Add(formula.NamespacedSymbol);
						}
					}
					else if (formula.IsEmpty)
					{
						// Empty formulas that allow it resolve to NaN with no error; otherwise
						// they get an error and block their dependents.
						if (formula.AllowEmpty)
						{
							formula.Value = double.NaN;
							formula.IsDirty = false;
							formula.Error = null;
						}
						else
						{
							formula.IsDirty = false;
							formula.Error = "Formula cannot be empty.";
							if (formula.CanBeReferenced)
							{
								namesOfReferenceableFormulasThatCantBeResolved.Add(formula.NamespacedSymbol);
							}
						}
					}
					else
					{
						// Try to create the section if this is a formula.
						try
						{
							// Each section's Lua table is created once per refresh, before the
							// first formula in that section runs; for section S the statement is
							// "S = {}", and an invalid section name fails here.
							if (namespacesSeen.Add(formula.Section))
							{
								// This replaces any table left by an earlier refresh, so earlier
								// values in the section are gone; this is why clean formulas
								// referenced by dirty ones are run again.
								string luaStringStatement = formula.Section + " = {}" + Environment.NewLine;
								ThreadSafeLuaWrapper.Singleton.DoString(luaStringStatement);
							}
						}
						catch (Exception)
						{
							formula.IsDirty = false;
							formula.Error = string.Format(CultureInfo.CurrentCulture, "Invalid section name: {0}.", formula.Section);
							if (formula.CanBeReferenced)
							{
								namesOfReferenceableFormulasThatCantBeResolved.Add(formula.NamespacedSymbol);
							}

							continue;
						}

						try
						{
							// Dirty formulas run their expression, while clean ones run with their
							// current value, which defines the symbol again without recomputing
							// it.
							luaString = (formula.IsDirty ?
								formula.GenerateLuaString() :
								formula.GenerateLuaStringWithCurrentValue()) +
								Environment.NewLine;

							// Explcitly catch matched operators '--' and '++' so that they won't silently fail
							if (formula.IsDirty)
							{
								if (luaString.Contains("--"))
								{
									throw new Exception("Invalid operator; '--' not supported.");
								}
								else if (luaString.Contains("++"))
								{
									throw new Exception("Invalid operator; '++' not supported.");
								}
							}

							ThreadSafeLuaWrapper.Singleton.DoString(luaString);

							// Only dirty formulas take a new value, read back by namespaced
							// symbol; clean ones were run just to define their symbol.
							if (formula.IsDirty)
							{
								formula.Value = ThreadSafeLuaWrapper.Singleton.GetNumber(formula.NamespacedSymbol);
								formula.IsDirty = false;
								formula.Error = null;
							}
						}
						catch (Exception ex)
						{
							// Strips the interpreter's leading chunk-and-line prefix from the
							// message, e.g. "[string "chunk"]:1: attempt to ..." becomes "attempt
							// to ...".
							Regex lineRegex = new Regex(@"\A\[string ""chunk""\]:\d+:\s*");
							string lessVerboseExceptionMessage = lineRegex.Replace(ex.Message, string.Empty);
							// IsDirty is cleared on every failure path as well, so a failing
							// formula is not retried until something marks it dirty again.
							formula.IsDirty = false;
							formula.Error = string.Format(CultureInfo.CurrentCulture, "The following error occurred while evaluating this formula: {0}", lessVerboseExceptionMessage);
							if (formula.CanBeReferenced)
							{
								namesOfReferenceableFormulasThatCantBeResolved.Add(formula.NamespacedSymbol);
							}
						}
					}
				}
			}
		}
	}
}
