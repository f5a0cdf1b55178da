using System;
using System.IO;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Diagnostics;

using Microsoft.Kinect;
using Microsoft.Samples.Kinect.SwipeGestureRecognizer;
using Microsoft.Speech.AudioFormat;
using Microsoft.Speech.Recognition;

namespace PowerPointSlideShow
{
    public partial class SlideShow2 : Window
    {
        readonly Recognizer activeRecognizer;
        KinectSensor k;
        SpeechRecognitionEngine speechRecognizer;
        DispatcherTimer readyTimer;

        byte[] pixelBuffer = null;
        WriteableBitmap bmpBuffer = null;
        Skeleton[] skeletons = new Skeleton[0];
        bool skeletonFlag = false;

        readonly int Bgr32BytesPerPixel = (PixelFormats.Bgr32.BitsPerPixel + 7) / 8;

        public SlideShow2()
        {
            InitializeComponent();

            this.activeRecognizer = this.CreateRecognizer();

            this.InitializeSpeechRecognition(); // 音声認識処理を開始
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) // 初期化
        {
            this.k = KinectSensor.KinectSensors.FirstOrDefault(); // Kinectを取得
            try
            {
                if (KinectSensor.KinectSensors.Count == 0)
                    throw new Exception("Kinect is not connected!!\nPlease connect Kinect!!");

                this.k.ColorStream.Enable(ColorImageFormat.RgbResolution640x480Fps30); // カラー画像ストリーム有効
                this.k.SkeletonStream.Enable(); // スケルトンストリーム有効

                this.pixelBuffer = new byte[k.ColorStream.FramePixelDataLength];
                this.bmpBuffer = new WriteableBitmap(k.ColorStream.FrameWidth, k.ColorStream.FrameHeight,
                    96, 96, PixelFormats.Bgr32, null);
                this.rgbImage.Source = this.bmpBuffer;

                this.k.SkeletonStream.Enable(); // スケルトンストリーム有効

                this.k.ColorFrameReady += k_ColorFrameReady; // 画像フレームイベントハンドラ
                this.k.SkeletonFrameReady += k_SkeletonFrameReady; // スケルトンフレームイベントハンドラ

                this.k.Start(); // Kinect開始

                this.k.SkeletonStream.Enable(new TransformSmoothParameters // スケルトンフレームのスムージング
                {
                    Smoothing = 0.7f,
                    Correction = 0.0f,
                    Prediction = 0.0f,
                    JitterRadius = 0.05f,
                    MaxDeviationRadius = 0.04f
                });
            }
            catch (Exception ex) // エラー例外処理
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                this.Close();
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) // 終了処理
        {
            StopKinect(this.k);
        }

        private void StopKinect(KinectSensor kinect) // Kinect終了処理
        {
            if (kinect != null)
            {
                if (kinect.IsRunning)
                {
                    k.ColorFrameReady -= k_ColorFrameReady; // 画像フレームイベントハンドラを削除
                    k.SkeletonFrameReady -= k_SkeletonFrameReady; // スケルトンフレームイベントハンドラを削除
                    k.SkeletonFrameReady -= k_Mouse; // モードフレームイベントハンドラを削除

                    kinect.Stop(); // Kinect停止
                    kinect.Dispose(); // Kinect破壊
                }
            }
        }

        private bool isSkeletonTracking(bool flag)
        {
            if (flag)
            {
                ellipse1.Fill = new SolidColorBrush(Color.FromRgb(0, 255, 0));
                flag = false;
            }
            else
                ellipse1.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));

