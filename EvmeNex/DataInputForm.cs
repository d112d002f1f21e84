/*
 * Shows a data-input dialog with a list of worksheet variables next to the input fields, and sizes
 * those fields when the form loads. The constructor takes the fields, the workbook and an optional
 * AdvancedForm. It switches LeftVars to owner drawing at a DPI-scaled row height and pins cancel,
 * ok and the progress indicator to the right of the bottom panel. LeftVars.DataSource must hold a
 * List<VariableRangeReference>, because the draw and hover handlers cast it and index it directly.
 * Double-clicking a variable forwards to the active field when it is a FieldRange, and a normal
 * close signals Cancel and closes the advanced form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvmeNex.UIReader.Model;
using EvmeNex.UIReader;
using EvmeNex.CoreHelper;
using EvmeNex.Table;
using System.Threading;

namespace EvmeNex
{
    public partial class DataInputForm : StatFiForm
    {
        /// <summary>
        /// Closed along with this form in DataInput_FormClosing, and may be null.
        /// </summary>
        private readonly AdvancedForm _advanced;
        /// <summary>
        /// Cancelled on a normal close, so work started from this form can observe that the dialog
        /// went away.
        /// </summary>
        public readonly CancellationTokenSource Cancel = new CancellationTokenSource();
 
        /// <summary>
        /// InitializeComponent must run first, since every control touched below is created there.
        /// </summary>
        public DataInputForm(AdvancedForm advanced, Field[] Fields, IWorkbook Workbook)
        {
            InitializeComponent();
            _advanced = advanced;
            PrimaryWorkbook = Workbook;
            ActiveDataField = null;
            FormFontFixer.Fix(this);
 
            VarsFields = Fields;
            // Clears the tooltip when the pointer leaves, so the last hovered name does not stay
            // attached to the list.
            LeftVars.MouseLeave += (s, e) => { toolTip.SetToolTip(LeftVars, ""); toolTip.ToolTipTitle = ""; };
            toolTip.SetToolTip(diLabelsInFirstRow, LocalizationHelper.__("ui.datainput.labels.descr"));
 
            // -- Adjust DPI scaling
            LeftVars.ItemHeight = (int)(20 * UIHelper.GetDpiScale(this));
            // ItemHeight was scaled just above (20 px at scale 1.5 gives 30), and OwnerDrawFixed
            // then uses that one height for every row drawn by Variables_DrawItem.
            LeftVars.DrawItem += new DrawItemEventHandler(Variables_DrawItem);
            LeftVars.MouseMove += Variables_MouseMove;
            LeftVars.DrawMode = DrawMode.OwnerDrawFixed;
 
            // Laid out right to left: cancel flush right, ok 20 px left of it, and the indicator
            // 20 px left of ok. With a panel width of 621, cancel at 546, ok 451 and indicator
            // 415. The right anchors keep that spacing when the panel widens.
            cancelButton.Location = new Point(panelBottom.Width - cancelButton.Width, cancelButton.Location.Y);
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            ok.Location = new Point(cancelButton.Left - ok.Width - 20, ok.Location.Y);
            ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            indicator.Location = new Point(ok.Left - indicator.Width - 20, indicator.Top);
            indicator.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
 
            // -- Keep window size static - forbid resizing
            this.MaximumSize = this.Size;
        }

        // ----------------------------------------------------------
        private void Variables_MouseMove(object sender, MouseEventArgs e)
        {
            // IndexFromPoint gives -1 below the last item, which leads to the branch that clears
            // the tooltip.
            int index = LeftVars.IndexFromPoint(e.Location);
            if (index >= 0)
            {
                var variableInfo = ((List<VariableRangeReference>)LeftVars.DataSource)[index];
                // Updating only when the name changes stops each small move inside one row from
                // resetting the tooltip.
                if (variableInfo.Name != toolTip.GetToolTip(LeftVars))
                {
                    toolTip.SetToolTip(LeftVars, variableInfo.Name);
                    // The title shows whether the entry is a named range or a column.
                    toolTip.ToolTipTitle = variableInfo.Source == VariableRangeSource.NamedRange ? LocalizationHelper.__("sta.data.src.namedrange") : LocalizationHelper.__("name.column");
                }
            }
            else
            {
                toolTip.SetToolTip(LeftVars, "");
                toolTip.ToolTipTitle = "";
            }
        }

        // ----------------------------------------------------------
        private void Variables_DrawItem(object sender, DrawItemEventArgs e)
        {
            // DrawItem can be raised with index -1, for example when the list is empty, so there
            // is nothing to look up.
            if (e == null || e.Index < 0)
                return;
            var variableInfo = ((List<VariableRangeReference>)LeftVars.DataSource)[e.Index];

            e.DrawBackground();
            var graphics = e.Graphics;
            Color textColor = Color.White;
            // Selected rows keep the highlight from DrawBackground with white text. Other rows get
            // alternating stripes, warmer tints for named ranges, and the item's own text color.
            if ((e.State & DrawItemState.Selected) != DrawItemState.Selected)
            {
                Brush backgroundBrush = e.Index % 2 == 0 ? Brushes.White : Brushes.WhiteSmoke;
                if (variableInfo.Source == VariableRangeSource.NamedRange)
                    backgroundBrush = e.Index % 2 == 0 ? Brushes.Snow : Brushes.Linen;
                graphics.FillRectangle(backgroundBrush, e.Bounds);
                textColor = variableInfo.GetColor();
            }
            Font dataFont = LeftVars.Font;
            
            using (StringFormat formatter = new StringFormat())
            using (SolidBrush textBrush = new SolidBrush(textColor))
            {
                // Long names are cut with an ellipsis on a single line instead of wrapping past
                // the fixed row height.
                formatter.Trimming = StringTrimming.EllipsisCharacter;
                formatter.FormatFlags = StringFormatFlags.NoWrap;
                formatter.LineAlignment = StringAlignment.Near;
                formatter.Alignment = StringAlignment.Near;

                graphics.DrawString(variableInfo.Name, dataFont, textBrush, e.Bounds, formatter);
            }
            e.DrawFocusRectangle();
        }
 
        private void DataInput_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When another button has been set as the form's CancelButton, the close is stopped
            // and turned into a click on that button. On that path Cancel is not signalled.
            if (this.CancelButton != null && !ReferenceEquals(this.CancelButton, cancelButton))
            {
                e.Cancel = true;
                CancelButton.PerformClick();
                return;
            }
           
            Cancel.Cancel();

            if(_advanced == null)
                return;
            
            // The flag is set before Close so it is already in place when the advanced form
            // closes.
            _advanced.CanBeClosed = true;
            _advanced.Close();
        }
 
        private void DataInput_Load(object sender, EventArgs e)
        {
            // The size grows by half of the DPI excess: at scale 1.5 it gains 0.25 pt, and at
            // scale 1.0 it stays the same.
            description.Font = new Font(description.Font.FontFamily, description.Font.Size + (UIHelper.GetDpiScale(this) - 1f)/2, FontStyle.Italic);

            FavoritesButton.Text = LocalizationHelper.__("ui.datainput.favs");
            ResetLinkLabel.Text = LocalizationHelper.__("dlg.advopts.reset");
            ResetLinkLabel.Padding = new Padding(10, 0, 10, 0);
            PrefsButton.Text = LocalizationHelper.__("ui.datainput.prefs");

            diLabelsInFirstRow.Text = LocalizationHelper.__("ui.datainput.labels");
            diLabelsInFirstRow.Font = new Font(diLabelsInFirstRow.Font, FontStyle.Bold);

            // Right-aligns the reset label inside the group box by subtracting its width, both
            // paddings, the display offset, twice the font size and one more pixel.
            ResetLinkLabel.Left = advGroupBox.DisplayRectangle.Width -
                                  ResetLinkLabel.Width -
                                  ResetLinkLabel.Padding.Horizontal -
                                  advGroupBox.Padding.Horizontal -
                                  advGroupBox.DisplayRectangle.X -
                                  ((int)advGroupBox.Font.Size) * 2 - 1;

            // Min and max are set to the same value, which fixes the label's width to the client
            // width minus margins. The text then wraps inside the form instead of widening it.
            if (!string.IsNullOrEmpty(description.Text))
            {
                Size parentSize = ClientSize;
                Size maxwidth = new Size(parentSize.Width - panelDescription.Margin.Horizontal - description.Margin.Horizontal - 2,
                    panelDescription.Height);
                description.MaximumSize = maxwidth;
                description.MinimumSize = maxwidth;
            }

            try
            {
                // -------------------------------------------------------------------------------------
                // -- Form width preparation
                int[] mainColumns = panelLeftVars.GetColumnWidths();
                // Widens InputFields into the spare width of the second column, keeping 8 px
                // slack. For example, a 500 px column, 400 px width and 6 px margins leave 86, so
                // the new width is 486.
                if (mainColumns != null && mainColumns.Length == 2)
                {
                    int widthNewDataPanel = mainColumns[1] - InputFields.Width - InputFields.Margin.Horizontal - 8;
                    if (widthNewDataPanel > 0)
                    {
                        widthNewDataPanel += InputFields.Width; // exact width available (for the data)
                        InputFields.MaximumSize = new Size(widthNewDataPanel, InputFields.MaximumSize.Height);
                        InputFields.Width = widthNewDataPanel;
                    }

                    int[] fieldColumns = InputFields.GetColumnWidths();
                    // Each value control's parent panel is resized by the difference between
                    // column 1 and the control's width. MaximumSize is raised first, and
                    // MinimumSize is lowered when needed, so the new Size is not clamped.
                    if (fieldColumns != null && fieldColumns.Length == 3 && VarsFields.Length > 0)
                    {
                        foreach (var field in VarsFields)
                        {
                            int widthNewValBoxes = fieldColumns[1] - field.DataField.Width;
                            Panel rootPanel = (field.DataField.Parent as Panel);
                            if (rootPanel != null && widthNewValBoxes != 0)
                            {
                                Size parentSize = rootPanel.Size;
                                rootPanel.MaximumSize = new Size(rootPanel.MaximumSize.Width + widthNewValBoxes,
                                    rootPanel.MaximumSize.Height);
                                if (parentSize.Width + widthNewValBoxes < rootPanel.MinimumSize.Width)
                                    rootPanel.MinimumSize = new Size(parentSize.Width + widthNewValBoxes, rootPanel.MinimumSize.Height);
                                rootPanel.Size = new Size(parentSize.Width + widthNewValBoxes, parentSize.Height);
                            }
                        }
                    }
                }
            }
            catch
            {/* ignore it */
            }
        }
    
        /// <summary>
        /// Acts only when a row is selected and the active field is a FieldRange, which reads the
        /// selection itself.
        /// </summary>
        private void variables_DoubleClick(object sender, EventArgs e)
        {
            int selectedIndex = LeftVars.SelectedIndex;

            if (selectedIndex >= 0 && ActiveDataField != null && ActiveDataField is FieldRange)
                ((FieldRange)ActiveDataField).selectVarFromLeftList(sender, e);
        }
        private void DataInputForm_Activated(object sender, EventArgs e)
        {

        }

        // ----------------------------------------------------------
        private void PanelBottom_Paint(object sender, PaintEventArgs e)
        {
            // DrawBorder takes its sides in the order left, top, right, bottom, so only a 2 px top
            // line is drawn, separating the buttons from the content.
            Panel panel = sender as Panel;
            if (panel != null)
            {
                Rectangle bounds = panel.ClientRectangle;
                ControlPaint.DrawBorder(e.Graphics, bounds,
                    Color.Transparent, 0, ButtonBorderStyle.None,
                    SystemColors.ControlLight, 2, ButtonBorderStyle.Solid,
                    Color.Transparent, 0, ButtonBorderStyle.None,
                    Color.Transparent, 0, ButtonBorderStyle.None);
            }
        }
    }
}
