/*
 * Shows eight program slots and hands the selected slot, or a chosen file path, to actions the
 * host assigns. Save and Load pass SelectedProgram straight away. Import and Export first open a
 * file dialog limited to .usp files and call their action only when the user confirms.
 * ChangeListBlock builds the list captions from a resource reference, so they follow the current
 * language resources.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace AudioSystem.ControlModel.UserProgram
{
    /// <summary>
    /// 用户程序：选择程序位置 1..8，保存、调用、导入、导出
    /// </summary>
    public partial class UserProgramControl : UserControl
    {
        private const int ProgramCount = 8;
        private const string FileFilter = "User program (*.usp)|*.usp";

        /// <summary>
        /// The hosting screen assigns these. A button does nothing while its action is null.
        /// Save and Load get the selected slot, Import and Export the chosen file path.
        /// </summary>
        public Action<int> UserProgramSaveAction;
        public Action<int> UserProgramLoadAction;
        public Action<string> UserProgramImportAction;
        public Action<string> UserProgramExportAction;

        public UserProgramControl()
        {
            InitializeComponent();
            ChangeListBlock();
        }

        /// <summary>
        /// 所选程序位置，从0开始，没有选择时为0
        /// </summary>
        public int SelectedProgram
        {
            // With nothing selected, Save and Load act on the first slot.
            get { return lbxProgram.SelectedIndex < 0 ? 0 : lbxProgram.SelectedIndex; }
        }

        /// <summary>
        /// 重建程序列表（"Program 1".."Program 8"），保留所选位置
        /// </summary>
        public void ChangeListBlock()
        {
            // The selection is read before Clear, because clearing the items resets SelectedIndex
            // to -1.
            int selected = SelectedProgram;
            lbxProgram.Items.Clear();
            for (int i = 0; i < ProgramCount; i++)
            {
                Run name = new Run();
                // A resource reference, unlike a one-time lookup, updates the text when the
                // "lblProgram" resource is replaced.
                name.SetResourceReference(Run.TextProperty, "lblProgram");
                TextBlock caption = new TextBlock();
                caption.Inlines.Add(name);
                // The displayed number starts at 1, so slot 0 shows "1".
                caption.Inlines.Add(new Run(" " + (i + 1)));
                lbxProgram.Items.Add(new ListBoxItem { Content = caption });
            }
            // If nothing was selected before the rebuild, this selects the first slot.
            lbxProgram.SelectedIndex = selected;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            UserProgramSaveAction?.Invoke(SelectedProgram);
        }

        private void btnLoad_Click(object sender, RoutedEventArgs e)
        {
            UserProgramLoadAction?.Invoke(SelectedProgram);
        }

        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            // Checking for null first means no dialog opens while the action is unassigned.
            if (UserProgramImportAction == null) return;
            OpenFileDialog dialog = new OpenFileDialog { Filter = FileFilter };
            // ShowDialog returns a nullable bool, and comparing it with true leaves out both
            // Cancel and null.
            if (dialog.ShowDialog() == true)
            {
                UserProgramImportAction(dialog.FileName);
            }
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            if (UserProgramExportAction == null) return;
            SaveFileDialog dialog = new SaveFileDialog { Filter = FileFilter };
            if (dialog.ShowDialog() == true)
            {
                UserProgramExportAction(dialog.FileName);
            }
        }
    }
}
