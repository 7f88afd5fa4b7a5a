/*
 * Wraps a RichTextBox with a formatting toolbar and mirrors its content in the DocumentXaml string
 * as XAML flow-document markup. Outside changes to DocumentXaml are parsed into a new
 * FlowDocument, and each edit in the box serializes the whole document back; the _isSavingDocument
 * flag keeps that write-back from being reloaded. Toolbar handlers format the current selection,
 * and UpdateToggleButtonsState re-reads bold, italic and underline after loads, toggles and edits.
 */
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace MiteNia.WPF.Gestion.Views.UserControls.UI
{
    public partial class RichTextEditor : UserControl
    {
        #region Dependency Property : DocumentXaml

        /// <summary>
        /// Two-way by default, so a binding receives the editor's content without specifying Mode;
        /// the callback does not run for the empty default itself.
        /// </summary>
        public static readonly DependencyProperty DocumentXamlProperty =
            DependencyProperty.Register(
                nameof(DocumentXaml),
                typeof(string),
                typeof(RichTextEditor),
                new FrameworkPropertyMetadata(
                    string.Empty,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnDocumentXamlChanged));

        public string DocumentXaml
        {
            get => (string)GetValue(DocumentXamlProperty);
            set => SetValue(DocumentXamlProperty, value);
        }

        private bool _isSavingDocument;

        #endregion

        #region Cycle de vie

        public RichTextEditor()
        {
            InitializeComponent();
            Loaded += RichTextEditor_Loaded;
        }

        private void RichTextEditor_Loaded(object sender, RoutedEventArgs e)
        {
            // When this changes the selection, it raises the SelectionChanged handlers, which
            // apply the fifth size entry and first colour entry at the caret.
            cbFontSize.SelectedIndex = 4;
            cbColor.SelectedIndex = 0;
            UpdateToggleButtonsState();
        }

        #endregion

        #region Synchronisation XAML ↔ RichTextBox

        private static void OnDocumentXamlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Skips reloading for the editor's own write-back; otherwise each keystroke would
            // replace rtbEditor.Document with a reparsed copy of what was just typed.
            if (d is RichTextEditor editor && !editor._isSavingDocument)
                editor.LoadXamlIntoEditor(e.NewValue as string);
        }

        private void LoadXamlIntoEditor(string xaml)
        {
            try
            {
                // Null and empty both give a blank document, and this path returns before the
                // toggle buttons are refreshed.
                if (string.IsNullOrEmpty(xaml))
                {
                    rtbEditor.Document = new FlowDocument();
                    return;
                }

                var flowDoc = new FlowDocument();
                var textRange = new TextRange(flowDoc.ContentStart, flowDoc.ContentEnd);

                using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(xaml)))
                {
                    textRange.Load(ms, DataFormats.Xaml);
                }

                rtbEditor.Document = flowDoc;
                UpdateToggleButtonsState();
            }
            catch
            {
                // Markup that fails to parse leaves a blank document instead of propagating the
                // exception.
                rtbEditor.Document = new FlowDocument();
            }
        }

        private void SaveEditorToDocumentXaml()
        {
            try
            {
                var textRange = new TextRange(rtbEditor.Document.ContentStart, rtbEditor.Document.ContentEnd);

                using (var ms = new MemoryStream())
                {
                    textRange.Save(ms, DataFormats.Xaml);
                    // The flag is set only around the assignment and reset in finally, so even if
                    // the change throws, later outside changes can still reload.
                    _isSavingDocument = true;
                    try
                    {
                        DocumentXaml = Encoding.UTF8.GetString(ms.ToArray());
                    }
                    finally
                    {
                        _isSavingDocument = false;
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

        #region Actions de la toolbar

        private void BtnBold_Click(object sender, RoutedEventArgs e)
        {
            // With rtbEditor as target this toggles the selection, or the formatting typed next
            // when it is empty; the button state is then re-read.
            EditingCommands.ToggleBold.Execute(null, rtbEditor);
            UpdateToggleButtonsState();
        }

        private void BtnItalic_Click(object sender, RoutedEventArgs e)
        {
            EditingCommands.ToggleItalic.Execute(null, rtbEditor);
            UpdateToggleButtonsState();
        }

        private void BtnUnderline_Click(object sender, RoutedEventArgs e)
        {
            EditingCommands.ToggleUnderline.Execute(null, rtbEditor);
            UpdateToggleButtonsState();
        }

        private void CbFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = cbFontSize.SelectedItem as ComboBoxItem;
            // Falls back to the combo's Text when the selected entry is not a ComboBoxItem or has
            // no content.
            var content = item?.Content?.ToString() ?? cbFontSize.Text;

            // Parsed with the current culture: "14" gives 14.0 applied to the selection, and text
            // that does not parse is ignored.
            if (double.TryParse(content, out var size))
            {
                rtbEditor.Selection.ApplyPropertyValue(TextElement.FontSizeProperty, size);
            }
        }

        private void CbColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = cbColor.SelectedItem as ComboBoxItem;
            var hex = item?.Tag as string;

            if (hex != null)
            {
                try
                {
                    // BrushConverter turns the Tag string into a brush, e.g. "#FF0000" into red;
                    // strings it rejects are swallowed and change nothing.
                    var brush = (Brush)new BrushConverter().ConvertFromString(hex);
                    rtbEditor.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, brush);
                }
                catch
                {
                }
            }
        }

        private void BtnClearFormatting_Click(object sender, RoutedEventArgs e)
        {
            var sel = rtbEditor.Selection;

            if (!sel.IsEmpty)
            {
                // Applique la sélection au normal en remplaçant le format par du texte brut
                var plainText = sel.Text;
                // Writing the text back replaces the selected range, then clearing its properties
                // drops bold, italic, underline, size and colour there.
                sel.Text = plainText;
                sel.ClearAllProperties();
            }
            else
            {
                // Pas de sélection — on nettoie tout le document
                var textRange = new TextRange(rtbEditor.Document.ContentStart, rtbEditor.Document.ContentEnd);
                // Keeps only the text: paragraphs, lists and all formatting are lost, leaving one
                // Run in one Paragraph.
                var plainText = textRange.Text;
                rtbEditor.Document = new FlowDocument(new Paragraph(new Run(plainText)));
            }
        }

        private void RtbEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every change, so each keystroke reserializes the whole document and pushes
            // it through any two-way binding.
            SaveEditorToDocumentXaml();
            UpdateToggleButtonsState();
        }

        #endregion

        #region Helpers UI

        private void UpdateToggleButtonsState()
        {
            try
            {
                var bold = rtbEditor.Selection.GetPropertyValue(TextElement.FontWeightProperty);
                // GetPropertyValue returns UnsetValue when the selection mixes values, so a partly
                // bold selection leaves the button unchecked.
                btnBold.IsChecked = bold != DependencyProperty.UnsetValue && (FontWeight)bold == FontWeights.Bold;

                var italic = rtbEditor.Selection.GetPropertyValue(TextElement.FontStyleProperty);
                btnItalic.IsChecked = italic != DependencyProperty.UnsetValue && (FontStyle)italic == FontStyles.Italic;

                var underline = rtbEditor.Selection.GetPropertyValue(Inline.TextDecorationsProperty);
                // Here == compares references since underline is typed object, so the button is
                // checked only when the selection reports the shared TextDecorations.Underline
                // instance.
                btnUnderline.IsChecked = underline != DependencyProperty.UnsetValue && underline == TextDecorations.Underline;
            }
            catch
            {
            }
        }

        #endregion
    }
}
