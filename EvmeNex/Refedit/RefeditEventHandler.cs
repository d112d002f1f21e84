using System;

namespace EvmeNex.Refedit
{
    /// <summary>
    /// Define RefeditCellChange event of RefeditControl
    /// </summary>
    public delegate void RefeditCellChangeEventHandler(object sender, EventArgs e);
    /// <summary>
    /// Define RefeditRestore event of RefeditControl
    /// </summary>
    public delegate void RefeditRestoreEventHandler(object sender, EventArgs e);
}
