using System;
using PyrometerCommunication.Devices;

namespace PyrometerCommunication.CTRatio
{
    /// <summary>
    /// A special model info that is returned from the RatioPyrometerService
    /// </summary>
    [Serializable]
    public class RatioModelInfo : ModelInfo
    {
        /// <summary>
        /// min bottom temp value from rcommand read
        /// </summary>
        public double minBottomTemp { get; set; }
        /// <summary>
        /// max bottom temp value from rcommand read
        /// </summary>
        public double maxBottomTemp { get; set; }
        /// <summary>
        /// min top temp value from rcommand read
        /// </summary>
        public double minTopTemp { get; set; }
        /// <summary>
        /// max top temp value from rcommand read
        /// </summary>
        public double maxTopTemp { get; set; }
        /// <summary>
        /// min slope value from rcommand read
        /// </summary>
        public double minSlope { get; set; }
        /// <summary>
        /// max slope value from rcommand read
        /// </summary>
        public double maxSlope { get; set; }
        /// <summary>
        /// min emission value from rcommand read
        /// </summary>
        public double minEmission { get; set; }
        /// <summary>
        /// max emission value from rcommand read
        /// </summary>
        public double maxEmission { get; set; }
        /// <summary>
        /// Whether the device has optical sets
        /// </summary>
        public bool HasOpticalSets()
        {
            // Model capabilities are bit flags in ModelFlag1: bit 1 (value 2) marks optical sets.
            return (ModelFlag1 & OPTICAL_SETS) > 0;
        }

        /// <summary>
        /// Whether the device has a dirty window detection feature
        /// </summary>
        public bool HasDirtyWindow()
        {
            return (ModelFlag1 & DIRTY_WINDOW) > 0;
        }

        /// <summary>
        /// Whether the device has the minimum attenuation feature
        /// </summary>
        public bool HasMinAttenuation()
        {
            return (ModelFlag1 & MIN_ATTENUATION) > 0;
        }

        /// <summary>
        /// Whether the device is a CS version (CS7/CS8/CS LTH) with extended SRM mode (current = 4mA)
        /// </summary>
        public bool HasSRM2()
        {
            return (ModelFlag1 & SRM_METHOD_2) > 0;
        }

        /// <summary>
        /// Whether the device has enabled "SRM-Check".
        /// </summary>
        public bool HasSRMError()
        {
            return (ModelFlag1 & SRM_ERROR) > 0;
        }

        /// <summary>
        /// Whether the device has enabled "SRM-Check".
        /// </summary>
        public bool SRMerror_DISABLED()
        {
            return (ModelFlag1 & MF1_TEMP_SRMerror_DISABLED) > 0;
        }

        /// <summary>
        /// Whether the device is a CS video, have video and LIV ration.
        /// </summary>
        public bool IsCSVideoRatio
        {
            get
            {
                // Tests the high byte of ModelWord; for example a ModelWord of 0x8012 has high
                // byte 0x80.
                return (ByteUtil.HighByte((ushort)ModelWord) == 0x80);
            }
        }

        /// <summary>
        /// Whether the device has I/O pin.
        /// </summary>
        public bool IsIOPinAvailbale()
        {
            // Same bit 0x800 as RelaySourceCanBeRead, so both answers always agree.
            return (ModelFlag1 & MF1_CTratioRELAYSOURCE_or_CSVSION_IOPINenable) > 0;
        }

        /// <summary>
        /// Whether the device is a Lt version (supports readback of relay sources).
        /// </summary>
        public bool RelaySourceCanBeRead()
        {
            return (ModelFlag1 & MF1_CTratioRELAYSOURCE_or_CSVSION_IOPINenable) > 0;
        }

        /// <summary>
        /// Whether the device has a camera filter
        /// </summary>
        public bool HasCameraFilter { get; set; }
        /// <summary>
        /// The density of the target circle relative to the fullview of the display.
        /// </summary>
        public byte CSvsionTargetCircleRadius { get; set; }
        /// <summary>
        /// The target circle's X-axis displacement from the center of the display.
        /// </summary>
        public byte CSvsionTargetXdisplacementfromCenter { get; set; }
        /// <summary>
        /// The target circle's Y-axis displacement from the center of the display.
        /// </summary>
        public byte CSvsionTargetYdisplacementfromCenter { get; set; }
    }
}
