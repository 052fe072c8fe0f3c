// Stand-in for SpeechLib, the speech API's COM interop library, which can't be had here. The
// interfaces are plain classes with only the members SpeechEngine calls. Speaking hands on to
// espeak-ng: each phrase is written on standard output and spoken into a WAV file under
// $TMPDIR/SoundBoxSpeech (there is no sound card). The microphone is a device: its stand-in hears
// the lines typed on standard input, one phrase a line, shared by every recognition context.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace SpeechLib
{
    public enum SpeechVoiceSpeakFlags { SVSFDefault = 0, SVSFlagsAsync = 1 }
    public enum SpeechAudioFormatType { SAFT22kHz16BitMono = 22 }
    public enum SpeechGrammarWordType { SGLexical = 1 }
    public enum SpeechRuleState { SGDSInactive = 0, SGDSActive = 1 }
    public enum SpeechRuleAttributes { SRATopLevel = 1, SRADynamic = 32 }
    public enum SpeechRecognitionType { SRTStandard = 0 }

    public delegate void RecognitionEventHandler(int streamNumber, object streamPosition,
        SpeechRecognitionType recognitionType, ISpeechRecoResult result);

    public class ISpeechObjectToken
    {
        internal string Name;
        internal string File;

        /// <summary>
        /// The locale is ignored and the espeak-ng voice name comes back, where SAPI returns the
        /// token's description in that locale.
        /// </summary>
        public string GetDescription(int locale)
        {
            return Name;
        }
    }

    public class SpObjectToken : ISpeechObjectToken
    {
    }

    public class ISpeechObjectTokens : List<SpObjectToken>
    {
    }

    public class SpAudioFormat
    {
        /// <summary>
        /// Setting Type changes nothing here: espeak-ng writes its WAV files in its own format,
        /// where SAPI would change the output stream's format.
        /// </summary>
        public SpeechAudioFormatType Type { get; set; }
    }

    public class ISpeechBaseStream
    {
        private readonly SpAudioFormat _format = new SpAudioFormat();

        public SpAudioFormat Format
        {
            get { return _format; }
        }
    }

    public class SpVoice
    {
        private static int _phrases;
        private readonly ISpeechBaseStream _output = new ISpeechBaseStream();
        private Task _speaking = Task.FromResult(0);

        public bool AllowAudioOutputFormatChangesOnNextSet { get; set; }
        public int Rate { get; set; }
        public SpObjectToken Voice { get; set; }

        public ISpeechBaseStream AudioOutputStream
        {
            get { return _output; }
        }

        /// <summary>
        /// espeak-ng's voices, each described by its name.
        /// </summary>
        public ISpeechObjectTokens GetVoices(string requiredAttributes, string optionalAttributes)
        {
            ISpeechObjectTokens voices = new ISpeechObjectTokens();
            string[] lines = RunEspeak("--voices", null).Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] columns = lines[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (columns.Length >= 5)
                    voices.Add(new SpObjectToken { Name = columns[3], File = columns[4] });
            }
            return voices;
        }

        /// <summary>
        /// Speaks the text after any phrase still being spoken; only SVSFlagsAsync returns at once.
        /// </summary>
        public void Speak(string text, SpeechVoiceSpeakFlags flags = SpeechVoiceSpeakFlags.SVSFDefault)
        {
            Console.WriteLine(text);
            // SAPI's rates -10 to 10 become espeak-ng's 80 to 450 words a minute, 0 its 175.
            int speed = Rate < 0 ? 175 + Rate * 95 / 10 : 175 + Rate * 275 / 10;
            string arguments = (Voice != null ? "-v " + Voice.File + " " : "") + "-s " + speed;
            string folder = Path.Combine(Path.GetTempPath(), "SoundBoxSpeech");
            Directory.CreateDirectory(folder);
            string wave = Path.Combine(folder, "speech-" + Interlocked.Increment(ref _phrases) + ".wav");
            Task spoken;
            lock (this)
            {
                _speaking = spoken = _speaking.ContinueWith(t => RunEspeak(arguments + " -w \"" + wave + "\"", text));
            }
            // Returns nothing, where SAPI's Speak returns the stream number.
            if ((flags & SpeechVoiceSpeakFlags.SVSFlagsAsync) == 0)
                spoken.Wait();
        }

        private static string RunEspeak(string arguments, string text)
        {
            ProcessStartInfo start = new ProcessStartInfo("espeak-ng", arguments);
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            using (Process espeak = Process.Start(start))
            {
                if (text != null)
                    espeak.StandardInput.Write(text);
                espeak.StandardInput.Close();
                string output = espeak.StandardOutput.ReadToEnd();
                espeak.WaitForExit();
                return output;
            }
        }
    }

    public class ISpeechGrammarRuleState
    {
        internal readonly List<string> Words = new List<string>();

        /// <summary>
        /// Only the words string is kept, as one whole phrase; the destination state, separators,
        /// properties and weight are ignored, so no chain of states is built as in SAPI.
        /// </summary>
        public void AddWordTransition(ISpeechGrammarRuleState destState, string words, string separators,
            SpeechGrammarWordType type, string propertyName, int propertyId, ref object propertyValue, float weight)
        {
            Words.Add(words);
        }
    }

    public class ISpeechGrammarRule
    {
        internal string Name;
        internal bool Active;
        internal List<string> CommittedWords = new List<string>();
        private readonly ISpeechGrammarRuleState _initialState = new ISpeechGrammarRuleState();

        public ISpeechGrammarRuleState InitialState
        {
            get { return _initialState; }
        }
    }

    public class ISpeechGrammarRules : IEnumerable
    {
        private readonly List<ISpeechGrammarRule> _rules = new List<ISpeechGrammarRule>();

        /// <summary>
        /// The attributes and rule id are ignored.
        /// </summary>
        public ISpeechGrammarRule Add(string name, SpeechRuleAttributes attributes, int ruleId)
        {
            ISpeechGrammarRule rule = new ISpeechGrammarRule { Name = name };
            _rules.Add(rule);
            return rule;
        }

        /// <summary>
        /// Words added to a rule are heard only once they are committed.
        /// </summary>
        public void Commit()
        {
            foreach (ISpeechGrammarRule rule in _rules)
                rule.CommittedWords = new List<string>(rule.InitialState.Words);
        }

        public IEnumerator GetEnumerator()
        {
            return _rules.GetEnumerator();
        }
    }

    public class ISpeechRecoGrammar
    {
        private readonly ISpeechGrammarRules _rules = new ISpeechGrammarRules();

        public ISpeechGrammarRules Rules
        {
            get { return _rules; }
        }

        public void CmdSetRuleState(string name, SpeechRuleState state)
        {
            foreach (ISpeechGrammarRule rule in _rules)
            {
                if (rule.Name == name)
                    rule.Active = state == SpeechRuleState.SGDSActive;
            }
        }

        internal string Match(string phrase)
        {
            foreach (ISpeechGrammarRule rule in _rules)
            {
                foreach (string word in rule.CommittedWords)
                {
                    // Instead of recognizing speech, a typed line is heard only when it equals a
                    // committed word string as a whole, ignoring case; the grammar's spelling is
                    // what is returned.
                    if (rule.Active && string.Equals(word, phrase, StringComparison.OrdinalIgnoreCase))
                        return word;
                }
            }
            return null;
        }
    }

    public class ISpeechPhraseElements
    {
        public int Count { get; internal set; }
    }

    public class ISpeechPhraseInfo
    {
        private readonly string[] _words;
        private readonly ISpeechPhraseElements _elements = new ISpeechPhraseElements();

        internal ISpeechPhraseInfo(string text)
        {
            _words = text.Split(' ');
            _elements.Count = _words.Length;
        }

        public ISpeechPhraseElements Elements
        {
            get { return _elements; }
        }

        public string GetText(int startElement, int elements, bool useReplacements)
        {
            return string.Join(" ", _words, startElement, elements);
        }
    }

    public class ISpeechRecoResult
    {
        private readonly ISpeechPhraseInfo _phraseInfo;

        internal ISpeechRecoResult(string text)
        {
            _phraseInfo = new ISpeechPhraseInfo(text);
        }

        public ISpeechPhraseInfo PhraseInfo
        {
            get { return _phraseInfo; }
        }
    }

    public class SpSharedRecoContext
    {
        private static readonly List<SpSharedRecoContext> _listening = new List<SpSharedRecoContext>();
        private static Thread _microphone;
        private readonly List<ISpeechRecoGrammar> _grammars = new List<ISpeechRecoGrammar>();

        public event RecognitionEventHandler Recognition;

        public SpSharedRecoContext()
        {
            lock (_listening)
            {
                _listening.Add(this);
                // One microphone for every context, as the shared recognizer has.
                if (_microphone == null || !_microphone.IsAlive)
                {
                    _microphone = new Thread(Listen);
                    _microphone.IsBackground = true;
                    _microphone.Start();
                }
            }
        }

        /// <summary>
        /// The grammar id is ignored.
        /// </summary>
        public ISpeechRecoGrammar CreateGrammar(object grammarId)
        {
            ISpeechRecoGrammar grammar = new ISpeechRecoGrammar();
            _grammars.Add(grammar);
            return grammar;
        }

        private static void Listen()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                SpSharedRecoContext[] contexts;
                lock (_listening)
                    contexts = _listening.ToArray();
                foreach (SpSharedRecoContext context in contexts)
                    context.Hear(line.Trim());
            }
        }

        private void Hear(string phrase)
        {
            foreach (ISpeechRecoGrammar grammar in _grammars)
            {
                string words = grammar.Match(phrase);
                if (words != null && Recognition != null)
                    Recognition(0, 0, SpeechRecognitionType.SRTStandard, new ISpeechRecoResult(words));
            }
        }
    }
}
