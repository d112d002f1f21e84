using Borland.Vcl;

namespace EvmeNex.Table
{
    /// <summary>
    /// Cellin sisäpuoli
    /// </summary>
    public interface IInterior
    {
        TColor Color { get; set; }
    }
}
