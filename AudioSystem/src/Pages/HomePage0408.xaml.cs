/*
 * Home page that builds one row per channel, a button and a link box, for the current model's
 * input and output counts. Rows are rebuilt only when the count changes, so link choices survive a
 * refresh when the count stays the same. A click passes the side, the channel and 0 to the page's
 * switch action. GetInputLinkGroup and GetOutputLinkGroup copy the link boxes into the shared link
 * arrays, and the selected channel is always set in them.
 */
using AudioSystem.Data;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace AudioSystem.Pages
{
    /// <summary>
    /// 主页：按当前型号的通道数显示输入输出通道按钮，每个通道旁有链接选择
    /// </summary>
    public partial class HomePage0408 : Page
    {
        /// <summary>
        /// 点击通道按钮时调用，参数为 ("In", 通道, 0) 或 ("Out", 通道, 0)
        /// </summary>
        public Action<string, int, int> InputSwitchPageAction;
        public Action<string, int, int> OutputSwitchPageAction;

        /// <summary>
        /// Box i belongs to channel i, and BuildChannels keeps the list in step with the panel's
        /// rows.
        /// </summary>
        private readonly List<CheckBox> inLinkBoxes = new List<CheckBox>();
        private readonly List<CheckBox> outLinkBoxes = new List<CheckBox>();

        public HomePage0408()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rows are built when the page loads, using the model current at that time.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshChannels();
        }

        /// <summary>
        /// 读取当前型号的通道数；数目变了才重建按钮，所以链接选择在数目不变时保留
        /// </summary>
        public void RefreshChannels()
        {
            // Inputs and outputs keep separate lists, so one side can be rebuilt without the
            // other.
            BuildChannels(inputPanel, inLinkBoxes, "In", DataCollection.GetProjectInfo("InMaxChNum"));
            BuildChannels(outputPanel, outLinkBoxes, "Out", DataCollection.GetProjectInfo("OutMaxChNum"));
        }

        /// <summary>
        /// 输入链接组：所选通道已链接时，所有已链接的输入通道为true；所选通道始终为true
        /// </summary>
        public void GetInputLinkGroup(byte ch)
        {
            FillLinkGroup(DataCollection.GetInstance().linkInGroup, inLinkBoxes, ch);
        }

        /// <summary>
        /// 输出链接组，规则同输入
        /// </summary>
        public void GetOutputLinkGroup(byte ch)
        {
            FillLinkGroup(DataCollection.GetInstance().linkOutGroup, outLinkBoxes, ch);
        }

        private static void FillLinkGroup(bool[] group, List<CheckBox> linkBoxes, byte ch)
        {
            // The selected channel's own box decides whether the other boxes count.
            bool linked = ch < linkBoxes.Count && linkBoxes[ch].IsChecked == true;
            for (int i = 0; i < group.Length; i++)
            {
                bool boxChecked = i < linkBoxes.Count && linkBoxes[i].IsChecked == true;
                // With ch 1 and boxes 0 and 1 checked, the group is [true, true, false, ...]; with
                // box 1 unchecked, only entry 1 is true. Entries past the last box are false.
                group[i] = i == ch || (linked && boxChecked);
            }
        }

        /// <summary>
        /// One row per channel: the channel button, then its link box.
        /// </summary>
        private void BuildChannels(Panel panel, List<CheckBox> linkBoxes, string inOrOut, int count)
        {
            // An equal count keeps the existing rows and their checked boxes.
            if (linkBoxes.Count == count) return;
            // The panel is cleared along with the list, so the two stay aligned.
            panel.Children.Clear();
            linkBoxes.Clear();
            for (int i = 0; i < count; i++)
            {
                // A separate copy of i for each row; the lambda captures this copy instead of the
                // shared loop variable, which would equal count by the time a click happens.
                int channel = i;
                Button button = new Button { Width = 100, Margin = new Thickness(4) };
                // Page has its own ContentProperty, so the button's is named in full.
                button.SetResourceReference(ContentControl.ContentProperty, (inOrOut == "In" ? "btnInput" : "btnOutput") + (i + 1));
                // Clicks go through SwitchChannel, which picks the action for the side.
                button.Click += (s, e) => SwitchChannel(inOrOut, channel);
                // The theme's check box style sets its own foreground; it takes the page's.
                CheckBox link = new CheckBox { VerticalAlignment = VerticalAlignment.Center, Foreground = Foreground };
                link.SetResourceReference(ContentControl.ContentProperty, "lblLink");
                // Row i holds the button, then the link box, and is added at panel index i.
                StackPanel row = new StackPanel { Orientation = Orientation.Horizontal };
                row.Children.Add(button);
                row.Children.Add(link);
                panel.Children.Add(row);
                // The box is added at index i, the same channel as the button.
                linkBoxes.Add(link);
            }
        }

        private void SwitchChannel(string inOrOut, int channel)
        {
            // Only "In" goes to the input action; any other side goes to the output action.
            if (inOrOut == "In")
            {
                InputSwitchPageAction?.Invoke("In", channel, 0);
            }
            else
            {
                OutputSwitchPageAction?.Invoke("Out", channel, 0);
            }
        }
    }
}
