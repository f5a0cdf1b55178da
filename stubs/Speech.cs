// Plain stand-in for the Speech Platform engine (Microsoft.Speech: no served package does its
// work): no recogniser is installed on this machine, so InstalledRecognizers() is empty and an
// engine can't be made. Only the members that the slideshow windows call.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Speech.AudioFormat;

namespace Microsoft.Speech.AudioFormat
{
    public enum EncodingFormat
    {
        Pcm
    }

    public class SpeechAudioFormatInfo
    {
        /// <summary>
        /// All arguments are dropped here, whereas the library's format object keeps them.
        /// </summary>
        public SpeechAudioFormatInfo(EncodingFormat encodingFormat, int samplesPerSecond, int bitsPerSample, int channelCount, int averageBytesPerSecond, int blockAlign, byte[] formatSpecificData)
        {
        }
    }
}

namespace Microsoft.Speech.Recognition
{
    public enum RecognizeMode
    {
        Multiple
    }

    public class RecognizerInfo
    {
        public string Id { get; set; }
        public CultureInfo Culture { get; set; }
        public IDictionary<string, string> AdditionalInfo { get; } = new Dictionary<string, string>();
    }

    public class Choices
    {
        /// <summary>
        /// The phrase is dropped, so Choices stays empty, unlike the library's, which collects each
        /// phrase added.
        /// </summary>
        public void Add(string phrase)
        {
        }
    }

    public class GrammarBuilder
    {
        public CultureInfo Culture { get; set; }

        public void Append(Choices alternateChoices)
        {
        }
    }

    public class Grammar
    {
        public Grammar(GrammarBuilder builder)
        {
        }
    }

    public class RecognitionResult
    {
        public string Text { get; set; }
        public float Confidence { get; set; }
    }

    public class SpeechRecognizedEventArgs : EventArgs
    {
        public RecognitionResult Result { get; set; }
    }

    public class SpeechHypothesizedEventArgs : EventArgs
    {
        public RecognitionResult Result { get; set; }
    }

    public class SpeechRecognitionRejectedEventArgs : EventArgs
    {
        public RecognitionResult Result { get; set; }
    }

    public class SpeechRecognitionEngine
    {
        /// <summary>
        /// Throws, as the engine does for a recogniser that isn't installed: here none is.
        /// </summary>
        public SpeechRecognitionEngine(string recognizerId)
        {
            if (!InstalledRecognizers().Any(r => r.Id == recognizerId))
            {
                throw new ArgumentException("No recognizer of the required ID found.", "recognizerId");
            }
        }

        /// <summary>
        /// None of these events is ever raised. The constructor always throws because
        /// InstalledRecognizers() is empty, so no engine exists to raise them.
        /// </summary>
        public event EventHandler<SpeechRecognizedEventArgs> SpeechRecognized;
        public event EventHandler<SpeechHypothesizedEventArgs> SpeechHypothesized;
        public event EventHandler<SpeechRecognitionRejectedEventArgs> SpeechRecognitionRejected;

        public static ReadOnlyCollection<RecognizerInfo> InstalledRecognizers()
        {
            return new ReadOnlyCollection<RecognizerInfo>(new RecognizerInfo[0]);
        }

        public void LoadGrammar(Grammar grammar)
        {
        }

        public void SetInputToAudioStream(Stream audioSource, SpeechAudioFormatInfo audioFormat)
        {
        }

        public void RecognizeAsync(RecognizeMode mode)
        {
        }

        public void RecognizeAsyncCancel()
        {
        }

        public void RecognizeAsyncStop()
        {
        }
    }
}
