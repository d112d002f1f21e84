namespace EvmeNex.Table
{
    public static class AxisGroupHelper
    {
        /// <summary>
        /// Primary gives Secondary; every other value gives Primary.
        /// </summary>
        public static AxisGroup GetOpposite(AxisGroup group)
        {
            return group == AxisGroup.Primary ? AxisGroup.Secondary : AxisGroup.Primary;
        }
    }
}
