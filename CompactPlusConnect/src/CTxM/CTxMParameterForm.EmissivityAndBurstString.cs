/*
 * Tunes the pyrometer's emissivity until its reading matches a requested temperature, and also
 * drives the burst-string grid, form closing and the UI updates that go with them. The search sets
 * emissivities on ctxMDevice, waits, and copies currentTActvalue under the Access_currentTActvalue
 * mutex. It narrows three (temperature, emissivity) points by bisection and fits them with a
 * quadratic Lagrange interpolation. Each of its return paths reports an emissivity through
 * CalculateEmisivityProcessResults, restores the averaging time from the form, and clears
 * currentCalculateEmisivionProcess_ON, which the closing thread polls before it lets the form
 * close. The grid handlers rebuild a 22-byte command frame with an XOR checksum whenever a burst
 * entry changes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.Eventing.Reader;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CompactPlusConnect.UI;
using NLog;
using PyrometerCommunication.CTxM;

namespace CompactPlusConnect.CTxM
{
    public partial class CTxMParameterForm : ParameterForm
    {
        #region iterator funtion

        /// <summary>
        /// Searches for the emissivity at which the reading equals the requested temperature x. It
        /// measures temperatures at the low limit, the middle and the high limit of the emissivity
        /// control, and moves an end point inward if the reading does not change there. It then
        /// checks that x lies between the end readings, runs three bisection rounds and evaluates
        /// the interpolation at x. Clearing currentCalculateEmisivionProcess_ON from outside ends
        /// the bisection early.
        /// </summary>
        private void CalculateEmisivityProcess_Func()
        {
            int i = 0;
            int j = 0;
            // x is read once, so changing the control during the search has no effect on this run.
            double x = (double)numericUpDownRequestedTemp.Value;
            double Emisivity_1, Emisivity_2, Emisivity_3;
            double Temperature_1, Temperature_2, Temperature_3;
            double Temperature_1a, Temperature_3a;
            double Emisivity_4;
            double y = 0;
            double tmpsat;
            bool jumpover = false;

            double tmpval;

            tmpval = 0;
            Temperature_1 = 0;
            Temperature_2 = 0;
            Temperature_3 = 0;

            Emisivity_1 = 0;
            Emisivity_2 = 0;
            Emisivity_3 = 0;


            // The search range is the emissivity control's own Minimum and Maximum, so the final
            // clamp keeps the result within what the control accepts.
            double currentEmissivityLimitHigh = (double)EmissivityNumericUpDown.Maximum;
            double currentEmissivityLimitLow = (double)EmissivityNumericUpDown.Minimum;

            #region vorbereitung
            // A short averaging time makes readings after each emissivity change settle within the
            // one-second wait. Every exit puts the user's averaging time back.
            ctxMDevice.SetAverageTime(0.3, true);
            #endregion vorbereitung

            #region Setup
            // Point 1 is the reading at the lowest emissivity. Each probe sets the emissivity,
            // sleeps one second, then copies currentTActvalue while holding the mutex, so the read
            // cannot overlap a writer that holds the same mutex.
            Emisivity_1 = currentEmissivityLimitLow;
            ctxMDevice.SetEmissivity(Emisivity_1);
            Thread.Sleep(1000);
            Access_currentTActvalue.WaitOne();
            Temperature_1 = currentTActvalue;
            Access_currentTActvalue.ReleaseMutex();

            // Point 2 is the midpoint of the range, e.g. limits 0.1 and 1.0 give 0.55.
            Emisivity_2 = currentEmissivityLimitLow + ((currentEmissivityLimitHigh - currentEmissivityLimitLow) / 2);
            ctxMDevice.SetEmissivity(Emisivity_2);
            Thread.Sleep(1000);
            Access_currentTActvalue.WaitOne();
            Temperature_2 = currentTActvalue;
            Access_currentTActvalue.ReleaseMutex();

            Emisivity_3 = currentEmissivityLimitHigh;
            ctxMDevice.SetEmissivity(Emisivity_3);
            Thread.Sleep(1000);
            Access_currentTActvalue.WaitOne();
            Temperature_3 = currentTActvalue;
            Access_currentTActvalue.ReleaseMutex();

            // A probe at 95% of the maximum, e.g. 0.95 for a maximum of 1.0; its reading is
            // compared with Temperature_3 to detect a saturated high end.
            Emisivity_4 = currentEmissivityLimitHigh * 0.95;
            ctxMDevice.SetEmissivity(Emisivity_4);
            Thread.Sleep(1000);
            Access_currentTActvalue.WaitOne();
            Temperature_3a = currentTActvalue;
            Access_currentTActvalue.ReleaseMutex();
            #endregion Setup

            #region Check OversaturationRegion
            // Hides a message left over from an earlier run before the checks start.
            SetlabelOversatturationMessage(false);
            System.Console.WriteLine("Oversatturation test Temp3 - Temp3a:" + Temperature_3.ToString() + " - " + Temperature_3a.ToString());
            // Identical readings at Emisivity_3 and at 95% of the maximum mean the high end is
            // saturated. j is 0 here, so only the temperature comparison decides.
            if ((Temperature_3a == Temperature_3)&&(j<10))
            {
                j = 0;
                tmpsat = 0.1;
                // Each pass lowers the probe by another 10% of the maximum. With a maximum of 1.0
                // the probes are 0.85, 0.75, 0.65 and so on, for at most ten passes, stopping at
                // the first reading that differs from Temperature_3.
                while ((Temperature_3a == Temperature_3) && (j < 10))
                {
                    System.Console.WriteLine("Oversatturation detected Temp3 - Temp3a:" + Temperature_3.ToString() + " - " + Temperature_3a.ToString());

                    Emisivity_4 = currentEmissivityLimitHigh* (0.95-tmpsat);
                    ctxMDevice.SetEmissivity(Emisivity_4);
                    Thread.Sleep(1000);
                    Access_currentTActvalue.WaitOne();
                    Temperature_3a = currentTActvalue;
                    Access_currentTActvalue.ReleaseMutex();
                    tmpsat = tmpsat + 0.1;
                    j++;
                }

                System.Console.WriteLine("Oversatturation vanished Temp3 - Temp3a:" + Temperature_3.ToString() + " - " + Temperature_3a.ToString());

                // The last probe replaces point 3, and jumpover skips the low-end check.
                Emisivity_3 = Emisivity_4;
                Temperature_3 = Temperature_3a;
                jumpover = true;
                // j is 10 when the loop used all ten passes. The search then gives up: it restores
                // the averaging time and the emissivity shown in the form, and reports that value.
                if (j == 10)
                {
                    SetlabelOversatturationMessage(true);
                    ctxMDevice.SetAverageTime((double)AveragingTimeNumericUpDown.Value, true);
                    ctxMDevice.SetEmissivity((double)EmissivityNumericUpDown.Value, true);
                    CalculateEmisivityProcessResults((double)EmissivityNumericUpDown.Value);
                    currentCalculateEmisivionProcess_ON = false;
                    return;
                }

            }
            if (!jumpover)
            {
                // Without saturation at the high end, the low end is probed at low limit plus 10%
                // of the maximum, e.g. 0.1 + 0.1 = 0.2 for limits 0.1 and 1.0.
                Emisivity_4 = currentEmissivityLimitLow + currentEmissivityLimitHigh * 0.1;
                ctxMDevice.SetEmissivity(Emisivity_4);
                Thread.Sleep(1000);
                Access_currentTActvalue.WaitOne();
                Temperature_1a = currentTActvalue;
                Access_currentTActvalue.ReleaseMutex();

                System.Console.WriteLine("Oversatturation test Temp1 - Temp1a:" + Temperature_1.ToString() + " - " + Temperature_1a.ToString());
                // j is reset so the abort test below counts only the passes of this loop.
                j = 0;
                if ((Temperature_1a == Temperature_1) && (j < 10))
                {

                    tmpsat = 0.2;
                    // Probes continue from 20% of the maximum upward in 10% steps, e.g. 0.3, 0.4
                    // and so on for limits 0.1 and 1.0, for at most ten passes.
                    while ((Temperature_1a == Temperature_1) && (j < 10))
                    {
                        System.Console.WriteLine("Oversatturation detected Temp1 - Temp1a:" + Temperature_1.ToString() + " "  + Temperature_1a.ToString());
                        Emisivity_4 = currentEmissivityLimitLow + currentEmissivityLimitHigh *tmpsat;
                        ctxMDevice.SetEmissivity(Emisivity_4);
                        Thread.Sleep(1000);
                        Access_currentTActvalue.WaitOne();
                        Temperature_1a = currentTActvalue;
                        Access_currentTActvalue.ReleaseMutex();
                        tmpsat = tmpsat + 0.1;
                        j++;
                    }

                    System.Console.WriteLine("Oversatturation vanished Temp1 - Temp1a:" + Temperature_1.ToString() + " " + Temperature_1a.ToString());

                    // The last probe replaces point 1.
                    Emisivity_1 = Emisivity_4;
                    Temperature_1 = Temperature_1a;
                }
                // Same abort as for the high end: ten passes used means the form's emissivity is
                // restored and reported.
                if (j == 10)
                {
                    SetlabelOversatturationMessage(true);
                    ctxMDevice.SetAverageTime((double)AveragingTimeNumericUpDown.Value, true);
                    ctxMDevice.SetEmissivity((double)EmissivityNumericUpDown.Value, true);
                    CalculateEmisivityProcessResults((double)EmissivityNumericUpDown.Value);
                    currentCalculateEmisivionProcess_ON = false;
                    return;
                }
            }
            #endregion Check OversaturationRegion

            #region Check Ordrer
            // The direction of the end readings decides which bound is which. If the reading rises
            // with emissivity, x must lie in [Temperature_1, Temperature_3]; otherwise it must lie
            // in [Temperature_3, Temperature_1]. A target outside that range shows the
            // out-of-bounds label, sets emissivity 1 and ends the search.
            if (Temperature_3 > Temperature_1)
            {
                if ((Temperature_3 < x) || (Temperature_1 > x))
                {
                    SetlabelOutofBoundsMessage(true);

                    ctxMDevice.SetAverageTime((double)AveragingTimeNumericUpDown.Value, true);

                    ctxMDevice.SetEmissivity(1, true);
                    CalculateEmisivityProcessResults(1);

                    currentCalculateEmisivionProcess_ON = false;
                    return;
                }
                else
                {
                    SetlabelOutofBoundsMessage(false);
                }
            }
            else
            {
                if ((Temperature_3 > x) || (Temperature_1 < x))
                {
                    SetlabelOutofBoundsMessage(true);

                    ctxMDevice.SetAverageTime((double)AveragingTimeNumericUpDown.Value, true);

                    ctxMDevice.SetEmissivity(1, true);
                    CalculateEmisivityProcessResults(1);

                    currentCalculateEmisivionProcess_ON = false;
                    return;
                }
                else
                {
                    SetlabelOutofBoundsMessage(false);
                }
            }
            #endregion Check Ordrer
            
            // tmpval and tmpsat are reused here as Temperature_2 and x for the interpolation.
            tmpval = Temperature_2;
            tmpsat = x;

            // Quadratic Lagrange interpolation of emissivity as a function of temperature through
            // the three points, evaluated at x. For the points (100, 0.1), (90, 0.55), (80, 1.0)
            // and x = 95 the terms are 0.0375 + 0.4125 - 0.125 = 0.325. This first estimate is
            // only logged, because y is reset below.
            y = Emisivity_1 * (tmpsat - tmpval) * (tmpsat - Temperature_3) / ((Temperature_1 - tmpval) * (Temperature_1 - Temperature_3)) +  Emisivity_2 * (tmpsat - Temperature_1) * (tmpsat - Temperature_3) / ((tmpval - Temperature_1) * (tmpval - Temperature_3)) + Emisivity_3 * (tmpsat - Temperature_1) * (tmpsat - tmpval) / ((Temperature_3 - Temperature_1) * (Temperature_3 - tmpval));

            System.Console.WriteLine("Itteration:" + "\t" + i.ToString());
            System.Console.WriteLine("x:" + "\t" + x.ToString());
            System.Console.WriteLine("y:" + "\t" + y.ToString());
            System.Console.WriteLine("x1,y1:" + "\t" + Temperature_1.ToString() + "\t" + Emisivity_1.ToString());
            System.Console.WriteLine("x2,y2:" + "\t" + tmpval.ToString() + "\t" + Emisivity_2.ToString());
            System.Console.WriteLine("x2,y3:" + "\t" + Temperature_3.ToString() + "\t" + Emisivity_3.ToString());

            double tmpEmi;
            // If the loop breaks on its first pass, y stays 0 and the clamp after the loop turns
            // it into the low limit.
            y = 0;
            i = i + 1;
            // Three bisection rounds (i = 1, 2, 3). Each round takes one or two new readings and
            // halves the emissivity interval that brackets x.
            while (i < 4)
            {
                // Here the reading falls as emissivity rises.
                if (Temperature_3 < Temperature_1)
                {
                    System.Console.WriteLine("Temperature and Emmision is antiproportinal...");
                    // x above Temperature_2 means the target lies between points 1 and 2. Point 2
                    // becomes point 3, and the new point 2 is the midpoint of E1 and E2, e.g. 0.1
                    // and 0.55 give 0.325.
                    if (x > Temperature_2)
                    {
                        Temperature_3 = Temperature_2;
                        
                        Emisivity_3 = Emisivity_2;
                        Emisivity_2 = Emisivity_1 + (Emisivity_2 - Emisivity_1) / 2;
                        ctxMDevice.SetEmissivity(Emisivity_2);
                        // Checked after each new emissivity is sent. If the flag has been cleared,
                        // the loop stops and the last estimate goes through the final clamp.
                        if (!currentCalculateEmisivionProcess_ON)
                        {
                            break;
                        }

                        Thread.Sleep(1000);
                        Access_currentTActvalue.WaitOne();
                        Temperature_2 = currentTActvalue;
                        Access_currentTActvalue.ReleaseMutex();


                    }
                    else if (x == Temperature_2)
                    {
                        // When the reading at point 2 equals x exactly, bisection cannot pick a
                        // side. Points 1 and 3 are moved to E2 minus and plus half of E2 - E1,
                        // clamped to the limits; e.g. E1 0.1 and E2 0.55 give 0.325 and 0.775.
                        // Point 2 keeps its reading.
                        System.Console.WriteLine("Special case userrequestedTemperature == Temperature_2");
                        tmpEmi = (Emisivity_2 - Emisivity_1) / 2;

                        if ((Emisivity_2 - tmpEmi) > currentEmissivityLimitLow)
                        {
                            Emisivity_1 = Emisivity_2 - tmpEmi;
                        }
                        else
                        {
                            Emisivity_1 = currentEmissivityLimitLow;
                        }

                        if ((Emisivity_2 + tmpEmi)<currentEmissivityLimitHigh)
                        {
                            Emisivity_3 = Emisivity_2 + tmpEmi;
                        }
                        else
                        {
                            Emisivity_3 = currentEmissivityLimitHigh;
                        }


                        ctxMDevice.SetEmissivity(Emisivity_1);
                        if (!currentCalculateEmisivionProcess_ON)
                        {
                            break;
                        }

                        Thread.Sleep(1000);
                        Access_currentTActvalue.WaitOne();
                        Temperature_1 = currentTActvalue;
                        Access_currentTActvalue.ReleaseMutex();

                        // There is no cancel check between the two probes, so once point 1 is
                        // remeasured, point 3 is remeasured too.
                        ctxMDevice.SetEmissivity(Emisivity_3);

                        Thread.Sleep(1000);
                        Access_currentTActvalue.WaitOne();
                        Temperature_3 = currentTActvalue;
                        Access_currentTActvalue.ReleaseMutex();
                    }
                    else
                    {
                        // x below Temperature_2: point 2 becomes point 1, and the new point 2 is
                        // the midpoint of E2 and E3, e.g. 0.55 and 1.0 give 0.775.
                        Temperature_1 = Temperature_2;
                        
                        Emisivity_1 = Emisivity_2;
                        Emisivity_2 = Emisivity_2 + (Emisivity_3 - Emisivity_2) / 2;
                        ctxMDevice.SetEmissivity(Emisivity_2);
                        if (!currentCalculateEmisivionProcess_ON)
                        {
                            break;
                        }
                        Thread.Sleep(1000);
                        Access_currentTActvalue.WaitOne();
                        Temperature_2 = currentTActvalue;
                        Access_currentTActvalue.ReleaseMutex();

                    }
                }
                else
                {
                    // Here the reading rises with emissivity, so each comparison is mirrored: x
                    // below Temperature_2 keeps the lower half of the interval.
                    System.Console.WriteLine("Temperature and Emmision is proportinal...");
                    if (x < Temperature_2)
                    {
                        Temperature_3 = Temperature_2;

                        Emisivity_3 = Emisivity_2;
                        Emisivity_2 = Emisivity_1 + (Emisivity_2 - Emisivity_1) / 2;
                        ctxMDevice.SetEmissivity(Emisivity_2);
                        if (!currentCalculateEmisivionProcess_ON)
                        {
                            break;
                        }

                        Thread.Sleep(1000);
                        Access_currentTActvalue.WaitOne();
                        Temperature_2 = currentTActvalue;
                        Access_currentTActvalue.ReleaseMutex();


                    }
                    else if (x == Temperature_2)
                    {
                        // Same widening around point 2 as in the falling case.
                        System.Console.WriteLine("Special case userrequestedTemperature == Temperature_2");
                        tmpEmi = (Emisivity_2 - Emisivity_1) / 2;

                        if ((Emisivity_2 - tmpEmi) > currentEmissivityLimitLow)
                        {
                            Emisivity_1 = Emisivity_2 - tmpEmi;
                        }
                        else
                        {
                            Emisivity_1 = currentEmissivityLimitLow;
                        }

                        if ((Emisivity_2 + tmpEmi) < currentEmissivityLimitHigh)
                        {
                            Emisivity_3 = Emisivity_2 + tmpEmi;
                        }
                        else
                        {
                            Emisivity_3 = currentEmissivityLimitHigh;
                        }


                        ctxMDevice.SetEmissivity(Emisivity_1);
                        if (!currentCalculateEmisivionProcess_ON)
                        {
                            break;
                        }

                        Thread.Sleep(1000);
                        Access_currentTActvalue.WaitOne();
                        Temperature_1 = currentTActvalue;
                        Access_currentTActvalue.ReleaseMutex();

                        ctxMDevice.SetEmissivity(Emisivity_3);

                        Thread.Sleep(1000);
                        Access_currentTActvalue.WaitOne();
                        Temperature_3 = currentTActvalue;
                        Access_currentTActvalue.ReleaseMutex();
                    }
                    else
                    {
                        Temperature_1 = Temperature_2;

                        Emisivity_1 = Emisivity_2;
                        Emisivity_2 = Emisivity_2 + (Emisivity_3 - Emisivity_2) / 2;
                        ctxMDevice.SetEmissivity(Emisivity_2);
                        if (!currentCalculateEmisivionProcess_ON)
                        {
                            break;
                        }
                        Thread.Sleep(1000);
                        Access_currentTActvalue.WaitOne();
                        Temperature_2 = currentTActvalue;
                        Access_currentTActvalue.ReleaseMutex();
                    }
                }
                // The estimate is refitted after each round with the updated points.
                tmpval = Temperature_2;
                tmpsat = x;

                y = Emisivity_1 * (tmpsat - tmpval) * (tmpsat - Temperature_3) / ((Temperature_1 - tmpval) * (Temperature_1 - Temperature_3)) + Emisivity_2 * (tmpsat - Temperature_1) * (tmpsat - Temperature_3) / ((tmpval - Temperature_1) * (tmpval - Temperature_3)) + Emisivity_3 * (tmpsat - Temperature_1) * (tmpsat - tmpval) / ((Temperature_3 - Temperature_1) * (Temperature_3 - tmpval));

                System.Console.WriteLine("Itteration:" + "\t" + i.ToString());
                System.Console.WriteLine("x:" + "\t" + x.ToString());
                System.Console.WriteLine("y:" + "\t" + y.ToString());
                System.Console.WriteLine("x1,y1:" + "\t" + Temperature_1.ToString() + "\t" + Emisivity_1.ToString());
                System.Console.WriteLine("x2,y2:" + "\t" + tmpval.ToString() + "\t" + Emisivity_2.ToString());
                System.Console.WriteLine("x2,y3:" + "\t" + Temperature_3.ToString() + "\t" + Emisivity_3.ToString());

                i = i + 1;
            }

            // Two equal temperatures put a zero into a denominator. The result can then be NaN,
            // which falls back to the emissivity already in the form, or infinite, which the clamp
            // below bounds.
            if (!double.IsNaN(y))
            {
                System.Console.WriteLine("Set emission to:" + y.ToString());
                // The estimate is clamped to the control's limits before it is sent, e.g. 1.07
                // with a maximum of 1.0 becomes 1.0.
                if (y < currentEmissivityLimitLow)
                {
                    y = currentEmissivityLimitLow;
                    ctxMDevice.SetEmissivity(y);
                }else if(y > currentEmissivityLimitHigh)
                {
                    y = currentEmissivityLimitHigh;
                    ctxMDevice.SetEmissivity(y);
                }else
                {
                    ctxMDevice.SetEmissivity(y);
                }
                
                CalculateEmisivityProcessResults(y);
            }
            else
            {
                System.Console.WriteLine("calculated emisivity is NAN");

                y = (double)EmissivityNumericUpDown.Value;

                ctxMDevice.SetEmissivity(y, true);

                CalculateEmisivityProcessResults(y);
            }

            // Restores the user's averaging time, which was replaced at the start.
            ctxMDevice.SetAverageTime((double)AveragingTimeNumericUpDown.Value, true);


            System.Console.WriteLine("Done");

            // Clearing the flag releases ShutDownProcess_Func if a close is waiting.
            currentCalculateEmisivionProcess_ON = false;
        }
        #endregion iterator funtion

        #region update Fnctions
        public delegate void ConsumerCalculateEmisivityProcessResults(double e1);
        /// <summary>
        /// Writes the result into the emissivity control on the UI thread. From any other thread it
        /// re-enters itself through Invoke, which blocks until the UI thread has run it. Setting
        /// Cursor to null clears any cursor set on the form.
        /// </summary>
        public void CalculateEmisivityProcessResults(double e1)
        {
            if (InvokeRequired)
            {
                Invoke(new ConsumerCalculateEmisivityProcessResults(this.CalculateEmisivityProcessResults), e1);
                return;
            }
            FormUtil.SetNumericUpDown(EmissivityNumericUpDown, e1);
            Cursor = null;
        }

        public delegate void ConsumerSet_numericUpDownRequestedTemp(double temp);
        /// <summary>
        /// Same Invoke pattern for the requested-temperature control.
        /// </summary>
        public void Set_numericUpDownRequestedTemp(double temp)
        {
            if (InvokeRequired)
            {
                Invoke(new ConsumerSet_numericUpDownRequestedTemp(this.Set_numericUpDownRequestedTemp), temp);
                return;
            }
            FormUtil.SetNumericUpDown(numericUpDownRequestedTemp, temp);
        }

        public delegate void ConsumerSet_SetlabelOutofBoundsMessage(bool visible);
        /// <summary>
        /// Shows or hides the out-of-bounds label, through Invoke when called off the UI thread.
        /// </summary>
        public void SetlabelOutofBoundsMessage(bool visible)
        {
            if (InvokeRequired)
            {
                Invoke(new ConsumerSet_SetlabelOutofBoundsMessage(this.SetlabelOutofBoundsMessage), visible);
                return;
            }
            labelOutofBoundsMessage.Visible = visible;
        }

        public delegate void ConsumerSet_SetlabelOversatturationMessage(bool visible);
        /// <summary>
        /// Shows or hides the oversaturation label, through Invoke when called off the UI thread.
        /// </summary>
        public void SetlabelOversatturationMessage(bool visible)
        {
            if (InvokeRequired)
            {
                Invoke(new ConsumerSet_SetlabelOversatturationMessage(this.SetlabelOversatturationMessage), visible);
                return;
            }
            label_overdriven.Visible = visible;
        }

        #endregion update Fnctions

        #region support functions
        /// <summary>
        /// XORs the first lenght bytes together into one byte, e.g. 0x51 and 0x03 give 0x52, and
        /// lenght 0 gives 0. A lenght larger than the array throws IndexOutOfRangeException.
        /// </summary>
        private byte CalculateCheckSum(byte[] bytes,int lenght)
        {
            int i;
            byte CRC16_low = 0x00;
            byte bytes_low;
            byte XOR_tmp;
    
            for (i = 0; i < lenght; i++)
            {
                bytes_low = bytes[i];
                XOR_tmp = (byte)(CRC16_low ^ bytes_low);
                CRC16_low = (byte)(0xFF & XOR_tmp);
            }
            return CRC16_low;
        }

        /// <summary>
        /// Writes two lowercase hex digits per byte without separators, e.g. {0x51, 0x0A} gives
        /// "510a".
        /// </summary>
        public static string ByteArrayToHexString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
            {
                hex.AppendFormat("{0:x2}", b);
            }
            return hex.ToString();
        }

        /// <summary>
        /// Committing as soon as the cell turns dirty makes CellValueChanged fire on each combo box
        /// selection, not only when the cell is left.
        /// </summary>
        private void BurstString_CellDirtyStateChanged(object sender, EventArgs e)
        {
            if (BurstStringdataGridView.IsCurrentCellDirty)
            {
                BurstStringdataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
        /// <summary>
        /// Runs after a burst entry is chosen in column 1; column 0 holds the entry's index and
        /// column 2 shows its command code. It updates that entry in InitialBurstString, warns
        /// about entries after a zero, and rebuilds the composed command text.
        /// </summary>
        private void BurstString_CellValueChange(object sender, DataGridViewCellEventArgs e)
        {
            // Nothing is stored until the burst string has been loaded.
            if (InitialBurstString == null)
            {
                return;
            }
            if (e.ColumnIndex != 1)
            {
                return;
            }

            DataGridViewTextBoxCell cell1 = (DataGridViewTextBoxCell)BurstStringdataGridView.Rows[e.RowIndex].Cells[0];
                        
            DataGridViewComboBoxCell cell2 = (DataGridViewComboBoxCell)BurstStringdataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];

            DataGridViewTextBoxCell cell3 = (DataGridViewTextBoxCell)BurstStringdataGridView.Rows[e.RowIndex].Cells[2];

            int currentIndex;
            try
            {
                // A row whose index text is not a number is ignored.
                currentIndex = Convert.ToInt32((string)cell1.Value);
            }
            catch (Exception)
            {
                return;
            }

            
            // Shows the code as uppercase hex, e.g. 10 as 0x0A.
            cell3.Value = "0x" + currentLocalStringtoCommand[(string)cell2.Value].ToString("X2");
            

            try
            {
                
                // An index outside InitialBurstString is caught, and the command text is left
                // unchanged.
                InitialBurstString[currentIndex] = currentLocalStringtoCommand[(string)cell2.Value];

            }
            catch (Exception)
            {
                return;
            }

            bool zeroSeen = false;
            bool zerowarning = false;

            // Scans rows until the first empty combo value. A non-"0x00" entry after a "0x00" one
            // sets the warning, e.g. A, 0x00, B warns while A, 0x00, 0x00 does not.
            foreach (DataGridViewRow row in BurstStringdataGridView.Rows)
            {   

                string stemp = (string)row.Cells[1].Value;
                if (stemp == null)
                {
                    break;
                }
                if (stemp.Equals("0x00"))
                {
                    zeroSeen = true;
                }else if (zeroSeen == true)
                {
                    zerowarning = true;
                    break;
                }
            }

            if ((zeroSeen == true)&&(zerowarning == true))
            {
                warninglabel_embeddedZeros.Visible = true;
            }
            else
            {
                warninglabel_embeddedZeros.Visible = false;
            }

            // Frame layout: byte 0 is the fixed 0x51, bytes 1 to 20 hold the burst entries, and
            // byte 21 is the XOR of bytes 0 to 20. InitialBurstString must hold at most 20 entries
            // to fit; with fewer, the remaining bytes stay 0.
            byte[] tmp = new byte[22];
            tmp[0] = 0x51;
            for (int i = 0; i < InitialBurstString.Length; i++)
            {
                tmp[i + 1] = InitialBurstString[i];
            }
            tmp[21] = CalculateCheckSum(tmp, 21);
            ComposedCommadtextBox.Text = ByteArrayToHexString(tmp);
        }

        private void BurstStringdataGridView_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Entering a cell starts editing at once and opens a combo box's list, so a single
            // click shows the choices.
            BurstStringdataGridView.BeginEdit(false);
            DataGridViewComboBoxEditingControl comboBox = BurstStringdataGridView.EditingControl as DataGridViewComboBoxEditingControl;
            if (comboBox != null)
            {
                comboBox.DroppedDown = true;
            }
        }

        /// <summary>
        /// Selects IOPinTabPage whenever this handler is raised.
        /// </summary>
        private void MeasurementSetup_RequestTabSwitch(object sender, EventArgs e)
        {
            ParameterTabControl.SelectedTab = IOPinTabPage;
        }
        #endregion support functions

        #region Form threads
        /// <summary>
        /// Polls every 100 ms until the emissivity search clears its flag, then closes the form on
        /// the UI thread. It does not stop the search itself.
        /// </summary>
        private void ShutDownProcess_Func()
        {
            while (currentCalculateEmisivionProcess_ON)
            {

                Thread.Sleep(100);
            }
            FormCloseFunc();
        }

        /// <summary>
        /// The first close request is cancelled and handed to ShutDownProcess_Func, so closing
        /// waits for the search to finish. After that, ShutDownProcess_ON lets any later request
        /// close normally, including the one from FormCloseFunc.
        /// </summary>
        public void FormClosingFunc(object Sender, FormClosingEventArgs e)
        {
            if (!ShutDownProcess_ON)
            {
                e.Cancel = true;
                ShutDownProcess_ON = true;
                ShutDownProcess = new Thread(new ThreadStart(ShutDownProcess_Func));
                ShutDownProcess.Start();
            }
        }
        public delegate void ConsumerFormCloseFunc();
        /// <summary>
        /// Close has to run on the UI thread, so calls from the shutdown thread go through Invoke.
        /// </summary>
        public void FormCloseFunc()
        {
            if (InvokeRequired)
            {
                Invoke(new ConsumerFormCloseFunc(this.FormCloseFunc));
                return;
            }
            Close();
        }
        #endregion Form threads

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
