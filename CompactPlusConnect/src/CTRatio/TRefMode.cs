using System.Linq;

namespace CompactPlusConnect.CTRatio
{
    /// <summary>
    /// Represents the temperature compensation mode.
    /// </summary>
    public enum TRefMode 
    { 
        /// <summary>Material temperature is compensated to a fixed TRef value.</summary>
        FixedTRef, 
        /// <summary>Material temperature is compensated to a temperature from an external analog input.</summary>
        UncommittedValue
    }
}
