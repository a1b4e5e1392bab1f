/*
 * Maps numeric data values linearly onto screen pixel coordinates for plotted channels, and holds
 * per-frame state for video snapshots. Graph carries one channel's drawing resources, range limits
 * and zoom and scroll values. CalculatProjectionParameter must run first: it stores the screen
 * bounds and derives the slope and intercept. GetProjection and ReverseProjection then use those
 * to convert between values and pixels. Videosnapshot is a plain record of a bitmap with its
 * timestamp, graph assignment and request flags, and it can be reset for reuse.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;

namespace FastDiagram
{
    /// <summary>
    /// One video frame plus the flags that describe where it belongs and what is requested of it;
    /// every field is public and is set directly by callers.
    /// </summary>
    public class Videosnapshot
    {
        public Bitmap TheVideoSnapshot;
        public Int64 TimeStamp;
        public int Assigned_to_Graph_No;
        public bool isVisible;
        public bool LoadRequest;
        public String Identifier;

        public Boolean OverwriteRequest;
        public Boolean RequestExternalViewer;
        public String PathFilenaame;
        public int currentScreenX;
        public int currentScreenY;
        public bool flippedView;
        /// <summary>
        /// Returns every field to the constructor's state and sets OverwriteRequest to true, so the
        /// same object can be refilled instead of reallocated.
        /// </summary>
        public void ExecuteOverwriteRequest()
        {
            OverwriteRequest = true; TimeStamp = -1; Assigned_to_Graph_No = 0;
            isVisible = false;
            RequestExternalViewer = false;
            TheVideoSnapshot=null;
            LoadRequest=false;
            Identifier="";
            currentScreenX =-1;
            currentScreenY=-1;
            PathFilenaame="";
            flippedView = false;
        }

        /// <summary>
        /// Produces the same state as ExecuteOverwriteRequest; flippedView is not assigned here and
        /// keeps the default false.
        /// </summary>
        public Videosnapshot()
        {
            TimeStamp = -1; Assigned_to_Graph_No = 0; isVisible = false;
            RequestExternalViewer = false; 
            TheVideoSnapshot = null;
            LoadRequest = false;
            Identifier = "";
            OverwriteRequest = true;
            currentScreenX = -1; currentScreenY = -1;
            PathFilenaame = "";
        }
    }

    
    /// <summary>
    /// One plotted channel: its pen, labels and fonts, value range, zoom and scroll offsets, and
    /// the linear value-to-pixel mapping built from them.
    /// </summary>
    public class Graph
    {
        /// <summary>
        /// PerPackage and NONE share the values of local and none, so they compare equal to them.
        /// </summary>
        public enum AutorangeMode { local, @global, full, none, PerPackage = local, NONE = none}; // PerPackage/NONE: the main program's names
        public AutorangeMode currentAutorangeMode;
        public AutorangeMode defaultAutorangeMode;
        public Pen GraphPen;
        public Boolean Visible;
        public Boolean Vissble_seenbyUser;
        public string EnumName;
        public string Name;
        public string Unit;
        public int Assignment;
        public double ZoomOffset;
        public double ScrollbarOffset;
        public Int64 prev_ZoomAddto_StartupOffset;
        public Int64 ZoomAddto_StartupOffset;

        public Int64 ZoomAddto_Time;
        public Int64 ScrollbarOffset_Time;

        public Int64 ScrollbarOffset_Time_finetuning;
       

        public Double zoom_div_as_Value_per_cm;
        public Double startup_zoom_div_as_Value_per_cm;
        public Double prev_zoom_div_as_Value_per_cm;
        public Int64 Int64PeakAmp_max;
        public Int64 Int64PeakAmp_min;
        public Double PeakAmp_max;
        public Double PeakAmp_min;

        public Double PeakAmp_max_default;
        public Double PeakAmp_min_default;

        /// <summary>
        /// The global extremes start inverted, max at the lowest double and min at the highest, so
        /// any real value is above the max and below the min.
        /// </summary>
        public Double PeakAmp_max_Global;
        public Double PeakAmp_min_Global;
        public double PeakAmp_max_Hardware;
        public double PeakAmp_min_Hardware;
        public Double ScreenMin;
        public Double ScreenMax;
        public Font UnitFont;
        public Font NumberFont;
        public Brush Labelbrush;
        private Double slope_n;             //y=slope_n*value+intersection_m
        private Double intersection_m;
        public double div_as_Value_per_cm; 

        public double default_div_as_Value_per_cm;

        public double div_as_Value_per_cm_current_min;

        public double AuxlineSpace_in_cm;
        public double TriggerlineAmp;


        public Int64 HoldonTime;
        public Int64 HoldonTime_Adress;

        public long currentFrametime_forXscrollbar;


        /// <summary>
        /// Solves the line that sends PeakAmp_min to locScreenMin and PeakAmp_max to locScreenMax.
        /// Example: screen 400 to 100 and range 0 to 100 give slope (100-400)/100 = -3 and
        /// intersection 400.
        /// </summary>
        public void CalculatProjectionParameter(Double locScreenMin, Double locScreenMax)
        {
            ScreenMin = locScreenMin;
            ScreenMax = locScreenMax;
            // An equal min and max would divide by zero, so the span is widened by 1 on each side;
            // this changes the stored range itself.
            if(PeakAmp_min == PeakAmp_max)
            {
                PeakAmp_min-=1;
                PeakAmp_max+=1;
            }
            slope_n = (locScreenMax - locScreenMin) / (PeakAmp_max - PeakAmp_min);
            intersection_m = locScreenMin - slope_n * PeakAmp_min;
        }
        /// <summary>
        /// Clamps to the plot area, treating ScreenMin as the numerically larger coordinate. With
        /// slope -3 and intersection 400, a value of 50 gives 250 and Boundary false. A value of
        /// 150 gives -50, which is below ScreenMax 100, so the method returns 100 with Boundary
        /// true.
        /// </summary>
        public int GetProjection(double datapoint, ref Boolean Boundary)
        {
            int retValue = (int)(slope_n * datapoint + intersection_m);
            if (retValue > ScreenMin)
            {
                Boundary = true;
                return (int)ScreenMin;
            }
            else
            {
                if (retValue < ScreenMax)
                {
                    Boundary = true;
                    return (int)ScreenMax;
                }
                else
                {
                    Boundary = false;
                    return retValue;
                }
            }
        }
        /// <summary>
        /// Same mapping without clamping, so the result can fall outside the screen bounds.
        /// </summary>
        public int GetProjection(double datapoint)
        {
            return (int)(slope_n * datapoint + intersection_m);
        }
        /// <summary>
        /// Inverts the mapping for a pixel coordinate. With slope -3 and intersection 400, pixel
        /// 250 gives (250-400)/-3 = 50.
        /// </summary>
        public double ReverseProjection(int screenX)
        {
            return (screenX - intersection_m) / slope_n;
        }
        /// <summary>
        /// PeakAmp_max and PeakAmp_min start at the full double range, so a real range is expected
        /// before the projection is calculated.
        /// </summary>
        public Graph()
        {
            Assignment = 0;
            currentAutorangeMode = AutorangeMode.local;
            defaultAutorangeMode = AutorangeMode.local;
            Visible = true;
            Vissble_seenbyUser = true;
            GraphPen = new Pen(Color.Red, 2);
            PeakAmp_max = Double.MaxValue;
            PeakAmp_min = Double.MinValue;
            PeakAmp_max_Hardware = 1;
            PeakAmp_min_Hardware = 0;
            PeakAmp_max_Global = Double.MinValue;
            PeakAmp_min_Global = Double.MaxValue;
            PeakAmp_max_default = 100;
            PeakAmp_min_default = 0;
            Unit = "°C";
            Name = "Default";
            EnumName = "Enum";
            div_as_Value_per_cm = 1;
            default_div_as_Value_per_cm = 1;
            zoom_div_as_Value_per_cm = 1;
            div_as_Value_per_cm_current_min = 1;
            startup_zoom_div_as_Value_per_cm = 1;
            prev_zoom_div_as_Value_per_cm = 1;
            ZoomOffset = 0;
            ScrollbarOffset = 0;
            HoldonTime_Adress = 0;
            HoldonTime = 0;
            TriggerlineAmp = 0;
            currentFrametime_forXscrollbar = 0;
            ZoomAddto_StartupOffset = 0;
            prev_ZoomAddto_StartupOffset = 0;
            ZoomAddto_Time = 0;
            ScrollbarOffset_Time = 0;
            ScrollbarOffset_Time_finetuning = 0;
            Int64PeakAmp_max = 0;
            Int64PeakAmp_min = 0;
        }
    }
}
