using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Resources;
using System.Text;
using System.Windows.Forms;

namespace DotSpatial.Plugins.PelsaVex
{
	/// <summary>
	/// ComboBox for Selecting Enum Values
	/// </summary>
	[DefaultEvent("SelectedIndexChanged")]
    public class EnumToolStripComboBox : ToolStripComboBox, ISupportInitialize
    {
		#region events
		private event EventHandler _selectedIndexChanged;
		#endregion

		#region private data storage
		bool _multipleSelect;
		Type _enumType;
		IList<object> _subset;
		ResourceManager _resourceManager;

		bool _initializing;
		object _selectedValue;
		IList<object> _selectedValues;
		List<object> _comboBoxValues;

        #endregion

        #region public methods

        /// <summary>
        /// Creates a new enum combo box
        /// </summary>
        public EnumToolStripComboBox()
		{
			_initializing = false;
			_multipleSelect = false;
			_comboBoxValues = new List<object>();

			KeyDown += comboBox_KeyDown;
			SelectedIndexChanged += comboBox1_SelectedIndexChanged;
		}

        #endregion

        #region public properties
        /// <summary>
        /// a valid if selecting multiple values is accepted
        /// </summary>
        [Category("Heureka")]
		[Description("a value indicating if selection of multiple values is valid or not")]
		[DefaultValue(false)]
		public bool MultipleSelect
		{
			get { return _multipleSelect; }
			set
			{
				_multipleSelect = value;
				loadComboBox();
			}
		}

		/// <summary>
		/// Type of values to show in the combobox
		/// </summary>
		[Category("Heureka")]
        [Description("the type to show in the combo box")]
        [Browsable(false)]
        public Type EnumType
		{
			get { return _enumType; }
			set
			{
				if (value != null && !value.IsEnum)
				{
					throw new ArgumentException("Value must be an enum");
				}
				_enumType = value;
				_subset = null;
				loadComboBox();
			}
		}

		/// <summary>
		/// a specific subset of values to use in combobox
		/// </summary>
        [Category("Heureka")]
		[Description("the type to show in the combo box")]
		public IList<object> Subset
		{
			get { return _subset; }
			set
			{
				_subset = value;
				loadComboBox();
			}
		}
		
        /// <summary>
        /// Resource(locale) manager to use to look up localized texts
        /// </summary>
        [Category("Heureka")]
        [Description("the type to show in the combo box")]
        public ResourceManager ResourceManager
		{
			get { return _resourceManager; }
			set
			{
				_resourceManager = value;
				loadComboBox();
			}
		}

		/// <summary>
		/// the selected values
		/// </summary>
		[Category("Heureka")]
        [Description("Selected values")]
        public IList<object> SelectedValues
		{
			get
			{
				if (_selectedValues != null)
				{
					return _selectedValues;
				}
				if (_selectedValue != null)
				{
					return new object[] {_selectedValue};
				}
				return null;
			}
			set
			{
				clearMultiSelection();
				_selectedValue = null;
				SelectedIndex = -1;
				_selectedValues = value;
			}
		}

		/// <summary>
		/// the selected value
		/// </summary>
		[Category("Heureka")]
        [Description("Selected values")]
        public object SelectedValue
		{
			get
			{
				if (_selectedValues != null && _selectedValues.Count > 0)
				{
					return _selectedValues[0];
				}
				if (_selectedValue != null)
				{
					return _selectedValue;
				}
				return null;
			}
			set
			{
				_selectedValue = value;
				clearMultiSelection();
				if (_comboBoxValues != null)
				{
					if (_selectedValue != null && _comboBoxValues.Contains(_selectedValue))
					{
						SelectedIndex = _comboBoxValues.IndexOf(_selectedValue);
					}
					else
					{
						_selectedValue = null;
						SelectedIndex = -1;
					}
				}
			}
		}
        
		/// <summary>
		/// Compares against the stored values, not the displayed texts.
		/// </summary>
		public bool ContainsValue(object value) {
			return _comboBoxValues.Contains(value);
		}
		/// <summary>
		/// Adds a new item to the combobox
		/// </summary>
		/// <param name="name">Name of the item to put in the combobox</param>
		/// <param name="value">Value of the items</param>
		public void AddItem(string name, object value)
		{
			Items.Add(name);
			_comboBoxValues.Add(value);
		}

		/// <summary>
		/// Adds a new item to the combobox at a certain position
		/// </summary>
		/// <param name="name">Name of the item to put in the combobox</param>
		/// <param name="value">Value of the items</param>
		/// <param name="pos">Position to insert the item at</param>
		public void AddItem(string name, object value, int pos)
		{
			// Items and values are inserted at the same position so that index i of one always
			// matches index i of the other.
			Items.Insert(pos, name);
			_comboBoxValues.Insert(pos, value);
		}

