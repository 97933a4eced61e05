namespace NationalInstruments.Semiconductor.Specifications
{
	/// <summary>
	/// Null object for <see cref="IFormulaReference"/>
	/// </summary>
	public class NullFormulaReference : IFormulaReference
	{
		/// <summary>
		/// Gets the formula reference with no units information.
		/// </summary>
		/// <value> The formula reference without any units information.</value>
		public string DefinitionWithNoUnits
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets the formula reference with no units information and namespaced identifier
		/// </summary>
		/// <value> The formula reference without any units information.</value>
		public string DefinitionWithNoUnitsAndNamespacedIdentifiers
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets or sets the formula reference mathematical definition.
		/// Definition mostly has "X(VDD)" lua string or empty string "" or NaN
		/// </summary>
		/// <value> The formula reference definition.</value>
		public string Definition
		{
			get
			{
				return string.Empty;
			}

			// Assignments are ignored, so reading back after a set still gives an empty string.
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the formula reference comment.
		/// Comment can have a string reference to the formula or empty
		/// </summary>
		/// <value> The formula reference comment.</value>
		public string Comment
		{
			get
			{
				return string.Empty;
			}

			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the formula reference symbol.
		/// Symbol is an optional identifier associated with a referencable formula (used so that a formula can depend on the defition of the symbol)
		/// </summary>
		/// <value>Formula reference symbol.</value>
		public string NamespacedSymbol
		{
			get
			{
				return string.Empty;
			}

			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the formula reference symbol.
		/// Symbol is an optional identifier associated with a referenceable formula (used so that a formula can depend on the definition of the symbol)
		/// </summary>
		/// <value>Formula reference symbol.</value>
		public string Symbol
		{
			get
			{
				return string.Empty;
			}

			set
			{
			}
		}

		/// <summary>
		/// Gets the formula reference value.
		/// Value can be empty if the formula was not successfully resolved.
		/// </summary>
		/// <value>Formula reference value.</value>
		public double Value
		{
			get
			{
				// Returns 0.0, not NaN, so callers cannot use NaN to detect that no formula is
				// behind this reference.
				return 0.0;
			}
		}

		/// <summary>
		/// Gets or sets the section.
		/// Section is a name space for this formula.
		/// </summary>
		/// <value>Namespace section.</value>
		public string Section
		{
			get
			{
				return string.Empty;
			}

			set
			{
			}
		}
	}
}
