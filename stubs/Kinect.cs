// Plain stand-in for the Kinect SDK 1.x (a device, not rebuilt here): no sensor is attached on
// this machine, so KinectSensor.KinectSensors is empty. A SkeletonFrame is built from the
// skeletons it carries, as the device hands a frame over. Only the members that the add-in and
// the swipe Recognizer call.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace Microsoft.Kinect
{
    public enum ColorImageFormat
    {
        RgbResolution640x480Fps30
    }

    public enum SkeletonTrackingState
    {
        NotTracked,
        PositionOnly,
        Tracked
    }

    public enum JointTrackingState
    {
        NotTracked,
        Inferred,
        Tracked
    }

    public enum JointType
    {
        HandRight
    }

    public enum BeamAngleMode
    {
        Adaptive
    }

    public struct SkeletonPoint
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    }

    public struct ColorImagePoint
    {
        public int X { get; set; }
        public int Y { get; set; }
    }

    public struct TransformSmoothParameters
    {
        public float Smoothing { get; set; }
        public float Correction { get; set; }
        public float Prediction { get; set; }
        public float JitterRadius { get; set; }
        public float MaxDeviationRadius { get; set; }
    }

    public struct Joint
    {
        public JointTrackingState TrackingState { get; set; }
        public SkeletonPoint Position { get; set; }
    }

    /// <summary>
    /// A joint that was never set is not tracked.
    /// </summary>
    public class JointCollection
    {
        private readonly Dictionary<JointType, Joint> joints = new Dictionary<JointType, Joint>();

        public Joint this[JointType jointType]
        {
            get
            {
                Joint joint;
                joints.TryGetValue(jointType, out joint);
                return joint;
            }
            set { joints[jointType] = value; }
        }
    }

    public class Skeleton
    {
        public SkeletonTrackingState TrackingState { get; set; }
        public JointCollection Joints { get; } = new JointCollection();
    }

    public class SkeletonFrame : IDisposable
    {
        private readonly Skeleton[] skeletons;

        public SkeletonFrame(Skeleton[] skeletons)
        {
            this.skeletons = skeletons;
        }

        public int SkeletonArrayLength
        {
            get { return skeletons.Length; }
        }

        public void CopySkeletonDataTo(Skeleton[] skeletonData)
        {
            Array.Copy(skeletons, skeletonData, skeletons.Length);
        }

        /// <summary>
        /// This is empty in this stub, while the SDK's frame releases its frame data when disposed.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class ColorImageFrame : IDisposable
    {
        private readonly byte[] pixelData;

        public ColorImageFrame(int width, int height, byte[] pixelData)
        {
            Width = width;
            Height = height;
            this.pixelData = pixelData;
        }

        public int Width { get; }
        public int Height { get; }

        public void CopyPixelDataTo(byte[] pixelData)
        {
            Array.Copy(this.pixelData, pixelData, this.pixelData.Length);
        }

        public void Dispose()
        {
        }
    }

    public class SkeletonFrameReadyEventArgs : EventArgs
    {
        private readonly SkeletonFrame frame;

        public SkeletonFrameReadyEventArgs(SkeletonFrame frame)
        {
            this.frame = frame;
        }

        /// <summary>
        /// Every call returns the frame passed to the constructor and never null, unlike the SDK,
        /// which gives null once the frame is no longer available.
        /// </summary>
        public SkeletonFrame OpenSkeletonFrame()
        {
            return frame;
        }
    }

    public class ColorImageFrameReadyEventArgs : EventArgs
    {
        private readonly ColorImageFrame frame;

        public ColorImageFrameReadyEventArgs(ColorImageFrame frame)
        {
            this.frame = frame;
        }

        public ColorImageFrame OpenColorImageFrame()
        {
            return frame;
        }
    }

    /// <summary>
    /// 640x480 Bgr32, the one format the add-in asks for.
    /// </summary>
    public class ColorImageStream
    {
        public ColorImageFormat Format { get; private set; }
        public int FrameWidth { get; } = 640;
        public int FrameHeight { get; } = 480;

        public int FramePixelDataLength
        {
            get { return FrameWidth * FrameHeight * 4; }
        }

        public void Enable(ColorImageFormat format)
        {
            Format = format;
        }
    }

    public class SkeletonStream
    {
        /// <summary>
        /// This is empty here, so no tracking starts, and the overload below ignores its smoothing
        /// values.
        /// </summary>
        public void Enable()
        {
        }

        public void Enable(TransformSmoothParameters parameters)
        {
        }
    }

    /// <summary>
    /// The microphone array: with no sensor there is nothing to hear.
    /// </summary>
    public class KinectAudioSource
    {
        public BeamAngleMode BeamAngleMode { get; set; }

        /// <summary>
        /// Reading the returned Stream.Null gives no bytes at all, unlike the SDK's stream of
        /// microphone audio.
        /// </summary>
        public Stream Start()
        {
            return Stream.Null;
        }

        public void Stop()
        {
        }
    }

    public sealed class KinectSensor : IDisposable
    {
        private KinectSensor()
        {
        }

        /// <summary>
        /// The sensors attached: none on this machine.
        /// </summary>
        public static ReadOnlyCollection<KinectSensor> KinectSensors { get; } = new ReadOnlyCollection<KinectSensor>(new KinectSensor[0]);

        public ColorImageStream ColorStream { get; } = new ColorImageStream();
        public SkeletonStream SkeletonStream { get; } = new SkeletonStream();
        public KinectAudioSource AudioSource { get; } = new KinectAudioSource();
        public bool IsRunning { get; private set; }

        public event EventHandler<ColorImageFrameReadyEventArgs> ColorFrameReady;
        public event EventHandler<SkeletonFrameReadyEventArgs> SkeletonFrameReady;

        /// <summary>
        /// This only sets IsRunning. Nothing in this stub ever raises ColorFrameReady or
        /// SkeletonFrameReady, unlike a running sensor.
        /// </summary>
        public void Start()
        {
            IsRunning = true;
        }

        public void Stop()
        {
            IsRunning = false;
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// Projects a point in skeleton space (metres) onto the colour image.
        /// </summary>
        public ColorImagePoint MapSkeletonPointToColor(SkeletonPoint skeletonPoint, ColorImageFormat colorImageFormat)
        {
            // The stub uses a fixed projection with focal length 525 around the centre of the
            // 640x480 image and ignores colorImageFormat. The SDK maps with the sensor's own
            // calibration. For example, X 0.5 at Z 2 gives 320 + 0.25 × 525 = 451.
            const float focalLength = 525f;
            return new ColorImagePoint
            {
                X = (int)(ColorStream.FrameWidth / 2 + skeletonPoint.X / skeletonPoint.Z * focalLength),
                Y = (int)(ColorStream.FrameHeight / 2 - skeletonPoint.Y / skeletonPoint.Z * focalLength)
            };
        }
    }
}
