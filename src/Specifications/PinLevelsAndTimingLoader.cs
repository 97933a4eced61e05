/*
 * Loads specifications files, pin levels and timing sheets, DUT bring-up files, a pin map and TDR
 * files through injected loaders. It keeps the formula-bearing ones registered with one
 * FormulaResolver, so formulas in sheets can resolve constants from specifications files. Each
 * load registers its provider with the resolver, refreshing at once, and records it in a
 * dictionary keyed by path, sheet name or file name. Get methods look up by that same key, and
 * Unload methods reverse both steps. Loading an existing key again throws, and a multi-sheet load
 * that fails partway removes the sheets it had already added.
 */
namespace NationalInstruments.Semiconductor.Specifications
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;

	/// <summary>
	/// PinLevels and Timing Loader to load Pin Level Files and Timing Files
	/// </summary>
	public class PinLevelsAndTimingLoader
	{
		#region Fields

		/// <summary>
		/// Keyed by file path compared case-insensitively, so one path written in different casing
		/// counts as the same file.
		/// </summary>
		private readonly Dictionary<string, Specifications> _loadedSpecificationsFiles = new Dictionary<string, Specifications>(StringComparer.OrdinalIgnoreCase);

		private readonly ISpecificationsFileLoader _specificationsFileLoader;

		private readonly IPinLevelsFileLoader _pinLevelsFileLoader;

		private readonly ITimingFileLoader _timingFileLoader;

		private readonly IPinMapLoader _pinMapLoader;

		private readonly ITdrFileLoader _tdrFileLoader;

		private readonly IDutBringupFileLoader _dutBringupFileLoader;

		/// <summary>
		/// Shared by every provider loaded here; formulas from all loaded files resolve against one
		/// another through it.
		/// </summary>
		private readonly FormulaResolver _formulaResolver;

		/// <summary>
		/// Keyed by sheet name with the default case-sensitive comparer, unlike the specifications
		/// and DUT bring-up dictionaries.
		/// </summary>
		private readonly Dictionary<string, PinLevelsSheetFormulaProvider> _loadedLevelSheets = new Dictionary<string, PinLevelsSheetFormulaProvider>();

		private readonly Dictionary<string, TimingSheetFormulaProvider> _loadedTimingSheets = new Dictionary<string, TimingSheetFormulaProvider>();

		/// <summary>
		/// Keyed by file name without directory or extension, case-insensitively, so files with the
		/// same name in two folders count as one.
		/// </summary>
		private readonly Dictionary<string, DutBringupFormulaProvider> _loadedDutBringupConfigurations = new Dictionary<string, DutBringupFormulaProvider>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Null until LoadPinMap runs and again after UnloadPinMap; at most one pin map is held.
		/// </summary>
		private PinMap _pinMap;

		#endregion

		#region Constructors

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public PinLevelsAndTimingLoader()
			: this(new SpecificationsFileLoader(), new PinLevelsFileLoader(), new TimingFileLoader(), new PinMapLoader(), new TdrFileLoader(), new DutBringupFileLoader(), new FormulaResolver())
		{
		}

		/// <summary>
		/// Constructor taking the file loaders and the formula resolver to use.
		/// </summary>
		/// <param name="specsFileLoader">An instance of a <see cref="SpecificationsFileLoader"/></param>
		/// <param name="pinLevelFileLoader">An instance of a presumably mocked <see cref="PinLevelsFileLoader"/></param>
		private PinLevelsAndTimingLoader(ISpecificationsFileLoader specsFileLoader, IPinLevelsFileLoader pinLevelFileLoader, ITimingFileLoader timingFileLoader, IPinMapLoader pinMapLoader, ITdrFileLoader tdrFileLoader, IDutBringupFileLoader dutBringupFileLoader, FormulaResolver formulaResolver)
		{
			this._specificationsFileLoader = specsFileLoader;
			this._pinLevelsFileLoader = pinLevelFileLoader;
			this._timingFileLoader = timingFileLoader;
			this._pinMapLoader = pinMapLoader;
			this._tdrFileLoader = tdrFileLoader;
			this._dutBringupFileLoader = dutBringupFileLoader;
			this._formulaResolver = formulaResolver;
		}

		#endregion

		#region Loaders

		/// <summary>
		/// Each factory sets only the loaders it is given and leaves the rest null, so only the
		/// matching Load methods can be used on the result; loading specifications also needs
		/// specsFileLoader.
		/// </summary>
		internal static PinLevelsAndTimingLoader CreateWithPinLevelsFileLoader(IPinLevelsFileLoader pinLevelFileLoader, ISpecificationsFileLoader specsFileLoader = null)
		{
			return new PinLevelsAndTimingLoader(specsFileLoader, pinLevelFileLoader, null, null, null, null, new FormulaResolver());
		}

		internal static PinLevelsAndTimingLoader CreateWithTimingFileLoader(ITimingFileLoader timingFileLoader, ISpecificationsFileLoader specsFileLoader = null)
		{
			return new PinLevelsAndTimingLoader(specsFileLoader, null, timingFileLoader, null, null, null, new FormulaResolver());
		}

		internal static PinLevelsAndTimingLoader CreateWithDutBringupFileLoader(IDutBringupFileLoader dutBringupFileLoader, ISpecificationsFileLoader specsFileLoader = null)
		{
			return new PinLevelsAndTimingLoader(specsFileLoader, null, null, null, null, dutBringupFileLoader, new FormulaResolver());
		}

		/// <summary>
		/// Load an HW session file
		/// </summary>
		/// <param name="specsFilePath">Path to specs file to load</param>
		public void LoadSpecificationsFile(string specsFilePath)
		{
			// The file is parsed, checked against symbols of already loaded files, recorded, and
			// only then registered; the dictionary Add throws if this path is already loaded,
			// before the resolver is touched.
			Specifications specifications = this._specificationsFileLoader.LoadSpecificationsFile(specsFilePath);

			this.CheckForDuplicateSpecifications(specifications, specsFilePath);

			this._loadedSpecificationsFiles.Add(specsFilePath, specifications);

			// Registering with refresh evaluates the new constants and re-resolves formulas in
			// loaded sheets that were waiting on them.
			this._formulaResolver.AddFormulaProvider(specifications, true);
		}

		private void CheckForDuplicateSpecifications(Specifications specifications, string specificationsFilePath)
		{
			// Clashes are checked only against other specifications files. Example: if a loaded
			// file defines "S.Vdd" and the new one does too, loading fails naming "S.Vdd" and
			// nothing changes.
			HashSet<string> specificationsSymbols = new HashSet<string>(specifications.Formulas.Select(x => x.NamespacedSymbol));
			foreach (Formula loadedFormula in this._loadedSpecificationsFiles.SelectMany(x => x.Value.Formulas))
			{
				if (specificationsSymbols.Contains(loadedFormula.NamespacedSymbol))
				{
					throw new FileLoadException(string.Format("Failed to load specifications file {0}. Found duplicate symbol '{1}'", specificationsFilePath, loadedFormula.NamespacedSymbol));
				}
			}
		}

		/// <summary>
		/// Load an HW session file
		/// </summary>
		/// <param name="pinLevelsFilePath">Path to pin levels file to load</param>
		/// <returns>The sheet names of the sheets loaded from the given file</returns>
		public string[] LoadPinLevelsFile(string pinLevelsFilePath)
		{
			// All sheets are read and wrapped before any is registered, so a read failure leaves
			// the loader unchanged.
			PinLevelsSheetFormulaProvider[] pinLevelSheets = this._pinLevelsFileLoader.LoadPinLevelsFile(pinLevelsFilePath).Select(x => new PinLevelsSheetFormulaProvider(x)).ToArray();

			List<string> loadedSheetNames = new List<string>();
			try
			{
				foreach (var formulaPinLevelsSheet in pinLevelSheets)
				{
					// A sheet with no name takes the file's name without its extension.
					string pinLevelsSheetName = string.IsNullOrEmpty(formulaPinLevelsSheet.FormulaBasedPinLevelsSheet.Name) ?
						Path.GetFileNameWithoutExtension(pinLevelsFilePath) :
						formulaPinLevelsSheet.FormulaBasedPinLevelsSheet.Name;

					// A name already present, whether from an earlier file or an earlier sheet in
					// this same file, aborts the load.
					if (this._loadedLevelSheets.ContainsKey(pinLevelsSheetName))
					{
						throw new FileLoadException(string.Format("Failed to load pin levels file {0}. The pin levels sheet '{1}' was already loaded.", pinLevelsFilePath, pinLevelsSheetName));
					}

					// Each sheet is registered, refreshing the resolver, before it is recorded
					// under its name.
					this._formulaResolver.AddFormulaProvider(formulaPinLevelsSheet, true);
					this._loadedLevelSheets.Add(pinLevelsSheetName, formulaPinLevelsSheet);

					loadedSheetNames.Add(pinLevelsSheetName);
				}
			}
			catch (Exception)
			{
				// Only sheets added by this call are unloaded, so sheets from earlier files stay;
				// the exception is then rethrown. Example: sheets A, B, A in one file add A and B,
				// fail on the second A, then remove A and B.
				foreach (var sheetName in loadedSheetNames)
				{
					this.UnloadPinLevelsSheet(sheetName);
				}

				throw;
			}

			return loadedSheetNames.ToArray();
		}

		/// <summary>
		/// Load an HW session file
		/// </summary>
		/// <param name="timingFilePath">Path to Timing file to load</param>
		/// <returns>The sheet names of the sheets loaded from the given file</returns>
		public string[] LoadTimingFile(string timingFilePath)
		{
			// Same flow as LoadPinLevelsFile: read every sheet, name unnamed ones after the file,
			// register each with a refresh, and undo this call's sheets on failure.
			TimingSheetFormulaProvider[] timingSheets = this._timingFileLoader.LoadTimingFile(timingFilePath).Select(x => new TimingSheetFormulaProvider(x)).ToArray();

			List<string> loadedSheetNames = new List<string>();
			try
			{
				foreach (var formulaTimingSheet in timingSheets)
				{
					string timingSheetName = string.IsNullOrEmpty(formulaTimingSheet.FormulaBasedTimingSheet.Name) ?
						Path.GetFileNameWithoutExtension(timingFilePath) :
						formulaTimingSheet.FormulaBasedTimingSheet.Name;

					if (this._loadedTimingSheets.ContainsKey(timingSheetName))
					{
						throw new FileLoadException(string.Format("Failed to load timing file {0}. The timing sheet '{1}' was already loaded.", timingFilePath, timingSheetName));
					}

					this._formulaResolver.AddFormulaProvider(formulaTimingSheet, true);
					this._loadedTimingSheets.Add(timingSheetName, formulaTimingSheet);
					loadedSheetNames.Add(timingSheetName);
				}
			}
			catch (Exception)
			{
				foreach (var sheetName in loadedSheetNames)
				{
					this.UnloadTimingSheet(sheetName);
				}

				throw;
			}

			return loadedSheetNames.ToArray();
		}

		/// <summary>
		/// Load an HW session file
		/// </summary>
		/// <param name="pinMapPath">Path to a pin map file to load</param>
		public void LoadPinMap(string pinMapPath)
		{
			// A second pin map is refused until UnloadPinMap clears the current one.
			if (this._pinMap != null)
			{
				throw new FileLoadException("Pin map file already loaded. Only one pin map file can be loaded at a time.");
			}

			this._pinMap = this._pinMapLoader.LoadPinMap(pinMapPath);
		}

		/// <summary>
		/// Load an TDR configuration file
		/// </summary>
		/// <param name="tdrFilePath">Path to a TDR configuration file to load</param>
		public TdrConfiguration LoadTdr(string tdrFilePath)
		{
			// TDR configurations are returned directly and not tracked, so they have no Get or
			// Unload counterpart.
			return this._tdrFileLoader.LoadTdrFile(tdrFilePath);
		}

		/// <summary>
		/// Load a DUT Bring-up file
		/// </summary>
		/// <param name="dutBringupFilePath">Path to the DUT Bring-up file to load</param>
		public FormulaBasedDutBringupConfiguration LoadDutBringup(string dutBringupFilePath)
		{
			// The key is checked before the file is read, so a repeated name fails without loading
			// anything.
			string fileNameWithoutPath = Path.GetFileNameWithoutExtension(dutBringupFilePath);
			if (this._loadedDutBringupConfigurations.ContainsKey(fileNameWithoutPath))
			{
				throw new FileLoadException(string.Format("Failed to load DUT Bring-up file {0}. It was already loaded.", dutBringupFilePath));
			}

			FormulaBasedDutBringupConfiguration dutBringupConfiguration = this._dutBringupFileLoader.LoadDutBringupFile(dutBringupFilePath);
			DutBringupFormulaProvider dutBringupFormulaProvider = new DutBringupFormulaProvider(dutBringupConfiguration);
			// Registered with the resolver before being recorded; later Get and Unload calls use
			// this extension-less file name as the key.
			this._formulaResolver.AddFormulaProvider(dutBringupFormulaProvider, true);
			this._loadedDutBringupConfigurations.Add(fileNameWithoutPath, dutBringupFormulaProvider);
			return dutBringupConfiguration;
		}

		/// <summary>
		/// Get a concrete Pin Levels Sheet. Can only get pin levels sheets that have been successfully loaded.
		/// </summary>
		/// <param name="pinLevelsSheetName">The name of the pin levels sheet.</param>
		/// <returns>An instance of <see cref="IPinLevelsSheet"/></returns>
		public IPinLevelsSheet GetPinLevelsSheet(string pinLevelsSheetName)
		{
			// An unknown name throws FileLoadException through the lookup below.
			return this.GetPinLevelsSheetFormulaProvider(pinLevelsSheetName).PinLevelsSheet;
		}

		/// <summary>
		/// Get a concrete Pin Levels Sheet that is loaded
		/// </summary>
		/// <param name="pinLevelsSheetName">pin levels sheet name</param>
		/// <returns>An instance of <see cref="PinLevelsSheetFormulaProvider"/></returns>
		private PinLevelsSheetFormulaProvider GetPinLevelsSheetFormulaProvider(string pinLevelsSheetName)
		{
			PinLevelsSheetFormulaProvider pinLevelsSheet;
			if (this._loadedLevelSheets.TryGetValue(pinLevelsSheetName, out pinLevelsSheet))
			{
				return pinLevelsSheet;
			}

			throw new FileLoadException(string.Format("The pin levels sheet '{0}' has not been loaded.", pinLevelsSheetName));
		}

		/// <summary>
		/// Get a concrete Timing Sheet.
		/// </summary>
		/// <param name="timingSheetName">Timing sheet name</param>
		/// <returns>An instance of <see cref="ITimingSheet"/></returns>
		public ITimingSheet GetTimingSheet(string timingSheetName)
		{
			return this.GetTimingSheetFormulaProvider(timingSheetName).TimingSheet;
		}

		/// <summary>
		/// Get a concrete Timing Sheet that is loaded
		/// </summary>
		/// <param name="timingSheetName">timing sheet name</param>
		/// <returns>An instance of <see cref="TimingSheetFormulaProvider"/></returns>
		private TimingSheetFormulaProvider GetTimingSheetFormulaProvider(string timingSheetName)
		{
			TimingSheetFormulaProvider timingSheet;
			if (this._loadedTimingSheets.TryGetValue(timingSheetName, out timingSheet))
			{
				return timingSheet;
			}

			throw new FileLoadException(string.Format("The timing sheet '{0}' has not been loaded.", timingSheetName));
		}

		/// <summary>
		/// Get a concrete DutBringupConfiguration sheet that is loaded
		/// </summary>
		/// <param name="dutBringupFileName">DUT Bring-up file name</param>
		/// <returns>An instance of <see cref="FormulaBasedDutBringupConfiguration"/></returns>
		public FormulaBasedDutBringupConfiguration GetDutBringupConfiguration(string dutBringupFileName)
		{
			return this.GetDutBringupFormulaProvider(dutBringupFileName).FormulaBasedDutBringup;
		}

		/// <summary>
		/// Get a concrete Dut Bring Up File that is loaded
		/// </summary>
		/// <param name="dutBringupFileName">DUT Bring-up file name</param>
		/// <returns>An instance of <see cref="DutBringupFormulaProvider"/></returns>
		private DutBringupFormulaProvider GetDutBringupFormulaProvider(string dutBringupFileName)
		{
			DutBringupFormulaProvider dutBringupConfiguration;
			if (this._loadedDutBringupConfigurations.TryGetValue(dutBringupFileName, out dutBringupConfiguration))
			{
				return dutBringupConfiguration;
			}

			throw new FileLoadException(string.Format("The DUT Bring-up file '{0}' has not been loaded.", dutBringupFileName));
		}

		/// <summary>
		/// Unload an HW session file
		/// </summary>
		/// <param name="specsFilePath">Path to specs file to unload</param>
		public void UnloadSpecificationsFile(string specsFilePath)
		{
			Specifications specifications;
			// The provider is removed from the resolver, which may refresh, before the path is
			// forgotten; an unknown path throws instead.
			if (this._loadedSpecificationsFiles.TryGetValue(specsFilePath, out specifications))
			{
				this._formulaResolver.RemoveFormulaProvider(specifications, true);
				this._loadedSpecificationsFiles.Remove(specsFilePath);
				return;
			}

			throw new FileLoadException(string.Format("The specifications file '{0}' has not been loaded.", specsFilePath));
		}

		/// <summary>
		/// Unload part of the HW Session file
		/// </summary>
		/// <param name="pinLevelsSheetName">Name of the pin levels sheet to unload</param>
		public void UnloadPinLevelsSheet(string pinLevelsSheetName)
		{
			// The lookup throws FileLoadException for an unknown name, which leaves everything
			// unchanged; LoadPinLevelsFile also uses this method to undo a failed load.
			PinLevelsSheetFormulaProvider sheet = this.GetPinLevelsSheetFormulaProvider(pinLevelsSheetName);
			this._formulaResolver.RemoveFormulaProvider(sheet, true);
			this._loadedLevelSheets.Remove(pinLevelsSheetName);
		}

		/// <summary>
		/// Unload part of the HW Session file
		/// </summary>
		/// <param name="timingSheetName">Name of the timing sheet to unload</param>
		public void UnloadTimingSheet(string timingSheetName)
		{
			TimingSheetFormulaProvider sheet = this.GetTimingSheetFormulaProvider(timingSheetName);
			this._formulaResolver.RemoveFormulaProvider(sheet, true);
			this._loadedTimingSheets.Remove(timingSheetName);
		}

		/// <summary>
		/// Unload part of the HW Session file
		/// </summary>
		/// <param name="dutBringupFileName">Name of the DUT Bring-up file</param>
		public void UnloadDutBringup(string dutBringupFileName)
		{
			// Expects the extension-less file name that LoadDutBringup used as the key, not the
			// full path.
			DutBringupFormulaProvider configuration = this.GetDutBringupFormulaProvider(dutBringupFileName);
			this._formulaResolver.RemoveFormulaProvider(configuration, true);
			this._loadedDutBringupConfigurations.Remove(dutBringupFileName);
		}

		/// <summary>
		/// Unload part of the HW Session file
		/// </summary>
		public void UnloadPinMap()
		{
			// Clearing the field lets LoadPinMap accept a new file.
			this._pinMap = null;
		}

		/// <summary>
		/// Get the pin map for the currently loaded HW config file.
		/// </summary>
		/// <returns>the loaded pin map</returns>
		public IPinMap GetPinMap()
		{
			if (this._pinMap == null)
			{
				throw new FileLoadException(Properties.Resources.NoLoadedPinMap);
			}

			return this._pinMap;
		}

		/// <summary>
		/// Get the pin map in COM object form for the currently loaded HW config file.
		/// </summary>
		/// <returns>A instance of <see cref="IComPinMap"/></returns>
		public IComPinMap GetComPinMap()
		{
			// The same loaded PinMap object serves both the IPinMap and the IComPinMap view.
			if (this._pinMap == null)
			{
				throw new FileLoadException(Properties.Resources.NoLoadedPinMap);
			}

			return this._pinMap;
		}

		#endregion
	}
}