		#endregion

		#region private methods
		private void clearMultiSelection()
		{
			if (_comboBoxValues != null && _comboBoxValues.Count > 0)
			{
				// This only acts when the whole multi-value list was itself added as a single
				// item. That item is removed from both the values and the displayed texts.
				if (_selectedValues != null && _comboBoxValues.Contains(_selectedValues))
				{
					int pos = _comboBoxValues.IndexOf(_selectedValues);
					_comboBoxValues.RemoveAt(pos);
					Items.RemoveAt(pos);
					_selectedValues = null;
				}
			}
		}

		/// <summary>
		/// Does nothing between BeginInit and EndInit, so designer-set properties rebuild the list
		/// only once. With no enum type, the box stays empty and disabled.
		/// </summary>
		private void loadComboBox()
		{
			if (_initializing)
			{
				return;
			}

            Items.Clear();
			_comboBoxValues.Clear();
				
			if (_enumType == null)
			{
				Enabled = false;
				return;
			}
			Enabled = true;

			// An empty subset means all values. The subset is filled in here, so a later change of
			// ResourceManager keeps this list.
			if (_subset == null || _subset.Count == 0)
			{
			    Array values = Enum.GetValues(_enumType);
                _subset = new object[values.Length];
                values.CopyTo((Array)_subset, 0);
			}

			foreach (object value in _subset)
			{
				// The check uses the exact type, so boxed integers are rejected even when they are
				// valid enum values.
				if (value.GetType() != _enumType)
				{
					throw new ArgumentException("subset contains value(s) of wrong type");
				}
				string displayName = Enum.GetName(_enumType, value);

                //look for the display attribute
			    bool hasDisplay = false;
			    // Text priority: a Display attribute name wins. Otherwise the converter's
			    // localized text is used, then the resource entry "EnumName_MemberName", then the
			    // plain member name.
			    var fi = _enumType.GetMember(value.ToString());
			    if (fi.Length > 0) {
			        var attrs = fi[0].GetCustomAttributes(typeof(DisplayAttribute), false);
			        if (attrs.Length > 0) {
			            displayName =((DisplayAttribute) attrs[0]).Name;
			            hasDisplay = true;
			        }
			    }

			    var text = ResourceEnumConverter.ConvertToString(value as Enum);

			    if (string.IsNullOrEmpty(text)) {
			        if (_resourceManager != null) {
			            string lookup = _enumType.Name + "_" + displayName;
			            string localizedName = _resourceManager.GetString(lookup);
			            if (!string.IsNullOrEmpty(localizedName)) {
			                text = localizedName;
			            }
			        }
			    }
			    if (!hasDisplay && !string.IsNullOrEmpty(text)) {
			        displayName = text;
			    }

                Items.Add(displayName);
				_comboBoxValues.Add(value);
			}
		}

		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Treats out-of-range indexes as no selection. Note that Count itself still passes
			// this check.
			if (SelectedIndex == -1 || SelectedIndex > _comboBoxValues.Count || _enumType == null)
			{
				_selectedValue = null;
				_selectedValues = null;
				return;
			}

			object value = _comboBoxValues[SelectedIndex];
			// A value that is a list stands for a multi-selection entry, so it fills
			// _selectedValues instead of _selectedValue.
			var iList = value as IList<object>;
			if (iList != null)
			{
				_selectedValues = iList;
				_selectedValue = null;
			}
			else
			{
				_selectedValues = null;
				_selectedValue = value;
			}
			if (_selectedIndexChanged != null)
			{
				_selectedIndexChanged(this, EventArgs.Empty);
			}
		}

		private void comboBox_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Delete) {
				// Pressing Delete clears the selection.
				SelectedValues = new List<object>();
			} 
		}
		#endregion

		/// <summary>
		/// Selects the item whose value equals the given one
		/// </summary>
		/// <param name="item">Value of the item to select</param>
		public void SetSelectedItem(object item) {
			// The first equal value wins. If nothing matches, the selection is left unchanged.
			for (var i = 0; i < _comboBoxValues.Count; i++) {
				var o = _comboBoxValues[i];
				if (o.Equals(item)) {
					SelectedIndex = i;
					break;
				}
			}
		}

		public void BeginInit() {
			_initializing = true;
		}

		public void EndInit() {
			_initializing = false;
			loadComboBox();
		}
	}
}
