/*
 * Keeps the output, stereo-effect, compressor and mute controls of the main form in step with the
 * amplifier in both directions. Amp_* callbacks apply values reported by the amp to the controls,
 * and the controls' change handlers send user edits to whichever link is live. The m_AmpChanged*
 * flags are shared by both paths: a flag set before a control is updated makes the next change
 * handler skip sending, so a value read from the amp is not written straight back to it. Helpers
 * convert between control positions and dB, Hz or filter types, and scale meter readings into
 * progress bars.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32.SafeHandles;

namespace PS21_Configuration
{
    public partial class MainForm : Form
    {
        #region Classes/Events
        #region Compressor
        /// <summary>
        /// Sends the whole compressor setting, since SetCompressor takes all five parameters,
        /// whenever the makeup-gain slider moves. If m_AmpChangedCompressorGain is set, the change
        /// came from the amp side, so nothing is sent and the flag is cleared for the next user
        /// edit. The gain label is refreshed in both cases.
        /// </summary>
        private void CompressorGainTrackBar_ValueChanged(object sender, EventArgs e)
        {
            // Calls from another thread are re-run on the UI thread through Invoke, and this call
            // then returns so the body runs only once.
            if (this.CompressorGainTrackBar.InvokeRequired)
            {
                this.CompressorGainTrackBar.Invoke(new MethodInvoker(() => {CompressorGainTrackBar_ValueChanged(sender, e);} ));
                return;
            }

            if (m_AmpChangedCompressorGain)
            {
                m_AmpChangedCompressorGain = false;
            }
            else
            {
                double Threshold = (double)this.CompressorThresholdNumericUpDown.Value;
                double Ratio = (double)this.CompressorRatioNumericUpDown.Value;
                UInt16 Attack = (UInt16)this.CompressorAttackNumericUpDown.Value;
                UInt16 Release = (UInt16)this.CompressorReleaseNumericUpDown.Value;
                double Gain = this.GetCompressorMakeupGainLevel();

                // The link is chosen in a fixed order: HID first, then serial, then network. If
                // none is connected, nothing is sent.
                if (m_AmpInterfaceHID.Attached)
                {
                    m_AmpPS21.SetCompressor(Threshold, Ratio, Attack, Release, Gain);
                }
                else if (m_AmpConnectedSerial)
                {
                    m_AmpPS21_SI.SetCompressor(Threshold, Ratio, Attack, Release, Gain);
                }
                else if (m_AmpConnectedNetwork)
                {
                    m_AmpPS21_NI.SetCompressor(Threshold, Ratio, Attack, Release, Gain);
                }
            }

            // The format has positive, negative and zero sections, so zero gets a plus sign rather
            // than showing as a bare 0.0.
            this.CompressorGainLabel.Text = this.GetCompressorMakeupGainLevel().ToString("+0.0; -0.0; +0.0") + " dB";
        }

        private void CompressorFullResetButton_Click(object sender, EventArgs e)
        {
            // Only OK resets anything. Cancel leaves every control as it is.
            DialogResult Result = MessageBox.Show("Reset Compressor Settings?", "RenroRel", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

            if (Result == DialogResult.OK)
            {
                // A new AmpParameters supplies the default compressor values. Setting each control
                // fires its own change handler, and that handler does the sending.
                AmpParameters Parameters = new AmpParameters();

                this.CompressorThresholdNumericUpDown.Value = (decimal)Parameters.Compressor.Threshold;
                this.CompressorRatioNumericUpDown.Value = (decimal)Parameters.Compressor.Ratio;
                this.CompressorAttackNumericUpDown.Value = (decimal)Parameters.Compressor.AttackRate;
                this.CompressorReleaseNumericUpDown.Value = (decimal)Parameters.Compressor.ReleaseRate;
                this.SetCompressorMakeupGainLevel(Parameters.Compressor.MakeUpVolume);
            }
        }
        #endregion

        #region Stereo Effect
        /// <summary>
        /// Applies a stereo-effect value reported by the amp. The value is offset by 100, so -100
        /// maps to slider 0, 0 to 100, and 100 to 200.
        /// </summary>
        private void Amp_StereoEffectChanged(sbyte Value)
        {
            if (this.StereoEffectTrackBar.InvokeRequired)
            {
                this.StereoEffectTrackBar.Invoke(new MethodInvoker(() => {Amp_StereoEffectChanged(Value);} ));
                return;
            }
            // The flag makes StereoEffectTrackBar_ValueChanged skip sending. It is cleared again
            // after the assignment because ValueChanged does not fire when the value is unchanged,
            // and without that reset the flag would swallow the user's next move.
            m_AmpChangedStereoEffect = true;

            this.StereoEffectTrackBar.Value = Value + 100;

            m_AmpChangedStereoEffect = false;
        }

        private void StereoEffectWideButton_Click(object sender, EventArgs e)
        {
            this.StereoEffectTrackBar.Value = this.StereoEffectTrackBar.Maximum;
        }

        private void StereoEffectNormalButton_Click(object sender, EventArgs e)
        {
            // This sets half the span between Minimum and Maximum, which is 100 when the slider
            // runs from 0 to 200, the stereo-effect value 0.
            this.StereoEffectTrackBar.Value = (this.StereoEffectTrackBar.Maximum - this.StereoEffectTrackBar.Minimum) / 2;
        }

        private void StereoEffectMonoButton_Click(object sender, EventArgs e)
        {
            this.StereoEffectTrackBar.Value = this.StereoEffectTrackBar.Minimum;
        }

        private void StereoEffectTrackBar_ValueChanged(object sender, EventArgs e)
        {
            if (this.StereoEffectTrackBar.InvokeRequired)
            {
                this.StereoEffectTrackBar.Invoke(new MethodInvoker(() => {StereoEffectTrackBar_ValueChanged(sender, e);} ));
                return;
            }

            if (m_AmpChangedStereoEffect)
            {
                m_AmpChangedStereoEffect = false;
                return;
            }

            // Reverses the +100 offset. For example, slider 150 sends +50 and slider 0 sends -100.
            sbyte StereoEffect = (sbyte)(StereoEffectTrackBar.Value - 100);

            if (m_AmpInterfaceHID.Attached)
            {
                m_AmpPS21.SetStereoEffect(StereoEffect);
            }
            else if (m_AmpConnectedSerial)
            {
                m_AmpPS21_SI.SetStereoEffect(StereoEffect);
            }
            else if (m_AmpConnectedNetwork)
            {
                m_AmpPS21_NI.SetStereoEffect(StereoEffect);
            }
        }
        #endregion

        #region Output Volume and Mute
        /// <summary>
        /// Maps an amp volume in dB to the slider in half-dB steps as dB*2+128. For example, -10 dB
        /// becomes 108 and -64 dB becomes 0. The flag stops the value from being echoed back to the
        /// amp.
        /// </summary>
        private void Amp_OutputVolumeChanged(double Value)
        {
            if (this.OutputVolumeTrackBar.InvokeRequired)
            {
                this.OutputVolumeTrackBar.Invoke(new MethodInvoker(() => {Amp_OutputVolumeChanged(Value);} ));
                return;
            }

            m_AmpChangedOutputVolume = true;

            this.OutputVolumeTrackBar.Value = (int)(Value * 2.0 + 128.0);

            m_AmpChangedOutputVolume = false;
        }

        private void OutputVolumeTrackBar_ValueChanged(object sender, EventArgs e)
        {
            if (this.OutputVolumeTrackBar.InvokeRequired)
            {
                this.OutputVolumeTrackBar.Invoke(new MethodInvoker(() => {OutputVolumeTrackBar_ValueChanged(sender, e);} ));
                return;
            }

            // For example, slider 108 gives (108-128)/2 = -10.0 dB. Slider 0 gives -64, which is
            // below -63.5 and is shown as "-Inf". Slider 1 gives -63.5 and still shows a number.
            var Volume = (this.OutputVolumeTrackBar.Value - 128) / 2.0;
            if (Volume < -63.5)
            {
                OutputVolumeLabel.Text = "-Inf";
            }
            else
            {
                OutputVolumeLabel.Text = Volume.ToString("+0.0; -0.0; +0.0") + " dB";
            }

            // The label is updated before this check so that amp-driven changes are displayed too.
            // Only user-driven changes are sent.
            if (m_AmpChangedOutputVolume)
            {
                m_AmpChangedOutputVolume = false;
            }
            else
            {
                if (m_AmpInterfaceHID.Attached)
                {
                    m_AmpPS21.SetOutputVolume(Volume);
                }
                else if (m_AmpConnectedSerial)
                {
                    m_AmpPS21_SI.SetOutputVolume(Volume);
                }
                else if (m_AmpConnectedNetwork)
                {
                    m_AmpPS21_NI.SetOutputVolume(Volume);
                }
            }
        }

        /// <summary>
        /// The button's red background is the only record of the mute state. Changing it fires
        /// OutputMuteButton_BackColorChanged, and the flag set here makes that handler skip sending
        /// the state back to the amp.
        /// </summary>
        private void Amp_OutputMuteChanged(bool Mute)
        {
            if (this.OutputMuteButton.InvokeRequired)
            {
                this.OutputMuteButton.Invoke(new MethodInvoker(() => {Amp_OutputMuteChanged(Mute);} ));
                return;
            }

            m_AmpChangedOutputMute = true;

            if (Mute)
            {
                this.OutputMuteButton.BackColor = Color.Red;
            }
            else
            {
                this.OutputMuteButton.BackColor = Control.DefaultBackColor;
            }

            m_AmpChangedOutputMute = false;
        }

        /// <summary>
        /// Toggling the colour is all this handler does. The resulting BackColorChanged event sends
        /// the new mute state.
        /// </summary>
        private void OutputMuteButton_Click(object sender, EventArgs e)
        {
            if (this.OutputMuteButton.BackColor == Color.Red)
            {
                this.OutputMuteButton.BackColor = Control.DefaultBackColor;
            }
            else
            {
                this.OutputMuteButton.BackColor = Color.Red;
            }
        }

        private void OutputMuteButton_BackColorChanged(object sender, EventArgs e)
        {
            if (m_AmpChangedOutputMute)
            {
                m_AmpChangedOutputMute = false;
                return;
            }

            // Mute is read back from the colour, so any other code that sets BackColor also sends
            // a mute command unless the flag is set.
            bool OutputMute = this.OutputMuteButton.BackColor == Color.Red;

            if (m_AmpInterfaceHID.Attached)
            {
                m_AmpPS21.SetOutputMute(OutputMute);
            }
            else if (m_AmpConnectedSerial)
            {
                m_AmpPS21_SI.SetOutputMute(OutputMute);
            }
            else if (m_AmpConnectedNetwork)
            {
                m_AmpPS21_NI.SetOutputMute(OutputMute);
            }
        }
        #endregion

        #region Miscellaneous
        /// <summary>
        /// Sets or clears every echo-suppression flag together. With true, the next change event on
        /// each flagged control is treated as coming from the amp and is not sent. The handlers in
        /// this file clear their flag on that first event. Passing false clears them all.
        /// </summary>
        private void AmpSettingControl(bool Disable)
        {
            m_AmpChangedInputVolumeOffsetAnalog = Disable;
            m_AmpChangedInputVolumeOffsetDigital = Disable;
            m_AmpChangedInputMuteAnalog = Disable;
            m_AmpChangedInputMuteDigital = Disable;
            m_AmpChangedPowerSaveDelay = Disable;
            m_AmpChangedPowerSaveThreshold = Disable;
            m_AmpChangedSpeakerOffsetsLeftRight = Disable;
            m_AmpChangedSpeakerOffsetsSub = Disable;
            m_AmpChangedLowEQQ = Disable;
            m_AmpChangedLowEQ = Disable;
            m_AmpChangedLowEQFreq = Disable;
            m_AmpChangedMid1EQQ = Disable;
            m_AmpChangedMid1EQ = Disable;
            m_AmpChangedMid1EQFreq = Disable;
            m_AmpChangedMid2EQQ = Disable;
            m_AmpChangedMid2EQ = Disable;
            m_AmpChangedMid2EQFreq = Disable;
            m_AmpChangedMid3EQQ = Disable;
            m_AmpChangedMid3EQ = Disable;
            m_AmpChangedMid3EQFreq = Disable;
            m_AmpChangedHighEQQ = Disable;
            m_AmpChangedHighEQ = Disable;
            m_AmpChangedHighEQFreq = Disable;
            m_AmpChangedCompressorThreshold = Disable;
            m_AmpChangedCompressorRatio = Disable;
            m_AmpChangedCompressorAttack = Disable;
            m_AmpChangedCompressorRelease = Disable;
            m_AmpChangedCompressorGain = Disable;
            m_AmpChangedStereoEffect = Disable;
            m_AmpChangedOutputVolume = Disable;
            m_AmpChangedOutputMute = Disable;
            m_AmpChangedLeftRightHighPassFilter = Disable;
            m_AmpChangedLeftRightHighPassFilterFreq = Disable;
            m_AmpChangedSubwooferLowPassFilter = Disable;
            m_AmpChangedSubwooferLowPassFilterFreq = Disable;
            m_AmpChanged40HzHighPassFilter = Disable;
        }

        private double GetEQLevel(TrackBar Bar)
        {
            // EQ sliders use half-dB steps offset by 24. For example, slider 0 is -12 dB, 24 is 0
            // dB and 30 is +3 dB.
            return (Bar.Value - 24) / 2.0;
        }

        private void SetEQLevel(TrackBar Bar, double Value)
        {
            // This is the inverse of GetEQLevel, for example +3 dB becomes 30. The cast truncates,
            // so a value between half-dB steps moves toward zero.
            Bar.Value = (int)((Value * 2.0 + 24.0));
        }

        private UInt16 GetEQFrequency(ComboBox Box)
        {
            // The combo box items must be in the same order as c_EqualizerFrequencies. A
            // SelectedIndex of -1 (nothing selected) would index outside the array.
            return c_EqualizerFrequencies[Box.SelectedIndex];
        }

        private void SetEQFrequency(UInt16 Freq, ComboBox Box)
        {
            // BinarySearch needs c_EqualizerFrequencies sorted in ascending order. An exact match
            // returns its index directly.
            int Index = Array.BinarySearch(c_EqualizerFrequencies, Freq);
            if (Index < 0)
            {
                // The complement of a negative result is the insertion point, meaning the first
                // entry larger than Freq.
                Index = ~Index;
                if (Index >= c_EqualizerFrequencies.Length)
                {
                    // A frequency above the top entry uses the last entry. A frequency below the
                    // first entry leaves Index at 0.
                    --Index;
                }
                else if (Index > 0)
                {
                    // This picks the nearer neighbour. With neighbours 100 and 125, for example,
                    // the midpoint is truncated to 112. Then 110 picks 100, and 112 picks 125
                    // because ties go to the upper entry.
                    UInt16 MiddleFrequency = (UInt16)(((double)c_EqualizerFrequencies[Index - 1] + (double)c_EqualizerFrequencies[Index]) / 2);
                    if (Freq < MiddleFrequency) --Index;
                }
            }

            Box.SelectedIndex = Index;
        }

        /// <summary>
        /// The combo items must be ordered None, Butterworth, Linkwitz-Riley, Bessel. A type not
        /// listed leaves the selection unchanged.
        /// </summary>
        private void SetCrossoverFilterType(PS21.CrossoverType Type, ComboBox Box)
        {
            switch (Type)
            {
                case PS21.CrossoverType.None:
                    {
                        Box.SelectedIndex = 0;
                    }
                    break;

                case PS21.CrossoverType.Butterworth:
                    {
                        Box.SelectedIndex = 1;
                    }
                    break;

                case PS21.CrossoverType.LinkwitzRiley:
                    {
                        Box.SelectedIndex = 2;
                    }
                    break;

                case PS21.CrossoverType.Bessel:
                    {
                        Box.SelectedIndex = 3;
                    }
                    break;
            }
        }

        /// <summary>
        /// This is the inverse of SetCrossoverFilterType. No selection (-1) or any other index
        /// returns None.
        /// </summary>
        private PS21.CrossoverType GetCrossoverFilterType(ComboBox Box)
        {
            PS21.CrossoverType Type = PS21.CrossoverType.None;

            switch (Box.SelectedIndex)
            {
                case 0:
                    {
                        Type = PS21.CrossoverType.None;
                    }
                    break;

                case 1:
                    {
                        Type = PS21.CrossoverType.Butterworth;
                    }
                    break;

                case 2:
                    {
                        Type = PS21.CrossoverType.LinkwitzRiley;
                    }
                    break;

                case 3:
                    {
                        Type = PS21.CrossoverType.Bessel;
                    }
                    break;
            }

            return Type;
        }

        private double GetCompressorMakeupGainLevel()
        {
            // Makeup gain uses half-dB steps with no offset. For example, slider 7 is +3.5 dB.
            return this.CompressorGainTrackBar.Value / 2.0;
        }

        private void SetCompressorMakeupGainLevel(double Value)
        {
            // For example, 3.5 dB gives slider 7. A value such as 3.7 is truncated to 7 as well.
            this.CompressorGainTrackBar.Value = (int)(Value * 2.0);
        }

        /// <summary>
        /// Scales a level in dB from -64 to 0 onto the whole bar. For example, on a 0 to 100 bar,
        /// -32 dB gives 32 * 100/64 = 50. Levels below -64 dB, including silence, show as 0.
        /// </summary>
        private void PostEQLevelBar_ValueChange(double Value)
        {
            if (PostEQLevelBar.InvokeRequired)
            {
                PostEQLevelBar.Invoke(new MethodInvoker(() => {PostEQLevelBar_ValueChange(Value);} ));
                return;
            }

            if (Value >= -64.0)
            {
                // Maximum-Minimum is divided by 64.0, a double, so the scale factor keeps its
                // fraction before the final truncation.
                PostEQLevelBar.Value = (int)((Value + 64.0) * ((PostEQLevelBar.Maximum - PostEQLevelBar.Minimum) / 64.0));
            }
            else
            {
                PostEQLevelBar.Value = 0;
            }
        }

        /// <summary>
        /// Gain reduction arrives as a negative dB value and is shown as its magnitude. For
        /// example, on a 0 to 128 bar, -6 dB gives 6 * 2 = 12. A value of 0 shows an empty bar.
        /// </summary>
        private void CompressorGainReductionLevelBar_ValueChange(double Value)
        {
            if (CompressorGainReductionLevelBar.InvokeRequired)
            {
                CompressorGainReductionLevelBar.Invoke(new MethodInvoker(() => {CompressorGainReductionLevelBar_ValueChange(Value);} ));
                return;
            }

            if (Value >= -64.0)
            {
                CompressorGainReductionLevelBar.Value = (int)((-Value) * ((CompressorGainReductionLevelBar.Maximum - CompressorGainReductionLevelBar.Minimum) / 64.0));
            }
            else
            {
                CompressorGainReductionLevelBar.Value = 0;
            }
        }

        /// <summary>
        /// Uses the same -64 to 0 dB scaling as the post-EQ meter, for the left output channel.
        /// </summary>
        private void PostProcessingLeftLevelBar_ValueChange(double Value)
        {
            if (PostProcessingLeftLevelBar.InvokeRequired)
            {
                PostProcessingLeftLevelBar.Invoke(new MethodInvoker(() => {PostProcessingLeftLevelBar_ValueChange(Value);} ));
                return;
            }

            if (Value >= -64.0)
            {
                PostProcessingLeftLevelBar.Value = (int)((Value + 64.0) * ((PostProcessingLeftLevelBar.Maximum - PostProcessingLeftLevelBar.Minimum) / 64.0));
            }
            else
            {
                PostProcessingLeftLevelBar.Value = 0;
            }
        }

        /// <summary>
        /// Uses the same scaling for the right output channel.
        /// </summary>
        private void PostProcessingRightLevelBar_ValueChange(double Value)
        {
            if (PostProcessingRightLevelBar.InvokeRequired)
            {
                PostProcessingRightLevelBar.Invoke(new MethodInvoker(() => {PostProcessingRightLevelBar_ValueChange(Value);} ));
                return;
            }

            if (Value >= -64.0)
            {
                PostProcessingRightLevelBar.Value = (int)((Value + 64.0) * ((PostProcessingRightLevelBar.Maximum - PostProcessingRightLevelBar.Minimum) / 64.0));
            }
            else
            {
                PostProcessingRightLevelBar.Value = 0;
            }
        }

        /// <summary>
        /// Each reading chosen here maps its bar to 0: -64 dB for the level meters and 0 dB of
        /// reduction for the compressor meter. The calls go through the marshalling helpers, so
        /// this can be called from any thread.
        /// </summary>
        public void ClearVUMeters()
        {
            PostEQLevelBar_ValueChange(-64.0);
            CompressorGainReductionLevelBar_ValueChange(0.0);
            PostProcessingLeftLevelBar_ValueChange(-64.0);
            PostProcessingRightLevelBar_ValueChange(-64.0);
        }

        /// <summary>
        /// Disposes the designer's component container, when there is one, only on an explicit
        /// dispose, and then lets the base Form release the window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #endregion
    }
}
