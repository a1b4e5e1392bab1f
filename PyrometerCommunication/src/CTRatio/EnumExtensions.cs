namespace PyrometerCommunication.CTRatio
{
    /// <summary>
    /// CTRartio Extension methods.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Is the <see cref="IOPinFunction"/> an input?
        /// </summary>
        /// <param name="function"><see cref="IOPinFunction"/> value.</param>
        /// <returns>If is an output or an alarm <c>false</c> otherwise <c>true</c>.</returns>
        public static bool IsInput(this IOPinFunction function)
        {
            // Only Alarm, AnalogEmissivity and AnalogSlope count as non-inputs. Every other
            // IOPinFunction value, including any added to the enum later, is treated as an input.
            return function == IOPinFunction.Alarm || function == IOPinFunction.AnalogEmissivity || function == IOPinFunction.AnalogSlope ? false : true;
        }
    }
}
