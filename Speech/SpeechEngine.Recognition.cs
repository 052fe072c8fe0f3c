using SpeechLib;

namespace Speech
{
    public partial class SpeechEngine
    {
        /// <summary>
        ///   Creates the shared recognition context and its grammar, with the dynamic top-level rule
        ///   "AttentionRule" that recognition phrases are added to.
        /// </summary>
        private void InitializeSpeechRecognition()
        {
            _recoContext = new SpSharedRecoContext();
            _recoContext.Recognition += _recoContext_Recognition;
            _grammar = _recoContext.CreateGrammar(0);
            _actionRule = _grammar.Rules.Add("AttentionRule",
                                             SpeechRuleAttributes.SRATopLevel | SpeechRuleAttributes.SRADynamic, 1);
        }
    }
}
