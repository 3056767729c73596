// Stand-in for WPF's PresentationCore (no WPF under Mono): elements, routed events, visibility, and
// the imaging and animation types AnimatedImage uses. Nothing is decoded or drawn: a decoder yields
// one empty frame, and an animation only keeps its key frames.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Hidden,
        Collapsed
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public struct Duration
    {
        public Duration(TimeSpan timeSpan)
        {
            TimeSpan = timeSpan;
        }

        public TimeSpan TimeSpan { get; private set; }

        public static implicit operator Duration(TimeSpan timeSpan)
        {
            return new Duration(timeSpan);
        }
    }

    public class UIElement : Media.Visual
    {
        public Visibility Visibility { get; set; }

        /// <summary>Nothing is drawn, so an animation is not run.</summary>
        public void BeginAnimation(DependencyProperty dp, Media.Animation.AnimationTimeline animation)
        {
        }
    }
}

namespace System.Windows.Media
{
    public class Visual : DependencyObject
    {
    }

    public abstract class ImageSource : DependencyObject
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public enum BitmapCreateOptions
    {
        None = 0,
        PreservePixelFormat = 1
    }

    public enum BitmapCacheOption
    {
        Default = 0,
        OnDemand = 0,
        OnLoad = 1,
        None = 2
    }

    public abstract class BitmapSource : ImageSource
    {
    }

    public class BitmapFrame : BitmapSource
    {
    }

    public abstract class BitmapDecoder : Threading.DispatcherObject
    {
        public ReadOnlyCollection<BitmapFrame> Frames { get; protected set; }
    }

    public sealed class GifBitmapDecoder : BitmapDecoder
    {
        public GifBitmapDecoder(Uri bitmapUri, BitmapCreateOptions createOptions, BitmapCacheOption cacheOption)
        {
            Frames = new ReadOnlyCollection<BitmapFrame>(new[] { new BitmapFrame() });
        }
    }
}

namespace System.Windows.Media.Animation
{
    public struct RepeatBehavior
    {
        public static RepeatBehavior Forever
        {
            get { return new RepeatBehavior(); }
        }
    }

    public struct KeyTime
    {
        public TimeSpan TimeSpan { get; private set; }

        public static KeyTime FromTimeSpan(TimeSpan timeSpan)
        {
            return new KeyTime { TimeSpan = timeSpan };
        }
    }

    public abstract class Timeline : DependencyObject
    {
        public RepeatBehavior RepeatBehavior { get; set; }

        public Duration Duration { get; set; }
    }

    public abstract class AnimationTimeline : Timeline
    {
    }

    public abstract class ObjectKeyFrame : DependencyObject
    {
        protected ObjectKeyFrame(object value, KeyTime keyTime)
        {
            Value = value;
            KeyTime = keyTime;
        }

        public object Value { get; set; }

        public KeyTime KeyTime { get; set; }
    }

    public class DiscreteObjectKeyFrame : ObjectKeyFrame
    {
        public DiscreteObjectKeyFrame(object value, KeyTime keyTime) : base(value, keyTime)
        {
        }
    }

    public class ObjectKeyFrameCollection : List<ObjectKeyFrame>
    {
        public new int Add(ObjectKeyFrame keyFrame)
        {
            base.Add(keyFrame);
            return Count - 1;
        }
    }

    public class ObjectAnimationUsingKeyFrames : AnimationTimeline
    {
        private readonly ObjectKeyFrameCollection _keyFrames = new ObjectKeyFrameCollection();

        public ObjectKeyFrameCollection KeyFrames
        {
            get { return _keyFrames; }
        }
    }
}
