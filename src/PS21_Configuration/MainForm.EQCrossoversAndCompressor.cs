/*
 * Keeps the form's output EQ, crossover, 40 Hz high-pass and compressor controls in step with the
 * amplifier in both directions. The Amp_* methods take values reported by the amplifier, move onto
 * the control's thread through Invoke when needed, and write the values into the controls between
 * raising and clearing an m_AmpChanged* flag. Each control change handler checks that same flag
 * first; when it is set, the handler clears it and returns, so a value that came from the
 * amplifier is not sent straight back. Otherwise the handler reads every control in the group and
 * sends the whole group through m_AmpPS21 when the HID interface is attached, else m_AmpPS21_SI
 * over serial, else m_AmpPS21_NI over the network. Nothing is sent when none of these is
 * connected.
 */
using System;
using System.Windows.Forms;

namespace PS21_Configuration
{
    public partial class MainForm
    {
        /// <summary>
        /// Sends the whole mid3 band, not just its frequency. The level comes from the track bar, Q
        /// from the numeric box, and the frequency from c_EqualizerFrequencies at the combo's
        /// selected index, so the combo's items and that table must stay in the same order.
        /// </summary>
        private void Mid3EQComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When the handler is raised off the combo's thread, it queues itself onto that thread
            // through Invoke and returns; the re-entered call then takes the normal path below.
            if (this.Mid3EQComboBox.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { Mid3EQComboBox_SelectedIndexChanged(sender, e); };
                this.Mid3EQComboBox.Invoke(invokerMethod);
                return;
            }
            // m_AmpChangedMid3EQFreq marks a frequency that came from the amplifier; consuming it
            // here stops that value from being written back to the amplifier.
            if (m_AmpChangedMid3EQFreq == true)
            {
                m_AmpChangedMid3EQFreq = false;
                return;
            }
            double level = GetEQLevel(this.Mid3EQTrackBar);
            double q = (double)this.Mid3EQQNumericUpDown.Value;
            ushort frequency = c_EqualizerFrequencies[this.Mid3EQComboBox.SelectedIndex];
            // Transports are tried in a fixed priority of HID, then serial, then network, and only
            // the first connected one gets the command. When none is connected, the user's change
            // stays on the form only.
            if (m_AmpInterfaceHID.Attached == true)
            {
                m_AmpPS21.SetMid3EQ(level, q, frequency);
            }
            else if (m_AmpConnectedSerial == true)
            {
                m_AmpPS21_SI.SetMid3EQ(level, q, frequency);
            }
            else if (m_AmpConnectedNetwork == true)
            {
                m_AmpPS21_NI.SetMid3EQ(level, q, frequency);
            }
        }

        /// <summary>
        /// Splits one amplifier report for the high band into three control updates. Each callee
        /// does its own thread hop and flag handling, so this method needs no Invoke of its own.
        /// </summary>
        private void Amp_HighEqChanged(double Level, double Q, ushort Frequency)
        {
            Amp_HighEQChanged(Level);
            Amp_HighEQQChanged(Q);
            Amp_HighEQFrequencyChanged(Frequency);
        }

        private void Amp_HighEQChanged(double Level)
        {
            if (this.HighEQTrackBar.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { Amp_HighEQChanged(Level); };

                this.HighEQTrackBar.Invoke(invokerMethod);
                return;
            }

            // The flag is raised before SetEQLevel so that any ValueChanged the track bar raises
            // is skipped by HighEQTrackBar_ValueChanged instead of being sent. Clearing it
            // afterwards matters when the level did not change and no event fired: a flag left set
            // would swallow the user's next real change.
            m_AmpChangedHighEQ = true;
            SetEQLevel(this.HighEQTrackBar, Level);
            m_AmpChangedHighEQ = false;
        }

        private void Amp_HighEQQChanged(double Q)
        {
            if (this.HighEQQNumericUpDown.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { Amp_HighEQQChanged(Q); };

                this.HighEQQNumericUpDown.Invoke(invokerMethod);
                return;
            }

            m_AmpChangedHighEQQ = true;
            // NumericUpDown.Value throws ArgumentOutOfRangeException for numbers outside the box's
            // Minimum..Maximum, so the Q reported by the amplifier must fall within the range
            // configured for this box.
            this.HighEQQNumericUpDown.Value = (decimal)Q;
            m_AmpChangedHighEQQ = false;
        }

