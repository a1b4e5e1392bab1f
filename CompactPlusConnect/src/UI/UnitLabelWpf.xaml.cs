/*
 * A label that shows its text followed by a unit sign in square brackets, rebuilt whenever the
 * text or the unit changes. The sign comes from GraphNameUtil.Sign for the current Unit.
 * UpdateUnit sets Unit from any enum through FormUtil.GetUnit.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CompactPlusConnect.UI
{
    public partial class UnitLabelWpf : UserControl
    {
        #region dependency prop

        public static readonly DependencyProperty InternalTextProperty = DependencyProperty.Register(nameof(InternalText),
            typeof(string),
            typeof(UnitLabelWpf),
            new PropertyMetadata("", OnTextOrUnitChanged));

        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(nameof(Unit),
            typeof(Unit),
            typeof(UnitLabelWpf),
            new PropertyMetadata(Unit.Celsius, OnTextOrUnitChanged));

        #endregion

        public UnitLabelWpf()
        {
            InitializeComponent();
            // Property callbacks fire only on changes, so this call fills the label for the
            // default empty text and the Celsius unit.
            UpdateLabelText();
        }

        public string InternalText { get => (string)GetValue(InternalTextProperty); set => SetValue(InternalTextProperty, value); }
        public Unit Unit { get => (Unit)GetValue(UnitProperty); set => SetValue(UnitProperty, value); }

        public void UpdateUnit(Enum source)
        {
            Unit = FormUtil.GetUnit(source);
        }

        private static void OnTextOrUnitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UnitLabelWpf control = (UnitLabelWpf)d;
            control.UpdateLabelText();
        }

        private void UpdateLabelText()
        {
            string text = this.InternalText;

            // In the designer a fixed "[°]" suffix is shown without calling GraphNameUtil.
            bool isInDesignMode = DesignerProperties.GetIsInDesignMode(this);
            if (isInDesignMode)
            {
                this.textBlock.Text = text + " [°]";
                return;
            }

            this.textBlock.Text = text + " [" + GraphNameUtil.Sign(this.Unit) + "]";
        }

        /// <summary>
        /// Returns the displayed text, including the bracketed unit.
        /// </summary>
        public override string ToString()
        {
            return this.textBlock.Text;
        }
    }
}