            return flag;
        }

        private Recognizer CreateRecognizer()
        {
            var recognizer = new Recognizer();

            recognizer.SwipeRightDetected += (s, e) => // 右スワイプ（次画像へ）
                {
                    System.Windows.Forms.SendKeys.SendWait("{Right}");
                    ellipse1.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                };

            recognizer.SwipeLeftDetected += (s, e) => // 左スワイプ（前画像へ）
            {
                System.Windows.Forms.SendKeys.SendWait("{Left}");
                ellipse1.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 255));
            };

            return recognizer;
        }

        private void k_ColorFrameReady(Object sender, ColorImageFrameReadyEventArgs e) // 画像撮像イベントハンドラ
        {
            using (ColorImageFrame image = e.OpenColorImageFrame())
            {
                if (image != null)
                {
                    int width = image.Width;
                    int height = image.Height;

                    image.CopyPixelDataTo(this.pixelBuffer);
                    Int32Rect rect = new Int32Rect(0, 0, width, height);
                    this.bmpBuffer.WritePixels(rect, this.pixelBuffer, width * Bgr32BytesPerPixel, 0);
                }
            }
        }

        private void k_SkeletonFrameReady(Object sender, SkeletonFrameReadyEventArgs e) // 骨格認識イベント
        {
            skeletonFlag = isSkeletonTracking(skeletonFlag); // 人間認識フラグ

            using (SkeletonFrame skeletonFrame = e.OpenSkeletonFrame())
            {
                if (skeletonFrame != null)
                {
                    this.skeletons = new Skeleton[skeletonFrame.SkeletonArrayLength];
                    skeletonFrame.CopySkeletonDataTo(this.skeletons);
                }

                if (this.skeletons.Length != 0)
                {
                    foreach (Skeleton s in this.skeletons)
                    {
                        if (s.TrackingState == SkeletonTrackingState.Tracked)
                        {
                            skeletonFlag = true; // 人間認識フラグオン
                            this.activeRecognizer.Recognize(sender, skeletonFrame, this.skeletons); // Gestureによるジェスチャーを認識               
                            break;
                        }
                    }
                }
            }
        }

        private void k_Mouse(Object sender, SkeletonFrameReadyEventArgs e) // マウス機能（マウスポインタ移動）
        {
            using (var skeletonFrame = e.OpenSkeletonFrame())
            {
                if (skeletonFrame != null)
                {
                    var skeleton = skeletonFrame.GetFirstTrackedSkeleton();
                    if (skeleton != null && skeleton.TrackingState == SkeletonTrackingState.Tracked)
                    {
                        var joint = skeleton.Joints[JointType.HandRight];
                        if (joint.TrackingState == JointTrackingState.Tracked)
                        {
                            //骨格空間の座標をColor空間の座標に変換
                            var pos = k.MapSkeletonPointToColor(joint.Position, k.ColorStream.Format);

                            //複数ディスプレイ設定の対応
                            var screen = System.Windows.Forms.Screen.AllScreens[0];
                            pos.X = pos.X * screen.Bounds.Width / k.ColorStream.FrameWidth * 2;
                            pos.Y = pos.Y * screen.Bounds.Height / k.ColorStream.FrameHeight * 2;

                            //カーソル送り
                            Geis.Win32.SendInput.MouseMove(pos.X, pos.Y, screen);
                        }
                    }
                }
            }
        }

        private void Current_Exit(object sender, ExitEventArgs e) // アプリケーション終了時
        {
            if (this.speechRecognizer != null)
            { 
                this.speechRecognizer.RecognizeAsyncCancel();
                this.speechRecognizer.RecognizeAsyncStop();
            }

            if (null != this.k)
            { 
                this.k.AudioSource.Stop();
                this.k.Stop();
                this.k.Dispose();
                this.k = null;
            }
        }

        private static RecognizerInfo GetKinectRecognizer() // Kinectマイクの対応言語取得
        {
            Func<RecognizerInfo, bool> matchingFunc = r =>
            {
                string value;
                r.AdditionalInfo.TryGetValue("Kinect", out value);
                return "True".Equals(value, StringComparison.InvariantCultureIgnoreCase) && "en-US".Equals(r.Culture.Name, StringComparison.InvariantCultureIgnoreCase);
            };
            return SpeechRecognitionEngine.InstalledRecognizers().Where(matchingFunc).FirstOrDefault();
        }

        private void InitializeSpeechRecognition() // 音声認識の初期化
        {
            RecognizerInfo ri = GetKinectRecognizer();

            if (null == ri)
            {
                MessageBox.Show("There was a problem initializing Speech Recognition. Ensure you have the Microsoft Speech SDK installed.", "Failed to load Speech SDK", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            try
            {
                this.speechRecognizer = new SpeechRecognitionEngine(ri.Id);
            }
            catch
            {
                MessageBox.Show("There was a problem initializing Speech Recognition. Ensure you have the Microsoft Speech SDK installed.", "Failed to load Speech SDK", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            var phrases = new Choices(); // 認識候補となる単語群
            phrases.Add("Start");
            phrases.Add("End");
            phrases.Add("Next");
            phrases.Add("Back");
            phrases.Add("Black");
            phrases.Add("White");
            phrases.Add("Pen");
            phrases.Add("Eraser");
            phrases.Add("Pointer");
            phrases.Add("Destruction");
            phrases.Add("Keep");
            phrases.Add("Drag");
            phrases.Add("Drop");
            phrases.Add("Return");
            phrases.Add("Mouse");

            var gb = new GrammarBuilder { Culture = ri.Culture }; // 認識文法器生成

            gb.Append(phrases); // 認識候補となる単語群、認識文法器に入れる

            var g = new Grammar(gb); // 文法
            speechRecognizer.LoadGrammar(g); // 文法をspeechRecognizerに渡す

            speechRecognizer.SpeechRecognized += SreSpeechRecognized; // 認識
            speechRecognizer.SpeechHypothesized += SreSpeechHypothesized; // 音声取得中の途中経過
            speechRecognizer.SpeechRecognitionRejected += SreSpeechRecognitionRejected; // 認識の棄却

            this.readyTimer = new DispatcherTimer();
            this.readyTimer.Tick += this.ReadyTimerTick;
            this.readyTimer.Interval = new TimeSpan(0, 0, 4);  /* 4 seconds */
            this.readyTimer.Start();
        }

        private void ReadyTimerTick(object sender, EventArgs e) // タイマー
        {
            this.StartSpeechRecognition();  // 音声認識の開始

            this.readyTimer.Stop();
            this.readyTimer = null;
        }

        private void StartSpeechRecognition() // 音声認識部分処理部のメソッド
        {
            if ((null == this.k) || (null == this.speechRecognizer))
            {
                return;
            }

            KinectAudioSource audioSource = this.k.AudioSource;
            audioSource.BeamAngleMode = BeamAngleMode.Adaptive; // 指向性マイクの調整

            Stream stream = audioSource.Start();

            this.speechRecognizer.SetInputToAudioStream(stream, new SpeechAudioFormatInfo(EncodingFormat.Pcm, 16000, 16, 1, 32000, 2, null)); // 音声ストリームの入力形式
            this.speechRecognizer.RecognizeAsync(RecognizeMode.Multiple); // 音声認識（マルチモード）
        }

        private void SreSpeechRecognitionRejected(object sender, SpeechRecognitionRejectedEventArgs e) // 認識失敗時
        {
            Trace.WriteLine("\nSpeech Rejected, confidence: " + e.Result.Confidence);
        }

        private void SreSpeechHypothesized(object sender, SpeechHypothesizedEventArgs e)
        {
            Trace.Write("\rSpeech Hypothesized: \t" + e.Result.Text); // 途中経過
        }

        private void SreSpeechRecognized(object sender, SpeechRecognizedEventArgs e) // 認識成功時
        {
            if (e.Result.Confidence < 0.7) // 0.7以下を切り捨て
            {
                Trace.WriteLine("\nSpeech Rejected filtered, confidence: " + e.Result.Confidence);
                return;
            }

            Trace.WriteLine("\nSpeech Recognized, confidence: " + e.Result.Confidence + ": \t" + e.Result.Text); // 認識確度の高い語句

            if (e.Result.Text == "Start")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    System.Windows.Forms.SendKeys.SendWait("{F5}");
                }));
            }
            else if (e.Result.Text == "End")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    System.Windows.Forms.SendKeys.SendWait("{Esc}");
                }));
            }
            else if (e.Result.Text == "Next")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    System.Windows.Forms.SendKeys.SendWait("{Right}");
                    ellipse1.Fill = new SolidColorBrush(Color.FromRgb(204, 0, 0));
                }));
            }
            else if (e.Result.Text == "Back")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    System.Windows.Forms.SendKeys.SendWait("{Left}");
                    ellipse1.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 255));
                }));
            }
            else if (e.Result.Text == "Black") 
            {
                Dispatcher.BeginInvoke(new Action(() =>
                 {
                     System.Windows.Forms.SendKeys.SendWait("{B}");
                 }));
            }
            else if (e.Result.Text == "White")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    System.Windows.Forms.SendKeys.SendWait("{W}");
                }));
            }
            else if (e.Result.Text == "Return")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    System.Windows.Forms.SendKeys.SendWait("{X}");
                    k.SkeletonFrameReady -= k_Mouse;
                }));
            }
            else if (e.Result.Text == "Pen")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    System.Windows.Forms.SendKeys.SendWait("+{F10}oh"); 
                }));
            }
            else if (e.Result.Text == "Eraser")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    System.Windows.Forms.SendKeys.SendWait("+e");
                }));
            }
            else if (e.Result.Text == "Pointer")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    System.Windows.Forms.SendKeys.SendWait("^a");
                }));
            }
            else if (e.Result.Text == "Destruction")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    System.Windows.Forms.SendKeys.SendWait("+D");
                }));
            }
            else if (e.Result.Text == "Keep")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    System.Windows.Forms.SendKeys.SendWait("+K");
                }));
            }
            else if (e.Result.Text == "Drag")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    Geis.Win32.SendInput.MouseDown();
                }));
            }
            else if (e.Result.Text == "Drop") 
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    Geis.Win32.SendInput.MouseUp();
                }));
            }
            else if (e.Result.Text == "Mouse")
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    k.SkeletonFrameReady -= k_Mouse;
                    k.SkeletonFrameReady += k_Mouse;
                }));
            }
        }       
    }
}
