using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Roboocyte2Tools.Tests
{
  /// <summary>
  /// Answers the message boxes that the library shows while it lives, as a user would: a Windows Forms timer, started
  /// before the call, clicks the button of the given text in each box, or closes a box that has no such button.
  /// </summary>
  internal sealed class MessageBoxAnswerer : IDisposable
  {
    /// <summary>
    /// A Windows Forms timer ticks on the message loop that a modal message box runs. It therefore
    /// fires while MessageBox.Show blocks the test.
    /// </summary>
    private readonly Timer timer = new Timer();
    private readonly List<Form> answeredBoxes = new List<Form>();

    public int BoxesAnswered { get { return answeredBoxes.Count; } }

    public MessageBoxAnswerer(string buttonText = null)
    {
      // The timer checks the open forms every 100 ms until the answerer is disposed.
      timer.Interval = 100;
      timer.Tick += (sender, e) =>
      {
        // Application.OpenForms is shared by the whole process, which is why test parallelization
        // is turned off. Boxes already answered are skipped, so a box that is still closing is not
        // counted twice.
        foreach (Form box in Application.OpenForms.Cast<Form>().Except(answeredBoxes).ToList())
        {
          answeredBoxes.Add(box);
          // With no button text given, no button matches and the box is closed instead.
          Button button = box.Controls.OfType<Button>().FirstOrDefault(b => b.Text == buttonText);
          if (button != null)
            button.PerformClick();
          else
            box.Close();
        }
      };
      timer.Start();
    }

    public void Dispose()
    {
      // Disposing stops the timer, so boxes shown after the using block are not answered.
      timer.Dispose();
    }
  }
}
