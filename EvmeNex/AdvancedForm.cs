using System.Linq;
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
      // Mono enables the windows a modal dialog disabled only when it closes, not when it is hidden as here.
      public new DialogResult ShowDialog()
      {
          var enabled = Application.OpenForms.Cast<Form>().Where(f => f.Enabled).ToList();
          var result = base.ShowDialog();
          enabled.ForEach(f => f.Enabled = true);
          return result;
      }
  }
}