        private void Amp_HighEQFrequencyChanged(ushort Freq)
        {
            if (this.HighEQComboBox.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { Amp_HighEQFrequencyChanged(Freq); };

                this.HighEQComboBox.Invoke(invokerMethod);
                return;
            }

            // SetEQFrequency is handed the combo to update. The flag keeps any
            // SelectedIndexChanged it causes from echoing the frequency back to the amplifier.
            m_AmpChangedHighEQFreq = true;
            SetEQFrequency(Freq, this.HighEQComboBox);
            m_AmpChangedHighEQFreq = false;
        }

        /// <summary>
        /// A user edit of the high-band Q resends the full high-shelf setting, so the level and
        /// frequency are read fresh from their controls at this moment.
        /// </summary>
        private void HighEQQNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (this.HighEQQNumericUpDown.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { HighEQQNumericUpDown_ValueChanged(sender, e); };

                this.HighEQQNumericUpDown.Invoke(invokerMethod);
                return;
            }

            // Set only by Amp_HighEQQChanged, this flag means the new value came from the
            // amplifier. Returning here prevents a write-back loop.
            if (m_AmpChangedHighEQQ == true)
            {
                m_AmpChangedHighEQQ = false;
                return;
            }

            double level = GetEQLevel(this.HighEQTrackBar);
            double q = (double)this.HighEQQNumericUpDown.Value;
            ushort frequency = c_EqualizerFrequencies[this.HighEQComboBox.SelectedIndex];
            if (m_AmpInterfaceHID.Attached == true)
            {
                m_AmpPS21.SetHighShelfEQ(level, q, frequency);
            }
            else if (m_AmpConnectedSerial == true)
            {
                m_AmpPS21_SI.SetHighShelfEQ(level, q, frequency);
            }
            else if (m_AmpConnectedNetwork == true)
            {
                m_AmpPS21_NI.SetHighShelfEQ(level, q, frequency);
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one does not return early on an amplifier-driven change.
        /// It only skips the send and then falls through, so the dB label is refreshed whichever
        /// side moved the track bar.
        /// </summary>
        private void HighEQTrackBar_ValueChanged(object sender, EventArgs e)
        {
            if (this.HighEQTrackBar.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { HighEQTrackBar_ValueChanged(sender, e); };

                this.HighEQTrackBar.Invoke(invokerMethod);
                return;
            }

            // The flag is cleared here as well as in Amp_HighEQChanged, so only the first
            // ValueChanged after an amplifier update is treated as amplifier-driven.
            if (m_AmpChangedHighEQ == true)
            {
                m_AmpChangedHighEQ = false;
            }
            else
            {
                // The level is read back through GetEQLevel rather than from the raw track bar
                // position, so the amplifier gets the same scaled value that the label shows.
                double level = GetEQLevel(this.HighEQTrackBar);
                double q = (double)this.HighEQQNumericUpDown.Value;
                ushort frequency = c_EqualizerFrequencies[this.HighEQComboBox.SelectedIndex];
                if (m_AmpInterfaceHID.Attached)
                {
                    m_AmpPS21.SetHighShelfEQ(level, q, frequency);
                }
                else if (m_AmpConnectedSerial)
                {
                    m_AmpPS21_SI.SetHighShelfEQ(level, q, frequency);
                }
                else if (m_AmpConnectedNetwork)
                {
                    m_AmpPS21_NI.SetHighShelfEQ(level, q, frequency);
                }
            }

            // The custom format has separate positive, negative and zero sections, and the text
            // after each semicolon includes a leading space. For example, 3.5 gives "+3.5 dB" and
            // -2 gives " -2.0 dB".
            this.HighEQLabel.Text = String.Format("{0:+0.0; -0.0; +0.0}", GetEQLevel(this.HighEQTrackBar)) + " dB";
        }

        /// <summary>
        /// Changing the high-band frequency also resends the current level and Q, because
        /// SetHighShelfEQ takes all three together.
        /// </summary>
        private void HighEQComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.HighEQComboBox.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { HighEQComboBox_SelectedIndexChanged(sender, e); };

                this.HighEQComboBox.Invoke(invokerMethod);
                return;
            }

            // A frequency pushed by Amp_HighEQFrequencyChanged stops here, and the flag is cleared
            // so the next user selection is sent.
            if (m_AmpChangedHighEQFreq == true)
            {
                m_AmpChangedHighEQFreq = false;
                return;
            }

