/*
 * Holds a gain and an offset for each of three channels (ratio, bottom and top), starting at gain
 * 1 and offset 0. Clone copies all six doubles into a new instance. Equals and GetHashCode use the
 * same six fields, so a clone equals and hashes like its source until either one is changed.
 */
using System;

namespace PyrometerCommunication.CTRatio
{
    /// <summary>
    /// Field calibration object.
    /// Consists of 3 calibration gains and 3 calibration offsets.
    /// Each one is applied to one of the 3 sensors of the CT Ratio head.
    /// </summary>
    [Serializable]
    public class FieldCalibration : ICloneable
    {
        /// <summary>
        /// Construcor.
        /// Gains are reseted to 1.
        /// Offsets are reseted to 0.
        /// </summary>
        public FieldCalibration()
        {
            // Gains of 1 and offsets of 0 mean a fresh instance equals any other untouched one.
            RatioOffset = 0;
            RatioGain = 1;
            BottomOffset = 0;
            BottomGain = 1;
            TopOffset = 0;
            TopGain = 1;
        }

        public double RatioOffset { get; set; }

        public double RatioGain { get; set; }

        public double BottomOffset { get; set; }

        public double BottomGain { get; set; }

        public double TopOffset { get; set; }

        public double TopGain { get; set; }

        public object Clone()
        {
            // Clone returns object, as ICloneable requires, so callers must cast the result back
            // to FieldCalibration.
            return new FieldCalibration
            {
                RatioOffset = RatioOffset,
                RatioGain = RatioGain,
                BottomOffset = BottomOffset,
                BottomGain = BottomGain,
                TopOffset = TopOffset,
                TopGain = TopGain
            };
        }

        public override bool Equals(Object obj)
        {
            var fieldCalibration = obj as FieldCalibration;
            if (fieldCalibration == null)
            {
                return false;
            }
            else
            {
                return (Equals(fieldCalibration));
            }
        }

        /// <summary>
        /// The argument must be non-null, since its fields are read directly. The object overload
        /// screens out null and foreign types first.
        /// </summary>
        public bool Equals(FieldCalibration other)
        {
            // Doubles are compared exactly, so a NaN field never matches and makes the instance
            // unequal even to itself.
            return RatioOffset == other.RatioOffset && RatioGain == other.RatioGain 
                    && TopOffset == other.TopOffset && TopGain == other.TopGain 
                    && BottomOffset == other.BottomOffset && BottomGain == other.BottomGain;
        }

        public override int GetHashCode()
        {
            // The tuple hash covers the same six fields that Equals compares.
            return (RatioOffset, RatioGain, TopOffset, TopGain, BottomOffset, BottomGain).GetHashCode();
        }
    }
}
