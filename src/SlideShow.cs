/*
 * Shows the Kinect color feed in a window and turns the presenter's gestures and Japanese voice
 * commands into keystrokes and mouse input for the foreground application. The constructor builds
 * the swipe recognizer and the speech engine. Window_Loaded then starts the sensor and attaches
 * the color and skeleton handlers. A one-shot timer starts audio capture four seconds after
 * construction, which works only if the sensor field has been set by then. Skeleton frames drive
 * both the tracking light and the swipe recognizer, while k_Mouse, attached and detached by voice,
 * steers the cursor with the right hand. Every path uses ellipse1's fill as a shared status light.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Kinect;
using System.Windows.Forms;
using Geis.Win32;
using Microsoft.Samples.Kinect.SwipeGestureRecognizer;
using Microsoft.Speech.Recognition;
using Microsoft.Speech.AudioFormat;
using System.IO;
using System.Windows.Threading;

namespace PowerPointSlideShow
{
    public partial class SlideShow
    {
        /// <summary>
        /// Assigned once in the constructor and given whole skeleton arrays by
        /// k_SkeletonFrameReady; its swipe events send the arrow keys.
        /// </summary>
        private readonly Recognizer activeRecognizer;
        private KinectSensor k;
        private SpeechRecognitionEngine speechRecognizer;
        private DispatcherTimer readyTimer;

        /// <summary>
        /// Sized in Window_Loaded from the color stream and null until then; each color frame
        /// overwrites it before it is copied into bmpBuffer.
        /// </summary>
        private byte[] pixelBuffer = null;
        private WriteableBitmap bmpBuffer = null;
        /// <summary>
        /// Starts empty so the length check in k_SkeletonFrameReady fails before the first frame;
        /// when a frame cannot be opened, the last copied array is kept.
        /// </summary>
        private Skeleton[] skeletons = new Skeleton[0];
        /// <summary>
        /// Set true when a frame holds a tracked skeleton, and consumed and reset by
        /// isSkeletonTracking at the start of the next frame.
        /// </summary>
        private Boolean skeletonFlag = false;

        /// <summary>
        /// 32 bits / 8 = 4 bytes per pixel, used as the per-pixel factor of the WritePixels stride.
        /// </summary>
        readonly int Bgr32BytesPerPixel = PixelFormats.Bgr32.BitsPerPixel / 8;

        public SlideShow()
        {
            InitializeComponent();

            // Assigned here because the field is readonly; the speech setup that follows starts
            // the four second timer.
            activeRecognizer = this.CreateRecognizer();

            this.InitializeSpeechRecognition();
        }
        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Null when no sensor is attached; the count check below then throws before k is used,
            // and the catch shows the message and closes the window.
            k = KinectSensor.KinectSensors.FirstOrDefault();

            try
            {
                if (KinectSensor.KinectSensors.Count == 0)
                {
                    throw new Exception("Kinectが接続されていません!!\nKinectを接続してください!!");
                }

                k.ColorStream.Enable(ColorImageFormat.RgbResolution640x480Fps30);
                k.SkeletonStream.Enable();

                // 画像表示を行うバッファ用の変数の初期化
                pixelBuffer = new byte[k.ColorStream.FramePixelDataLength];
                // Created once with 96 dpi and Bgr32 to match the 4-byte pixels copied in
                // k_ColorFrameReady, then rewritten in place on every frame.
                bmpBuffer = new WriteableBitmap(k.ColorStream.FrameWidth, k.ColorStream.FrameHeight, 96, 96, PixelFormats.Bgr32, null);
                this.rgbImage.Source = bmpBuffer;

                // Kinectの骨格情報の有効化
                k.SkeletonStream.Enable();

                // フレームイベントに対してイベントハンドラーを追加
                k.ColorFrameReady += k_ColorFrameReady;
                k.SkeletonFrameReady += k_SkeletonFrameReady;

                k.Start();
                // Enabling again after Start applies these smoothing settings to the joint
                // positions, damping jitter in the hand coordinates used for swipes and the
                // cursor.
                k.SkeletonStream.Enable(new TransformSmoothParameters
                {
                    Smoothing = 0.7f,
                    Correction = 0.3f,
                    Prediction = 0.4f,
                    JitterRadius = 0.1f,
                    MaxDeviationRadius = 0.5f
                });

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "エラー",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                this.Close();
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            StopKinect(k);
        }

        /// <summary>
        /// Detaches all three frame handlers before stopping; removing k_Mouse when it was never
        /// attached has no effect. A sensor that is not running is left untouched.
        /// </summary>
        private void StopKinect(KinectSensor kinect)
        {
            if (kinect != null)
            {
                if (kinect.IsRunning)
                {
                    k.ColorFrameReady -= k_ColorFrameReady;
                    k.SkeletonFrameReady -= k_SkeletonFrameReady;
                    k.SkeletonFrameReady -= k_Mouse;
                    kinect.Stop();
                    kinect.Dispose();
                }
            }
        }

        // 骨格がトラッキングされたときの表示
        private Boolean isSkeletonTracking(Boolean flag)
        {
            // Paints the light green when the previous frame found a tracked skeleton, black
            // otherwise; returning false means each new frame must find a skeleton again to stay
            // green.
            if (flag)
            {
                ellipse1.Fill = new SolidColorBrush(Color.FromRgb(0x00, 0xff, 0x00));
                flag = false;
            }
            else
            {
                ellipse1.Fill = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0x00));
            }
            return flag;
        }

        // 右手の左右スワイプでキー送信を行うリコグナイザを生成
        private Recognizer CreateRecognizer()
        {
            // The handlers capture ellipse1 and send keys to whatever window has focus, so the
            // slide show must be the active window.
            var recognizer = new Recognizer();

            // 右手が右Swipeでの処理
            recognizer.SwipeRightDetected += (s, e) =>
            {
                // SendWait blocks until the target has processed the Right arrow; red marks a
                // right swipe on the light.
                SendKeys.SendWait("{Right}");
                ellipse1.Fill = new SolidColorBrush(Color.FromRgb(0xff, 0x00, 0x00));
            };

            // 右手が左Swipeでの処理
            recognizer.SwipeLeftDetected += (s, e) =>
            {
                SendKeys.SendWait("{Left}");
                ellipse1.Fill = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0xff));
            };

            return recognizer;
        }

        private void k_ColorFrameReady(object sender, ColorImageFrameReadyEventArgs e)
        {
            using (ColorImageFrame imageFrame = e.OpenColorImageFrame())
            {
                // A null frame means it was skipped or already gone, and the bitmap keeps showing
                // the previous image.
                if (imageFrame != null)
                {
                    // The row length passed to WritePixels is width times 4, so 640 * 4 = 2560
                    // bytes.
                    Int32 width = imageFrame.Width;
                    Int32 height = imageFrame.Height;

                    // A 640 x 480 frame fills 640 * 480 * 4 = 1,228,800 bytes, and the whole
                    // rectangle is then written to the bitmap.
                    imageFrame.CopyPixelDataTo(pixelBuffer);
                    Int32Rect region = new Int32Rect(0, 0, width, height);

                    bmpBuffer.WritePixels(region, pixelBuffer, width * Bgr32BytesPerPixel, 0);
                }
            }
        }

        private void k_SkeletonFrameReady(object sender, SkeletonFrameReadyEventArgs e)
        {
            // The light is updated from the previous frame's result before this frame is examined,
            // so it lags by one frame.
            skeletonFlag = isSkeletonTracking(skeletonFlag);
            using (SkeletonFrame frame = e.OpenSkeletonFrame())
            {
                if (frame != null)
                {
                    // A fresh array each frame, because the array length comes from the frame.
                    skeletons = new Skeleton[frame.SkeletonArrayLength];
                    frame.CopySkeletonDataTo(skeletons);
                }

                // 骨格情報の数が0人以上居る場合処理を行う
                if (skeletons.Length != 0)
                {
                    // Only the first tracked skeleton triggers recognition; break keeps a second
                    // tracked person from running the recognizer again on the same frame.
                    foreach (Skeleton sk in skeletons)
                    {
                        if (sk.TrackingState == SkeletonTrackingState.Tracked)
                        {
                            skeletonFlag = true;
                            this.activeRecognizer.Recognize(sender, frame, skeletons);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the cursor with the right hand. It is attached only by the マウス command and
        /// detached by もどる or StopKinect.
        /// </summary>
        private void k_Mouse(object sender, SkeletonFrameReadyEventArgs e)
        {
            using (SkeletonFrame frame = e.OpenSkeletonFrame())
            {
                if (frame != null)
                {
                    var skeleton = frame.GetFirstTrackedSkeleton();
                    // GetFirstTrackedSkeleton already filters on Tracked, so this only guards
                    // against null when nobody is tracked; an untracked right hand is ignored.
                    if (skeleton != null && skeleton.TrackingState == SkeletonTrackingState.Tracked)
                    {
                        Joint rightHand = skeleton.Joints[JointType.HandRight];
                        if (rightHand.TrackingState == JointTrackingState.Tracked)
                        {
                            // 座標の変換
                            var point = k.MapSkeletonPointToColor(rightHand.Position, k.ColorStream.Format);
                            // Only the first entry in the screen list is used, whatever monitor
                            // the slide show is on.
                            var screen = Screen.AllScreens[0];

                            // 取り出した座標を画面の座標に補正する。
                            point.X = (point.X * screen.Bounds.Width / k.ColorStream.FrameWidth) * 2;
                            point.Y = (point.Y * screen.Bounds.Height / k.ColorStream.FrameHeight) * 2;

                            // マウスをカーソル先へ移動させる。
                            SendInput.MouseMove(point.X, point.Y, screen);
                        }
                    }
                }
            }
        }

        private void Current_Exit(object sender, ExitEventArgs e)
        {
            // Recognition is cancelled before the audio source under it is stopped.
            if (speechRecognizer != null)
            {
                speechRecognizer.RecognizeAsyncCancel();
                speechRecognizer.RecognizeAsyncStop();
            }

            if (k != null)
            {
                k.AudioSource.Stop();
                k.Stop();
                k.Dispose();
                // Cleared so later null checks, such as in StartSpeechRecognition, treat the
                // sensor as gone.
                k = null;
            }
        }

        private static RecognizerInfo GetKinectRecognizer()
        {
            // TryGetValue leaves value null when the "Kinect" key is missing, and
            // "True".Equals(null) is false. Only Kinect-capable recognizers with the ja-JP culture
            // match, and the first one installed wins.
            Func<RecognizerInfo, bool> matchingFunc = r =>
            {
                string value;
                r.AdditionalInfo.TryGetValue("Kinect", out value);
                return "True".Equals(value, StringComparison.InvariantCultureIgnoreCase) && "ja-JP".Equals(r.Culture.Name, StringComparison.InvariantCultureIgnoreCase);
            };
            return SpeechRecognitionEngine.InstalledRecognizers().Where(matchingFunc).FirstOrDefault();
        }

        private void InitializeSpeechRecognition()
        {
            RecognizerInfo ri = GetKinectRecognizer();

            // With no matching recognizer, the engine stays null and no timer is created, so
            // speech recognition never starts.
            if (null == ri)
            {
                System.Windows.MessageBox.Show("Microsoft音声認識SDKがインストールされていることを確認してください", "Speech SDKのロードに失敗しました", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            try
            {
                this.speechRecognizer = new SpeechRecognitionEngine(ri.Id);
            }
            catch
            {
                System.Windows.MessageBox.Show("Microsoft音声認識SDKがインストールされていることを確認してください", "Speech SDKのロードに失敗しました", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // Fifteen words, each matched exactly by text in SreSpeechRecognized; a word added
            // here does nothing without a branch there.
            var grammar = new Choices();

            grammar.Add("はじめ");
            grammar.Add("おわり");
            grammar.Add("つぎ");
            grammar.Add("まえ");
            grammar.Add("くろ");
            grammar.Add("しろ");
            grammar.Add("ぺん");
            grammar.Add("けしごむ");
            grammar.Add("やじるし");
            grammar.Add("はき");
            grammar.Add("ほじ");
            grammar.Add("ドラッグ");
            grammar.Add("ドロップ");
            grammar.Add("もどる");
            grammar.Add("マウス");

            // The builder's culture must match the recognizer's, so it is taken from the same
            // RecognizerInfo.
            var gb = new GrammarBuilder { Culture = ri.Culture };
            gb.Append(grammar);

            // Create the actual Grammar instance, and then load it into the speech recognizer.
            var g = new Grammar(gb);

            speechRecognizer.LoadGrammar(g);

            speechRecognizer.SpeechRecognized += this.SreSpeechRecognized;
            speechRecognizer.SpeechHypothesized += this.SreSpeechHypothesized;
            speechRecognizer.SpeechRecognitionRejected += this.SreSpeechRecognitionRejected;

            readyTimer = new DispatcherTimer();
            readyTimer.Tick += new EventHandler(ReadyTimerTick);
            // Four seconds gives Window_Loaded time to set k before StartSpeechRecognition checks
            // it.
            readyTimer.Interval = new TimeSpan(0, 0, 4);
            readyTimer.Start();
        }

        private void ReadyTimerTick(object sender, EventArgs e)
        {
            // The timer stops and is dropped after its first tick, so recognition is attempted
            // only once.
            this.StartSpeechRecognition();
            readyTimer.Stop();
            readyTimer = null;
        }

        private void StartSpeechRecognition()
        {
            // Returns quietly if no sensor was found or speech setup failed; with the timer
            // already gone, recognition is never retried.
            if (null == this.k || null == this.speechRecognizer)
            {
                return;
            }

            KinectAudioSource source = this.k.AudioSource;
            source.BeamAngleMode = BeamAngleMode.Adaptive;
            Stream s = source.Start();
            // 16 kHz, 16-bit mono PCM: 16000 samples * 2 bytes = 32000 bytes per second, with a
            // 2-byte block per sample.
            this.speechRecognizer.SetInputToAudioStream(s, new SpeechAudioFormatInfo(EncodingFormat.Pcm, 16000, 16, 1, 32000, 2, null));
            // Multiple mode keeps listening after each result instead of stopping at the first
            // phrase.
            this.speechRecognizer.RecognizeAsync(RecognizeMode.Multiple);
        }

        private void SreSpeechRecognitionRejected(object sender, SpeechRecognitionRejectedEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("\nSpeech Rejected, confidence: " + e.Result.Confidence);
        }

        private void SreSpeechHypothesized(object sender, SpeechHypothesizedEventArgs e)
        {
            System.Diagnostics.Trace.Write("\rSpeech Hypothesized: \t" + e.Result.Text);
        }

        private void SreSpeechRecognized(object sender, SpeechRecognizedEventArgs e)
        {

            // Results below 0.70 are logged and ignored; a match at 0.65 sends nothing, while one
            // at 0.70 goes through.
            if (e.Result.Confidence < 0.70)
            {
                System.Diagnostics.Trace.WriteLine("\nSpeech Rejected filtered, confidence: " + e.Result.Confidence);
                return;
            }

            System.Diagnostics.Trace.WriteLine("\nSpeech Recognized, confidence: " + e.Result.Confidence + ": \t" + e.Result.Text);

            if (e.Result.Text == "はじめ")
            {
                // Each action is queued on the window's dispatcher, so the key sends and the
                // ellipse1 changes run on the UI thread.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    SendKeys.SendWait("{F5}");
                }));
            }
            else if (e.Result.Text == "おわり")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    SendKeys.SendWait("{Esc}");
                }));
            }
            else if (e.Result.Text == "つぎ")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    SendKeys.SendWait("{Right}");
                    ellipse1.Fill = new SolidColorBrush(Color.FromRgb(0xcc, 0x00, 0x00));
                }));
            }
            else if (e.Result.Text == "まえ")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    SendKeys.SendWait("{Left}");
                    ellipse1.Fill = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0xff));
                }));
            }
            else if (e.Result.Text == "くろ")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    SendKeys.SendWait("{B}");
                }));
            }
            else if (e.Result.Text == "しろ")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    SendKeys.SendWait("{W}");
                }));
            }
            else if (e.Result.Text == "もどる")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    SendKeys.SendWait("{X}");
                    // Besides sending X, this detaches the hand cursor so the hand stops moving
                    // the mouse.
                    this.k.SkeletonFrameReady -= this.k_Mouse;
                }));
            }
            else if (e.Result.Text == "ぺん")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // In SendKeys syntax + is Shift, so this sends Shift+F10 followed by the
                    // letters o and h.
                    SendKeys.SendWait("+{F10}oh");
                }));
            }
            else if (e.Result.Text == "けしごむ")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    SendKeys.SendWait("+e");
                }));
            }
            else if (e.Result.Text == "やじるし")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    SendKeys.SendWait("^a");
                }));

            }
            else if (e.Result.Text == "はき")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    SendKeys.SendWait("+D");
                }));
            }
            else if (e.Result.Text == "ほじ")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    SendKeys.SendWait("+K");
                }));
            }
            else if (e.Result.Text == "ドラッグ")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The press stays down until ドロップ sends the release, so the cursor movement in
                    // between becomes a drag.
                    SendInput.MouseDown();
                }));
            }
            else if (e.Result.Text == "ドロップ")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    SendInput.MouseUp();
                }));
            }
            else if (e.Result.Text == "マウス")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Removing first keeps the handler attached only once, however often マウス is
                    // recognized.
                    k.SkeletonFrameReady -= k_Mouse;
                    k.SkeletonFrameReady += k_Mouse;
                }));
            }
        }
    }
}
