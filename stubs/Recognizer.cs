// Working replacement for the Kinect swipe gesture recogniser sample
// (Microsoft.Samples.Kinect.SwipeGestureRecognizer), which no registry serves: follows the right
// hand of the first tracked skeleton and raises an event a swipe. Only the members that the
// slideshow windows call.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Kinect;

namespace Microsoft.Samples.Kinect.SwipeGestureRecognizer
{
    public class Recognizer
    {
        /// <summary>
        /// About a second at 30 frames a second.
        /// </summary>
        private const int WindowFrames = 30;

        /// <summary>
        /// How far the hand moves sideways for a swipe, in metres.
        /// </summary>
        private const float MinimalLength = 0.3f;

        /// <summary>
        /// How far the hand may rise or fall during a swipe, in metres.
        /// </summary>
        private const float MaximalHeight = 0.15f;

        private readonly List<SkeletonPoint> positions = new List<SkeletonPoint>();
        private Skeleton[] lastSkeletons;

        /// <summary>
        /// Frames left to pass over after a swipe, so that the rest of one move raises nothing.
        /// </summary>
        private int pause;

        public event EventHandler SwipeRightDetected;
        public event EventHandler SwipeLeftDetected;

        /// <summary>
        /// The windows call this again with the old array when a frame can't be opened: an array
        /// already seen brings no new position.
        /// </summary>
        public void Recognize(object sender, SkeletonFrame frame, Skeleton[] skeletons)
        {
            if (skeletons == lastSkeletons)
            {
                return;
            }
            lastSkeletons = skeletons;
            if (pause > 0)
            {
                pause--;
                return;
            }

            Skeleton skeleton = skeletons.FirstOrDefault(s => s.TrackingState == SkeletonTrackingState.Tracked);
            Joint rightHand = skeleton == null ? default(Joint) : skeleton.Joints[JointType.HandRight];
            if (rightHand.TrackingState != JointTrackingState.Tracked)
            {
                positions.Clear();
                return;
            }

            SkeletonPoint hand = rightHand.Position;
            positions.Add(hand);
            if (positions.Count > WindowFrames)
            {
                positions.RemoveAt(0);
            }

            // Back through the window while the hand stayed level, looking for a start far enough away.
            for (int i = positions.Count - 2; i >= 0 && Math.Abs(positions[i].Y - hand.Y) <= MaximalHeight; i--)
            {
                float length = hand.X - positions[i].X;
                if (Math.Abs(length) >= MinimalLength)
                {
                    positions.Clear();
                    pause = WindowFrames / 2;
                    EventHandler detected = length > 0 ? SwipeRightDetected : SwipeLeftDetected;
                    if (detected != null)
                    {
                        detected(this, EventArgs.Empty);
                    }
                    return;
                }
            }
        }
    }
}
