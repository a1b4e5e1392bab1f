/*
 * Names the per-pin values that the IO pin parameter command reads and writes, and reaches the
 * matching IOPin property by reflection, so a value chosen at run time needs no switch.
 */
using System;

namespace PyrometerCommunication.CTRatio
{
    /// <summary>
    /// The values of an IO pin that its input and analog functions use; each is named after its
    /// property of <see cref="IOPin"/>.
    /// </summary>
    public enum IOPinParameter
    {
        /// <summary>
        /// Values run from 0 here to 27 at the end of the list, and each goes into the low byte of
        /// the command index.
        /// </summary>
        ValidLowThreshold,
        ValidLowHysteresis,
        ValidHighThreshold,
        ValidHighHysteresis,
        HoldLoHiThreshold,
        HoldLoHiHysteresis,
        HoldHiLoThreshold,
        HoldHiLoHysteresis,
        HoldResetLowThreshold,
        HoldResetLowHysteresis,
        HoldResetHighThreshold,
        HoldResetHighHysteresis,
        AnalogSlopeLow,
        AnalogSlopeHigh,
        AnalogSlopemVLow,
        AnalogSlopemVHigh,
        AnalogEmissivityLow,
        AnalogEmissivityHigh,
        AnalogEmissivitymVLow,
        AnalogEmissivitymVHigh,
        UncommittedValuemVLow,
        UncommittedValuemVHigh,
        UncommittedValueLow,
        UncommittedValueHigh,
        LaserOnLowThreshold,
        LaserOnLowHysteresis,
        LaserOnHighThreshold,
        LaserOnHighHysteresis
    }

    public static class IOPinParameterExtensions
    {
        /// <summary>
        /// Each member's name must equal the name of a double property of IOPin, or GetProperty
        /// returns null and the call throws.
        /// </summary>
        public static double Get(this IOPin pin, IOPinParameter parameter)
        {
            return (double)typeof(IOPin).GetProperty(parameter.ToString()).GetValue(pin);
        }

        public static void Set(this IOPin pin, IOPinParameter parameter, double value)
        {
            typeof(IOPin).GetProperty(parameter.ToString()).SetValue(pin, value);
        }
    }
}
