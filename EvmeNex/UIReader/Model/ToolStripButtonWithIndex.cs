/*
 * Menu item that carries an integer index alongside the standard ToolStripMenuItem behaviour.
 */
#region Directives

using System.Windows.Forms;

#endregion

namespace EvmeNex.UIReader.Model
{
    /// <remarks />
    internal class ToolStripButtonWithIndex : ToolStripMenuItem
    {
        #region Properties

        public int ItemIndex { get; set; }

        #endregion
    }
}
