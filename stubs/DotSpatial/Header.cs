// A plain stand-in for DotSpatial.Controls.Header (DotSpatial's header items and tool strip header): own code, not the maker's.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DotSpatial.Controls.Header
{
    /// <summary>An item of the header.</summary>
    public abstract class ActionItem
    {
        /// <summary>The item's key.</summary>
        public string Key { get; set; }

        /// <summary>The key of the tab it goes to.</summary>
        public string RootKey { get; set; }

        /// <summary>The text shown.</summary>
        public string Caption { get; set; }

        /// <summary>The caption of its group.</summary>
        public string GroupCaption { get; set; }
    }

    /// <summary>A button.</summary>
    public class SimpleActionItem : ActionItem
    {
        /// <summary>Makes a button item running clickEventHandler.</summary>
        public SimpleActionItem(string rootKey, string caption, EventHandler clickEventHandler)
        {
            RootKey = rootKey; Caption = caption; ClickEventHandler = clickEventHandler;
        }

        /// <summary>Runs on a click.</summary>
        public EventHandler ClickEventHandler { get; }

        /// <summary>The small image.</summary>
        public Image SmallImage { get; set; }

        /// <summary>The large image.</summary>
        public Image LargeImage { get; set; }
    }

    /// <summary>A drop-down list.</summary>
    public class DropDownActionItem : ActionItem
    {
        private object _selectedItem;

        /// <summary>Whether the text can be typed in.</summary>
        public bool AllowEditingText { get; set; }

        /// <summary>The width in pixels.</summary>
        public int Width { get; set; }

        /// <summary>The items listed.</summary>
        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();

        /// <summary>The selected item; setting it selects it in the drop-down.</summary>
        public object SelectedItem
        {
            get => _selectedItem;
            set { _selectedItem = value; SelectedItemSet?.Invoke(value); }
        }

        /// <summary>Raised when an item is selected in the drop-down.</summary>
        public event EventHandler SelectedValueChanged;

        /// <summary>Raised when SelectedItem is set.</summary>
        internal event Action<object> SelectedItemSet;

        /// <summary>Takes the drop-down's pick; raises SelectedValueChanged.</summary>
        internal void OnSelected(object item)
        {
            _selectedItem = item;
            SelectedValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The header the plug-ins add items to.</summary>
    public interface IHeaderControl
    {
        /// <summary>Adds an item; gives the control made for it.</summary>
        object Add(ActionItem item);

        /// <summary>Removes the items the calling assembly added.</summary>
        void RemoveAll();
    }

    /// <summary>A header on a tool strip.</summary>
    public class ToolStripHeaderControl : IHeaderControl
    {
        #region Fields

        private readonly ToolStrip _strip;
        private readonly List<KeyValuePair<ToolStripItem, Assembly>> _added = new List<KeyValuePair<ToolStripItem, Assembly>>();

        #endregion

        /// <summary>Makes a header on the strip.</summary>
        public ToolStripHeaderControl(ToolStrip strip) { _strip = strip; }

        #region Methods

        /// <summary>Adds a button or, for a DropDownActionItem, a combo; gives it.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Add(ActionItem item)
        {
            ToolStripItem made = item is DropDownActionItem dropDown
                ? new HeaderComboBox(dropDown)
                : MakeButton((SimpleActionItem)item);
            _strip.Items.Add(made);
            _strip.PerformLayout();
            _added.Add(new KeyValuePair<ToolStripItem, Assembly>(made, Assembly.GetCallingAssembly()));
            return made;
        }

        /// <summary>Removes the items that the calling assembly added.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveAll()
        {
            var caller = Assembly.GetCallingAssembly();
            foreach (var added in _added.FindAll(a => a.Value == caller))
            {
                _strip.Items.Remove(added.Key);
                _added.Remove(added);
            }
        }

        private static ToolStripButton MakeButton(SimpleActionItem item) =>
            new ToolStripButton(item.Caption, item.SmallImage, item.ClickEventHandler, item.Key ?? item.Caption)
            {
                DisplayStyle = ToolStripItemDisplayStyle.ImageAndText,
                ToolTipText = item.Caption
            };

        #endregion

        /// <summary>
        /// The combo of a DropDownActionItem, in step with its Items and SelectedItem. As on Windows, under Mono
        /// too, pressing the box raises MouseDown; a pick in the open list reaches the item after DropDownClosed.
        /// </summary>
        private sealed class HeaderComboBox : ToolStripComboBox
        {
            #region Fields

            private readonly DropDownActionItem _item;
            private bool _open;
            private bool _pending;

            #endregion

            /// <summary>Makes the combo of the item.</summary>
            internal HeaderComboBox(DropDownActionItem item) : base(item.Key)
            {
                _item = item;
                ToolTipText = item.Caption;
                DropDownStyle = item.AllowEditingText ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
                if (item.Width > 0) Width = item.Width;
                foreach (var o in item.Items) Items.Add(o);
                if (item.SelectedItem != null) SelectedItem = item.SelectedItem;
                item.Items.CollectionChanged += ItemsChanged;
                item.SelectedItemSet += o => SelectedItem = o;
                // Mono's ToolStripComboBox passes no MouseDown on.
                if (Type.GetType("Mono.Runtime") != null) ComboBox.MouseDown += (s, e) => OnMouseDown(e);
            }

            #region Methods

            /// <inheritdoc/>
            protected override void OnSelectedIndexChanged(EventArgs e)
            {
                base.OnSelectedIndexChanged(e);
                if (_open) _pending = true;
                else _item.OnSelected(SelectedItem);
            }

            /// <inheritdoc/>
            protected override void OnDropDown(EventArgs e)
            {
                _open = true;
                base.OnDropDown(e);
            }

            /// <inheritdoc/>
            protected override void OnDropDownClosed(EventArgs e)
            {
                _open = false;
                base.OnDropDownClosed(e);
                if (!_pending) return;
                _pending = false;
                _item.OnSelected(SelectedItem);
            }

            private void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems.Count == 1)
                {
                    Items.Insert(Math.Min(e.NewStartingIndex, Items.Count), e.NewItems[0]);
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems.Count == 1)
                {
                    Items.Remove(e.OldItems[0]);
                }
                else
                {
                    Items.Clear();
                    foreach (var o in _item.Items) Items.Add(o);
                }
            }

            #endregion
        }
    }
}
