/*
 * A WPF control where the user picks a source channel and a target channel, among inputs or among
 * outputs, and then asks the host to copy one onto the other. The constructor fills both source
 * lists from the project's channel counts. Changing a source selection rebuilds the matching
 * target list without that source. A copy button passes "In" or "Out" and this control to
 * ChannelCopyAction, then moves the target selection to the next entry, wrapping to the first.
 * Item text is set by resource reference with keys btnInputN or btnOutputN, so labels follow the
 * loaded resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AudioSystem.Data;

namespace AudioSystem.ControlModel.ChannelReplication
{
    /// <summary>
    /// ChannelReplicationControl.xaml 的交互逻辑
    /// </summary>
    public partial class ChannelReplicationControl : UserControl
    {
        /// <summary>
        /// Callback supplied by the host; it receives "In" or "Out" and this control so it can read
        /// the current selections. It is invoked with no null check, so it must be assigned before
        /// either copy button is clicked.
        /// </summary>
        public Action<string, ChannelReplicationControl> ChannelCopyAction;
        public ChannelReplicationControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it fills combo boxes that
            // InitializeComponent creates.
            LoadComboBoxSource();
        }

        /// <summary>
        /// Reaches into the combo box template by part name, with as-casts. A missing "shadow" or
        /// "toggleButton" part is just skipped, but a missing "dropDownBorder" returns early, so
        /// the toggle button is then left unstyled.
        /// </summary>
        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            Microsoft.Windows.Themes.SystemDropShadowChrome shadow = cb.Template.FindName("shadow", cb) as Microsoft.Windows.Themes.SystemDropShadowChrome;
            if (shadow != null)
            {
                shadow.MinWidth = 96;
                shadow.Width = 96;
            };
            Border border = cb.Template.FindName("dropDownBorder", cb) as Border;
            if (border == null) return;
            border.Width = 96;
            border.Background = new ImageBrush { ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/AudioSystem;component/DemoResource/Image/MediumDropBack.png", UriKind.Absolute)) };

            ResourceDictionary resSource = new ResourceDictionary();
            resSource.Source = new Uri("pack://application:,,,/MyCommonFiles;component\\MyResources\\MyStyles\\MyComBoxStyle.xaml", UriKind.Absolute);
            System.Windows.Controls.Primitives.ToggleButton toggleButton = cb.Template.FindName("toggleButton", cb) as System.Windows.Controls.Primitives.ToggleButton;
            if (toggleButton != null)
            {
                toggleButton.Style = (Style)resSource["ComboBoxSystemToggleButton"];
            }
        }

        public void LoadComboBoxSource()
        {
            ResourceDictionary resSource = new ResourceDictionary();
            resSource.Source = new Uri("pack://application:,,,/MyCommonFiles;component\\MyResources\\MyStyles\\MyComBoxStyle.xaml", UriKind.Absolute);

            int nChannelCount = 0;
            int nOutputChannelCount = 0;
            // Counts come from project info. Because both loops run up to these counts, a count of
            // zero or less adds no items.
            nChannelCount = DataCollection.GetProjectInfo("InMaxChNum");
            nOutputChannelCount = DataCollection.GetProjectInfo("OutMaxChNum");

            cbxSoruceIn.Items.Clear();
            for (int i = 0; i < nChannelCount; i++)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.FontSize = 13;
                item.BorderThickness = new Thickness(0);
                item.ClipToBounds = true;
                item.Height = 30;
                item.VerticalContentAlignment = VerticalAlignment.Center;
                item.Padding = new Thickness(10, 0, 0, 0);
                item.Style = (Style)resSource["ComboBoxItemSystemStyle"];
                // Resource keys are 1-based, so loop index 0 uses "btnInput1". A resource
                // reference, unlike a fixed value, updates the content if that resource is
                // replaced.
                string lang = "btnInput" + (i + 1).ToString();
                item.SetResourceReference(ComboBoxItem.ContentProperty, lang);
                cbxSoruceIn.Items.Add(item);
            }
            cbxSoruceIn.SelectedIndex = 0;

            cbxSoruceOut.Items.Clear();
            for (int i = 0; i < nOutputChannelCount; i++)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.FontSize = 13;
                item.BorderThickness = new Thickness(0);
                item.ClipToBounds = true;
                item.Height = 30;
                item.VerticalContentAlignment = VerticalAlignment.Center;
                item.Padding = new Thickness(10, 0, 0, 0);
                string lang = "btnOutput" + (i + 1).ToString();
                item.SetResourceReference(ComboBoxItem.ContentProperty, lang);
                item.Style = (Style)resSource["ComboBoxItemSystemStyle"];
                cbxSoruceOut.Items.Add(item);
            }
            cbxSoruceOut.SelectedIndex = 0;

        }
        public void LoadComboBoxTarget(string isOutOrIn)
        {
            ResourceDictionary resSource = new ResourceDictionary();
            resSource.Source = new Uri("pack://application:,,,/MyCommonFiles;component\\MyResources\\MyStyles\\MyComBoxStyle.xaml", UriKind.Absolute);

            // Any argument other than exactly "In" or "Out" leaves both target lists untouched.
            if (isOutOrIn == "In")
            {
                int nChannelCount = 0;
                nChannelCount = DataCollection.GetProjectInfo("InMaxChNum");

                cbxTargetIn.Items.Clear();
                for (int i = 0; i < nChannelCount; i++)
                {
                    // Leaves out the selected source so a channel is never offered as its own
                    // target. This shifts positions: with 4 inputs and source 1 selected, channels
                    // 0, 2 and 3 sit at list indices 0, 1 and 2.
                    if (cbxSoruceIn.SelectedIndex == i) continue;
                    ComboBoxItem item = new ComboBoxItem();
                    // The name keeps the zero-based channel number, because the list position no
                    // longer matches it once the source is skipped.
                    item.Name = "input" + i.ToString();
                    item.FontSize = 13;
                    item.BorderThickness = new Thickness(0);
                    item.ClipToBounds = true;
                    item.Height = 30;
                    item.VerticalContentAlignment = VerticalAlignment.Center;
                    item.Padding = new Thickness(10, 0, 0, 0);
                    string lang = "btnInput" + (i + 1).ToString();
                    item.Style = (Style)resSource["ComboBoxItemSystemStyle"];
                    item.SetResourceReference(ComboBoxItem.ContentProperty, lang);
                    cbxTargetIn.Items.Add(item);
                }
                // Each rebuild resets the target to the first remaining channel.
                cbxTargetIn.SelectedIndex = 0;
            }
            else if (isOutOrIn == "Out")
            {
                int nOutputChannelCount = 0;
                nOutputChannelCount = DataCollection.GetProjectInfo("OutMaxChNum");

                cbxTargetOut.Items.Clear();
                for (int i = 0; i < nOutputChannelCount; i++)
                {

                    if (cbxSoruceOut.SelectedIndex == i) continue;
                    ComboBoxItem item = new ComboBoxItem();
                    item.Name = "output" + i.ToString();
                    item.FontSize = 13;
                    item.BorderThickness = new Thickness(0);
                    item.ClipToBounds = true;
                    item.Height = 30;
                    item.VerticalContentAlignment = VerticalAlignment.Center;
                    item.Padding = new Thickness(10, 0, 0, 0);
                    string lang = "btnOutput" + (i + 1).ToString();
                    item.Style = (Style)resSource["ComboBoxItemSystemStyle"];
                    item.SetResourceReference(ComboBoxItem.ContentProperty, lang);
                    cbxTargetOut.Items.Add(item);
                }
                cbxTargetOut.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Routes by control name, so the XAML names must be exactly "cbxSoruceIn" and
        /// "cbxSoruceOut"; selection changes on any other combo box, including the target lists, do
        /// nothing here.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb.Name == "cbxSoruceIn") LoadComboBoxTarget("In");
            else if (cb.Name == "cbxSoruceOut") LoadComboBoxTarget("Out");


        }

        /// <summary>
        /// Dispatches by button name, "btnCopyIn" or "btnCopyOut". The callback runs first, so it
        /// sees the target that was selected when the button was clicked.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            WPFUserControls.WPFUserControl.UserButton.ScreenButton btn = sender as WPFUserControls.WPFUserControl.UserButton.ScreenButton;
            if (btn.Name == "btnCopyIn")
            {
                ChannelCopyAction.Invoke("In", this);

                int count = cbxTargetIn.Items.Count;
                int index = cbxTargetIn.SelectedIndex;
                // Steps to the next target so repeated clicks walk through the channels. With 3
                // targets, index 0 becomes 1, 1 becomes 2, and 2 wraps to 0. An unselected index
                // of -1 becomes 0.
                if (index >= count - 1)
                {
                    index = 0;

                }
                else if (index < count)
                {
                    index++;
                }
                cbxTargetIn.SelectedIndex = index;
            }
            else if (btn.Name == "btnCopyOut")
            {
                // Same copy and advance sequence as the input branch, applied to the output target
                // list.
                ChannelCopyAction.Invoke("Out", this);
                int count = cbxTargetOut.Items.Count;
                int index = cbxTargetOut.SelectedIndex;
                if (index >= count - 1)
                {
                    index = 0;

                }
                else if (index < count)
                {
                    index++;
                }
                cbxTargetOut.SelectedIndex = index;
            }
        }
    }
}
