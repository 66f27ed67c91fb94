/*
 * A fixed-size progress dialog centred on the screen, holding a bar and a text label that callers
 * set through two write-only properties; with no getters, the shown values cannot be read back.
 */
using System.Windows.Forms;

namespace MG80ParameterTransferTool
{
    /// <summary>
    /// Progress window shown while a read, write or verify sequence runs.
    /// </summary>
    public class Form2 : Form
    {
        private ProgressBar progressBar1;
        private Label lblProgress;

        public Form2()
        {
            progressBar1 = new ProgressBar();
            lblProgress = new Label();
            SuspendLayout();
            progressBar1.Location = new System.Drawing.Point(12, 12);
            progressBar1.Size = new System.Drawing.Size(300, 24);
            lblProgress.Location = new System.Drawing.Point(12, 44);
            lblProgress.Size = new System.Drawing.Size(300, 16);
            lblProgress.Text = "0%";
            ClientSize = new System.Drawing.Size(324, 70);
            Controls.Add(progressBar1);
            Controls.Add(lblProgress);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // With no control box there is no close button, so the dialog goes away only when code
            // closes it.
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Progress";
            ResumeLayout(false);
        }

        //進捗(0-100)
        public int ProgressBarVal
        {
            // The bar keeps its default 0 to 100 range, so a value outside it makes ProgressBar
            // throw ArgumentOutOfRangeException instead of being clamped.
            set { progressBar1.Value = value; }
        }

        //進捗表示文字
        public string lblProgressText
        {
            set { lblProgress.Text = value; }
        }
    }
}
