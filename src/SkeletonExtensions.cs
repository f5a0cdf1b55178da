/*
 * Copies a skeleton frame into a new array and returns the first tracked skeleton, or null when
 * none is tracked.
 */
using System.Linq;
using System.Windows;
using System.Windows.Threading;

using Microsoft.Kinect;

namespace PowerPointSlideShow
{
    public static class SkeletonExtensions
    {
        public static Skeleton GetFirstTrackedSkeleton(this SkeletonFrame skeletonFrame)
        {
            var skeletons = new Skeleton[skeletonFrame.SkeletonArrayLength];
            skeletonFrame.CopySkeletonDataTo(skeletons);

            return skeletons.Where(s => s.TrackingState == SkeletonTrackingState.Tracked).FirstOrDefault();
        }
    }
}
