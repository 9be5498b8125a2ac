/*
 * Keeps the power-save, speaker-offset and equalizer-band controls of the form in step with a
 * connected amplifier in both directions. Amp_* methods take values reported by the amplifier,
 * move onto the UI thread when needed, and write them into the controls while a per-control
 * m_AmpChanged* flag is raised, so the control's change handler sees the flag, clears it and sends
 * nothing back. The handlers for user edits read every control of the group (delay with threshold,
 * both offsets, or level with Q and frequency) and send the whole group in one setter call. The
 * write goes to at most one link, chosen in the fixed order HID, then serial, then network; when
 * none is connected the edit stays in the UI only.
 */
using System;
using System.Windows.Forms;

namespace PS21_Configuration
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Runs on both check and uncheck, and only the checked case acts: it disables both
        /// power-save inputs and, unless the amplifier itself just reported the delay, drives the
        /// delay to zero.
        /// </summary>
        private void PowerSaveOffRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (PowerSaveOffRadioButton.Checked)
            {
                PowerSaveDelayNumericUpDown.Enabled = false;
                PowerSaveThresholdNumericUpDown.Enabled = false;

                // Minimum is lowered before the zero assignment because NumericUpDown throws
                // ArgumentOutOfRangeException when Value is set below Minimum.
                PowerSaveDelayNumericUpDown.Minimum = 0;
                // A raised delay flag is consumed here, so the delay keeps the value the amplifier
                // just set and no zero is written.
                if (m_AmpChangedPowerSaveDelay)
                {
                    m_AmpChangedPowerSaveDelay = false;
                }
                else
                {
                    // Setting zero raises the delay control's ValueChanged when the value differs,
                    // and that handler sends delay 0 with the current threshold; if the delay was
                    // already 0, no event fires and nothing is sent.
                    PowerSaveDelayNumericUpDown.Value = 0;
                }
            }
        }

        /// <summary>
        /// Sends the threshold together with the current delay, because SetPowerSave takes both in
        /// one call.
        /// </summary>
        private void PowerSaveThresholdNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // InvokeRequired is true off the UI thread; Invoke runs this same handler
            // synchronously on the UI thread, where this branch is skipped.
            if (PowerSaveThresholdNumericUpDown.InvokeRequired)
            {
                PowerSaveThresholdNumericUpDown.Invoke((MethodInvoker)(() => PowerSaveThresholdNumericUpDown_ValueChanged(sender, e)));
            }
            else if (m_AmpChangedPowerSaveThreshold)
            {
                // A raised flag means the amplifier caused this change, so clearing it and
                // stopping here keeps the value from echoing back to the device.
                m_AmpChangedPowerSaveThreshold = false;
            }
            else
            {
                // The explicit decimal-to-byte conversion drops any fraction toward zero, so 12.7
                // becomes 12, and it throws OverflowException outside 0..255.
                var delay = (byte)PowerSaveDelayNumericUpDown.Value;
                var threshold = (double)PowerSaveThresholdNumericUpDown.Value;

                // Only the first connected link in the order HID, serial, network receives the
                // write; the later branches are not tried once one matches.
                if (m_AmpInterfaceHID.Attached)
                {
                    m_AmpPS21.SetPowerSave(delay, threshold);
                }
                else if (m_AmpConnectedSerial)
                {
                    m_AmpPS21_SI.SetPowerSave(delay, threshold);
                }
                else if (m_AmpConnectedNetwork)
                {
                    m_AmpPS21_NI.SetPowerSave(delay, threshold);
                }
            }
        }

        /// <summary>
        /// Mirrors the threshold handler from the delay side, and either edit sends the same pair:
        /// with delay 30 and threshold 0.5 both produce SetPowerSave(30, 0.5).
        /// </summary>
        private void PowerSaveDelayNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (PowerSaveDelayNumericUpDown.InvokeRequired)
            {
                PowerSaveDelayNumericUpDown.Invoke((MethodInvoker)(() => PowerSaveDelayNumericUpDown_ValueChanged(sender, e)));
            }
            else if (m_AmpChangedPowerSaveDelay)
            {
                // Skips the send when the amplifier, not the user, changed the delay.
                m_AmpChangedPowerSaveDelay = false;
            }
            else
            {
                // Same byte conversion as the threshold handler, so any fractional delay is
                // truncated before it is sent.
                var delay = (byte)PowerSaveDelayNumericUpDown.Value;
                var threshold = (double)PowerSaveThresholdNumericUpDown.Value;

                if (m_AmpInterfaceHID.Attached)
                {
                    m_AmpPS21.SetPowerSave(delay, threshold);
                }
                else if (m_AmpConnectedSerial)
                {
                    m_AmpPS21_SI.SetPowerSave(delay, threshold);
                }
                else if (m_AmpConnectedNetwork)
                {
                    m_AmpPS21_NI.SetPowerSave(delay, threshold);
                }
            }
        }

        /// <summary>
        /// Splits the combined amplifier report into two control updates, left/right first, then
        /// subwoofer, each moved to the UI thread on its own.
        /// </summary>
        private void Amp_SpeakerOffsetsChanged(double LeftRightSpeaker, double Subwoofer)
        {
            Amp_LeftRightSpeakerOffsetChanged(LeftRightSpeaker);
            Amp_SubwooferSpeakerOffsetChanged(Subwoofer);
        }

        /// <summary>
        /// Shows the amplifier's left/right offset in its control without sending it back.
        /// </summary>
        private void Amp_LeftRightSpeakerOffsetChanged(double Offset)
        {
            if (SpeakerOffsetsLeftRightNumericUpDown.InvokeRequired)
            {
                SpeakerOffsetsLeftRightNumericUpDown.Invoke((MethodInvoker)(() => Amp_LeftRightSpeakerOffsetChanged(Offset)));
            }
            else
            {
                // The flag is raised around the assignment because NumericUpDown fires
                // ValueChanged synchronously inside the Value setter, and the handler must see it
                // there.
                m_AmpChangedSpeakerOffsetsLeftRight = true;
                // A value outside the control's Minimum..Maximum makes the setter throw
                // ArgumentOutOfRangeException.
                SpeakerOffsetsLeftRightNumericUpDown.Value = (decimal)Offset;
                // Lowering the flag again covers an unchanged value: then no ValueChanged fires,
                // and a flag left raised would swallow the user's next edit.
                m_AmpChangedSpeakerOffsetsLeftRight = false;
            }
        }

        /// <summary>
        /// Same suppressed update as the left/right offset, for the subwoofer control.
        /// </summary>
        private void Amp_SubwooferSpeakerOffsetChanged(double Offset)
        {
            if (SpeakerOffsetsSubNumericUpDown.InvokeRequired)
            {
                SpeakerOffsetsSubNumericUpDown.Invoke((MethodInvoker)(() => Amp_SubwooferSpeakerOffsetChanged(Offset)));
            }
            else
            {
                // Raise, assign, lower: the handler clears the flag if it fires, and this line
                // clears it if it does not.
                m_AmpChangedSpeakerOffsetsSub = true;
                SpeakerOffsetsSubNumericUpDown.Value = (decimal)Offset;
                m_AmpChangedSpeakerOffsetsSub = false;
            }            
        }

        /// <summary>
        /// Sends both offsets together, since SetSpeakerOffsets takes the pair; the subwoofer value
        /// is read from its control as it stands.
        /// </summary>
        private void SpeakerOffsetsLeftRightNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (SpeakerOffsetsLeftRightNumericUpDown.InvokeRequired)
            {
                SpeakerOffsetsLeftRightNumericUpDown.Invoke((MethodInvoker)(() => SpeakerOffsetsLeftRightNumericUpDown_ValueChanged(sender, e)));
            }
            else if (m_AmpChangedSpeakerOffsetsLeftRight)
            {
                m_AmpChangedSpeakerOffsetsLeftRight = false;
            }
            else
            {
                // With left/right at -3.0 and subwoofer at 2.0, the call below is
                // SetSpeakerOffsets(-3.0, 2.0).
                double leftRightOffset = (double)SpeakerOffsetsLeftRightNumericUpDown.Value;
                double subwooferOffset = (double)SpeakerOffsetsSubNumericUpDown.Value;

                if (m_AmpInterfaceHID.Attached)
                {
                    m_AmpPS21.SetSpeakerOffsets(leftRightOffset, subwooferOffset);
                }
                else if (m_AmpConnectedSerial)
                {
                    m_AmpPS21_SI.SetSpeakerOffsets(leftRightOffset, subwooferOffset);
                }
                else if (m_AmpConnectedNetwork)
                {
                    m_AmpPS21_NI.SetSpeakerOffsets(leftRightOffset, subwooferOffset);
                }
            }
        }

        /// <summary>
        /// Sends the same pair as the left/right handler, triggered from the subwoofer side.
        /// </summary>
        private void SpeakerOffsetsSubNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (SpeakerOffsetsSubNumericUpDown.InvokeRequired)
            {
                SpeakerOffsetsSubNumericUpDown.Invoke((MethodInvoker)(() => SpeakerOffsetsSubNumericUpDown_ValueChanged(sender, e)));
            }
            else if (m_AmpChangedSpeakerOffsetsSub)
            {
                // Amplifier-driven change; the flag is cleared and nothing is sent.
                m_AmpChangedSpeakerOffsetsSub = false;
            }
            else
            {
                double leftRightOffset = (double)SpeakerOffsetsLeftRightNumericUpDown.Value;
                double subwooferOffset = (double)SpeakerOffsetsSubNumericUpDown.Value;

                if (m_AmpInterfaceHID.Attached)
                {
                    m_AmpPS21.SetSpeakerOffsets(leftRightOffset, subwooferOffset);
                }
                else if (m_AmpConnectedSerial)
                {
                    m_AmpPS21_SI.SetSpeakerOffsets(leftRightOffset, subwooferOffset);
                }
                else if (m_AmpConnectedNetwork)
                {
                    m_AmpPS21_NI.SetSpeakerOffsets(leftRightOffset, subwooferOffset);
                }
            }
        }

        /// <summary>
        /// Fans the amplifier's low-shelf report out to level, Q and frequency in that order; each
        /// step suppresses its own handler, so none of the three sends a partial group back while
        /// the others still hold old values.
        /// </summary>
        private void Amp_LowEqChanged(double Level, double Q, ushort Frequency)
        {
            Amp_LowEQChanged(Level);
            Amp_LowEQQChanged(Q);
            Amp_LowEQFrequencyChanged(Frequency);
        }

        /// <summary>
        /// SetEQLevel moves the track bar; the track bar's ValueChanged still refreshes the dB
        /// label while the flag stops the write.
        /// </summary>
        private void Amp_LowEQChanged(double Level)
        {
            if (LowEQTrackBar.InvokeRequired)
            {
                LowEQTrackBar.Invoke((MethodInvoker)(() => Amp_LowEQChanged(Level)));
            }
            else
            {
                m_AmpChangedLowEQ = true;
                SetEQLevel(LowEQTrackBar, Level);
                m_AmpChangedLowEQ = false;
            }
        }

        /// <summary>
        /// Same raise, assign, lower sequence as the offsets, for the low-band Q control.
        /// </summary>
        private void Amp_LowEQQChanged(double Q)
        {
            if (LowEQQNumericUpDown.InvokeRequired)
            {
                LowEQQNumericUpDown.Invoke((MethodInvoker)(() => Amp_LowEQQChanged(Q)));
            }
            else
            {
                m_AmpChangedLowEQQ = true;
                LowEQQNumericUpDown.Value = (decimal)Q;
                m_AmpChangedLowEQQ = false;
            }            
        }

        /// <summary>
        /// SetEQFrequency updates the combo box for Freq; the flag suppresses the write that a
        /// resulting SelectedIndexChanged would cause.
        /// </summary>
        private void Amp_LowEQFrequencyChanged(ushort Freq)
        {
            if (LowEQComboBox.InvokeRequired)
            {
                LowEQComboBox.Invoke((MethodInvoker)(() => Amp_LowEQFrequencyChanged(Freq)));
            }
            else
            {
                m_AmpChangedLowEQFreq = true;
                SetEQFrequency(Freq, LowEQComboBox);
                m_AmpChangedLowEQFreq = false;
            }            
        }

        /// <summary>
        /// Builds the full low-shelf setting from all three controls: the level from the track bar
        /// via GetEQLevel, Q from this control, and the frequency by looking up the combo's
        /// selected index in c_EqualizerFrequencies.
        /// </summary>
        private void LowEQQNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (LowEQQNumericUpDown.InvokeRequired)
            {
                LowEQQNumericUpDown.Invoke((MethodInvoker)(() => LowEQQNumericUpDown_ValueChanged(sender, e)));
            }
            else if (m_AmpChangedLowEQQ)
            {
                m_AmpChangedLowEQQ = false;
            }
            else
            {
                var level = GetEQLevel(LowEQTrackBar);
                var q = (double)LowEQQNumericUpDown.Value;
                // SelectedIndex is -1 when nothing is selected, which is not a valid table index,
                // so a selection must exist before any of the low-band handlers sends.
                var freq = c_EqualizerFrequencies[LowEQComboBox.SelectedIndex];

                if (m_AmpInterfaceHID.Attached)
                {
                    m_AmpPS21.SetLowShelfEQ(level, q, freq);
                }
                else if (m_AmpConnectedSerial)
                {
                    m_AmpPS21_SI.SetLowShelfEQ(level, q, freq);
                }
                else if (m_AmpConnectedNetwork)
                {
                    m_AmpPS21_NI.SetLowShelfEQ(level, q, freq);
                }
            }
        }

        /// <summary>
        /// The flag check sits inside the UI-thread branch here so that the label update below runs
        /// for user and amplifier changes alike.
        /// </summary>
        private void LowEQTrackBar_ValueChanged(object sender, EventArgs e)
        {
            if (LowEQTrackBar.InvokeRequired)
            {
                LowEQTrackBar.Invoke((MethodInvoker)(() => LowEQTrackBar_ValueChanged(sender, e)));
            }
            else
            {
                if (m_AmpChangedLowEQ)
                {
                    m_AmpChangedLowEQ = false;
                }
                else
                {
                    // Each track-bar move sends level, Q and frequency, since SetLowShelfEQ takes
                    // all three together.
                    var level = GetEQLevel(LowEQTrackBar);
                    var q = (double)LowEQQNumericUpDown.Value;
                    var freq = c_EqualizerFrequencies[LowEQComboBox.SelectedIndex];

                    if (m_AmpInterfaceHID.Attached)
                    {
                        m_AmpPS21.SetLowShelfEQ(level, q, freq);
                    }
                    else if (m_AmpConnectedSerial)
                    {
                        m_AmpPS21_SI.SetLowShelfEQ(level, q, freq);
                    }
                    else if (m_AmpConnectedNetwork)
                    {
                        m_AmpPS21_NI.SetLowShelfEQ(level, q, freq);
                    }
                }

                // The three format sections cover positive, negative and zero; the minus is
                // literal text of the second section, so 3.5 gives "+3.5 dB", -2 gives " -2.0 dB"
                // and 0 gives " +0.0 dB", with the leading space kept.
                LowEQLabel.Text = string.Format("{0:+0.0; -0.0; +0.0}", GetEQLevel(LowEQTrackBar)) + " dB";
            }
        }


        /// <summary>
        /// Fires on every selection change, whether made by the user or through SetEQFrequency; the
        /// flag tells them apart.
        /// </summary>
        private void LowEQComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LowEQComboBox.InvokeRequired)
            {
                LowEQComboBox.Invoke((MethodInvoker)(() => LowEQComboBox_SelectedIndexChanged(sender, e)));
            }
            else if (m_AmpChangedLowEQFreq)
            {
                m_AmpChangedLowEQFreq = false;
            }
            else
            {
                var level = GetEQLevel(LowEQTrackBar);
                var q = (double)LowEQQNumericUpDown.Value;
                // The table lookup turns the combo position into the frequency value that is sent.
                var freq = c_EqualizerFrequencies[LowEQComboBox.SelectedIndex];

                if (m_AmpInterfaceHID.Attached)
                {
                    m_AmpPS21.SetLowShelfEQ(level, q, freq);
                }
                else if (m_AmpConnectedSerial)
                {
                    m_AmpPS21_SI.SetLowShelfEQ(level, q, freq);
                }
                else if (m_AmpConnectedNetwork)
                {
                    m_AmpPS21_NI.SetLowShelfEQ(level, q, freq);
                }
            }
        }

        /// <summary>
        /// Same fan-out as the low-shelf report, for the first mid band's level, Q and frequency.
        /// </summary>
        private void Amp_Mid1EqChanged(double Level, double Q, ushort Frequency)
        {
            Amp_Mid1EQChanged(Level);
            Amp_Mid1EQQChanged(Q);
            Amp_Mid1EQFrequencyChanged(Frequency);
        }

        private void Amp_Mid1EQChanged(double Level)
        {
            if (Mid1EQTrackBar.InvokeRequired)
            {
                Mid1EQTrackBar.Invoke((MethodInvoker)(() => Amp_Mid1EQChanged(Level)));
            }
            else
            {
                // Flag raised so the track-bar handler updates only the label and sends nothing.
                m_AmpChangedMid1EQ = true;
                SetEQLevel(Mid1EQTrackBar, Level);
                m_AmpChangedMid1EQ = false;
            }
        }

        private void Amp_Mid1EQQChanged(double Q)
        {
            if (Mid1EQQNumericUpDown.InvokeRequired)
            {
                Mid1EQQNumericUpDown.Invoke((MethodInvoker)(() => Amp_Mid1EQQChanged(Q)));
            }
            else
            {
                // Suppresses the Q handler's write while the amplifier's Q is shown.
                m_AmpChangedMid1EQQ = true;
                Mid1EQQNumericUpDown.Value = (decimal)Q;
                m_AmpChangedMid1EQQ = false;
            }
        }

        private void Amp_Mid1EQFrequencyChanged(ushort Freq)
        {
            if (Mid1EQComboBox.InvokeRequired)
            {
                Mid1EQComboBox.Invoke((MethodInvoker)(() => Amp_Mid1EQFrequencyChanged(Freq)));
            }
            else
            {
                // Suppresses the selection handler's write while the amplifier's frequency is
                // selected.
                m_AmpChangedMid1EQFreq = true;
                SetEQFrequency(Freq, Mid1EQComboBox);
                m_AmpChangedMid1EQFreq = false;
            }
        }

        /// <summary>
        /// Sends the first mid band as level, Q and frequency through SetMid1EQ, read from the
        /// three Mid1 controls.
        /// </summary>
        private void Mid1EQQNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (Mid1EQQNumericUpDown.InvokeRequired)
            {
                Mid1EQQNumericUpDown.Invoke((MethodInvoker)(() => Mid1EQQNumericUpDown_ValueChanged(sender, e)));
            }
            else if (m_AmpChangedMid1EQQ)
            {
                m_AmpChangedMid1EQQ = false;
            }
            else
            {
                var level = GetEQLevel(Mid1EQTrackBar);
                var q = (double)Mid1EQQNumericUpDown.Value;
                // Needs a selection in the Mid1 combo box; an index of -1 is outside the frequency
                // table.
                var freq = c_EqualizerFrequencies[Mid1EQComboBox.SelectedIndex];

                if (m_AmpInterfaceHID.Attached)
                {
                    m_AmpPS21.SetMid1EQ(level, q, freq);
                }
                else if (m_AmpConnectedSerial)
                {
                    m_AmpPS21_SI.SetMid1EQ(level, q, freq);
                }
                else if (m_AmpConnectedNetwork)
                {
                    m_AmpPS21_NI.SetMid1EQ(level, q, freq);
                }
            }
        }

        /// <summary>
        /// Sends the band on user moves and refreshes the Mid1 label on every move.
        /// </summary>
        private void Mid1EQTrackBar_ValueChanged(object sender, EventArgs e)
        {
            if (Mid1EQTrackBar.InvokeRequired)
            {
                Mid1EQTrackBar.Invoke((MethodInvoker)(() => Mid1EQTrackBar_ValueChanged(sender, e)));
            }
            else
            {
                if (m_AmpChangedMid1EQ)
                {
                    m_AmpChangedMid1EQ = false;
                }
                else
                {
                    var level = GetEQLevel(Mid1EQTrackBar);
                    var q = (double)Mid1EQQNumericUpDown.Value;
                    var freq = c_EqualizerFrequencies[Mid1EQComboBox.SelectedIndex];

                    if (m_AmpInterfaceHID.Attached)
                    {
                        m_AmpPS21.SetMid1EQ(level, q, freq);
                    }
                    else if (m_AmpConnectedSerial)
                    {
                        m_AmpPS21_SI.SetMid1EQ(level, q, freq);
                    }
                    else if (m_AmpConnectedNetwork)
                    {
                        m_AmpPS21_NI.SetMid1EQ(level, q, freq);
                    }
                }

                // Formatted with the same three-section pattern as the low-band label.
                Mid1EQLabel.Text = string.Format("{0:+0.0; -0.0; +0.0}", GetEQLevel(Mid1EQTrackBar)) + " dB";
            }
        }


        /// <summary>
        /// A new Mid1 frequency resends the whole band with the current level and Q.
        /// </summary>
        private void Mid1EQComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Mid1EQComboBox.InvokeRequired)
            {
                Mid1EQComboBox.Invoke((MethodInvoker)(() => Mid1EQComboBox_SelectedIndexChanged(sender, e)));
            }
            else if (m_AmpChangedMid1EQFreq)
            {
                m_AmpChangedMid1EQFreq = false;
            }
            else
            {
                var level = GetEQLevel(Mid1EQTrackBar);
                var q = (double)Mid1EQQNumericUpDown.Value;
                var freq = c_EqualizerFrequencies[Mid1EQComboBox.SelectedIndex];

                if (m_AmpInterfaceHID.Attached)
                {
                    m_AmpPS21.SetMid1EQ(level, q, freq);
                }
                else if (m_AmpConnectedSerial)
                {
                    m_AmpPS21_SI.SetMid1EQ(level, q, freq);
                }
                else if (m_AmpConnectedNetwork)
                {
                    m_AmpPS21_NI.SetMid1EQ(level, q, freq);
                }
            }
        }

        /// <summary>
        /// Same fan-out as the other bands, applied to the second mid band's controls.
        /// </summary>
        private void Amp_Mid2EqChanged(double Level, double Q, ushort Frequency)
        {
            Amp_Mid2EQChanged(Level);
            Amp_Mid2EQQChanged(Q);
            Amp_Mid2EQFrequencyChanged(Frequency);
        }

        private void Amp_Mid2EQChanged(double Level)
        {
            if (Mid2EQTrackBar.InvokeRequired)
            {
                Mid2EQTrackBar.Invoke((MethodInvoker)(() => Amp_Mid2EQChanged(Level)));
            }
            else
            {
                // Flag raised so that moving the track bar does not send the amplifier's own level
                // back.
                m_AmpChangedMid2EQ = true;
                SetEQLevel(Mid2EQTrackBar, Level);
                m_AmpChangedMid2EQ = false;
            }
        }

        private void Amp_Mid2EQQChanged(double Q)
        {
            if (Mid2EQQNumericUpDown.InvokeRequired)
            {
                Mid2EQQNumericUpDown.Invoke((MethodInvoker)(() => Amp_Mid2EQQChanged(Q)));
            }
            else
            {
                // Raise, assign, lower, so an unchanged Q does not leave the flag raised.
                m_AmpChangedMid2EQQ = true;
                Mid2EQQNumericUpDown.Value = (decimal)Q;
                m_AmpChangedMid2EQQ = false;
            }
        }

        private void Amp_Mid2EQFrequencyChanged(ushort Freq)
        {
            if (Mid2EQComboBox.InvokeRequired)
            {
                Mid2EQComboBox.Invoke((MethodInvoker)(() => Amp_Mid2EQFrequencyChanged(Freq)));
            }
            else
            {
                // Suppresses the write that the selection change would cause.
                m_AmpChangedMid2EQFreq = true;
                SetEQFrequency(Freq, Mid2EQComboBox);
                m_AmpChangedMid2EQFreq = false;
            }
        }

        /// <summary>
        /// Sends the second mid band as level, Q and frequency through SetMid2EQ.
        /// </summary>
        private void Mid2EQQNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (Mid2EQQNumericUpDown.InvokeRequired)
            {
                Mid2EQQNumericUpDown.Invoke((MethodInvoker)(() => Mid2EQQNumericUpDown_ValueChanged(sender, e)));
            }
            else if (m_AmpChangedMid2EQQ)
            {
                m_AmpChangedMid2EQQ = false;
            }
            else
            {
                var level = GetEQLevel(Mid2EQTrackBar);
                var q = (double)Mid2EQQNumericUpDown.Value;
                // Needs a selection in the Mid2 combo box; an index of -1 is outside the frequency
                // table.
                var freq = c_EqualizerFrequencies[Mid2EQComboBox.SelectedIndex];

                if (m_AmpInterfaceHID.Attached)
                {
                    m_AmpPS21.SetMid2EQ(level, q, freq);
                }
                else if (m_AmpConnectedSerial)
                {
                    m_AmpPS21_SI.SetMid2EQ(level, q, freq);
                }
                else if (m_AmpConnectedNetwork)
                {
                    m_AmpPS21_NI.SetMid2EQ(level, q, freq);
                }
            }
        }

        /// <summary>
        /// Sends the band on user moves; the label below is refreshed on every move.
        /// </summary>
        private void Mid2EQTrackBar_ValueChanged(object sender, EventArgs e)
        {
            if (Mid2EQTrackBar.InvokeRequired)
            {
                Mid2EQTrackBar.Invoke((MethodInvoker)(() => Mid2EQTrackBar_ValueChanged(sender, e)));
            }
            else
            {
                if (m_AmpChangedMid2EQ)
                {
                    m_AmpChangedMid2EQ = false;
                }
                else
                {
                    var level = GetEQLevel(Mid2EQTrackBar);
                    var q = (double)Mid2EQQNumericUpDown.Value;
                    var freq = c_EqualizerFrequencies[Mid2EQComboBox.SelectedIndex];

                    if (m_AmpInterfaceHID.Attached)
                    {
                        m_AmpPS21.SetMid2EQ(level, q, freq);
                    }
                    else if (m_AmpConnectedSerial)
                    {
                        m_AmpPS21_SI.SetMid2EQ(level, q, freq);
                    }
                    else if (m_AmpConnectedNetwork)
                    {
                        m_AmpPS21_NI.SetMid2EQ(level, q, freq);
                    }
                }

                // Same label format as the other bands, for example "+1.5 dB".
                Mid2EQLabel.Text = string.Format("{0:+0.0; -0.0; +0.0}", GetEQLevel(Mid2EQTrackBar)) + " dB";
            }
        }


        /// <summary>
        /// A new Mid2 frequency resends the whole band with the current level and Q.
        /// </summary>
        private void Mid2EQComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Mid2EQComboBox.InvokeRequired)
            {
                Mid2EQComboBox.Invoke((MethodInvoker)(() => Mid2EQComboBox_SelectedIndexChanged(sender, e)));
            }
            else if (m_AmpChangedMid2EQFreq)
            {
                m_AmpChangedMid2EQFreq = false;
            }
            else
            {
                var level = GetEQLevel(Mid2EQTrackBar);
                var q = (double)Mid2EQQNumericUpDown.Value;
                var freq = c_EqualizerFrequencies[Mid2EQComboBox.SelectedIndex];

                if (m_AmpInterfaceHID.Attached)
                {
                    m_AmpPS21.SetMid2EQ(level, q, freq);
                }
                else if (m_AmpConnectedSerial)
                {
                    m_AmpPS21_SI.SetMid2EQ(level, q, freq);
                }
                else if (m_AmpConnectedNetwork)
                {
                    m_AmpPS21_NI.SetMid2EQ(level, q, freq);
                }
            }
        }

        /// <summary>
        /// Same fan-out for the third mid band; each of the three updates moves to the UI thread
        /// separately.
        /// </summary>
        private void Amp_Mid3EqChanged(double Level, double Q, ushort Frequency)
        {
            Amp_Mid3EQChanged(Level);
            Amp_Mid3EQQChanged(Q);
            Amp_Mid3EQFrequencyChanged(Frequency);
        }

        private void Amp_Mid3EQChanged(double Level)
        {
            if (Mid3EQTrackBar.InvokeRequired)
            {
                Mid3EQTrackBar.Invoke((MethodInvoker)(() => Amp_Mid3EQChanged(Level)));
            }
            else
            {
                // Flag raised so the track-bar handler only refreshes the label.
                m_AmpChangedMid3EQ = true;
                SetEQLevel(Mid3EQTrackBar, Level);
                m_AmpChangedMid3EQ = false;
            }
        }

        private void Amp_Mid3EQQChanged(double Q)
        {
            if (Mid3EQQNumericUpDown.InvokeRequired)
            {
                Mid3EQQNumericUpDown.Invoke((MethodInvoker)(() => Amp_Mid3EQQChanged(Q)));
            }
            else
            {
                // Suppresses the Q handler's write while the amplifier's Q is shown.
                m_AmpChangedMid3EQQ = true;
                Mid3EQQNumericUpDown.Value = (decimal)Q;
                m_AmpChangedMid3EQQ = false;
            }
        }

        private void Amp_Mid3EQFrequencyChanged(ushort Freq)
        {
            if (Mid3EQComboBox.InvokeRequired)
            {
                Mid3EQComboBox.Invoke((MethodInvoker)(() => Amp_Mid3EQFrequencyChanged(Freq)));
            }
            else
            {
                // Suppresses any selection-handler write while the amplifier's frequency is
                // selected.
                m_AmpChangedMid3EQFreq = true;
                SetEQFrequency(Freq, Mid3EQComboBox);
                m_AmpChangedMid3EQFreq = false;
            }
        }

        /// <summary>
        /// Sends the third mid band as level, Q and frequency through SetMid3EQ.
        /// </summary>
        private void Mid3EQQNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (Mid3EQQNumericUpDown.InvokeRequired)
            {
                Mid3EQQNumericUpDown.Invoke((MethodInvoker)(() => Mid3EQQNumericUpDown_ValueChanged(sender, e)));
            }
            else if (m_AmpChangedMid3EQQ)
            {
                m_AmpChangedMid3EQQ = false;
            }
            else
            {
                var level = GetEQLevel(Mid3EQTrackBar);
                var q = (double)Mid3EQQNumericUpDown.Value;
                // Needs a selection in the Mid3 combo box; an index of -1 is outside the frequency
                // table.
                var freq = c_EqualizerFrequencies[Mid3EQComboBox.SelectedIndex];

                if (m_AmpInterfaceHID.Attached)
                {
                    m_AmpPS21.SetMid3EQ(level, q, freq);
                }
                else if (m_AmpConnectedSerial)
                {
                    m_AmpPS21_SI.SetMid3EQ(level, q, freq);
                }
                else if (m_AmpConnectedNetwork)
                {
                    m_AmpPS21_NI.SetMid3EQ(level, q, freq);
                }
            }
        }

        /// <summary>
        /// Same structure as the other track-bar handlers: the send is skipped for amplifier
        /// changes and the label is always refreshed.
        /// </summary>
        private void Mid3EQTrackBar_ValueChanged(object sender, EventArgs e)
        {
            if (Mid3EQTrackBar.InvokeRequired)
            {
                Mid3EQTrackBar.Invoke((MethodInvoker)(() => Mid3EQTrackBar_ValueChanged(sender, e)));
            }
            else
            {
                if (m_AmpChangedMid3EQ)
                {
                    m_AmpChangedMid3EQ = false;
                }
                else
                {
                    // Level, Q and frequency are read at send time, so the write carries the other
                    // two controls' current values.
                    var level = GetEQLevel(Mid3EQTrackBar);
                    var q = (double)Mid3EQQNumericUpDown.Value;
                    var freq = c_EqualizerFrequencies[Mid3EQComboBox.SelectedIndex];

                    if (m_AmpInterfaceHID.Attached)
                    {
                        m_AmpPS21.SetMid3EQ(level, q, freq);
                    }
                    else if (m_AmpConnectedSerial)
                    {
                        m_AmpPS21_SI.SetMid3EQ(level, q, freq);
                    }
                    else if (m_AmpConnectedNetwork)
                    {
                        m_AmpPS21_NI.SetMid3EQ(level, q, freq);
                    }
                }

                // Updates the Mid3 label with the same sign-aware format, for example " -4.0 dB".
                Mid3EQLabel.Text = string.Format("{0:+0.0; -0.0; +0.0}", GetEQLevel(Mid3EQTrackBar)) + " dB";
            }
        }
    }
}
