/*
 * Applies the active language file's texts to WPF element trees, and fills a WPF combo box with
 * translated enum names. A window's title comes from "$this". The logical tree is then walked
 * recursively, and each named element with an entry in the section gets that text. Elements
 * without an entry keep their text.
 */
using System.Windows;
using System.Windows.Controls;

namespace CompactPlusConnect
{
    /// <summary>
    /// The language helpers for the WPF views: the key of an element is its x:Name, a window's
    /// title is "$this".
    /// </summary>
    public partial class State
    {
        public void ApplyLanguageWPF(DependencyObject root, string section)
        {
            if (root is Window window)
            {
                // The current title is the default, so a missing "$this" key leaves it unchanged.
                window.Title = LanguageIni.GetString(section, "$this", window.Title);
            }
            ApplyLanguageWPFChildren(root, section);
        }

        private void ApplyLanguageWPFChildren(DependencyObject parent, string section)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is FrameworkElement element && !string.IsNullOrEmpty(element.Name))
                {
                    string text = LanguageIni.GetString(section, element.Name, null);
                    if (text != null)
                    {
                        // Only a string Header or Content is replaced, so nested element content
                        // is kept and still reached by the recursion below.
                        if (element is TextBlock textBlock)
                            textBlock.Text = text;
                        else if (element is HeaderedContentControl headered && headered.Header is string)
                            headered.Header = text;
                        else if (element is ContentControl content && content.Content is string)
                            content.Content = text;
                    }
                }
                // The walk descends under every element, named or not. Logical children that are
                // plain strings are not dependency objects and are skipped.
                if (child is DependencyObject dependencyObject)
                    ApplyLanguageWPFChildren(dependencyObject, section);
            }
        }

        public void FillComboBoxWpf<T>(UI.MultilineComboBox comboBox, string section, params T[] exclude)
        {
            comboBox.Items.Clear();
            // Items follow GetItemNames order, so an item's index is the member's position among
            // the members not excluded.
            foreach (string name in GetItemNames(section, exclude))
                comboBox.Items.Add(name);
        }
    }
}
