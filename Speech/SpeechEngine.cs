#region

using System;
using System.Collections.Generic;
using SpeechLib;

#endregion

namespace Speech
{
    /// <summary>
    ///   Delegate for called when speech phrase is recognized.
    /// </summary>
    /// <param name="phrase"> Recognized phrase. </param>
    public delegate void SpeechPhraseRecognizedHandler(string phrase);

    /// <summary>
    ///   A simple wrapper for Microsoft Speech API's.
    /// </summary>
    public partial class SpeechEngine
    {
        /// <summary>
        ///   Set usage to SpeakOnly, VoiceRecognitionOnly, or both.
        /// </summary>
        public enum SpeechFunction
        {
            /// <summary>
            /// SpeakOnly leaves the recognition fields null, so the recognition methods must not be
            /// called on such an instance.
            /// </summary>
            SpeakOnly,
            /// <summary>
            /// VoiceRecognitionOnly leaves _voice null, so Rate, Voice, Say and GetAvailableVoices
            /// must not be used on such an instance.
            /// </summary>
            VoiceRecognitionOnly,
            Both
        }

        #region SpeechPhraseRecognized Delegate/Event

        public event SpeechPhraseRecognizedHandler SpeechPhraseRecognized;

        #endregion

        private SpVoice _voice;
        private SpSharedRecoContext _recoContext;
        private ISpeechRecoGrammar _grammar;
        private ISpeechGrammarRule _actionRule;

        private int _rate;
        private string _voiceName;

        #region Constructors/Properties

        public SpeechEngine(SpeechFunction function)
        {
            if (function == SpeechFunction.SpeakOnly || function == SpeechFunction.Both)
                InitializeTTS();

            if (function == SpeechFunction.VoiceRecognitionOnly || function == SpeechFunction.Both)
                InitializeSpeechRecognition();
        }

        /// <summary>
        ///   Gets or sets the rate.
        /// </summary>
        public int Rate
        {
            get { return _rate; }
            set
            {
                _rate = value;
                // Assigned straight to SAPI, whose voice rate runs from -10 (slowest) to 10
                // (fastest).
                _voice.Rate = _rate;
            }
        }

        /// <summary>
        ///   Get a list of available TSS voices.
        /// </summary>
        /// <returns> </returns>
        public List<string> GetAvailableVoices()
        {
            var names = new List<string>();

            // Empty filter strings ask for every installed voice; each entry is its description,
            // the same text the Voice setter matches against.
            ISpeechObjectTokens voices = _voice.GetVoices("", "");
            foreach (ISpeechObjectToken t in voices)
            {
                names.Add(t.GetDescription(0));
            }

            return names;
        }

        /// <summary>
        ///   Gets or sets the voice.
        /// </summary>
        public string Voice
        {
            get { return _voiceName; }
            set
            {
                // The name is stored even if no installed voice matches; in that case the current
                // SAPI voice stays as it was, so the getter can report a name that is not being
                // used.
                _voiceName = value;
                //Find voice in Voice collection
                ISpeechObjectTokens voices = _voice.GetVoices("", "");
                foreach (SpObjectToken t in voices)
                {
                    if (t.GetDescription(0) == _voiceName)
                    {
                        _voice.Voice = t;
                        break;
                    }
                }
            }
        }

        #endregion

        #region Text-to-Speech (TTS)

        /// <summary>
        ///   Create SpVoice instance.
        /// </summary>
        private void InitializeTTS()
        {
            _voice = new SpVoice();
            //Below function must be set to 'false', to allow change of JUST voice after TextToSpeech has started.
            _voice.AllowAudioOutputFormatChangesOnNextSet = false;
            // Output is fixed at 22 kHz, 16-bit mono.
            _voice.AudioOutputStream.Format.Type = SpeechAudioFormatType.SAFT22kHz16BitMono;
        }

        /// <summary>
        ///   Speaks specified string.
        /// </summary>
        /// <param name="phrase"> String to speak. </param>
        public void Say(string phrase, bool waitForFinish)
        {
            if (waitForFinish)
            {
                _voice.Speak(phrase);
            }
            else
            {
                // Asynchronous speaking returns at once and queues the phrase behind any speech
                // already in progress.
                _voice.Speak(phrase, SpeechVoiceSpeakFlags.SVSFlagsAsync);
            }
        }

        #endregion

        #region Speech Recognition

        /// <summary>
        ///   Returns the SpSharedRecoContext object, which is necessary for Speech Recognition events.
        /// </summary>
        public SpSharedRecoContext RecognitionEngine
        {
            get { return _recoContext; }
        }

        /// <summary>
        ///   Adds a recognition phrase.
        /// </summary>
        /// <param name="phrase"> The phrase to add. </param>
        public void AddRecognitionPhrase(string phrase)
        {
            object propValue = "";
            // Each call adds one more word path to the action rule, and Commit must run before the
            // change takes effect in recognition.
            _actionRule.InitialState.AddWordTransition(null,
                                                       phrase,
                                                       " ",
                                                       SpeechGrammarWordType.SGLexical,
                                                       phrase,
                                                       0,
                                                       ref propValue,
                                                       1.0F);

            _grammar.Rules.Commit();

            // Adding a phrase always activates the rule, even if recognition was disabled before.
            _grammar.CmdSetRuleState("AttentionRule", SpeechRuleState.SGDSActive);
        }

        /// <summary>
        ///   Enable/Disable voice recognition.
        /// </summary>
        /// <param name="enable"> True to turn speech recognition on, false to turn it off. </param>
        public void EnableRecognition(bool enable)
        {
            if (enable)
                _grammar.CmdSetRuleState("AttentionRule", SpeechRuleState.SGDSActive);
            else
                _grammar.CmdSetRuleState("AttentionRule", SpeechRuleState.SGDSInactive);
        }

        /// <summary>
        ///   Event handler that is executed when speech is recognized.
        /// </summary>
        private void _recoContext_Recognition(int streamNumber,
                                              object streamPosition,
                                              SpeechRecognitionType recognitionType,
                                              ISpeechRecoResult result)
        {
            // Retrieve the data from the recognized phrase.
            string phrase = result.PhraseInfo.GetText(0, result.PhraseInfo.Elements.Count, false);

            // Raising the event throws a NullReferenceException if nobody has subscribed.
            SpeechPhraseRecognized(phrase);
        }

        #endregion
    }
}
