/*
 * Wraps an inner ComboBox, passing its items, selection and two of its events straight through,
 * and adds two features. It raises the bubbling SameItemSelected event when the drop-down closes
 * with the same index it had when opened, which SelectionChanged does not report. It also keeps a
 * set of disabled item indices. The set itself raises no change notice, so each real change bumps
 * DisabledStateVersion, letting anything bound to that property ask IsIndexDisabled again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CompactPlusConnect.UI
{
    public partial class MultilineComboBox : UserControl
    {
        /// <summary>
        /// Starts at 0 and grows by one on each change that actually alters the set. Only the fact
        /// that it changed carries meaning, not its value.
        /// </summary>
        public static readonly DependencyProperty DisabledStateVersionProperty =
        DependencyProperty.Register(
            nameof(DisabledStateVersion),
            typeof(int),
            typeof(MultilineComboBox),
            new PropertyMetadata(0));

        public event RoutedEventHandler SameItemSelected
        {
            add { AddHandler(SameItemSelectedEvent, value); }
            remove { RemoveHandler(SameItemSelectedEvent, value); }
        }

        public static readonly RoutedEvent SameItemSelectedEvent = EventManager.RegisterRoutedEvent(
            nameof(SameItemSelected), RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(MultilineComboBox));

        private readonly HashSet<int> _disabledIndices = new HashSet<int>();
        /// <summary>
        /// Stays -1 until the drop-down first opens, then is refreshed on every open.
        /// </summary>
        private int _previousSelectedIndex = -1;

        public MultilineComboBox()
        {
            InitializeComponent();
            Combo.DropDownOpened += (s, e) => _previousSelectedIndex = Combo.SelectedIndex;
            // Also fires when the list closes without a new choice, because the index is then
            // unchanged.
            Combo.DropDownClosed += (s, e) =>
            {
                if(_previousSelectedIndex == Combo.SelectedIndex)
                {
                    RaiseEvent(new RoutedEventArgs(SameItemSelectedEvent));
                }
            };
        }

        /// <summary>
        /// Items can only be changed while ItemsSource is null; WPF throws otherwise.
        /// </summary>
        public ItemCollection Items => Combo.Items;

        public IEnumerable ItemsSource
        {
            get { return Combo.ItemsSource; }
            set { Combo.ItemsSource = value; }
        }

        public object SelectedItem
        {
            get { return Combo.SelectedItem; }
            set { Combo.SelectedItem = value; }
        }

        public int SelectedIndex
        {
            get { return Combo.SelectedIndex; }
            set { Combo.SelectedIndex = value; }
        }

        public event System.EventHandler DropDownClosed
        {
            add { Combo.DropDownClosed += value; }
            remove { Combo.DropDownClosed -= value; }
        }

        public event SelectionChangedEventHandler SelectionChanged
        {
            add { Combo.SelectionChanged += value; }
            remove { Combo.SelectionChanged -= value; }
        }

        public bool AllowWrap
        {
            get { return (bool)GetValue(AllowWrapProperty); }
            set { SetValue(AllowWrapProperty, value); }
        }

        public static readonly DependencyProperty AllowWrapProperty =
            DependencyProperty.Register(
                nameof(AllowWrap),
                typeof(bool),
                typeof(MultilineComboBox),
                new PropertyMetadata(true)); // True = wrap text, False = show all in one line (no wrap)

        public int DisabledStateVersion
        {
            get => (int)GetValue(DisabledStateVersionProperty);
            private set => SetValue(DisabledStateVersionProperty, value);
        }

        /// <summary>
        /// Negative indices are ignored, but indices past the item count are stored anyway. The
        /// stored indices are positions, so they do not shift when items are inserted or removed.
        /// Adding an index already present leaves the version unchanged.
        /// </summary>
        public void DisableItem(int index)
        {
            if(index < 0)
            {
                return;
            }

            if(_disabledIndices.Add(index))
            {
                DisabledStateVersion++;
            }
        }

        public void EnableItem(int index)
        {
            if(index < 0)
            {
                return;
            }

            if(_disabledIndices.Remove(index))
            {
                DisabledStateVersion++;
            }
        }

        /// <summary>
        /// Returns early on an empty set, so clearing twice does not bump the version a second
        /// time.
        /// </summary>
        public void ClearDisabledItems()
        {
            if(_disabledIndices.Count == 0)
            {
                return;
            }

            _disabledIndices.Clear();
            DisabledStateVersion++;
        }

        internal bool IsIndexDisabled(int index) => _disabledIndices.Contains(index);
    }
}