            double level = GetEQLevel(this.HighEQTrackBar);
            double q = (double)this.HighEQQNumericUpDown.Value;
            ushort frequency = c_EqualizerFrequencies[this.HighEQComboBox.SelectedIndex];
            if (m_AmpInterfaceHID.Attached == true)
            {
                m_AmpPS21.SetHighShelfEQ(level, q, frequency);
            }
            else if (m_AmpConnectedSerial == true)
            {
                m_AmpPS21_SI.SetHighShelfEQ(level, q, frequency);
            }
            else if (m_AmpConnectedNetwork == true)
            {
                m_AmpPS21_NI.SetHighShelfEQ(level, q, frequency);
            }
        }

        private void OutputEQResetButton_Click(object sender, EventArgs e)
        {
            // Only OK resets anything. Cancel leaves every control and the amplifier untouched.
            DialogResult response = MessageBox.Show("Reset Equalizer Settings?", "PowerShape", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (response == DialogResult.OK)
            {
                // Update form level low band output parameters
                AmpParameters ampParameters = new AmpParameters();
                
                // Defaults come from a newly built AmpParameters for each of the five bands. No
                // m_AmpChanged flag is raised around these writes, so any change handler they
                // trigger treats them as user edits and sends to the amplifier. Q is written
                // before level and frequency, and each handler reads the band's other controls as
                // they are at that moment. As a result, an early send can pair the default Q with
                // the old level and frequency until the last write of the band goes out.
                this.LowEQQNumericUpDown.Value = (decimal)ampParameters.LowBandOutputEQ.Q;
                SetEQLevel(this.LowEQTrackBar, ampParameters.LowBandOutputEQ.Gain);
                SetEQFrequency(ampParameters.LowBandOutputEQ.Freq, this.LowEQComboBox);

                // Update form mid1 band output parameters
                this.Mid1EQQNumericUpDown.Value = (decimal)ampParameters.Mid1BandOutputEQ.Q;
                SetEQLevel(this.Mid1EQTrackBar, ampParameters.Mid1BandOutputEQ.Gain);
                SetEQFrequency(ampParameters.Mid1BandOutputEQ.Freq, this.Mid1EQComboBox);

                // Update form mid2 band output parameters
                this.Mid2EQQNumericUpDown.Value = (decimal)ampParameters.Mid2BandOutputEQ.Q;
                SetEQLevel(this.Mid2EQTrackBar, ampParameters.Mid2BandOutputEQ.Gain);
                SetEQFrequency(ampParameters.Mid2BandOutputEQ.Freq, this.Mid2EQComboBox);

                // Update form mid3 band output parameters
                this.Mid3EQQNumericUpDown.Value = (decimal)ampParameters.Mid3BandOutputEQ.Q;
                SetEQLevel(this.Mid3EQTrackBar, ampParameters.Mid3BandOutputEQ.Gain);
                SetEQFrequency(ampParameters.Mid3BandOutputEQ.Freq, this.Mid3EQComboBox);

                // Update form high band output parameters
                this.HighEQQNumericUpDown.Value = (decimal)ampParameters.HighBandOutputEQ.Q;
                SetEQLevel(this.HighEQTrackBar, ampParameters.HighBandOutputEQ.Gain);
                SetEQFrequency(ampParameters.HighBandOutputEQ.Freq, this.HighEQComboBox);
            }            
        }

        /// <summary>
        /// Applies an amplifier-reported left/right crossover by updating the filter type first and
        /// the frequency second. Each step marshals and flags itself.
        /// </summary>
        private void Amp_LeftRightCrossoverChanged(PS21.CrossoverType Type, ushort Frequency)
        {
            Amp_LeftRightCrossoverFilterChanged(Type);
            Amp_LeftRightCrossoverFrequencyChanged(Frequency);
        }

        private void Amp_LeftRightCrossoverFilterChanged(PS21.CrossoverType Type)
        {
            if (this.CrossoverLeftRightHighPassFilterComboBox.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { Amp_LeftRightCrossoverFilterChanged(Type); };

                this.CrossoverLeftRightHighPassFilterComboBox.Invoke(invokerMethod);
                return;
            }

            // The flag keeps CrossoverLeftRightHighPassFilterComboBox_SelectedIndexChanged from
            // resending, but that handler still updates the frequency box's Enabled state before
            // it checks the flag.
            m_AmpChangedLeftRightHighPassFilter = true;
            SetCrossoverFilterType(Type, this.CrossoverLeftRightHighPassFilterComboBox);
            m_AmpChangedLeftRightHighPassFilter = false;
        }

        private void Amp_LeftRightCrossoverFrequencyChanged(ushort Frequency)
        {
            if (this.CrossoverLeftRightFreqNumericUpDown.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { Amp_LeftRightCrossoverFrequencyChanged(Frequency); };

                this.CrossoverLeftRightFreqNumericUpDown.Invoke(invokerMethod);
                return;
            }

            m_AmpChangedLeftRightHighPassFilterFreq = true;
            // The ushort frequency must lie within the numeric box's Minimum..Maximum, or the
            // Value setter throws.
            this.CrossoverLeftRightFreqNumericUpDown.Value = (decimal)Frequency;
            m_AmpChangedLeftRightHighPassFilterFreq = false;
        }

        /// <summary>
        /// A user frequency change sends the left/right crossover together with the filter type
        /// currently selected in the combo.
        /// </summary>
        private void CrossoverLeftRightFreqNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (this.CrossoverLeftRightFreqNumericUpDown.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { CrossoverLeftRightFreqNumericUpDown_ValueChanged(sender, e); };

                this.CrossoverLeftRightFreqNumericUpDown.Invoke(invokerMethod);
                return;
            }

            if (m_AmpChangedLeftRightHighPassFilterFreq == true)
            {
                m_AmpChangedLeftRightHighPassFilterFreq = false;
                return;
            }

            // The explicit decimal-to-ushort conversion drops any fraction, so a box showing 80.6
            // sends 80.
            ushort frequency = (ushort)this.CrossoverLeftRightFreqNumericUpDown.Value;
            PS21.CrossoverType type = GetCrossoverFilterType(this.CrossoverLeftRightHighPassFilterComboBox);
            if (m_AmpInterfaceHID.Attached == true)
            {
                m_AmpPS21.SetLeftRightCrossover(type, frequency);
            }
            else if (m_AmpConnectedSerial == true)
            {
                m_AmpPS21_SI.SetLeftRightCrossover(type, frequency);
            }
            else if (m_AmpConnectedNetwork == true)
            {
                m_AmpPS21_NI.SetLeftRightCrossover(type, frequency);
            }
        }

        /// <summary>
        /// Handles a filter-type change from either side. It keeps the frequency box's Enabled
        /// state in line with the selection, and it sends to the amplifier only when the user made
        /// the change.
        /// </summary>
        private void CrossoverLeftRightHighPassFilterComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.CrossoverLeftRightHighPassFilterComboBox.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { CrossoverLeftRightHighPassFilterComboBox_SelectedIndexChanged(sender, e); };

                this.CrossoverLeftRightHighPassFilterComboBox.Invoke(invokerMethod);
                return;
            }

            // The frequency is read even when the type is None and is sent with it, so the
            // amplifier still receives the last value shown in the disabled box.
            ushort frequency = (ushort)this.CrossoverLeftRightFreqNumericUpDown.Value;
            PS21.CrossoverType type = GetCrossoverFilterType(this.CrossoverLeftRightHighPassFilterComboBox);

            // If None is selected, then disable Freq box
            if (type == PS21.CrossoverType.None)
            {
                this.CrossoverLeftRightFreqNumericUpDown.Enabled = false;
            }
            else
            {
                this.CrossoverLeftRightFreqNumericUpDown.Enabled = true;
            }

            // This check comes after the Enabled update on purpose: when the amplifier reports
            // None, the frequency box is still greyed out even though nothing is sent back.
            if (m_AmpChangedLeftRightHighPassFilter == true)
            {
                m_AmpChangedLeftRightHighPassFilter = false;
                return;
            }

            if (m_AmpInterfaceHID.Attached == true)
            {
                m_AmpPS21.SetLeftRightCrossover(type, frequency);
            }
            else if (m_AmpConnectedSerial == true)
            {
                m_AmpPS21_SI.SetLeftRightCrossover(type, frequency);
            }
            else if (m_AmpConnectedNetwork == true)
            {
                m_AmpPS21_NI.SetLeftRightCrossover(type, frequency);
            }
        }

        /// <summary>
        /// Applies an amplifier-reported subwoofer crossover, type first and frequency second, by
        /// the same flag pattern as the left/right pair.
        /// </summary>
        private void Amp_SubCrossoverChanged(PS21.CrossoverType Type, ushort Frequency)
        {
            Amp_SubCrossoverFilterChanged(Type);
            Amp_SubCrossoverFrequencyChanged(Frequency);
        }

        private void Amp_SubCrossoverFilterChanged(PS21.CrossoverType Type)
        {
            if (this.CrossoverSubLowPassFilterComboBox.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { Amp_SubCrossoverFilterChanged(Type); };

                this.CrossoverSubLowPassFilterComboBox.Invoke(invokerMethod);
                return;
            }

            // Raised so that CrossoverSubLowPassFilterComboBox_SelectedIndexChanged still updates
            // the frequency box's Enabled state but skips SetSubCrossover.
            m_AmpChangedSubwooferLowPassFilter = true;
            SetCrossoverFilterType(Type, this.CrossoverSubLowPassFilterComboBox);
            m_AmpChangedSubwooferLowPassFilter = false;
        }

        private void Amp_SubCrossoverFrequencyChanged(ushort Frequency)
        {
            if (this.CrossoverSubLowPassFreqNumericUpDown.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { Amp_SubCrossoverFrequencyChanged(Frequency); };

                this.CrossoverSubLowPassFreqNumericUpDown.Invoke(invokerMethod);
                return;
            }

            m_AmpChangedSubwooferLowPassFilterFreq = true;
            this.CrossoverSubLowPassFreqNumericUpDown.Value = (decimal)Frequency;
            m_AmpChangedSubwooferLowPassFilterFreq = false;
        }

        /// <summary>
        /// A user change to the subwoofer frequency sends it with the filter type currently
        /// selected in the subwoofer combo. As with the left/right box, any fraction is truncated
        /// by the ushort conversion.
        /// </summary>
        private void CrossoverSubLowPassFreqNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (this.CrossoverSubLowPassFreqNumericUpDown.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { CrossoverSubLowPassFreqNumericUpDown_ValueChanged(sender, e); };

                this.CrossoverSubLowPassFreqNumericUpDown.Invoke(invokerMethod);
                return;
            }

            if (m_AmpChangedSubwooferLowPassFilterFreq == true)
            {
                m_AmpChangedSubwooferLowPassFilterFreq = false;
                return;
            }

            ushort frequency = (ushort)this.CrossoverSubLowPassFreqNumericUpDown.Value;
            PS21.CrossoverType type = GetCrossoverFilterType(this.CrossoverSubLowPassFilterComboBox);
            if (m_AmpInterfaceHID.Attached == true)
            {
                m_AmpPS21.SetSubCrossover(type, frequency);
            }
            else if (m_AmpConnectedSerial == true)
            {
                m_AmpPS21_SI.SetSubCrossover(type, frequency);
            }
            else if (m_AmpConnectedNetwork == true)
            {
                m_AmpPS21_NI.SetSubCrossover(type, frequency);
            }
        }

        /// <summary>
        /// Mirrors the left/right filter handler for the subwoofer low-pass: Enabled is updated on
        /// every change, but a send happens only when the user made the change.
        /// </summary>
        private void CrossoverSubLowPassFilterComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.CrossoverSubLowPassFilterComboBox.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { CrossoverSubLowPassFilterComboBox_SelectedIndexChanged(sender, e); };

                this.CrossoverSubLowPassFilterComboBox.Invoke(invokerMethod);
                return;
            }

            ushort frequency = (ushort)this.CrossoverSubLowPassFreqNumericUpDown.Value;
            PS21.CrossoverType type = GetCrossoverFilterType(this.CrossoverSubLowPassFilterComboBox);

            // If None is selected, then disable Freq box
            if (type == PS21.CrossoverType.None)
            {
                this.CrossoverSubLowPassFreqNumericUpDown.Enabled = false;
            }
            else
            {
                this.CrossoverSubLowPassFreqNumericUpDown.Enabled = true;
            }

            // The flag is checked only after the Enabled update, so an amplifier-reported None
            // still disables the frequency box.
            if (m_AmpChangedSubwooferLowPassFilter == true)
            {
                m_AmpChangedSubwooferLowPassFilter = false;
                return;
            }

            if (m_AmpInterfaceHID.Attached == true)
            {
                m_AmpPS21.SetSubCrossover(type, frequency);
            }
            else if (m_AmpConnectedSerial == true)
            {
                m_AmpPS21_SI.SetSubCrossover(type, frequency);
            }
            else if (m_AmpConnectedNetwork == true)
            {
                m_AmpPS21_NI.SetSubCrossover(type, frequency);
            }
        }

        /// <summary>
        /// The amplifier's on/off state is shown by checking one of two radio buttons, and the
        /// Invoke check uses whichever button is about to be changed. For example, Enable false
        /// marshals through Crossover40HzHighPassOffRadioButton.
        /// </summary>
        private void Amp_Crossover40HzHighPassChanged(bool Enable)
        {
            if ((Enable == true) && (this.Crossover40HzHighPassOnRadioButton.InvokeRequired == true))
            {
                MethodInvoker invokerMethod = delegate { Amp_Crossover40HzHighPassChanged(Enable); };

                this.Crossover40HzHighPassOnRadioButton.Invoke(invokerMethod);
                return;
            }

            if ((Enable == false) && (this.Crossover40HzHighPassOffRadioButton.InvokeRequired == true))
            {
                MethodInvoker invokerMethod = delegate { Amp_Crossover40HzHighPassChanged(Enable); };

                this.Crossover40HzHighPassOffRadioButton.Invoke(invokerMethod);
                return;
            }

            // The flag is consumed by the CheckedChanged handler of the button that becomes
            // checked. If that button was already checked, no event fires, and the reset after the
            // if/else keeps the flag from lingering.
            m_AmpChanged40HzHighPassFilter = true;

            if (Enable == true)
            {
                this.Crossover40HzHighPassOnRadioButton.Checked = true;
            }
            else
            {
                this.Crossover40HzHighPassOffRadioButton.Checked = true;
            }

            m_AmpChanged40HzHighPassFilter = false;
        }

        /// <summary>
        /// Acts only when this button becomes checked. The event raised when it is unchecked does
        /// nothing, so switching between On and Off sends exactly one EnableHighPassFilter call,
        /// from the newly checked button's handler.
        /// </summary>
        private void Crossover40HzHighPassOnRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Crossover40HzHighPassOnRadioButton.Checked == true)
            {
                if (m_AmpChanged40HzHighPassFilter == true)
                {
                    m_AmpChanged40HzHighPassFilter = false;
                    return;
                }

                if (m_AmpInterfaceHID.Attached == true)
                {
                    m_AmpPS21.EnableHighPassFilter(true);
                }
                else if (m_AmpConnectedSerial == true)
                {
                    m_AmpPS21_SI.EnableHighPassFilter(true);
                }
                else if (m_AmpConnectedNetwork == true)
                {
                    m_AmpPS21_NI.EnableHighPassFilter(true);
                }
            }
        }

        /// <summary>
        /// Counterpart of the On handler. It sends EnableHighPassFilter(false) only on a user
        /// selection of Off; an Off state pushed by the amplifier is absorbed by the flag.
        /// </summary>
        private void Crossover40HzHighPassOffRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Crossover40HzHighPassOffRadioButton.Checked == true)
            {
                if (m_AmpChanged40HzHighPassFilter == true)
                {
                    m_AmpChanged40HzHighPassFilter = false;
                    return;
                }

                if (m_AmpInterfaceHID.Attached == true)
                {
                    m_AmpPS21.EnableHighPassFilter(false);
                }
                else if (m_AmpConnectedSerial == true)
                {
                    m_AmpPS21_SI.EnableHighPassFilter(false);
                }
                else if (m_AmpConnectedNetwork == true)
                {
                    m_AmpPS21_NI.EnableHighPassFilter(false);
                }
            }
        }

        /// <summary>
        /// Writes an amplifier-reported compressor setting into its five controls in a fixed order.
        /// Each callee raises only its own flag, so none of these writes triggers a SetCompressor
        /// back to the amplifier.
        /// </summary>
        private void Amp_CompressorChanged(double Threshold, double Ratio, ushort AttackRate, ushort ReleaseRate, double MakeUpVolume)
        {
            Amp_CompressorThresholdChanged(Threshold);
            Amp_CompressorRatioChanged(Ratio);
            Amp_CompressorAttackRateChanged(AttackRate);
            Amp_CompressorReleaseRateChanged(ReleaseRate);
            Amp_CompressorMakeUpVolumeChanged(MakeUpVolume);
        }

        private void Amp_CompressorThresholdChanged(double Threshold)
        {
            if (this.CompressorThresholdNumericUpDown.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { Amp_CompressorThresholdChanged(Threshold); };

                this.CompressorThresholdNumericUpDown.Invoke(invokerMethod);
                return;
            }

            m_AmpChangedCompressorThreshold = true;
            this.CompressorThresholdNumericUpDown.Value = (decimal)Threshold;
            m_AmpChangedCompressorThreshold = false;
        }

        private void Amp_CompressorRatioChanged(double Ratio)
        {
            if (this.CompressorRatioNumericUpDown.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { Amp_CompressorRatioChanged(Ratio); };

                this.CompressorRatioNumericUpDown.Invoke(invokerMethod);
                return;
            }

            m_AmpChangedCompressorRatio = true;
            this.CompressorRatioNumericUpDown.Value = (decimal)Ratio;
            m_AmpChangedCompressorRatio = false;
        }

        private void Amp_CompressorAttackRateChanged(ushort AttackRate)
        {
            if (this.CompressorAttackNumericUpDown.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { Amp_CompressorAttackRateChanged(AttackRate); };

                this.CompressorAttackNumericUpDown.Invoke(invokerMethod);
                return;
            }

            m_AmpChangedCompressorAttack = true;
            // Attack and release arrive as ushort and are widened to decimal; the box's range
            // still limits which values the Value setter accepts.
            this.CompressorAttackNumericUpDown.Value = (decimal)AttackRate;
            m_AmpChangedCompressorAttack = false;
        }

        private void Amp_CompressorReleaseRateChanged(ushort ReleaseRate)
        {
            if (this.CompressorReleaseNumericUpDown.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { Amp_CompressorReleaseRateChanged(ReleaseRate); };

                this.CompressorReleaseNumericUpDown.Invoke(invokerMethod);
                return;
            }

            m_AmpChangedCompressorRelease = true;
            this.CompressorReleaseNumericUpDown.Value = (decimal)ReleaseRate;
            m_AmpChangedCompressorRelease = false;
        }

        private void Amp_CompressorMakeUpVolumeChanged(double MakeUpVolume)
        {
            if (this.CompressorGainTrackBar.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { Amp_CompressorMakeUpVolumeChanged(MakeUpVolume); };

                this.CompressorGainTrackBar.Invoke(invokerMethod);
                return;
            }

            // SetCompressorMakeupGainLevel updates CompressorGainTrackBar, and
            // m_AmpChangedCompressorGain marks that update as coming from the amplifier.
            m_AmpChangedCompressorGain = true;
            SetCompressorMakeupGainLevel(MakeUpVolume);
            m_AmpChangedCompressorGain = false;
        }

        /// <summary>
        /// Any single compressor edit sends all five compressor parameters, so the amplifier always
        /// receives a complete, consistent set drawn from the form's current controls.
        /// </summary>
        private void CompressorThresholdNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (this.CompressorThresholdNumericUpDown.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { CompressorThresholdNumericUpDown_ValueChanged(sender, e); };

                this.CompressorThresholdNumericUpDown.Invoke(invokerMethod);
                return;
            }

            if (m_AmpChangedCompressorThreshold == true)
            {
                m_AmpChangedCompressorThreshold = false;
                return;
            }

            // Threshold and ratio keep their fractions as doubles. Make-up gain comes from
            // GetCompressorMakeupGainLevel rather than directly from a control.
            double threshold = (double)CompressorThresholdNumericUpDown.Value;
            double ratio = (double)CompressorRatioNumericUpDown.Value;
            // Attack and release are truncated to whole numbers by the decimal-to-ushort
            // conversion; for example, 12.9 is sent as 12.
            ushort attackRate = (ushort)CompressorAttackNumericUpDown.Value;
            ushort releaseRate = (ushort)CompressorReleaseNumericUpDown.Value;
            double makeUpGain = GetCompressorMakeupGainLevel();
            if (m_AmpInterfaceHID.Attached == true)
            {
                m_AmpPS21.SetCompressor(threshold, ratio, attackRate, releaseRate, makeUpGain);
            }
            else if (m_AmpConnectedSerial == true)
            {
                m_AmpPS21_SI.SetCompressor(threshold, ratio, attackRate, releaseRate, makeUpGain);
            }
            else if (m_AmpConnectedNetwork == true)
            {
                m_AmpPS21_NI.SetCompressor(threshold, ratio, attackRate, releaseRate, makeUpGain);
            }
        }

        /// <summary>
        /// Same send path as the threshold handler. Only the flag checked differs, so a ratio
        /// pushed by Amp_CompressorRatioChanged is not echoed back.
        /// </summary>
        private void CompressorRatioNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (this.CompressorRatioNumericUpDown.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { CompressorRatioNumericUpDown_ValueChanged(sender, e); };

                this.CompressorRatioNumericUpDown.Invoke(invokerMethod);
                return;
            }

            if (m_AmpChangedCompressorRatio == true)
            {
                m_AmpChangedCompressorRatio = false;
                return;
            }

            double threshold = (double)CompressorThresholdNumericUpDown.Value;
            double ratio = (double)CompressorRatioNumericUpDown.Value;
            ushort attackRate = (ushort)CompressorAttackNumericUpDown.Value;
            ushort releaseRate = (ushort)CompressorReleaseNumericUpDown.Value;
            double makeUpGain = GetCompressorMakeupGainLevel();
            if (m_AmpInterfaceHID.Attached == true)
            {
                m_AmpPS21.SetCompressor(threshold, ratio, attackRate, releaseRate, makeUpGain);
            }
            else if (m_AmpConnectedSerial == true)
            {
                m_AmpPS21_SI.SetCompressor(threshold, ratio, attackRate, releaseRate, makeUpGain);
            }
            else if (m_AmpConnectedNetwork == true)
            {
                m_AmpPS21_NI.SetCompressor(threshold, ratio, attackRate, releaseRate, makeUpGain);
            }
        }

        /// <summary>
        /// A user change to the attack value resends the full compressor set; the flag filters out
        /// values written by Amp_CompressorAttackRateChanged.
        /// </summary>
        private void CompressorAttackNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (this.CompressorAttackNumericUpDown.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { CompressorAttackNumericUpDown_ValueChanged(sender, e); };

                this.CompressorAttackNumericUpDown.Invoke(invokerMethod);
                return;
            }

            if (m_AmpChangedCompressorAttack == true)
            {
                m_AmpChangedCompressorAttack = false;
                return;
            }

            double threshold = (double)this.CompressorThresholdNumericUpDown.Value;
            double ratio = (double)this.CompressorRatioNumericUpDown.Value;
            ushort attackRate = (ushort)this.CompressorAttackNumericUpDown.Value;
            ushort releaseRate = (ushort)this.CompressorReleaseNumericUpDown.Value;
            double makeUpGain = GetCompressorMakeupGainLevel();
            if (m_AmpInterfaceHID.Attached == true)
            {
                m_AmpPS21.SetCompressor(threshold, ratio, attackRate, releaseRate, makeUpGain);
            }
            else if (m_AmpConnectedSerial == true)
            {
                m_AmpPS21_SI.SetCompressor(threshold, ratio, attackRate, releaseRate, makeUpGain);
            }
            else if (m_AmpConnectedNetwork == true)
            {
                m_AmpPS21_NI.SetCompressor(threshold, ratio, attackRate, releaseRate, makeUpGain);
            }
        }

        /// <summary>
        /// A user change to the release value resends the full compressor set.
        /// m_AmpChangedCompressorRelease filters out the value written by
        /// Amp_CompressorReleaseRateChanged.
        /// </summary>
        private void CompressorReleaseNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (this.CompressorReleaseNumericUpDown.InvokeRequired == true)
            {
                MethodInvoker invokerMethod = delegate { CompressorReleaseNumericUpDown_ValueChanged(sender, e); };

                this.CompressorReleaseNumericUpDown.Invoke(invokerMethod);
                return;
            }

            if (m_AmpChangedCompressorRelease == true)
            {
                m_AmpChangedCompressorRelease = false;
                return;
            }

            double threshold = (double)CompressorThresholdNumericUpDown.Value;
            double ratio = (double)CompressorRatioNumericUpDown.Value;
            ushort attackRate = (ushort)CompressorAttackNumericUpDown.Value;
            ushort releaseRate = (ushort)CompressorReleaseNumericUpDown.Value;
            double makeUpGain = GetCompressorMakeupGainLevel();
            if (m_AmpInterfaceHID.Attached == true)
            {
                m_AmpPS21.SetCompressor(threshold, ratio, attackRate, releaseRate, makeUpGain);
            }
            else if (m_AmpConnectedSerial == true)
            {
                m_AmpPS21_SI.SetCompressor(threshold, ratio, attackRate, releaseRate, makeUpGain);
            }
            else if (m_AmpConnectedNetwork == true)
            {
                m_AmpPS21_NI.SetCompressor(threshold, ratio, attackRate, releaseRate, makeUpGain);
            }
        }
    }
}
