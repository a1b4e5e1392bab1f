using System;
using System.Drawing;
using System.Windows.Forms;
using Diagram;

namespace DiagramExample
{
    /// <summary>
    /// Shows a DiagramControl with two curves: a temperature on the primary axis and an
    /// emissivity on the secondary axis. 20 s of samples are inserted at start, then a timer adds
    /// one sample per 100 ms while the view follows the newest data (continue mode).
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Form form = new Form { Text = "DiagramControl example", ClientSize = new Size(800, 450) };
            DiagramControl diagram = new DiagramControl { Dock = DockStyle.Fill };
            form.Controls.Add(diagram);

            diagram.GraphCount = 2;
            diagram.XResolution = 0.1;
            diagram.YResolution = 0.1;
            diagram.Y2Resolution = 0.01;
            diagram.YRangeMin = 0;
            diagram.YRangeMax = 1500;
            diagram.Y2RangeMin = 0;
            diagram.Y2RangeMax = 1.2;
            diagram.UseOneYAxis = false;
            diagram.SecondaryAxisUnit = "";
            diagram.InitialTime = 30;
            diagram.CopyGraphProps(0, new DiagramControl.GraphProperties { LocalName = "Temperature", PenColor = Color.Red }, "Temperature");
            diagram.CopyGraphProps(1, new DiagramControl.GraphProperties { LocalName = "Emissivity", PenColor = Color.Blue, PrimaryYAxis = false }, "Emissivity");
            diagram.Clear(0, 30, ScaleMode.Local);
            diagram.YScaleMode = ScaleMode.Global;
            diagram.Y2ScaleMode = ScaleMode.Manual;
            diagram.Y2Min = 0;
            diagram.Y2Max = 1.2;

            double time = 0;
            Action addSample = () =>
            {
                diagram.Insert(0, time, 800 + 200 * Math.Sin(time / 3) + 20 * Math.Sin(time * 5), null);
                diagram.Insert(1, time, 0.9 + 0.05 * Math.Cos(time / 2), null);
                diagram.CurrentTime = time;
                time += diagram.XResolution;
            };
            while (time < 20)
                addSample();
            diagram.UpdateDiagram();

            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) => { addSample(); diagram.UpdateDiagram(); };
            timer.Start();
            Application.Run(form);
        }
    }
}
