/*
 * Modal rename prompt: OK stores the trimmed text in ResultName and sets DialogResult true, and
 * Cancel sets it false.
 */
using System;
using System.Windows;

namespace WindowFit.View;

public partial class RenameDialog : Window
{
    public string ResultName { get; private set; } = "";
    
    public RenameDialog(string currentName)
    {
        InitializeComponent();
        // Merges the main window's resources so that this dialog's style keys resolve from them.
        this.Resources.MergedDictionaries.Add(Application.Current.MainWindow.Resources);
        InputBox.Text = currentName;
        InputBox.Focus();
        InputBox.SelectAll();
    }

    private void Ok_Click(object sender, RoutedEventArgs e)
    {
        ResultName = InputBox.Text.Trim();
        this.DialogResult = true;
        this.Close();
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
        this.DialogResult = false;
        this.Close();
    }
}
