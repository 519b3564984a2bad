/*
 * Shows the copied configuration in a PropertyGrid through a wrapper; Save hands the copy to
 * Program.SaveAndReloadConfiguration, and both buttons close the dialog through their
 * DialogResult.
 */
using System.Drawing;
using System.Windows.Forms;
using Quesadilla.Classes;

namespace Quesadilla.Forms
{
    /// <summary>
    /// Edits a copy of the configuration; Save makes the copy the live configuration, Cancel drops it.
    /// </summary>
    public class SettingsForm : Form
    {
        /// <summary>
        /// Taken once, when the form is created; grid edits touch only this copy until Save.
        /// </summary>
        private readonly Config configuration = Program.MainConfiguration.Duplicate();

        public SettingsForm()
        {
            Text = "Quesadilla settings";
            Size = new Size(520, 640);
            Button saveButton = new Button() { Text = "Save", DialogResult = DialogResult.OK };
            Button cancelButton = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel() { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            // RightToLeft flow puts Cancel, added first, at the right edge with Save to its left.
            buttonPanel.Controls.AddRange(new Control[] { cancelButton, saveButton });
            Controls.Add(new PropertyGrid() { Dock = DockStyle.Fill, SelectedObject = new CustomPropertyExtractorWrapper(configuration) });
            Controls.Add(buttonPanel);
            AcceptButton = saveButton;
            CancelButton = cancelButton;
            saveButton.Click += (sender, e) => Program.SaveAndReloadConfiguration(configuration);
        }
    }
}
