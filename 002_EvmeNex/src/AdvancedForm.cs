using System.Windows.Forms;

namespace EvmeNex
{

  public partial class AdvancedForm : StatFiForm
  {
    public bool CanBeClosed { get; set; }
    /// <summary>
    /// Always hides; the close is cancelled unless CanBeClosed is set, so the instance stays
    /// reusable.
    /// </summary>
    private void AdvancedForm_FormClosing(object sender, FormClosingEventArgs e)
      {
          this.Hide();
          if (!CanBeClosed)
          {
              e.Cancel = true;
          }
      }
      public AdvancedForm() : base()
      {
        InitializeComponent();
        UIReader.FormFontFixer.Fix(this);
        this.CancelButton = this.cancel;
        this.cancel.Text = UIReader.LocalizationHelper.__("ui.cancel");
      }
  }
}
