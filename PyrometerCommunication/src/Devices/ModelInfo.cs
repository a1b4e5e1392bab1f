using System;

namespace PyrometerCommunication.Devices
{
    [Serializable]
    public class ModelInfo
    {

        /// <summary>
        /// These are bit masks over the 16-bit flag words. The MF1_ and MF2_ prefixes tell which
        /// word a mask is meant for.
        /// </summary>
        protected const int DYNAMIC_SLOPE_FLAG = 0x01;    //supports a 2‐colour patch model 
        protected const int OPTICAL_SETS = 0x02;    //the instrument can store 15 optical sets 
        protected const int UNCOMMITTED_VALUE_FLAGS = 0x04;
        protected const int IO_LASER = 0x08;    //can have a laser 
        protected const int DIRTY_WINDOW = 0x10;    //Uses adjusted emission curve for glas (center wavelength only for now) 
        protected const int MIN_ATTENUATION = 0x20;    //is prototype with attenuation out of 0 to 100%
        protected const int SRM_METHOD_2 = 0x40;    //Uses second (newer) method of SRM calculation
        protected const int SRM_ERROR = 0x100;   //Indicates an error prevents the SRM from being accurate 
        protected const int MF1_TEMP_SRMerror_DISABLED = 0x1000;  //disables color ratio read and calculation for data sources from t, srm
        /// <summary>
        /// This is the same bit (0x0800) as MF1_CTratioRELAYSOURCE_or_CSVSION_IOPINenable, so
        /// either meaning shows as set in ModelFlag1.
        /// </summary>
        protected const int CTxM_HeadCodeReader = 0x0800;
        protected const int CTxM_Processcharts = 0x2000;

        protected const int MF2_GD32_micControlerpresent = 0x0200;
        protected const int MF1_CTratioRELAYSOURCE_or_CSVSION_IOPINenable = 0x0800; /* pintab relay can be a bydt source, G5Pro IO pin stuff */
        protected const int MF1_ExBarrier = 0x8000; /* provides EEPROM setting for a modified emissivity curve  */


        /// <summary>
        /// MF2_HeadFastOffset and MF2_BackgroundradiationAddonCTLT share bit 0x0001. Which meaning
        /// applies depends on the model family.
        /// </summary>
        protected const int MF2_HeadFastOffset = 0x0001;  //new ADC mode mixing subsequently sampled signal and head at once

        protected const int MF2_BackgroundradiationAddonCTLT = 0x0001;   //extended 4th source bulls eye for paper products manufacturing
        protected const int MF2_BackgroundradiationAddonCTx = 0x0002;   //extended 4th source bulls eye for paper products manufacturing

        /// <summary>
        /// Model Word (16-bit)
        /// </summary>
        public int ModelWord { get; set; }
        /// <summary>
        /// Model Flags (16-bit)
        /// </summary>
        public int ModelFlag1 { get; set; }
        /// <summary>
        /// Model Flags2 (16-bit)
        /// </summary>
        public int ModelFlag2 { get; set; }
        /// <summary>
        /// Model Flags3 (16-bit)
        /// </summary>
        public int ModelFlag3 { get; set; }
        /// <summary>
        /// Model Flags4 (16-bit)
        /// </summary>
        public int ModelFlag4 { get; set; }

        /// <summary>
        /// MIN target temp
        /// </summary>
        public double minTemp { get; set; }
        /// <summary>
        /// MAX target temp;
        /// </summary>
        public double maxTemp { get; set; }
        /// <summary>
        /// MIN head temp
        /// </summary>
        public double minHeadTemp { get; set; }
        /// <summary>
        /// MAX head temp;
        /// </summary>
        public double maxHeadTemp { get; set; }

        public bool HasUncommittedValue()
        {
            // This tests ModelFlag1 bit 0x04. The others test != 0, which gives the same result
            // for these positive masks.
            return (ModelFlag1 & UNCOMMITTED_VALUE_FLAGS) > 0;
        }
        public bool HasIOLaser()
        {
            return (ModelFlag1 & IO_LASER) > 0;
        }
        public bool HasHeadcodeReader()
        {
            // This reads ModelFlag1 even though the mask has a CTxM_ prefix rather than MF1_.
            return (ModelFlag1 & CTxM_HeadCodeReader) != 0;
        }
        public bool HasExBarrier()
        {
            return (ModelFlag1 & MF1_ExBarrier) != 0;
        }
        public bool HasProcesscharts()
        {
            return (ModelFlag1 & CTxM_Processcharts) != 0;
        }
        public bool HasHeadFastOffset()
        {
            return (ModelFlag2 & MF2_HeadFastOffset) != 0;
        }
        public bool HasBackgroundradiationAddonCTLT()
        {
            return (ModelFlag2 & MF2_BackgroundradiationAddonCTLT) != 0;
        }
        public bool HasBackgroundradiationAddonCTx()
        {
            return (ModelFlag2 & MF2_BackgroundradiationAddonCTx) != 0;
        }
    }
}
